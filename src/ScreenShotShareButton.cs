/*
 * On click, passes the text, link and image path that ScreenShotButton filled in to
 * SocialConnector.Share. It then logs a category 105 user action with the current diamonds, coins
 * and normal-mode stars, and tells AlbumManager the share is done.
 */
using System;
using UnityEngine;
using ObveZa;
using ObveZa.MonoBehaviour.WWW.Json;

public class ScreenShotShareButton : MonoBehaviour {

	[SerializeField()] private AlbumManager albumManager = null;

	public string text = string.Empty;
	public string url = string.Empty;
	public string textureUrl = string.Empty;

	private void OnClick()
	{
		SocialConnector.Share(text, url, textureUrl);

		// --- Insert User Action Log
		JsonOperation request = JsonManager.Create(
			URL.InsertUserAction,
			"device_id", Global.deviceId,
			"user_state01", SaveData.instance.data.diamondPoint.ToString(),
			"user_state02", SaveData.instance.data.coinNum.ToString(),
			"user_state03", WorldManager.getStageStarsNum(WorldManager.Mode.Normal).ToString(),
			"action_category", "105",
			"app_ver", "3"
		);
		request.Start();

		albumManager.FinishShare();
	}
}
