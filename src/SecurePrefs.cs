using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's saved values, kept in the engine's player prefs. Between disableUpload and enableUpload the values
/// set stay in memory only; enableUpload stores them all at once.
/// </summary>
public class SecurePrefs {
    public static SecurePrefs instance = new SecurePrefs();

    private Dictionary<string, object> pending = new Dictionary<string, object>();
    private bool upload = true;

    public int getInt(string key) {
        return getInt(key, 0);
    }

    public int getInt(string key, int value) {
        object v;
        return pending.TryGetValue(key, out v) ? (int)v : PlayerPrefs.GetInt(key, value);
    }

    public float getFloat(string key, float value) {
        object v;
        return pending.TryGetValue(key, out v) ? (float)v : PlayerPrefs.GetFloat(key, value);
    }

    public void set(string key, int value) {
        pending[key] = value;
        if (upload) enableUpload();
    }

    public void set(string key, float value) {
        pending[key] = value;
        if (upload) enableUpload();
    }

    public void disableUpload() {
        upload = false;
    }

    public void enableUpload() {
        upload = true;
        foreach (KeyValuePair<string, object> p in pending) {
            if (p.Value is int) {
                PlayerPrefs.SetInt(p.Key, (int)p.Value);
            } else {
                PlayerPrefs.SetFloat(p.Key, (float)p.Value);
            }
        }
        pending.Clear();
        PlayerPrefs.Save();
    }
}
