/*
 * Drives an event screen: on start it asks the server for the current event, decides from the
 * reply which kind of event runs and whether its play button is unlocked, and then opens the
 * reward tab. Three tabs share one loading/error message overlay: the how-to tab renders the
 * stored event description, the ranking tab fetches or reuses a static ranking list that expires
 * after ten minutes, and the reward tab fetches or reuses a static reward list. Ranking rows are
 * clones of a template that Switch recycles every frame as the scroll panel moves, rewriting their
 * texts from a running top index. Static caches and flags such as EventId, CurrentScore and the
 * two save-confirmed flags carry state across instances, and the static save methods submit scores
 * that a later CheckEventSuccess resubmits while unconfirmed. SetEventData hands the chosen event
 * parameters to the stage classes.
 */
using UnityEngine;
using System.Collections.Generic;
using ObveZa.MonoBehaviour.WWW.Json;
using UnityEngine.SceneManagement;

public class EventRankingManager : MonoBehaviour
{
	/// <summary>
	/// Id of the running event, or -1 when none is active; LoadWebDataStar and LoadWebDataReward
	/// refuse to request anything while it is negative.
	/// </summary>
	public static int EventId = -1;
	/// <summary>
	/// Id of the event that the static ranking and reward caches belong to; when CheckEventSuccess
	/// sees a different event id it clears both caches before updating this.
	/// </summary>
	public static int EventIdTemp = -1;
	/// <summary>
	/// Vertical step between ranking rows in local units; negative so each new row sits 90 below
	/// the previous one.
	/// </summary>
	private const float indexHeight = -90f;
	private List<RankingIndex> indexList = new List<RankingIndex> ();
	/// <summary>
	/// Age in seconds after which SetRanking drops the cached ranking list so it is fetched again.
	/// </summary>
	private const int reloadTime = 600;
	/// <summary>
	/// CreateIndexList builds at most this many rows however long the server list is.
	/// </summary>
	private const int RankMax = 20;
	/// <summary>
	/// Vertical step between reward rows; CreateRewardIndex moves each new row down by this amount.
	/// </summary>
	private const float rewardIndexHeight = 105f;
	/// <summary>
	/// PlayerPrefs key that stores the id of the last event whose balloon was acknowledged, read by
	/// EventBaloonFlag.
	/// </summary>
	private const string EventBaloonFlagKey = "EventBaloonFlagKey";
	/// <summary>
	/// Player's own rank from the last ranking reply, or -1 when the reply had no self entry.
	/// </summary>
	public int selfRank = -1;
	private Vector3 vecTemp;
	public MessageWindow eventWindow;

	public UISprite howToTabSprite;
	public UISprite howToTabLabelSprite;
	public UISprite giftTabSprite;
	public UISprite giftTabLabelSprite;
	public UISprite rankTabSprite;
	public UISprite rankTabLabelSprite;
	private TabMode tabMode = TabMode.Max;
	[SerializeField]
	private bool touchFlag;
	public RankingIndex indexOriginal;
	public RankingIndex indexSelf;
	public GameObject rankingButton;
	/// <summary>
	/// Static so the downloaded ranking survives scene reloads; null means it must be fetched
	/// again, and SaveUserEventData nulls it after submitting a score.
	/// </summary>
	static RankListEvent eventRankList;
	/// <summary>
	/// Time of the last successful ranking download, compared with reloadTime in SetRanking.
	/// </summary>
	static System.DateTime successTime;
	public UILabel reloadLabel;
	int rankNum;
	/// <summary>
	/// Event stage size, time and colour count; defaults are replaced and clamped in
	/// CheckEventSuccess and passed on in SetEventData.
	/// </summary>
	private int eventStageWidth = 9;
	private int eventStageHeight = 9;
	private int eventStageTime = 60;
	private int eventBlockColorTotal = 5;
	public MessageWindow rankingWindow;
	public UILabel selfRankLabel;
	public GameObject messageWindow;
	public UILabel messageText;
	public GameObject touchFillter;
	public EventInformation EventInfo;
	/// <summary>
	/// Player's score as last reported by the server; SaveUserEventData skips a non-accumulation
	/// submit unless the new score is higher.
	/// </summary>
	public static int CurrentScore = 0;
	public GameObject informationWindow;
	public UILabel informationLabel;
	/// <summary>
	/// True when the running event is a stage event (rankingType02 == 1); it switches reward labels
	/// and SetEventData to the stage branch.
	/// </summary>
	private bool stageEventFlag = false;
	/// <summary>
	/// Stage data number taken from eventState01 for stage events and handed to Event1StageData.
	/// </summary>
	private int eventDataNo = 0;
	private List<RewardIndex> rewardIndexList = new List<RewardIndex> ();
	/// <summary>
	/// Static reward list cache, cleared by CheckEventSuccess when the event id changes.
	/// </summary>
	public static EventReward eventReward;
	public GameObject rewardWindow;
	public RewardIndex rewardIndexOriginal;
	public MessageWindow versionUpWindow;
	public UILabel updateText;
	/// <summary>
	/// Raised when the reward check finds rewards this build cannot show; UpdateEventButton opens
	/// the version-up window once the event window opens.
	/// </summary>
	private bool versionUpFlag = false;
	/// <summary>
	/// Store address taken from the current-event reply and opened by SendAppMarket.
	/// </summary>
	public static string MarketURL;
	#region cleaning up
	[SerializeField]
	private UIPanel panel;
	[SerializeField]
	private GameObject limitTop;
	[SerializeField]
	private GameObject limitBottom;
	/// <summary>
	/// Index in the server ranking list of the entry shown by the first recycled row; Switch moves
	/// it up or down as rows wrap.
	/// </summary>
	private int topIndex = 0;
	/// <summary>
	/// Panel clip offset captured in Start so InitPanel can restore the scroll to its first state.
	/// </summary>
	private Vector2 clipOffset;
	/// <summary>
	/// Offset from the bottom row to where a recycled top row is placed, one indexHeight lower.
	/// </summary>
	private Vector3 offset = new Vector3 (0f, indexHeight, 0f);
	/// <summary>
	/// Panel position seen on the previous frame; Switch subtracts it to know the scroll direction.
	/// </summary>
	private Vector3 oldPnaelPosition = new Vector3 ();
	#endregion
	/*ボタンのスプライト*/
	public bool eventButtonCollider = false;
	public UISprite eventButtonLockSprite;
	public UISprite eventButtonLevelLockSprite;
	public GameObject playEventButtonLock;
	public BreathMove playEventButtonBreathMove;
	public BoxCollider playEventButtonCollider;
	/// <summary>
	/// True while the play button must stay locked; starts locked and is recomputed from isTtlStart
	/// on each successful event check.
	/// </summary>
	private bool eventPlayLock = true;
	/// <summary>
	/// Stage number of a stage event from rankingType03; values above 7 make the reward check treat
	/// the build as outdated.
	/// </summary>
	private int eventStageNo = -1;
	public GameObject baloon;

