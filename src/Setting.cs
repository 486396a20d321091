/*
 * Drives the settings screen. On start it localizes the label sprites, hides rows that do not
 * apply and closes the gaps they leave, and syncs the language, volume and start-mode checks. Each
 * frame, Update redraws the toggle check sprites from SaveData, PlayerPrefs and the localization
 * state, so a value changed anywhere shows on the next frame. Toggle methods flip a stored flag
 * and redraw at once. While settingLogoFade is set, every sprite update returns early and leaves
 * the checks as they are.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook.Unity;
using LitJson;

public class Setting : MonoBehaviour {
	/// <summary>
	/// One settings row: col is the row object, the flags decide whether it is hidden, and distance
	/// holds its offset from the row above, which InitSetting fills in before any row moves.
	/// </summary>
	[System.Serializable]
	public class Contents {
		public GameObject col;
		public bool catOnly;
		public bool androidOnly;
		public bool delete;
		public bool stageOneClear;
		public Vector3 distance;
	}
	public List<Contents> contentsList = new List<Contents>();

	private const string SettingNameDispKey = "SettingNameDispKey";
	/// <summary>
	/// Number of harvest notification checks; harvestNotificationCheckSpriteList needs at least
	/// this many entries, and null entries are allowed.
	/// </summary>
	private const int NotificationMax = 4;

	public UISprite settingLogo;
	public bool settingLogoFade;
	public MessageWindow window;
	public GameObject Filter;
	public UISprite lifeNotificationLabel, babyNotificationLabel, pushNotificationLabel, seLabel;
	public UISprite languageLabel, buttonLanguageLabel, nameInputLabel, helpLabel, catNameLabel;
	public NameInputWindow nameInputWindow;
	public UISprite trainingNotificationLabel;
	public UISprite privacyPolicyLabel;

	public UILabel deviceChangeCodeTitleLabel;
	public UILabel deviceChangeCodeDesLabel;

	/// <summary>
	/// Set by the first InitSetting, so the row layout pass runs at most once per instance.
	/// </summary>
	bool create;

	public UISprite SoundCheckSprite, SECheckSprite, lifeNotificationCheckSprite, babyNotificationCheckSprite, pushNotificationCheckSprite, TrainingNotificationCheckSprite, nameDispCheckSprite;
	public UISprite LanguageJpCheckSprite, LanguageEnCheckSprite, LanguageCnCheckSprite, LanguageTwCheckSprite;
	public UISprite ButtonLanguageJpCheckSprite, ButtonLanguageEnCheckSprite, ButtonLanguageCnCheckSprite, ButtonLanguageTwCheckSprite;
	[SerializeField]UISprite desLabel;
	[SerializeField]UILabel contactIDLabel;
	[SerializeField]UILabel contactButtonLabel;
	[SerializeField]UILabel inputButtonLabel;
	[SerializeField]UIProgressBar bgmVolume;
	[SerializeField]UIProgressBar seVolume;

	public UISprite cageStartCheckSprite, stageSelectStartCheckSprite;
	[SerializeField]
	private List<UISprite> harvestNotificationCheckSpriteList = new List<UISprite>();

	[SerializeField]UISprite favoriteIcon;

	[SerializeField]CommentInputWindow commnetInputWindow;

	void Start () {
		InitSetting();
		InitLanguage();
		InitButtonLanguage();
		InitVolume();
		CageStartSpriteUpdate();
		HarvestNotificationSpriteUpdate();
	}

	void InitSetting()
	{
		buttonLanguageLabel.spriteName = LocalizationCustom.Get("Sprite40", LocalizationCustom.LocalizeType.Normal);
		pushNotificationLabel.spriteName = LocalizationCustom.Get("Sprite41", LocalizationCustom.LocalizeType.Normal);
		babyNotificationLabel.spriteName = LocalizationCustom.Get("Sprite42", LocalizationCustom.LocalizeType.Normal);
		nameInputLabel.spriteName = LocalizationCustom.Get("Sprite43", LocalizationCustom.LocalizeType.Normal);
		lifeNotificationLabel.spriteName = LocalizationCustom.Get("Sprite44", LocalizationCustom.LocalizeType.Normal);
		languageLabel.spriteName = LocalizationCustom.Get("Sprite45", LocalizationCustom.LocalizeType.Normal);
		catNameLabel.spriteName = LocalizationCustom.Get("Sprite46", LocalizationCustom.LocalizeType.Normal);
		helpLabel.spriteName = LocalizationCustom.Get("Sprite47", LocalizationCustom.LocalizeType.Normal);
		if(privacyPolicyLabel != null) {
			privacyPolicyLabel.spriteName = LocalizationCustom.Get("Sprite50", LocalizationCustom.LocalizeType.Normal);
		}
		desLabel.spriteName = LocalizationCustom.Get("Sprite51", LocalizationCustom.LocalizeType.Normal);

		lifeNotificationLabel.MakePixelPerfect();
		babyNotificationLabel.MakePixelPerfect();
		pushNotificationLabel.MakePixelPerfect();

		InitChangeDeviceCodeText();

		// The labels above are refreshed on every call; only the layout pass below is guarded.
		if(create) return;
		create = true;

		bool android = false;
		bool deleteContents = false;
		for(int i =0; i < contentsList.Count;i++) {
			if(contentsList[i] == null) continue;
			// A stage-one-clear row is marked for deletion while save data records no stage stars,
			// and the mark is written into the list entry itself.
			if(contentsList[i].stageOneClear && SaveData.instance != null && SaveData.instance.data != null && SaveData.instance.data.stageStars.Count <= 0) {
				contentsList[i].delete = true;
			}
			if(contentsList[i].delete) deleteContents = true;
		}

		// The layout pass runs when the cat flag is off or some row is marked for deletion;
		// otherwise every row keeps its editor position.
		if(!MainManager.instance.catFlag
		   || android
		   || deleteContents) {
			// Gaps are taken from the untouched editor layout, walking up from the last row, and
			// must be computed before any row moves. Example: rows at y 0, -100 and -220 give a
			// distance of -100 for row 1 and -120 for row 2.
			for( int i = contentsList.Count-1; i > 0; i--) {
				if(contentsList[i] == null) continue;
				if(contentsList[i-1] != null) {
					contentsList[i].distance = contentsList[i].col.transform.localPosition - contentsList[i-1].col.transform.localPosition;
				}
			}
			int beforeIndex = 0;
			bool firstFlag = true;
			// Hidden rows are deactivated, and each shown row is placed at the previous shown
			// row's new position plus its own gap. Example with the rows above and row 1 deleted:
			// row 0 stays at 0, and row 2 becomes 0 + (-120) = -120, which closes the space row 1
			// left.
			for( int i = 0; i < contentsList.Count;i++) {
				if(contentsList[i] == null) continue;
				if((contentsList[i].catOnly && !MainManager.instance.catFlag)
				   || (contentsList[i].androidOnly && android)
				   || (contentsList[i].delete)) {
					contentsList[i].col.SetActive(false);
				} else {
					// The first shown row takes the position of the entry at index 0, so the list
					// keeps its top anchor even when that entry is hidden.
					if(firstFlag) {
						firstFlag = false;
						if(contentsList[beforeIndex] != null) {
							contentsList[i].col.transform.localPosition = contentsList[beforeIndex].col.transform.localPosition;
						}
					} else if(i != beforeIndex) {
						if(contentsList[beforeIndex] != null) {
							contentsList[i].col.transform.localPosition = contentsList[beforeIndex].col.transform.localPosition + contentsList[i].distance;
						}
					}
					beforeIndex = i;
				}
			}
		}
	}

	/// <summary>
	/// Runs every frame so checks and labels follow changes made outside this screen.
	/// </summary>
	void Update() {
		MuteButtonSpriteUpdate();
		MuteSEButtonSpriteUpdate();
		LifeNotificationSpriteUpdate();
		BabyNotificationSpriteUpdate();
		PushNotificationSpriteUpdate();
		TrainingNotificationSpriteUpdate();
		NameDispSpriteUpdate();
		UpdateContactID();
		UpdateFavoriteAnimal();
	}

	void ToggleMute() {
		SaveData.instance.data.muteFlag = !SaveData.instance.data.muteFlag;
		MuteButtonSpriteUpdate();

		// Background music follows the new state right away: it plays when unmuted and stops when
		// muted.
		if(!SaveData.instance.data.muteFlag) MainManager.instance.bgm.Play();
		else MainManager.instance.bgm.Stop();
	}

	void MuteButtonSpriteUpdate() {
		if(settingLogoFade)return;
		if(!SaveData.instance.data.muteFlag) {
			if(!SoundCheckSprite.gameObject.activeSelf) SoundCheckSprite.gameObject.SetActive(true);
		} else {
			if(SoundCheckSprite.gameObject.activeSelf) SoundCheckSprite.gameObject.SetActive(false);
		}
	}

	void ToggleMuteSE() {
		SaveData.instance.data.muteSEFlag = !SaveData.instance.data.muteSEFlag;
		MuteSEButtonSpriteUpdate();

		// Muting sound effects also stops any that are playing; unmuting starts nothing.
		if(SaveData.instance.data.muteSEFlag) MainManager.instance.StopSoundAll();
	}

	void MuteSEButtonSpriteUpdate() {
		if(settingLogoFade)return;
		if(!SaveData.instance.data.muteSEFlag) {
			if(!SECheckSprite.gameObject.activeSelf) SECheckSprite.gameObject.SetActive(true);
		} else {
			if(SECheckSprite.gameObject.activeSelf) SECheckSprite.gameObject.SetActive(false);
		}
	}

	void ToggleNotification() {
		SaveData.instance.data.notificationFlag = !SaveData.instance.data.notificationFlag;
		LifeNotificationSpriteUpdate();
	}

	void LifeNotificationSpriteUpdate() {
		if(settingLogoFade)return;
		// The check is shown when notificationFlag is false, the reverse of the baby and push
		// rows.
		lifeNotificationCheckSprite.gameObject.SetActive(!SaveData.instance.data.notificationFlag);
	}

	void ToggleBabyNotification() {
		SaveData.instance.data.babyNotificationFlag = !SaveData.instance.data.babyNotificationFlag;
		BabyNotificationSpriteUpdate();
	}

	void BabyNotificationSpriteUpdate() {
		if(settingLogoFade)return;
		babyNotificationCheckSprite.gameObject.SetActive(SaveData.instance.data.babyNotificationFlag);
	}

	void TogglePushNotification() {
		SaveData.instance.data.pushNotificationFlag = !SaveData.instance.data.pushNotificationFlag;
		PushNotificationSpriteUpdate();
	}

	void PushNotificationSpriteUpdate() {
		if(settingLogoFade)return;
		pushNotificationCheckSprite.gameObject.SetActive(SaveData.instance.data.pushNotificationFlag);
	}

	void ToggleTrainingNotification() {
		SaveData.instance.data.trainingNotificationFlag = !SaveData.instance.data.trainingNotificationFlag;
		TrainingNotificationSpriteUpdate();
	}

	void TrainingNotificationSpriteUpdate() {
		if(settingLogoFade)return;
		// As with the life row, this check is shown when the stored flag is false.
		TrainingNotificationCheckSprite.gameObject.SetActive(!SaveData.instance.data.trainingNotificationFlag);
	}

	public static bool SettingNameDispFlag {
		get {
			// A missing key defaults to 1, so names are shown until the player turns them off; the
			// value is stored as 0 or 1.
			return PlayerPrefs.GetInt(SettingNameDispKey, 1) == 1;
		}
		set {
			PlayerPrefs.SetInt(SettingNameDispKey, (value == false) ? 0 : 1);
		}
	}

	void ToggleNameDisp() {
		SettingNameDispFlag = !SettingNameDispFlag;
		NameDispSpriteUpdate();
	}

	void NameDispSpriteUpdate() {
		if(settingLogoFade)return;
		nameDispCheckSprite.gameObject.SetActive(SettingNameDispFlag);
	}

	void InitLanguage() {
		LanguageSpriteUpdate();
	}

	void SetNormalLanguage(string language) {
		LocalizationCustom.SetLanguage(language, LocalizationCustom.LocalizeType.Normal);
		LanguageSpriteUpdate();
	}

	void LanguageSpriteUpdate() {
		if(settingLogoFade)return;
		// At most one check is lit: the one whose name matches the stored language exactly. Any
		// other language leaves all four off, and missing sprites are skipped.
		string lang = LocalizationCustom.GetLanguage(LocalizationCustom.LocalizeType.Normal);
		if(LanguageJpCheckSprite != null) LanguageJpCheckSprite.gameObject.SetActive(lang == "Japanese");
		if(LanguageEnCheckSprite != null) LanguageEnCheckSprite.gameObject.SetActive(lang == "English");
		if(LanguageCnCheckSprite != null) LanguageCnCheckSprite.gameObject.SetActive(lang == "Chinese");
		if(LanguageTwCheckSprite != null) LanguageTwCheckSprite.gameObject.SetActive(lang == "Taiwan");
	}

	void InitButtonLanguage() {
		ButtonLanguageSpriteUpdate();
	}

	void SetButtonLanguage(string language) {
		LocalizationCustom.SetLanguage(language, LocalizationCustom.LocalizeType.Button);
		ButtonLanguageSpriteUpdate();
	}

	void ButtonLanguageSpriteUpdate() {
		if(settingLogoFade)return;
		// Uses the same matching as the normal language row, but against the button localization
		// type, which is set separately.
		string lang = LocalizationCustom.GetLanguage(LocalizationCustom.LocalizeType.Button);
		if(ButtonLanguageJpCheckSprite != null) ButtonLanguageJpCheckSprite.gameObject.SetActive(lang == "Japanese");
		if(ButtonLanguageEnCheckSprite != null) ButtonLanguageEnCheckSprite.gameObject.SetActive(lang == "English");
		if(ButtonLanguageCnCheckSprite != null) ButtonLanguageCnCheckSprite.gameObject.SetActive(lang == "Chinese");
		if(ButtonLanguageTwCheckSprite != null) ButtonLanguageTwCheckSprite.gameObject.SetActive(lang == "Taiwan");
	}

	void Open() {
		window.openFlag = true;
	}

	void Close() {
		window.openFlag = false;
	}

	void OpenPlivacyPolicy() {
		Application.OpenURL("http://studio.example/policy.html");
	}

	void InitChangeDeviceCodeText() {
		deviceChangeCodeTitleLabel.text = LocalizationCustom.Get("243", LocalizationCustom.LocalizeType.Normal);
		deviceChangeCodeDesLabel.text = LocalizationCustom.Get("244", LocalizationCustom.LocalizeType.Normal);
	}

	void OpenNameInputWindow() {
		nameInputWindow.Open();
	}

	void UpdateContactID() {
		// The contact id is blank when save data or the registered id is missing.
		if(SaveData.instance != null && SaveData.instance.data != null && !string.IsNullOrEmpty(SaveData.instance.data.resisteredId)) {
			contactIDLabel.text = SaveData.instance.data.resisteredId;
		} else {
			contactIDLabel.text = string.Empty;
		}
		// Button captions are re-read from the button localization each frame, so a button
		// language change shows without reopening the screen.
		contactButtonLabel.text = LocalizationCustom.Get("81", LocalizationCustom.LocalizeType.Button);
		inputButtonLabel.text = LocalizationCustom.Get("79", LocalizationCustom.LocalizeType.Button);
	}

	void InitVolume() {
		if(bgmVolume != null) {
			bgmVolume.value = MainManager.instance.BGMVolume;
		}
		if(seVolume != null) {
			seVolume.value = MainManager.instance.SEVolume;
		}
	}

	public void SetBGMVolume() {
		// Reads the bar whose change event is being raised, so this only works when bound as a
		// progress bar's change callback.
		MainManager.instance.SetBGMVolume(UIProgressBar.current.value);
	}

	public void SetSEVolume() {
		MainManager.instance.SetSEVolume(UIProgressBar.current.value);
	}

	void CageStart() {
		// Cage start and stage select start share one stored flag: true for cage and false for
		// stage select.
		SaveData.instance.SetHarvestNotification(SaveData.HarvestNotificationType.StageClearAfterCage, true);
		CageStartSpriteUpdate();
	}

	void StageSelectStart() {
		SaveData.instance.SetHarvestNotification(SaveData.HarvestNotificationType.StageClearAfterCage, false);
		CageStartSpriteUpdate();
	}

	void CageStartSpriteUpdate() {
		if(settingLogoFade)
			return;
		if(cageStartCheckSprite == null || stageSelectStartCheckSprite == null)
			return;
		var flag = SaveData.instance.GetHarvestNotification(SaveData.HarvestNotificationType.StageClearAfterCage);
		// The two checks are set as opposites, so exactly one is shown.
		cageStartCheckSprite.gameObject.SetActive(flag);
		stageSelectStartCheckSprite.gameObject.SetActive(!flag);
	}

	/// <summary>
	/// The string holds the flag's numeric value, not the list index: "4" casts to type 4 and flips
	/// that flag's current value. A non-numeric string makes int.Parse throw.
	/// </summary>
	void SetHarvestNotification(string bit) {
		int index = int.Parse(bit);
		var type = (SaveData.HarvestNotificationType)index;
		var beforeFlag = SaveData.instance.GetHarvestNotification(type);
		SaveData.instance.SetHarvestNotification(type, !beforeFlag);
		HarvestNotificationSpriteUpdate();
	}

	void HarvestNotificationSpriteUpdate() {
		if(settingLogoFade)
			return;
		// List index i is checked against flag value 2 to the power i (1, 2, 4, 8), so index 2
		// shows flag 4.
		int bit = 1;
		for(int i = 0; i < NotificationMax; i++) {
			if(harvestNotificationCheckSpriteList[i] == null) {
				// Null sprites still double the bit, so later indices keep their flag values.
				bit = bit * 2;
				continue;
			}
			var flag = SaveData.instance.GetHarvestNotification((SaveData.HarvestNotificationType)bit);
			harvestNotificationCheckSpriteList[i].gameObject.SetActive(flag);
			bit = bit * 2;
		}
	}

	void UpdateFavoriteAnimal() {
		if(favoriteIcon == null)
			return;
		// The sprite name is built from the favorite animal id; for example, id 12 gives
		// chara_12_1.
		favoriteIcon.spriteName = "chara_" + SaveData.instance.data.favoriteAnimalId + "_1";
	}

	void OpenCommentInputWindow() {
		commnetInputWindow.Open();
	}
}
