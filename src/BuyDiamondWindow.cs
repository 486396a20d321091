/*
 * Handles a shop purchase dialog that shows one item's title, text, price and currency, then pays
 * for it from the saved diamond or coin balance and runs callbacks configured in the Inspector. A
 * click goes either through BuyStart, which checks funds with CheckCurrency and opens a shortage
 * dialog if they are short, or through BuyStartDirectDiamond, which forwards the press to the coin
 * button's TouchMessage targets. Both paths deduct the price from SaveData and end in
 * BuySuccessDirect. The static helpers turn a Category into tab sprites and labels, item names,
 * icon sprites and PlayerPrefs NEW-badge keys. GetItem grants a purchased or rewarded item into
 * SaveData and then saves.
 */
using UnityEngine;
using System.Collections.Generic;
using ObveZa.MonoBehaviour.WWW.Json;

public class BuyDiamondWindow : MonoBehaviour
{
	/// <summary>
	/// The numeric values are used in arithmetic elsewhere in this class. Cat through Swing are
	/// turned into ORMAccess categories by subtracting Cat and adding 1. CoinPack1 through
	/// CoinPack6 become list indexes by subtracting CoinPack1. The int value is also part of the
	/// PlayerPrefs tab key. Renumbering a member changes all of these results.
	/// </summary>
	public enum Category
	{
		None = -1,

		AdFree = 0,
		Coin = 1,
		Cash = 2,
		ContinueTicket = 3,
		GachaTicket = 4,
		LifeUp = 5,

		Hammer = 11,
		Rainbow = 12,
		LifeLimitPlus = 13,
		Slow = 14,
		Bomb = 15,	
		Cross = 16,
		StagePlayUnlock = 17,
		CatCapacity = 18,
		BabyCatCapacity = 19,
		ItemPack = 20,
		Diamond = 21,
		Diamond_2 = 22,
		Diamond_3 = 23,
		Diamond_4 = 24,
		Diamond_5 = 25,
		Diamond_6 = 26,

		StageUnlock = 31,
		DifficultStageUnlock = 32,
		EventContinueTicket = 33,
		Badge = 34,
		MovePlus = 35,
		Shuffle = 36,
		Skill = 37,
		SkillUnlock = 38,

		// 家具
		Cat = 41,
		Kitchen = 42,
		Table = 43,
		Obstacle = 44,
		Decoration = 45,
		Post = 47,
		Food = 48,
		Shop = 49,
		Order = 50,
		Hurdle = 51,
		Wheel = 52,
		Slide = 53,
		Swing = 54,
		CatCapacityMission = 55,
		FurnitureMax = 69,

		CouplingShortening = 71,
		TrainingStamina = 72,

		Collection = 73,
		CollectionGacha = 74,
		DressUpGacha = 75,
		StageFree = 76,
		StrokeFree = 77,
		WheelGame = 78,
		WheelGameReStartOne = 79,
		WheelGameSlow = 80,
		DressCapacity = 81,
		DiseaseMedicine = 82,
		CollectionGachaTicket = 83,
		DressGachaTicket = 84,
		GuildCreate = 85,
		Recipe = 86,
		Extension = 87,
		Shorter = 88,
		CityAnimalCapacity = 89,
		Sale = 90,
		EmergencyOrder = 91,
		Visit = 92,
		ExtensionFloor = 93,
		FriendShop = 94,
		Visitor = 95,
		ColorHammer = 96,
		Showroom = 97,
		Expand = 98,
		FortuneTelling = 99,
		ExhibitionSale = 100,
		DailyMission = 101,
		DecorationSeed = 102,
		CityChallenge = 103,
		StampShop = 101,

		CoinPack1 = 10001,
		CoinPack2 = 10002,
		CoinPack3 = 10003,
		CoinPack4 = 10004,
		CoinPack5 = 10005,
		CoinPack6 = 10006,
		StageStar = 20000,
	}
	public const int BuyCatMax = 11;

	public const int BedMax = 22;
	public const int BowlMax = 2;
	public const int PoolMax = 7;
	public const int GroundMax = 12;
	public const int FoodMax = 7;
	public const int BackGroundMax = 8;
	public const int FenceMax = 8;
	public const int HurdleMax = 5;
	public const int ToyMax = 5;
	public const int DecorationMax = 32;
	public const int WheelMax = 21;
	public const int SlideMax = 5;
	public const int SwingMax = 5;

	/// <summary>
	/// Count returned by GetItemNum for categories with no owned-item limit, so the range check in
	/// the private GetItemSpriteName passes for any positive id.
	/// </summary>
	public const int Infinite = 9999999;

	// 家具屋タブのNEWで使用する数値
	private const string FurnitureShopTabKey = "FurnitureShopTabKey";			// 家具屋のタブのNEWで使用するキー
	/// <summary>
	/// These are the target values that GetTabNewValue returns for each furniture tab. With all of
	/// them at 0, and a missing PlayerPrefs key read back as 0, GetTabIsNew stays false until one
	/// of them is raised above the stored value.
	/// </summary>
	public const int NewBed = 0;
	public const int NewBowl = 0;
	public const int NewPool = 0;
	public const int NewGround = 0;
	public const int NewFood = 0;
	public const int NewBackGround = 0;
	public const int NewFence = 0;
	public const int NewHurdle = 0;
	public const int NewToy = 0;
	public const int NewDecoration = 0;
	public const int NewWheel = 0;
	public const int NewSlide = 0;
	public const int NewSwing = 0;


	/// <summary>
	/// Labels and sprites the dialog fills in Open. The HideInInspector strings and values next to
	/// them are set from code before Open is called.
	/// </summary>
	public UILabel			title;
	[HideInInspector] public string	titleText;
	public UISprite			itemSprite;
	public UILabel			text;
	[HideInInspector] public string	textText;
	public UILabel			text2;
	public UILabel			diamondText;
	public UISprite			currencySprite;
	/// <summary>
	/// Price in units of the chosen currency. It is compared against the saved balance and
	/// subtracted on purchase. A value of 0 shows freeSprite in place of the price label.
	/// </summary>
	[HideInInspector] public int	itemPrise;
	/// <summary>
	/// Defaults to Max. The class's own purchase paths use itemPrise and currency, not this value.
	/// </summary>
	public BuyDiamondButton.ItemType itemType = BuyDiamondButton.ItemType.Max;
	/// <summary>
	/// Only Diamond and Coin are handled by the balance checks. Any other value never passes them.
	/// </summary>
	[HideInInspector] public BuyDiamondButton.CurrencyType currency;
	public GameObject plusButton;
	public GameObject coinButton;
	/// <summary>
	/// Callbacks sent in list order on a successful purchase, before those in buyCloseMethodList.
	/// </summary>
	public List<CallMethod>	buySccessMethodList;
	public List<CallMethod>	buyCloseMethodList;
	public MessageWindow	window;
	/// <summary>
	/// When true, both OnClick and BuyStart route to BuyStartDirectDiamond.
	/// </summary>
	[HideInInspector] public bool	directFlag = false;
	/// <summary>
	/// Together with DiamondShop.HeartSale, this controls saleAnimeList. In Open it also decides
	/// whether the free-stage button may appear.
	/// </summary>
	[HideInInspector] public bool	stageFreeFlag = false;
	[HideInInspector] public bool	strokeFreeFlag = false;
	[HideInInspector] public bool	saleFlag = false;
	public GameObject yesButton;
	public GameObject stageFreeButton;
	public GameObject strokeFreeButton;
	public UILabel stageFreeLabel;
	public UILabel strokeFreeLabel;
	public GameObject freeSprite;	// 「無料」

	// ダイヤモンド屋のタブ
	public enum ItemId
	{
		Buy = 0,						// 購入
		Use,							// 使用
		Get,							// 取得
		Roulette,						// ルーレット
		BuyCoin,						// コインを購入
		CollectionRoulette,				// コレクションルーレット
		DressUpGacha,					// 着せ替えガチャ
		WheelGame,						// ゆるゆるも～たまールーレット

