/*
 * Press shows the localized coming_soon message through MsgManager.
 */
using UnityEngine;

public class ComingSoon : MonoBehaviour {
    public void Press() {
        MsgManager.show(TextLang.get("coming_soon"), true);
    }
}
