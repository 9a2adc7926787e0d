// Stand-in for the Steam client's API (Steamworks): achievements are kept in memory and logged; no
// Steam client is reached.
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
    public static class SteamUserStats
    {
        private static readonly HashSet<string> achieved = new HashSet<string>();

        public static bool SetAchievement(string name)
        {
            if (achieved.Add(name)) Debug.Log("Steam achievement: " + name);
            return true;
        }

        public static bool GetAchievement(string name, out bool isAchieved)
        {
            isAchieved = achieved.Contains(name);
            return true;
        }

        public static bool StoreStats()
        {
            return true;
        }
    }
}