		//追加アイテムID
		VideoRoulette = 1001,			// 無料動画ルーレット
		VideoRouletteShorter = 1002,	// 無料動画スタミナ減少短縮
	};

	/// <summary>
	/// Holds the yes button's scene position, captured once by SetyesButtonPosDefault. Vector3.zero
	/// means it has not been captured yet.
	/// </summary>
	private Vector3 yesButtonPosDefault;
	/// <summary>
	/// Scratch vector used to centre the yes button horizontally.
	/// </summary>
	private Vector3 pos;

	[SerializeField] GameObject saleAnime;
	/// <summary>
	/// Sale animation objects toggled by SetHeartSale. Null entries are allowed.
	/// </summary>
	public List<GameObject> saleAnimeList = new List<GameObject>();

	/// <summary>
	/// Dialog opened when the balance is short and the caller asked for the shop to open.
	/// </summary>
	public BuyCheckWindow checkWindow;
	[SerializeField]
	MessageWindow coinShopWindow;

	// ***************************************************************************************
	// イベントアイテム用
	// ***************************************************************************************
	public static readonly List<BuyDiamondButton.ItemType> EventBedList = new List<BuyDiamondButton.ItemType>()
	{
	};

	public static readonly List<BuyDiamondButton.ItemType> EventBowlList = new List<BuyDiamondButton.ItemType>()
	{
	};

	public static readonly List<BuyDiamondButton.ItemType> EventPoolList = new List<BuyDiamondButton.ItemType>()
	{
	};

	public static readonly List<BuyDiamondButton.ItemType> EventGroundList = new List<BuyDiamondButton.ItemType>()
	{
	};

	public static readonly List<BuyDiamondButton.ItemType> EventFoodList = new List<BuyDiamondButton.ItemType>()
	{
	};

	public static readonly List<BuyDiamondButton.ItemType> EventBackGroundList = new List<BuyDiamondButton.ItemType>()
	{
	};

	public static readonly List<BuyDiamondButton.ItemType> EventFenceList = new List<BuyDiamondButton.ItemType>()
	{
	};

	public static readonly List<BuyDiamondButton.ItemType> EventHurdleList = new List<BuyDiamondButton.ItemType>()
	{
	};


	public static readonly List<BuyDiamondButton.ItemType> EventToyList = new List<BuyDiamondButton.ItemType>()
	{
	};

	public static readonly List<BuyDiamondButton.ItemType> EventDecorationList = new List<BuyDiamondButton.ItemType>()
	{
	};

	public static readonly List<BuyDiamondButton.ItemType> EventWheelList = new List<BuyDiamondButton.ItemType>()
	{
	};

	public static readonly List<BuyDiamondButton.ItemType> EventSlideList = new List<BuyDiamondButton.ItemType>()
	{
	};

	public static readonly List<BuyDiamondButton.ItemType> EventSwingList = new List<BuyDiamondButton.ItemType>()
	{
	};
	// ***************************************************************************************

	void Start()
	{
		// Sets the free, price and sale displays from the values assigned before the object became
		// active.
		InitBuy();
	}

	void Update()
	{
		// Rebuilds the free-stage and free-stroke labels every frame and copies their prices into
		// the shared item list.
		UpdateStageStrokeFree();
	}

	void OnClick()
	{
		// Button press entry point. It uses the same routing that BuyStart repeats.
		if(directFlag == true)
			BuyStartDirectDiamond();
		else BuyStart();
	}

	/// <summary>
	/// Shows freeSprite only when the price is 0. diamondText is the inverse of freeSprite, or
	/// always shown when there is no freeSprite.
	/// </summary>
	void InitBuy()
	{
		// SetActive updates activeSelf at once, so the diamondText check below reads the state
		// just set here.
		if(freeSprite != null) freeSprite.SetActive(itemPrise == 0);
		if(diamondText != null) {
			if(freeSprite == null) diamondText.gameObject.SetActive(true);
			else diamondText.gameObject.SetActive(!freeSprite.activeSelf);
		}
		// ハートセールによるアニメーション状態設定
		SetHeartSale();
		SetSale();
	}

	/// <summary>
	/// The animation is shown only when this dialog offers free stages and DiamondShop.HeartSale is
	/// on.
	/// </summary>
	void SetHeartSale()
	{
		for (int i = 0, max = saleAnimeList.Count; i < max; ++i)
		{
			// Skips destroyed or unassigned slots so that one gap does not stop the rest from
			// being set.
			if (saleAnimeList[i] == null)
			{
				continue;
			}
			saleAnimeList[i].SetActive(stageFreeFlag && DiamondShop.HeartSale);
		}
	}

	/// <summary>
	/// Shows saleAnime according to saleFlag. It does nothing when saleAnime is not assigned.
	/// </summary>
	void SetSale()
	{
		if (saleAnime == null)
		{
			return;
		}
		saleAnime.SetActive(saleFlag);
	}

	/// <summary>
	/// Records the yes button's position the first time it is needed, so later calls to Open can
	/// move it and restore it.
	/// </summary>
	void SetyesButtonPosDefault()
	{
		// If the button really sits at the zero vector, the position is simply read again on each
		// call, which gives the same value.
		if (yesButton != null && yesButtonPosDefault == Vector3.zero)
		{
			yesButtonPosDefault = yesButton.transform.localPosition;
		}
	}

	/// <summary>
	/// Pushes titleText, textText, the price and the currency into the UI and marks the window
	/// open. It then picks which of the yes, free-stage and free-stroke buttons to show.
	/// </summary>
	public void Open()
	{
		window.openFlag = true;
		title.text = titleText;
		text  .text = textText;
		text2 .text = LocalizationCustom.Get("650");
		// A price of 120, for example, shows as "x120".
		diamondText.text = "x" + itemPrise.ToString();

		if(currencySprite != null) {
			// Any currency other than Diamond shows the coin sprite.
			if(currency == BuyDiamondButton.CurrencyType.Diamond) currencySprite.spriteName = "diamond";
			else currencySprite.spriteName = "coin";
		}

		// 無料表示
		if(freeSprite != null) freeSprite.SetActive(itemPrise == 0);
		// Same rule as in InitBuy: diamondText is hidden whenever the free sprite is showing.
		if(freeSprite == null) diamondText.gameObject.SetActive(true);
		else diamondText.gameObject.SetActive(!freeSprite.activeSelf);

		bool stageFree = false;
		// A free option is offered only when all four conditions hold: the dialog's flag is set,
		// the button exists, the DiamondShop switch is on, and the saved timer has run out (0 or
		// below).
		if(stageFreeFlag == true && stageFreeButton != null && DiamondShop.FreeStage == true && SaveData.instance.data.stageFreeTimer <= 0) stageFree = true;
		bool strokeFree = false;
		if(strokeFreeFlag == true && strokeFreeButton != null && DiamondShop.FreeStroke == true && SaveData.instance.data.strokeFreeTimer <= 0) strokeFree = true;

		// Free stage wins when both options qualify. The stage button shows only if stroke is not
		// also free. The stroke button shows only if stage is not free.
		if(stageFreeButton != null) stageFreeButton.SetActive(stageFree == true && strokeFree == false);
		// If both qualify, then since the stage button test above also requires stroke to be not
		// free, neither free button is shown.
		if(strokeFreeButton != null) strokeFreeButton.SetActive(stageFree == true ? false : strokeFree == true);


		// With no free option, the yes button is shown and centred at x = 0, keeping its captured
		// y and z.
		if(stageFree == false && strokeFree == false) {
			if(yesButton != null) {
				SetyesButtonPosDefault();
				pos = yesButtonPosDefault;
				// Only x is changed, so the vertical layout from the scene is kept.
				pos.x = 0.0f;
				yesButton.transform.localPosition = pos;
				yesButton.SetActive(true);
			}
		}
		else {
			// A free option is shown, so the yes button goes back to its captured spot and is
			// hidden.
			if(yesButton != null) {
				SetyesButtonPosDefault();
				yesButton.transform.localPosition = yesButtonPosDefault;
				yesButton.SetActive(false);
			}
		}

		// ハートセールによるアニメーション状態設定
		SetHeartSale();
		SetSale();
	}

