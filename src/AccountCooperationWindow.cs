/*
 * Runs the account-linking dialog as a chain of NGUI message windows, moving through description,
 * method choice, confirmation, account preview and a final information message. ClickMethodItem
 * signs in to Google Play Games or Facebook. CheckUserAccount then asks the server who owns that
 * platform id. If nobody owns it, this device is linked. If it is this device, an information
 * message is shown. If another account owns it, that account is previewed, and ChangeAccount can
 * switch to it. The isConnect flag blocks new requests and Close while a request is in flight, and
 * every result or failure callback clears it.
 */
using UnityEngine;
using JALNEDOR.Takeover;
using JALNEDOR.Json;

public class AccountCooperationWindow : MonoBehaviour
{
	const string GoogleName = "Google Play";
	const string FacebookName = "Facebook";

	/// <summary>
	/// Set in Start, so it points to the most recently started window.
	/// </summary>
	public static AccountCooperationWindow Instance;

	[SerializeField]
	private GameObject activeFalseObject;

	[SerializeField]
	private MessageWindow descriptionWindow;

	[SerializeField]
	private MessageWindow selectMethodWindow;

	[SerializeField]
	private MessageWindow confirmationWindow;

	[SerializeField]
	private UILabel confirmationlabel;

	[SerializeField]
	private MessageWindow accountWindow;

	[SerializeField]
	private UILabel namelabel;

	[SerializeField]
	private UISprite favoriteSprite;

	[SerializeField]
	private MessageWindow informationWindow;

	[SerializeField]
	private UILabel informationlabel;

	/// <summary>
	/// The platform chosen last. Every later step reads it to pick the platform user id and label.
	/// </summary>
	private TakeoverType takeoverType = TakeoverType.GooglePlayGamesId;

	/// <summary>
	/// True while a sign-in or server request is pending.
	/// </summary>
	private bool isConnect = false;

	[SerializeField]
	private GameObject methodItem1;

	[SerializeField]
	private GameObject methodItem2;

	[SerializeField]
	private GameObject closeButton;

	[SerializeField]
	private UILabel title;

	[SerializeField]
	private UISprite back;

	private void Start()
	{
		Instance = this;
		activeFalseObject.SetActive(false);
		InitIOS();
	}

	public void CloseFinish()
	{
		if (activeFalseObject != null) {
			activeFalseObject.SetActive (false);
		}
	}

	public void Open()
	{
		if (activeFalseObject != null) {
			activeFalseObject.SetActive (true);
		}
		descriptionWindow.openFlag = true;
	}

	public void Close()
	{
		if (isConnect) {
			return;
		}
		descriptionWindow.openFlag = false;
		selectMethodWindow.openFlag = false;
		confirmationWindow.openFlag = false;
		accountWindow.openFlag = false;
		informationWindow.openFlag = false;
	}

	public void OpenSelectMethod()
	{
		descriptionWindow.openFlag = false;
		selectMethodWindow.openFlag = true;
	}

	public void ClickMethodItem(string _method)
	{
		if (isConnect) {
			return;
		}
		isConnect = true;

		int _wk = 0;
		// A string that does not parse leaves 0, and the value is cast to TakeoverType without a
		// range check.
		int.TryParse (_method, out _wk);
		takeoverType = (JALNEDOR.Takeover.TakeoverType)_wk;

		JALNEDOR.Takeover.TakeoverPlatformBase takeoverPlatformBase = null;

		if (takeoverType == TakeoverType.GooglePlayGamesId) {
			takeoverPlatformBase = Takeover.GooglePlayGames;
		} else if (takeoverType == TakeoverType.FacebookUserIdId) {
			takeoverPlatformBase = Takeover.Facebook;
		}

		// If the type matched neither platform, takeoverPlatformBase is still null, and the
		// resulting exception is caught here and reported through Failure.
		try {
			takeoverPlatformBase.SignIn (ResultSignIn);
		} catch {
			Failure ();
		}
	}

