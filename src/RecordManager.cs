/*
 * Builds a records-and-trophies screen at startup by cloning two template rows, then keeps the
 * play-time row live each frame. Start runs in a fixed order. The drag collider's default height
 * is captured before anything rescales it, and the tab switch sets recordWindowFlag to true. The
 * record rows are then built while that flag selects the record collider. Finally the trophy rows
 * are built with the flag briefly cleared, so the trophy collider is resized. Both lists stack
 * rows downward from their template's position and stretch a drag collider to the row count, with
 * tempVec as a scratch vector shared by those steps.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class RecordManager : MonoBehaviour {
	Vector3 tempVec;

	public Camera draggableCamera;

	public GameObject recordTabFilter; //レコードタブのフィルター
	public GameObject trophyTabFilter; //トロフィータブのフィルター
	public GameObject recordWindow; //レコードのインデックスが格納されたウィンドウ
	public GameObject trophyWindow; //トロフィーのインデックスが格納されたウィンドウ
	/// <summary>
	/// True while the record window is shown. It starts false, so the first SwitchTab("Record") is
	/// not treated as already shown.
	/// </summary>
	bool recordWindowFlag;

	/// <summary>
	/// Built rows in display order. Index 0 is the play-time row that UpdateRecord rewrites every
	/// frame.
	/// </summary>
	List<RecordIndex> recordIndexList = new List<RecordIndex>();
	public RecordIndex recordIndexOriginal;
	/// <summary>
	/// Vertical spacing between stacked rows, in the template's local units.
	/// </summary>
	public float recordIndexHeight;


	#region Trophy
	List<TrophyIndex> trophyIndexList = new List<TrophyIndex>();
	public TrophyIndex trophyIndexOriginal;
	public float trophyIndexHeight;
	#endregion

	//カメラドラッグコライダー
	public UIDragCamera cameraDragCollider_record;
	public UIDragCamera cameraDragCollider_trophy;
	/// <summary>
	/// The drag collider's local y scale from the scene, read in Start before any resize; both
	/// colliders grow from this base.
	/// </summary>
	float cameraDragColliderDefHeight;

	void Start () {
		InitCameraDragCollider();
		InitTab();
		InitRecord();
		InitTrophy();
	}
	
	void Update () {
		UpdateRecord();
	}

	void InitTab() {
		//デフォルトはレコード表示
		SwitchTab("Record");
	}

	/// <summary>
	/// The camera reset runs before the early return, so choosing the tab already shown still
	/// scrolls back to the top. A name matching neither case leaves the flag unchanged and just
	/// reapplies the current tab's filters and windows.
	/// </summary>
	void SwitchTab(string tabName) {
		//ドラッグカメラ位置初期化
		draggableCamera.transform.localPosition = Vector3.zero;

		//タブを切り替える
		switch(tabName) {
			case "Record":
				if(recordWindowFlag) {return;} //表示しているのが表示対象だったら戻る
				recordWindowFlag = true;
				break;
			case "Trophy":
				if(!recordWindowFlag) {return;} //表示しているのが表示対象だったら戻る
				recordWindowFlag = false;
				break;
		}

		//タブのフィルターオブジェクトをアクティブにする
		if(recordWindowFlag) {
			if(recordTabFilter.activeSelf) {recordTabFilter.SetActive(false);}
			if(!trophyTabFilter.activeSelf) {trophyTabFilter.SetActive(true);}
		} else {
			if(!recordTabFilter.activeSelf) {recordTabFilter.SetActive(true);}
			if(trophyTabFilter.activeSelf) {trophyTabFilter.SetActive(false);}
		}

		//ウインドウをアクティブにする
		if(!recordWindowFlag) {
			if(recordWindow.activeSelf) {recordWindow.SetActive(false);}
			if(!trophyWindow.activeSelf) {trophyWindow.SetActive(true);}			
		} else {
			if(!recordWindow.activeSelf) {recordWindow.SetActive(true);}
			if(trophyWindow.activeSelf) {trophyWindow.SetActive(false);}			
		}
	}

	void InitRecord() {
		// Instantiate copies the active state, so the template is shown while cloning and hidden
		// afterwards, leaving only the clones visible.
		if(!recordIndexOriginal.gameObject.activeSelf) {recordIndexOriginal.gameObject.SetActive(true);} //コピー対象の表示

		// The int cast drops fractional seconds before TimeSpan prints hours, minutes and seconds;
		// 3725.8 becomes 01:02:05, with a day prefix past 24 hours.
		TimeSpan playTimeSpan = TimeSpan.FromSeconds((int)SaveData.instance.data.playTime);

		AddRecordIndex("Play time", playTimeSpan.ToString());
		AddRecordIndex("Logins", SaveData.instance.data.loginTotal.ToString());
		// Cleared stages are counted as the number of entries in stageStars.
		AddRecordIndex("Clear stage", SaveData.instance.data.stageStars.Count.ToString());
		AddRecordIndex("Endless score", SaveData.instance.data.endressScore.ToString());

		if(recordIndexOriginal.gameObject.activeSelf) {recordIndexOriginal.gameObject.SetActive(false);} //コピー対象の非表示

		// Row i sits i * recordIndexHeight below the template, so a template y of 100 and a height
		// of 60 place the four rows at 100, 40, -20 and -80.
		for(int i=0;i<recordIndexList.Count;i++) {
			tempVec = recordIndexList[i].transform.localPosition;
			tempVec.y = recordIndexOriginal.transform.localPosition.y - (i * recordIndexHeight);
			recordIndexList[i].transform.localPosition = tempVec;
		}

		// recordWindowFlag is true here because InitTab has already run, so this call resizes the
		// record collider.
		UpdateCameraDragColliderHeight(recordIndexList.Count);
	}

	void UpdateRecord() {
		// Reads the running total from MainManager rather than the saved value used at build time,
		// so the shown play time advances while the screen is open.
		TimeSpan playTimeSpan = TimeSpan.FromSeconds((int)MainManager.instance.playTimeTotal);
		// Index 0 depends on Play time being the first row added in InitRecord; reordering those
		// calls would overwrite a different row.
		recordIndexList[0].valueText.text = playTimeSpan.ToString();
	}

	void AddRecordIndex(string titleText, string valueText) {
		GameObject obj = (GameObject)Instantiate(recordIndexOriginal.gameObject);
		RecordIndex ri = obj.GetComponent<RecordIndex>();
		// Clones join the template's parent and copy its local position and scale; InitRecord
		// spreads them out afterwards.
		ri.transform.parent = recordIndexOriginal.transform.parent;
		ri.transform.localPosition = recordIndexOriginal.transform.localPosition;
		ri.transform.localScale = recordIndexOriginal.transform.localScale;
		ri.titleText.text = titleText;
		ri.valueText.text = valueText;
		recordIndexList.Add(ri);
	}

	#region Trophy
	void InitTrophy() {
		if(!trophyIndexOriginal.gameObject.activeSelf) {trophyIndexOriginal.gameObject.SetActive(true);}

		// Play time
		AddTrophyIndex("1 hour play", SaveData.instance.data.playTime >= 3600);
		// playTime is in seconds at 3600 per hour, and a trophy is earned once the saved total
		// reaches its threshold, so 3 hours needs 10800.
		AddTrophyIndex("3 hour play", SaveData.instance.data.playTime >= 3600 * 3);
		AddTrophyIndex("5 hour play", SaveData.instance.data.playTime >= 3600 * 5);
		AddTrophyIndex("7 hour play", SaveData.instance.data.playTime >= 3600 * 7);
		AddTrophyIndex("10 hour play", SaveData.instance.data.playTime >= 3600 * 10);
		AddTrophyIndex("15 hour play", SaveData.instance.data.playTime >= 3600 * 15);
		AddTrophyIndex("20 hour play", SaveData.instance.data.playTime >= 3600 * 20);
		AddTrophyIndex("30 hour play", SaveData.instance.data.playTime >= 3600 * 30);
		AddTrophyIndex("40 hour play", SaveData.instance.data.playTime >= 3600 * 40);
		AddTrophyIndex("50 hour play", SaveData.instance.data.playTime >= 3600 * 50);
		AddTrophyIndex("60 hour play", SaveData.instance.data.playTime >= 3600 * 60);
		AddTrophyIndex("75 hour play", SaveData.instance.data.playTime >= 3600 * 75);
		AddTrophyIndex("100 hour play", SaveData.instance.data.playTime >= 3600 * 100);
		AddTrophyIndex("150 hour play", SaveData.instance.data.playTime >= 3600 * 150);
		AddTrophyIndex("300 hour play", SaveData.instance.data.playTime >= 3600 * 300);

		// Login
		AddTrophyIndex("3 logins", SaveData.instance.data.loginTotal >= 3);
		// Each login trophy compares loginTotal with >=, so a total of 10 earns the 3, 5 and 10
		// trophies.
		AddTrophyIndex("5 logins", SaveData.instance.data.loginTotal >= 5);
		AddTrophyIndex("10 logins", SaveData.instance.data.loginTotal >= 10);
		AddTrophyIndex("20 logins", SaveData.instance.data.loginTotal >= 20);
		AddTrophyIndex("30 logins", SaveData.instance.data.loginTotal >= 30);
		AddTrophyIndex("50 logins", SaveData.instance.data.loginTotal >= 50);
		AddTrophyIndex("100 logins", SaveData.instance.data.loginTotal >= 100);
		AddTrophyIndex("150 logins", SaveData.instance.data.loginTotal >= 150);
		AddTrophyIndex("200 logins", SaveData.instance.data.loginTotal >= 200);
		AddTrophyIndex("300 logins", SaveData.instance.data.loginTotal >= 300);
		AddTrophyIndex("400 logins", SaveData.instance.data.loginTotal >= 400);
		AddTrophyIndex("500 logins", SaveData.instance.data.loginTotal >= 500);
		AddTrophyIndex("600 logins", SaveData.instance.data.loginTotal >= 600);
		AddTrophyIndex("750 logins", SaveData.instance.data.loginTotal >= 750);
		AddTrophyIndex("1000 logins", SaveData.instance.data.loginTotal >= 1000);

		// stages
		AddTrophyIndex("3 stage clear", SaveData.instance.data.stageStars.Count >= 3);
		// Stage trophies use the same stageStars entry count shown in the Clear stage record.
		AddTrophyIndex("5 stage clear", SaveData.instance.data.stageStars.Count >= 5);
		AddTrophyIndex("10 stage clear", SaveData.instance.data.stageStars.Count >= 10);
		AddTrophyIndex("15 stage clear", SaveData.instance.data.stageStars.Count >= 15);
		AddTrophyIndex("20 stage clear", SaveData.instance.data.stageStars.Count >= 20);
		AddTrophyIndex("30 stage clear", SaveData.instance.data.stageStars.Count >= 30);
		AddTrophyIndex("40 stage clear", SaveData.instance.data.stageStars.Count >= 40);
		AddTrophyIndex("50 stage clear", SaveData.instance.data.stageStars.Count >= 50);
		AddTrophyIndex("60 stage clear", SaveData.instance.data.stageStars.Count >= 60);
		AddTrophyIndex("70 stage clear", SaveData.instance.data.stageStars.Count >= 70);
		AddTrophyIndex("80 stage clear", SaveData.instance.data.stageStars.Count >= 80);
		AddTrophyIndex("100 stage clear", SaveData.instance.data.stageStars.Count >= 100);
		AddTrophyIndex("110 stage clear", SaveData.instance.data.stageStars.Count >= 110);
		AddTrophyIndex("120 stage clear", SaveData.instance.data.stageStars.Count >= 120);
		AddTrophyIndex("150 stage clear", SaveData.instance.data.stageStars.Count >= 150);

		if(trophyIndexOriginal.gameObject.activeSelf) {trophyIndexOriginal.gameObject.SetActive(false);}

		//トロフィーインデックスのポジションをセット
		for(int i=0;i<trophyIndexList.Count;i++) {
			// Uses the same layout rule as the record rows, spaced by trophyIndexHeight.
			tempVec = trophyIndexList[i].transform.localPosition;
			tempVec.y = trophyIndexOriginal.transform.localPosition.y - (i * trophyIndexHeight);
			trophyIndexList[i].transform.localPosition = tempVec;
		}

		// UpdateCameraDragColliderHeight picks its collider from recordWindowFlag. The flag is
		// forced to false for this one call and then restored, so the record tab stays selected.
		bool prevRecordWindowFlag = recordWindowFlag;
		recordWindowFlag = false;
		UpdateCameraDragColliderHeight(trophyIndexList.Count);
		recordWindowFlag = prevRecordWindowFlag;
	}

	void AddTrophyIndex(string titleText, bool trophyFlag) {
		GameObject obj = (GameObject)Instantiate(trophyIndexOriginal.gameObject);
		TrophyIndex ti = obj.GetComponent<TrophyIndex>();
		ti.transform.parent = trophyIndexOriginal.transform.parent;
		ti.transform.localPosition = trophyIndexOriginal.transform.localPosition;
		ti.transform.localScale = trophyIndexOriginal.transform.localScale;
		ti.titleText.text = titleText;
		// Earned trophies are drawn untinted; unearned ones keep white RGB and only lose alpha.
		if(!trophyFlag) {
			ti.trophy.color = new Color(1, 1, 1, 0.3f); //不透明度30%
		} else {
			ti.trophy.color = Color.white; //白
		}
		trophyIndexList.Add(ti);
	}
	#endregion

	void InitCameraDragCollider() {
		// The height is read from the record collider only and then reused as the base for the
		// trophy collider too.
		cameraDragColliderDefHeight = cameraDragCollider_record.transform.localScale.y;
	}

	void UpdateCameraDragColliderHeight(int indexCount) {
		// Height grows by the template row's y scale for each row, so a base of 2, a row scale of
		// 1 and 4 rows give 6.
		if(recordWindowFlag) {
			tempVec = cameraDragCollider_record.transform.localScale;
			tempVec.y = cameraDragColliderDefHeight + (indexCount * recordIndexOriginal.transform.localScale.y);
			cameraDragCollider_record.transform.localScale = tempVec;
		} else {
			tempVec = cameraDragCollider_trophy.transform.localScale;
			tempVec.y = cameraDragColliderDefHeight + (indexCount * recordIndexOriginal.transform.localScale.y);
			cameraDragCollider_trophy.transform.localScale = tempVec;
		}
	}
}
