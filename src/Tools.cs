using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Helpers for files, tables, numbers and small coroutines.
/// </summary>
public static class Tools
{
    /// <summary>
    /// Every line of a text file.
    /// </summary>
    public static string[] ReadFile(string file)
    {
        return File.ReadAllLines(file);
    }

    /// <summary>
    /// Reads a CSV file whose first row names the columns; each later row becomes a dictionary
    /// keyed by column name. Cells are split on plain commas, empty lines are skipped and missing
    /// cells give "".
    /// </summary>
    public static List<Dictionary<string, string>> LoadTable(string file)
    {
        var table = new List<Dictionary<string, string>>();
        var lines = ReadFile(file);
        if (lines.Length == 0) return table;
        var header = lines[0].Split(',');
        for (int i = 0; i < header.Length; i++)
            header[i] = header[i].Trim();
        for (int i = 1; i < lines.Length; i++)
        {
            if (string.IsNullOrWhiteSpace(lines[i])) continue;
            var cells = lines[i].Split(',');
            var row = new Dictionary<string, string>();
            for (int j = 0; j < header.Length; j++)
                row[header[j]] = j < cells.Length ? cells[j].Trim() : "";
            table.Add(row);
        }
        return table;
    }

    /// <summary>
    /// Whole number in the text, or 0 when it is not one; "3.7" gives 3.
    /// </summary>
    public static int ToInt(string s)
    {
        if (string.IsNullOrEmpty(s)) return 0;
        s = s.Trim();
        if (int.TryParse(s, out int i)) return i;
        if (float.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f)) return (int)f;
        return 0;
    }

    /// <summary>
    /// Splits at any of the chars into at most count parts.
    /// </summary>
    public static string[] Split(string s, char[] separators, int count)
    {
        return s.Split(separators, count);
    }

    /// <summary>
    /// Short count: 999 stays "999", 12345 gives "12.3k", 2500000 gives "2.5m".
    /// </summary>
    public static string GetShort(int n)
    {
        if (Math.Abs(n) < 1000) return n.ToString();
        if (Math.Abs(n) < 1000000) return (n / 1000f).ToString("0.#", System.Globalization.CultureInfo.InvariantCulture) + "k";
        return (n / 1000000f).ToString("0.#", System.Globalization.CultureInfo.InvariantCulture) + "m";
    }

    /// <summary>
    /// Seconds as minutes and seconds: 185 gives "3:05".
    /// </summary>
    public static string ToTime(int seconds)
    {
        return $"{seconds / 60}:{seconds % 60:00}";
    }

    /// <summary>
    /// Calls action with values from 0 to to over time seconds, ending exactly at to.
    /// </summary>
    public static IEnumerator Tween(Action<float> action, float time, float to)
    {
        return Tween(action, 0, to, time);
    }

    /// <summary>
    /// Calls action once a frame with values going from from to to over time seconds, ending
    /// exactly at to.
    /// </summary>
    public static IEnumerator Tween(Action<float> action, float from, float to, float time)
    {
        for (float timer = 0; timer < time; timer += Time.deltaTime)
        {
            action(Mathf.Lerp(from, to, timer / time));
            yield return null;
        }
        action(to);
    }

    /// <summary>
    /// Runs action after delay seconds.
    /// </summary>
    public static IEnumerator DelayInvokeToDo(Action action, float delay)
    {
        yield return new WaitForSeconds(delay);
        action();
    }

    /// <summary>
    /// Typing effect: passes the text revealed one more character every 0.05 s.
    /// </summary>
    public static IEnumerator DoText(string text, Action<string> action)
    {
        action("");
        for (int i = 1; i <= text.Length; i++)
        {
            yield return new WaitForSeconds(0.05f);
            action(text.Substring(0, i));
        }
    }

    /// <summary>
    /// Counts from from to to over 0.5 s, passing the rounded value each frame and to at the end.
    /// </summary>
    public static IEnumerator DisplayInt(int from, int to, Action<int> action)
    {
        const float time = 0.5f;
        for (float timer = 0; timer < time; timer += Time.deltaTime)
        {
            action((int)Math.Round(Mathf.Lerp(from, to, timer / time)));
            yield return null;
        }
        action(to);
    }

    /// <summary>
    /// Loads a picture file (PNG or JPG) into a texture named after the file; a missing file
    /// calls nothing.
    /// </summary>
    public static IEnumerator LoadTexture(string path, Action<Texture2D> action)
    {
        if (!File.Exists(path))
        {
            Debug.LogWarning("图片<" + path + ">不存在");
            yield break;
        }
        var texture = new Texture2D(2, 2);
        texture.LoadImage(File.ReadAllBytes(path));
        texture.name = Path.GetFileNameWithoutExtension(path);
        action(texture);
    }

    /// <summary>
    /// Loads the WAV file named name (extension left out) from root/subDir, or from subDir itself
    /// when no root is given. A later root wins over an earlier one; a missing or unreadable clip
    /// calls nothing.
    /// </summary>
    public static IEnumerator LoadClip(string name, string subDir, Action<AudioClip> action, params string[] roots)
    {
        if (roots == null || roots.Length == 0)
            roots = new string[] { "" };
        for (int i = roots.Length - 1; i >= 0; i--)
        {
            var dir = string.IsNullOrEmpty(roots[i]) ? subDir : Path.Combine(roots[i], subDir);
            var file = FindFile(dir, name);
            var clip = file == null ? null : AudioClip.FromWav(name, File.ReadAllBytes(file));
            if (clip != null)
            {
                action(clip);
                yield break;
            }
        }
        Debug.LogWarning("音频<" + subDir + "/" + name + ">不存在");
    }

    /// <summary>
    /// The file name plus any extension in dir, ".wav" first; null if there is none.
    /// </summary>
    static string FindFile(string dir, string name)
    {
        if (!Directory.Exists(dir)) return null;
        var wav = Path.Combine(dir, name + ".wav");
        if (File.Exists(wav)) return wav;
        foreach (var file in Directory.GetFiles(dir, name + ".*"))
        {
            if (Path.GetFileNameWithoutExtension(file) == name && Path.GetExtension(file) != ".meta")
                return file;
        }
        return null;
    }

    /// <summary>
    /// Shuffles the list in place.
    /// </summary>
    public static void UnSort<T>(this IList<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }
    }

    /// <summary>
    /// A random element of the list.
    /// </summary>
    public static T Random<T>(this IList<T> list)
    {
        return list[UnityEngine.Random.Range(0, list.Count)];
    }
}
