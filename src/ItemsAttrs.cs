/*
 * get finds an item by exact name in the table of the last-awoken instance; no match gives null.
 */
using UnityEngine;

public class ItemsAttrs : MonoBehaviour {

    private static ItemsAttrs instance;

    public ItemAttrs[] items;

    void Awake() {
        instance = this;
    }

    public static ItemAttrs get(string name) {
        foreach (ItemAttrs i in instance.items) {
            if (i.name == name) return i;
        }
        return null;
    }
}
