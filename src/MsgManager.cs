using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The message window.
/// </summary>
public class MsgManager : MonoBehaviour {

    public GameObject window;
    public Text text;
    public GameObject okButton;

    private static MsgManager instance;
    private GameObject target;

    void Awake() {
        instance = this;
    }

    /// <summary>
    /// ok says whether the OK button shows.
    /// </summary>
    public static void show(string text, bool ok) {
        instance.window.SetActive(true);
        instance.text.text = text;
        instance.okButton.SetActive(ok);
        instance.target = null;
    }

    /// <summary>
    /// Once OK is pressed, "Ok" is sent to target.
    /// </summary>
    public static void show(string text, GameObject target) {
        show(text, true);
        instance.target = target;
    }

    public void OK() {
        window.SetActive(false);
        if (target != null) {
            target.SendMessage("Ok");
        }
    }
}
