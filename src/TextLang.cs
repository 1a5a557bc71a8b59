using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's texts, from the text tables in Resources, one "key&lt;separator&gt;text" a line; the main table is
/// "Lang". A key that a table lacks gives null.
/// </summary>
public class TextLang {

    private static Dictionary<string, Dictionary<string, string>> tables = new Dictionary<string, Dictionary<string, string>>();

    public static string get(string key) {
        return get("Lang", ':', key);
    }

    public static string get(string table, char separator, string key) {
        Dictionary<string, string> texts;
        if (!tables.TryGetValue(table, out texts)) {
            texts = new Dictionary<string, string>();
            TextAsset asset = Resources.Load<TextAsset>(table);
            if (asset != null) {
                foreach (string line in asset.text.Split('\n')) {
                    int i = line.IndexOf(separator);
                    if (i > 0) texts[line.Substring(0, i)] = line.Substring(i + 1).TrimEnd('\r');
                }
            }
            tables[table] = texts;
        }
        string text;
        return texts.TryGetValue(key, out text) ? text : null;
    }
}
