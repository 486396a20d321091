/*
 * Tracks a set of daily city missions and drives their list, detail, reward and all-clear windows.
 * Progress and claims live in SaveData as city items of the cityMission category. Mission type n
 * keeps its count in item n, and bit 2^(n-1) of item Received marks its reward as taken. Gameplay
 * calls AddMissionProgress. Each reward claimed adds one to the All mission, whose own reward
 * opens once that count reaches nine. Open builds the list, GetReward grants a reward and rebuilds
 * it, then RotateItem and FinishRotate animate the claimed row before rechecking the all-clear.
 */
using UnityEngine;
using System.Collections.Generic;

public class CityMissionManager : MonoBehaviour {
	/// <summary>
	/// ミッション種別
	/// </summary>
	public enum MissionType
	{
		/// <summary>
		/// Values 1 to 10 match CityMission ids and item numbers; Received is 11 and holds the bit
		/// field rather than a mission.
		/// </summary>
		None = 0
		, MakeFood			//本日の「食」
		, BuyRestaurant		//本日の収穫
		, BuyDecoration		//本日の発見
		, CustomerFood		//本日の助言
		, FortuneTelling	//本日の祈り
		, RequestPost		//本日の夢
		, SendStamp			//本日の愛
		, PlayRoulette		//本日の魔法
		, Login				//本日の様子
		, All				//本日のおはなし
		, Received = 11		//受取処理
	}
	/// <summary>
	/// ミッション情報
	/// </summary>
	public class CityMission
	{
		/// <summary>
		/// ID
		/// </summary>
		public int id;
		/// <summary>
		/// 必要回数
		/// </summary>
		public int needCount;
		/// <summary>
		/// 報酬カテゴリ
		/// </summary>
		public BuyDiamondWindow.Category rewardCategory;
		/// <summary>
		/// 報酬項目No
		/// </summary>
		public int rewardItem;
		/// <summary>
		/// 報酬個数
		/// </summary>
		public int rewardVolume;

		/// <summary>
		/// The reward fields are passed unchanged to BuyDiamondWindow for the icon and for granting
		/// the item.
		/// </summary>
		public CityMission(int id, int needCount, BuyDiamondWindow.Category rewardCategory, int rewardItem, int rewardVolume)
		{
			this.id = id;
			this.needCount = needCount;
			this.rewardCategory = rewardCategory;
			this.rewardItem = rewardItem;
			this.rewardVolume = rewardVolume;
		}
	}

	/// <summary>
	/// ミッションリスト
	/// </summary>
	public static readonly List<CityMission> CityMissionList = new List<CityMission>()
	{
		new CityMission(1, 6, BuyDiamondWindow.Category.Coin, 10, 500)// 本日の「食」
		, new CityMission(2, 1, BuyDiamondWindow.Category.Hammer, 3, 1)// 本日の収穫
		, new CityMission(3, 1, BuyDiamondWindow.Category.Coin, 10, 1000)// 本日の発見
		, new CityMission(4, 7, BuyDiamondWindow.Category.Cross, 5, 1)// 本日の助言
		, new CityMission(5, 2, BuyDiamondWindow.Category.Rainbow, 6, 1)// 本日の祈り
		, new CityMission(6, 3, BuyDiamondWindow.Category.Bomb, 4, 1)// 本日の夢
		, new CityMission(7, 3, BuyDiamondWindow.Category.LifeUp, 2, 1)// 本日の愛
		, new CityMission(8, 1, BuyDiamondWindow.Category.LifeUp, 2, 1)// 本日の魔法
		, new CityMission(9, 1, BuyDiamondWindow.Category.Diamond, 7, 5)// 本日の様子
		, new CityMission(10, 9, BuyDiamondWindow.Category.CatCapacityMission, 9, 1)// 本日のおはなし
	};

