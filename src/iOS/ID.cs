/*
 * Holds ad network identifiers as static members, read by class name without any instance.
 */
using UnityEngine;

namespace iOS
{
    public class ID : MonoBehaviour
    {
        /// <summary>
        /// These two static fields, unlike the constants below, can be reassigned at runtime.
        /// </summary>
        public static string AdMobMediationID = string.Empty;
        public static string AdMobInterstitialID = "YOUR_ADMOB_INTERSTITIAL_ID";

        public const string NendUnterStitialapiKey = "YOUR_NEND_INTERSTITIAL_API_KEY";
        public const string NendUnterStitialspotID = "YOUR_NEND_INTERSTITIAL_SPOT_ID";
        public const string UnityAdsAppId = "YOUR_UNITY_ADS_APP_ID";
        public const string AdColonyAppId = "";
        public const string AdColonyZoneId = "";
    }
}