	public UILabel baloonLabel;
	public GameObject finger;
	/// <summary>
	/// Last parsed current-event reply; the how-to tab renders from it without a new request.
	/// </summary>
	EventInformation eventInfoCheck;
	/// <summary>
	/// The event entry chosen from the reply, EventInfoBean taking precedence over EventInfoBean2.
	/// </summary>
	EventInformation.EventInfoDto eventInfoDto;
	/// <summary>
	/// True for accumulation events (rankingType02 == 2); copied into StageModeManager by
	/// SetEventData.
	/// </summary>
	private bool accumulationEventFlag = false;
	/// <summary>
	/// False while a stage-event stars submission is unconfirmed, so the next event check sends it
	/// again.
	/// </summary>
	public static bool SaveSuccessOldMap = false;

	#region Start
	private void Start ()
	{
		// The Cage scene and the Event1 world mode show no event screen, so none of the setup or
		// requests run there.
		if (SceneManager.GetActiveScene ().name == "Cage") {
			return;
		}
		if (WorldManager.worldMode == WorldManager.Mode.Event1) {
			return;
		}
		// Must be read before any scrolling so InitPanel can restore the original clip offset.
		this.clipOffset = this.panel.clipOffset;
		// Puts the screen in its locked, no-event state first; CheckEvent unlocks it only if the
		// server reply qualifies.
		this.CheckEventFailure (null);
		this.CheckEvent ();
		StartTab ();
		StartMessageWindow ();
		{
			// The level-lock overlay is shown only to new users below level 6; CheckEventSuccess
			// reads its active state to decide on the balloon.
			this.eventButtonLevelLockSprite.gameObject.SetActive (SaveData.instance.data.newUser == 1 && SaveData.instance.data.level < 6);
		}
	}
	#endregion
	#region SetRanking
	private void SetRanking ()
	{
		// A second tap while a ranking request is pending does nothing until a success or failure
		// handler clears the flag.
		if (this.touchFlag) {
			return;
		} else {
			this.touchFlag = true;
		}
		if (EventRankingManager.eventRankList != null) {
			// Drops a ranking older than reloadTime, e.g. one fetched 601 seconds ago, so
			// LoadWebDataStar requests it again instead of reusing it.
			if ((System.DateTime.Now - EventRankingManager.successTime).TotalSeconds > reloadTime) {
				EventRankingManager.eventRankList = null;
			}
		}
		// Resets the scroll before rows are rebuilt so Switch starts from the first entry.
		this.InitPanel ();
		LoadWebDataStar ();
	}
	#endregion
	#region Update
	private void Update ()
	{
		this.UpdateMessageWindow ();
		this.UpdateEventButton ();
		// Runs every frame but exits early unless the panel moved since the previous frame.
		this.Switch ();
	}
	#endregion
	#region CreateIndexList
	public void CreateIndexList ()
	{
		if (EventRankingManager.eventRankList == null) {
			return;
		}
		int i;
		// Destroys the previous rows so a rebuild never stacks clones on top of old ones.
		for (i = 0; i < this.indexList.Count; i++) {
			ObveZa.Basic.GameObject.Destroy (indexList [i].gameObject);
		}
		this.indexList.Clear ();
		// The template is switched on so clones start active, and switched off again at the end so
		// only the clones show.
		if (!this.indexOriginal.gameObject.activeSelf) {
			this.indexOriginal.gameObject.SetActive (true);
		}
		this.rankNum = EventRankingManager.eventRankList.EventUserRankDtoList.Length;
		// A 35-entry list builds only 20 rows; Switch later scrolls through the rest by reusing
		// them.
		if (this.rankNum > RankMax) {
			this.rankNum = RankMax;
		}
		for (i = 0; i < this.rankNum; i++) {
			// Entries with a score of 0 get no row, so a gap in the server list does not leave a
			// gap on screen.
			if (EventRankingManager.eventRankList.EventUserRankDtoList [i] != null && EventRankingManager.eventRankList.EventUserRankDtoList [i].userValue == 0) {
				continue;
			}
			GameObject go = (GameObject)Instantiate (this.indexOriginal.gameObject);
			go.transform.parent = this.indexOriginal.transform.parent;
			go.transform.localPosition = this.indexOriginal.transform.localPosition;
			go.transform.localScale = this.indexOriginal.transform.localScale;
			this.indexList.Add (go.GetComponent<RankingIndex> ());
			// Rows are positioned by n, the number of rows built so far, while the rank text uses
			// i, the server index; skipping one zero entry shifts later rows up but keeps their
			// ranks.
			int n = this.indexList.Count - 1;
			if (EventRankingManager.eventRankList.EventUserRankDtoList [i] != null) {
				this.indexList [n].name = "Index_" + i;
				this.indexList [n].playerName.text = EventRankingManager.eventRankList.EventUserRankDtoList [i].userName;
				this.indexList [n].rank.text = (i + 1).ToString () + "th";
				this.indexList [n].date.text = EventRankingManager.eventRankList.EventUserRankDtoList [i].updateDatetime;
				this.indexList [n].point.text = EventRankingManager.eventRankList.EventUserRankDtoList [i].userValue + "";
				this.indexList [n].country.text = EventRankingManager.eventRankList.EventUserRankDtoList [i].countryCode;
				this.indexList [n].countrySprite.spriteName = EventRankingManager.eventRankList.EventUserRankDtoList [i].countryCode.ToUpper ();
			}
			this.vecTemp = this.indexList [n].transform.localPosition;
			// Row n sits n steps below the template, e.g. row 2 at template y minus 180.
			this.vecTemp.y = this.indexOriginal.transform.localPosition.y + n * indexHeight;
			this.indexList [n].transform.localPosition = this.vecTemp;
		}
		// Only a self entry with a device id is treated as ranked; otherwise the row shows the
		// locally known CurrentScore and no rank.
		if (EventRankingManager.eventRankList.SelfUserRankDto != null&& EventRankingManager.eventRankList.SelfUserRankDto.deviceId != null) {
			indexSelf.playerName.text = EventRankingManager.eventRankList.SelfUserRankDto.userName;
			// A rank of 0 or below shows an empty rank text rather than "0th".
			this.indexSelf.rank.text = EventRankingManager.eventRankList.SelfUserRankDto.userRank <= 0 ? string.Empty : (EventRankingManager.eventRankList.SelfUserRankDto.userRank + "th");
			this.indexSelf.date.text = EventRankingManager.eventRankList.SelfUserRankDto.updateDatetime;
			this.indexSelf.point.text = EventRankingManager.eventRankList.SelfUserRankDto.userValue + "";
			this.indexSelf.country.text = EventRankingManager.eventRankList.SelfUserRankDto.countryCode;
			this.indexSelf.countrySprite.spriteName = EventRankingManager.eventRankList.SelfUserRankDto.countryCode.ToUpper ();
			indexSelf.gameObject.SetActive (false);
		} else {
			this.indexSelf.playerName.text = EventRankingManager.eventRankList.SelfUserRankDto != null ? EventRankingManager.eventRankList.SelfUserRankDto.userName : string.Empty;
			this.indexSelf.rank.text = string.Empty;
			this.indexSelf.date.text = string.Empty;
			this.indexSelf.point.text = CurrentScore.ToString ();
			this.indexSelf.country.text = string.Empty;
			indexSelf.gameObject.SetActive (false);
		}
		this.indexOriginal.gameObject.SetActive (false);
	}
	#endregion