	/// <summary>
	/// IDからデータを取得
	/// </summary>
	/// <param name="id"></param>
	/// <returns></returns>
	public static CityMission GetCityMission(int id)
	{
		// Linear search by id, so list order does not matter here; an unknown id returns null.
		for (int i = 0, iMax = CityMissionList.Count; i < iMax; ++i)
		{
			if (CityMissionList[i].id == id)
			{
				return CityMissionList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// 受取フラグのチェック
	/// </summary>
	/// <param name="missionType"></param>
	/// <returns></returns>
	public static bool CheckReceive(MissionType missionType)
	{
		// 不正もしくは最終エントリ
		if (missionType == MissionType.None || missionType == MissionType.Received)
		{
			// None and Received count as already received, so AddMissionProgress and OpenDetail
			// ignore them.
			return true;
		}
		int id = (int)missionType;
		// E.g. BuyDecoration (3) gives bit 4; a stored flag of 5 contains bits 1 and 4, so the
		// check passes for it and for MakeFood.
		id = (int)Mathf.Pow(2, id - 1);

		int flag = SaveData.instance.GetItemCityNum(ORMAccessMst.MstItemCategory.cityMission, (int)MissionType.Received);
		return (flag & id) == id;
	}

	/// <summary>
	/// 指定ミッションに進捗を加算
	/// </summary>
	/// <param name="missionType"></param>
	/// <param name="count"></param>
	public static void AddMissionProgress(MissionType missionType, int count = 1)
	{
		// チュートリアル完了前
		if (SaveData.instance.data.tutorial < 21)
		{
			// Progress is not counted while the tutorial value is below 21.
			return;
		}

		// ミッション開始前
		if (!SaveData.instance.data.isStartMission)
		{
			// Nothing counts until Open has marked missions as started.
			return;
		}

		// 受取済み
		if (CheckReceive(missionType))
		{
			return;
		}

		// 必要達成回数
		CityMission item = GetCityMission((int)missionType);
		if (item == null)
		{
			return;
		}

		// 進捗加算
		int nowCount = SaveData.instance.GetItemCityNum(ORMAccessMst.MstItemCategory.cityMission, (int)missionType);
		// Counting stops once the need is met, but a large count can still pass it, e.g. need 6,
		// now 5 and count 3 saves 8.
		if (nowCount >= item.needCount)
		{
			return;
		}
		nowCount += count;
		SaveData.instance.SetItemCity(ORMAccessMst.MstItemCategory.cityMission, (int)missionType, nowCount, true);

		// 達成時のお知らせ表示
		if (nowCount >= item.needCount)
		{
			// The notice is raised only on reaching the need and is never cleared here.
			UINotice.SetNotice(UINoticeType.Mission, true);
		}
	}

	/// <summary>
	/// ウィンドウリスト
	/// </summary>
	[SerializeField]
	private MessageWindow listWindow;

	/// <summary>
	/// リスト用の原本
	/// </summary>
	[SerializeField]
	private CityMissionItem cityMissionItemBase;
	/// <summary>
	/// リスト項目
	/// </summary>
	private List<CityMissionItem> cityMissionItemList = new List<CityMissionItem>();
	/// <summary>
	/// リスト表示位置用
	/// </summary>
	[SerializeField]
	private UIGrid listGrid;
	/// <summary>
	/// ヘッダーボタン
	/// </summary>
	[SerializeField]
	private GameObject headerButton;
	/// <summary>
	/// ヘッダーMISSIONの通知アイコン
	/// </summary>
	[SerializeField]
	private GameObject headerNotice;

	/// <summary>
	/// 詳細情報ウインドウ
	/// </summary>
	[SerializeField]
	private MessageWindow detailWindow;
	/// <summary>
	/// ミッショントピック
	/// </summary>
	[SerializeField]
	private UILabel missionLabel;
	/// <summary>
	/// 指定ミッションスプライト
	/// </summary>
	[SerializeField]
	private UISprite missionSprite;
	/// <summary>
	/// 指定ミッションカウント
	/// </summary>
	[SerializeField]
	private UILabel countLabel;

	/// <summary>
	/// 報酬スプライト
	/// </summary>
	[SerializeField]
	private UISprite[] rewardSprites;
	/// <summary>
	/// 報酬ラベル
	/// </summary>
	[SerializeField]
	private UILabel[] rewardLabels;

	/// <summary>
	/// 受け取るボタンスプライト
	/// </summary>
	[SerializeField]
	private UISprite buttonSprite;
	/// <summary>
	/// 受取ボタン
	/// </summary>
	[SerializeField]
	private BoxCollider buttonCollider;
	/// <summary>
	/// 現在の詳細情報データ
	/// </summary>
	private CityMission currentCityMission;

	/// <summary>
	/// 報酬受取ウインドウ
	/// </summary>
	[SerializeField]
	private MessageWindow rewardWindow;

	/// <summary>
	/// ミッション達成ウインドウ
	/// </summary>
	[SerializeField]
	private MessageWindow allClearWindow;
	/// <summary>
	/// 報酬スプライト
	/// </summary>
	[SerializeField]
	private UISprite allClearRewardSprite;
	/// <summary>
	/// 報酬ラベル
	/// </summary>
	[SerializeField]
	private UILabel allClearRewardLabel;
	/// <summary>
	/// 受け取るボタンスプライト
	/// </summary>
	[SerializeField]
	private UISprite allClearButtonSprite;
	/// <summary>
	/// 受け取るボタン
	/// </summary>
	[SerializeField]
	private BoxCollider allClearButtonCollider;
	/// <summary>
	/// 受取ボタン押下による項目回転終了まで操作をブロックする
	/// </summary>
	[SerializeField]
	private GameObject rotateFilter;

	/// <summary>
	/// 現在受け取ったミッション情報
	/// </summary>
	private int currentFinishId;

	void Start()
	{
		// Shows the header notice until missions have been opened once.
		this.SetNotice();
	}
	
	/// <summary>
	/// 描画開始
	/// </summary>
	public void Open()
	{
		// 開放前は無効
		if (SaveData.instance.data.tutorial < 21)
		{
			return;
		}

		// Marking missions as started hides the header notice and lets AddMissionProgress begin
		// counting.
		SaveData.instance.data.isStartMission = true;
		this.SetNotice();

		// リスト初期化
		this.Initialze(true);

		// すべて受け取りチェック
		this.CheckAllClear();

		// リスト表示
		this.listWindow.openFlag = true;
	}

	/// <summary>
	/// お知らせ関連表示
	/// </summary>
	private void SetNotice()
	{
		this.headerNotice.SetActive(!SaveData.instance.data.isStartMission);
	}
	
	/// <summary>
	/// リスト初期化
	/// </summary>
	private void Initialze(bool resize = false)
	{
		// リスト生成
		bool noticeFlag = false;
		// The last list entry, All, is excluded, so rows cover ids 1 to 9; each row relies on id
		// i+1 existing.
		int count = CityMissionManager.CityMissionList.Count - 1;
		// The template is active while cloning so clones start active, then it is hidden again
		// below.
		this.cityMissionItemBase.gameObject.SetActive(true);

		for (int i = 0, iMax = count; i < iMax; ++i)
		{
			// 不足分生成
			if (this.cityMissionItemList.Count <= i)
			{
				// Rows are cloned only when missing and are reused by later calls.
				CityMissionItem target = GameObject.Instantiate(this.cityMissionItemBase);
				// 親子関連設定
				target.transform.SetParent(this.cityMissionItemBase.transform.parent, false);
				this.cityMissionItemList.Add(target);
			}
			// Initialize is placed before the OR so every row is initialized even after the flag
			// is already true.
			noticeFlag = this.cityMissionItemList[i].Initialize
			(
				CityMissionManager.GetCityMission(i + 1),
				CityMissionManager.CheckReceive((CityMissionManager.MissionType)(i + 1)),
				this.currentFinishId == i + 1,
				resize
			) || noticeFlag;

			this.cityMissionItemList[i].gameObject.SetActive(true);
		}
		// Rows beyond the mission count are hidden rather than destroyed.
		for (int i = count, iMax = this.cityMissionItemList.Count; i < iMax; ++i)
		{
			this.cityMissionItemList[i].gameObject.SetActive(false);
		}
		this.cityMissionItemBase.gameObject.SetActive(false);

		// リスト位置設定
		this.listGrid.Reposition();

		// 指定回数以上ならベースミッションをチェック
		if (!noticeFlag)
		{
			// With no row signalling, the notice stays on if the All count has reached its need.
			CityMission baseMission = CityMissionManager.GetCityMission((int)MissionType.All);
			if (baseMission != null)
			{
				int yesterday = SaveData.instance.GetItemCityNum(ORMAccessMst.MstItemCategory.cityMission, baseMission.id);
				if (yesterday >= baseMission.needCount)
				{
					noticeFlag = true;
				}
			}
		}

		// Sets the notice every time, so it can also clear it.
		UINotice.SetNotice(UINoticeType.Mission, noticeFlag);

		// MISSIONボタン
		if (this.headerButton != null)
		{
			// MISSIONすべて受取フラグをヘッダーボタンへ反映
			this.headerButton.SetActive(!CheckReceive(MissionType.All));
		}
	}

	/// <summary>
	/// ステップアップ詳細表示判定
	/// </summary>
	/// <param name="cityMission"></param>
	public void OpenDetail(CityMission cityMission)
	{
		// 無効
		if (cityMission == null || CheckReceive((CityMissionManager.MissionType)cityMission.id))
		{
			// Null or already received missions open no detail.
			return;
		}

		// ミッション表示
		this.currentCityMission = cityMission;
		// The text key and icon name are both built from the mission id.
		this.missionLabel.text = LocalizationCustom.Get("ch" + cityMission.id, LocalizationCustom.LocalizeType.Normal);
		this.missionSprite.spriteName = "icon_challenge_" + cityMission.id;

		// 必要回数チェック
		int needCount = cityMission.needCount;
		int yesterday = SaveData.instance.GetItemCityNum(ORMAccessMst.MstItemCategory.cityMission, cityMission.id);
		// Display is clamped, so a stored 8 of 6 shows "6/6".
		if (yesterday > needCount)
		{
			yesterday = needCount;
		}
		this.countLabel.text = yesterday.ToString() + "/" + needCount.ToString();


		// 報酬表示
		this.SetRewardInfo();

		// 受け取りボタン入力可否
		bool colliderFlag = yesterday >= needCount;
		// Claiming is possible only once the count reaches the need.
		this.buttonSprite.spriteName = !colliderFlag ? "bt_4" : "bt_1";
		this.buttonCollider.enabled = colliderFlag;

		// 詳細表示
		this.detailWindow.openFlag = true;
	}

	/// <summary>
	/// 報酬情報
	/// </summary>
	private void SetRewardInfo()
	{
		// アイコン
		for (int i = 0, iMax = this.rewardSprites.Length; i < iMax; ++i)
		{
			// Every reward sprite and label shows the same reward.
			BuyDiamondWindow.SetSpriteName(this.rewardSprites[i], this.currentCityMission.rewardCategory, this.currentCityMission.rewardItem);
		}

		// 報酬個数
		for (int i = 0, iMax = this.rewardLabels.Length; i < iMax; ++i)
		{
			this.rewardLabels[i].text = "x" + this.currentCityMission.rewardVolume;
		}
	}

	/// <summary>
	/// 報酬取得
	/// </summary>
	public void GetReward()
	{
		// 無効
		if (CityMissionManager.CheckReceive((CityMissionManager.MissionType)this.currentCityMission.id))
		{
			// Guards against granting a reward twice.
			return;
		}

		// 報酬付与
		BuyDiamondWindow.GetItem(this.currentCityMission.rewardCategory, this.currentCityMission.rewardItem, this.currentCityMission.rewardVolume);

		// ログ登録
		int finishCount = 0;
		// Counts claimed missions among ids 1 to 10 and then adds this claim, e.g. three earlier
		// claims log 4.
		int max = CityMissionManager.CityMissionList.Count;
		for (int i = 0, iMax = max; i < iMax; ++i)
		{
			if (CityMissionManager.CheckReceive((CityMissionManager.MissionType)(i + 1)))
			{
				++finishCount;
			}
		}
		// 今回取得分
		++finishCount;

		BuyDiamondWindow.SendUserItemsData(103, this.currentCityMission.id, finishCount,
			SaveData.instance.GetCurrentLevelNum(), 0, 0, 0,
			SaveData.instance.data.coinNum, SaveData.instance.data.diamondPoint);

		// 受取フラグ
		int id = this.currentCityMission.id;
		id = (int)Mathf.Pow(2, id - 1);
		// Adding the bit works only because the guard above ensures it is unset; adding it twice
		// would carry into another mission's bit.
		SaveData.instance.AddItemCity(ORMAccessMst.MstItemCategory.cityMission, (int)MissionType.Received, id, true);
		// Each claim counts one toward the All mission.
		CityMissionManager.AddMissionProgress(CityMissionManager.MissionType.All);

		this.buttonSprite.spriteName = "bt_3";
		this.buttonCollider.enabled = false;

		// 回転させるアイコンがあれば設定
		if (this.currentCityMission.id > 0 && this.currentCityMission.id < max)
		{
			this.currentFinishId = this.currentCityMission.id;
		}

		// ALLミッションをクリアしていたら再表示しない
		bool finishAll = CityMissionManager.CheckReceive(CityMissionManager.MissionType.All);
		// Claiming All closes the list and the all-clear window.
		if (finishAll)
		{
			this.allClearWindow.openFlag = false;
			this.listWindow.openFlag = false;
			this.SetRewardInfo();
		}

		// リスト初期化
		this.Initialze();

		// 詳細を閉じる
		this.detailWindow.openFlag = false;

		// 報酬受取表示
		this.rewardWindow.openFlag = true;
	}

	/// <summary>
	/// ミッションクリア時の報酬受け取り処理
	/// </summary>
	private void CheckAllClear()
	{
		// 指定回数に達しているか
		CityMission item = CityMissionManager.GetCityMission(MissionType.All.GetHashCode());
		int needCount = item.needCount;
		int yesterday = SaveData.instance.GetItemCityNum(ORMAccessMst.MstItemCategory.cityMission, item.id);
		if (yesterday > needCount)
		{
			yesterday = needCount;
		}
		// Nothing opens until the All count reaches its need.
		if (yesterday < needCount)
		{
			return;
		}

		// ボタン
		bool colliderFlag = !CityMissionManager.CheckReceive(MissionType.All);
		this.allClearButtonSprite.spriteName = !colliderFlag ? "bt_3" : "bt_1";
		this.allClearButtonCollider.enabled = colliderFlag;

		// 表示
		this.currentCityMission = item;
		BuyDiamondWindow.SetSpriteName(this.allClearRewardSprite, this.currentCityMission.rewardCategory, this.currentCityMission.rewardItem);
		this.allClearRewardLabel.text = "x" + this.currentCityMission.rewardVolume;
		this.allClearWindow.openFlag = true;
	}

	/// <summary>
	/// 指定項目の回転開始
	/// </summary>
	public void RotateItem()
	{
		// 回転対象無し
		if (this.currentFinishId <= 0)
		{
			return;
		}

		for (int i = 0, iMax = this.cityMissionItemList.Count; i < iMax; ++i)
		{
			if (this.cityMissionItemList[i].id == this.currentFinishId)
			{
				// The filter blocks input until FinishRotate removes it.
				this.cityMissionItemList[i].StartRotate();
				this.rotateFilter.SetActive(true);
				break;
			}
		}
		// リセット
		this.currentFinishId = 0;
	}

	/// <summary>
	/// 指定項目の回転終了
	/// </summary>
	public void FinishRotate()
	{
		this.rotateFilter.SetActive(false);

		// ALLミッション同時達成チェック
		this.CheckAllClear();
	}
}
