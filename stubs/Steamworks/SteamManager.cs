// Stand-in for the Steamworks.NET API: a plain stand-in of a running, signed-in Steam client with its own workshop store.
// This file: the SteamManager component Steamworks.NET projects carry (global namespace), and the
// store of the signed-in user's stats, achievements and workshop items, kept in persistentDataPath/steam.json.
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using Steamworks;
using UnityEngine;

/// <summary>
/// Keeps Steam running: created on first use on a hidden object that survives scene loads, and
/// runs the pending call results every frame.
/// </summary>
public class SteamManager : MonoBehaviour
{
    private static SteamManager instance;

    /// <summary>The stand-in client is always running and signed in.</summary>
    public static bool Initialized
    {
        get
        {
            EnsureRunning();
            return true;
        }
    }

    internal static void EnsureRunning()
    {
        if (instance != null) return;
        var go = new GameObject("SteamManager");
        DontDestroyOnLoad(go);
        instance = go.AddComponent<SteamManager>();
    }

    private void Update()
    {
        CallDispatcher.Run();
    }

    /// <summary>Only a full engine reset destroys it; pending results go with it and the store is read again on next use.</summary>
    private void OnDestroy()
    {
        if (instance != this) return;
        instance = null;
        CallDispatcher.Clear();
        SteamStore.Drop();
    }
}

namespace Steamworks
{
    /// <summary>
    /// What Steam keeps for the signed-in user, read from persistentDataPath/steam.json on first use
    /// after the client starts (or the path changes) and written back by Save.
    /// </summary>
    internal sealed class SteamStore
    {
        public Dictionary<string, int> Stats { get; set; } = new Dictionary<string, int>();
        public HashSet<string> Achievements { get; set; } = new HashSet<string>();
        public List<SteamUGC.StoredItem> Items { get; set; } = new List<SteamUGC.StoredItem>();
        public ulong NextItem { get; set; } = 1000;

        private static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        };
        private static SteamStore data;
        private static string loadedFrom;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "steam.json");

        public static SteamStore Data
        {
            get
            {
                var path = FilePath;
                if (data == null || loadedFrom != path)
                {
                    data = File.Exists(path) ? JsonSerializer.Deserialize<SteamStore>(File.ReadAllText(path), options) : new SteamStore();
                    loadedFrom = path;
                }
                return data;
            }
        }

        public static void Save()
        {
            var store = Data;
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(store, options));
        }

        public static void Drop()
        {
            data = null;
        }
    }
}