	private void StartTab ()
	{
		// The reward template stays hidden; CreateRewardIndex activates each clone it makes.
		this.rewardIndexOriginal.gameObject.SetActive (false);
	}

	private void SwitchTab (string tabName)
	{
		switch (tabName) {
		case "HowTo":
			// Selecting the tab that is already open does nothing; tabMode starts at Max so the
			// first selection of any tab always runs.
			if (this.tabMode == TabMode.HowTo) {
				break;
			}
			this.tabMode = TabMode.HowTo;
			this.hideOtherTab (this.howToTabSprite.gameObject);
			// The how-to tab makes no request and renders from the stored reply of the last event
			// check.
			LoadWebDataInformationSuccess (null);
			break;
		case "Star":
			if (this.tabMode == TabMode.Star) {
				break;
			}
			this.tabMode = TabMode.Star;
			this.hideOtherTab (this.rankTabSprite.gameObject);
			// The scroll is reset before the ranking is loaded so recycled rows start from the top
			// entry.
			this.InitPanel ();
			LoadWebDataStar ();
			break;
		case "Gift":
			if (this.tabMode == TabMode.Gift) {
				break;
			}
			this.tabMode = TabMode.Gift;
			this.hideOtherTab (this.giftTabSprite.gameObject);
			LoadWebDataReward ();
			break;
		}
	}

	private void hideOtherTab (GameObject mainObject)
	{
		// The how-to and reward tabs are greyed and their windows hidden when not selected; the
		// ranking tab only has its window closed, its sprites keep their colours.
		if (mainObject != this.howToTabSprite.gameObject) {
			this.howToTabSprite.color = Color.gray;
			this.howToTabLabelSprite.color = Color.gray;
			if (informationWindow)
				informationWindow.SetActive (false);
		} else {
			howToTabSprite.color = Color.white;
			howToTabLabelSprite.color = Color.white;
		}

		if (mainObject != this.rankTabSprite.gameObject) {
			if (rankingWindow){
				rankingWindow.openFlag = false;
			}
		}

		if (mainObject != this.giftTabSprite.gameObject) {
			this.giftTabSprite.color = Color.gray;
			this.giftTabLabelSprite.color = Color.gray;
			if (rewardWindow)
				rewardWindow.SetActive (false);
		} else {
			giftTabSprite.color = Color.white;
			giftTabLabelSprite.color = Color.white;
		}
	}

	#region LoadWebDataStar
	private void LoadWebDataStar ()
	{
		// Without an active event the failure path only clears the touch flag and the overlay.
		if (EventRankingManager.EventId < 0) {
			LoadWebDataFailure (null);
			return;
		}
		// A cached list is reused without a request; SetRanking nulls it first when it is older
		// than reloadTime.
		if (EventRankingManager.eventRankList != null) {
			SetRankingData ();
		} else {
			JsonOperation jo = JsonManager.Create (URL.LoadEventUserRank,
				LoadWebDataSuccess,
				LoadWebDataFailure,
				null,
				"device_id", Global.deviceId,
				"event_id", EventId.ToString (),
				"type_id", "1"
			);
			jo.Start ();
			// The overlay is opened with the touch filter on so taps cannot dismiss it while
			// loading.
			OpenMessageWindow ("Loading...", true);
		}
	}

	private void LoadWebDataSuccess (JsonOperation jo)
	{
		EventRankingManager.eventRankList = jo.GetJson<RankListEvent> ();
		// An unparsable reply is treated as a network failure so touchFlag is cleared.
		if (EventRankingManager.eventRankList == null) {
			LoadWebDataFailure (jo);
			return;
		}
		// Starts the ten-minute validity window checked by SetRanking.
		EventRankingManager.successTime = System.DateTime.Now;
		SetRankingData ();
	}

	private void SetRankingData ()
	{
		this.touchFlag = false;
		this.selfRank = EventRankingManager.eventRankList.SelfUserRankDto != null ? EventRankingManager.eventRankList.SelfUserRankDto.userRank : -1;
		// The reload hint is built from two localized parts around the fixed number 10.
		int s = 10;
		this.reloadLabel.text = LocalizationCustom.Get ("462", LocalizationCustom.LocalizeType.Normal) + s + LocalizationCustom.Get ("463", LocalizationCustom.LocalizeType.Normal);
		// A positive rank is shown coloured with an NGUI colour tag; otherwise localized text 466
		// replaces the number.
		if (this.selfRank > 0) {
			selfRankLabel.text = LocalizationCustom.Get ("464", LocalizationCustom.LocalizeType.Normal) + " : " + "[0088FF]" + this.selfRank + LocalizationCustom.Get ("465", LocalizationCustom.LocalizeType.Normal);
		} else {
			selfRankLabel.text = LocalizationCustom.Get ("464", LocalizationCustom.LocalizeType.Normal) + " : " + "[0088FF]" + LocalizationCustom.Get ("466", LocalizationCustom.LocalizeType.Normal);
		}

		if (rankingWindow) {
			rankingWindow.openFlag = true;
		}
		this.CreateIndexList ();
		CloseMessageWindow ();
	}

	private void LoadWebDataFailure (JsonOperation jo)
	{
		this.touchFlag = false;
		CloseMessageWindow ();
	}
	#endregion
	#region Message
	private void StartMessageWindow ()
	{
		this.CloseMessageWindow ();
	}

	private void UpdateMessageWindow ()
	{
		// Only messages opened without the touch filter, the error messages, can be dismissed by
		// releasing the mouse; closing turns the filter back on so this check stays off until the
		// next error.
		if (!this.touchFillter.activeSelf && Input.GetMouseButtonUp (0)) {
			CloseMessageWindow ();
		}
	}

	private void OpenMessageWindow (string message, bool fillterFlag)
	{
		this.messageWindow.SetActive (true);
		this.touchFillter.SetActive (fillterFlag);
		this.messageText.text = message;
	}

