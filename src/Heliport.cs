using UnityEngine;

/// <summary>
/// The dragon port: holds one item.
/// </summary>
public class Heliport : MonoBehaviour {

    private GameObject dragon;

    public GameObject getDragon() {
        return dragon;
    }

    /// <summary>
    /// Puts the item of that name on the port, or empties it for an empty name.
    /// </summary>
    public void replace(string name) {
        if (dragon != null) Destroy(dragon);
        dragon = null;
        if (!string.IsNullOrEmpty(name)) {
            dragon = Instantiate(ItemsAttrs.get(name).o);
            dragon.transform.SetParent(transform, false);
        }
    }
}
