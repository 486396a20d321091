/*
 * Fetches the posted user stages for this device and lays them out as UserStage clones. Start
 * destroys earlier clones and starts the JSON request. On success, each entry is copied into a
 * clone of stageBase and initialized, and the template is hidden afterwards. A failed request or
 * null JSON leaves the list empty.
 */
using UnityEngine;
using System.Collections.Generic;
using ObveZa.MonoBehaviour.WWW.Json;

public class UserStageManager : MonoBehaviour {
	//------------------------------------------------------------
	// メンバ宣言
	//------------------------------------------------------------
	public UserStage stageBase;

	//座標ずれ
	private float OffsetY = 260f;

	private List<UserStage> stageList = new List<UserStage>();

	//------------------------------------------------------------
	// メソッド
	//------------------------------------------------------------
	void Start() {
		LoadUserStage();
	}

	void Update() {
	
	}

	private void LoadUserStage() {
		//リスト初期化
		for (int i = 0; i < stageList.Count; i++) {
			Destroy(stageList[i].gameObject);
		}
		stageList.Clear ();
		
		//DB読み込み
		var op1 = JsonManager.Create(URL.LosdPostingStageList, LoadWebDataSuccess, LoadWebDataFailure,null, "device_id", Global.deviceId);
		op1.Start();
	}

	private void LoadWebDataSuccess(JsonOperation jo) {
		
		StageDataList contentsJson
		= jo.GetJson<StageDataList>();
		
		if ( contentsJson == null ) {
			return;
		}

		// The template is made active while cloning so each clone starts active, then hidden again
		// at the end.
		stageBase.gameObject.SetActive (true);
		//ページが最後まで読み込まれた時のデータ処理
		for (int i = 0; i < contentsJson.stageList.Length; i++) {
			Vector3 pos;
			UserStage clone = Instantiate( stageBase.gameObject ).GetComponent<UserStage>();
			clone.transform.parent = stageBase.transform.parent;
			
			//座標を調整する
			pos = stageBase.transform.localPosition;
			// Two columns: even entries at the template's x, odd ones mirrored to -x, each pair
			// one 260-unit row lower; e.g. entry 3 goes to -x, one row down.
			pos.x = (i % 2 == 0) ? stageBase.transform.localPosition.x : -stageBase.transform.localPosition.x;
			pos.y = stageBase.transform.localPosition.y - OffsetY * (i / 2);
			clone.transform.localPosition = pos;
			//ブロックベースと同様の大きさに
			clone.transform.localScale = stageBase.transform.localScale;
			
			//jsonstage情報を渡す
			clone.data = contentsJson.stageList[i].stage_data;
			clone.userName = contentsJson.stageList[i].user_name;
			clone.id = contentsJson.stageList[i].id;
			clone.Init();

			stageList.Add(clone);
		}
		stageBase.gameObject.SetActive (false);
	}

	private void LoadWebDataFailure(JsonOperation jo) {
	}
	
	/// <summary>
	/// Field names mirror the JSON keys; only id, user_name and stage_data are read here.
	/// </summary>
	public class StageData {
		//ID
		public int id;
		//ユーザーID
		public int user_id;
		//ユーザー名
		public string user_name;
		//プレイ回数
		public int play_count;
		//★３獲得回数
		public int star3;
		//★２獲得回数
		public int star2;
		//★獲得回数
		public int star1;
		//いいね獲得数
		public int good;
		//ステージデータ
		public string stage_data;
	}

	[System.Serializable]
	public class StageDataList {
		public StageData[] stageList;
	}
}