	private void CloseMessageWindow ()
	{
		this.messageWindow.SetActive (false);
		this.touchFillter.SetActive (true);
	}
	#endregion
	#region LoadWebDataInformation
	private void LoadWebDataInformation ()
	{
		JsonOperation jo = JsonManager.Create (URL.LoadCurrentEvent,
			LoadWebDataInformationSuccess,
			LoadWebDataInformationFailure,
			null,
			"device_id", Global.deviceId
		);
		jo.Start ();
		OpenMessageWindow ("Loading...", true);
	}

	private void LoadWebDataInformationSuccess (JsonOperation jo)
	{
		// Without a stored event check the overlay is left as it is and nothing is rendered.
		if (this.eventInfoCheck == null) {
			return;
		}
		CloseMessageWindow ();
		// The overlay is closed before this check so a reply without an event entry still clears
		// "Loading...".
		if (eventInfoDto == null) {
			return;
		}
		SetHowToLabel ();
		if (!informationWindow.activeSelf) {
			informationWindow.SetActive (true);
		}
	}

	public void SetHowToLabel ()
	{
		if (eventInfoDto == null) {
			return;
		}
		// Each section header is dropped when its description is null; the null description itself
		// concatenates as empty text, but the blank lines after it stay.
		if (LocalizationCustom.Japanese(LocalizationCustom.LocalizeType.Normal)) {
			informationLabel.text =
	eventInfoDto.eventName + "\n\n" +
	"◆イベント期間:\n" +
	eventInfoDto.ttlStartDatetime + " ～ " + eventInfoDto.ttlEndDatetime + "\n\n" +
	(eventInfoDto.description01 == null ? string.Empty : "◆説明:\n") + eventInfoDto.description01 + "\n\n" +
	(eventInfoDto.description02 == null ? string.Empty : "◆ルール:\n") + eventInfoDto.description02 + "\n\n" +
	(eventInfoDto.description03 == null ? string.Empty : "◆注意事項:\n") + eventInfoDto.description03 + "\n\n";
		} else {
			informationLabel.text =
eventInfoDto.eventNameEn + "\n\n" +
"Event period:\n" +
eventInfoDto.ttlStartDatetime + " ～ " + eventInfoDto.ttlEndDatetime + "\n\n" +
(eventInfoDto.description01En == null ? string.Empty : "◆Information:\n") + eventInfoDto.description01En + "\n\n" +
(eventInfoDto.description02En == null ? string.Empty : "◆Rule:\n") + eventInfoDto.description02En + "\n\n" +
(eventInfoDto.description03En == null ? string.Empty : "◆Notes:\n") + eventInfoDto.description03En + "\n\n";
		}
	}

	private void LoadWebDataInformationFailure (JsonOperation jo)
	{
		// The error overlay opens without the touch filter so a tap dismisses it; SwitchTab does
		// nothing when the how-to tab is already selected.
		this.OpenMessageWindow ("Network error", false);
		this.SwitchTab ("HowTo");
	}
	#endregion
	#region LoadWebDataReward
	private void LoadWebDataReward ()
	{
		if (EventRankingManager.EventId < 0) {
			LoadWebDataRewardFailure (null);
			return;
		}
		// With a cached reward list, rows are built only if none exist yet, so switching tabs
		// again does not duplicate them.
		if (EventRankingManager.eventReward != null) {
			if (this.rewardIndexList.Count <= 0) {
				this.CreateRewardIndex (EventRankingManager.eventReward);
			}
			this.SetGiftTab ();
		} else {
			int i;
			// Old rows are destroyed before a new request so the fresh reply is laid out from the
			// first slot.
			for (i = 0; i < this.rewardIndexList.Count; i++) {
				Destroy (this.rewardIndexList [i].gameObject);
			}
			this.rewardIndexList.Clear ();
			JsonOperation jo = JsonManager.Create (URL.LoadEventRewards,
				LoadWebDataRewardSuccess,
				LoadWebDataRewardFailure,
				null,
				"device_id", Global.deviceId,
				"event_id", EventRankingManager.EventId.ToString ()
			);
			jo.Start ();
			OpenMessageWindow ("Loading...", true);
		}
	}

	private void LoadWebDataRewardSuccess (JsonOperation jo)
	{
		EventRankingManager.eventReward = jo.GetJson<EventReward> ();
		// An empty reply only closes the overlay, leaving the reward window as it was.
		if (EventRankingManager.eventReward == null) {
			CloseMessageWindow ();
			return;
		}
		this.CreateRewardIndex (EventRankingManager.eventReward);
		this.SetGiftTab ();
	}

	private void SetGiftTab ()
	{
		CloseMessageWindow ();
		// The reward window is shown only after its rows are built.
		if (!rewardWindow.activeSelf) {
			rewardWindow.SetActive (true);
		}
	}

	private void LoadWebDataRewardFailure (JsonOperation jo)
	{
		this.OpenMessageWindow ("Network error", false);
		// When called from the Gift tab this SwitchTab does nothing, since tabMode is already
		// Gift; only the error overlay remains.
		this.SwitchTab ("Gift");
	}
	#endregion
	#region LoadWebDataRewardOldMapEvent
	/// <summary>
	/// Stage events use the reward list to decide whether this build can show every reward before
	/// unlocking the play button; no loading overlay is shown for this request.
	/// </summary>
	private void LoadWebDataRewardOldMapEvent ()
	{
		if (EventRankingManager.EventId < 0) {
			LoadWebDataRewardFailure (null);
			return;
		}
		int i;
		for (i = 0; i < this.rewardIndexList.Count; i++) {
			Destroy (this.rewardIndexList [i].gameObject);
		}
		this.rewardIndexList.Clear ();
		JsonOperation jo = JsonManager.Create (URL.LoadEventRewards,
			LoadWebDataRewardSuccessOldMapEvent,
			LoadWebDataRewardFailureOldMapEvent,
			null,
			"device_id", Global.deviceId,
			"event_id", EventRankingManager.EventId.ToString ()
		);
		jo.Start ();
	}

