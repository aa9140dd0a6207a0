// Stand-in for Unity's ILocalUser (UnityEngine.SocialPlatforms): the signed-in player of Social.
namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }

        void Authenticate(System.Action<bool> callback);
    }
}
