/*
 * Static calls show or hide the buttons object of the MapScreen that woke last.
 */
using UnityEngine;

public class MapScreen : MonoBehaviour {

    public GameObject buttons;

    private static MapScreen instance;

    void Awake() {
        instance = this;
    }

    public static void hideButtons() {
        instance.buttons.SetActive(false);
    }

    public static void showButtons() {
        instance.buttons.SetActive(true);
    }
}
