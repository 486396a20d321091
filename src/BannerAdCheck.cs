/*
 * Shows or hides the banner object to match DiamondShop.BannerDisp; while hidden, Update keeps
 * asking the ad controller to force the banner closed about once a second.
 */
using UnityEngine;
using Cross.Android.Ad;

public class BannerAdCheck : MonoBehaviour {
	
	private const float ForceTime = 1f;

	[SerializeField]
	private GameObject adBanner;

	[SerializeField]
	private AdController adController;

	private bool updateClose;

	private float forceTimer;

	/// <summary>
	/// バナーの表示にするか非表示にするか切り替える。
	/// </summary>
	public void Set() {

		bool disp = DiamondShop.BannerDisp;

		if (adBanner != null && adBanner.activeSelf != disp) {

			adBanner.SetActive (disp);
		}

		updateClose = !disp;

		ForceClose ();
	}

	private void ForceClose() {
		
		if (updateClose && adController != null) {

			forceTimer -= Time.deltaTime;

			// forceTimer starts at zero, so the first close request fires at once and then repeats
			// every ForceTime seconds.
			if (forceTimer <= 0.0f) {
				
				forceTimer = ForceTime;

				adController.ForceBannerClose ();
			}
		}
	}

	void Update () {

		ForceClose ();
	}
}
