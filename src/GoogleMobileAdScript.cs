/*
 * Exposes two static ID strings taken from iOS.ID; SetBannerActive performs no work.
 */
using UnityEngine;

public class GoogleMobileAdScript : MonoBehaviour
{
	public static string AdMobMediationID = iOS.ID.AdMobMediationID;
	public static string AdMobInterstitialID = iOS.ID.AdMobInterstitialID;

	public void SetBannerActive(bool active)
	{
	}
}
