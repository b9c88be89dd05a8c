using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// State shared across the game: paths, platform, screen size and the story's run flags.
/// </summary>
public static class Global
{
    static string installPath;

    /// <summary>
    /// Folder the game is installed in; GameMain sets it, otherwise the parent of the data folder.
    /// </summary>
    public static string InstallPath
    {
        get
        {
            if (string.IsNullOrEmpty(installPath))
                installPath = Path.GetDirectoryName(Application.dataPath).Replace('\\', '/');
            return installPath;
        }
        set { installPath = value; }
    }

    /// <summary>
    /// Local content folder of the player's workshop item.
    /// </summary>
    public static string WorkshopDir { get { return InstallPath + "/Workshop"; } }

    /// <summary>
    /// Folder of the save slots, ending in '/'; made on first use.
    /// </summary>
    public static string saveDir
    {
        get
        {
            var dir = Application.persistentDataPath + "/Save/";
            Directory.CreateDirectory(dir);
            return dir;
        }
    }

    public static bool steam;
    public static Platform platform;

    /// <summary>
    /// Size of the UI root, in pixels.
    /// </summary>
    public static int width = 1920;
    public static int height = 1080;

    /// <summary>
    /// Loading progress of the stage's scenes, 0 to 1.
    /// </summary>
    public static float progress;

    /// <summary>
    /// Skip mode: text and waits end at once.
    /// </summary>
    public static bool skip;

    /// <summary>
    /// The running story was played before, so it may be skipped.
    /// </summary>
    public static bool skipable;

    /// <summary>
    /// The player has control (no parallel script holds the screen).
    /// </summary>
    public static bool control = true;

    /// <summary>
    /// History of the main label's lines, newest last.
    /// </summary>
    public static List<OrderPrint> His = new List<OrderPrint>();

    /// <summary>
    /// Hand-over between screens, e.g. "SAVE" and the screenshot for the save slots.
    /// </summary>
    public static string tempString;
    public static object tempData;
}
