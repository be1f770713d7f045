// Headless stand-in for the Steamworks.NET plug-in: SteamUserStats keeps the achievements set in memory, and StoreStats marks them stored.
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamUserStats
    {
        static readonly HashSet<string> achieved = new HashSet<string>();
        static readonly HashSet<string> stored = new HashSet<string>();

        /// <summary>The achievements set so far, stored or not.</summary>
        public static IReadOnlyCollection<string> Achievements { get { return achieved; } }

        /// <summary>The achievements that a StoreStats call has stored.</summary>
        public static IReadOnlyCollection<string> StoredAchievements { get { return stored; } }

        /// <summary>Unlocks the achievement locally; StoreStats saves it.</summary>
        public static bool SetAchievement(string pchName)
        {
            achieved.Add(pchName);
            return true;
        }

        /// <summary>Stores every achievement set so far.</summary>
        public static bool StoreStats()
        {
            stored.UnionWith(achieved);
            return true;
        }
    }
}
