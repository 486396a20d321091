/*
 * Drives one row of an order list. UpdateCondition reads the order's type, target count and master
 * item id from a Tbl_User_Item, colours the progress label, fills in the localized description,
 * and shows either the go button or the completion mark. Init first stores the row's item id and
 * state02 value, then calls UpdateCondition, and plays a stamp sound when the target is already
 * reached. ClickCreateGo closes the order windows through the OrderManager and sends the player to
 * the shop, box, recipe, care or stage screen for that order type. The static helpers test whether
 * each order in a list with a non-zero type has a state05 no greater than its state06.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimalOrderItem : MonoBehaviour {

	[HideInInspector]
	public OrderManager orderManager;
	public UILabel des;
	public UILabel num;
	public Animator completionMark;
	public GameObject goButton;

	OrderManager.OrderType orderType;
	public int itemId; //入っている動物のID
	public int mstItemId; //マスターデータのID

	public int index;
	
	[HideInInspector]
	public bool max;

	/// <summary>
	/// Copied from state02 in Init and passed to CheckRunCare when deciding whether to open the
	/// care select window.
	/// </summary>
	int catId;

	/// <summary>
	/// A null order leaves itemId and catId unchanged but still runs UpdateCondition. That gives
	/// target 0, so max is true, but the row is hidden, so the early return skips the sound.
	/// </summary>
	public void Init(int index,Tbl_User_Item tblOrder, int conditionCount){
		if(tblOrder != null) {
			itemId = tblOrder.item_id;
			catId = tblOrder.state02;
		}
		this.index = index;
		UpdateCondition(index, tblOrder, conditionCount);
		if(!gameObject.activeSelf){
			return;
		}
		if(max == true){
			MainManager.instance.PlaySound(MainManager.SoundType.OrderStamp2,true);
		}
	}

	/// <summary>
	/// Returns true when the order is met or the row ends up hidden, so callers can count hidden
	/// rows as finished.
	/// </summary>
	public bool UpdateCondition(int index, Tbl_User_Item tblOrder, int conditionCount){
		this.index = index;
		orderType = OrderManager.OrderType.None;
		int target = 0;
		mstItemId = 0;
		max = false;
		if(tblOrder != null) {
			orderType = (OrderManager.OrderType)tblOrder.state03;
			target = tblOrder.state05;
			mstItemId = tblOrder.state04;
		} else {
			orderType = OrderManager.OrderType.None;
		}
		
		// For example, 3 of 5 gives max false and the label "[FFBDBD]3[FFFFFF]/5". 5 of 5 drops
		// the red prefix and gives "5[FFFFFF]/5".
		max = conditionCount >= target;
		num.text = (!max ? "[FFBDBD]" : string.Empty) + conditionCount + "[FFFFFF]/" + target;
		
		switch(orderType) {
		case OrderManager.OrderType.Plant:
		case OrderManager.OrderType.Cooking:
			string name = SaveData.instance.GetMstItemName (mstItemId);
			// In Japanese the item name comes before the localized suffix; other languages put it
			// after the prefix.
			if(LocalizationCustom.Japanese())
				des.text = name + LocalizationCustom.Get("or1");
			else
				des.text = LocalizationCustom.Get("or1") + name;
			
			break;
		case OrderManager.OrderType.Funiture:
			des.text = LocalizationCustom.Get("or3");
			break;
		case OrderManager.OrderType.Care:
			if(LocalizationCustom.GetLanguage() == "Japanese"){
				// The care name key is "bt0_" followed by mstItemId, so id 3 reads "bt0_3".
				des.text = LocalizationCustom.Get("bt0_" + mstItemId) + LocalizationCustom.Get("or2");
			}else{
				des.text = LocalizationCustom.Get("or2") + LocalizationCustom.Get("bt0_" + mstItemId);
			}
			
			break;
		case OrderManager.OrderType.Puzzle:
			des.text = LocalizationCustom.Get("or4");
			break;
		}
		
		// Visibility is set after the texts, so a None order is hidden however the earlier steps
		// went.
		gameObject.SetActive(orderType != OrderManager.OrderType.None);
		goButton.gameObject.SetActive(!max);
		completionMark.gameObject.SetActive(max);
		return max || !gameObject.activeSelf;
	}
	public void Complete(){
		OrderManager.OrderAddProgress (orderType, mstItemId, 0, true, -1 ,itemId);
	}

	public void ClickGo() {
		// Passes the row index and this component so the manager knows which row was pressed.
		orderManager.ClickGo (index, this);
	}

	public void ClickCreateGo(){
		switch(orderType) {
		case OrderManager.OrderType.Plant:
		case OrderManager.OrderType.Cooking:
			
			CloseAllWindow();
			if(mstItemId > 0) {
				//ItemIDから完成系のアイテム情報を取得する
				Mst_Item complteteItem = SaveData.instance.GetMstItem(mstItemId);

				if(complteteItem != null) {
					//完成系アイテムが料理の場合
					if(complteteItem.category == 2)
					{
						//ボックスの値を取得してテーブルが所持しているかを確かめる
						System.Collections.Generic.List<Tbl_User_Item> oRMAccessList = SaveData.instance.oRMAccess.GetDataItemList(ORMAccess.CategoryType.Table);
						
						if(oRMAccessList != null && oRMAccessList.Count > 0)
						{
							// Only the first table whose master building is found is handled,
							// because both branches return. If none is found, control falls
							// through to the Decoration shop on tab 1.
							for(int i = 0; i < oRMAccessList.Count; i++)
							{
								Mst_Building buildingItem = SaveData.instance.GetMstBuilding(oRMAccessList[i].item_id);
								if(buildingItem != null)
								{
									//テーブルがボックスに無い場合
									if(!SaveData.instance.CheckExistBuildingItem(ORMAccess.CategoryType.Table, buildingItem.id))
									{
										CageWindowManager.OpenBoxWindow(BuyDiamondWindow.Category.Table, 1);
										return;
									}
									// レシピ表示までに至っていない場合はレシピを表示する
									if(oRMAccessList[i].state09 == 0)
									{
										// The recipe window opens only while state09 is 0, but the
										// camera moves to the table in either case.
										CageWindowManager.OpenRecipeWindow(oRMAccessList[i]);
									}
									CageWindowManager.MoveRecipeCamera(oRMAccessList[i].item_id);
									return;
								}
							}
						}
						//テーブルが無い場合は家具一覧を開く
						CageWindowManager.Instance.shopWindow.baseCategory = BuyDiamondWindow.Category.Decoration;
						CageWindowManager.Instance.shopWindow.selectTab = 1;
						CageWindowManager.Instance.OpenShopWindow();
					}
					//完成系アイテムがお世話の場合
					else if(complteteItem.category == 1)
					{
						CheckExistAndOpenShopOrBox(ORMAccess.CategoryType.Table, BuyDiamondWindow.Category.Table, complteteItem.id);
					}
				}
			}
			break;
		case OrderManager.OrderType.Care:
			CloseAllWindow();
			CheckExistAndOpenShopOrBox(ORMAccess.CategoryType.Kitchen, BuyDiamondWindow.Category.Kitchen, mstItemId);
			break;
		case OrderManager.OrderType.Puzzle:
			SceneManager2.instance.Load("Stage");
			break;
		case OrderManager.OrderType.Funiture:
			CloseAllWindow();
			CageWindowManager.OpenShopWindow(BuyDiamondWindow.Category.Decoration);
			break;
		}
	}

	/// <summary>
	/// Copies the category's user items into buildingItem. If the list is empty, it opens the shop,
	/// with Table mapped to Decoration. Returns true when it opened a window, and false when it
	/// only moved the camera or itemId is 0 or less.
	/// </summary>
	bool CheckExistAndOpenShopOrBox(ORMAccess.CategoryType categoryType, BuyDiamondWindow.Category category, int itemId)
	{
		// マスターに切り替えて所持チェック
		List<Tbl_User_Item> buildingItem = null;

		if(categoryType == ORMAccess.CategoryType.Kitchen)
		{
			List<Tbl_User_Item> tableData = SaveData.instance.oRMAccess.GetDataItemList(categoryType);
			buildingItem = new List<Tbl_User_Item>();
			for(int i = 0, imax = tableData.Count; i < imax; i++)
			{
				Mst_Building	buidingData = SaveData.instance.GetMstBuilding(tableData[i].item_id);
				buildingItem.Add(tableData[i]);
			}
		}
		else
		{
			List<Tbl_User_Item> tableData = SaveData.instance.oRMAccess.GetDataItemList(categoryType);
			Mst_Item itemMst = SaveData.instance.GetMstItem(itemId);
			buildingItem = new List<Tbl_User_Item>();
			for(int i = 0, imax = tableData.Count; i < imax; i++)
			{
				Mst_Building	buidingData = SaveData.instance.GetMstBuilding(tableData[i].item_id);
				buildingItem.Add(tableData[i]);
			}
		}

		if(buildingItem != null && buildingItem.Count > 0)
		{
			if(itemId > 0)
			{
				if(categoryType == ORMAccess.CategoryType.Kitchen)
				{
					//ケアアイテムが所持しているか
					if(!SaveData.instance.CheckExistCare(categoryType, itemId))
					{
						CageWindowManager.OpenBoxWindow(category, itemId);
						return true;
					}
					// 使用中かどうかと使用可能かどうかチェック
					if(!SaveData.instance.CheckRunCare(categoryType, itemId, catId) && SaveData.instance.CheckUnuseCare(categoryType, itemId))
					{
						CageWindowManager.OpenCareSelectWindow (itemId);
						return true;
					}
					CageWindowManager.MoveCareObject(itemId);
				}
				else
				{
					//テーブルが所持しているか
					if(!SaveData.instance.CheckExistBuildingItem(categoryType, buildingItem[0].item_id))
					{
						CageWindowManager.OpenBoxWindow(category, itemId);
						return true;
					}
					
					//テーブルが選択しているか
					if(buildingItem[0].state09 == 0)
					{
						SelectVegetables.Instance.Open(buildingItem[0].item_id);
						return true;
					}
					
					SelectVegetables.Instance.MoveCamera(buildingItem[0].item_id);
				}
			}
		}
		else
		{
			//テーブルが無い場合は家具一覧を開く
			if(category == BuyDiamondWindow.Category.Table)
				category = BuyDiamondWindow.Category.Decoration;
			CageWindowManager.OpenShopWindow(category);
			return true;
		}
		return false;
	}


	void CloseAllWindow()
	{
		orderManager.CloseAllWindow ();
	}
	/// <summary>
	/// A null or empty list gives false. Otherwise the results are ANDed, so orders (0,x,x) and
	/// (1,5,3) give true and false, and the result is false.
	/// </summary>
	public static bool CheckCompleteButNotSee(List<Tbl_User_Item> orderData){
		if(orderData == null || orderData.Count == 0){
			return false;
		}
		bool result = true;
		for(int i = 0, max = orderData.Count;i < max;i++){
			result &= Check(orderData[i].state03, orderData[i].state05, orderData[i].state06);
		}
		return result;
	}
	/// <summary>
	/// Type 0 always passes. Otherwise, for example, 5 and 5 pass, while 5 and 4 fail.
	/// </summary>
	public static bool Check(int orderType, int state05,int state06){
		if(orderType == 0){
			return true;
		}else{
			return state05 <= state06;
		}
	}
}
