/*
 * Resets the scroll view to its left edge on enable, and holds it there while the horizontal
 * scrollbar is inactive.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoScroll : MonoBehaviour {


    private ScrollRect s;

    void Awake() {
        s = GetComponent<ScrollRect>();
    }

    void OnEnable() {
        s.horizontalNormalizedPosition = 0;
    }
	
	void Update () {
        if (s.horizontalScrollbar != null && !s.horizontalScrollbar.gameObject.activeSelf) {
            s.horizontalNormalizedPosition = 0;
        }
	}

}