	/// <summary>
	/// Builds each label from two localized pieces around a number. While a label is active in the
	/// hierarchy, it also writes the current DiamondShop price, currency and amount into fixed
	/// slots of BuyDiamondButton.itemList.
	/// </summary>
	void UpdateStageStrokeFree()
	{
		if(stageFreeLabel != null) {
			// Integer division by 60 drops the remainder. For example, 150 shows as 2.
			stageFreeLabel.text = LocalizationCustom.Get("267") + (DiamondShop.FreeStageTime / 60) + LocalizationCustom.Get("269");
		}
		if(strokeFreeLabel != null) {
			strokeFreeLabel.text = LocalizationCustom.Get("268") + (DiamondShop.FreeStrokeTime / 60) + LocalizationCustom.Get("269");
		}
		// Only done while the label is visible, so the shared list entry is changed only when this
		// dialog is on screen.
		if(stageFreeLabel != null && stageFreeLabel.gameObject.activeInHierarchy) {
			int stageFreeIndex = 21;
			// The slot may be null, in which case nothing is written. The list must still have at
			// least this many entries to index.
			if(BuyDiamondButton.itemList[stageFreeIndex] != null) {
				BuyDiamondButton.itemList[stageFreeIndex].itemPrice = DiamondShop.FreeStagePrice;
				BuyDiamondButton.itemList[stageFreeIndex].currency = DiamondShop.FreeStagePriceTypeDiamond ? BuyDiamondButton.CurrencyType.Diamond : BuyDiamondButton.CurrencyType.Coin;
				BuyDiamondButton.itemList[stageFreeIndex].addNum = DiamondShop.FreeStageTime;
			}
		}
		if(strokeFreeLabel != null && strokeFreeLabel.gameObject.activeInHierarchy) {
			int strokeFreeIndex = 22;
			if(BuyDiamondButton.itemList[strokeFreeIndex] != null) {
				BuyDiamondButton.itemList[strokeFreeIndex].itemPrice = DiamondShop.FreeStrokePrice;
				BuyDiamondButton.itemList[strokeFreeIndex].currency = DiamondShop.FreeStrokePriceTypeDiamond ? BuyDiamondButton.CurrencyType.Diamond : BuyDiamondButton.CurrencyType.Coin;
				BuyDiamondButton.itemList[strokeFreeIndex].addNum = DiamondShop.FreeStrokeTime;
			}
		}
	}

	/// <summary>
	/// Only clears the open flag. Labels and flags are left as they are for the next Open.
	/// </summary>
	public void Close()
	{
		window.openFlag = false;
	}

	/// <summary>
	/// Charges the price and runs the success callbacks. When funds are short, CheckCurrency(true,
	/// …) opens checkWindow and nothing is deducted.
	/// </summary>
	public void BuyStart()
	{
		// Keeps direct-mode dialogs on their own path even when BuyStart is wired up directly.
		if (directFlag == true)
		{
			BuyStartDirectDiamond();
			return;
		}

		Debug.Log("OnClickBuy");

		// The check and the deduction use the same currency and price, so the balance cannot go
		// below 0 on this path.
		if(CheckCurrency(true, this.currency, this.itemPrise)) {
			if(currency == BuyDiamondButton.CurrencyType.Diamond) {
				SaveData.instance.data.diamondPoint -= this.itemPrise;
			}
			else if(currency == BuyDiamondButton.CurrencyType.Coin) {
				SaveData.instance.data.coinNum -= this.itemPrise;

				// Only coin spending is reported to the daily missions, with the amount spent.
				DailyMissionManager.AddMissionProgress(DailyMissionManager.MissionType.UseCoin, this.itemPrise);
			}
			BuySuccessDirect();
		}
	}

	/// <summary>
	/// Finishes a purchase that has already been paid for. The order is fixed: success callbacks,
	/// then close callbacks, then the window closes and the purchase sound plays.
	/// </summary>
	public void BuySuccessDirect()
	{
		// Success callbacks run before the close callbacks, so they still see the window open.
		for(int i = 0; i < buySccessMethodList.Count; i++) {
			buySccessMethodList[i].Send();
		}
		for(int i = 0; i < buyCloseMethodList.Count; i++) {
			buyCloseMethodList[i].Send();
		}

		// Only done when a MessageWindow is assigned.
		if(window) window.openFlag = false;

		// 購入音
		MainManager.instance.PlaySound(MainManager.SoundType.BuyShop);
	}

	/// <summary>
	/// 必要金額が足りているかチェック
	/// </summary>
	/// <param name="shopOpen">不足していたら購入画面を開くか</param>
	/// <param name="itemType">アイテム種類</param>
	/// <returns>true=足りている</returns>
	public bool CheckCurrency(bool shopOpen, BuyDiamondButton.ItemType itemType)
	{
		// Looks up the item's currency and price from BuyDiamondButton, then applies the same
		// check as the overload below.
		return CheckCurrency(shopOpen, BuyDiamondButton.GetCurrencyType(itemType), BuyDiamondButton.GetPrice(itemType));
	}

	/// <summary>
	/// 必要金額が足りているかチェック
	/// </summary>
	/// <param name="shopOpen">不足していたら購入画面を開くか</param>
	/// <param name="currency">通貨種類</param>
	/// <param name="itemPrice">アイテム金額</param>
	/// <returns>true=足りている</returns>
	public bool CheckCurrency(bool shopOpen, BuyDiamondButton.CurrencyType currency, int itemPrice)
	{
		// Passes only for Diamond or Coin when the matching saved balance is at least the price. A
		// price equal to the balance passes. Any other currency type fails.
		if ((currency == BuyDiamondButton.CurrencyType.Diamond && SaveData.instance.data.diamondPoint >= itemPrice)
			|| (currency == BuyDiamondButton.CurrencyType.Coin && SaveData.instance.data.coinNum >= itemPrice))
		{
			return true;
		}
		// 不足してた時の処理
		else
		{
			// Opens the shortage dialog for the given currency only when shopOpen is true and
			// checkWindow is assigned. It returns false either way.
			if (shopOpen && checkWindow != null)
			{
				checkWindow.SetCurrencyType(currency);
				checkWindow.messageWindow.openFlag = true;
			}
		}

        return false;
	}


	/// <summary>
	/// Repeats the balance check inline and, if there are enough funds, pays and finishes through
	/// BuySuccessDirect. On a shortfall it opens no dialog of its own and instead replays the
	/// button's TouchMessage sends.
	/// </summary>
	public void BuyStartDirectDiamond()
	{
		Debug.Log("OnClickBuy");

		// Same test as CheckCurrency, but it never opens checkWindow.
		if ((currency == BuyDiamondButton.CurrencyType.Diamond && SaveData.instance.data.diamondPoint >= itemPrise)
			|| (currency == BuyDiamondButton.CurrencyType.Coin && SaveData.instance.data.coinNum >= itemPrise))
		{
			if(currency == BuyDiamondButton.CurrencyType.Diamond) {
				SaveData.instance.data.diamondPoint -= this.itemPrise;
			}
			else if(currency == BuyDiamondButton.CurrencyType.Coin) {
				SaveData.instance.data.coinNum -= this.itemPrise;

				DailyMissionManager.AddMissionProgress(DailyMissionManager.MissionType.UseCoin, this.itemPrise);
			}
			BuySuccessDirect();
			return;
		}
		else {
			bool shopOpen = false;
			// shopOpen is set to false just above, so this test passes only for Coin. A Diamond
			// shortfall returns without any action.
			if ((currency == BuyDiamondButton.CurrencyType.Coin && shopOpen == false) || shopOpen == true)
			{
				// Selects the button whose TouchMessage targets are replayed: plusButton for
				// diamonds, coinButton otherwise.
				GameObject gameObject = (currency == BuyDiamondButton.CurrencyType.Diamond)? plusButton : coinButton;
				if (gameObject != null)
				{
					TouchMessage touchMessage = gameObject.GetComponent<TouchMessage>();
					// Sends each configured method and string to its target object, skipping empty
					// targets. DontRequireReceiver means a missing method does not log an error.
					for (int i = 0; i < touchMessage.sendObjects.Count; ++i)
					{
						if (touchMessage.sendObjects[i].sendObject != null)
						{
							touchMessage.sendObjects[i].sendObject.SendMessage(touchMessage.sendObjects[i].methodName, touchMessage.sendObjects[i].stringParam, SendMessageOptions.DontRequireReceiver);
						}
					}
				}
			}
		}
	}

