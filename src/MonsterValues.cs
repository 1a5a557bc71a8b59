using UnityEngine;
using System;

[Serializable]
public class MonsterValues {
    public string name;
    public Sprite sprite;
    public int rarity;
    public int startValue;
    public int value;
    // How many the player holds.
    public int quantity;
    public bool know;
    public bool fixedPrice;
    // The longest one caught, in metres; the catching part of the game sets it.
    public float maxSize;
}
