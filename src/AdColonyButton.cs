using UnityEngine;

public class AdColonyButton : MonoBehaviour {

	public static void PlayAVideo()
	{
		if(AdColony.IsV4VCAvailable(AdColonyManager.ZoneId)) // Checks if the zone is available to show or not - a video ad.
		{
			AdColony.ShowV4VC(false, AdColonyManager.ZoneId);
		}
		else
		{
			Debug.Log("Video Not Available");
		}
	}
}