	///////////////////////////////////////////////////
	//ログメッセージを送るメソッド
	public static void SendUserItemsData(int itemCategory , int itemId = 0 , int stageNumber = 0 , int itemNum = 0 , int itemBefore = 0 , int itemAfter = 0 , int diamondValue = 0 , int diamondBefore = 0 , int diamondAfter = 0)
	{
		//ログメッセージを送る処理
		JsonOperation json=null;
		// Sends the parameters as alternating key and value strings to the InsertUserItems
		// endpoint. The coin_ keys carry stageNumber and the diamond arguments, and the user_state
		// keys carry the item counts. The request starts at once, and this method does not read
		// the response.
		json = JsonManager.Create(URL.InsertUserItems,new string[]{
			"device_id",Global.deviceId,
			"item_category",""+itemCategory,
			"item_id",""+itemId,
			"coin_type",""+stageNumber,
			"coin_usage",""+diamondValue,
			"coin_before",""+diamondBefore,
			"coin_after",""+diamondAfter,
			"user_state01",""+itemNum,
			"user_state02",""+itemBefore,
			"user_state03",""+itemAfter,
			"app_ver",""+3
		});
		// Starts the request and returns without waiting for it.
		json.Start ();
	}

	/// <summary>
	/// Maps each furniture tab to its button sprite name. A null sprite returns at once.
	/// </summary>
	public static void SetTabSprite(UISprite sprite, BuyDiamondWindow.Category category)
	{
		if(sprite == null) return;
		string filename = string.Empty;
		switch(category) {
			case BuyDiamondWindow.Category.Cat			: filename = "s_bt_dog";			break;
			case BuyDiamondWindow.Category.Kitchen		: filename = "s_bt_bed";			break;
			case BuyDiamondWindow.Category.Table		: filename = "s_bt_pool";			break;
			case BuyDiamondWindow.Category.Post			: filename = "s_bt_flooring";		break;
			case BuyDiamondWindow.Category.Food			: filename = "s_bt_food";			break;
			case BuyDiamondWindow.Category.Shop			: filename = "s_bt_garden";			break;
			case BuyDiamondWindow.Category.Order		: filename = "s_bt_fence";			break;
			case BuyDiamondWindow.Category.Hurdle		: filename = "s_bt_hurdle";			break;
			case BuyDiamondWindow.Category.Obstacle		: filename = "s_bt_toy";			break;
			case BuyDiamondWindow.Category.Decoration	: filename = "s_bt_decoration";		break;
			case BuyDiamondWindow.Category.Wheel		: filename = "s_bt_wheel";			break;
			case BuyDiamondWindow.Category.Slide		: filename = "s_bt_attraction";		break;
			case BuyDiamondWindow.Category.Swing		: filename = "s_bt_swing";			break;
		}
		// Categories not listed leave an empty sprite name on the sprite.
		sprite.spriteName = filename;
	}

	/// <summary>
	/// Puts the localized button text for a furniture tab on the label. Other categories clear the
	/// label.
	/// </summary>
	public static void SetTabLabel(UILabel label, BuyDiamondWindow.Category category)
	{
		if(label == null) return;
		string lText = string.Empty;
		switch(category) {
			case BuyDiamondWindow.Category.Cat			: lText = LocalizationCustom.Get("28", LocalizationCustom.LocalizeType.Button);		break;
			case BuyDiamondWindow.Category.Kitchen		: lText = LocalizationCustom.Get("65", LocalizationCustom.LocalizeType.Button);		break;
			case BuyDiamondWindow.Category.Table		: lText = LocalizationCustom.Get("66", LocalizationCustom.LocalizeType.Button);		break;
			case BuyDiamondWindow.Category.Post			: lText = LocalizationCustom.Get("68", LocalizationCustom.LocalizeType.Button);		break;
			case BuyDiamondWindow.Category.Food			: lText = LocalizationCustom.Get("64", LocalizationCustom.LocalizeType.Button);		break;
			case BuyDiamondWindow.Category.Shop			: lText = LocalizationCustom.Get("69", LocalizationCustom.LocalizeType.Button);		break;
			case BuyDiamondWindow.Category.Order		: lText = LocalizationCustom.Get("67", LocalizationCustom.LocalizeType.Button);		break;
			case BuyDiamondWindow.Category.Hurdle		: lText = LocalizationCustom.Get("86", LocalizationCustom.LocalizeType.Button);		break;
			case BuyDiamondWindow.Category.Obstacle		: lText = LocalizationCustom.Get("87", LocalizationCustom.LocalizeType.Button);		break;
			case BuyDiamondWindow.Category.Decoration	: lText = LocalizationCustom.Get("70", LocalizationCustom.LocalizeType.Button);		break;
			case BuyDiamondWindow.Category.Wheel		: lText = LocalizationCustom.Get("71", LocalizationCustom.LocalizeType.Button);		break;
			case BuyDiamondWindow.Category.Slide		: lText = LocalizationCustom.Get("88", LocalizationCustom.LocalizeType.Button);		break;
			case BuyDiamondWindow.Category.Swing		: lText = LocalizationCustom.Get("89", LocalizationCustom.LocalizeType.Button);		break;
		}
		label.text = lText;
	}

	/// <summary>
	/// Gives the first item type of each tab. Categories not listed return ItemType.Max.
	/// </summary>
	public static BuyDiamondButton.ItemType GetItemType(BuyDiamondWindow.Category category)
	{
		switch(category) {
			case BuyDiamondWindow.Category.Cat			: return BuyDiamondButton.ItemType.Cat1;
			case BuyDiamondWindow.Category.Kitchen		: return BuyDiamondButton.ItemType.Kitchen;
			case BuyDiamondWindow.Category.Table		: return BuyDiamondButton.ItemType.Table;
			case BuyDiamondWindow.Category.Obstacle		: return BuyDiamondButton.ItemType.Obstacle;
			// Post and Decoration both map to ItemType.Decoration.
			case BuyDiamondWindow.Category.Post			: return BuyDiamondButton.ItemType.Decoration;
			case BuyDiamondWindow.Category.Food			: return BuyDiamondButton.ItemType.Food1;
			case BuyDiamondWindow.Category.Shop			: return BuyDiamondButton.ItemType.BackGround1;
			case BuyDiamondWindow.Category.Order		: return BuyDiamondButton.ItemType.Fence1;
			case BuyDiamondWindow.Category.Hurdle		: return BuyDiamondButton.ItemType.Hurdle1;
			case BuyDiamondWindow.Category.Decoration	: return BuyDiamondButton.ItemType.Decoration;
			case BuyDiamondWindow.Category.Wheel		: return BuyDiamondButton.ItemType.Wheel1;
			case BuyDiamondWindow.Category.Slide		: return BuyDiamondButton.ItemType.Slide1;
			case BuyDiamondWindow.Category.Swing		: return BuyDiamondButton.ItemType.Swing1;
			case BuyDiamondWindow.Category.Recipe		: return BuyDiamondButton.ItemType.Recipe;
		}
		// ItemType.Max means the category has no tab item type.
		return BuyDiamondButton.ItemType.Max;
	}

