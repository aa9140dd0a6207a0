// Stand-in for Play Games' basic API types (GooglePlayGames.BasicApi): an achievement's state, and
// the empty types that the game's vendor fragments name.
namespace GooglePlayGames.BasicApi
{
    public class Achievement
    {
        internal Achievement() { }

        public bool IsUnlocked { get; internal set; }
    }

    public struct PlayGamesClientConfiguration
    {
    }

    public enum CommonStatusCodes
    {
    }
}
