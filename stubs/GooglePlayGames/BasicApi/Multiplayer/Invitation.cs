// Stand-in for Play Games' Invitation (GooglePlayGames.BasicApi.Multiplayer): empty, named by the
// game's vendor fragments only.
namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation
    {
    }
}
