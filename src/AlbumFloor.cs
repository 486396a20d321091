/*
 * Builds one album floor from save data. Initialize first instantiates the furniture saved on this
 * floor and then applies the wall, floor and fence sprites. It then clones a hidden cat template
 * once for each caged cat, giving each clone a random spot, a random facing and a random pose. The
 * furniture and cat clones are tracked in two lists, which Destroy later empties. ResetSprite can
 * also be called alone to reapply the floor and fence sprites, using the visited friend's items
 * while in visit mode.
 */
using UnityEngine;
using System.Collections.Generic;

public class AlbumFloor : MonoBehaviour
{
#region 定数
	const string interiorPath = "Sprite/Interior/building_";

	/// <summary>
	/// Half-extents of the rectangle that cat positions are sampled from before the area polygon
	/// test.
	/// </summary>
	const float		diffX	= 205;
	const float		diffY	= 160;
	/// <summary>
	/// A sample within minSpan of an earlier cat counts as an overlap. After more than maxOver
	/// overlaps, an overlapping sample is accepted anyway.
	/// </summary>
	const float		minSpan	= 100;
	const int		maxOver	= 20;

#endregion 定数
#region SerializeFiled
	[SerializeField] SpriteRenderer	floorSpriteRenderer;
	[SerializeField] SpriteRenderer[]		fenceSpriteRenderers;
	[SerializeField] GameObject				wallParent; 
	[SerializeField] ShowroomFurnitureManager buildingBase;
#endregion
#region preriod
	int floorId;
	ShowroomFloor.FloorPosition floorPosition;
	List<ShowroomFurnitureManager> buildingList = new List<ShowroomFurnitureManager>();

	[SerializeField] SpriteRenderer catSpriteBase;
	[SerializeField] Transform[] catAreaPositions;

	List<SpriteRenderer> catSpriteList = new List<SpriteRenderer>();
	/// <summary>
	/// Pose indices that cats may be shown with; one is picked at random for each cat.
	/// </summary>
	readonly int[] useCatActionSprite = new int[] { 1, 2, 3, 4, 5, 6, 7, 10, 11, 12, 23, 24}; 
#endregion

	void Reset () {
		SetFenceSpriteRenderers();
	}
	[ContextMenu("SetFenceSpriteRenderers")]
	void SetFenceSpriteRenderers()
	{
		// If no Fences object is found, the serialized array is left as it was.
		GameObject obj = transform.FindDeep("Fences", true);
		if (obj == null){ return; }
		fenceSpriteRenderers = obj.GetComponentsInChildren<SpriteRenderer>(true);
	}

	public void Initialize(int floorId) {
		this.floorId = floorId;
		floorPosition = ShowroomFloor.GetFloorPosition(floorId);
		
		CreateFurniture(ORMAccess.CategoryType.Kitchen);
		CreateFurniture(ORMAccess.CategoryType.Table);
		CreateFurniture(ORMAccess.CategoryType.Decoration);

		ResetSprite();

		// Every category-1 wall item overwrites all wall renderers, so the last matching item in
		// the list decides the wall sprite.
		List<Tbl_User_Item> wallItems = SaveData.instance.oRMAccess.GetInteriorDataList(0);
		if (wallItems != null && wallItems.Count > 0) {
            SpriteRenderer[] wallSpriteRenderers = wallParent.GetComponentsInChildren<SpriteRenderer>(true);
			for (int i = 0, max = wallItems.Count; i < max; ++i) {
				Mst_Building building = SaveData.instance.GetMstBuilding(ORMAccessMst.BuildingCategory.obstacle, wallItems[i].item_id);
				if (building != null && building.category == 1) {
					Sprite sprite = Resources.Load<Sprite>(interiorPath + building.id);
					for (int j = 0, maxj = wallSpriteRenderers.Length; j < maxj; ++j) {
						wallSpriteRenderers[j].sprite = sprite;
					}
				}
			}
		}

		List<Vector3> catPosList = new List<Vector3>();
		List<Tbl_User_Item> catItemList = CageManager.GetCageCats(0);
		for (int i = 0, max = catItemList.Count; i < max; ++i) {
			SpriteRenderer spriteRenderer = Instantiate(catSpriteBase);
			spriteRenderer.transform.SetParent(catSpriteBase.transform.parent, false);
            spriteRenderer.transform.SetLocalPosition(GetRandomCatPosition(catPosList));
			// Random.Range(0, 2) on ints yields 0 or 1, so the scale is -1 or 1, which mirrors
			// about half the cats.
			spriteRenderer.transform.SetLocalScaleX(Random.Range(0, 2) * 2 - 1);
			spriteRenderer.gameObject.SetActive(true);

			CatManager.SpriteLoader loader = new CatManager.SpriteLoader(ObveZa.MonoBehaviour.WWW.Json.URL.AssetBundle, CatManager.AssetBundleVersion, spriteRenderer);
			loader.Load(catItemList[i].item_id, useCatActionSprite[Random.Range(0, useCatActionSprite.Length)]);
			catSpriteList.Add(spriteRenderer);
		}
		// Sorts cats by descending local y, so cats lower on screen get higher sortingOrder values
		// and draw in front.
		catSpriteList.Sort((a, b) => {
			if (a.transform.localPosition.y > b.transform.localPosition.y) return -1;
			if (a.transform.localPosition.y < b.transform.localPosition.y) return  1;
			return 0;
		});

		for (int i = 0, max = catSpriteList.Count; i < max; ++i) {
			catSpriteList[i].sortingOrder = i + 100;
		}
	}
    /// <summary>
    /// Positions already in posList are used for the spacing test, and the chosen position is
    /// appended to it.
    /// </summary>
    Vector3 GetRandomCatPosition(List<Vector3> posList) {
        Vector3 v = Vector3.zero;
		int overTimes = 0;
        while(true) {
            v.x = Random.Range(-diffX, diffX);
			v.y = Random.Range(-diffY, diffY);
			// Samples outside the quad formed by the four area transforms are retried without
			// adding to overTimes.
			if (!ExtensionManager.HittestPointPolygon(catAreaPositions[0].transform.localPosition, catAreaPositions[1].transform.localPosition, catAreaPositions[2].transform.localPosition, catAreaPositions[3].transform.localPosition, v)) continue;
			bool isOverlay = false;
			for (int i = 0, max = posList.Count; i < max; ++i) {
				if (Vector3.Distance(v, posList[i]) <= minSpan) {
					isOverlay = true;
					++overTimes;
					break;
				}
			}
			// With maxOver at 20, the 21st overlapping sample ends the loop and is kept.
			if (!isOverlay || overTimes > maxOver) break;
        }
		posList.Add(v);
        return v;
    } 
	void CreateFurniture(ORMAccess.CategoryType categoryType) {
		List<Tbl_User_Item> items = SaveData.instance.oRMAccess.GetDataItemList(categoryType);
		for (int i = 0, max = items.Count; i < max; ++i) {
			// Skips null items, items whose use_flag is -1, and items saved on another floor.
			if (items[i] == null || items[i].use_flag == -1 || items[i].state10 != floorId) {
				continue;
			}
			ShowroomFurnitureManager furnitureManager = Instantiate<ShowroomFurnitureManager>(buildingBase);
			furnitureManager.transform.SetParent(transform, false);
			int x = items[i].state01;
			int y = items[i].state02;
			// Converts the saved coordinates to floor-relative ones. For example, state01 12 with
			// floorPos.x 10 gives x 2.
			x -= (int)floorPosition.floorPos.x;
			y -= (int)floorPosition.floorPos.y;
			furnitureManager.SetInfo(items[i].item_id, x, y, items[i].state08);
			// The clone is discarded when SetInfo leaves no master building for the item.
			if (furnitureManager.mstBuilding == null) {
				DestroyObject(furnitureManager.gameObject);
				furnitureManager = null;
			} else {
				furnitureManager.gameObject.SetActive(true);
				buildingList.Add(furnitureManager);
			}
		}
		// Keeps the template hidden; it must stay inactive so that only the clones show.
		buildingBase.gameObject.SetActive(false);
	}

