/*
 * Opens the reward window of the instance that woke last, sets the title text and colour, builds
 * the reward through Reward.build, then colours its value text.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardScreen : MonoBehaviour {

    public GameObject window;
    public Text titleText;
    public Reward reward;

    private static RewardScreen instance;

    void Awake() {
        instance = this;
    }

    public static void show(string title, MissionRewardAttr reward, Color titleColor, Color valueColor) {
        instance.window.SetActive(true);
        instance.titleText.text = title;
        instance.titleText.color = titleColor;
        instance.reward.build(reward);
        instance.reward.valueText.color = valueColor;
    }
}
