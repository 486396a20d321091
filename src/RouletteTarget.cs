/*
 * Each frame, sets itemObject's world rotation back to zero so the item stays upright as its
 * parents turn.
 */
using UnityEngine;

public class RouletteTarget:MonoBehaviour{
	public GameObject itemObject;
	public UISprite itemSprite;
	public UILabel itemNum;
	public UISprite frameSprite;
	Vector3 rot;

	void Start () {
	}
	
	void Update () {
		itemObject.gameObject.transform.eulerAngles = Vector3.zero;
	}
}
