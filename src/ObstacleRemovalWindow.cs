/*
 * Runs a Unity dialog for removing an obstacle tied to a FurnitureManager, paid either with a city
 * item or with diamonds. Start stores the scene's window in a static Instance so OpenStatic can
 * reach it. Open remembers the manager, which both blocks reopening and supplies the data
 * ClickItem and ClickCheese read. Each paying path deletes the obstacle, then calls Close, which
 * forgets the manager and hides every sub-window.
 */
using UnityEngine;

public class ObstacleRemovalWindow : MonoBehaviour {
	[SerializeField]
	MessageWindow			messageWindow = null;

	// 必要な素材グラフィック
	[SerializeField]
	UISprite				needItemIcon = null;

	// 必要な素材数
	[SerializeField]
	UILabel					needNumLabel = null;

	// 必要なｺｲﾝ数
	[SerializeField]
	UILabel[]				needCheseLabels = null;

	// ボタンの拡張色
	[SerializeField]
	UISprite				expandButton = null;

	// 家具データ
	FurnitureManager		furnitureManager = null;

	// 交換系--------------------------------
	[SerializeField]
	MessageWindow			checkWindow = null;			// 確認ウインドウ
	[SerializeField]
	DiamondShop				diamondShopWindow = null;	// ﾀﾞｲﾔモンドウインドウ

	[SerializeField]
	UISprite				checkItemIcon = null;		// 必要量不足時の不足アイテムグラフィック
	// ---------------------------------------

	// コイン版
	[SerializeField]
	MessageWindow			diamondUseWindow = null;

	// ダイヤモンド足りないメッセージ
	[SerializeField]
	MessageWindow			diamondNotEnoughWindow = null;

	// 静的インスタンス化
	private static ObstacleRemovalWindow	Instance = null;

	// 拡張に使うアイテム
	public static readonly int[]			NeedExpandItem = new int[] {
		0,
		0,
		1,
		2
	};

	// 拡張に使うコイン単価
	int[]									expandCheese	= new int[] {
		20,
		25
	};

	/// <summary>
	/// OpenStatic does nothing until Start has set Instance.
	/// </summary>
	void Start() {
		Instance	= this;
	}

	/*
	 * 開く
	 */
	public static void OpenStatic(FurnitureManager furnitureManager) {
		if (Instance != null) {
			Instance.Open(furnitureManager);
		}
	}

	/*
	 * 開く
	 */
	public void Open(FurnitureManager furnitureManager) {
		// A stored manager means the window is already open, so later opens are ignored until
		// Close clears it.
		if(this.furnitureManager != null)	return;

		if(furnitureManager == null || furnitureManager.mstBuilding == null)	return;

		// 音再生
		MainManager.instance.PlaySound(MainManager.SoundType.TouchSound);

		// Mstデータへの参照
		Mst_Building	mstBuilding = furnitureManager.mstBuilding;

		// money_type indexes NeedExpandItem, so out-of-range types are dropped before the lookup.
		if(mstBuilding.money_type < 0 || mstBuilding.money_type >= NeedExpandItem.Length) {
			return;
		}

		// 必要なアイテムを所有しているかチェック
		int	needItemId	= NeedExpandItem[mstBuilding.money_type];
		// A zero entry means the type has no removal item; returning before the manager is stored
		// leaves the window closed and reopenable.
		if(needItemId == 0)	{
			return;
		}
		this.furnitureManager	= furnitureManager;

		int	itemNum	= SaveData.instance.GetItemCityNumFromItemId(needItemId);
		// The tint only signals affordability; ClickItem checks the count again.
		expandButton.color	= (itemNum >= mstBuilding.money) ? Color.white : Color.gray;

		// そろったのでウインドウを開こう
		needItemIcon.spriteName	= "item_" + needItemId.ToString();

		// チーズの数を生出し
		needNumLabel.text	= mstBuilding.money.ToString() + "/" + itemNum.ToString();
		for(int i=0, num = needCheseLabels.Length; i<num; i++) {
			// The price per unit is picked by item id minus one, so with item 2 and money 3 every
			// label shows 25 × 3 = 75.
			needCheseLabels[i].text	= (expandCheese[needItemId-1] * mstBuilding.money).ToString();
		}

		// ウインドウを開く
		messageWindow.openFlag	= true;
	}

