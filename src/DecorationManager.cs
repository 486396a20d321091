/*
 * Builds the scene's decoration objects once at start by cloning the decorationBase template under
 * the template's parent and collecting the clones in decorationList. In visit mode, one clone is
 * made for each non-null decoration record of the visited user and placed at that record's x and
 * y. Otherwise, 32 numbered slots are made and the player's saved decoration items are attached to
 * them by item id. The template is then hidden so only the clones show.
 */
using UnityEngine;
using System.Collections.Generic;

public class DecorationManager : MonoBehaviour {

	public FurnitureManager decorationBase;
	public List<FurnitureManager> decorationList = new List<FurnitureManager>();

	void Start () {
		//デコレーションアイテムのリストをセットする
		decorationList.Clear();
		if (VisitManager.VisitMode) 
		{
			if (VisitManager.userOuchiInfo == null || VisitManager.userOuchiInfo.decoration == null) 
			{
				return;
			}

			for (int i = 0; i < VisitManager.userOuchiInfo.decoration.Length; i++) 
			{
				if (VisitManager.userOuchiInfo.decoration [i] == null) 
				{
					continue;
				}

				FurnitureManager furnitureManager = (FurnitureManager)Instantiate (decorationBase);
				furnitureManager.transform.parent = decorationBase.transform.parent;
				furnitureManager.transform.localScale = Vector3.one;
				furnitureManager.name = "Decoration" + VisitManager.userOuchiInfo.decoration[i].id;

				// Only x and y come from the record, so z keeps the template's local depth.
				Vector3 pos = decorationBase.transform.localPosition;
				pos.x = VisitManager.userOuchiInfo.decoration[i].x;
				pos.y = VisitManager.userOuchiInfo.decoration[i].y;
				furnitureManager.transform.localPosition = pos;

				furnitureManager.gameObject.SetActive (true);
				furnitureManager.itemNo = VisitManager.userOuchiInfo.decoration[i].id;
				decorationList.Add (furnitureManager);
			}
		} 
		else 
		{
			//デコレーションデータを探す
			List<Tbl_User_Item> tbl_User_Item = SaveData.instance.oRMAccess.GetDataItemList(ORMAccess.CategoryType.Decoration);
			
			// Slot i gets item number i + 1, so an item id maps to the slot at
			// decorationList[item_id - 1].
			for (int i = 0; i < 32; i++) {
				//とりあえずデコレーションベースをコピーしておく
				FurnitureManager furnitureManager = (FurnitureManager)Instantiate (decorationBase);
				furnitureManager.transform.parent = decorationBase.transform.parent;
				furnitureManager.transform.localScale = Vector3.one;
				furnitureManager.transform.localPosition = decorationBase.transform.localPosition;
				furnitureManager.name = "Decoration" + (i + 1);
				decorationList.Add (furnitureManager);
				decorationList [i].itemNo = i + 1;
			}
			for(int i = 0; i < tbl_User_Item.Count; i++)
			{
				if(tbl_User_Item[i] == null)
				{
					continue;
				}
				// Ids past the last slot are skipped. For example, item_id 33 gives index 32,
				// which equals Count.
				if(decorationList.Count <= tbl_User_Item[i].item_id - 1)
				{
					continue;
				}
				decorationList[tbl_User_Item[i].item_id - 1].useItem = tbl_User_Item[i];
				// Only items with use_flag 0 are switched on here. Other values leave the clone's
				// active state as it was copied from the template.
				if(tbl_User_Item[i].use_flag == 0)
				{
					decorationList[tbl_User_Item[i].item_id - 1].gameObject.SetActive(true);
				}
			}
		}

		//ベースは非表示にしておく
		decorationBase.gameObject.SetActive (false);
	}
}
