/*
 * Builds the inventory grid for one of four tabs. Create maps the tab to a category and loads the
 * player's building records, or the Item tab's city counts. It reuses or clones BoxItem cells
 * through GetBoxItemCopy and hides the leftovers and the other grid. It then marks the active tab
 * sprite, resets the scroll view, refreshes the limit labels and opens the window if asked. The
 * SetTab overloads change baseType and selectTab and then call Create. Update refreshes the limit
 * labels every frame from CreateFurniture's static counters.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoxWindow : MonoBehaviour {
	//==================================================
	//　定数
	//==================================================
	private const float distanceX = 105f;
	private const float distanceY = 105f;
	private const float materialDistanceX = 105f;
	private const float materialDistanceY = 105f;

	/// <summary>
	/// Suffix marking the active tab's background sprite; it is stripped from every tab and
	/// re-added to one.
	/// </summary>
	private const string TabOnName = "_on";
	//==================================================
	//　構造体等
	//==================================================
	public enum Type {
		Kitchen = 0,
		Table,
		Decoration,
		Item,
		Max,
	}
	//==================================================
	//　フィールド
	//==================================================
	public int selectTab = -1;

	[SerializeField]
	private Type baseType = Type.Kitchen;

	[SerializeField]
	private MessageWindow messageWindow = null;
	[SerializeField]
	private BoxItem materialItem = null;
	[SerializeField]
	private BoxItem buildingItem = null;
	[SerializeField]
	private List<BoxItem> materialItemList = new List<BoxItem>();
	[SerializeField]
	private List<BoxItem> buildingItemList = new List<BoxItem>();

	[SerializeField]
	private List<UISprite> tabBackSpriteList = new List<UISprite>();
	private bool material = false;
	private Vector4 itemBoxViewBaseClipRegion;
	private Vector3 pos;
	/// <summary>
	/// Recomputed by each Create; BoxItem reads it to switch between Food and furniture counting
	/// rules.
	/// </summary>
	public BuyDiamondWindow.Category baseCategory = BuyDiamondWindow.Category.None;

	[SerializeField]
	private UIPanel itemBoxViewPanel = null;
	[SerializeField]
	private UIScrollView itemBoxScrollView = null;
	private bool initScrollView = false;
	private Vector2 panelClipOffsetDefault;
	private Vector3 panelPosDefault;

	public MessageWindow limitWindow = null;
	public MessageWindow limitValueWindow = null;
	[SerializeField]
	private UILabel kitchenLimitLabel = null;
	[SerializeField]
	private UILabel tableLimitLabel = null;

	//==================================================
	//　初期化
	//==================================================
	void Start () {
		Create ();
	}
	//==================================================
	//　更新
	//==================================================
	void Update() {
		UpdateLimit ();
	}
	//==================================================
	//　リストを作成する
	//==================================================
	public void Create() {
		Create (true);
	}
	public void Create(bool windowOpen, bool changeType = false) {
		//==================================================
		//　各種変数宣言
		//==================================================
		BoxItem copy = null;
		List<Tbl_User_Item> userItemListData = new List<Tbl_User_Item> ();
		List<int> itemCityList = new List<int>();
		int cityItemListCount = 0;
		int cityItemListCountCategory = 0;
		int userItemListCount = 0;

		//==================================================
		//　設置が機能を登録する
		//==================================================
		baseCategory = BuyDiamondWindow.Category.None;
		switch (baseType) {
		case Type.Kitchen:
			baseCategory = BuyDiamondWindow.Category.Kitchen;
			material = false;
			userItemListCount = 1;
			break;
		case Type.Table:
			baseCategory = BuyDiamondWindow.Category.Table;
			material = false;
			userItemListCount = 2;
			break;
		case Type.Decoration:
			baseCategory = BuyDiamondWindow.Category.Decoration;
			material = false;
			userItemListCount = 3;
			break;
		// Builds one list from the expand counts followed by the food counts.
		// cityItemListCountCategory is the index where food starts, and cityItemListCount is the
		// total number of cells to consider.
		case Type.Item:
			baseCategory = BuyDiamondWindow.Category.Food;
			userItemListCount = 5;
			itemCityList.AddRange (SaveData.instance.GetItemCityList (ORMAccessMst.MstItemCategory.expand));
			cityItemListCountCategory = itemCityList.Count;
			itemCityList.AddRange (SaveData.instance.GetItemCityList (ORMAccessMst.MstItemCategory.food));
			cityItemListCount = itemCityList.Count;	// 食べ物
			material = true;
			break;
		}

		//==================================================
		//　マテリアルか否かでアイテム一覧生成
		//==================================================
		BoxItem basicItem = (!material)? (buildingItem) : (materialItem);
		List<BoxItem> myBoxItemList = (!material)? (buildingItemList) : (materialItemList);
		List<BoxItem> otherBoxItemList = (material)? (buildingItemList) : (materialItemList);

		basicItem.gameObject.SetActive (true);
		//==================================================
		//　所持家具の取得
		//==================================================
		int idx = 0;

		// 建設機器の場合
		if (!material) {
			// ベースカテゴリからカテゴリを取得
			ORMAccess.CategoryType category = (ORMAccess.CategoryType)((int)baseCategory - 41 + 1);
			userItemListData.Clear();

			// ユーザーアイテム一覧
			userItemListData.AddRange(SaveData.instance.oRMAccess.GetDataItemList(category));
			// Removes records with use_flag -6 by walking backwards, so RemoveAt does not shift
			// entries not yet visited. The loop below then runs once per remaining record.
			for (int i = userItemListData.Count - 1; i >= 0; i--) {
				if (userItemListData[i].use_flag == -6) {
					userItemListData.RemoveAt(i);
				}
			}
			cityItemListCount = userItemListData.Count;
		}

		List<Tbl_User_Item> cageList = new List<Tbl_User_Item> ();
		// Records of this category with the Cage1 use flag; they matter only when selectTab is 0.
		cageList.AddRange (SaveData.instance.oRMAccess.GetDataItemList (ORMAccess.ConvertToCategoryType (baseCategory), ORMAccess.UseFlagType.Cage1));

		// Every cell is cleared first, so the duplicate check below matches only buildings
		// assigned during this pass. That way each building id gets one cell, whose Init then
		// counts all records with that id.
		for (int i = 0, imax = myBoxItemList.Count; i < imax; ++i) {
			if (myBoxItemList [i] == null) continue;
			myBoxItemList [i].Clear ();
		}
		bool skip = false;
		int activeItemCount = 0;
		int userItemCount = 0;
		for (int i = 0; i < cityItemListCount; ++i) {
			skip = false;
			userItemCount = 0;
			if (!material) {
				//既にリストにある家具であれば追加しない
				if (userItemListData.Count > i && userItemListData [i] != null) {
					for (int i2 = 0, imax2 = myBoxItemList.Count; i2 < imax2; ++i2) {
						if (myBoxItemList [i2] == null) continue;
						if (myBoxItemList [i2].mstBuilding != null && myBoxItemList [i2].mstBuilding.id == userItemListData [i].item_id) {
							skip = true;
							break;
						}
					}
				}
			}
			// Only the Item tab fills itemCityList, so building tabs skip this count. Entries
			// whose count stays 0 get no cell.
			if (itemCityList.Count > i) {
				userItemCount = itemCityList [i];

				for (int i2 = 0, imax2 = userItemListData.Count; i2 < imax2; ++i2) {
					if (userItemListData [i2] == null) continue;
					if (userItemListData [i2].item_id == i + 1 && userItemListData [i2].use_flag != -1 && userItemListData [i2].use_flag != -5) {
						userItemCount ++;
					}
				}
				if (userItemCount <= 0) {
					skip = true;
				}
			}
			if (skip) continue;

			//リストに足す
			copy = GetBoxItemCopy(myBoxItemList, activeItemCount, basicItem);
			if (!material) {
				if (userItemListData.Count > i && userItemListData [i] != null) {
					copy.mstBuilding = SaveData.instance.GetMstBuilding (userItemListData [i].item_id);
					if (copy.mstBuilding == null) {
						continue;
					}
					int category = copy.mstBuilding.category;
					bool catCage = false;
					if (selectTab == 0) {
						for (int i3 = 0, imax3 = cageList.Count; i3 < imax3; ++i3) {
							if (cageList[i3].item_id == copy.mstBuilding.id) {
								catCage = true;
								break;
							}
						}
					}
					if (category != selectTab && selectTab != -1 && catCage == false) {
						continue;
					}
				}
			}
			// Entries below cityItemListCountCategory are looked up as expand items and the rest
			// as food, using the 1-based position i + 1 as the item id.
			if (itemCityList.Count > i && userItemCount > 0) {
				ORMAccessMst.MstItemCategory itemCategory = ORMAccessMst.MstItemCategory.expand;
				if (baseType == Type.Item) {
					if (cityItemListCountCategory <= i) {
						itemCategory = ORMAccessMst.MstItemCategory.food;
					} else {
						itemCategory = ORMAccessMst.MstItemCategory.expand;
					}
				} else {
					itemCategory = ORMAccessMst.MstItemCategory.food;
				}
				if (selectTab > 0) {
					copy.mstItem = SaveData.instance.GetMstItem (itemCategory, i + 1);
				} else {
					copy.mstItem = SaveData.instance.GetMstItem (i + 1);
				}
			}
			copy.Init(userItemListData, userItemCount);
			copy.gameObject.SetActive (true);
			activeItemCount ++;
		}

		// 非アクティブ
		for (int i = 1, imax = myBoxItemList.Count - activeItemCount; i <= imax; ++i) {
			if (myBoxItemList == null || myBoxItemList.Count - i < 0 || myBoxItemList.Count <= myBoxItemList.Count - i || myBoxItemList[myBoxItemList.Count - i] == null) continue;

			myBoxItemList[myBoxItemList.Count - i].gameObject.SetActive(false);
		}

		//無効にしたリストを非表示に
		if (otherBoxItemList != null) {
			for (int i = 0, imax = otherBoxItemList.Count; i < imax; ++i) {
				if (otherBoxItemList [i] == null) continue;
				otherBoxItemList [i].gameObject.SetActive (false);
			}
		}

		//タブの状態を切り替える
		string spriteName = string.Empty;
		for (int i = 0, imax = tabBackSpriteList.Count; i < imax; ++i) {
			if (tabBackSpriteList [i] == null) continue;
			spriteName = tabBackSpriteList [i].spriteName;
			spriteName = spriteName.Replace (TabOnName, string.Empty);
			if ((int)baseType == i) {
				spriteName += TabOnName;
			}
			tabBackSpriteList[i].spriteName = spriteName;
		}

		//==================================================
		//　汎用家具を非アクティブ化
		//==================================================
		basicItem.gameObject.SetActive (false);

		//==================================================
		//　スクロールビュー初期化
		//==================================================
		InitScrollView ();

		//枚数制限更新
		UpdateLimit ();

		//ウィンドウを開く
		if (windowOpen) {
			// Callers that pass false, such as BoxItem.FinishWork, rebuild silently and decide
			// afterwards whether to reopen.
			OpenCode();
		}
	}
	//==================================================
	//　ロード
	//==================================================
	//List : リスト情報 itemCount : アクティブになるアイテムの数 / baseItem
	private BoxItem GetBoxItemCopy(List<BoxItem> list, int itemCount, BoxItem baseItem) {
		//リストに足りないアイテムがあったら増やす
		BoxItem copy = null;
		if (list.Count < itemCount + 1) {
			copy = Instantiate (baseItem) as BoxItem;
			copy.transform.parent = baseItem.transform.parent;
			copy.transform.localScale = baseItem.transform.localScale;
			copy.transform.localEulerAngles = baseItem.transform.localEulerAngles;
			copy.boxWindow = this;

			//コピー用Ｘ＆Ｙ取得
			pos = baseItem.transform.localPosition;
			if (material) {
				// Column is itemCount % 4 and row is itemCount / 4, offset from the template's
				// local position.
				pos.x += (itemCount % 4) * materialDistanceX;
				pos.y -= (itemCount / 4) * materialDistanceY;
			} else {
				pos.x += (itemCount % 4) * distanceX;
				pos.y -= (itemCount / 4) * distanceY;
			}
			copy.transform.localPosition = pos;
			copy.gameObject.SetActive (true);
			list.Add (copy);
		} else {
			copy = list [itemCount];
		}
		return copy;
	}
	//==================================================
	//　タブにより切り替え
	//==================================================
	public void SetTab(string indexString) {
		int index = 0;
		// A string that does not parse leaves index 0, which selects Kitchen; choosing the current
		// tab does nothing.
		int.TryParse (indexString, out index);
		Type type = (Type)index;
		if (type == baseType) {
			return;
		}
		SetTab (type);
	}
	//==================================================
	//　ショップ画面から直接表示する
	//==================================================
	public void SetTab(BuyDiamondWindow.Category category, int itemId) {
		switch (category) {
		case BuyDiamondWindow.Category.Decoration:
			SetTab(Type.Decoration, itemId);
			break;
		case BuyDiamondWindow.Category.Kitchen:
			SetTab(Type.Kitchen, itemId);
			break;
		case BuyDiamondWindow.Category.Table:
			SetTab(Type.Table, itemId);
			break;
		}
	}
	/// <summary>
	/// Rebuilds even when the type is unchanged, so a new filter value takes effect.
	/// </summary>
	public void SetTab(Type type, int tab) {
		baseType = type;
		selectTab = tab;
		Create (true);
	}
	public void SetTab(Type type) {
		if (baseType != type) {
			baseType = type;
			// Switching type drops any filter so the whole tab is shown.
			selectTab = -1;
			Create (true);
		}
	}
	//==================================================
	//　ウィンドウを開く
	//==================================================
	public void OpenCode() {
		if (messageWindow != null) {
			messageWindow.openFlag = true;
		}
		if (limitValueWindow != null) {
			limitValueWindow.openFlag = true;
		}
	}
	//==================================================
	//　ウィンドウを閉じる
	//==================================================
	public void Close() {
		//家具枚数制限ウィンドウを閉じる
		if (messageWindow != null) {
			messageWindow.openFlag = false;
		}

		//家具最大個数制限ウィンドウを閉じる
		if (limitValueWindow != null) {
			limitValueWindow.openFlag = false;
		}
	}
	//==================================================
	//　スクロールビュー初期化
	//==================================================
	private void InitScrollView() {
		//インスペクタからスクロールビューを扱うアサインがなされているか
		if (itemBoxViewPanel != null){
			// The first call records the panel's starting clip offset and position. Later calls
			// restore them and stop any spring motion, so each rebuilt list starts from that
			// position.
			if (!initScrollView) {
				panelClipOffsetDefault = itemBoxViewPanel.clipOffset;
				panelPosDefault = itemBoxViewPanel.transform.localPosition;
			} else {
				itemBoxViewPanel.clipOffset = panelClipOffsetDefault;
				itemBoxViewPanel.transform.localPosition = panelPosDefault;
				if (itemBoxScrollView != null){
					itemBoxScrollView.DisableSpring();
				}
			}
		}
		// Set even without an assigned panel, so the defaults are never recorded after the first
		// call.
		initScrollView = true;
	}
	//==================================================
	//　家具の設置数をラベルに反映
	//==================================================
	//UIラベル : 載せる
	private void UpdateLimit() {
		CreateFurniture.SetLimitLabel (kitchenLimitLabel, tableLimitLabel);
	}
}
