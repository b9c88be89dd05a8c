using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Settings of one speaker.
/// </summary>
[System.Serializable]
public class AvatarData
{
    public string name;
    public Color textColor;
}

/// <summary>
/// Speaker settings read from the story folder's actors.setting: one actor a line,
/// "name|#RRGGBB" (text colour); empty lines and lines starting with "//" are skipped.
/// The names "default" and "OS" give the colours of other speakers and of inner voices.
/// </summary>
public static class ActorDataSet
{
    public const string fileName = "actors.setting";

    static Dictionary<string, AvatarData> actors = new Dictionary<string, AvatarData>();

    /// <summary>
    /// Replaces the settings with those of the file; a missing file leaves none.
    /// </summary>
    public static void Load(string path)
    {
        actors = new Dictionary<string, AvatarData>();
        if (!File.Exists(path)) return;
        foreach (string line in File.ReadAllLines(path))
        {
            string s = line.Trim();
            if (s.Length == 0 || s.StartsWith("//")) continue;
            string[] parts = s.Split('|');
            AvatarData data = new AvatarData { name = parts[0].Trim(), textColor = Color.white };
            if (parts.Length > 1) data.textColor = ParseColor(parts[1]);
            actors[data.name] = data;
        }
    }

    /// <summary>
    /// The settings of that speaker, or null when it has none.
    /// </summary>
    public static AvatarData GetData(string name)
    {
        if (name == null) return null;
        AvatarData data;
        actors.TryGetValue(name.Trim(), out data);
        return data;
    }

    /// <summary>
    /// "#RRGGBB" or "#RRGGBBAA".
    /// </summary>
    static Color ParseColor(string hex)
    {
        hex = hex.Trim().TrimStart('#');
        uint v = uint.Parse(hex, NumberStyles.HexNumber);
        if (hex.Length <= 6) v = (v << 8) | 0xFF;
        return new Color((v >> 24 & 0xFF) / 255f, (v >> 16 & 0xFF) / 255f, (v >> 8 & 0xFF) / 255f, (v & 0xFF) / 255f);
    }
}
