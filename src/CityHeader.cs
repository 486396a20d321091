/*
 * Drives the city header. At Start, several buttons are shown only when the active scene is named
 * "Cage". Each frame, it refreshes coins, diamonds, level and experience, the love-max flag, the
 * fortune effect, the market button and the baby room timer from SaveData. Displayed coins move
 * toward the saved total minus an amount accumulated through AddMinusCoin, covering each change in
 * roughly sixty frames, and diamonds count one per frame toward an offset. CheckLevel gates
 * features by town level and can open the level lock window.
 */
using UnityEngine;
using System.Collections.Generic;

public class CityHeader : MonoBehaviour {
	/// <summary>
	/// Frames over which a coin change is spread, e.g. a gap of 600 moves 10 per frame.
	/// </summary>
	private const int DispFrame = 60;
	// Expオブジェクト（強引だけど道中では出していなので）
	[SerializeField]
	private GameObject expObject;
	// コインオブジェクト（強引だけど道中では出していなので）
	[SerializeField]
	private GameObject coinObject;
	// 動物ボタン（強引だけど道中では出していなので）
	[SerializeField]
	private GameObject animalObject;
	// 図鑑ボタン（強引だけど道中では出していなので）
	[SerializeField]
	private GameObject collectionObject;
	// レベル表示ラベル
	[SerializeField]
	private UILabel levelLabel;
	// 経験値メーター表示
	[SerializeField]
	private UISprite expMeter;
	// 経験値ラベル表示
	[SerializeField]
	private UILabel expLabel;
	[SerializeField]
	private UISprite loveMaxFlag;
	[SerializeField]
	private List<UILabel> coinNumList = new List<UILabel>();
	/// <summary>
	/// Static amount subtracted from the saved coin total before display, shared by every instance;
	/// Start resets it to 0 and AddMinusCoin accumulates it.
	/// </summary>
	private static int MinusCoin;
	public UILabel diamondNum;
	public UILabel diamondNumDummy;
	/// <summary>
	/// UpdateDiamond moves diamondDummyNow one step per frame toward diamondDummy and shows
	/// diamondPoint minus diamondDummyNow on the dummy label.
	/// </summary>
	public int diamondDummy;
	public int diamondDummyNow;
	[SerializeField]
	private GameObject showroomButton;
	[SerializeField]
	private GameObject showroomNotice;
	[SerializeField]
	private UISprite _fortueEffectSprite;
	[SerializeField]
	private UILabel _fortueEffectLabel;
	[SerializeField]
	private GameObject _fortuneStandbyButton;
	[SerializeField]
	private GameObject _marketButton;
	[SerializeField]
	private GameObject babyroomButton;
	[SerializeField]
	private GameObject babyroomNotice;
	[SerializeField]
	private GameObject babyroomNameObject;
	[SerializeField]
	private UILabel babyroomTimeLabel;
	[SerializeField]
	private GameObject missionButton;

	[SerializeField]
	private MessageWindow levelLockWindow;

	/// <summary>
	/// 開始時にイベントウィンドウを開くか（イベントが無ければ各ランキングが下ろす）
	/// </summary>
	public static bool EventWindowStartOpen = true;
	public static bool GuildEventWindowStartOpen = true;
	public static bool BattleEventWindowStartOpen = true;

	/// <summary>
	/// Coin value currently shown, which lags behind the target while animating.
	/// </summary>
	private int dispCoin;
	/// <summary>
	/// Last coin target seen, used to detect when the target changes.
	/// </summary>
	private int coinNumPrev;
	/// <summary>
	/// Step per frame, kept between frames so it stays constant until the target changes.
	/// </summary>
	private int addNum;
	private bool isCageScene;

