// Stand-in for Play Games' native PlatformConfiguration and TokenClient (GooglePlayGames.Native.PInvoke):
// empty, named by the game's vendor fragments only.
namespace GooglePlayGames.Native.PInvoke
{
    public abstract class PlatformConfiguration
    {
    }

    public interface TokenClient
    {
    }
}
