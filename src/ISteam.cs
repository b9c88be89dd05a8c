using System.IO;
using Steamworks;
using UnityEngine;

/// <summary>
/// The game's calls to Steam: stats, achievements and the workshop folder. Steam is only
/// touched in a Steam build (Global.steam) once the client is up.
/// </summary>
public static class ISteam
{
    static bool Ready
    {
        get { return Global.steam && SteamManager.Initialized; }
    }

    /// <summary>
    /// Adds one to the named stat.
    /// </summary>
    public static void Statistic(string name)
    {
        if (!Ready || string.IsNullOrEmpty(name)) return;
        int value;
        if (SteamUserStats.GetStat(name, out value))
        {
            SteamUserStats.SetStat(name, value + 1);
            SteamUserStats.StoreStats();
        }
    }

    /// <summary>
    /// Unlocks the named achievement; an empty name does nothing.
    /// </summary>
    public static void Achievment(string name)
    {
        if (!Ready || string.IsNullOrEmpty(name)) return;
        SteamUserStats.SetAchievement(name);
        SteamUserStats.StoreStats();
    }

    /// <summary>
    /// Counts distinct ids under a stat: each id is kept once in PlayerPrefs under the stat's name,
    /// and the stat is set to how many there are.
    /// </summary>
    public static void SetStat(string name, string id)
    {
        string ids = PlayerPrefs.GetString(name, "");
        string mark = "<" + id + ">";
        if (ids.Contains(mark)) return;
        ids += mark;
        PlayerPrefs.SetString(name, ids);
        if (!Ready) return;
        int count = ids.Split('>').Length - 1;
        SteamUserStats.SetStat(name, count);
        SteamUserStats.StoreStats();
    }

    /// <summary>
    /// Makes the workshop folder with a story folder of that name.
    /// </summary>
    public static void CreateWorkshopDir(string installPath, string name)
    {
        Directory.CreateDirectory(Global.WorkshopDir + "/Story/" + name);
    }

    /// <summary>
    /// Renames a story folder in the workshop folder.
    /// </summary>
    public static void RenameWorkshopStory(string from, string to)
    {
        Directory.Move(Global.WorkshopDir + "/Story/" + from, Global.WorkshopDir + "/Story/" + to);
    }

    /// <summary>
    /// Makes sure each file (a path starting with '/') is in the workshop folder: a missing one is
    /// copied from the current language's story folder, or made empty when that has none.
    /// </summary>
    public static void CheckFiles(string[] files)
    {
        foreach (string file in files)
        {
            string dest = Global.WorkshopDir + file;
            if (File.Exists(dest)) continue;
            string source = Application.streamingAssetsPath + "/Story/" + Config.language + file;
            if (File.Exists(source)) File.Copy(source, dest);
            else File.WriteAllText(dest, "");
        }
    }
}