	void Start () {
		MinusCoin = 0;
		// Display starts equal to the saved total, so loading a scene does not count up from zero.
		this.dispCoin = this.coinNumPrev = SaveData.instance.data.coinNum;
		this.isCageScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Cage";
		if (this.expObject != null)
		{
			this.expObject.SetActive(this.isCageScene);
		}
		if (this.coinObject != null)
		{
			this.coinObject.SetActive(this.isCageScene);
		}
		if (this.animalObject != null)
		{
			this.animalObject.SetActive(this.isCageScene);
		}
		if (this.collectionObject != null)
		{
			this.collectionObject.SetActive(this.isCageScene);
		}
		if (this.showroomButton != null)
		{
			this.showroomButton.SetActive(false);
			if (this.showroomButton.activeSelf && DiamondShop.ShowroomNoticeSpan > 0)
			{
				this.showroomNotice.SetActive(ShowroomManager.OldShowroomDatetime < ShowroomManager.NowShowroomDatetime);
			}
		}
		if (_fortueEffectSprite != null) {
			_fortueEffectSprite.gameObject.SetActive(isCageScene);
		}
		if (_fortuneStandbyButton != null) {
			_fortuneStandbyButton.SetActive(isCageScene);
		}
		if (_marketButton != null) {
			_marketButton.SetActive(isCageScene);
		}
		if (this.babyroomButton != null)
		{
			// Hidden unless in Cage and BabyroomManager.CheckLevel is true; Update re-checks while
			// hidden so it can appear later.
			this.babyroomButton.SetActive(this.isCageScene && BabyroomManager.CheckLevel);
		}
		if (this.babyroomNotice != null)
		{
			this.babyroomNotice.SetActive(this.isCageScene && BabyroomManager.Initial);
		}
		if (this.missionButton != null)
		{
			// Needs Cage, either the mission flag or a started mission, and the All mission reward
			// not yet received.
			this.missionButton.SetActive(this.isCageScene && (DiamondShop.MissionFlag || SaveData.instance.data.isStartMission) && !CityMissionManager.CheckReceive(CityMissionManager.MissionType.All));
		}
	}
	
	void Update () {
		if(SaveData.instance == null ) return; // リセット等で始めてこない場合あり

		// 画面上では少しずつ増減するように
		int coinNum = SaveData.instance.data.coinNum - CityHeader.MinusCoin;
		bool coinNumFlag = false;
		// The step is recomputed only on a new target, so one animation keeps a fixed speed.
		if (coinNum != this.coinNumPrev) {
			coinNumFlag = true;
			this.coinNumPrev = coinNum;
		}
		if (this.dispCoin < coinNum) {
			if (coinNumFlag)
				this.addNum = (coinNum - this.dispCoin) / DispFrame;
			if (this.addNum <= 0)
				this.addNum = 1;
			this.dispCoin += this.addNum;
			// Clamp so a step never overshoots the target.
			if (this.dispCoin > coinNum) {
				this.dispCoin = coinNum;
			}
		} else if (this.dispCoin > coinNum) {
			if (coinNumFlag)
				this.addNum = (this.dispCoin - coinNum) / DispFrame;
			if (this.addNum <= 0)
				this.addNum = 1;
			this.dispCoin -= this.addNum;
			if (this.dispCoin < coinNum) {
				this.dispCoin = coinNum;
			}
		}
		// 描画反映
		for (int i = 0, iMax = coinNumList.Count; i < iMax; i++) {
			// Null entries are skipped, so the list may contain empty slots.
			if (coinNumList[i] == null) {
				continue;
			}
			coinNumList[i].text = this.dispCoin.ToString();
		}

		this.UpdateDiamond();

		// 現在のレベルを取得
		if( this.levelLabel != null && this.expMeter != null && this.expLabel != null) {
			SaveData.Level currentLevel = SaveData.instance.GetLevel();
			if( currentLevel != null && currentLevel.currentLevel != null ){
				this.levelLabel.text = currentLevel.currentLevel.id.ToString();
				if (currentLevel.nextLevel != null) {
					// Fill is trainingExp over the next level's exp, e.g. 30 of 120 gives 0.25 and
					// the label "30/120".
					this.expMeter.fillAmount = (float) SaveData.instance.data.trainingExp / (float) currentLevel.nextLevel.exp;
					this.expLabel.text = SaveData.instance.data.trainingExp + "/" + currentLevel.nextLevel.exp;
				} else {
					// With no next level the meter is full and reads MAX.
					this.expMeter.fillAmount = 1f;
					this.expLabel.text = "MAX";
				}
			}
		}
		// 動物LOVE MAX通知
		if (this.loveMaxFlag != null) {
			this.loveMaxFlag.gameObject.SetActive(AnimalSelectWindow.LoveMaxAnimalNo > 0);
		}

		// 占いの効果
		if (isCageScene) {
			if (_fortueEffectSprite != null && _fortueEffectLabel != null) {
				var fortunteTellingType = SaveData.instance.GetFortuneTellingType ();
				// With no fortune, the effect icon hides and the standby button follows
				// FortuneTellingFlag. Otherwise, the icon name ends with the type's integer value
				// and the label shows the remaining fortune time.
				if (fortunteTellingType == FortuneTellingManager.Type.None) {
					this._fortueEffectSprite.gameObject.SetActive (false);
					_fortuneStandbyButton.gameObject.SetActive (SaveData.instance.data.FortuneTellingFlag);
				} else {
					this._fortueEffectSprite.gameObject.SetActive (true);
					_fortueEffectSprite.spriteName = "Fortune_Effect_Icon_"+ (int) fortunteTellingType;
					_fortuneStandbyButton.gameObject.SetActive (false);
					_fortueEffectLabel.text = SaveData.TimeConvertToString((int)SaveData.instance.data.fortuneTellingTime);
				}
			}
		}

		//ニューマーケットの視覚効果
		if (isCageScene) {
			if (_marketButton != null) {
				// Both the exhibition sale level check and NewMarketFlag must hold.
				_marketButton.SetActive (ExhibitionSaleManager.CheckExhibitionSaleLevel () && SaveData.instance.data.NewMarketFlag);
			}
		}
			
		if (isCageScene && this.babyroomButton != null)
		{
			// While hidden, the button is re-evaluated each frame; once shown, its label is
			// updated instead.
			if (!this.babyroomButton.activeSelf)
			{
				this.babyroomButton.SetActive(this.isCageScene && BabyroomManager.CheckLevel);
			}
			else
			{
				// 経過時間短縮文字列
				string result = string.Empty;
				// A finished care shows "OK!", seeds left show the cool time, and otherwise the
				// result stays empty, so the name object shows instead of the time label.
				if (SaveData.instance.data.babyCareFinish)
				{
					result = "OK!";
				}
				else if (SaveData.instance.data.babySeedNum > 0)
				{
					result = SaveData.TimeConvertToString((int)SaveData.instance.data.babyCoolTime);
				}
				bool nameShowFlag = !string.IsNullOrEmpty(result);
				this.babyroomTimeLabel.text = result;
				this.babyroomTimeLabel.gameObject.SetActive(nameShowFlag);
				this.babyroomNameObject.gameObject.SetActive(!nameShowFlag);
			}
		}
	}

