/*
 * Shows one building's sprite and, when a possession label is assigned, how many owned copies are
 * in use out of how many are owned. The counts come from the user item table for the building's
 * category.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuildingItem : MonoBehaviour {
  [SerializeField]
  private UISprite _buildingSprite;

  [SerializeField]
  private UILabel _possetionLabel;
  
  public void Initialize(int itemNo)
  {
    Mst_Building mstBuilding = SaveData.instance.GetMstBuilding(itemNo);
    // An unknown building id leaves the sprite and the label as they were.
    if(mstBuilding == null){
      return;
    }

    _buildingSprite.spriteName = "building_" + mstBuilding.id;
    _buildingSprite.atlas = MainManager.instance.catAtlasList.GetBuildingAtlas(mstBuilding.id);

    if(_possetionLabel != null)
    {
      ORMAccess.CategoryType category = ORMAccess.CategoryType.Kitchen;
        // Master categories 1 to 4 map to item-table categories; any other value keeps the Kitchen
        // default.
        switch(mstBuilding.category){
          case 1:
              category = ORMAccess.CategoryType.Kitchen;
              break;
              
          case 2:
            category = ORMAccess.CategoryType.Table;
            break;
        
          case 4:
            category = ORMAccess.CategoryType.Decoration;
            break;
          
          case 3:
            category = ORMAccess.CategoryType.Obstacle;
            break;
        }

      List<Tbl_User_Item> itemList = SaveData.instance.oRMAccess.GetDataItemList(category, mstBuilding.id);
      
      int nowCount = 0;
      
      if(itemList != null && itemList.Count > 0)
      {
        for(int i = 0, count = itemList.Count;i < count;i++)
        {
          // Items with use_flag 0 count as not in use, and the label shows the rest over the
          // total. For example, three owned items with one at flag 0 read "2/3".
          if(itemList[i].use_flag == 0)
          {
            nowCount++;
          }
        }
        
        _possetionLabel.text = (itemList.Count - nowCount) + "/" + itemList.Count;
      }else{
        _possetionLabel.text = "0/0";
      }
    }
  }
}
