/*
 * Shows one mission monster: its sprite looked up by name, and quantity 3 as "x3".
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionMonster : MonoBehaviour {

    public Image image;
    public Text quantityText;

    public void set(MissionMonsterAttr attr) {
        image.sprite = MonsterAttrs.get(attr.name).sprite;
        quantityText.text = "x" + attr.quantity;
    }
}
