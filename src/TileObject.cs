using UnityEngine;
using System;

/// <summary>
/// An object of the tile map.
/// </summary>
public class TileObject : MonoBehaviour {

    [Serializable]
    public class Rotation {
        // Carries a TileObjectRotation.
        public GameObject o;
    }

    public Rotation[] rotations;
    // The size in tiles.
    public int width = 1;
    public int height = 1;

    /// <summary>
    /// The world point of its origin tile, where the object stands.
    /// </summary>
    public Vector3 getOriginPos() {
        return transform.position;
    }
}
