/*
 * process adds value to the saved "Gems" or "Money" count, read as zero when unset.
 */
using System;

[Serializable]
public class MissionRewardAttr {
    public int value;
    // Gems when true, money otherwise.
    public bool coin;

    public void process() {
        string key = coin ? "Gems" : "Money";
        SecurePrefs.instance.set(key, SecurePrefs.instance.getInt(key) + value);
    }
}
