using UnityEngine;

/// <summary>
/// One picture of the CG gallery: its name (file name without extension) and file.
/// </summary>
[System.Serializable]
public class CGData
{
    public string name;
    public string path;

    /// <summary>
    /// Shown once the story has displayed the picture.
    /// </summary>
    public bool unlocked { get { return PlayerPrefs.HasKey(Key(name)); } }

    /// <summary>
    /// PlayerPrefs key that marks a picture as seen.
    /// </summary>
    public static string Key(string name)
    {
        return "CG:" + name;
    }
}
