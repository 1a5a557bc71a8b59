using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A hint that goes away by itself.
/// </summary>
public class MsgGoManager : MonoBehaviour {

    public GameObject window;
    public Text text;

    private static MsgGoManager instance;
    private float t, delay, seconds, fade;

    void Awake() {
        instance = this;
    }

    /// <summary>
    /// Shows text after delay seconds and keeps it for seconds, then fades it out over fade seconds.
    /// </summary>
    public static void show(string text, int delay, int seconds, float fade) {
        instance.text.text = text;
        instance.t = 0;
        instance.delay = delay;
        instance.seconds = seconds;
        instance.fade = fade;
    }

    void Update() {
        t += Time.unscaledDeltaTime;
        window.SetActive(t > delay && t < delay + seconds + fade);
        if (window.activeSelf) {
            Color c = text.color;
            c.a = Mathf.Clamp((delay + seconds + fade - t) / fade, 0, 1);
            text.color = c;
        }
    }
}
