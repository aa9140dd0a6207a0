// Stand-in for Unity's Social (UnityEngine): a local player who signs in at once, and one in-memory
// store of achievement progress and best scores, shared with PlayGamesPlatform. Reports answer true
// once signed in (false before, keeping nothing); progress never goes down and an achievement is
// unlocked at 100 percent. The achievement and leaderboard screens are logged. EngineLoop.Reset signs
// the player out and empties the store.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        static readonly LocalUser user = new LocalUser();
        static readonly SortedDictionary<string, double> achievements = new SortedDictionary<string, double>();
        static readonly SortedDictionary<string, long> scores = new SortedDictionary<string, long>();

        static Social()
        {
            EngineLoop.Resetting += Reset;
        }

        public static ILocalUser localUser { get { return user; } }

        public static void ReportProgress(string achievementID, double progress, System.Action<bool> callback)
        {
            if (user.authenticated && (!achievements.TryGetValue(achievementID, out double kept) || progress > kept))
            {
                achievements[achievementID] = progress;
            }
            if (callback != null) callback(user.authenticated);
        }

        public static void ReportScore(long score, string board, System.Action<bool> callback)
        {
            if (user.authenticated && (!scores.TryGetValue(board, out long best) || score > best)) scores[board] = score;
            if (callback != null) callback(user.authenticated);
        }

        public static void ShowAchievementsUI()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, double> pair in achievements)
            {
                lines.Add(pair.Key + " " + pair.Value.ToString(CultureInfo.InvariantCulture) + "%" + (pair.Value >= 100 ? " (unlocked)" : ""));
            }
            Debug.Log("Achievements screen: " + string.Join(", ", lines));
        }

        public static void ShowLeaderboardUI()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, long> pair in scores) lines.Add(pair.Key + " " + pair.Value);
            Debug.Log("Leaderboard screen: " + string.Join(", ", lines));
        }

        internal static bool IsUnlocked(string achievementID)
        {
            return achievements.TryGetValue(achievementID, out double kept) && kept >= 100;
        }

        static void Reset()
        {
            user.authenticated = false;
            achievements.Clear();
            scores.Clear();
        }

        class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }

            public void Authenticate(System.Action<bool> callback)
            {
                authenticated = true;
                if (callback != null) callback(true);
            }
        }
    }
}
