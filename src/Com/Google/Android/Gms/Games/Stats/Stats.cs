/*
 * Declares loadPlayerStats, which takes a GoogleApiClient and a bool and returns a pending
 * player-stats load result.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Com.Google.Android.Gms.Games.Stats {
    using Com.Google.Android.Gms.Common.Api;
    using System.Xml.Serialization;

    public interface Stats {

        PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);
    }
}
