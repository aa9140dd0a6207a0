// Stand-in for the Google Play services Java bindings (Com.Google.Android.Gms.Common.Api): empty
// Status, PendingResult and GoogleApiClient, named by the game's vendor fragments only.
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status
    {
    }

    public class PendingResult<R>
    {
    }

    public class GoogleApiClient
    {
    }
}
