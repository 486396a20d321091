/*
 * Builds nursery furniture from a serialized template. Init hides the template. Create clones a
 * template and names it by category, item and identity number. It places the clone under the
 * template's parent with the template's scale and rotation, loads its position from saved data,
 * and destroys it again if it ends up with no master building entry. Each clone that survives is
 * remembered in currentFurniture.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static ORMAccess;
using static ORMAccessMst;

public class CreateBabyroomFurniture : MonoBehaviour
{
	[SerializeField]
	Camera camera;
	[SerializeField]
	FurnitureManager buildingBase;

	/// <summary>
	/// Set by Create to the most recent clone that survived; a clone destroyed for lacking
	/// mstBuilding never reaches it.
	/// </summary>
	public FurnitureManager currentFurniture;

	public List<FurnitureManager> Init () {
		CheckBabyroomFurniture();

		List<FurnitureManager> returnFurnitureManagerList = null;

		ActiveFalse(buildingBase);

		return returnFurnitureManagerList;
	}

	void CheckBabyroomFurniture()
	{
	}

	void ActiveFalse (FurnitureManager furnitureManager)
	{
		// A missing template or GameObject is ignored, so Init does not throw when buildingBase is
		// unassigned.
		if(furnitureManager == null || furnitureManager.gameObject == null)	return;
		
		furnitureManager.gameObject.SetActive(false);
	}

	List<FurnitureManager> CreateFurnitureFromCategory (CategoryType categoryType, BuildingCategory buildingCategory)
	{
		List<Tbl_User_Item> populatedList = null;
		populatedList = SaveData.instance.oRMAccess.GetDataItemList(categoryType);
			
		List<FurnitureManager> furnitures = new List<FurnitureManager>();

		for(int i = 0, size = populatedList.Count; i < size; i++)
		{
			if(populatedList[i] == null)	continue;
			// Only rows whose use_flag is -6 or 0 are built. Each clone takes the row's item_id as
			// its item number and state03 as its identity number.
			if(populatedList[i].use_flag == -6 || populatedList[i].use_flag == 0)
			{
				furnitures.Add(Create(buildingCategory, populatedList[i].item_id, populatedList[i].state03));
			}
		}
		return furnitures;
	}

	public FurnitureManager Create (ORMAccessMst.BuildingCategory buildingCategory, int itemNo, int identityNo)
	{
		FurnitureManager currentFurnitureBase = GetFurnitureManagerBase(buildingCategory);
		// With no template for the category, nothing is built and the caller gets null.
		if(currentFurnitureBase == null)	return null;

		FurnitureManager furnitureManager = (FurnitureManager)UnityEngine.Object.Instantiate(currentFurnitureBase);
		// Name example: category kitchen, item 5, identity 2 gives "kitchen5_2".
		furnitureManager.transform.name = string.Format("{0}{1}_{2}", buildingCategory, itemNo, identityNo);
		// Parent, scale and rotation are copied so the clone sits in the same hierarchy and pose
		// as the template.
		furnitureManager.transform.parent = currentFurnitureBase.transform.parent;
		furnitureManager.transform.localScale = currentFurnitureBase.transform.localScale;
		furnitureManager.transform.localEulerAngles = currentFurnitureBase.transform.localEulerAngles;

		furnitureManager.SetSprite(buildingCategory, itemNo);

		// Instantiate copies the template's inactive state left by Init, so the clone must be
		// switched on here.
		furnitureManager.gameObject.SetActive(true);
		furnitureManager.identityNo = identityNo;
		SaveData.BuildingItem dummy = null;
		furnitureManager.SetUseItem (false, null, dummy);

		furnitureManager.UpdatePositionFromDatabase();
		// mstBuilding is checked after the position load; a clone without it is destroyed, null is
		// returned and currentFurniture keeps its old value.
		if(furnitureManager.mstBuilding == null)
		{
			UnityEngine.Object.Destroy(furnitureManager.gameObject);
			return null;
		}

		// Meters and the sprite renderer are set up only for clones that are kept, before the tile
		// check.
		furnitureManager.InitMeter();
		furnitureManager.InitSpriteRenderer ();

		furnitureManager.stationaryMove.TileCheck(true);

		currentFurniture = furnitureManager;

		return furnitureManager;
	}

	void SetPosition (FurnitureManager copy, Vector3 prevPos, bool buyContinue)
	{
		if(buyContinue)
		{
			// When buying in a row, the copy goes 40 × size1 units below the previous one, so a
			// size1 of 2 puts it 80 units lower in local space.
			copy.transform.localPosition = (prevPos + (40 * Vector3.down * copy.size1));
		}
		else
		{
			// Otherwise the copy goes to the world point under the screen centre, with z forced to
			// 0.
			Vector3 targetPosition = camera.ScreenToWorldPoint(new Vector3(Screen.width*0.5f, Screen.height*0.5f, 0));
			targetPosition.z=0;
			copy.transform.position = targetPosition;
		}
	}

	FurnitureManager GetFurnitureManagerBase (BuildingCategory buildingCategory)
	{
		return null;
	}
}
