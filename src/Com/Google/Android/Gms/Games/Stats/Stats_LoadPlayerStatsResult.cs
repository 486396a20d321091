/*
 * A Result that also exposes the loaded PlayerStats through getPlayerStats.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Com.Google.Android.Gms.Games.Stats {
    using Com.Google.Android.Gms.Common.Api;
    using System.Xml.Serialization;

    public interface Stats_LoadPlayerStatsResult : Result {

        PlayerStats getPlayerStats();
    }
}