	/// <summary>
	/// Gives the upper bound for item ids in a category. It is the owned-building count for the
	/// four building tabs, Infinite for the rest of the furniture tabs, and the recipe count for
	/// Recipe.
	/// </summary>
	public static int GetItemNum(BuyDiamondWindow.Category category)
	{
		// Returns -1 before SaveData exists, so the id range check in the private
		// GetItemSpriteName fails for every id.
		if (SaveData.instance == null)
		{
			return -1;
		}

		switch(category) {
			// Infinite makes the check itemId <= count pass for any positive id.
			case BuyDiamondWindow.Category.Cat			: return Infinite;
			case BuyDiamondWindow.Category.Kitchen		:return SaveData.instance.GetBuildingList(ORMAccessMst.BuildingCategory.kitchen).Count;
			case BuyDiamondWindow.Category.Table		:return SaveData.instance.GetBuildingList(ORMAccessMst.BuildingCategory.table).Count;
			case BuyDiamondWindow.Category.Post			: return Infinite;
			case BuyDiamondWindow.Category.Food			: return Infinite;
			case BuyDiamondWindow.Category.Shop			: return Infinite;
			case BuyDiamondWindow.Category.Order		: return Infinite;
			case BuyDiamondWindow.Category.Hurdle		: return Infinite;
			case BuyDiamondWindow.Category.Obstacle		:return SaveData.instance.GetBuildingList(ORMAccessMst.BuildingCategory.obstacle).Count;
			case BuyDiamondWindow.Category.Decoration	:return SaveData.instance.GetBuildingList(ORMAccessMst.BuildingCategory.decoration).Count;
			case BuyDiamondWindow.Category.Wheel		: return Infinite;
			case BuyDiamondWindow.Category.Slide		: return Infinite;
			case BuyDiamondWindow.Category.Swing		: return Infinite;
			// Returns -1 when the recipe master list has not been loaded.
			case BuyDiamondWindow.Category.Recipe		: return SaveData.instance.mstRecipeList != null ? SaveData.instance.mstRecipeList.Count : -1;
		}
		// Unlisted categories return 0, which rejects every positive id.
		return 0;
	}

	// 家具屋のタブのNEWを表示する条件を確認して値が異なっていたら値の初期化を行う
	public static void UpdateTabKeyValue(BuyDiamondWindow.Category category)
	{
		// Stores the current target value, so the tab stops showing NEW until a New constant rises
		// above it. For example, Kitchen is stored under "FurnitureShopTabKey42".
		int categoryValue = (int)category;
		PlayerPrefs.SetInt(FurnitureShopTabKey + categoryValue, GetTabNewValue(category));
	}

	// 現在の家具屋のタブのNEW表示確認用のキーの値を返す
	public static int GetTabKeyValue(BuyDiamondWindow.Category category)
	{
		// Reads the value UpdateTabKeyValue last stored. It returns 0 when none has been stored.
		int categoryValue = (int)category;
		return PlayerPrefs.GetInt(FurnitureShopTabKey + categoryValue, 0);
	}

	// 家具屋のタブのNEWを表示するかどうかを返す
	public static bool GetTabIsNew(BuyDiamondWindow.Category category)
	{
		// NEW shows only when the stored value is strictly less than the target. For example,
		// stored 0 and target 1 gives true, while stored 1 and target 1 gives false.
		if(GetTabKeyValue(category) < GetTabNewValue(category)) {
			return true;
		}
		else {
			return false;
		}
	}

	// 家具屋の指定されたタブのNEWを表示する条件値を返す
	public static int GetTabNewValue(BuyDiamondWindow.Category category)
	{
		// Each tab returns the constant from the line above its own. All of them are 0.
		switch(category) {
			case BuyDiamondWindow.Category.Cat : return NewBed;
			case BuyDiamondWindow.Category.Kitchen : return NewBed;
			case BuyDiamondWindow.Category.Table : return NewBowl;
			case BuyDiamondWindow.Category.Post : return NewPool;
			case BuyDiamondWindow.Category.Food : return NewGround;
			case BuyDiamondWindow.Category.Shop : return NewFood;
			case BuyDiamondWindow.Category.Order : return NewBackGround;
			case BuyDiamondWindow.Category.Hurdle : return NewFence;
			case BuyDiamondWindow.Category.Obstacle : return NewHurdle;
			case BuyDiamondWindow.Category.Decoration : return NewToy;
			case BuyDiamondWindow.Category.Wheel : return NewDecoration;
			case BuyDiamondWindow.Category.Slide : return NewWheel;
			case BuyDiamondWindow.Category.Swing : return NewSlide;
		}
		// Returns -1 for other categories. A stored 0 is never below -1, so those categories never
		// show NEW.
		return -1;
	}

	/// <summary>
	/// Returns a fixed short string for each furniture tab, and an empty string for other
	/// categories.
	/// </summary>
	public static string GetItemPost(BuyDiamondWindow.Category category)
	{
		switch(category) {
			case BuyDiamondWindow.Category.Cat			: return "c";
			case BuyDiamondWindow.Category.Kitchen		: return "h";
			case BuyDiamondWindow.Category.Table		: return "t";
			case BuyDiamondWindow.Category.Post			: return "f";
			case BuyDiamondWindow.Category.Food			: return "fd";
			case BuyDiamondWindow.Category.Shop			: return "w";
			case BuyDiamondWindow.Category.Order		: return "wd";
			case BuyDiamondWindow.Category.Hurdle		: return "m";
			case BuyDiamondWindow.Category.Obstacle		: return "d";
			case BuyDiamondWindow.Category.Decoration	: return "deco_state";
			case BuyDiamondWindow.Category.Wheel		: return "wh";
			case BuyDiamondWindow.Category.Slide		: return "s";
			case BuyDiamondWindow.Category.Swing		: return "sw";
		}
		return string.Empty;
	}

	/// <summary>
	/// Same localized keys as SetTabLabel, but the text is returned instead of set on a label.
	/// </summary>
	public static string GetItemName(BuyDiamondWindow.Category category)
	{
		switch(category) {
			case BuyDiamondWindow.Category.Cat			: return LocalizationCustom.Get("28", LocalizationCustom.LocalizeType.Button);
			case BuyDiamondWindow.Category.Kitchen		: return LocalizationCustom.Get("65", LocalizationCustom.LocalizeType.Button);
			case BuyDiamondWindow.Category.Table		: return LocalizationCustom.Get("66", LocalizationCustom.LocalizeType.Button);
			case BuyDiamondWindow.Category.Post			: return LocalizationCustom.Get("68", LocalizationCustom.LocalizeType.Button);
			case BuyDiamondWindow.Category.Food			: return LocalizationCustom.Get("64", LocalizationCustom.LocalizeType.Button);
			case BuyDiamondWindow.Category.Shop			: return LocalizationCustom.Get("69", LocalizationCustom.LocalizeType.Button);
			case BuyDiamondWindow.Category.Order		: return LocalizationCustom.Get("67", LocalizationCustom.LocalizeType.Button);
			case BuyDiamondWindow.Category.Hurdle		: return LocalizationCustom.Get("86", LocalizationCustom.LocalizeType.Button);
			case BuyDiamondWindow.Category.Obstacle		: return LocalizationCustom.Get("87", LocalizationCustom.LocalizeType.Button);
			case BuyDiamondWindow.Category.Decoration	: return LocalizationCustom.Get("70", LocalizationCustom.LocalizeType.Button);
			case BuyDiamondWindow.Category.Wheel		: return LocalizationCustom.Get("71", LocalizationCustom.LocalizeType.Button);
			case BuyDiamondWindow.Category.Slide		: return LocalizationCustom.Get("88", LocalizationCustom.LocalizeType.Button);
			case BuyDiamondWindow.Category.Swing		: return LocalizationCustom.Get("89", LocalizationCustom.LocalizeType.Button);
		}
		
		return string.Empty;
	}

