using UnityEngine;
#if UNITY_ANDROID
using Com.Google.Android.Gms.Common.Api;
using Com.Google.Android.Gms.Games.Stats;
#endif

public static class GooglePlayGamesServices {
  public const string achievement_cadet = "YOUR_ACHIEVEMENT_CADET_ID";

  public const string achievement_adventure_begins = "YOUR_ACHIEVEMENT_ADVENTURE_BEGINS_ID";

  public const string achievement_pro = "YOUR_ACHIEVEMENT_PRO_ID";

  public const string achievement_its_getting_harder = "YOUR_ACHIEVEMENT_ITS_GETTING_HARDER_ID";

  public const string achievement_embanker = "YOUR_ACHIEVEMENT_EMBANKER_ID";

  public const string achievement_beginner = "YOUR_ACHIEVEMENT_BEGINNER_ID";

  public const string achievement_nowhere_to_retreat = "YOUR_ACHIEVEMENT_NOWHERE_TO_RETREAT_ID";

  public const string achievement_exxperienced = "YOUR_ACHIEVEMENT_EXPERIENCED_ID";

  public const string achievement_honorary_sponsor = "YOUR_ACHIEVEMENT_HONORARY_SPONSOR_ID";

  public const string achievement_mission_complete = "YOUR_ACHIEVEMENT_MISSION_COMPLETE_ID";

  public const string achievement_rookie = "YOUR_ACHIEVEMENT_ROOKIE_ID";
}

namespace Com.Google.Android.Gms.Games.Stats {
  public interface PlayerStats {
    float getAverageSessionLength();

    float getChurnProbability();

    int getDaysSinceLastPlayed();

    int getNumberOfPurchases();

    int getNumberOfSessions();

    float getSessionPercentile();

    float getSpendPercentile();

    float getSpendProbability();

    float getHighSpenderProbability();

    float getTotalSpendNext28Days();
  }  

  public interface Stats {
    Com.Google.Android.Gms.Common.Api.PendingResult<Com.Google.Android.Gms.Games.Stats.Stats_LoadPlayerStatsResultObject> loadPlayerStats(Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);
  }

  public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result {
    Com.Google.Android.Gms.Games.Stats.PlayerStats getPlayerStats();
  }
} 

namespace Com.Google.Android.Gms.Common.Api {
  /// <summary>
  /// Result passed to a ResultCallback.
  /// </summary>
  public interface Result {
    /// <summary>
    /// Gets the status.
    /// </summary>
    Com.Google.Android.Gms.Common.Api.Status getStatus();
  }

  /// <summary>
  /// A callback to notify when the result is available.
  /// </summary>
  /// <typeparam name="R">Results.</typeparam>
  public interface ResultCallback<R> where R : Com.Google.Android.Gms.Common.Api.Result {
    /// <summary>
    /// Raises the result event callback in order to notify when the result is
    /// available.
    /// </summary>
    /// <param name="arg_Result_1">Result.</param>
    void onResult(R arg_Result_1);
  }

}
