/*
 * Drives one cell of the box window's grid. BoxWindow fills in mstBuilding or mstItem and then
 * calls Init, which picks the icon, atlas and label and counts the user records that match. Click
 * hands the first usable matching record to CreateFurniture.Create and passes this cell along as
 * the box item. SetCancel, SetSuccess and FinishWork are the public follow-ups after placement.
 * FinishWork rebuilds the list and can chain another Click, so the same furniture can be placed
 * repeatedly.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoxItem : MonoBehaviour {
	//==================================================
	//　初期化
	//==================================================
	[HideInInspector]
	public BoxWindow boxWindow = null;

	[SerializeField]
	private CreateFurniture createFurniture = null;
	[SerializeField]
	private ExtensionManager extensionManager = null;

	[SerializeField]
	private UILabel name = null;
	[SerializeField]
	private UISprite icon = null;
	[SerializeField]
	private UISprite removeIcon = null;
	[SerializeField]
	private UILabel num = null;
	/// <summary>
	/// Shown count and upper count for the label; in the Food category itemMaxNum stays 0, so only
	/// the count is shown.
	/// </summary>
	private int itemNum = 0;
	private int itemMaxNum = 0;
	/// <summary>
	/// Set only for building cells. FinishWork reads it to decide whether to offer another
	/// placement of the same furniture.
	/// </summary>
	private bool continueFlag = false;
	/// <summary>
	/// Records gathered by Init whose use_flag makes them placeable; Click takes the first one that
	/// qualifies.
	/// </summary>
	public List<Tbl_User_Item> userItemList = new List<Tbl_User_Item> ();
	public Mst_Building mstBuilding = null;
	public Mst_Item mstItem = null;

	private bool isFenceNone = false;
	private bool isRemoveAll = false;

	/// <summary>
	/// BoxWindow calls this on every cell before a rebuild, so no cell keeps a building or item
	/// from an earlier tab.
	/// </summary>
	public void Clear() {
		mstBuilding = null;
		mstItem = null;
		userItemList.Clear ();
	}
	public void Init(List<Tbl_User_Item> userItemListData, int materialNum) {
		//リストにアイテム情報を追加
		int itemId = (mstBuilding == null) ? ((mstItem == null) ? (0) : (mstItem.id)) : (mstBuilding.id);
		string spriteName = string.Empty;
		string buildName = string.Empty;

		itemNum = materialNum;
		// Example: a non-Food cell with materialNum 0, two records with use_flag -1 and one with 0
		// ends with itemNum 2 and itemMaxNum 3, shown as "2/3". A Food cell with materialNum 3,
		// one record with -5 and one with 0 ends with itemNum 2 and shows "2".
		itemMaxNum = (boxWindow.baseCategory == BuyDiamondWindow.Category.Food) ? (0) : (materialNum);
		continueFlag = false;
		isFenceNone = false;
		isRemoveAll = false;

		if (removeIcon != null) {
			removeIcon.gameObject.SetActive (false);
		}
		icon.gameObject.SetActive (true);

		if (mstBuilding != null) {
			//家具
			spriteName = FurnitureManager.GetBuildingSpriteName (mstBuilding, false);
			buildName = LocalizationCustom.Get (mstBuilding.name, LocalizationCustom.LocalizeType.Normal);
			continueFlag = true;
			icon.atlas = MainManager.instance.catAtlasList.GetBuildingAtlas (mstBuilding.id);
		} else if (mstItem != null) {
			//宿屋拡張アイテムや食べ物
			spriteName = "item_" + mstItem.id;
			buildName = LocalizationCustom.Get (mstItem.name, LocalizationCustom.LocalizeType.Normal);
			icon.atlas = MainManager.instance.catAtlasList.itemAtlas;
		} else {
			//フェンスor家具の撤去
			icon.atlas = MainManager.instance.catAtlasList.normalSprite.atlas;
			// BoxWindow passes 0 here when it has no city-item count, which selects the fence
			// cell; any other count selects remove-all.
			if (materialNum == 0) {
				spriteName = "remove_fence";
				buildName = LocalizationCustom.Get ("816", LocalizationCustom.LocalizeType.Normal);
				isFenceNone = true;
			} else {
				spriteName = "remove_furniture";
				buildName = "全撤去";
				isRemoveAll = true;
			}
			// Languages other than Japanese use the sprite with the "_en" suffix.
			if (LocalizationCustom.GetLanguage (LocalizationCustom.LocalizeType.Normal) != "Japanese") {
				spriteName += "_en";
			}
			if (removeIcon != null) {
				removeIcon.spriteName = spriteName;
				removeIcon.gameObject.SetActive (true);
			}
			icon.gameObject.SetActive (false);
		}

		if (userItemListData != null) {
			for (int i = 0, imax = userItemListData.Count; i < imax; ++i) {
				if (userItemListData [i] == null) continue;
				if (userItemListData [i].item_id == itemId) {
					if (userItemListData [i].use_flag == -1 || (boxWindow.baseCategory == BuyDiamondWindow.Category.Food && userItemListData [i].use_flag == -5)) {
						userItemList.Add (userItemListData [i]);
						if (boxWindow.baseCategory != BuyDiamondWindow.Category.Food) {
							itemNum++;
							itemMaxNum++;
						}
					} else if (userItemListData [i].use_flag == -6 || userItemListData [i].use_flag == 0) {
						if (boxWindow.baseCategory != BuyDiamondWindow.Category.Food) {
							itemMaxNum ++;
						} else {
							itemNum --;
						}
					}
				}
			}
			num.gameObject.SetActive (true);
			// With a non-positive maximum only the plain count is shown; otherwise it reads as
			// "count/max".
			if (num != null) {
				num.text = (itemMaxNum <= 0) ? (itemNum.ToString ()) : (itemNum + "/" + itemMaxNum);
			}
		} else if (num != null) {
			//個数を表示しないように
			num.gameObject.SetActive (false);
		}
		if (icon != null) {
			icon.spriteName = spriteName;
		}
		if (name != null) {
			name.text = buildName;
		}
	}

	//==================================================
	//　ショップで購入した家具設置ボタン
	//==================================================
	public void Click() {
		Click (false, Vector3.zero);
	}
	public bool Click(bool putContinue, Vector3 prevPos) {
		// Fence and remove-all cells pass this gate even with no stock. They have no mstBuilding,
		// so the category stays obstacle, the loop below is skipped, and the call ends in false.
		if (itemNum <= 0 && isFenceNone == false && isRemoveAll == false) {
			return false;
		}
		if (createFurniture != null && boxWindow.baseCategory != BuyDiamondWindow.Category.None) {
			ORMAccessMst.BuildingCategory buildingCategory = ORMAccessMst.BuildingCategory.obstacle;
			if (mstBuilding != null) {
				buildingCategory = SaveData.instance.oRMAccessMst.ConvertBuildingCategory(mstBuilding.category);

			}
			// Obstacles, and any cell without a building, never reach CreateFurniture.Create from
			// here.
			if (buildingCategory != ORMAccessMst.BuildingCategory.obstacle) {
				for (int i = 0, imax = userItemList.Count; i < imax; ++i) {
					if (userItemList [i] == null) continue;
					if (userItemList [i].use_flag == -1 || (boxWindow.baseCategory == BuyDiamondWindow.Category.Food && userItemList [i].use_flag == -5)) {
						//家具・個数のリミット制限メッセージ処理
						if (boxWindow.limitWindow != null && CreateFurniture.CheckLimit (buildingCategory, mstBuilding.category)) {
							boxWindow.limitWindow.openFlag = true;
							return false;
						}

						//家具作成
						createFurniture.Create (buildingCategory, userItemList [i].item_id, userItemList [i].state03, null, this, putContinue, prevPos);

						//ウィンドウを閉じる
						boxWindow.Close ();
						return true;
					}
				}
			}
		}
		return false;
	}
	public void SetCancel() {
		if (boxWindow != null) {
			boxWindow.Create ();
		}
	}

	//==================================================
	//　作成成功
	//==================================================
	public void SetSuccess() {
		if (boxWindow.baseCategory == BuyDiamondWindow.Category.Food && mstItem != null) {
			SaveData.instance.AddItemCity (
				ORMAccessMst.MstItemCategory.food,
				mstItem.id,
				-1,
				true);
		}
		if (createFurniture != null) {
			createFurniture.currentFurniture.SetUseItem(true, null, null);
		}
		//CreateFurnitureクラス内で個数カウントをしているメソッドが出来上がっていたので、ここでも流用
		ORMAccessMst.BuildingCategory buildingCategory = SaveData.instance.oRMAccessMst.ConvertBuildingCategory(mstBuilding.category);
		CreateFurniture.AddFurnitureNum (buildingCategory, 1, createFurniture.currentFurniture);
	}

	//==================================================
	//　終了処理
	//==================================================
	public void FinishWork(Vector3 prevPos) {
		if (boxWindow == null) {
			return;
		}

		// Food placements end here, with no rebuild or follow-up placement.
		if (boxWindow.baseCategory == BuyDiamondWindow.Category.Food) {
			return;
		}

		//アイテムリストを再構築　一応falseで行う
		boxWindow.Create (false);

		//家具・個数のリミット制限メッセージ処理
		ORMAccessMst.BuildingCategory buildingCategory = SaveData.instance.oRMAccessMst.ConvertBuildingCategory(mstBuilding.category);
		// Once the category has hit its limit, the chain stops without reopening the window.
		if (continueFlag && CreateFurniture.CheckLimit (buildingCategory, mstBuilding.category)) {
			return;
		}

		//家具作成終了後に続けて家具を置けるように処理
		if (continueFlag == false || Click (continueFlag, prevPos) == false) {
			boxWindow.OpenCode ();
		}
	}
}
