using Steamworks;

namespace Steam
{
    public static class SteamAchievement
    {
        /// <summary>
        /// Sets the achievement of one art, numbered from 1, through the Steam client.
        /// </summary>
        public static void AddAchievements(int artNumber)
        {
            SteamUserStats.SetAchievement("ART_" + artNumber);
            SteamUserStats.StoreStats();
        }
    }
}
