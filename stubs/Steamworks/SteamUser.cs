// Stand-in for the Steamworks.NET API: a plain stand-in of a running, signed-in Steam client with its own workshop store.
// This file: the signed-in user, friends' names and the overlay, stats and achievements.
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamUser
    {
        /// <summary>The signed-in user's account id inside an individual 64-bit Steam id.</summary>
        private static readonly CSteamID user = new CSteamID(76561197960265728ul + 1000001ul);

        public static CSteamID GetSteamID()
        {
            return user;
        }
    }

    public static class SteamFriends
    {
        public const string PersonaName = "Player";

        public static string GetPersonaName()
        {
            return PersonaName;
        }

        /// <summary>"Player" for the signed-in user, else "User &lt;account id&gt;".</summary>
        public static string GetFriendPersonaName(CSteamID steamIDFriend)
        {
            if (steamIDFriend.m_SteamID == SteamUser.GetSteamID().m_SteamID) return PersonaName;
            return "User " + steamIDFriend.GetAccountID().m_AccountID;
        }

        /// <summary>Names are always known here, so nothing needs requesting (false).</summary>
        public static bool RequestUserInformation(CSteamID steamIDUser, bool bRequireNameOnly)
        {
            return false;
        }

        public static void ActivateGameOverlayToWebPage(string pchURL)
        {
            UnityEngine.Debug.Log("Steam overlay opens " + pchURL);
        }
    }

    /// <summary>Stats (starting at 0) and achievements of the signed-in user, written to the store by StoreStats.</summary>
    public static class SteamUserStats
    {
        private static Dictionary<string, int> stats => SteamStore.Data.Stats;
        private static HashSet<string> achievements => SteamStore.Data.Achievements;

        /// <summary>Current stat values, for inspection.</summary>
        public static IReadOnlyDictionary<string, int> Stats => stats;

        /// <summary>Unlocked achievements, for inspection.</summary>
        public static IReadOnlyCollection<string> Achievements => achievements;

        public static bool GetStat(string pchName, out int pData)
        {
            stats.TryGetValue(pchName, out pData);
            return true;
        }

        public static bool SetStat(string pchName, int nData)
        {
            stats[pchName] = nData;
            return true;
        }

        public static bool SetAchievement(string pchName)
        {
            achievements.Add(pchName);
            return true;
        }

        public static bool StoreStats()
        {
            SteamStore.Save();
            return true;
        }
    }
}
