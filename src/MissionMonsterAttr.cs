/*
 * One monster of a mission; a size task when minSize is above zero.
 */
using System;

[Serializable]
public class MissionMonsterAttr {
    public string name;
    public int quantity;
    public float minSize;
}
