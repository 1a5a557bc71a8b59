using UnityEngine;
using System;

[Serializable]
public class ItemAttrs {
    public string name;
    public Sprite sprite;
    // The prefab put on the map, carrying a TileObject.
    public GameObject o;
    public int layer;
    // How many the player holds.
    public int count;
    public int value;
    public bool specialMoney;
}
