using System.Collections.Generic;
using TMPro;
using UnityEngine;

// Texts by key from Resources/strings.txt ("key=value" lines, \n for a line break) in the set language.
public static class LocaleManager
{
    static Dictionary<string, string> strings;

    public static event System.Action OnLocaleChange;

    // The language comes from PlayerPrefs SET_LANGUAGE; English is the only one shipped.
    public static void SetLanguage()
    {
        strings = new Dictionary<string, string>();
        TextAsset asset = Resources.Load("strings") as TextAsset;
        foreach (string line in asset.text.Split('\n'))
        {
            int split = line.IndexOf('=');
            if (split > 0)
            {
                strings[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim().Replace("\\n", "\n");
            }
        }
        if (OnLocaleChange != null)
        {
            OnLocaleChange();
        }
    }

    public static string GetString(string key)
    {
        if (strings == null)
        {
            SetLanguage();
        }
        string value;
        if (strings.TryGetValue(key, out value))
        {
            return value;
        }
        Debug.LogWarning("missing string: " + key);
        return key;
    }

    // English uses each text's own font.
    public static void SetFont(TextMeshPro text)
    {
    }

    // English uses the sprite of that name.
    public static void SetLocaleSprite(tk2dSprite sprite, string name)
    {
        sprite.SetSprite(name);
    }
}
