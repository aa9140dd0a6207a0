// Stand-in for Play Games' PlayGamesPlatform (GooglePlayGames): achievements read from and written to
// the store that UnityEngine.Social keeps. The stand-in can't know an incremental achievement's total
// on the console, so it takes the rule that AchievementManager's calls imply: every incremental
// achievement has 100 steps (the game sends the whole percentage of its own goal, and 100 at or past
// it), so SetStepsAtLeast(id, steps) is progress of steps percent and 100 or more steps unlock it.
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        static readonly PlayGamesPlatform instance = new PlayGamesPlatform();

        PlayGamesPlatform() { }

        public static PlayGamesPlatform Instance { get { return instance; } }

        public ISavedGameClient SavedGame { get; } = new CloudSaves();

        /// Any id answers; one never reported is locked.
        public Achievement GetAchievement(string achievementId)
        {
            return new Achievement { IsUnlocked = UnityEngine.Social.IsUnlocked(achievementId) };
        }

        /// Steps never go down; the callback answers true once the player is signed in.
        public void SetStepsAtLeast(string achievementId, int steps, System.Action<bool> callback)
        {
            UnityEngine.Social.ReportProgress(achievementId, steps, callback);
        }
    }
}
