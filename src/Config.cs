using UnityEngine;

/// <summary>
/// Player settings kept in PlayerPrefs, with defaults for keys never written.
/// </summary>
public static class Config
{
    /// <summary>
    /// Writes the default of every setting not stored yet, so the prefs hold them all.
    /// </summary>
    public static void Init()
    {
        language = language;
        musicVolume = musicVolume;
        soundVolume = soundVolume;
        textSpeed = textSpeed;
        alpha = alpha;
        Auto = Auto;
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Name of the story and UI language folder.
    /// </summary>
    public static string language
    {
        get { return PlayerPrefs.GetString("Config.language", "简体中文"); }
        set { PlayerPrefs.SetString("Config.language", value); }
    }

    /// <summary>
    /// Music volume, 0 to 1.
    /// </summary>
    public static float musicVolume
    {
        get { return PlayerPrefs.GetFloat("Config.musicVolume", 1f); }
        set { PlayerPrefs.SetFloat("Config.musicVolume", value); }
    }

    /// <summary>
    /// Sound effect and voice volume, 0 to 1.
    /// </summary>
    public static float soundVolume
    {
        get { return PlayerPrefs.GetFloat("Config.soundVolume", 1f); }
        set { PlayerPrefs.SetFloat("Config.soundVolume", value); }
    }

    /// <summary>
    /// Reading speed of the text, 0 to 1.
    /// </summary>
    public static float textSpeed
    {
        get { return PlayerPrefs.GetFloat("Config.textSpeed", 0.5f); }
        set { PlayerPrefs.SetFloat("Config.textSpeed", value); }
    }

    /// <summary>
    /// Opacity of the text backdrop, 0 to 1.
    /// </summary>
    public static float alpha
    {
        get { return PlayerPrefs.GetFloat("Config.alpha", 0.5f); }
        set { PlayerPrefs.SetFloat("Config.alpha", value); }
    }

    /// <summary>
    /// Auto mode: lines advance by themselves after their reading time.
    /// </summary>
    public static bool Auto
    {
        get { return PlayerPrefs.GetInt("Config.Auto", 0) == 1; }
        set { PlayerPrefs.SetInt("Config.Auto", value ? 1 : 0); }
    }
}
