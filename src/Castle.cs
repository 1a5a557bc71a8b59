using UnityEngine;

public class Castle : MonoBehaviour {

    /// <summary>
    /// The dragon port, or null for a castle without one.
    /// </summary>
    public Heliport heliport;

    void OnEnable() {
        Globals.castles.castle = this;
    }

    void OnDisable() {
        if (Globals.castles.castle == this) Globals.castles.castle = null;
    }

    public bool hasDragonport() {
        return heliport != null;
    }

    public GameObject getDragon() {
        return heliport != null ? heliport.getDragon() : null;
    }
}