	/*
	 * 普通のアイテムクリック
	 */
	public void ClickItem() {
		// 家具データがないと処理出来ない
		if(furnitureManager == null || furnitureManager.mstBuilding == null) {
			return;
		}

		// Mstデータへの参照
		Mst_Building	mstBuilding = furnitureManager.mstBuilding;

		// 必要なアイテムを所有しているかチェック
		int	needItemId	= NeedExpandItem[mstBuilding.money_type];
		int	nowItemNum	= SaveData.instance.GetItemCityNumFromItemId(needItemId);
		// When the player is short, no items are taken; the check window opens and this window
		// stays open.
		if(nowItemNum < mstBuilding.money) {
			OpenCheck(needItemId);
		} else {
			// The negative count deducts the cost.
			SaveData.instance.AddItemCityFromItemId(needItemId, -mstBuilding.money, true);

			// 拡張するとつなげてくれる
			furnitureManager.DeleteObstacle();

			// 終わったら閉じる
			Close();
		}
	}

	/*
	 * ﾁｰｽﾞクリック
	 */
	public void ClickCheese() {
		// 家具データがないと処理出来ない
		if(furnitureManager == null || furnitureManager.mstBuilding == null) {
			return;
		}

		// Mstデータへの参照
		Mst_Building	mstBuilding = furnitureManager.mstBuilding;

		int				needItemId	= NeedExpandItem[mstBuilding.money_type];
		// Same price as the labels in Open, e.g. item 1 with money 3 needs 60 diamonds.
		if(SaveData.instance.data.diamondPoint < mstBuilding.money * expandCheese[needItemId-1]) {
			diamondNotEnoughWindow.openFlag	= true;
			return;
		}
		SaveData.instance.data.diamondPoint	-= mstBuilding.money * expandCheese[needItemId-1];
		// The pre-payment balance is rebuilt by adding the cost back, so this must run after the
		// deduction above.
		BuyDiamondWindow.SendUserItemsData(98, 0, 0, 0, 0, 0, mstBuilding.money * expandCheese[needItemId-1], SaveData.instance.data.diamondPoint + mstBuilding.money * expandCheese[needItemId-1], SaveData.instance.data.diamondPoint);

		// 拡張するとつなげてくれる
		furnitureManager.DeleteObstacle();

		// 終わったら閉じる
		Close();
	}

	/*
	 * 閉じる
	 */
	public void Close() {
		// With the manager cleared, the click handlers return early and Open works again.
		furnitureManager		= null;
		messageWindow.openFlag	= false;
		checkWindow.openFlag	= false;
		diamondUseWindow.openFlag	= false;
		diamondNotEnoughWindow.openFlag	= false;
	}

	/*
	 * 確認ｳｨﾝﾄﾞｳを開く
	 */
	void OpenCheck(int itemId) {
		checkItemIcon.spriteName	= (itemId <= 0) ? "diamond" : "item_" + itemId.ToString();
		checkWindow.openFlag		= true;
	}

	/*
	 * ダイヤモンドウインドウを開く
	 */
	public void OpenDiamond() {
		// Closing after the shop opens means removal restarts from Open.
		diamondShopWindow.OpenOrConnect();

		Close();
	}

	/*
	 * ダイヤモンド確認ウインドウを開く
	 */
	public void OpenDiamondUse() {
		// Only shows the confirmation; diamonds are spent in ClickCheese.
		diamondUseWindow.openFlag	= true;
	}
}
