/*
 * Shows a mission reward: its value as text, and the gem icon when coin is set, else the money
 * icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class Reward : MonoBehaviour {

    public Text valueText;
    public Image icon;
    public Sprite gemSprite;
    public Sprite moneySprite;

    public void build(MissionRewardAttr reward) {
        valueText.text = reward.value.ToString();
        icon.sprite = reward.coin ? gemSprite : moneySprite;
    }
}