	private void ResultSignIn(string _id)
	{
		isConnect = false;

		// The id passed to the callback is discarded and read again from the platform object that
		// matches takeoverType.
		_id = GetUserId (takeoverType);

		if (string.IsNullOrEmpty (_id)) {
			OpenInformation (LocalizationCustom.Get ("828", LocalizationCustom.LocalizeType.Normal));
		} else {
			OpenConfirmation ();
		}
	}

	string GetUserId(TakeoverType takeoverType){
		// Any type other than Google Play Games resolves to the Facebook user id.
		return takeoverType == TakeoverType.GooglePlayGamesId ? Takeover.GooglePlayGames.UserId : Takeover.Facebook.UserId;
	}

	public void OpenConfirmation()
	{
		selectMethodWindow.openFlag = false;
		confirmationWindow.openFlag = true;

		string _platform = string.Empty;

		if (takeoverType == TakeoverType.GooglePlayGamesId) {
			_platform = GoogleName;
		} else {
			_platform = FacebookName;
		}

		confirmationlabel.text = _platform + "\n\n" + LocalizationCustom.Get ("829", LocalizationCustom.LocalizeType.Normal);
	}

	public void CheckUserAccount()
	{
		if (isConnect) {
			return;
		}
		isConnect = true;

		Takeover.GetUserFromTakeoverId (takeoverType, GetUserId(takeoverType), ResultGetUserFromTakeoverId, Failure);
	}

	private void ResultGetUserFromTakeoverId(TakeoverJson takeoverJson)
	{
		isConnect = false;

		// An empty deviceId means no device owns this platform id yet.
		if (string.IsNullOrEmpty (takeoverJson.deviceId)) {
			// The flag is set again so the chained link request stays guarded until
			// ResultSetTakeoverId or Failure clears it.
			isConnect = true;
			Takeover.SetTakeoverId(Global.deviceId, takeoverType, GetUserId(takeoverType), ResultSetTakeoverId, Failure);
		} else if (takeoverJson.deviceId == Global.deviceId) {
			OpenInformation (LocalizationCustom.Get ("826", LocalizationCustom.LocalizeType.Normal));
		}else{
			OpenAccount (takeoverJson.GetUserName(), takeoverJson.GetIconId());
		}
	}

	private void ResultSetTakeoverId(JsonBase jsonBase)
	{
		isConnect = false;

		string _platform = string.Empty;

		if (takeoverType == TakeoverType.GooglePlayGamesId) {
			_platform = GoogleName;
		} else {
			_platform = FacebookName;
		}

		OpenInformation(_platform + "\n\n" + LocalizationCustom.Get("827", LocalizationCustom.LocalizeType.Normal));
	}

	public void OpenAccount(string name, int iconId)
	{
		confirmationWindow.openFlag = false;
		accountWindow.openFlag = true;

		namelabel.text = name;
		// For example, iconId 3 gives the sprite "chara_3_1".
		favoriteSprite.spriteName = "chara_" + iconId + "_1";
	}

	public void ChangeAccount()
	{
		if (isConnect) {
			return;
		}
		isConnect = true;

		Takeover.ChangeGenerateId (Global.deviceId, takeoverType, GetUserId(takeoverType), ResultChangeGenerateId, Failure);
	}

	private void ResultChangeGenerateId(TakeoverJson takeoverJson)
	{
		isConnect = false;

		// The server's name and icon overwrite the local save before the forced reload, so the
		// reloaded data shows the switched account.
		SaveData.instance.data.userName = takeoverJson.userName;
		SaveData.instance.data.favoriteAnimalId = takeoverJson.iconId;
		MainManager.instance.LoadDataForcing ();

		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name == "Title") {
			AssetBundleLoadManager.LoadSceneToTitle ();
		}
	}

	private void Failure()
	{
		isConnect = false;
		OpenInformation (LocalizationCustom.Get ("350", LocalizationCustom.LocalizeType.Normal));
	}

	/// <summary>
	/// Closes every other step, so this message can end the flow from any point.
	/// </summary>
	public void OpenInformation(string _text)
	{
		descriptionWindow.openFlag = false;
		selectMethodWindow.openFlag = false;
		confirmationWindow.openFlag = false;
		accountWindow.openFlag = false;
		informationWindow.openFlag = true;
		informationlabel.text = _text;
	}

	private void InitIOS()
	{
	}
}
