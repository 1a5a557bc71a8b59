using UnityEngine;

/// <summary>
/// A part of the game with saved state: load() runs on the first frame, save() when the game pauses or quits.
/// </summary>
public abstract class SaveLoad : MonoBehaviour {

    private bool loaded;

    public virtual void Update() {
        if (!loaded) {
            loaded = true;
            load();
        }
    }

    void OnApplicationPause(bool pause) {
        if (pause) save();
    }

    void OnApplicationQuit() {
        save();
    }

    public abstract void save();

    public abstract void load();
}