	/// <summary>
	/// Builds a display name for a category, and for some categories for a specific item number.
	/// When nothing matches, or a master lookup finds nothing, it returns an empty string.
	/// </summary>
	public static string GetItemNameCity(BuyDiamondWindow.Category category, int itemNo)
	{
		switch(category) {
			case BuyDiamondWindow.Category.Hammer			: return LocalizationCustom.Get("90", LocalizationCustom.LocalizeType.Normal);
			case BuyDiamondWindow.Category.Shuffle			: return LocalizationCustom.Get("517", LocalizationCustom.LocalizeType.Normal);
			case BuyDiamondWindow.Category.Rainbow			: return LocalizationCustom.Get("438", LocalizationCustom.LocalizeType.Normal);
			case BuyDiamondWindow.Category.Bomb				: return LocalizationCustom.Get("440", LocalizationCustom.LocalizeType.Normal);
			case BuyDiamondWindow.Category.Cross			: return LocalizationCustom.Get("442", LocalizationCustom.LocalizeType.Normal);
			case BuyDiamondWindow.Category.CoinPack1:
			case BuyDiamondWindow.Category.CoinPack2:
			case BuyDiamondWindow.Category.CoinPack3:
			case BuyDiamondWindow.Category.CoinPack4:
			case BuyDiamondWindow.Category.CoinPack5:
			case BuyDiamondWindow.Category.CoinPack6: {
				// Turns the pack into a 0-based index. For example, CoinPack3 gives index 2 and
				// shows as the localized label plus "3".
				int index = (int)category - (int)(BuyDiamondWindow.Category.CoinPack1);
				string countStr = string.Empty;
				// The " (xN)" amount is added only when CoinShop has loaded an entry at that
				// index.
				if(CoinShop.coinInfoList != null && CoinShop.coinInfoList.Count > index) {
					countStr = " (x" + CoinShop.coinInfoList[index].num + ")";
				}
				return LocalizationCustom.Get("779", LocalizationCustom.LocalizeType.Normal) + (index + 1) + countStr;
			}
			case BuyDiamondWindow.Category.Coin				: return LocalizationCustom.Get("85", LocalizationCustom.LocalizeType.Normal);
			case BuyDiamondWindow.Category.ContinueTicket	: return LocalizationCustom.Get("485", LocalizationCustom.LocalizeType.Normal);
			case BuyDiamondWindow.Category.LifeUp			: return LocalizationCustom.Get("84", LocalizationCustom.LocalizeType.Normal);
			case BuyDiamondWindow.Category.Diamond			: return LocalizationCustom.Get("49", LocalizationCustom.LocalizeType.Normal);
			// Looks up the cat by itemNo. If none is found, control breaks out to the empty-string
			// return.
			case BuyDiamondWindow.Category.Cat				:
				Mst_Cat catData = SaveData.instance.SearchCat(itemNo);
				if (catData != null)
				{
					return LocalizationCustom.Get(catData.name, LocalizationCustom.LocalizeType.Normal);
				}
				break;
			case BuyDiamondWindow.Category.Kitchen			:
			case BuyDiamondWindow.Category.Table			:
			case BuyDiamondWindow.Category.Obstacle			:
			case BuyDiamondWindow.Category.Decoration		:
				Mst_Building mst_building = SaveData.instance.GetMstBuilding(category, itemNo);
				if (mst_building != null)
				{
					return LocalizationCustom.Get(mst_building.name, LocalizationCustom.LocalizeType.Normal);
				}
				break;
			// Food and Recipe both read the name from the food item master.
			case BuyDiamondWindow.Category.Food				: return SaveData.instance.GetMstItemName(ORMAccessMst.MstItemCategory.food, itemNo);
			case BuyDiamondWindow.Category.StageStar		: return LocalizationCustom.Get("802", LocalizationCustom.LocalizeType.Normal);
			case BuyDiamondWindow.Category.ColorHammer		: return LocalizationCustom.Get("840", LocalizationCustom.LocalizeType.Normal);
			case BuyDiamondWindow.Category.Recipe			: return SaveData.instance.GetMstItemName(ORMAccessMst.MstItemCategory.food, itemNo);
		}
		
		return string.Empty;
	}

	/// <summary>
	/// Adds the "shop_icon_" prefix. For example, Table with id 3 gives "shop_icon_pool_3", and Cat
	/// gives only the prefix.
	/// </summary>
	public static string GetShopItemSpriteName(BuyDiamondWindow.Category category, int itemId)
	{
		string spriteName = "shop_icon_";
		spriteName += GetItemSpriteName(category, itemId);
		
		return spriteName;
	}

	/// <summary>
	/// Builds the base sprite name from the category and item id.
	/// </summary>
	public static string GetItemSpriteName(BuyDiamondWindow.Category category, int itemId)
	{
		string spriteName = string.Empty;

		switch(category) {
			// Cat has no sprite here, so its shop icon name is only the prefix.
			case BuyDiamondWindow.Category.Cat			: spriteName = string.Empty;						break;
			case BuyDiamondWindow.Category.Kitchen		: spriteName = "bed_" + itemId;				break;
			case BuyDiamondWindow.Category.Table		: spriteName = "pool_" + itemId;			break;
			case BuyDiamondWindow.Category.Post			: spriteName = "flooring_" + itemId;		break;
			case BuyDiamondWindow.Category.Food			: spriteName = "food_" + itemId;			break;
			case BuyDiamondWindow.Category.Shop			: spriteName = "back_ground_" + itemId;		break;
			case BuyDiamondWindow.Category.Order		: spriteName = "fence_" + itemId;			break;
			case BuyDiamondWindow.Category.Hurdle		: spriteName = "hurdle_" + itemId;			break;
			case BuyDiamondWindow.Category.Obstacle		: spriteName = "toy_" + itemId;				break;
			case BuyDiamondWindow.Category.Decoration	: spriteName = "decorate_" + itemId;		break;
			case BuyDiamondWindow.Category.Wheel		: spriteName = "wheel_" + itemId + "_1";	break;
			case BuyDiamondWindow.Category.Slide		: spriteName = "attraction_" + itemId;		break;
			case BuyDiamondWindow.Category.Swing		: spriteName = "swing_" + itemId + "_1";	break;
		}
		return spriteName;
	}

	public static List<BuyDiamondButton.ItemType> GetEventItemList(ORMAccess.CategoryType category)
	{
		return null;
	}

