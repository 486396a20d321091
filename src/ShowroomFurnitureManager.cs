/*
 * Places one showroom furniture piece on the isometric grid by its master record. It sets the
 * piece's position, mirroring and depth, replaces the building prefab, sets the sprite draw order,
 * and sets the collider footprint. The offsets derive from the record's two size values.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShowroomFurnitureManager : MonoBehaviour {

	const string prefabName = "Animation/Building_";

	[SerializeField]
	GameObject buildingObject;
	[SerializeField] EditPolygonColliderCity editPolygonColliderCity;
	public Mst_Building mstBuilding;

	public void SetInfo(int itemNo, int x, int y, int r){
		// An unknown itemNo returns early and leaves the current prefab, position and collider as
		// they were.
		mstBuilding = SaveData.instance.GetMstBuilding(itemNo);
		if (mstBuilding == null) {
			return;
		}
		float sizex = mstBuilding.size1;
		float sizey = mstBuilding.size2;

		// Centres a footprint of size1 by size2 cells on its anchor. For example, sizes 3 and 1
		// give (0.5, 0.5), which becomes 39.5 and 20 once scaled by 79 and 40 below.
		Vector2 tempV2 = new Vector2 ((sizex - sizey) * 0.25f, (sizex + sizey - 2) * 0.25f);
		if (r == 1) {
			tempV2.x = -tempV2.x;
			// Rotation 1 mirrors both the offset and the whole object horizontally.
			transform.SetLocalScaleX (-1);

		}

		Vector3 tempPosition = new Vector3 ();
		tempPosition.x = tempV2.x * 79 + x;
		tempPosition.y = tempV2.y * 40 + y;
		int sortingOrder = 0;

		// Integer division gives 10 units of depth per 10 units of y. For example, y = 125 gives
		// order 12 and z = -120.
		sortingOrder = y / 10;

		tempPosition.z = -sortingOrder * 10;

		if (buildingObject != null) {
			Destroy(buildingObject);
			buildingObject = null;
		} 
		buildingObject = Instantiate (Resources.Load<GameObject> (prefabName + itemNo.ToString ())) as GameObject;
		buildingObject.transform.SetParent (transform, false);
		buildingObject.transform.SetLocalPosition (0, 0, 0);
		// The child is reset to the parent's origin at unit scale, so the parent's position and
		// mirror carry over to it.
		buildingObject.transform.SetLocalScale (1);

		transform.SetLocalPosition (tempPosition);

		List<SpriteRenderer> tempList = buildingObject.GetComponent<FurnitureAnimation> ().spriteRendererList;
		if (tempList != null) {
			if (CreateShowroomFurniture.Instance != null) {
				tempPosition = CreateShowroomFurniture.Instance.buildingBase.transform.parent.InverseTransformPoint (transform.position);
			} else {
				tempPosition = transform.localPosition;
			}
			// The draw order comes from the position in the building base's parent space when that
			// is available. For example, y = -250 gives order 25.
			sortingOrder = Mathf.RoundToInt (-tempPosition.y) / 10;
			if (mstBuilding.bottom == 1) {
				// Floor-level pieces drop 500 orders, so they draw beneath the others.
				sortingOrder -= 500;
			}
			for (int i = 0, max = tempList.Count; i < max; i++) {
				tempList [i].sortingOrder = sortingOrder;
			}
		}

		if (mstBuilding.entry == 1) {
			// An entry piece gets a zero-size collider.
			sizex = 0;
			sizey = 0;
		}
		editPolygonColliderCity.Set (new Vector2 (sizex, sizey));
		
	}

}
