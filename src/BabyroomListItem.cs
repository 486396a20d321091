/*
 * Drives one row of the baby-room list. Two setup entry points serve the two list modes: the plain
 * list shows fostering and grown badges with its button disabled, and the next-baby list hides
 * both badges and leaves the button clickable only when the row is unlocked. Both go through
 * SetIcon, which stores the row's identifiers and picks the icon, baby badge and scale. A tap
 * passes the stored animalId to the window.
 */
using UnityEngine;

public class BabyroomListItem : MonoBehaviour {

	//! 生物園画面クラス
	[SerializeField]
	private BabyroomListWindow babyroomListWindow;

	// 生物園画面用生物アイコン
	[SerializeField]
	private UISprite animalIcon;

	// 生物園画面用育成中オブジェクト
	[SerializeField]
	private GameObject fosteringObject;
	// 生物園画面用育成成長オブジェクト
	[SerializeField]
	private GameObject growthObject;

	// 生物園画面用鍵アイコン
	[SerializeField]
	private GameObject lockObject;
	// 生物園画面用赤ちゃんフラグ
	[SerializeField]
	private UISprite babyIcon;
	// 生物園画面用ボタンBox
	[SerializeField]
	private BoxCollider buttonCollider;

	/// <summary>
	/// Filled in by SetIcon on every setup; rows are reused, so these always reflect the latest
	/// data.
	/// </summary>
	[System.NonSerialized]
	public int animalId;
	[System.NonSerialized]
	public int identityNo;
	[System.NonSerialized]
	public int babyFlag;
	[System.NonSerialized]
	public bool possesionFlag;

	/// <summary>
	/// Badges follow state05: -1 shows fostering, any positive value shows grown, and 0 shows
	/// neither.
	/// </summary>
	public void CreateBabyroomList(Tbl_User_Item userAnimal){		
		this.SetIcon(userAnimal.item_id, userAnimal.state03, userAnimal.state05, false);
		// 育成中
		fosteringObject.SetActive(userAnimal.state05 == -1);
		// 育成完了
		growthObject.SetActive(userAnimal.state05 > 0);
		// ボタン
		buttonCollider.enabled = false;
	}

	public void CreateNextBaby(Tbl_User_Item userAnimal, bool possesionFlag){
		this.SetIcon(userAnimal.item_id, userAnimal.state03, userAnimal.state05, possesionFlag);
		// 育成中
		fosteringObject.SetActive(false);
		// 育成完了
		growthObject.SetActive(false);
		// ボタン
		buttonCollider.enabled = !lockObject.activeSelf;
	}
	
	private void SetIcon(int animalId, int identityNo, int babyFlag, bool possesionFlag) {
		this.animalId = animalId;
		this.identityNo = identityNo;
		this.babyFlag = babyFlag;
		this.possesionFlag = possesionFlag;
		// For an id of 0 or less the sprite name is left unchanged, so a reused row keeps its
		// previous icon.
		if (animalId > 0) {
			// 猫・宇宙人・モンスター
			animalIcon.spriteName = CatManager.GetImageNameNGUI (animalId);
		}
		// Scale by babyFlag: 1 gives BabyRoom_Icon2 at full size, above 1 gives BabyRoom_Icon at
		// 0.7, below 0 hides the badge but still shrinks to 0.7, and 0 hides the badge at full
		// size.
		float scale = 1.0f;
		if(babyIcon != null) {
			babyIcon.gameObject.SetActive(babyFlag > 0);
			if(babyIcon.gameObject.activeSelf) {
				// 赤ちゃんフラグ
				if (babyFlag == 1) {
					babyIcon.spriteName = "BabyRoom_Icon2";
				} else {
					babyIcon.spriteName = "BabyRoom_Icon";
					scale = 0.7f;
				}
			}
		}
		if (babyFlag < 0) {
			scale = 0.7f;
		}
		animalIcon.transform.SetLocalScale(scale);
		
		// The lock is shown when possesionFlag is true.
		if(lockObject != null) lockObject.SetActive(possesionFlag);
	}

	public void SelectAnimal(){
		babyroomListWindow.SelectNextbaby(animalId);
		
	}
}