	/// <summary>
	/// Chooses the icon sprite, and where needed the atlas, for an item and sets it on the sprite.
	/// The chosen name is also returned. Categories not listed set an empty sprite name.
	/// </summary>
	public static string SetSpriteName(UISprite sprite, BuyDiamondWindow.Category category, int itemId, bool hide = false)
	{
		string spriteName = string.Empty;
		// Set when a branch picks the atlas itself. When it stays false, the fallback below may
		// replace the atlas.
		bool isChangeAtlas = false;

		switch(category) {
			case BuyDiamondWindow.Category.ContinueTicket			: spriteName = "moves_up";						break;
			case BuyDiamondWindow.Category.LifeUp			: spriteName = "life";							break;
			case BuyDiamondWindow.Category.Hammer			: spriteName = "item_puzzle_1";					break;
			case BuyDiamondWindow.Category.Rainbow			: spriteName = "block_19_1";						break;
			case BuyDiamondWindow.Category.LifeLimitPlus	: spriteName = "add_life";						break;
			case BuyDiamondWindow.Category.Bomb				: spriteName = "block_1_2";						break;
			case BuyDiamondWindow.Category.Cross			: spriteName = "block_1_5";						break;
			case BuyDiamondWindow.Category.Diamond			: spriteName = "diamond";						break;
			case BuyDiamondWindow.Category.Coin				: spriteName = "coin";							break;
			case BuyDiamondWindow.Category.StageUnlock		: spriteName = "frame_6_1";						break;
			case BuyDiamondWindow.Category.DifficultStageUnlock		: spriteName = "frame_6_6";					break;
			case BuyDiamondWindow.Category.EventContinueTicket		: spriteName = "continue_event";				break;
			case BuyDiamondWindow.Category.Badge			: spriteName = "event_badge";					break;
			case BuyDiamondWindow.Category.MovePlus			: spriteName = "move_plus";						break;
			case BuyDiamondWindow.Category.Shuffle			: spriteName = "item_puzzle_2";					break;
			case BuyDiamondWindow.Category.Cat				:
				// A cat id must be from 1 to the cat master count. Outside that range the sprite
				// name stays empty, and the atlas is not touched.
				if (itemId <= SaveData.instance.mst_catList.Count && itemId > 0)
				{
					sprite.atlas = MainManager.instance.catAtlasList.backgroundAtlas;
					spriteName = CatManager.GetImageNameNGUI(itemId);
					if (hide)
					{
						sprite.color = Color.black;
					}
				}
				// Set even when the id is out of range, so the fallback atlas below is skipped for
				// cats.
				isChangeAtlas = true;
				break;
			case BuyDiamondWindow.Category.Post			:
			case BuyDiamondWindow.Category.Shop			:
			case BuyDiamondWindow.Category.Order		:
			case BuyDiamondWindow.Category.Hurdle		:
			case BuyDiamondWindow.Category.Wheel		:
			case BuyDiamondWindow.Category.Slide		:
			// These tabs use the shop atlas through the private helper. That helper also moves and
			// rescales the sprite when the id is within range.
			case BuyDiamondWindow.Category.Swing		:spriteName = GetItemSpriteName(sprite, itemId, category); isChangeAtlas = true; break;
			case BuyDiamondWindow.Category.Kitchen		:
			case BuyDiamondWindow.Category.Table		:
			case BuyDiamondWindow.Category.Obstacle		:
			case BuyDiamondWindow.Category.Decoration	:
				spriteName = "building_" + itemId;
				// The building atlas is chosen per item id, and the sprite name is "building_"
				// plus the id.
				sprite.atlas = MainManager.instance.catAtlasList.GetBuildingAtlas(itemId);
				isChangeAtlas = true;
				break;
			case BuyDiamondWindow.Category.Food				:
				spriteName = "type_food_" + itemId;
				sprite.atlas = MainManager.instance.catAtlasList.backgroundAtlas;
				isChangeAtlas = true;
				break;
			case BuyDiamondWindow.Category.CoinPack1:
			case BuyDiamondWindow.Category.CoinPack2:
			case BuyDiamondWindow.Category.CoinPack3:
			case BuyDiamondWindow.Category.CoinPack4:
			case BuyDiamondWindow.Category.CoinPack5:
			case BuyDiamondWindow.Category.CoinPack6:
				// For example, CoinPack4 gives "shop_icon_coin_4".
				int index = (int)category - (int)(BuyDiamondWindow.Category.CoinPack1);
				spriteName = "shop_icon_coin_" + (index + 1);
				isChangeAtlas = false;
				break;
			case BuyDiamondWindow.Category.CollectionGachaTicket:
				spriteName = "ticket_collection";
				break;
			case BuyDiamondWindow.Category.DressGachaTicket:
				spriteName = "ticket_dress";
				break;
			case BuyDiamondWindow.Category.Recipe:
				spriteName = "pict_3";
				isChangeAtlas = false;
				break;
			case BuyDiamondWindow.Category.CatCapacityMission	:
				spriteName = "pict_5";
				break;
			case BuyDiamondWindow.Category.Collection			:
				if (hide)
				{
					spriteName = "c_roulette_icon";
				}
				else
				{
					// Items are grouped four per set. For example, itemId 6 gives "c_2_2", and
					// itemId 4 gives "c_1_4".
					spriteName = "c_" + ((itemId - 1) / 4 + 1) + "_" + ((itemId - 1) % 4 + 1);
				}
				sprite.atlas = MainManager.instance.catAtlasList.collectionAtlas;
				isChangeAtlas = true;
				break;
			case BuyDiamondWindow.Category.StageStar			:
				spriteName = "result_star_1";
				break;
			case BuyDiamondWindow.Category.ColorHammer		: spriteName = "item_puzzle_3";					break;
		}

		// Branches that do not pick an atlas use the normal-sprite atlas when the current atlas is
		// missing or has a different name.
		if (isChangeAtlas == false)
		{
			// いい方法が見つからなかったので暫定処置
			// アトラス情報が内包されていないと回避する
			// CatAtlasの場合は,使用中のアトラスを使用できるので,
			// 参照に失敗している場合はそのアトラスを使用する
			if (MainManager.instance.catAtlasList != null
				&& MainManager.instance.catAtlasList.normalSprite != null
				&& (sprite.atlas == null || sprite.atlas.name != MainManager.instance.catAtlasList.normalSprite.atlas.name))
			{
				// Switches only when the atlas differs, so a sprite already on that atlas keeps
				// its atlas.
				sprite.atlas = MainManager.instance.catAtlasList.normalSprite.atlas;
			}
		}

		// An empty name is still assigned, so unknown categories clear any previous icon.
		sprite.spriteName = spriteName;
		return spriteName;
	}

	/// <summary>
	/// Returns the shop icon name only for ids from 1 to GetItemNum(category). Otherwise it returns
	/// an empty name and leaves the sprite unchanged.
	/// </summary>
	private static string GetItemSpriteName(UISprite sprite, int itemId, Category category)
	{
		string spriteName = string.Empty;

		// Building tabs are limited to the owned count, while Infinite tabs accept any positive
		// id.
		if (itemId <= GetItemNum(category) && itemId > 0)
		{
			sprite.atlas = MainManager.instance.catAtlasList.shopAtlas;
			// Moves the sprite 10 units back along z relative to where it is. Each call adds
			// another 10.
			sprite.transform.localPosition += Vector3.back * 10.0f;
			spriteName = GetShopItemSpriteName(category, itemId);

			Vector3 localScale = sprite.transform.localScale;
			// Sets height from width. For example, a width scale of 100 gives a height of 76.1.
			localScale.y = (localScale.x * 0.761f);
			sprite.transform.localScale = localScale;
		}

		return spriteName;
	}

	/// <summary>
	/// Puts a fixed localized text and block sprite on the given label and icon. Both must be
	/// non-null.
	/// </summary>
	public static void NotSupport(UISprite iconSprite, UILabel itemNameLabel)
	{
		itemNameLabel.text = LocalizationCustom.Get("364", LocalizationCustom.LocalizeType.Normal);
		iconSprite.spriteName = "block_24_1";
	}

