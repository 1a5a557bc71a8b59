/*
 * Holds a single value for one rarity level.
 */
using System;

[Serializable]
public class MonsterRarityAttrs {
    public int value;
}