	private void LoadWebDataRewardSuccessOldMapEvent (JsonOperation jo)
	{
		// The reply is parsed twice here: once to test for null and once to store the result.
		if (jo.GetJson<EventReward> () == null) {
			return;
		}
		eventReward = jo.GetJson<EventReward> ();

		bool buttonEnabled = true;
		// Any non-null reward that is a cat beyond CatManager.CatMax, or has a present id of 0 or
		// below, disables the button; so does an empty or missing list.
		if (eventReward.EventRewardBeanList != null &&
			eventReward.EventRewardBeanList.Length > 0) {
			for (int i = 0, iMax = eventReward.EventRewardBeanList.Length; i < iMax; i++) {
				if (eventReward.EventRewardBeanList [i] == null) {
					continue;
				}
				if ((eventReward.EventRewardBeanList [i].presentCatId == (int)BuyDiamondWindow.Category.Cat &&
					 eventReward.EventRewardBeanList [i].presentId > CatManager.CatMax) ||
					eventReward.EventRewardBeanList [i].presentId <= 0) {
					buttonEnabled = false;
					break;
				}
			}
		} else {
			buttonEnabled = false;
		}
		// Stage numbers above 7 are also treated as needing a newer build.
		if (eventStageNo > 7) {
			buttonEnabled = false;
		}
		// CheckEventSuccess locked the button for stage events, so only this branch can unlock it,
		// and only if the event has started.
		if (buttonEnabled) {
			playEventButtonLock.SetActive (eventPlayLock);
			playEventButtonBreathMove.enabled = !eventPlayLock;
			playEventButtonCollider.enabled = !eventPlayLock;
		} else {
			// The version-up prompt is prepared only for a started event; UpdateEventButton shows
			// it once the event window opens.
			if (!eventPlayLock) {
				versionUpWindow.text = LocalizationCustom.Get ("467", LocalizationCustom.LocalizeType.Normal);
				updateText.text = LocalizationCustom.Get ("468", LocalizationCustom.LocalizeType.Normal);
				versionUpFlag = true;
			}
		}
	}

	/// <summary>
	/// On failure the play button stays locked as CheckEventSuccess left it.
	/// </summary>
	private void LoadWebDataRewardFailureOldMapEvent (JsonOperation jo)
	{
		
	}
	#endregion
	private void SendAppMarket ()
	{
		Application.OpenURL (MarketURL);
		return;
	}
	#region CreateRewardIndex
	private void CreateRewardIndex (EventReward data)
	{
		// Checks the static cache, while the loop reads data; both callers pass that same cache.
		if (EventRankingManager.eventReward == null || EventRankingManager.eventReward.EventRewardBeanList == null) {
			return;
		}
		// Null entries get no row, which SetGiftLabel relies on when pairing rows with entries.
		for (int i = 0; i < data.EventRewardBeanList.Length; i++) {
			if (data.EventRewardBeanList [i] == null) {
				continue;
			}
			RewardIndex rewardIndex = Instantiate (this.rewardIndexOriginal);
			rewardIndex.transform.parent = this.rewardIndexOriginal.transform.parent;
			rewardIndex.transform.localScale = this.rewardIndexOriginal.transform.localScale;
			// Each new row goes one step below the rows already built, e.g. the third row (two
			// existing) sits 210 below the template.
			rewardIndex.transform.localPosition =
				(this.rewardIndexOriginal.transform.localPosition
				+ (Vector3.down * rewardIndexHeight * this.rewardIndexList.Count));
			rewardIndex.gameObject.SetActive (true);
			rewardIndex.id = data.EventRewardBeanList [i].id;
			rewardIndex.presentType = data.EventRewardBeanList [i].presentCatId;
			rewardIndex.presentId = data.EventRewardBeanList [i].presentId;
			rewardIndex.elementVolume = data.EventRewardBeanList [i].presentVolume;
			rewardIndex.getCountLabel.text = rewardIndex.elementVolume.ToString ();
			BuyDiamondWindow.SetSpriteName (rewardIndex.icon, (BuyDiamondWindow.Category)rewardIndex.presentType, rewardIndex.presentId, false);
			// An empty sprite name after SetSpriteName means the present type or id is unknown
			// here, and NotSupport marks the row accordingly.
			if (string.IsNullOrEmpty (rewardIndex.icon.spriteName)) {
				BuyDiamondWindow.NotSupport (rewardIndex.icon, rewardIndex.itemNameLabel);
			}
			// A ranking status of -1 draws the icon black.
			if (data.EventRewardBeanList [i].rankingStatus01 == -1) {
				rewardIndex.icon.color = Color.black;
			}
			this.rewardIndexList.Add (rewardIndex);
		}
		SetGiftLabel (data);
	}

	/// <summary>
	/// Public entry that re-renders labels from the cached rewards, for example after a language
	/// change; does nothing before the rewards load.
	/// </summary>
	public void SetGiftLabel ()
	{
		if (EventRankingManager.eventReward != null) {
			SetGiftLabel (EventRankingManager.eventReward);
		}
	}
	private void SetGiftLabel (EventReward data)
	{
		if (data == null || data.EventRewardBeanList == null || this.rewardIndexList == null) {
			return;
		}
		string rankString = string.Empty;
		string rankingString = string.Empty;
		// Stage events show a single threshold per row; other events show a start-to-end range.
		if (stageEventFlag) {
			rankString = LocalizationCustom.Get ("469", LocalizationCustom.LocalizeType.Normal);
			rankingString = LocalizationCustom.Get ("470", LocalizationCustom.LocalizeType.Normal);
		} else {
			rankString = LocalizationCustom.Get ("626", LocalizationCustom.LocalizeType.Normal);
			rankingString = LocalizationCustom.Get ("465", LocalizationCustom.LocalizeType.Normal);
		}
		// b walks the entry array skipping nulls, so row i pairs with the i-th non-null entry;
		// with entries [A, null, B], row 0 gets A and row 1 gets B.
		int b = -1;
		for (int i = 0, iMax = rewardIndexList.Count; i < iMax; i++) {
			do {
				b++;
			} while (b < data.EventRewardBeanList.Length && data.EventRewardBeanList [b] == null);
			if (rewardIndexList [i] == null) {
				continue;
			}
			if (data.EventRewardBeanList.Length <= b || data.EventRewardBeanList [b] == null) {
				continue;
			}
			if (stageEventFlag) {
				rewardIndexList [i].getRankLabel.text = rankString + data.EventRewardBeanList [b].ptNeededEnd + rankingString;
			} else {
				rewardIndexList [i].getRankLabel.text = rankString + data.EventRewardBeanList [b].ptNeededStart + rankingString + " ～ " + data.EventRewardBeanList [b].ptNeededEnd + rankingString;
			}
			if (LocalizationCustom.Japanese(LocalizationCustom.LocalizeType.Normal)) {
				rewardIndexList [i].itemNameLabel.text = data.EventRewardBeanList [b].description;
			} else {
				rewardIndexList [i].itemNameLabel.text = data.EventRewardBeanList [b].descriptionEn;
			}
		}
	}
	#endregion
	#region scroll

