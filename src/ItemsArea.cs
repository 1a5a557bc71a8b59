using UnityEngine;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// The item list: shows each item that is visible, ordered by getOrder; AutoList lays them out.
/// </summary>
public class ItemsArea : MonoBehaviour {

    public ScrollRect scroll;

    /// <summary>
    /// The list stops scrolling while an item is dragged out of it; its items stay active.
    /// </summary>
    public void setActive(bool active) {
        scroll.enabled = active;
    }

    void Update() {
        int i = 0;
        foreach (BaseItem item in GetComponentsInChildren<BaseItem>(true).OrderBy(b => b.getOrder())) {
            item.area = this;
            item.transform.SetSiblingIndex(i++);
            item.gameObject.SetActive(item.visible());
        }
    }
}
