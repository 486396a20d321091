/*
 * Spawns furniture by cloning a per-category FurnitureManager template and tracks placed kitchens,
 * tables and decorations in static lists and counters. Those statics are shared by every instance
 * and by BoxItem and BoxWindow, and Init resets them before reloading. Init recreates furniture
 * from saved records, or from a visited friend's records, and then hides the templates. Create
 * follows one of three paths: shop purchase, box cell, or saved record. CheckLimit and
 * SetLimitLabel compare KitchenNum and TableNum with the current level's limits, and
 * AddFurnitureNum adjusts those counts.
 */
using UnityEngine;
using System.Collections.Generic;

public class CreateFurniture : MonoBehaviour {
	[SerializeField]
	private Camera camera = null;
	[SerializeField]
	private FurnitureManager kitchenBase = null;
	[SerializeField]
	private FurnitureManager tableBase = null;
	[SerializeField]
	private FurnitureManager obstacleBase = null;
	[SerializeField]
	private FurnitureManager decorationBase = null;

	[SerializeField]
	private ORMAccessMst.BuildingCategory buildingCategory;

	/// <summary>
	/// Last copy Create finished setting up; BoxItem.SetSuccess marks and counts this object.
	/// </summary>
	public FurnitureManager currentFurniture = null;

	/// <summary>
	/// Static, so the lists and counters outlive any one instance and survive scene objects being
	/// rebuilt until Init clears them.
	/// </summary>
	public static List<FurnitureManager> kitchenList = new List<FurnitureManager> ();
	public static List<FurnitureManager> tableList = new List<FurnitureManager> ();
	public static List<FurnitureManager> obstacleList = new List<FurnitureManager> ();
	public static List<FurnitureManager> decorationList = new List<FurnitureManager> ();

	public static int KitchenNum = 0;
	public static int TableNum = 0;

