using UnityEngine;

/// <summary>
/// An item of the item list.
/// </summary>
public abstract class BaseItem : MonoBehaviour {

    /// <summary>
    /// The list that holds this item.
    /// </summary>
    public ItemsArea area;

    public abstract bool visible();

    public abstract int getOrder();
}
