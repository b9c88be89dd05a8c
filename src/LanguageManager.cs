/*
 * Loads the UI translation table once from UILanguage.csv in StreamingAssets. GetString returns
 * the entry for Config.language, or the key itself when the file, the language or the entry is
 * missing.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class LanguageManager
{
	//讀取翻譯
    static Dictionary<string, Dictionary<string, string>> data;

    static bool inited = false;

    static void TryInit()
    {
        if (inited)
        {
            return;
        }
        string file = Application.streamingAssetsPath + "/UILanguage.csv";
        // Without the file, inited stays false, so each lookup tries again while data stays null.
        if (!File.Exists(file))
        {
            return;
        }
        data = new Dictionary<string, Dictionary<string, string>>();
        List<string> sourceStrings = new List<string>();
        foreach (string line in Tools.ReadFile(file))
        {
            sourceStrings.Add(line);
        }
        string[] languages = sourceStrings[0].Split(',');
        foreach (string key in languages)
        {
            data[key] = new Dictionary<string, string>();
        }
        for (int i = 1; i < sourceStrings.Count; i++)
        {
            string[] row = sourceStrings[i].Split(',');
            string key = row[0];
            // Cells are handed to the language tables one per step of the dictionary's enumerator.
            // A short row fills fewer tables, and the break drops cells beyond the header's
            // columns.
            var tables = data.GetEnumerator();
            foreach (string cell in row)
            {
                if (!tables.MoveNext())
                {
                    break;
                }
                tables.Current.Value[key] = cell;
            }
        }
        inited = true;
    }
    //寻找翻译
	public static string GetString(string key)
	{
		TryInit();

		if (data == null || !data.ContainsKey(Config.language))
        {
			return key;
		}
		if (data[Config.language].ContainsKey(key))
        {
			return data[Config.language][key];
		}
		return key;
	}
}