	/// <summary>
	/// Recycles the fixed set of ranking rows while the panel scrolls, moving rows that leave past
	/// a limit object to the other end and rewriting their texts from topIndex.
	/// </summary>
	private void Switch ()
	{
		if (eventRankList == null) {
			return;
		}
		if (eventRankList.EventUserRankDtoList == null) {
			return;
		}
		if (indexList == null) {
			return;
		}
		if (indexList.Count <= 0) {
			return;
		}
		if (this.panel == null) {
			return;
		}
		if (this.limitTop == null) {
			return;
		}
		if (this.limitBottom == null) {
			return;
		}
		// Only the change since the previous frame matters; its sign gives the scroll direction
		// and zero ends the frame.
		Vector3 direction = this.panel.transform.localPosition - this.oldPnaelPosition;
		this.oldPnaelPosition = this.panel.transform.localPosition;
		if (direction.y == 0f) {
			return;
		}
		RankingIndex[] tempIndexList = new RankingIndex[indexList.Count];
		int i, iMax;
		for (i = 0, iMax = indexList.Count; i < iMax; i++) {
			if (indexList [i] == null) {
				continue;
			}
			// Any inactive row stops recycling for this frame, which covers the moment the list is
			// being rebuilt.
			if (!indexList [i].gameObject.activeSelf) {
				return;
			}
			tempIndexList [i] = indexList [i];
		}
		// Up to one wrap per row can happen in a single frame, so a fast scroll can move several
		// rows at once.
		for (i = 0, iMax = indexList.Count; i < iMax; i++) {
			GameObject topObject = null;
			GameObject downObject = null;
			for (int iIndex = 0, iIndexMax = indexList.Count; iIndex < iIndexMax; iIndex++) {
				if (indexList [iIndex] == null) {
					continue;
				}
				// Top and bottom rows are found by local y each pass, since earlier wraps in this
				// frame change the order.
				if (topObject == null || topObject.transform.localPosition.y < indexList [iIndex].transform.localPosition.y) {
					topObject = indexList [iIndex].gameObject;
				}
				if (downObject == null || downObject.transform.localPosition.y > indexList [iIndex].transform.localPosition.y) {
					downObject = indexList [iIndex].gameObject;
				}
			}
			if (topObject == null || downObject == null) {
				return;
			}
			// Scrolling up, the top row moves 90 below the bottom row once it passes limitTop, but
			// only while the server list still has entries beyond topIndex plus the row count.
			if (eventRankList.EventUserRankDtoList.Length > this.topIndex + iMax && direction.y > 0f) {
				if (topObject.transform.position.y > this.limitTop.transform.position.y) {
					topObject.transform.localPosition = downObject.transform.localPosition + this.offset;
					this.topIndex++;
					continue;
				}
			}
			// Scrolling down, the bottom row moves back above the top row once it passes
			// limitBottom, but never past the first entry.
			if (0 < this.topIndex && direction.y < 0f) {
				if (downObject.transform.position.y < this.limitBottom.transform.position.y) {
					downObject.transform.localPosition = topObject.transform.localPosition - this.offset;
					this.topIndex--;
					continue;
				}
			}
		}
		if (tempIndexList != null || tempIndexList.Length > 0) {
			// Bubble sort of the snapshot by ascending local y, done before the texts are
			// rewritten.
			for (i = 0; i < indexList.Count; i++) {
				for (int iIndex = 0, iIndexMax = indexList.Count - 1; iIndex < iIndexMax; iIndex++) {
					if (tempIndexList [iIndex] == null || tempIndexList [iIndex + 1] == null) {
						continue;
					}
					if (tempIndexList [iIndex].transform.localPosition.y > tempIndexList [iIndex + 1].transform.localPosition.y) {
						RankingIndex rankingIndex = tempIndexList [iIndex];
						tempIndexList [iIndex] = tempIndexList [iIndex + 1];
						tempIndexList [iIndex + 1] = rankingIndex;
					}
				}
			}
			// Rows are filled in sorted order with consecutive server entries from topIndex,
			// stopping when the list runs out.
			int ii = this.topIndex;
			int index = eventRankList.EventUserRankDtoList.Length;
			for (int iIndex = 0, iIndexMax = tempIndexList.Length; iIndex < iIndexMax; iIndex++) {
				if (index <= ii) {
					break;
				}
				if (tempIndexList [iIndex] == null || !tempIndexList [iIndex].gameObject.activeSelf) {
					continue;
				}
				tempIndexList [iIndex].playerName.text = eventRankList.EventUserRankDtoList [ii].userName;
				tempIndexList [iIndex].rank.text = (ii + 1).ToString () + "th";
				tempIndexList [iIndex].date.text = eventRankList.EventUserRankDtoList [ii].updateDatetime;
				tempIndexList [iIndex].point.text = eventRankList.EventUserRankDtoList [ii].userValue + "";

				tempIndexList [iIndex].country.text = eventRankList.EventUserRankDtoList [ii].countryCode;
				tempIndexList [iIndex].countrySprite.spriteName = eventRankList.EventUserRankDtoList [ii].countryCode.ToUpper ();
				ii++;
			}
		}
	}

	public void InitPanel ()
	{
		// Resetting both the panel and the stored previous position makes the next Switch see no
		// movement instead of a large jump.
		topIndex = 0;
		this.oldPnaelPosition = new Vector3 ();
		this.panel.transform.localPosition = Vector3.zero;
		this.panel.clipOffset = clipOffset;
	}
	#endregion
	#region イベント開催確認
	/// <summary>
	/// イベント開催確認
	/// </summary>
	public void CheckEvent ()
	{
		JsonOperation jo = JsonManager.Create (URL.LoadCurrentEvent,
			                   CheckEventSuccess,
			                   CheckEventFailure,
			                   null,
			                   "device_id", Global.deviceId
		                   );
		jo.Start ();
	}

