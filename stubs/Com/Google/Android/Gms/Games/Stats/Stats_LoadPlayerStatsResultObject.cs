// Stand-in for the Google Play services Java binding Stats_LoadPlayerStatsResultObject
// (Com.Google.Android.Gms.Games.Stats): empty, named by the game's vendor fragments only.
namespace Com.Google.Android.Gms.Games.Stats
{
    public class Stats_LoadPlayerStatsResultObject
    {
    }
}
