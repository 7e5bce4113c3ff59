/*
 * Loads a CSV text asset once into a key-to-values table and a header list of languages, then
 * returns the chosen language's column for a key. Setting language loads the table and points the
 * index at that column, falling back to the first one.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 本地化: 从 Resources/Localization.txt (CSV, 第一行 "KEY,语言1,语言2...") 读取各语言的文本
/// </summary>
public static class Localization
{
    private static string[] languages;
    private static Dictionary<string, string[]> table;
    private static string currentLanguage = "Chinese";
    private static int languageIndex;

    public static string language
    {
        get { return currentLanguage; }
        set
        {
            currentLanguage = value;
            Load();
            languageIndex = System.Array.IndexOf(languages, value);
            if (languageIndex < 0)
            {
                languageIndex = 0;
            }
        }
    }

    public static bool Exists(string key)
    {
        Load();
        return table.ContainsKey(key);
    }

    // 没有的key原样返回
    public static string Get(string key)
    {
        Load();
        string[] values;
        // A null key, an unknown key or a row too short for the column returns the key itself.
        if (key != null && table.TryGetValue(key, out values) && languageIndex < values.Length)
        {
            return values[languageIndex];
        }
        return key;
    }

    private static void Load()
    {
        if (table != null)
        {
            return;
        }
        table = new Dictionary<string, string[]>();
        languages = new string[0];
        TextAsset asset = Resources.Load<TextAsset>("Localization");
        if (asset == null)
        {
            return;
        }
        string[] lines = asset.text.Replace("\r", "").Split('\n');
        // A header "KEY,Chinese,English" gives the languages Chinese and English at index 0 and 1.
        languages = lines[0].Substring(lines[0].IndexOf(',') + 1).Split(',');
        languageIndex = Mathf.Max(0, System.Array.IndexOf(languages, currentLanguage));
        for (int i = 1; i < lines.Length; i++)
        {
            int comma = lines[i].IndexOf(',');
            // Lines with no comma or a leading comma are skipped; a repeated key keeps the later
            // line.
            if (comma > 0)
            {
                // Values cannot hold commas, and a literal backslash-n becomes a newline.
                table[lines[i].Substring(0, comma)] = lines[i].Substring(comma + 1).Replace("\\n", "\n").Split(',');
            }
        }
    }
}