	public void ResetSprite() {
		// Visit mode uses the friend's data only when that data is present.
		bool isVisit = PostManager.VisitMode && PostManager.FriendCityData != null;
		List<Tbl_User_Item> obstacleItems = null;
		if (isVisit) {
			obstacleItems = PostManager.FriendCityData.GetUserItemList(ORMAccess.CategoryType.Obstacle);
			// Walks backwards so that RemoveAt does not shift indices that have not been visited
			// yet.
			for (int i = obstacleItems.Count - 1; i >= 0; --i) {
				if (obstacleItems[i].state01 != floorId || obstacleItems[i].use_flag != 0) {
					obstacleItems.RemoveAt(i);
				}
			}
		} else {
        	obstacleItems = SaveData.instance.oRMAccess.GetInteriorDataList(floorId);
        }

        bool isAlreadySetFence = false;
		for (int i = 0, max = obstacleItems.Count; i < max; ++i) {
			Mst_Building mstBuilding = SaveData.instance.GetMstBuilding(ORMAccessMst.BuildingCategory.obstacle, obstacleItems[i].item_id);
			if (mstBuilding == null) continue;
			// Category 2 sets the floor and category 3 sets the fence. When several items match,
			// the last one wins.
			switch (mstBuilding.category) {
				case 2: SetFloorSprite(mstBuilding.id);break;
				case 3: SetFenceSprite(mstBuilding.id);isAlreadySetFence = true; break;
			}
        }
		// If no fence item was found, the fence sprites are cleared so an earlier fence does not
		// remain visible.
		if (!isAlreadySetFence && fenceSpriteRenderers != null) {
			for (int i = 0, max = fenceSpriteRenderers.Length; i < max; ++i) {
				fenceSpriteRenderers[i].sprite = null;
			}
		}
	}
	public void SetFloorSprite(int buildingId) {
        Sprite sprite = Resources.Load<Sprite>(interiorPath + buildingId);
		if (sprite == null) {
			// Falls back to a fixed interior sprite when none exists for the given id.
			sprite = Resources.Load<Sprite>(interiorPath + 234);
		}
		if (floorSpriteRenderer != null) {
			floorSpriteRenderer.sprite = sprite;
		}
    }

    public void SetFenceSprite(int buildingId) {
		if (fenceSpriteRenderers != null) {
			Sprite sprite = Resources.Load<Sprite>(interiorPath + buildingId);
			for (int i = 0, max = fenceSpriteRenderers.Length; i < max; ++i) {
				fenceSpriteRenderers[i].sprite = sprite;
			}
		}
    }

    /// <summary>
    /// Removes entries in reverse order so that RemoveAt keeps the remaining indices valid.
    /// </summary>
    public void Destroy() {
        for (int i = buildingList.Count - 1; i >= 0; --i) {
            if (buildingList[i] != null) {
                DestroyObject(buildingList[i].gameObject);
                buildingList[i] = null;
                buildingList.RemoveAt(i);
            }
        }
        for (int i = catSpriteList.Count - 1; i >= 0; --i) {
            if (catSpriteList[i] != null) {
                DestroyObject(catSpriteList[i].gameObject);
                catSpriteList[i] = null;
                catSpriteList.RemoveAt(i);
            }
        }
    }
}
