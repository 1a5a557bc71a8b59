/*
 * Stores in static fields the vectors from the pw and ph markers back to p0; Awake fills them.
 */
using UnityEngine;

public class TileSize : MonoBehaviour {

    public GameObject p0;
    public GameObject pw;
    public GameObject ph;

    public static Vector2 width;
    public static Vector2 height;

    public void Awake() {
        Update(this);
    }

    public static void Update(TileSize t) {
        // Example: p0 at (0,0) and pw at (1,0.5) give width (-1,-0.5).
        width = -(t.pw.transform.position - t.p0.transform.position);
        height = -(t.ph.transform.position - t.p0.transform.position);
    }
}
