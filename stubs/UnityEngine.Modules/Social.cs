// Stand-in for Unity's platform services used by the game: UnityEngine.Social (achievements) and UnityEngine.Handheld
// (vibration). An unlocked achievement prints "[achievement] <id>"; the achievements UI prints "[achievements] <ids>".
// Written for this project from the calls its scripts make.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Social
    {
        private static readonly List<string> s_Unlocked = new List<string>();

        /// <summary>Progress 100 unlocks the achievement; each id is reported as unlocked once.</summary>
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (progress >= 100.0 && !s_Unlocked.Contains(achievementID))
            {
                s_Unlocked.Add(achievementID);
                Console.WriteLine("[achievement] " + achievementID);
            }
        }

        public static void ShowAchievementsUI()
        {
            Console.WriteLine("[achievements] " + (s_Unlocked.Count > 0 ? string.Join(", ", s_Unlocked) : "none"));
        }

        internal static void Reset() => s_Unlocked.Clear();
    }

    public static class Handheld
    {
        /// <summary>There is no motor to run.</summary>
        public static void Vibrate() { }
    }
}
