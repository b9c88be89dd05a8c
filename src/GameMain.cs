/*
 * Boots the game. Awake stores the install folder, the Steam flag and the input platform in
 * Global. The Start coroutine then loads config, waits for Steam when it is enabled, logs four
 * Steam stats and gathers the data directories. Last, it passes through objs, and each InitObject
 * with init set instantiates its prefab.
 */
using Steamworks;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameMain : MonoBehaviour
{
    public bool steam;
    public Platform inputMode;
    public List<InitObject> objs;

    void Awake()
    {
        var path = Application.dataPath;
        // The install path is the data folder's parent: "/Games/X/X_Data" becomes "/Games/X".
        var i = path.LastIndexOf('/');
        Global.InstallPath = path.Remove(i);
        Global.steam = steam;
        Global.platform = inputMode;
    }

    IEnumerator Start()
    {
        Config.Init();
        if (steam)
        {
            // Waits one frame at a time, with no limit, so the stat reads below only run after
            // SteamManager reports ready.
            while (!SteamManager.Initialized)
                yield return null;

            int value;
            if (SteamUserStats.GetStat("stat_achive_number", out value))
                Debug.Log("stat_achive_number:" + value);
            if (SteamUserStats.GetStat("stat_finish_game", out value))
                Debug.Log("stat_finish_game:" + value);
            if (SteamUserStats.GetStat("stat_question_number", out value))
                Debug.Log("stat_question_number:" + value);
            if (SteamUserStats.GetStat("stat_twitter_post", out value))
                Debug.Log("stat_twitter_post:" + value);
        }
        var dataManager = Singleton<DataManager>.Instance;
        dataManager.GetDirectories();
        // Objects are created in list order, and only after the data directories are gathered.
        foreach (InitObject obj in objs)
            obj.Init();
    }
}

[System.Serializable]
public struct InitObject
{
    public bool init;
    public bool dontDestory;
    public GameObject prefab;

    public void Init()
    {
        if (init)
        {
            var go = GameObject.Instantiate(prefab);
            // Copying the prefab's name drops the "(Clone)" suffix that Unity adds to instances.
            go.name = prefab.name;
            if (dontDestory)
                GameObject.DontDestroyOnLoad(go);
        }
    }
}
