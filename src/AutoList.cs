/*
 * Lays out active children left to right each frame and widens itself to fit. With space 10 and
 * widths 100 and 50, the children sit at 10 and 120, and the width becomes 180.
 */
using UnityEngine;

public class AutoList : MonoBehaviour {
    public float space = 0;

    void Awake() {
    }
	
	void Update () {
        float x = space;
        for (int i = 0; i < this.transform.childCount; i++) {
            GameObject o = this.transform.GetChild(i).gameObject;
            // Inactive children take no room in the row.
            if (!o.activeSelf) continue;
            RectTransform r = o.GetComponent<RectTransform>();
            r.localPosition = new Vector3(x, r.localPosition.y, r.localPosition.z);
            x += r.rect.width*r.localScale.x + space;

        }

        RectTransform v = this.GetComponent<RectTransform>();
        v.sizeDelta = new Vector2(x, v.sizeDelta.y);
	}

}