	//==================================================
	//　初期化
	//==================================================
	public void Init() {
		// Counters and lists are emptied first, so after the reload they reflect only furniture
		// recreated from the records.
		KitchenNum = 0;
		TableNum = 0;
		kitchenList.Clear ();
		tableList.Clear ();
		decorationList.Clear ();
		obstacleList.Clear ();
		//Kitchen
		CreateFurnitureFromCategory (ORMAccess.CategoryType.Kitchen, ORMAccessMst.BuildingCategory.kitchen);
		//Table
		CreateFurnitureFromCategory (ORMAccess.CategoryType.Table, ORMAccessMst.BuildingCategory.table);
		//decoration
		CreateFurnitureFromCategory (ORMAccess.CategoryType.Decoration, ORMAccessMst.BuildingCategory.decoration);
		//obstacle
		CreateFurnitureFromCategory (ORMAccess.CategoryType.Obstacle, ORMAccessMst.BuildingCategory.obstacle);

		// Templates are hidden only after all four categories have been cloned from them.
		ActiveFalse (kitchenBase);
		ActiveFalse (decorationBase);
		ActiveFalse (tableBase);
		ActiveFalse (obstacleBase);
	}
	private void ActiveFalse(FurnitureManager furnitureManager) {
		if (furnitureManager == null || furnitureManager.gameObject == null)  return;
		furnitureManager.gameObject.SetActive (false);
	}
	//Category : カテゴリタイプ
	private int CreateFurnitureFromCategory(ORMAccess.CategoryType categoryType, ORMAccessMst.BuildingCategory buildingCategory) {
		//初期化
		int count = 0;

		//データベースからユーザー情報を取得
		List<Tbl_User_Item> tbl_user_item_List = null;

		//訪問時なら別データから取得する
		bool friendFlag = PostManager.VisitMode && PostManager.FriendCityData != null;
		if (friendFlag) tbl_user_item_List = PostManager.FriendCityData.GetUserItemList (categoryType);
		else tbl_user_item_List = SaveData.instance.oRMAccess.GetDataItemList (categoryType);

		//ユーザー情報からアイテムを作成
		for (int i = 0, imax = tbl_user_item_List.Count; i < imax; ++i) {
			if (tbl_user_item_List[i] == null) continue;
			// Only records with use_flag -6 or 0 are spawned here.
			if (tbl_user_item_List [i].use_flag == -6 || tbl_user_item_List[i].use_flag == 0) {
				//訪問時なら訪問者の家具を再現
				//普段であれば使用状態であれば家具リストに追加する

				//家具を生成
				Create(buildingCategory, tbl_user_item_List[i].item_id, tbl_user_item_List[i].state03, null, null, false, Vector3.zero, (friendFlag)? (tbl_user_item_List[i]):(null));

				//生成数をカウント
				count ++;
			}
		}
		// Counts Create calls, including copies Create then destroys or skips, so it can exceed
		// what was actually placed.
		return count;
	}
	//==================================================
	//　家具を生成する
	//==================================================
	public void Create(ORMAccessMst.BuildingCategory buildingCategory, int itemNo, int identityNo, ShopItem shopItem, BoxItem boxItem = null, bool buyContinue = false, Vector3 prevPos = new Vector3(), Tbl_User_Item userItem = null, bool seedFlag = false) {
		//==================================================
		//　基礎となるフォルダからアイテムをコピー
		//==================================================
		FurnitureManager b = GetFurnitureManagerBase(buildingCategory);
		// Categories without a template produce nothing.
		if (b == null) {
			return;
		}
		FurnitureManager copy = Instantiate (b) as FurnitureManager;
		// Object name is category, item number, underscore and identity, e.g. kitchen with item 12
		// and identity 3 gives "kitchen12_3".
		copy.transform.name = buildingCategory.ToString () + itemNo + "_" + identityNo;
		copy.transform.parent = b.transform.parent;
		copy.transform.localScale = b.transform.localScale;
		copy.transform.localEulerAngles = b.transform.localEulerAngles;
		copy.SetSprite (buildingCategory, itemNo);
		copy.gameObject.SetActive (true);

		copy.InitVisit ();

		//価格データから所持アイテムではないと判断できる設定
		copy.identityNo = identityNo;
		copy.stationaryMove.shopItem = shopItem;
		copy.stationaryMove.boxItem = boxItem;
		copy.seedFlag = seedFlag;

		//ショップで購入したアイテムで設置
		if (shopItem != null) {
			//アイテムIDを更新して直す
			identityNo = MainManager.instance.GetIdentityNo(b.itemType, itemNo);
			copy.identityNo = identityNo;
			copy.SetMstBuilding();
			copy.stationaryMove.SetStationary();
			SetPosition (copy, prevPos, buyContinue);

			//BoxWindowのアイテムで設置
		} else if (boxItem != null) {
			// Box placements are not counted here; BoxItem.SetSuccess counts them once placement
			// succeeds.
			copy.SetUseItem (false, null, null);
			copy.stationaryMove.SetStationary();
			SetPosition (copy, prevPos, buyContinue);

			//所持アイテムで設置
		} else {
			SaveData.BuildingItem buildingItem = null;
			if (userItem != null) {
				// userItem is only passed in visit mode, so normal reloads call SetUseItem without
				// a building item.
				buildingItem = new SaveData.BuildingItem ((ORMAccess.CategoryType)userItem.category_id, userItem.item_id, userItem.state03, userItem.state07, userItem.state09, userItem.state10, userItem.state06);
			}

			//家具作成
			copy.SetUseItem(false, userItem, buildingItem);
			//元の位置を設定
			copy.UpdatePositionFromDatabase();

			//フロア状態になっていたら削除する
			if (copy.floorId == 0) {
				Destroy (copy.gameObject);
				return;
			}
			// AddFurnitureNum ignores copies without mstBuilding, so a copy destroyed by the check
			// below is not counted.
			AddFurnitureNum(buildingCategory, 1, copy);
		}

		if (copy.mstBuilding == null) {
			Destroy(copy.gameObject);
			return;
		}

		//スプライト設定
		copy.InitMeter ();
		copy.InitSpriteRenderer();
		// Passes true unless this is a chained placement.
		copy.stationaryMove.TileCheck (buyContinue==false);
		currentFurniture = copy;

		//==================================================
		//　家具なら各リストへ追加
		//==================================================
		switch (buildingCategory) {
		case ORMAccessMst.BuildingCategory.kitchen:
			// IndexOf guards keep a copy from being listed twice; decorations are not listed here.
			if (kitchenList.IndexOf (copy) < 0) kitchenList.Add (copy);

			break;
		case ORMAccessMst.BuildingCategory.table:
			if (tableList.IndexOf (copy) < 0) tableList.Add (copy);
			break;
		}

	}
	//==================================================
	//　家具の位置を設定する
	//==================================================
	private void SetPosition(FurnitureManager copy, Vector3 prevPos, bool buyContinue) {
		if (buyContinue) {
			// Chained placements step down from the previous spot. Example: size1 of 2 puts the
			// copy 80 units below prevPos.
			copy.transform.localPosition = prevPos + 40f * Vector3.down * copy.size1;
		} else {
			// Otherwise the copy is centred on the screen in world space, with z zeroed to stay on
			// the 2D plane.
			Vector3 posDiff = camera.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0));
			posDiff.z = 0;
			copy.transform.position = posDiff;
		}
	}
	//==================================================
	//　家具のプレハブを取得する
	//==================================================
	private FurnitureManager GetFurnitureManagerBase(ORMAccessMst.BuildingCategory buildingCategory) {
		switch (buildingCategory) {
		case ORMAccessMst.BuildingCategory.kitchen:
			return kitchenBase;
		case ORMAccessMst.BuildingCategory.decoration:
			return decorationBase;
		case ORMAccessMst.BuildingCategory.obstacle:
			return obstacleBase;
		case ORMAccessMst.BuildingCategory.table:
			return tableBase;
		}
		return null;
	}

	//==================================================
	//　家具個数制限ラベルの更新
	//==================================================
	public static void SetLimitLabel(UILabel kitchenLimitLabel, UILabel tableLimitLabel) {
		SaveData.Level level = SaveData.instance.GetLevel ();
		// Without level data the labels are left unchanged.
		if (level == null || level.currentLevel == null){
			return;
		}

		//フードコートと受付受付
		kitchenLimitLabel.text = KitchenNum.ToString () + "/" + level.currentLevel.kitchen_num.ToString ();
		tableLimitLabel.text = TableNum.ToString () + "/" + level.currentLevel.table_num.ToString ();
	}
	//==================================================
	//　家具を置く数に制限がないかチェック
	//==================================================
	//ORMAccessMst.BuildingCategory : カテゴリ
	//int : カテゴリの種類
	public static bool CheckLimit(ORMAccessMst.BuildingCategory buildingCategory, int type) {
		//制限数に引っかからない
		switch (buildingCategory) {
		// Obstacles and decorations are never limited.
		case ORMAccessMst.BuildingCategory.obstacle:
		case ORMAccessMst.BuildingCategory.decoration:
			return false;
		}

		//貰える色々なデータ確認
		SaveData.Level level = SaveData.instance.GetLevel();
		if (level == null || level.currentLevel == null) {
			// Missing level data counts as being at the limit, so placement is refused.
			return true;
		}

		type -= 1;
		int level_data = level.currentLevel.extended_lv + 1;

		switch (buildingCategory) {
		case ORMAccessMst.BuildingCategory.kitchen:
			// True once the count reaches the level's maximum: 5 placed with a limit of 5 returns
			// true.
			return KitchenNum >= level.currentLevel.kitchen_num;
		case ORMAccessMst.BuildingCategory.table:
			return TableNum >= level.currentLevel.table_num;
		}

		return false;
	}
	//==================================================
	//　家具の数を増減させる
	//==================================================
	//ORMAccessMst.BuildingCategory : 家具カテゴリ
	//int : 増減する値
	//Furniture : 増減アイテムの情報
	public static int AddFurnitureNum(ORMAccessMst.BuildingCategory buildingCategory, int add, FurnitureManager furnitureManager) {
		//家具が無ければいちおーリターン
		if (furnitureManager == null || furnitureManager.mstBuilding == null) {
			return 0;
		}
		switch (buildingCategory) {
		case ORMAccessMst.BuildingCategory.kitchen:
			// The counter moves by add even when the list already holds the object, so KitchenNum
			// and the list size are tracked separately. Zero or negative add removes the object
			// from the list.
			KitchenNum += add;
			if (add > 0) {
				if (kitchenList.IndexOf (furnitureManager) < 0) {
					kitchenList.Add (furnitureManager);
				}
			} else {
				kitchenList.Remove (furnitureManager);
			}
			return kitchenList.Count;
		case ORMAccessMst.BuildingCategory.table:
			TableNum += add;
			if (add > 0) {
				if (tableList.IndexOf (furnitureManager) < 0) {
					tableList.Add (furnitureManager);
				}
			} else {
				tableList.Remove (furnitureManager);
			}
			return tableList.Count;
		case ORMAccessMst.BuildingCategory.decoration:
			if (add > 0) {
				if (decorationList.IndexOf (furnitureManager) < 0) {
					decorationList.Add (furnitureManager);
				}
			} else {
				decorationList.Remove (furnitureManager);
			}
			return decorationList.Count;
		case ORMAccessMst.BuildingCategory.obstacle:
			// Obstacles are neither counted nor listed.
			return 0;
		}
		return 0;
	}
}