	/// <summary>
	/// Adds the minus coin.
	/// </summary>
	/// <param name="minusCoin">Minus coin.</param>
	public static void AddMinusCoin(int minusCoin) {
		// Amounts accumulate until Start resets them; a negative value raises the displayed total.
		CityHeader.MinusCoin = CityHeader.MinusCoin + minusCoin;
	}

	/// <summary>
	/// プレミアムダイヤの増減表示。
	/// </summary>
	private void UpdateDiamond()
	{
		// The dummy label shows while counting or whenever diamondDummy is nonzero. E.g.
		// diamondDummy 5, diamondDummyNow 0 and diamondPoint 100 show 99, 98 and so on, then stay
		// at 95.
		this.diamondNumDummy.gameObject.SetActive(this.diamondDummyNow != this.diamondDummy || this.diamondDummy != 0);
		if (this.diamondNumDummy.gameObject.activeSelf)
		{
			this.diamondNum.gameObject.SetActive(false);
			if (this.diamondDummyNow > this.diamondDummy)
			{
				--this.diamondDummyNow;
			}
			else if (this.diamondDummyNow < this.diamondDummy)
			{
				++this.diamondDummyNow;
			}
			this.diamondNumDummy.text = (SaveData.instance.data.diamondPoint - this.diamondDummyNow).ToString();
		}
		else
		{
			this.diamondNum.gameObject.SetActive(true);
			this.diamondNum.text = SaveData.instance.data.diamondPoint.ToString();
		}
	}

	/// <summary>
	/// 街のレベルが足りているか
	/// </summary>
	/// <param name="needLevel">必要レベル</param>
	/// <param name="openWindow">足りない時にお知らせを出すか</param>
	public bool CheckLevel(int needLevel, bool openWindow)
	{
		// Passing the check returns true without opening any window.
		if (SaveData.instance.GetCurrentLevelNum() >= needLevel)
		{
			return true;
		}
		if (openWindow && this.levelLockWindow != null)
		{
			// Message combines two localized texts with the required level appended.
			this.levelLockWindow.text = LocalizationCustom.Get("809") + "\n" + LocalizationCustom.Get("298") + needLevel;
			this.levelLockWindow.openFlag = true;
		}
		return false;
	}

	/// <summary>
	/// ベビールーム画面遷移
	/// </summary>
	public void ClickBabyroomButton()
	{
		// Loads the Babyroom scene through SceneManager2.
		SceneManager2.instance.Load("Babyroom");
	}
}
