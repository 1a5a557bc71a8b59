using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The tile map: width by height tiles from origin along TileSize.width and TileSize.height, each tile taken or
/// free on each layer.
/// </summary>
public class Manager : MonoBehaviour {

    [Serializable]
    public class Values {
        public Color itemDragValidColor;
        public Color itemDragInvalidColor;
    }

    public Values values;
    public Transform origin;
    public int width = 10;
    public int height = 10;

    private HashSet<Vector3> taken = new HashSet<Vector3>();

    /// <summary>
    /// The tile under a screen point.
    /// </summary>
    bool tile(Vector2 screenPoint, out int x, out int y) {
        Vector2 d = Camera.main.ScreenToWorldPoint(screenPoint) - origin.position;
        Vector2 w = TileSize.width;
        Vector2 h = TileSize.height;
        float det = w.x * h.y - w.y * h.x;
        x = Mathf.FloorToInt((d.x * h.y - d.y * h.x) / det);
        y = Mathf.FloorToInt((w.x * d.y - w.y * d.x) / det);
        return x >= 0 && y >= 0 && x < width && y < height;
    }

    public bool objectInside(TileObject t, Vector2 screenPoint, int layer) {
        int x, y;
        return tile(screenPoint, out x, out y);
    }

    /// <summary>
    /// Every tile that the object needs from the one under the point is on the map and free on that layer.
    /// </summary>
    public bool validObject(TileObject t, Vector2 screenPoint, int layer) {
        int x, y;
        if (!tile(screenPoint, out x, out y)) return false;
        for (int i = 0; i < t.width; i++) {
            for (int j = 0; j < t.height; j++) {
                if (x + i >= width || y + j >= height || taken.Contains(new Vector3(x + i, y + j, layer))) return false;
            }
        }
        return true;
    }

    public bool place(TileObject t, Vector2 screenPoint, int layer) {
        if (!validObject(t, screenPoint, layer)) return false;
        int x, y;
        tile(screenPoint, out x, out y);
        for (int i = 0; i < t.width; i++) {
            for (int j = 0; j < t.height; j++) {
                taken.Add(new Vector3(x + i, y + j, layer));
            }
        }
        GameObject o = Instantiate(t.gameObject);
        o.transform.SetParent(transform, false);
        o.transform.position = (Vector2)origin.position + x * TileSize.width + y * TileSize.height;
        // Each layer gets its orders after the layer below; inside it, the tiles further along draw over the rest.
        foreach (TileObject.Rotation r in o.GetComponent<TileObject>().rotations) {
            r.o.GetComponent<TileObjectRotation>().setLayer(0, layer * 3 * (width + height), x + y);
        }
        return true;
    }
}
