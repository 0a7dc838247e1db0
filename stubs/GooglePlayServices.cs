// Stand-in for the Google Play Services Android binding (not Google's code): the types that
// src/Packages/.../GooglePlayGamesServices.cs names, as empty declarations.
namespace Com.Google.Android.Gms.Common.Api
{
    public interface PendingResult<R> { }
    public class GoogleApiClient { }
    public class Status { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class Stats_LoadPlayerStatsResultObject { }
}
