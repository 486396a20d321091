/*
 * A MonoBehaviour that sells one shop item, chosen by itemType, which indexes a static price table
 * built once for all buttons. OpenBuyWindow copies that item's currency and price into a
 * BuyDiamondWindow and rebuilds the window's success callbacks, with this button's BuySccessItem
 * first and the button's own extra CallMethods after it. Items flagged direct skip the window:
 * BuyDirect checks funds, deducts them and runs the same callbacks itself. BuySccessItem assumes
 * payment is already taken, grants the goods through AddItem and then handles furniture being
 * placed, medicine, floor extension and a purchase log. AddItem writes to SaveData and saves once
 * at the end. The static getters read price, name, description and held count from the same table.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ダイヤモンド（またはコイン）でアイテムを買うボタン
/// itemTypeのアイテムをitemListの価格で買う。購入確認はBuyDiamondWindowで行う（家具などは確認済みなのですぐに買う）
/// </summary>
public class BuyDiamondButton : MonoBehaviour
{
	// 通貨
	public enum CurrencyType
	{
		/// <summary>
		/// BuyDirect deducts diamondPoint for Diamond, while any other value deducts coinNum and
		/// also advances the UseCoin daily mission.
		/// </summary>
		Diamond = 0,	// ダイヤモンド
		Coin = 1,		// コイン
	}

	// アイテムの種類（itemListの番号）
	public enum ItemType
	{
		/// <summary>
		/// Each value is also the index into itemList, so values must stay contiguous from 0, and
		/// every new value needs a matching entry in CreateItemList or its slot stays null.
		/// </summary>
		ContinueTicket = 0,			// コンティニューチケット
		LifeUp = 1,					// ライフ回復
		Hammer = 2,					// ハンマー
		Rainbow = 3,				// 虹（まとめ買い）
		RainbowOne = 4,				// 虹（1個）
		Bomb = 5,					// 爆弾（まとめ買い）
		BombOne = 6,				// 爆弾（1個）
		Cross = 7,					// クロス（まとめ買い）
		CrossOne = 8,				// クロス（1個）
		Slow = 9,					// こおり（まとめ買い）
		SlowOne = 10,				// こおり（1個）
		MovePlus = 11,				// 手数追加
		Shuffle = 12,				// シャッフル
		ColorHammer = 13,			// カラーハンマー
		LifeLimitPlus = 14,			// ライフ上限追加
		EventContinueTicket = 15,	// イベントコンティニューチケット
		BabyCapacity = 16,			// ベビーの枠
		DressCapacity = 17,			// 着せ替えの枠
		CollectionGachaTicket = 18,	// コレクションガチャチケット
		DressGachaTicket = 19,		// 着せ替えガチャチケット
		Medicine = 20,				// 薬
		StageFree = 21,				// ステージ遊び放題
		StrokeFree = 22,			// なでなで放題
		Cat1 = 23,					// ハムスター
		Kitchen = 24,				// キッチン
		Table = 25,					// テーブル
		Obstacle = 26,				// 窓壁
		Decoration = 27,			// 観葉植物
		Food1 = 28,					// フード
		BackGround1 = 29,			// 背景
		Fence1 = 30,				// フェンス
		Hurdle1 = 31,				// ハードル
		Wheel1 = 32,				// 回し車
		Slide1 = 33,				// すべり台
		Swing1 = 34,				// ブランコ
		Recipe = 35,				// レシピ
		Extension = 36,				// 床の拡張
		WheelGameReStartOne = 37,	// 回し車ゲーム　リスタート
		WheelGameSlow = 38,			// 回し車ゲーム　スロー
		CatCapacityMission = 39,	// ミッション専用の枠
		Collection = 40,			// コレクション
		Coin = 41,					// コイン
		StageStar = 42,				// ステージの星
		Shorter = 43,				// 時間短縮
		CatCapacity = 44,			// ハムスターの枠
		GuildCreate = 45,			// ギルド作成
		CouplingShortening = 46,	// 合体の時間短縮

		/// <summary>
		/// Max sizes itemList and is the default itemType; GetItem treats it as out of range and
		/// returns null.
		/// </summary>
		Max
	}

	/// <summary>
	/// 売り物
	/// </summary>
	public class Item
	{
		public BuyDiamondWindow.Category category;	// 購入後に増やすもの
		public int itemPrice;						// 価格
		public CurrencyType currency;				// 通貨
		/// <summary>
		/// For counted categories AddItem multiplies this by volume; for Cat, furniture, Food and
		/// Collection it is passed through as an item ID instead.
		/// </summary>
		public int addNum;							// 増やす数（家具などはアイテムID）
		public string itemSpriteName;				// アイコン
		public string titleId;						// 名前のローカライズID（空ならカテゴリ名）
		public string descriptionId;				// 説明のローカライズID（空なら名前）
		/// <summary>
		/// When true, OpenBuyWindow never opens the window and charges at once through BuyDirect.
		/// </summary>
		public bool direct;							// 確認済みですぐに買うか

		/// <summary>
		/// The text IDs default to empty, which makes GetTitleText and GetDescriptionText fall back
		/// to category-based names.
		/// </summary>
		public Item(BuyDiamondWindow.Category category, int itemPrice, CurrencyType currency, int addNum, string itemSpriteName, string titleId = "", string descriptionId = "", bool direct = false)
		{
			this.category = category;
			this.itemPrice = itemPrice;
			this.currency = currency;
			this.addNum = addNum;
			this.itemSpriteName = itemSpriteName;
			this.titleId = titleId;
			this.descriptionId = descriptionId;
			this.direct = direct;
		}
	}

	/// <summary>
	/// 売り物の一覧（ItemTypeの番号順）
	/// 家具、拡張、時間短縮などは価格と追加するIDを使う側が書き換えてから買う
	/// </summary>
	public static Item[] itemList = CreateItemList();

	/// <summary>
	/// Left at Max, GetItem returns null and OpenBuyWindow does nothing, so this must be set before
	/// use.
	/// </summary>
	public ItemType itemType = ItemType.Max;
	/// <summary>
	/// If left unassigned, Awake and OpenBuyWindow look up a BuyDiamondWindow in the scene.
	/// </summary>
	public BuyDiamondWindow buyDiamondWindow;

	/// <summary>
	/// 購入後に呼ぶメソッド（ウィンドウの購入後メソッドに追加する）
	/// </summary>
	public List<CallMethod> buySccessMethodList = new List<CallMethod>();

	/// <summary>
	/// Runs once through the static field initializer; Item is a class, so any caller that rewrites
	/// an entry's price or addNum changes it for every button that reads that entry afterwards.
	/// </summary>
	private static Item[] CreateItemList()
	{
		// Any ItemType that is not assigned below stays null here, and GetItem then returns null
		// for it.
		Item[] list = new Item[(int)ItemType.Max];
		CurrencyType d = CurrencyType.Diamond;
		CurrencyType c = CurrencyType.Coin;

		// The price is the second argument and the amount the fourth: a continue ticket costs 9
		// diamonds and adds 1.
		list[(int)ItemType.ContinueTicket]			= new Item(BuyDiamondWindow.Category.ContinueTicket, 9, d, 1, "moves_up", "485");
		list[(int)ItemType.LifeUp]					= new Item(BuyDiamondWindow.Category.LifeUp, 10, d, 5, "life", "84");
		list[(int)ItemType.Hammer]					= new Item(BuyDiamondWindow.Category.Hammer, 9, d, 1, "item_puzzle_1", "90");
		// Bundle and single entries share a category, so both add to rainbowPoint: 24 diamonds for
		// 3 here, 9 for 1 on the next line.
		list[(int)ItemType.Rainbow]					= new Item(BuyDiamondWindow.Category.Rainbow, 24, d, 3, "block_19_1", "438", "439");
		list[(int)ItemType.RainbowOne]				= new Item(BuyDiamondWindow.Category.Rainbow, 9, d, 1, "block_19_1", "438", "439");
		list[(int)ItemType.Bomb]					= new Item(BuyDiamondWindow.Category.Bomb, 24, d, 3, "block_1_2", "440", "441");
		list[(int)ItemType.BombOne]					= new Item(BuyDiamondWindow.Category.Bomb, 9, d, 1, "block_1_2", "440", "441");
		list[(int)ItemType.Cross]					= new Item(BuyDiamondWindow.Category.Cross, 24, d, 3, "block_1_5", "442", "443");
		list[(int)ItemType.CrossOne]				= new Item(BuyDiamondWindow.Category.Cross, 9, d, 1, "block_1_5", "442", "443");
		// No title or description IDs, so the displayed name comes from
		// BuyDiamondWindow.GetItemNameCity, or GetItemName if that returns empty.
		list[(int)ItemType.Slow]					= new Item(BuyDiamondWindow.Category.Slow, 24, d, 3, "item_slow");
		list[(int)ItemType.SlowOne]					= new Item(BuyDiamondWindow.Category.Slow, 9, d, 1, "item_slow");
		list[(int)ItemType.MovePlus]				= new Item(BuyDiamondWindow.Category.MovePlus, 9, d, 1, "move_plus", "444", "445");
		list[(int)ItemType.Shuffle]					= new Item(BuyDiamondWindow.Category.Shuffle, 9, d, 1, "item_puzzle_2", "517");
		list[(int)ItemType.ColorHammer]				= new Item(BuyDiamondWindow.Category.ColorHammer, 9, d, 1, "item_puzzle_3", "840");
		list[(int)ItemType.LifeLimitPlus]			= new Item(BuyDiamondWindow.Category.LifeLimitPlus, 50, d, 1, "add_life");
		list[(int)ItemType.EventContinueTicket]		= new Item(BuyDiamondWindow.Category.EventContinueTicket, 9, d, 1, "continue_event");
		list[(int)ItemType.BabyCapacity]			= new Item(BuyDiamondWindow.Category.BabyCatCapacity, 30, d, 5, "pict_5");
		list[(int)ItemType.DressCapacity]			= new Item(BuyDiamondWindow.Category.DressCapacity, 30, d, 1, "pict_5");
		list[(int)ItemType.CollectionGachaTicket]	= new Item(BuyDiamondWindow.Category.CollectionGachaTicket, 10, d, 1, "ticket_collection");
		list[(int)ItemType.DressGachaTicket]		= new Item(BuyDiamondWindow.Category.DressGachaTicket, 10, d, 1, "ticket_dress");
		list[(int)ItemType.Medicine]				= new Item(BuyDiamondWindow.Category.DiseaseMedicine, 5, d, 1, "medicine");
		// Price 0 and direct, so the real cost has to be written into this entry before buying;
		// otherwise BuyDirect charges nothing.
		list[(int)ItemType.StageFree]				= new Item(BuyDiamondWindow.Category.StageFree, 0, d, 0, "life", "", "", true);
		list[(int)ItemType.StrokeFree]				= new Item(BuyDiamondWindow.Category.StrokeFree, 0, d, 0, "life", "", "", true);
		list[(int)ItemType.Cat1]					= new Item(BuyDiamondWindow.Category.Cat, 0, d, 0, string.Empty, "", "", true);
		// Furniture entries are priced in coins, and their addNum is the item ID to grant once
		// filled in.
		list[(int)ItemType.Kitchen]					= new Item(BuyDiamondWindow.Category.Kitchen, 0, c, 0, string.Empty, "", "", true);
		list[(int)ItemType.Table]					= new Item(BuyDiamondWindow.Category.Table, 0, c, 0, string.Empty, "", "", true);
		list[(int)ItemType.Obstacle]				= new Item(BuyDiamondWindow.Category.Obstacle, 0, c, 0, string.Empty, "", "", true);
		list[(int)ItemType.Decoration]				= new Item(BuyDiamondWindow.Category.Decoration, 0, c, 0, string.Empty, "", "", true);
		list[(int)ItemType.Food1]					= new Item(BuyDiamondWindow.Category.Food, 0, c, 0, string.Empty, "", "", true);
		list[(int)ItemType.BackGround1]				= new Item(BuyDiamondWindow.Category.Shop, 0, c, 0, string.Empty, "", "", true);
		list[(int)ItemType.Fence1]					= new Item(BuyDiamondWindow.Category.Order, 0, c, 0, string.Empty, "", "", true);
		list[(int)ItemType.Hurdle1]					= new Item(BuyDiamondWindow.Category.Hurdle, 0, c, 0, string.Empty, "", "", true);
		list[(int)ItemType.Wheel1]					= new Item(BuyDiamondWindow.Category.Wheel, 0, c, 0, string.Empty, "", "", true);
		list[(int)ItemType.Slide1]					= new Item(BuyDiamondWindow.Category.Slide, 0, c, 0, string.Empty, "", "", true);
		list[(int)ItemType.Swing1]					= new Item(BuyDiamondWindow.Category.Swing, 0, c, 0, string.Empty, "", "", true);
		list[(int)ItemType.Recipe]					= new Item(BuyDiamondWindow.Category.Recipe, 0, c, 0, "pict_3", "", "", true);
		list[(int)ItemType.Extension]				= new Item(BuyDiamondWindow.Category.ExtensionFloor, 0, c, 0, string.Empty, "", "", true);
		list[(int)ItemType.WheelGameReStartOne]		= new Item(BuyDiamondWindow.Category.WheelGameReStartOne, 5, d, 1, "wheel_restart");
		list[(int)ItemType.WheelGameSlow]			= new Item(BuyDiamondWindow.Category.WheelGameSlow, 5, d, 1, "wheel_slow");
		list[(int)ItemType.CatCapacityMission]		= new Item(BuyDiamondWindow.Category.CatCapacityMission, 30, d, 1, "pict_5");
		list[(int)ItemType.Collection]				= new Item(BuyDiamondWindow.Category.Collection, 0, d, 0, "c_roulette_icon", "", "", true);
		// Goes through AddItem's default branch: 25 diamonds add 5000 coins.
		list[(int)ItemType.Coin]					= new Item(BuyDiamondWindow.Category.Coin, 25, d, 5000, "coin", "85");
		list[(int)ItemType.StageStar]				= new Item(BuyDiamondWindow.Category.StageStar, 10, d, 1, "result_star_1", "802");
		list[(int)ItemType.Shorter]					= new Item(BuyDiamondWindow.Category.Shorter, 0, d, 0, "diamond", "", "", true);
		list[(int)ItemType.CatCapacity]				= new Item(BuyDiamondWindow.Category.CatCapacity, 30, d, 1, "pict_5", "97", "98");
		list[(int)ItemType.GuildCreate]				= new Item(BuyDiamondWindow.Category.GuildCreate, 0, d, 0, "diamond", "", "", true);
		// Unlike the other zero-price entries this is not direct, so it opens the confirmation
		// window.
		list[(int)ItemType.CouplingShortening]		= new Item(BuyDiamondWindow.Category.CouplingShortening, 0, d, 1, "diamond");

		return list;
	}

	private void Awake()
	{
		if (buyDiamondWindow == null)
		{
			// Falls back to any BuyDiamondWindow in the scene when none was wired in the
			// inspector.
			buyDiamondWindow = FindObjectOfType<BuyDiamondWindow>();
		}
	}

	/// <summary>
	/// アイテム情報を取得（範囲外ならnull）
	/// </summary>
	public static Item GetItem(ItemType itemType)
	{
		int index = (int)itemType;
		// Rejects negative values and anything at or past the array length; with 47 entries, Max
		// (47) returns null.
		if (itemList == null || index < 0 || itemList.Length <= index)
		{
			return null;
		}
		return itemList[index];
	}

	/// <summary>
	/// 通貨を取得
	/// </summary>
	public static CurrencyType GetCurrencyType(ItemType itemType)
	{
		Item item = GetItem(itemType);
		// Unknown types report Diamond rather than failing.
		return item == null ? CurrencyType.Diamond : item.currency;
	}

	/// <summary>
	/// 価格を取得
	/// </summary>
	public static int GetPrice(ItemType itemType)
	{
		Item item = GetItem(itemType);
		// Unknown types cost 0.
		return item == null ? 0 : item.itemPrice;
	}

	/// <summary>
	/// ボタンに表示する（ボタンで払う）価格を取得
	/// ステージ開始時のアイテムはこの価格をダイヤモンドで払ってからBuySccessItemで増やす
	/// </summary>
	public static int GetPriceButton(ItemType itemType)
	{
		// A negative price in the table is shown and charged as 0.
		return Mathf.Max(0, GetPrice(itemType));
	}

	/// <summary>
	/// 名前を取得
	/// </summary>
	public static string GetTitleText(ItemType itemType)
	{
		Item item = GetItem(itemType);
		if (item == null)
		{
			return string.Empty;
		}
		// Names are resolved in order: the localized titleId if set, then the city item name for
		// category and addNum, then the generic category name.
		if (!string.IsNullOrEmpty(item.titleId))
		{
			return LocalizationCustom.Get(item.titleId, LocalizationCustom.LocalizeType.Normal);
		}

		string title = BuyDiamondWindow.GetItemNameCity(item.category, item.addNum);
		if (string.IsNullOrEmpty(title))
		{
			title = BuyDiamondWindow.GetItemName(item.category);
		}
		return title;
	}

	/// <summary>
	/// 説明を取得
	/// </summary>
	public static string GetDescriptionText(ItemType itemType)
	{
		Item item = GetItem(itemType);
		if (item == null)
		{
			return string.Empty;
		}
		if (!string.IsNullOrEmpty(item.descriptionId))
		{
			return LocalizationCustom.Get(item.descriptionId, LocalizationCustom.LocalizeType.Normal);
		}
		// With no descriptionId the name is reused, so the result is only empty when the title is
		// empty too.
		return GetTitleText(itemType);
	}

	/// <summary>
	/// 説明を改行なしで取得
	/// </summary>
	public static string GetDescriptionTextNonNewLine(ItemType itemType)
	{
		string text = GetDescriptionText(itemType);
		// Line breaks are removed, not replaced with spaces, so the text on either side is joined
		// directly.
		return text.Replace("\r", string.Empty).Replace("\n", string.Empty);
	}

	/// <summary>
	/// 所持数を取得（数えられないものは0）
	/// </summary>
	public static int GetItemPossession(ItemType itemType)
	{
		Item item = GetItem(itemType);
		// Also 0 before save data exists, so callers cannot tell "none owned" from "not loaded".
		if (item == null || SaveData.instance == null || SaveData.instance.data == null)
		{
			return 0;
		}

		var data = SaveData.instance.data;
		// Only the categories below are counted; furniture, Cat, Medicine, Recipe and the other
		// ID- or payment-only categories fall through to 0.
		switch (item.category)
		{
			case BuyDiamondWindow.Category.ContinueTicket			: return data.continuePoint;
			case BuyDiamondWindow.Category.LifeUp					: return data.chancePoint;
			case BuyDiamondWindow.Category.Hammer					: return data.hammerPoint;
			case BuyDiamondWindow.Category.Rainbow					: return data.rainbowPoint;
			case BuyDiamondWindow.Category.Bomb						: return data.bombPoint;
			case BuyDiamondWindow.Category.Cross					: return data.crossPoint;
			case BuyDiamondWindow.Category.Slow						: return data.slowPoint;
			case BuyDiamondWindow.Category.MovePlus					: return data.movePlus;
			case BuyDiamondWindow.Category.Shuffle					: return data.shuffleNum;
			case BuyDiamondWindow.Category.ColorHammer				: return data.colorhammerPoint;
			case BuyDiamondWindow.Category.LifeLimitPlus			: return data.addChance;
			case BuyDiamondWindow.Category.EventContinueTicket		: return data.eventContinueTicket;
			// Reports the current baby slot count, which AddItem caps at
			// SaveData.babyCatCapacityMax.
			case BuyDiamondWindow.Category.BabyCatCapacity			: return data.babyCatCapacityCurrent;
			case BuyDiamondWindow.Category.DressCapacity			: return data.dressCapacity;
			case BuyDiamondWindow.Category.CollectionGachaTicket	: return data.collectionGachaTicket;
			case BuyDiamondWindow.Category.DressGachaTicket			: return data.dressGachaTicket;
			case BuyDiamondWindow.Category.WheelGameReStartOne		: return data.wheelGameReStartOne;
			case BuyDiamondWindow.Category.WheelGameSlow			: return data.wheelGameSlow;
			case BuyDiamondWindow.Category.CatCapacityMission		: return data.catCapacityMission;
			case BuyDiamondWindow.Category.CatCapacity				: return data.catCapacityBuy;
			case BuyDiamondWindow.Category.Coin						: return data.coinNum;
			case BuyDiamondWindow.Category.StageStar				: return data.starNum;
		}
		return 0;
	}

	/// <summary>
	/// 購入ウィンドウを開く（確認済みのアイテムはすぐに買う）
	/// </summary>
	public void OpenBuyWindow()
	{
		Item item = GetItem(itemType);
		if (item == null)
		{
			return;
		}

		if (buyDiamondWindow == null)
		{
			buyDiamondWindow = FindObjectOfType<BuyDiamondWindow>();
			// With no window anywhere in the scene the purchase is abandoned without charging.
			if (buyDiamondWindow == null)
			{
				return;
			}
		}

		// 購入後の処理
		buyDiamondWindow.buySccessMethodList = new List<CallMethod>();
		// The success list is replaced on every open, so callbacks from a previously used button
		// do not carry over, and this button's BuySccessItem is placed before its extra methods.
		buyDiamondWindow.buySccessMethodList.Add(new CallMethod(gameObject, "BuySccessItem", string.Empty));
		if (buySccessMethodList != null)
		{
			buyDiamondWindow.buySccessMethodList.AddRange(buySccessMethodList);
		}
		// Close callbacks from an earlier purchase are cleared as well.
		buyDiamondWindow.buyCloseMethodList = new List<CallMethod>();

		buyDiamondWindow.itemType = itemType;
		buyDiamondWindow.currency = item.currency;
		buyDiamondWindow.itemPrise = item.itemPrice;
		// Price and currency are set before the direct branch because BuyDirect reads the success
		// list from the window, although it charges from the Item itself.
		buyDiamondWindow.directFlag = false;

		if (item.direct)
		{
			// Returns before any text, sprite or flags are set, and the window is never opened.
			BuyDirect(item);
			return;
		}

		buyDiamondWindow.titleText = GetTitleText(itemType);
		buyDiamondWindow.textText = GetDescriptionText(itemType);
		// With no sprite name the window keeps whatever sprite it showed last.
		if (buyDiamondWindow.itemSprite != null && !string.IsNullOrEmpty(item.itemSpriteName))
		{
			buyDiamondWindow.itemSprite.spriteName = item.itemSpriteName;
		}

		// ライフはステージ遊び放題も選べる
		buyDiamondWindow.stageFreeFlag = item.category == BuyDiamondWindow.Category.LifeUp;
		// The stroke-free option is always turned off here, even for LifeUp.
		buyDiamondWindow.strokeFreeFlag = false;
		// The sale display applies only to LifeUp, and only while DiamondShop.HeartSale is true.
		buyDiamondWindow.saleFlag = item.category == BuyDiamondWindow.Category.LifeUp && DiamondShop.HeartSale;

		buyDiamondWindow.Open();
	}

	/// <summary>
	/// 確認済みなのですぐに払って買う（足りなければ不足のウィンドウを開く）
	/// </summary>
	private void BuyDirect(Item item)
	{
		// When this returns false nothing is charged and no callbacks run.
		if (!buyDiamondWindow.CheckCurrency(true, item.currency, item.itemPrice))
		{
			return;
		}

		if (item.currency == CurrencyType.Diamond)
		{
			// Funds are taken before the goods are granted, which is why BuySccessItem treats
			// payment as already done.
			SaveData.instance.data.diamondPoint -= item.itemPrice;
		}
		else
		{
			SaveData.instance.data.coinNum -= item.itemPrice;

			// Only coin spending counts toward the UseCoin daily mission, using the full price as
			// progress.
			DailyMissionManager.AddMissionProgress(DailyMissionManager.MissionType.UseCoin, item.itemPrice);
		}

		// Runs the list built in OpenBuyWindow, so BuySccessItem grants the goods before the extra
		// methods run; null entries are skipped.
		List<CallMethod> methodList = buyDiamondWindow.buySccessMethodList;
		for (int i = 0; i < methodList.Count; i++)
		{
			if (methodList[i] != null)
			{
				methodList[i].Send();
			}
		}

		// 購入音
		MainManager.instance.PlaySound(MainManager.SoundType.BuyShop);
	}

	/// <summary>
	/// 購入成功（代金は払い済み）：アイテムを増やす
	/// </summary>
	public void BuySccessItem()
	{
		// Does nothing without save data, even if payment was already taken.
		Item item = GetItem(itemType);
		if (item == null || SaveData.instance == null)
		{
			return;
		}

		int before = GetItemPossession(itemType);
		// These are read after payment, so the pre-purchase balance is rebuilt below by adding the
		// price back; with 100 diamonds left after a 9-diamond buy, the log shows 109 before and
		// 100 after.
		int diamondAfter = SaveData.instance.data.diamondPoint;
		int coinAfter = SaveData.instance.data.coinNum;

		// Always one unit, with the heart effect and no scene reload.
		AddItem(item.category, item.addNum, false, true, 1);

		// 店で買って街に置いている家具は、箱ではなく置いたものとして保存する（家具の素は育つ時間を持った種として）
		StationaryMove placing = StationaryMove.NowStationaryMove;
		// Only applies when the object being placed came from the shop and its itemNo matches the
		// ID just bought.
		if (placing != null && placing.shopItem != null && placing.furnitureManager != null && placing.furnitureManager.itemNo == item.addNum)
		{
			FurnitureManager furniture = placing.furnitureManager;
			// A seed furniture is saved as a Seed and anything else as Cage1, so the placed object
			// is recorded instead of a boxed item.
			furniture.UpdateOrInsertDataItem(furniture.seedFlag ? ORMAccess.UseFlagType.Seed : ORMAccess.UseFlagType.Cage1);
			if (furniture.seedFlag)
			{
				// The seed's growth time in seconds is read from the decoration data for this
				// building ID and saved as both values of the rest time.
				int time = ShopItem.GetDecorationSeedFromBuildingId(item.addNum).timeSecond;
				SaveData.instance.oRMAccess.UpdateCityRestTime(furniture.itemType, furniture.itemNo, furniture.identityNo, time, time);
			}
		}

		// 薬はこのボタンのハムスターに使う
		if (item.category == BuyDiamondWindow.Category.DiseaseMedicine)
		{
			// The medicine is used on the CatManager found in this button's parents; without one
			// the purchase is paid but not used.
			CatManager catManager = GetComponentInParent<CatManager>();
			if (catManager != null)
			{
				catManager.UseMedicine();
			}
		}

		// 拡張した床を見せる
		if (item.category == BuyDiamondWindow.Category.ExtensionFloor && ExtensionManager.Instance != null)
		{
			// Only runs when an ExtensionManager instance exists; AddItem has already added the
			// floor to save data.
			ExtensionManager.Instance.FinishExtension();
		}

		// 購入ログ
		int currencyAfter = item.currency == CurrencyType.Diamond ? diamondAfter : coinAfter;
		// The item ID and amount are both sent as addNum, followed by held counts before and
		// after, the price, and the currency balance before and after.
		BuyDiamondWindow.SendUserItemsData((int)item.category, item.addNum, (int)item.currency, item.addNum,
			before, GetItemPossession(itemType), item.itemPrice, currencyAfter + item.itemPrice, currencyAfter);
	}

	/// <summary>
	/// アイテムを増やす
	/// </summary>
	/// <param name="category">種類</param>
	/// <param name="addNum">増やす数（ハムスター、家具、フード、コレクションはアイテムID）</param>
	/// <param name="reloadScene">ハムスターなどを増やしたらシーンを読み直すか</param>
	/// <param name="effect">ライフを増やしたらハートの演出をするか</param>
	/// <param name="volume">回数（アイテムIDのものは個数）</param>
	public void AddItem(BuyDiamondWindow.Category category, int addNum, bool reloadScene, bool effect, int volume)
	{
		// Without save data nothing is granted and nothing is saved.
		if (SaveData.instance == null || SaveData.instance.data == null)
		{
			return;
		}
		// Zero or negative volume is treated as a single purchase.
		if (volume <= 0)
		{
			volume = 1;
		}

		var data = SaveData.instance.data;
		switch (category)
		{
			// 数えるもの（GetItemにないもの）
			case BuyDiamondWindow.Category.Slow:
				data.slowPoint += addNum * volume;
				break;
			case BuyDiamondWindow.Category.BabyCatCapacity:
				// Capped at the maximum; for example, with 18 slots, adding 5 against a maximum of
				// 20 gives 20.
				data.babyCatCapacityCurrent = Mathf.Min(data.babyCatCapacityCurrent + addNum * volume, SaveData.babyCatCapacityMax);
				break;
			case BuyDiamondWindow.Category.CatCapacity:
				data.catCapacityBuy += addNum * volume;
				break;
			// couplingFree grows by volume and ignores addNum, and every coupling cat's rest time
			// is set to 0.
			case BuyDiamondWindow.Category.CouplingShortening:
				// 次からは有料
				data.couplingFree += volume;
				// 残り時間をなくす（次のフレームで合体が終わる）
				SaveData.instance.couplingCatList.ForEach(c => c.restTime = 0f);
				break;

			// 床の拡張（addNum : 床ID）
			case BuyDiamondWindow.Category.ExtensionFloor:
				// addNum is the floor ID, and volume is ignored here.
				SaveData.instance.AddExtensionFloor(addNum);
				break;

			// IDで増やすもの
			case BuyDiamondWindow.Category.Cat:
			case BuyDiamondWindow.Category.Kitchen:
			case BuyDiamondWindow.Category.Table:
			case BuyDiamondWindow.Category.Obstacle:
			case BuyDiamondWindow.Category.Decoration:
			case BuyDiamondWindow.Category.Post:
			case BuyDiamondWindow.Category.Food:
			case BuyDiamondWindow.Category.Shop:
			case BuyDiamondWindow.Category.Order:
			case BuyDiamondWindow.Category.Hurdle:
			case BuyDiamondWindow.Category.Wheel:
			case BuyDiamondWindow.Category.Slide:
			case BuyDiamondWindow.Category.Swing:
			case BuyDiamondWindow.Category.Collection:
				// Granted one at a time, volume times, each with count 1 and the ID in addNum;
				// only the last call may reload the scene.
				for (int i = 0; i < volume; i++)
				{
					// シーンの読み直しは最後の1回だけ
					BuyDiamondWindow.GetItem(category, addNum, 1, 0, reloadScene && i == volume - 1);
				}
				break;

			// 払うだけのもの（使う側で処理する）
			case BuyDiamondWindow.Category.DiseaseMedicine:
			case BuyDiamondWindow.Category.Recipe:
			case BuyDiamondWindow.Category.Shorter:
			case BuyDiamondWindow.Category.GuildCreate:
				// Nothing is granted for these categories; BuySccessItem applies medicine itself,
				// and the other effects are left to the caller after payment.
				break;

			// 数えるもの
			default:
				// Counted items pass addNum times volume as the amount with no ID; a coin purchase
				// adds 5000.
				BuyDiamondWindow.GetItem(category, 0, addNum * volume, 0, reloadScene);
				break;
		}

		// ライフを買ったらハートの演出
		if (effect && category == BuyDiamondWindow.Category.LifeUp)
		{
			// The heart animation flag is set only for LifeUp and only when effect is requested.
			Heart.BuyHeartAnimeFlag = true;
		}

		// Saves once after every branch, including the payment-only ones.
		SaveData.instance.Save();
	}
}
