/*
 * Switches the current castle's dragon controls between a collapsed layout and an expanded layout.
 * show and hide only set mode. Update compares mode and the castle's dragonport and dragon state
 * with cached values, and calls SetActive only when one of them has changed. Without a dragonport,
 * both toggle buttons and the view stay hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class DragonsViewManager : MonoBehaviour {

    public GameObject showButton;
    public GameObject hideButton;
    public GameObject removeButton;
    public GameObject view;
    public GameObject buttonsView;

    /// <summary>
    /// 0 gives the collapsed layout with the show button; any other value gives the expanded view.
    /// </summary>
    int mode = 0;

    private bool lastDragonport = false;
    private bool lastDragon = false;
    private int lastMode = -1;

	void Update () {
        // When MultiplayerSocial reports a view, the dragon controls are hidden and the main
        // buttons are kept showing; the cache is cleared so the views are reapplied after it.
        if (MultiplayerSocial.instance.isView()) {
            if (showButton.activeSelf) {
                showButton.SetActive(false);
            }
            if (hideButton.activeSelf) {
                hideButton.SetActive(false);
            }
            if (view.activeSelf) {
                view.SetActive(false);
            }
            if (!buttonsView.activeSelf) {
                buttonsView.SetActive(true);
            }
            lastMode = -1;
            return;
        }

        bool hasDragonport = Globals.castles.get() != null && Globals.castles.get().hasDragonport();
        // A missing castle counts as having neither a dragonport nor a dragon.
        bool hasDragon = Globals.castles.get() != null && Globals.castles.get().getDragon() != null;

        if (lastMode != mode || lastDragonport != hasDragonport || lastDragon != hasDragon) {
            if (!hasDragonport) {
                showButton.SetActive(false);
                hideButton.SetActive(false);
                view.SetActive(false);
                buttonsView.SetActive(true);
            } else if (mode == 0) {
                showButton.SetActive(true);
                hideButton.SetActive(false);
                view.SetActive(false);
                buttonsView.SetActive(true);
            } else {
                showButton.SetActive(false);
                hideButton.SetActive(true);
                view.SetActive(true);
                buttonsView.SetActive(false);
                // The remove button is set only in the expanded branch, from whether a dragon is
                // present.
                removeButton.SetActive(hasDragon);
            }
            lastMode = mode;
            lastDragonport = hasDragonport;
            lastDragon = hasDragon;
        }
	}

    void OnEnable() {
        lastMode = -1;
        // Flipping the cached flags and clearing lastMode make the check in Update differ, so the
        // whole layout is applied on enable.
        lastDragonport = !lastDragonport;
        lastDragon = !lastDragon;
        Update();
    }

    public void show() {
        mode = 1;
    }

    public void hide() {
        mode = 0;
    }

    public void remove() {
        if (Globals.castles.get().heliport != null) {
            Globals.castles.get().heliport.replace(string.Empty);
        }
    }
}
