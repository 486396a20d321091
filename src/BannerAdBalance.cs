/*
 * When DiamondShop.BannerDisp is false, Awake moves this object to newPosition, records how far it
 * moved and zeroes the balance object's position. Awake and SetBanner both then ask MainManager to
 * refresh its banner state.
 */
using UnityEngine;

public class BannerAdBalance : MonoBehaviour {
	
	public Vector3	newPosition;
	public GameObject	iPhoneBalanceObject;
	
	[HideInInspector]
	public bool	success = false;
	[HideInInspector]
	public Vector3	differencePos;

	[SerializeField]
	private bool	forceHide = false;
	
	public static bool ForceHide = false;
	
	
	void Awake ()
	{
		ForceHide = forceHide;
		
		if (DiamondShop.BannerDisp == false) {
			if (iPhoneBalanceObject != null) {
				iPhoneBalanceObject.transform.localPosition = Vector3.zero;
			}
			
			// Measured before the move, e.g. from (0,-50,0) to (0,0,0) gives (0,50,0).
			differencePos = newPosition - this.gameObject.transform.localPosition;
			this.gameObject.transform.localPosition = newPosition;
			success = true;
		}
		
		if (MainManager.instance != null) {
			MainManager.instance.SetBannerAdCheck ();
			MainManager.instance.SetIOSBanner (DiamondShop.BannerDisp);
		}
	}
	
	public static void SetBanner (bool	bannerActive)
	{
		// Inverted, so passing true clears ForceHide.
		ForceHide = !bannerActive;
		
		if (MainManager.instance != null) {
			MainManager.instance.SetBannerAdCheck ();
			MainManager.instance.SetIOSBanner (DiamondShop.BannerDisp);
		}
	}
}
