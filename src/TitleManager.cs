/*
 * Runs the title screen. On start it asks Tapjoy for the offer-wall balance, sets the
 * more-buttons, shows the debug object only when MainManager.IsDebug is set, and calls
 * FriendManager with the user id. Each frame it keeps the exit dialogs in step with the
 * referrer-ad flag and plays the referrer interstitial on the first Back press.
 */
using UnityEngine;
using ObveZa;
using ObveZa.MonoBehaviour.WWW.Json;

public class TitleManager : MonoBehaviour
{
	private bool alreadyInitFlag;
	public static bool SceneChangeFlag;

	[SerializeField()] private GameObject dewbugObject;
	public GameObject adExitDialog;
	public GameObject adExitDialogReferrer;
	public GameObject exitDialog;

	/// <summary>
	/// The start flag lets only the first Back press play the interstitial. The end flag is set in
	/// the Play callback and is what reveals the referrer exit dialog.
	/// </summary>
	private bool exitInterstitialStartFlag;
	private bool exitInterstitialEndFlag;

	public GameObject androidMoreButton;
	public GameObject iOSMoreButton;

	private void Start()
	{
		// TapJoy：TapJoyPointの取得
		TapjoyUnity.Tapjoy.GetCurrencyBalance();

		InitMoreButton();

		dewbugObject.SetActive(MainManager.IsDebug);

		FriendManager.StrokeAnimal(PostManager.UserId);
	}

	private void Update()
	{
		if(!alreadyInitFlag && MainManager.instance.adList != null)
		{
			// 広告リストからの抽出待ち
			alreadyInitFlag = true;
		}

		UpdateAdExitDialog();
	}

	private void TouchToStart()
	{
		string sceneName = "Cage";

		SceneManager2.instance.Load(sceneName);

		SceneChangeFlag = true;
	}

	private void InitAdExitDialog()
	{
	}

	private void UpdateAdExitDialog()
	{
		// The two dialogs never show together. While the referrer flag is set, the plain dialog is
		// hidden and the referrer dialog waits for the interstitial to finish.
		adExitDialog.SetActive(!MainManager.instance.adReferrerFlag);

		if(MainManager.instance.adReferrerFlag)
		{
			adExitDialogReferrer.SetActive(this.exitInterstitialEndFlag);

			if(MainManager.instance.backbuttonAdFlag && Input.GetKeyUp(KeyCode.Escape) && !exitInterstitialStartFlag)
			{
				// ReferrerInterstitial
				exitInterstitialStartFlag = true;

				MainManager.instance.referrerInterstitial.Play((bool result) =>
				{
					exitInterstitialEndFlag = true;

					MainManager.instance.ReferrerInterstitialResult(result);
				});
			}
		}
		else
		{
			// ExitInterstitial
			adExitDialogReferrer.SetActive(false);
		}
	}

	private void Positive()
	{

		MainManager.instance.Finish();

	}

	// MOREボタン表示・非表示
	private void InitMoreButton()
	{
		// Fixed to true, so the Android more-button is always shown and the iOS one hidden.
		bool androidFlag = true;

		if(androidMoreButton != null)
		{
			androidMoreButton.SetActive(androidFlag);
		}

		if(iOSMoreButton != null)
		{
			iOSMoreButton.SetActive(!androidFlag);
		}
	}
}
