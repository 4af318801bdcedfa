using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Translated texts. Each language's table is the text file Resources/StringTable/LANG.txt
/// (src/Resources/StringTable/en.txt for English): one "key&lt;TAB&gt;text" line per key.
/// A key missing from the table comes back as the key itself.
/// </summary>
public class StringTable : SingletonScriptable<StringTable>
{
    /// <summary>Language used by Extension.fromStringTable.</summary>
    public string language = "en";

    Dictionary<string, Dictionary<string, string>> tables = new Dictionary<string, Dictionary<string, string>>();

    public string getString(string key, string lang)
    {
        Dictionary<string, string> table;
        if (!tables.TryGetValue(lang, out table))
        {
            table = new Dictionary<string, string>();
            TextAsset file = Resources.Load("StringTable/" + lang) as TextAsset;
            if (file != null)
            {
                foreach (string line in file.text.Split('\n'))
                {
                    string[] pair = line.TrimEnd('\r').Split(new char[] { '\t' }, 2);
                    if (pair.Length == 2)
                    {
                        table[pair[0]] = pair[1];
                    }
                }
            }
            tables[lang] = table;
        }
        string text;
        return table.TryGetValue(key, out text) ? text : key;
    }
}