	/// <summary>
	/// Adds itemNum of the item to SaveData, or unlocks stages or records the item in the database,
	/// and always saves at the end. It returns the new total for counter items, and 0 for
	/// categories that do not set one.
	/// </summary>
	public static int GetItem(BuyDiamondWindow.Category category, int itemId, int itemNum, int scale = 0, bool reloadScene = true)
	{
		// Stays 0 for stage unlocks, furniture, cats, Collection, the free timers,
		// CatCapacityMission and any category not listed.
		int resultNum = 0;

		switch(category)
		{
			case BuyDiamondWindow.Category.ContinueTicket :
				SaveData.instance.data.continuePoint += itemNum;
				resultNum = SaveData.instance.data.continuePoint;
				break;
			case BuyDiamondWindow.Category.EventContinueTicket :
				SaveData.instance.data.eventContinueTicket += itemNum;
				resultNum = SaveData.instance.data.eventContinueTicket;
				break;
			case BuyDiamondWindow.Category.LifeUp     :
				SaveData.instance.data.chancePoint += itemNum;
				resultNum = SaveData.instance.data.chancePoint;
				break;
			case BuyDiamondWindow.Category.Hammer     :
				SaveData.instance.data.hammerPoint += itemNum;
				resultNum = SaveData.instance.data.hammerPoint;
				break;
			case BuyDiamondWindow.Category.Rainbow    :
				SaveData.instance.data.rainbowPoint += itemNum;
				resultNum = SaveData.instance.data.rainbowPoint;
				break;
			// Raises both the life limit and current lives by itemNum, but returns only the new
			// limit.
			case BuyDiamondWindow.Category.LifeLimitPlus :
				SaveData.instance.data.addChance += itemNum;
				SaveData.instance.data.chancePoint += itemNum;
				resultNum = SaveData.instance.data.addChance;
				break;
			case BuyDiamondWindow.Category.Bomb       :
				SaveData.instance.data.bombPoint += itemNum;
				resultNum = SaveData.instance.data.bombPoint;
				break;
			case BuyDiamondWindow.Category.Cross      :
				SaveData.instance.data.crossPoint += itemNum;	
				resultNum = SaveData.instance.data.crossPoint;
				break;

			case BuyDiamondWindow.Category.MovePlus      :
				SaveData.instance.data.movePlus += itemNum;	
				resultNum = SaveData.instance.data.movePlus;
				break;
			case BuyDiamondWindow.Category.Shuffle      :
				SaveData.instance.data.shuffleNum += itemNum;	
				resultNum = SaveData.instance.data.shuffleNum;
				break;
			case BuyDiamondWindow.Category.Diamond   :
				SaveData.instance.data.diamondPoint += itemNum;
				resultNum = SaveData.instance.data.diamondPoint;
				break;
			case BuyDiamondWindow.Category.Coin   :
				SaveData.instance.data.coinNum += itemNum;
				resultNum = SaveData.instance.data.coinNum;
				break;

			case BuyDiamondWindow.Category.StageUnlock        :
				WorldManager.worldMode = WorldManager.Mode.Normal;
				// Unlocks the first itemNum normal stages. Each one has its value raised to at
				// least itemId, and the list is extended if it is shorter. For example, [3,1] with
				// itemNum 3 and itemId 2 becomes [3,2,2].
				for (int i = 0; i < itemNum; i++)
				{
					if (SaveData.instance.data.stageStars.Count < i + 1)
					{
						SaveData.instance.data.stageStars.Add(itemId);
					}
					else if (SaveData.instance.data.stageStars[i] < itemId)
					{
						SaveData.instance.data.stageStars[i] = itemId;
					}
					// Saves each stage as it is updated. The stage number is i + 1, so it is
					// 1-based.
					SaveData.instance.StageSave(0, i + 1, SaveData.instance.data.stageStars[i]);
				}
				// Recalculates the level after all the stage values have been raised.
				SaveData.instance.SetLevelFromStar(true);
				// Reloads the active scene so it shows the unlocked stages. Pass reloadScene false
				// to grant the item without reloading.
				if (reloadScene == true) SceneManager2.instance.Load(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
				break;

			case BuyDiamondWindow.Category.DifficultStageUnlock        :
				WorldManager.worldMode = WorldManager.Mode.Difficult;
				// Same raise-or-append rule as StageUnlock, applied to the difficult stage list
				// and saved under mode 1. No level recalculation follows.
				for (int i = 0; i < itemNum; i++)
				{
					if (SaveData.instance.stageStarsData.difficult.Count < i + 1)
					{
						SaveData.instance.stageStarsData.difficult.Add(itemId);
					}
					else if (SaveData.instance.stageStarsData.difficult[i] < itemId)
					{
						SaveData.instance.stageStarsData.difficult[i] = itemId;
					}
					SaveData.instance.StageSave(1, i + 1, SaveData.instance.stageStarsData.difficult[i]);
				}
				if (reloadScene == true) SceneManager2.instance.Load(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
				break;

			case BuyDiamondWindow.Category.Cat       :
			case BuyDiamondWindow.Category.Post      :
			case BuyDiamondWindow.Category.Food      :
			case BuyDiamondWindow.Category.Shop      :
			case BuyDiamondWindow.Category.Order     :
			case BuyDiamondWindow.Category.Hurdle    :
			case BuyDiamondWindow.Category.Wheel     :
			case BuyDiamondWindow.Category.Slide     :
			case BuyDiamondWindow.Category.Swing     :
				// Cat maps to 1, Post to 7 and Swing to 14. The enum order from Cat onward must
				// match ORMAccess.CategoryType.
				ORMAccess.CategoryType categoryType = (ORMAccess.CategoryType)((int)category - (int)(BuyDiamondWindow.Category.Cat) + 1);
				MainManager.instance.GetCatGift(categoryType, itemId, scale);
				// Reloads the user's cats after a cat gift so the saved cat list includes it.
				if (categoryType == ORMAccess.CategoryType.Cat)
				{
					SaveData.instance.LoadUserCat();
				}
				if (reloadScene == true) SceneManager2.instance.Load(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
				break;
			case BuyDiamondWindow.Category.Kitchen     :
			case BuyDiamondWindow.Category.Table       :
			case BuyDiamondWindow.Category.Obstacle    :
			case BuyDiamondWindow.Category.Decoration  :
				{
					// Uses the same offset as above, then inserts one database record with the
					// item's identity number and zeroed values.
					ORMAccess.CategoryType index = (ORMAccess.CategoryType)((int)category - (int)(BuyDiamondWindow.Category.Cat) + 1);
					ORMAccess.UseFlagType useFlagIndex = ORMAccess.UseFlagType.Get;
					int identityNo = MainManager.instance.GetIdentityNo(index, itemId);
					int number = 0;
					SaveData.instance.oRMAccess.InsertDataItem(index, itemId, number, number, identityNo, 0, 0, number, number, number, number, number, useFlagIndex);
				}
				break;
			case BuyDiamondWindow.Category.Collection      :
				List<int> collectionNumList = SaveData.instance.collectionNumList;
				// itemId is 1-based here, so it must be from 1 to the collection list count. Each
				// grant adds exactly one, whatever itemNum is.
				collectionNumList[itemId - 1] = collectionNumList[itemId - 1] + 1;
				break;

			case BuyDiamondWindow.Category.StageFree      :
				// Raises lives to at least 5 and sets the timer to itemNum, replacing any time
				// left instead of adding to it.
				if (SaveData.instance.data.chancePoint < 5)
				{
					SaveData.instance.data.chancePoint = 5;
				}
				SaveData.instance.data.stageFreeTimer = itemNum;
				break;

			case BuyDiamondWindow.Category.StrokeFree     :
				// Sets the timer to itemNum, replacing what was left. Lives are not changed.
				SaveData.instance.data.strokeFreeTimer = itemNum;
				break;

			case BuyDiamondWindow.Category.WheelGameReStartOne :
				SaveData.instance.data.wheelGameReStartOne += itemNum;
				resultNum = SaveData.instance.data.wheelGameReStartOne;
				break;
			case BuyDiamondWindow.Category.WheelGameSlow :
				SaveData.instance.data.wheelGameSlow += itemNum;
				resultNum = SaveData.instance.data.wheelGameSlow;
				break;
			case BuyDiamondWindow.Category.DressCapacity :
				SaveData.instance.data.dressCapacity += itemNum;
				resultNum = SaveData.instance.data.dressCapacity;
				break;

			case BuyDiamondWindow.Category.CollectionGachaTicket :
				SaveData.instance.data.collectionGachaTicket += itemNum;
				resultNum = SaveData.instance.data.collectionGachaTicket;
				break;
			case BuyDiamondWindow.Category.DressGachaTicket :
				SaveData.instance.data.dressGachaTicket += itemNum;
				resultNum = SaveData.instance.data.dressGachaTicket;
				break;

			case BuyDiamondWindow.Category.CoinPack1:
			case BuyDiamondWindow.Category.CoinPack2:
			case BuyDiamondWindow.Category.CoinPack3:
			case BuyDiamondWindow.Category.CoinPack4:
			case BuyDiamondWindow.Category.CoinPack5:
			case BuyDiamondWindow.Category.CoinPack6:
				// Coin packs ignore itemNum and add the pack amount from CoinShop. If the list is
				// missing or too short, nothing is added and 0 is returned.
				int index3 = (int)category - (int)(BuyDiamondWindow.Category.CoinPack1);
				if(CoinShop.coinInfoList != null && CoinShop.coinInfoList.Count > index3) {
					int num = SaveData.instance.data.coinNum + CoinShop.coinInfoList[index3].num;
					SaveData.instance.data.coinNum = num;
					resultNum = num;
				}
				break;

			// Adds itemNum to the counter but leaves the return value at 0.
			case BuyDiamondWindow.Category.CatCapacityMission :
				SaveData.instance.data.catCapacityMission += itemNum;
				break;

			case BuyDiamondWindow.Category.ColorHammer :
				SaveData.instance.data.colorhammerPoint += itemNum;
				resultNum = SaveData.instance.data.colorhammerPoint;
				break;

			case BuyDiamondWindow.Category.StageStar :
				SaveData.instance.data.starNum = SaveData.instance.data.starNum + itemNum;
				resultNum = SaveData.instance.data.starNum;
				break;
		}
		// Runs for every category, including those with no matching case, so each call ends with
		// one save.
		SaveData.instance.Save();
		return resultNum;
	}

	void OnEnable()
	{
	}
}
