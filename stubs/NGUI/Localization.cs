// Replaces NGUI's Localization and UILocalize: texts by key from the game's Localization.csv (KEY plus
// one column per language, found beside the assembly); a missing key reads as the key itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public static class Localization
{
    static string mLanguage = "English";
    // Key → the row's texts, in the header's language order.
    static Dictionary<string, string[]> mRows;
    static string[] mLanguages;

    /// <summary>The language texts are read in; one the file lacks reads as its first language.</summary>
    public static string language
    {
        get { return mLanguage; }
        set { mLanguage = value; }
    }

    public static string Get(string key, bool warnIfMissing = true)
    {
        if (mRows == null) Load();
        string[] row;
        if (key == null || !mRows.TryGetValue(key, out row)) return key;
        int col = Array.IndexOf(mLanguages, mLanguage);
        if (col < 0 || col >= row.Length || row[col].Length == 0) col = 0;
        return col < row.Length ? row[col] : key;
    }

    static void Load()
    {
        mRows = new Dictionary<string, string[]>();
        mLanguages = new string[0];
        string path = Path.Combine(AppContext.BaseDirectory, "Localization.csv");
        if (!File.Exists(path)) return;
        string[] lines = File.ReadAllLines(path);
        for (int i = 0; i < lines.Length; i++)
        {
            if (lines[i].Trim().Length == 0) continue;
            List<string> fields = Split(lines[i]);
            string[] rest = fields.GetRange(1, fields.Count - 1).ToArray();
            if (mLanguages.Length == 0) mLanguages = rest;
            else mRows[fields[0]] = rest;
        }
    }

    /// <summary>
    /// One CSV line: fields split on commas; a quoted field may hold commas and "" for a quote;
    /// \n in a field is a line break.
    /// </summary>
    static List<string> Split(string line)
    {
        List<string> fields = new List<string>();
        StringBuilder sb = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i < line.Length; i++)
        {
            char c = line[i];
            if (quoted)
            {
                if (c != '"') sb.Append(c);
                else if (i + 1 < line.Length && line[i + 1] == '"') { sb.Append('"'); i++; }
                else quoted = false;
            }
            else if (c == '"') quoted = true;
            else if (c == ',') { fields.Add(sb.ToString().Replace("\\n", "\n")); sb.Clear(); }
            else sb.Append(c);
        }
        fields.Add(sb.ToString().Replace("\\n", "\n"));
        return fields;
    }
}

/// <summary>Gives the UILabel on its object the text of key when it is enabled.</summary>
public class UILocalize : MonoBehaviour
{
    public string key;

    void OnEnable()
    {
        UILabel label = GetComponent<UILabel>();
        if (label != null && !string.IsNullOrEmpty(key)) label.text = Localization.Get(key);
    }
}