	private void CheckEventSuccess (JsonOperation jo)
	{
		// A reply that cannot be parsed locks the screen as if the request had failed.
		eventInfoCheck = jo.GetJson<EventInformation> ();
		if (eventInfoCheck == null) {
			this.CheckEventFailure (null);
			return;
		}
		eventInfoDto = null;
		this.stageEventFlag = false;
		accumulationEventFlag = false;
		// EventInfoBean takes precedence over EventInfoBean2 when both are present.
		if (eventInfoCheck.EventInfoBean != null) {
			eventInfoDto = eventInfoCheck.EventInfoBean;
		} else if (eventInfoCheck.EventInfoBean2 != null) {
			eventInfoDto = eventInfoCheck.EventInfoBean2;
		}
		if (eventInfoDto != null) {
			if (eventInfoDto.activeFlag >= 1) {
				// Only an active event with ranking type 0, 1 or 2 unlocks anything; every other
				// reply falls through to CheckEventFailure.
				if (eventInfoDto.rankingType02 == 0 || eventInfoDto.rankingType02 == 1 || eventInfoDto.rankingType02 == 2) {
					// A different event than the cached data belongs to clears both static caches
					// so old rankings and rewards are never shown for it.
					if (EventRankingManager.EventIdTemp != eventInfoDto.eventId) {
						EventRankingManager.eventReward = null;
						EventRankingManager.eventRankList = null;
						EventRankingManager.EventIdTemp = eventInfoDto.eventId;
					}
					EventRankingManager.EventId = eventInfoDto.eventId;
					int time = eventInfoCheck.isTtlStart;
					
					this.eventButtonLockSprite.gameObject.SetActive (false);
					
					{
						this.eventButtonCollider = true;
					}
					EventRankingManager.MarketURL = eventInfoCheck.marketURL;
					{
						// An isTtlStart of 0 keeps the play button locked.
						eventPlayLock = time == 0;
						playEventButtonLock.SetActive (eventPlayLock);
						playEventButtonBreathMove.enabled = !eventPlayLock;
						playEventButtonCollider.enabled = !eventPlayLock;
					}
					if (finger != null) {
						finger.SetActive (FingerPrefs.GetFingerPrefsKey (FingerPrefs.FingerType.NormalEvent));
					}
					// The balloon appears only when the cat tutorial flag is set, play is
					// unlocked, the level lock is hidden and the finger hint is not showing.
					if (CageManager.CatTutorialFlag && !eventPlayLock && !eventButtonLevelLockSprite.gameObject.activeSelf) {
						if (finger == null || !finger.activeSelf) {
							this.baloon.SetActive (true);
						}
					}
					if (eventInfoDto.rankingType02 == 0 || eventInfoDto.rankingType02 == 2) {
						EventRankingManager.CurrentScore = eventInfoCheck.eventUserValue01;
						// Height comes from eventState01 and width from eventState02.
						this.eventStageWidth = eventInfoDto.eventState02;
						this.eventStageHeight = eventInfoDto.eventState01;
						this.eventStageTime = eventInfoDto.eventState03;
						this.eventBlockColorTotal = eventInfoDto.eventState04;
						// Width and height outside 1 to 9 become 9; only when both are below 3
						// does the board become 3 by 3, so width 2 with height 5 stays 2 by 5.
						if (this.eventStageWidth > 9 || this.eventStageWidth <= 0) {
							this.eventStageWidth = 9;
						}
						if (eventStageHeight > 9 || eventStageHeight <= 0) {
							this.eventStageHeight = 9;
						}
						if (this.eventStageWidth < 3 && this.eventStageHeight < 3) {
							this.eventStageWidth = 3;
							this.eventStageHeight = 3;
						}
						// A time of 1 or less becomes 60, and a colour count outside 3 to 5
						// becomes 5.
						if (this.eventStageTime <= 1) {
							this.eventStageTime = 60;
						}
						if (this.eventBlockColorTotal < 3 || this.eventBlockColorTotal > 5) {
							this.eventBlockColorTotal = 5;
						}
						this.rankingButton.SetActive (true);
						if (eventInfoDto.rankingType02 == 2) {
							accumulationEventFlag = true;
							// A new accumulation event resets the locally saved score to 0.
							if (SaveData.instance.data.eventId != EventRankingManager.EventId) {
								SaveData.instance.data.eventId = EventRankingManager.EventId;
								SaveData.instance.data.eventScore = 0;
							}
							// A submission left unconfirmed by an earlier run is sent again with
							// the saved score.
							if (!EventRankingManager.SaveSuccess) {
								SaveUserEventData (SaveData.instance.data.eventScore);
							}
						}
					} else if (eventInfoDto.rankingType02 == 1) {
						this.stageEventFlag = true;
						// Stage events take their stage number from rankingType03 and their data
						// number from eventState01.
						eventStageNo = eventInfoDto.rankingType03;
						this.eventDataNo = eventInfoDto.eventState01;
						// The button stays locked until LoadWebDataRewardSuccessOldMapEvent has
						// checked the rewards.
						playEventButtonLock.SetActive (true);
						playEventButtonBreathMove.enabled = false;
						playEventButtonCollider.enabled = false;
						LoadWebDataRewardOldMapEvent ();
						this.rankingButton.SetActive (false);
						// A new stage event wipes the stored stage records of type 2 and the
						// cached eventStage1 stars.
						if (SaveData.instance.data.eventId != EventRankingManager.EventId) {
							SaveData.instance.data.eventId = EventRankingManager.EventId;
							SaveData.instance.oRMAccess.DeleteStageType (2);
							SaveData.instance.stageStarsData.eventStage1.Clear ();
						}
						if (!EventRankingManager.SaveSuccessOldMap) {
							EventRankingManager.SaveUserOldEventStarsNum ();
						}
					}
				} else {
					CheckEventFailure (null);
					return;
				}
			} else {
				CheckEventFailure (null);
				return;
			}
		} else {
			CheckEventFailure (null);
			return;
		}
		// Opens the reward tab; on later checks this does nothing if that tab is already selected.
		SwitchTab ("Gift");
	}

	/// <summary>
	/// True while the stored acknowledged id differs from EventId, e.g. stored 0 and EventId 12;
	/// setting it true stores 12 so it reads false until the event changes, and setting false
	/// writes nothing.
	/// </summary>
	public static bool EventBaloonFlag {
		get { return PlayerPrefs.GetInt (EventBaloonFlagKey, 0) != EventId; }
		set {
			if (value) {
				PlayerPrefs.SetInt (EventBaloonFlagKey, EventId);
			}
		}
	}

	private void CheckEventFailure (JsonOperation jo)
	{
		// Only the network failure callback passes a reply; internal calls pass null and leave
		// CityHeader's flag alone.
		if (jo != null) {
			CityHeader.EventWindowStartOpen = false;
		}
		EventRankingManager.EventId = -1;
		EventRankingManager.CurrentScore = 0;
		this.stageEventFlag = false;
		eventPlayLock = true;
		this.eventButtonLockSprite.gameObject.SetActive (true);
		this.eventButtonCollider = false;
		baloon.SetActive (false);
		if (finger != null) {
			finger.SetActive (false);
		}
	}

