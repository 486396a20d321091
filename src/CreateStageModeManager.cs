/*
 * Drives a 9×11 stage editor scene. Awake logs a category 1 user action. Start loads any saved
 * layout from PlayerPrefs, builds the grid and reads the starting touch count. Every frame, Update
 * copies CreateBlock's static clear targets and the touch count into labels. ExportStage and End
 * turn the grid and touch count into one quoted text record and store it in three places: the
 * static createStageData, StageData and PlayerPrefs. ExportStage stores it only after its checks
 * pass, then sets StageModeManager.TryFlag. End stores it without checks and loads the stage
 * select scene.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using ObveZa.MonoBehaviour.WWW.Json;
using LitJson;

public class CreateStageModeManager : MonoBehaviour {

	#region

	public enum GameMode{
		Init,
		Game,
		Clear,
		Result,
		GameOver,
		Miss,
		Stop,
		End,
	}
	GameMode initMode;
	/// <summary>
	/// Static, so Stop and CloseMenu change one mode shared by every instance and by other classes.
	/// </summary>
	public static GameMode gameMode;

	// ステージのリスト
	List<Tbl_Stage> listStage;

	/// <summary>ブロック数表示ラベル</summary>
	[SerializeField]
	UILabel blockNumLabel;

	/// <summary>残タッチ数表示ラベル</summary>
	[SerializeField]
	UILabel restTouchLabel;

	/// <summary>入力残タッチ数表示ラベル</summary>
	[SerializeField]
	UIInput inputRestTouchLabel;

	/// <summary>入力残タッチ数OKウィンドウ</summary>
	[SerializeField]
	MessageWindow inputRestTouchWindow;

	//クリア条件

	[SerializeField]
	GameObject clearPanelNum;
	[SerializeField]
	GameObject clearBlockNum;
	[SerializeField]
	GameObject clearFlowerNum;

	[SerializeField]
	UILabel clearPanelNumLabel;
	[SerializeField]
	UILabel clearBlockNumLabel;
	[SerializeField]
	UILabel clearFlowerNumLabel;
	/// <summary>
	/// PlayerPrefs key under which the last exported or ended layout is kept between sessions.
	/// </summary>
	const string ReadCreateStageKey = "read_create_stage_key";

	public int restTouchTotal;
	float restTouchValue;
	public float gametimer;
	public bool clearCondition;

	public CreateBlockManager blockManager;

	bool gameOver;

	/// <summary>エラー文字</summary>
	public UILabel errorLabel;

	/// <summary>エラーウィンドウ</summary>
	public MessageWindow errorWindow;

	/// <summary>攻略ウィンドウ</summary>
	public MessageWindow tryMessageWindow;

	int objBlock;

	#endregion

	#region MonoBehaviour methods

	static bool firstClearFlag = false;

	void Awake () {
		gameMode = GameMode.Init;
		SendAction(true);
	}

	void Start () {

		// A missing key returns string.Empty, so the load step is skipped on first use.
		string strLoadStageData = PlayerPrefs.GetString(ReadCreateStageKey, string.Empty);
		
		if(strLoadStageData != string.Empty)
		{
			StageData.SetTryStageData(strLoadStageData);
		}


		// Runs after any saved layout is handed to StageData and before the touch total is read.
		BlocksInstantiate();

		// 初期タッチ数
		restTouch = int.Parse(StageData.Get((WorldManager.GetStageNumber() - 1), StageData.DataOffset.TouchTotal));
	}

	//ブロックの生成
	void BlocksInstantiate(){

		// The grid size is fixed here; the serializers below depend on numY being 11.
		blockManager.numX = 9;
		blockManager.numY = 11;
		blockManager.StartCreate();
	}

	void Update () {


		// A clear target of zero or less hides its icon, so only targets that are set appear.
		if(CreateBlock.clearPanelNum > 0)
		{
			clearPanelNum.SetActive (true);
			clearPanelNumLabel.text = "X"+CreateBlock.clearPanelNum.ToString();

		}		
		else
		{
			clearPanelNum.SetActive (false);
		}

		if(CreateBlock.clearBlockNum > 0)
		{
			clearBlockNum.SetActive (true);
			clearBlockNumLabel.text = "X"+CreateBlock.clearBlockNum.ToString();
			
		}		
		else
		{
			clearBlockNum.SetActive (false);
		}

		if(CreateBlock.clearFlowerNum > 0)
		{
			clearFlowerNum.SetActive (true);
			clearFlowerNumLabel.text = "X"+CreateBlock.clearFlowerNum.ToString();
		}		
		else
		{
			clearFlowerNum.SetActive (false);
		}


		// Float formatting: a whole value such as 5 shows as "5".
		restTouchLabel.text 	= restTouch.ToString();
	}

	/// <summary>
	/// 残りタッチ数をセットする
	/// </summary>
	/// <returns>残りタッチ数</returns>
	public float restTouch {
		get {
			return restTouchValue;
		}
		set {
			restTouchValue = value;
		}
	}

	void UpdateRestTouch() {
	}

	void RestTouchDecrement() {
		// Nothing stops this from going below zero; ExportStage refuses to save when the count is
		// zero or less.
		restTouch--;
	}

	void InitAnalytics(){

	}


	//ステージセレクトへ
	void StageBack()
	{
		// The flag is cleared before use, so the next-stage motion is requested at most once per
		// set.
		if(firstClearFlag)
		{
			firstClearFlag = false;
			StageMapManager.SetNextStageMotion();
		}
		StageSelectManager.ReadyWindowStartOpen = false;
		SceneManager2.instance.Load("StageSelect000");

	}

	void Stop()
	{
		gameMode = GameMode.Stop;
	}

	void CloseMenu()
	{
		gameMode = GameMode.Game;
	}
	
	/// <summary>
	/// 結果画面のフッターに引分でアイコンを表示させる
	/// </summary>
	/// <param name="percentage">％指定</param>
	void SetResultFooterIconAd(List<GameObject> list, int percentage, int dispNum) {
		// ％指定の抽選
		if(UnityEngine.Random.Range(0, 100) < percentage) {
			// Random.Range(0, 100) gives 0 to 99, so a percentage of 30 passes on 30 of 100
			// values. A percentage of 0 never passes and 100 always does.
			for (int j = 0, jmax = list.Count; j < jmax; j++) {
				if (list[j] == null) {	// 無ければ未処理
					continue;
				}
				// Indexes count null slots too, so dispNum 2 with list[0] null activates only
				// list[1].
				if (j < dispNum) {
					list[j].SetActive(true);
				}
			}
		}
	}

	void ExportStage()
	{
		objBlock = 0;

		int clearNumTotal = CreateBlock.clearBlockNum+CreateBlock.clearFlowerNum+CreateBlock.clearPanelNum;

		string Blockmode = string.Empty;

		// Skips the first and last grid rows. With numY 11, rows 1 to 9 are written, each as numX
		// characters taken from ModeString.
		for(int i = 1; i < blockManager.numY-1; i++)
		{
			Blockmode += "\"";

			for(int j = 0; j < blockManager.numX; j++)
			{
				Blockmode += CreateBlock.ModeString[blockManager.blocks[i,j].blockmode];
			}
			Blockmode += "\"+\n";
		}

		// The record is built before validation, so a failed check discards it and stores nothing.
		string createStageDatatmp = "\"5\",\n";
		createStageDatatmp 		+= "\""+restTouch+"\",\n";
		createStageDatatmp 		+= "\"0\",\n";
		createStageDatatmp 		+= "\"1000\",\n";
		createStageDatatmp 		+= "\"2000\",\n";
		createStageDatatmp 		+= "\"0\",\n";
		createStageDatatmp 		+= "\"0\",\n";
		createStageDatatmp 		+= "\"0\",\"0\",\"0\",\n";
		createStageDatatmp 		+= "\"0\",\"0\",\"0\",\"0\",\"0\",\"0\",\n";
		// Fixed rows stand in for the two skipped grid rows, giving 11 rows in all.
		createStageDatatmp 		+= "\"ggggggggg\"+\n";
		createStageDatatmp 		+= Blockmode;
		createStageDatatmp 		+= "\"ggggggggg\",";

		// The checks run in order and the first failure shows its localized message and returns.
		if (restTouch <= 0) {	// 残タッチ数が0以下だったら
			errorLabel.text = LocalizationCustom.Get("631", LocalizationCustom.LocalizeType.Normal);
			errorWindow.Open();
			return;
		}
		if (clearNumTotal <= 0) {	// 指定のブロック数が0だったら
			errorLabel.text = LocalizationCustom.Get("632", LocalizationCustom.LocalizeType.Normal);
			errorWindow.Open();
			return;
		}

		// A layout that CheckClearBlock reports as already cleared is rejected.
		if(blockManager.CheckClearBlock()){		// ゴールしているか

			errorLabel.text = LocalizationCustom.Get("633", LocalizationCustom.LocalizeType.Normal);
			errorWindow.Open();
			return;
		}

		createStageData = createStageDatatmp;

		StageData.SetTryStageData(createStageDatatmp);
		PlayerPrefs.SetString(ReadCreateStageKey,createStageDatatmp);

		
		StageModeManager.TryFlag = true;
		tryMessageWindow.Open();

	}

	/// <summary>
	/// Holds the last saved record so other classes can read it without an instance.
	/// </summary>
	public static string  createStageData;
	//ステージセレクトへ戻る
	void End()
	{

		// Same serialization as ExportStage, but with no validation, so an invalid layout is still
		// saved before leaving.
		string Blockmode = string.Empty;

		for(int i = 1; i < blockManager.numY-1; i++)
		{
			Blockmode += "\"";

			for(int j = 0; j < blockManager.numX; j++)
			{
				Blockmode += CreateBlock.ModeString[blockManager.blocks[i,j].blockmode];
			}
			Blockmode += "\"+\n";
		}

		string createStageDatatmp = "\"5\",\n";
		createStageDatatmp 		+= "\""+restTouch+"\",\n";
		createStageDatatmp 		+= "\"0\",\n";
		createStageDatatmp 		+= "\"1000\",\n";
		createStageDatatmp 		+= "\"2000\",\n";
		createStageDatatmp 		+= "\"0\",\n";
		createStageDatatmp 		+= "\"0\",\n";
		createStageDatatmp 		+= "\"0\",\"0\",\"0\",\n";
		createStageDatatmp 		+= "\"0\",\"0\",\"0\",\"0\",\"0\",\"0\",\n";
		createStageDatatmp 		+= "\"ggggggggg\"+\n";
		createStageDatatmp 		+= Blockmode;
		createStageDatatmp 		+= "\"ggggggggg\",";


		createStageData = createStageDatatmp;

		StageData.SetTryStageData(createStageDatatmp);
		PlayerPrefs.SetString(ReadCreateStageKey,createStageDatatmp);

		SceneManager2.instance.Load("StageSelect000");
	}

	#endregion

	#region Networck

	public void SendActionTestStage()
	{
		SendAction(false);
	}

	public void SendAction(bool createStage)
	{
		List<string> para = new List<string> ();
		para.Add ("device_id");
		para.Add (Global.deviceId);
		para.Add ("action_category");
		
		// Category 1 is logged from Awake and category 2 from SendActionTestStage.
		int action_category = 1;
		if(createStage)
		{
			action_category = 1;
		}else{
			action_category = 2;
		}
		string action_category_str = action_category.ToString();
		para.Add (action_category_str);

		para.Add ("app_ver");
		para.Add ("3");

		// para alternates key and value: device_id, action_category and app_ver.
		JsonOperation json = JsonManager.Create (URL.InsertUserAction_2, para.ToArray ());
		// 上記urlにparaを送信するプログラム
		json.Start ();
	}

	#endregion

	#region RestTouch Window

	/// <summary>
	/// 残タッチ数ウィンドウ開く
	/// </summary>
	public void RestTouchWindowOpen() {
		// Fills the input with the current count so the window opens showing it.
		inputRestTouchLabel.value = restTouch.ToString();
		inputRestTouchWindow.Open();
	}

	/// <summary>
	/// 残タッチ数ウィンドウOK
	/// </summary>
	public void RestTouchWindowClose() {
		int inputRestTouch;
		// Text that is not an integer leaves restTouch unchanged, but the window still closes.
		if (int.TryParse(inputRestTouchLabel.value, out inputRestTouch)) {
			restTouch = inputRestTouch;
		}
		inputRestTouchWindow.Close();
	}

	#endregion
}
