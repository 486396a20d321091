/*
 * Shows the diamond purchase window and keeps shop-wide settings from the server in static fields.
 * LoadProductInfo sends the device id and country, and isLoading blocks overlapping requests. On a
 * response, SetProductInfo filters and sorts the products and copies each setting into the
 * statics, which keep their initial values until the first successful load. Instance methods build
 * a two-column grid of item objects from the product list and open a confirmation. Buy then calls
 * MainManager.Purchase, and WaitPurchase polls the purchase manager until the success callback
 * fires, the purchase ends without success, or a timeout passes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ObveZa.MonoBehaviour.WWW.Json;

/// <summary>
/// ダイヤモンド屋（課金）
/// 商品とショップ設定はサーバー（URL.LoadProductInfo）から読み込み、設定はstaticで参照する
/// </summary>
public class DiamondShop : MonoBehaviour
{
	/// <summary>
	/// Horizontal and vertical spacing of the item grid in CreateItemList: items alternate between
	/// two columns and drop one row every two items.
	/// </summary>
	private const float DistanceX = 202f;
	private const float DistanceY = 205f;

	// 課金の結果を待つ時間（課金処理が始まらなかった時）
	private const float PurchaseWaitTime = 10f;

	// レビューの回答の保存キー
	private const string ReviewLevelNoKey = "DiamondShop.ReviewLevelNo";
	/// <summary>
	/// Both review keys store 1 in PlayerPrefs for a "no" answer and 0 otherwise, so the answers
	/// persist between sessions.
	/// </summary>
	private const string ReviewHarvestNoKey = "DiamondShop.ReviewHarvestNo";

	/// <summary>
	/// 商品
	/// </summary>
	public class DiamondInfo
	{
		public string productId;		// ストアの商品ID
		public int valueJP;				// 価格（円）
		public string valueEN;			// 価格（ドル）
		public int num;					// 個数
		public string descriptionJP;	// 説明（日本語）
		public string descriptionEN;	// 説明（英語）
		public string itemSpriteName;	// アイコン
		public int index;				// 並び順
		public string saleSpriteName;	// セールのアイコン
		public bool saleFlag;			// セール中か
		public int restTime;			// 販売終了までの時間（秒、0なら期限なし）

		public DiamondInfo()
		{
		}

		public DiamondInfo(string productId, int valueJP, string valueEN, int num, string descriptionJP, string descriptionEN, string itemSpriteName, int index, string saleSpriteName, bool saleFlag, int restTime)
		{
			this.productId = productId;
			this.valueJP = valueJP;
			this.valueEN = valueEN;
			this.num = num;
			this.descriptionJP = descriptionJP;
			this.descriptionEN = descriptionEN;
			this.itemSpriteName = itemSpriteName;
			this.index = index;
			this.saleSpriteName = saleSpriteName;
			this.saleFlag = saleFlag;
			this.restTime = restTime;
		}
	}

	/// <summary>
	/// なでた時にもらえる経験値とコイン
	/// </summary>
	public class FeelingExp
	{
		public int exp;
		public int coin;
	}

	/// <summary>
	/// TapjoyとCAリワードの表示設定
	/// </summary>
	public class TapjoyAndCAReward
	{
		public bool show;
	}

	/// <summary>
	/// Tapjoyの表示場所（TapjoyAndCARewardListの番号）
	/// </summary>
	public enum TapjoyPlace
	{
		NoLife = 0,			// ライフがない
		DiamondShop = 1,	// ダイヤモンド屋
		StageSelect = 2,	// ステージ選択
		Title = 3,			// タイトル
		Menu = 4,			// メニュー
		CoinShop = 5,		// コイン屋
		/// <summary>
		/// This is a count of places, not a place: CreateTapjoyAndCARewardList makes exactly this
		/// many entries, so every value above can index TapjoyAndCARewardList.
		/// </summary>
		Max
	}

	/// <summary>
	/// ショップのアイテム（BuyDiamondButton.itemListの番号）
	/// </summary>
	public enum ShopItemID
	{
		Medicine = (int)BuyDiamondButton.ItemType.Medicine,
	}

	/// <summary>
	/// 合体の時間と出産率
	/// </summary>
	public class MixTime
	{
		public int time;	// 時間
		public int magni;	// 確率（％）
	}

	/// <summary>
	/// サーバーの返却（商品と設定）
	/// </summary>
	public class ProductInfoJson
	{
		public bool status;
		public bool eof;
		/// <summary>
		/// SetProductInfo drops entries that are null or have an empty productId and sorts the rest
		/// by index.
		/// </summary>
		public DiamondInfo[] productList;

		public bool bannerDisp = true;
		public bool heartSale;
		public bool freeStage;
		public int freeStageTime;
		public int freeStagePrice;
		public bool freeStagePriceTypeDiamond = true;
		public bool freeStroke;
		public int freeStrokeTime;
		public int freeStrokePrice;
		public bool freeStrokePriceTypeDiamond = true;
		public bool missionFlag;
		public bool reviewLevel;
		public int reviewLevelNum;
		public int reviewLevelNext;
		public int reviewLevelNoNext;
		public string reviewLevelURL;
		public string reviewLevelTitleJP;
		public string reviewLevelTitleEN;
		public int showroomNoticeSpan;
		public int medicinePrice;
		public bool medicinePriceTypeDiamond = true;
		public int feelingExp;
		public int feelingCoin;
		public bool[] tapjoyAndCAReward;
		/// <summary>
		/// Read as double and narrowed to float when stored in MixTimeMagni.
		/// </summary>
		public double mixTimeMagni;
		public MixTime[] mixTimeList;
		public bool difficultStageFree;
		public bool facebookFlag;
		public bool stageUnlockDiamond;
		public int stageUnlockDiamondNum;
		public bool stageUnlockSale;
		public bool adUserCheck;
		public int adFurikunParcent;
		public int adDispStage;
		public bool unityAdsActiveAll;
	}

	#region 設定（サーバー）

	/// <summary>
	/// These defaults stay in effect until SetProductInfo succeeds, and each later successful load
	/// overwrites them.
	/// </summary>
	public static bool BannerDisp = true;
	public static bool HeartSale = false;

	public static bool FreeStage = false;
	public static int FreeStageTime = 0;
	public static int FreeStagePrice = 0;
	public static bool FreeStagePriceTypeDiamond = true;

	public static bool FreeStroke = false;
	public static int FreeStrokeTime = 0;
	public static int FreeStrokePrice = 0;
	public static bool FreeStrokePriceTypeDiamond = true;

	public static bool MissionFlag = false;

	public static bool ReviewLevel = false;
	public static int ReviewLevelNum = 0;
	/// <summary>
	/// SetProductInfo replaces zero or negative server values for these two with 1.
	/// </summary>
	public static int ReviewLevelNext = 1;
	public static int ReviewLevelNoNext = 1;
	public static string ReviewLevelURL = string.Empty;
	public static string ReviewLevelTitleJP = string.Empty;
	public static string ReviewLevelTitleEN = string.Empty;

	/// <summary>
	/// ショールームのお知らせの間隔（時間）
	/// </summary>
	public static int ShowroomNoticeSpan = 24;

	public static int MedicinePrice = 0;
	public static bool MedicinePriceTypeDiamond = true;

	public static FeelingExp FeelingExpAndCoin = new FeelingExp();

	/// <summary>
	/// Built with no server data, so it already holds one hidden entry per TapjoyPlace and Open can
	/// index it before any load.
	/// </summary>
	public static List<TapjoyAndCAReward> TapjoyAndCARewardList = CreateTapjoyAndCARewardList(null);

	/// <summary>
	/// 合体の時間短縮の価格（残り1時間あたりのダイヤモンド）
	/// </summary>
	public static float MixTimeMagni = 1f;
	/// <summary>
	/// Read only through GetMixTime, which bounds-checks the index; a load without a list sets an
	/// empty array rather than null.
	/// </summary>
	private static MixTime[] mixTimeList = new MixTime[0];

	public static bool DifficultStageFree = false;
	public static bool FacebookFlag = false;

	public static bool StageUnlockDiamond = false;
	public static int StageUnlockDiamondNum = 0;
	public static bool StageUnlockSale = false;

	public static bool AdUserCheck = false;
	public static int AdFurikunParcent = 0;
	public static int AdDispStage = 0;
	private static bool unityAdsActiveAll = false;

	/// <summary>
	/// レベルアップのレビュー依頼に「いいえ」と答えたか
	/// </summary>
	public static bool ReviewLevelNo
	{
		// A missing key reads as 0, so the answer counts as "no" only after the setter has stored
		// true; the setter calls Save on every assignment.
		get { return PlayerPrefs.GetInt(ReviewLevelNoKey, 0) == 1; }
		set { PlayerPrefs.SetInt(ReviewLevelNoKey, value ? 1 : 0); PlayerPrefs.Save(); }
	}

	/// <summary>
	/// 収穫のレビュー依頼に「いいえ」と答えたか
	/// </summary>
	public static bool ReviewHarvestNo
	{
		get { return PlayerPrefs.GetInt(ReviewHarvestNoKey, 0) == 1; }
		set { PlayerPrefs.SetInt(ReviewHarvestNoKey, value ? 1 : 0); PlayerPrefs.Save(); }
	}

	#endregion

	/// <summary>
	/// 商品（サーバーから読み込んだもの）
	/// </summary>
	private static List<DiamondInfo> diamondInfoList = new List<DiamondInfo>();

	/// <summary>
	/// 読み込み中か
	/// </summary>
	private static bool isLoading = false;

	/// <summary>
	/// 読み込み済みか
	/// </summary>
	public static bool IsLoaded { get; private set; }

	public MessageWindow messageWindow;
	public DiamondShopItem diamondShopItemBase;
	public GameObject tapJoyObject;
	[SerializeField]
	private MessageWindow confirmationWindow;
	[SerializeField]
	private UILabel confirmationLabel;
	[SerializeField]
	private MessageWindow buySuccessWindow;
	[SerializeField]
	private MessageWindow errorWindow;
	[SerializeField]
	private GameObject connectObject;

	[HideInInspector] public DiamondShopItem currentDiamondShopItem;

	/// <summary>
	/// Pool of item objects created by CreateItemList. Entries are reused on later opens and
	/// surplus ones are hidden, not destroyed here.
	/// </summary>
	private List<DiamondShopItem> diamondShopItemList = new List<DiamondShopItem>();
	/// <summary>
	/// True from Buy until WaitPurchase ends, so a second Buy during a pending purchase is ignored.
	/// </summary>
	private bool purchasing = false;
	private bool purchaseSuccess = false;
	/// <summary>
	/// Scratch position reused for each newly created item.
	/// </summary>
	private Vector3 pos;

	#region 読み込み

	/// <summary>
	/// 商品と設定を読み込む
	/// </summary>
	public static void LoadProductInfo()
	{
		LoadProductInfo(null, null);
	}

	/// <summary>
	/// 商品と設定を読み込む
	/// </summary>
	/// <param name="success">成功</param>
	/// <param name="failure">失敗</param>
	public static void LoadProductInfo(Action success, Action failure)
	{
		// A request is already in flight, so this call reports failure at once instead of starting
		// another, and the pending request will not run these callbacks.
		if (isLoading)
		{
			if (failure != null)
			{
				failure();
			}
			return;
		}

		// The first callback handles a received response and the second a failed request; both
		// clear isLoading before calling back, so a callback can start a new load.
		JsonOperation jo = JsonManager.Create(URL.LoadProductInfo,
			(json) => {
				isLoading = false;
				// If the status is false or the parsed object is null, this counts as failure and
				// no static setting changes.
				if (SetProductInfo(json.GetJson<ProductInfoJson>()))
				{
					if (success != null) success();
				}
				else
				{
					if (failure != null) failure();
				}
			},
			(json) => {
				isLoading = false;
				Debug.Log("DiamondShop.LoadProductInfo : 失敗");
				if (failure != null) failure();
			},
			null,
			"device_id", Global.deviceId,
			"country_code", Global.country);

		// No request object was made, so failure is reported and isLoading stays false.
		if (jo == null)
		{
			if (failure != null) failure();
			return;
		}

		// Set only after Create returns a request, so isLoading is true exactly while a started
		// request is pending.
		isLoading = true;
		jo.Start();
	}

	/// <summary>
	/// 読み込んだ商品と設定を反映する
	/// </summary>
	private static bool SetProductInfo(ProductInfoJson json)
	{
		if (json == null || !json.status)
		{
			return false;
		}

		// The old list is replaced even when productList is null; that leaves the shop empty, and
		// OpenOrConnect will then reload.
		diamondInfoList = new List<DiamondInfo>();
		if (json.productList != null)
		{
			for (int i = 0; i < json.productList.Length; i++)
			{
				if (json.productList[i] == null || string.IsNullOrEmpty(json.productList[i].productId))
				{
					continue;
				}
				diamondInfoList.Add(json.productList[i]);
			}
			// Sorting by the server's index means that indexes 3, 1, 2 in the array appear in the
			// grid as 1, 2, 3.
			diamondInfoList.Sort((a, b) => a.index.CompareTo(b.index));
		}

		BannerDisp = json.bannerDisp;
		HeartSale = json.heartSale;

		FreeStage = json.freeStage;
		FreeStageTime = json.freeStageTime;
		FreeStagePrice = json.freeStagePrice;
		FreeStagePriceTypeDiamond = json.freeStagePriceTypeDiamond;

		FreeStroke = json.freeStroke;
		FreeStrokeTime = json.freeStrokeTime;
		FreeStrokePrice = json.freeStrokePrice;
		FreeStrokePriceTypeDiamond = json.freeStrokePriceTypeDiamond;

		MissionFlag = json.missionFlag;

		ReviewLevel = json.reviewLevel;
		ReviewLevelNum = json.reviewLevelNum;
		ReviewLevelNext = json.reviewLevelNext > 0 ? json.reviewLevelNext : 1;
		ReviewLevelNoNext = json.reviewLevelNoNext > 0 ? json.reviewLevelNoNext : 1;
		ReviewLevelURL = json.reviewLevelURL ?? string.Empty;
		ReviewLevelTitleJP = json.reviewLevelTitleJP ?? string.Empty;
		ReviewLevelTitleEN = json.reviewLevelTitleEN ?? string.Empty;

		// A zero or negative span keeps the current value, which is 24 hours unless an earlier
		// load set another.
		if (json.showroomNoticeSpan > 0)
		{
			ShowroomNoticeSpan = json.showroomNoticeSpan;
		}

		MedicinePrice = json.medicinePrice;
		MedicinePriceTypeDiamond = json.medicinePriceTypeDiamond;

		// A new object replaces the old one, so code holding the earlier instance keeps the
		// previous values.
		FeelingExpAndCoin = new FeelingExp();
		FeelingExpAndCoin.exp = json.feelingExp;
		FeelingExpAndCoin.coin = json.feelingCoin;

		TapjoyAndCARewardList = CreateTapjoyAndCARewardList(json.tapjoyAndCAReward);

		MixTimeMagni = (float)json.mixTimeMagni;
		mixTimeList = json.mixTimeList ?? new MixTime[0];

		DifficultStageFree = json.difficultStageFree;
		FacebookFlag = json.facebookFlag;

		StageUnlockDiamond = json.stageUnlockDiamond;
		StageUnlockDiamondNum = json.stageUnlockDiamondNum;
		StageUnlockSale = json.stageUnlockSale;

		AdUserCheck = json.adUserCheck;
		AdFurikunParcent = json.adFurikunParcent;
		AdDispStage = json.adDispStage;
		unityAdsActiveAll = json.unityAdsActiveAll;

		// IsLoaded is set only here, so it stays true after a later failed load, and the previous
		// settings remain.
		IsLoaded = true;
		return true;
	}

	/// <summary>
	/// Tapjoyの表示設定（全ての場所の分を作る）
	/// </summary>
	private static List<TapjoyAndCAReward> CreateTapjoyAndCARewardList(bool[] show)
	{
		var list = new List<TapjoyAndCAReward>();
		for (int i = 0; i < (int)TapjoyPlace.Max; i++)
		{
			var reward = new TapjoyAndCAReward();
			// Missing or short arrays give false for the remaining places. For example, {true,
			// false} shows Tapjoy only for NoLife and hides it for DiamondShop through CoinShop.
			reward.show = show != null && i < show.Length && show[i];
			list.Add(reward);
		}
		return list;
	}

	/// <summary>
	/// 商品を取得（なければnull）
	/// </summary>
	public static DiamondInfo GetDiamondInfo(string productId)
	{
		if (string.IsNullOrEmpty(productId) || diamondInfoList == null)
		{
			return null;
		}

		// Linear search that returns the first match, so a duplicate productId after the first is
		// never returned.
		for (int i = 0; i < diamondInfoList.Count; i++)
		{
			if (diamondInfoList[i] != null && diamondInfoList[i].productId == productId)
			{
				return diamondInfoList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// 合体の時間と出産率を取得（なければ0）
	/// </summary>
	public static void GetMixTime(int index, out int time, out int magni)
	{
		time = 0;
		magni = 0;
		// An out-of-range index or null entry leaves both outputs at 0. For example, index 2 with
		// a two-element list gives time 0 and magni 0.
		if (mixTimeList == null || index < 0 || mixTimeList.Length <= index || mixTimeList[index] == null)
		{
			return;
		}
		time = mixTimeList[index].time;
		magni = mixTimeList[index].magni;
	}

	/// <summary>
	/// 動画リワード広告（UnityAds）を全体で出すか
	/// </summary>
	public static bool GetUnityAdsActiveAll()
	{
		return unityAdsActiveAll;
	}

	#endregion

	#region ウィンドウ

	/// <summary>
	/// 商品を読み込み済みなら開き、まだなら読み込んでから開く
	/// </summary>
	public void OpenOrConnect()
	{
		// Both conditions are needed, so a successful load with no valid products reconnects
		// instead of opening an empty window.
		if (IsLoaded && diamondInfoList.Count > 0)
		{
			Open();
			return;
		}

		ConnectSelect(true, null);
	}

	/// <summary>
	/// 商品を読み込む
	/// </summary>
	/// <param name="open">読み込めたらウィンドウを開くか</param>
	/// <param name="success">読み込めた時の処理</param>
	public void ConnectSelect(bool open, Action success)
	{
		// The connecting indicator stays visible until one of the two callbacks hides it.
		SetConnect(true);

		LoadProductInfo(() => {
			SetConnect(false);
			if (open)
			{
				Open();
			}
			if (success != null)
			{
				success();
			}
		}, () => {
			SetConnect(false);
			// This also runs when a load was already in progress, because LoadProductInfo reports
			// that case as failure.
			OpenError();
		});
	}

	/// <summary>
	/// 開く
	/// </summary>
	public void Open()
	{
		CreateItemList();

		if (tapJoyObject != null)
		{
			// Index 1 (DiamondShop) always exists because the list is built with one entry per
			// place.
			tapJoyObject.SetActive(TapjoyAndCARewardList[(int)TapjoyPlace.DiamondShop].show);
		}

		if (messageWindow != null)
		{
			messageWindow.openFlag = true;
		}
	}

	/// <summary>
	/// 閉じる
	/// </summary>
	public void Close()
	{
		if (confirmationWindow != null)
		{
			confirmationWindow.openFlag = false;
		}
		if (messageWindow != null)
		{
			messageWindow.openFlag = false;
		}
	}

	/// <summary>
	/// 商品を並べる
	/// </summary>
	private void CreateItemList()
	{
		if (diamondShopItemBase == null)
		{
			return;
		}

		// The template is active while clones are made and is deactivated at the end, so only the
		// clones stay visible.
		diamondShopItemBase.gameObject.SetActive(true);
		int i = 0;
		for (int cnt = diamondInfoList.Count; i < cnt; i++)
		{
			DiamondInfo info = diamondInfoList[i];
			DiamondShopItem item;
			// Only newly created items are positioned; reused ones keep the spot they got when
			// created at this index. For example, i = 3 moves 202 right (3 % 2 = 1) and 205 down
			// (3 / 2 = 1).
			if (diamondShopItemList.Count <= i)
			{
				item = Instantiate(diamondShopItemBase) as DiamondShopItem;
				item.transform.parent = diamondShopItemBase.transform.parent;
				item.transform.localScale = diamondShopItemBase.transform.localScale;
				item.transform.localEulerAngles = diamondShopItemBase.transform.localEulerAngles;
				pos = diamondShopItemBase.transform.localPosition;
				pos.x += DistanceX * (i % 2);
				pos.y -= DistanceY * (i / 2);
				item.transform.localPosition = pos;
				item.name = "DiamondShopItem_" + (i + 1);
				diamondShopItemList.Add(item);
			}
			else
			{
				item = diamondShopItemList[i];
			}

			// Any country other than "JP" gets the dollar string and the English description.
			bool jp = Global.country == "JP";
			item.index = info.index;
			item.itemSprite.spriteName = info.itemSpriteName;
			item.saleSprite.gameObject.SetActive(info.saleFlag);
			if (info.saleFlag && !string.IsNullOrEmpty(info.saleSpriteName))
			{
				item.saleSprite.spriteName = info.saleSpriteName;
			}
			item.addNumLabel.text = "x" + info.num;
			item.velueLabel.text = jp ? "￥" + info.valueJP : "＄" + info.valueEN;
			item.descriptionLabel.text = jp ? info.descriptionJP : info.descriptionEN;
			// Hides the description when the chosen language's text is null or empty.
			item.descriptionLabel.gameObject.SetActive(!string.IsNullOrEmpty(item.descriptionLabel.text));
			item.diamondInfo = info;
			item.diamondShop = this;
			item.coinShop = null;
			item.restTime = info.restTime;
			item.gameObject.SetActive(true);
		}
		// Continues from the first unused index, hiding items left over from a longer earlier
		// list.
		for (int cnt = diamondShopItemList.Count; i < cnt; i++)
		{
			if (diamondShopItemList[i] != null)
			{
				diamondShopItemList[i].gameObject.SetActive(false);
			}
		}
		diamondShopItemBase.gameObject.SetActive(false);
	}

	/// <summary>
	/// 購入確認を開く（currentDiamondShopItemの商品）
	/// </summary>
	public void OpenConfirmationWindow()
	{
		if (currentDiamondShopItem == null || currentDiamondShopItem.diamondInfo == null)
		{
			return;
		}

		// Without a confirmation window, the purchase starts immediately.
		if (confirmationWindow == null)
		{
			Buy();
			return;
		}

		DiamondInfo info = currentDiamondShopItem.diamondInfo;
		if (confirmationLabel != null)
		{
			confirmationLabel.text = LocalizationCustom.Get("49", LocalizationCustom.LocalizeType.Normal) + " x" + info.num + "\n"
				+ (Global.country == "JP" ? "￥" + info.valueJP : "＄" + info.valueEN);
		}
		confirmationWindow.openFlag = true;
	}

	/// <summary>
	/// 購入（購入確認のボタン）
	/// </summary>
	public void Buy()
	{
		if (purchasing || currentDiamondShopItem == null || currentDiamondShopItem.diamondInfo == null)
		{
			return;
		}

		if (confirmationWindow != null)
		{
			confirmationWindow.openFlag = false;
		}

		// purchaseSuccess is reset before Purchase is called, because the callback sets it and
		// WaitPurchase reads it.
		purchasing = true;
		purchaseSuccess = false;
		SetConnect(true);

		MainManager.instance.Purchase(currentDiamondShopItem.diamondInfo.productId, true, BuySuccess);

		// StartCoroutine runs WaitPurchase up to its first yield right away.
		StartCoroutine(WaitPurchase());
	}

	/// <summary>
	/// 購入成功（ダイヤモンドはMainManagerで追加済み）
	/// </summary>
	private void BuySuccess()
	{
		purchaseSuccess = true;
	}

	/// <summary>
	/// 課金の結果を待つ
	/// </summary>
	private IEnumerator WaitPurchase()
	{
		float limit = PurchaseWaitTime;
		// If the purchase manager already reports loading at the start, the end of loading counts
		// as the purchase having finished.
		bool started = JALNEDOR.Purchase.PurchaseManager.IsLoading;

		while (!purchaseSuccess)
		{
			// Each frame, loading marks the purchase as started. Not loading after it started, or
			// with initialization complete, means it ended without success. Otherwise the
			// 10-second limit counts down while initialization is awaited.
			if (JALNEDOR.Purchase.PurchaseManager.IsLoading)
			{
				started = true;
			}
			else if (started || JALNEDOR.Purchase.PurchaseManager.IsInitialized == JALNEDOR.Purchase.PurchaseManager.InitializeStatus.Complete)
			{
				// 課金処理が終わったのに成功していない
				break;
			}
			else
			{
				// 初期化が終わらない
				limit -= Time.deltaTime;
				// For example, at 60 frames per second about 600 frames pass before the wait gives
				// up and the error window opens.
				if (limit <= 0f)
				{
					break;
				}
			}
			yield return null;
		}

		// Cleared before the result is shown, so another purchase can begin afterwards.
		purchasing = false;
		SetConnect(false);

		if (purchaseSuccess)
		{
			// No diamonds are added here; this branch only plays the sound and shows the success
			// window.
			MainManager.instance.PlaySound(MainManager.SoundType.BuyShop);
			if (buySuccessWindow != null)
			{
				buySuccessWindow.openFlag = true;
			}
		}
		else
		{
			OpenError();
		}
	}

	/// <summary>
	/// Shows or hides the connecting indicator and ignores a missing object.
	/// </summary>
	private void SetConnect(bool connect)
	{
		if (connectObject != null)
		{
			connectObject.SetActive(connect);
		}
	}

	/// <summary>
	/// Falls back to a log message when no error window is assigned.
	/// </summary>
	private void OpenError()
	{
		if (errorWindow != null)
		{
			errorWindow.openFlag = true;
		}
		else
		{
			Debug.Log("DiamondShop : 購入できませんでした");
		}
	}

	#endregion
}
