// Stand-in for the Steamworks.NET API: a plain stand-in of a running, signed-in Steam client with its own workshop store.
// This file: the SteamManager component Steamworks.NET projects carry (global namespace).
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

    /// <summary>Only a full engine reset destroys it; pending results go with it.</summary>
    private void OnDestroy()
    {
        if (instance != this) return;
        instance = null;
        CallDispatcher.Clear();
    }
}
