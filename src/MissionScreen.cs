using UnityEngine;

/// <summary>
/// The screen that holds the NPC dialog.
/// </summary>
public class MissionScreen : MonoBehaviour {

    public GameObject screen;
    public DialogNPC dialog;

    private static MissionScreen instance;

    void Awake() {
        instance = this;
    }

    /// <summary>
    /// Called by a map's NPC button with the NPC's index.
    /// </summary>
    public void open(int npc) {
        screen.SetActive(true);
        dialog.build(Globals.npcs.getMission(npc), npc);
        dialog.show();
    }

    public static void hide() {
        instance.screen.SetActive(false);
    }
}
