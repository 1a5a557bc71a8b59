/*
 * Build scales the mask's width by factor to clip the fill; the fill is registered with the mask
 * only while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class BarView : MonoBehaviour {

    public RectMask2D mask;
    public Image fill;
    Vector3[] bounds;

    public void Build(float factor) {
        mask.transform.localScale = new Vector3(factor, 1, 1);
    }

    void OnEnable() {
        mask.AddClippable(fill);
    }
    void OnDisable() {
        mask.RemoveClippable(fill);
    }
}