	private void UpdateEventButton ()
	{
		// The balloon text is refreshed every frame while the balloon shows, so it follows the
		// current language.
		if (baloon.activeSelf) {
			baloonLabel.text = LocalizationCustom.Get ("471", LocalizationCustom.LocalizeType.Normal);
		}
		// The version-up window opens only once the event window is open, and the flag is cleared
		// so it opens a single time.
		if (eventWindow.openFlag && versionUpFlag) {
			versionUpFlag = false;
			this.versionUpWindow.openFlag = true;
		}
	}
	#endregion
	#region SaveUserEventData
	/// <summary>
	/// Starts true; stays false after a submit until the success callback runs, since no failure
	/// callback is registered.
	/// </summary>
	public static bool SaveSuccess = true;
	public static void SaveUserEventData (int score)
	{
		// Outside accumulation events only a score above CurrentScore is sent, e.g. 500 over a
		// stored 480, while 480 or lower returns early.
		if (!StageModeManager.AccumulationEventFlag) {
			if (score <= CurrentScore) {
				return;
			}
		}
		EventRankingManager.SaveSuccess = false;
		// Only user_value01 carries the score; the other values are sent as 0 and the time as
		// local time.
		JsonOperation jo = JsonManager.Create (URL.InsertEventUserScore,
			                   (System.Action<JsonOperation>)SaveUserEventDataSuccess,
			                   "device_id", Global.deviceId,
			                   "user_value01", score.ToString (),
			                   "user_value02", "0",
			                   "user_value03", "0",
			                   "user_value04", "0",
			                   "user_value05", "0",
			                   "login_datetime", System.DateTime.Now.ToString ("yyyy-MM-dd HH:mm:ss")
		                   );
		jo.Start ();
		// Drops the cached ranking so the next view downloads it with the new score.
		eventRankList = null;
	}

	private static void SaveUserEventDataSuccess (JsonOperation jo)
	{
		EventRankingManager.SaveSuccess = true;
	}

	public static void SaveUserOldEventStarsNum ()
	{
		EventRankingManager.SaveSuccessOldMap = false;
		// user_value01 carries the total stars of the Event1 world and user_value02 the value from
		// GetStageStarsCount.
		JsonOperation jo = JsonManager.Create (URL.InsertEventUserScore,
            SaveUserOldEventStarsNumSuccess,
			"device_id", Global.deviceId,
			"user_value01", WorldManager.getStageStarsNum (WorldManager.Mode.Event1).ToString (),
			"user_value02", WorldManager.GetStageStarsCount (WorldManager.Mode.Event1).ToString (),
			"user_value03", "0",
			"user_value04", "0",
			"user_value05", "0",
			"login_datetime", System.DateTime.Now.ToString ("yyyy-MM-dd HH:mm:ss"));
		jo.Start ();
	}

	private static void SaveUserOldEventStarsNumSuccess (JsonOperation jo)
	{
		EventRankingManager.SaveSuccessOldMap = true;
	}
	#endregion
	private void CloseEventWindow ()
	{
		this.eventWindow.Close ();
		// Clears the endless-event flag that StageData holds so the next stage does not start in
		// that mode.
		StageData.EndlessEventFlag = false;
	}

	private void SetEventData ()
	{
		// Marks the current event's balloon as seen before play starts.
		EventRankingManager.EventBaloonFlag = true;
		if (stageEventFlag) {
			Event1StageData.EventDataNo = eventDataNo;
			StageSelectManager.StageEventFlag = true;
		} else {
			// Non-stage events pass colour count, time, height and width, in that order, to
			// StageData.
			StageModeManager.AccumulationEventFlag = accumulationEventFlag;
			StageData.SetEventStageData (eventBlockColorTotal, eventStageTime, eventStageHeight, eventStageWidth);
			StageSelectManager.StageEventFlag = false;
		}
		// The other mode flags are cleared so only the chosen event mode applies.
		StageModeManager.WeeklyEvent = false;
		StageModeManager.BattleFlag = false;
		StageModeManager.GuildFlag = false;
	}

	private enum TabMode
	{
		HowTo,
		Star,
		Gift,
		/// <summary>
		/// Max means no tab is selected yet, so the first SwitchTab call always acts.
		/// </summary>
		Max
	}

	#region Json Class
	[System.Serializable]
	public class RankListEvent
	{
		/// <summary>
		/// Self entry of the ranking reply; a null deviceId makes CreateIndexList treat the player
		/// as unranked.
		/// </summary>
		public SelfRank SelfUserRankDto;
		public EventUserRankList[] EventUserRankDtoList;

		[System.Serializable]
		public class SelfRank
		{
			public string deviceId;
			public int userRank;
			public string userName;
			public string countryCode;
			public string updateDatetime;
			public int userValue;
		}

		[System.Serializable]
		public class EventUserRankList
		{
			public string deviceId;
			public int userRank;
			public string userName;
			public string countryCode;
			public string updateDatetime;
			public int userValue;
		}
	}

	/// <summary>
	/// Event information.
	/// </summary>
	[System.Serializable]
	public class EventInformation
	{
		public EventInfoDto EventInfoBean;
		public EventInfoDto EventInfoBean2;
		public int eventUserValue01;
		/// <summary>
		/// 0 means the event has not started, which keeps the play button locked.
		/// </summary>
		public int isTtlStart;
		/// <summary>
		/// Store address copied into MarketURL for SendAppMarket.
		/// </summary>
		public string marketURL;
		public string marketURLiOS;
		[System.Serializable]
		public class EventInfoDto
		{
			public int eventId;
			public string eventName;
			public int rankingType01;
			/// <summary>
			/// Event kind: 0 is a normal ranking event, 1 a stage event and 2 an accumulation
			/// event.
			/// </summary>
			public int rankingType02;
			/// <summary>
			/// For stage events, the stage number checked against 7 in the reward check.
			/// </summary>
			public int rankingType03;
			public string eventStartDatetime;
			public string eventEndDatetime;
			public string ttlStartDatetime;
			public string ttlEndDatetime;
			/// <summary>
			/// Board height (or stage data number for stage events), width, time and colour count;
			/// these defaults equal the fallbacks CheckEventSuccess applies.
			/// </summary>
			public int eventState01 = 9;
			public int eventState02 = 9;
			public int eventState03 = 60;
			public int eventState04 = 5;
			public string description01;
			public string description02;
			public string description03;
			public int rewardFlag;
			/// <summary>
			/// The event counts as running only when this is 1 or more.
			/// </summary>
			public int activeFlag;
			public string eventNameEn;
			public string description01En;
			public string description02En;
			public string description03En;
		}
	}

	[System.Serializable]
	public class EventReward
	{
		public EventRewardDto[] EventRewardBeanList;

		[System.Serializable]
		public class EventRewardDto
		{
			public int id;
			public string eventId;
			public int rankingCatId;
			/// <summary>
			/// A value of -1 draws the reward icon black.
			/// </summary>
			public int rankingStatus01;
			/// <summary>
			/// Point or rank bounds shown on each reward row by SetGiftLabel.
			/// </summary>
			public int ptNeededStart;
			public int ptNeededEnd;
			/// <summary>
			/// Present category cast to BuyDiamondWindow.Category to pick the icon and to test for
			/// out-of-range cats.
			/// </summary>
			public int presentCatId;
			public int presentId;
			public int presentVolume;
			public string description;
			public string descriptionEn;
		}
	}
	#endregion
}
