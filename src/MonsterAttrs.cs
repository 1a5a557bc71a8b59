/*
 * Holds the monster table in the static attrs, set by the instance that woke last; get returns the
 * first monster of that exact name, or null.
 */
using UnityEngine;

public class MonsterAttrs : MonoBehaviour {

    public static MonsterAttrs attrs;

    public MonsterValues[] monstersAttrs;
    /// <summary>
    /// One per rarity, rarity 1 first.
    /// </summary>
    public MonsterRarityAttrs[] monsterRarityAttrs;

    void Awake() {
        attrs = this;
    }

    public static MonsterValues get(string name) {
        foreach (MonsterValues m in attrs.monstersAttrs) {
            if (m.name == name) return m;
        }
        return null;
    }
}
