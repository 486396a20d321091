using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ステージ画面の進行
/// ステージデータから手数・時間・目標を読み、会話とミッションの表示のあとゲームを始め、
/// クリアかゲームオーバーで結果を出して星を保存する
/// </summary>
public class StageModeManager : GameManager
{
	public enum GameMode
	{
		Init,
		Talk,
		Mission,
		Game,
		Clear,
		GameOver,
		Result,
		End,
	}

	/// <summary>
	/// ステージのトレジャー(クリアでもらえるアイテム)
	/// </summary>
	public class StageTreasureItem
	{
		public BuyDiamondWindow.Category category;
		public int id;
		public int num;

		public StageTreasureItem(BuyDiamondWindow.Category category, int id, int num)
		{
			this.category = category;
			this.id = id;
			this.num = num;
		}
	}

	// 開始までの待ち時間
	private const float StartWaitTime = 0.5f;
	// ミッション表示の最長時間
	private const float MissionWaitTime = 3.0f;
	// 終了から結果までの待ち時間
	private const float FinishWaitTime = 1.0f;
	// 残り手数1つのボーナス
	private const int RestTouchBonusScore = 100;
	// 手数追加アイテムで増える手数
	private const int AddTouchItemNum = 5;
	// 時間追加アイテム・ブロックで増える時間
	private const float AddTimeItemNum = 10.0f;
	private const float AddTimeBlockNum = 3.0f;
	// 残り手数の注意
	private const int RestTouchWarning = 5;
	// チュートリアルのパズルの説明画像
	private const string TutorialPaperName = "1";
	// ステージ作成のシーン
	public const string CreateStageSceneName = "CreateStage";

	public static GameMode gameMode;

	// ステージ作成のステージ(投稿されたステージ)
	public static bool CreateFlag = false;
	// ステージ作成からのお試し
	public static bool TryFlag = false;
	// バトルイベント
	public static bool BattleFlag = false;
	// ギルドイベント
	public static bool GuildFlag = false;
	// ウィークリーイベント
	public static bool WeeklyEvent = false;
	// スコアを積み上げるイベント
	public static bool AccumulationEventFlag = false;
	// ステージ中の広告を隠すか
	public static bool StageAdForceHide = false;

	// 対戦相手
	public static int EnemyId = 0;
	public static string EnemyName = string.Empty;
	public static int EnemyScore = 0;
	public static int EnemyCatNo = 1;
	public static int EnemyBedNo = 0;

	// 投稿されたステージの作者とID
	public static string ProducerName = string.Empty;
	public static string Psid = string.Empty;

	// ステージのトレジャー
	public static StageTreasureItem stageTreasureItem = null;

	// 会話
	public TalkEvent talkEvent;
	// ミッションウィンドウ
	public MissionWindow missionWindow;
	// 結果の星
	public StarManager starManager;
	// 説明画像(チュートリアル)
	public ResourcesBytesLoader paperResources;

	// 目標スコア(星1)と星2、星3のスコア
	public int scoreStar1;
	public int scoreStar2;
	public int scoreStar3;
	// 色ごとの残り消去数
	public List<int> colorRestTotals = new List<int>();
	// 色付きの花のステージか
	public bool ColorFlower;

	// 手数
	[HideInInspector]
	public int touchTotal;
	// 制限時間
	[HideInInspector]
	public float timeTotal;
	// クリアしたか
	[HideInInspector]
	public bool clearFlag;
	// 取った星の数
	[HideInInspector]
	public int starTotal;

	private int restTouchValue;
	private float waitTimer;
	private bool goalFlag;
	private bool firstClearFlag;
	private int prevStarTotal;
	private bool menuStopFlag;

	void Awake()
	{
		gameMode = GameMode.Init;
		Time.timeScale = 1f;
		if (blockManager != null)
		{
			blockManager.stageModeManager = this;
		}
		if (timeGauge != null)
		{
			timeGauge.stageModeManager = this;
		}
		if (talkEvent != null)
		{
			talkEvent.stageModeManager = this;
		}
		if (missionWindow != null)
		{
			missionWindow.stageModeManager = this;
			missionWindow.blockManager = blockManager;
		}

		//町から直接来たとき(まだステージを選んでいない)はマップが最初に選ぶのと同じ次のステージ
		if (WorldManager.GetStageNumber() < 1)
		{
			WorldManager.SetStageNumber(WorldManager.GetStageStarsCount() + 1);
		}
		InitStageData();
		UseLife();
		//盤面だけ(結果ウィンドウなどの初期化は全部のAwakeのあとにGameManager.Startがする)
		blockManager.Init();
		UseItem();
		InitGoal();
		UpdateRestTouchLabel();
	}

	new void Update()
	{
		base.Update();
		UpdateStop();
		switch (gameMode)
		{
			case GameMode.Init:
				waitTimer += Time.deltaTime;
				if (waitTimer >= StartWaitTime)
				{
					waitTimer = 0;
					OpenTalk();
				}
				break;
			case GameMode.Mission:
				waitTimer += Time.deltaTime;
				if (missionWindow == null || missionWindow.window == null || !missionWindow.window.openFlag || waitTimer >= MissionWaitTime)
				{
					if (missionWindow != null && missionWindow.window != null && missionWindow.window.openFlag)
					{
						missionWindow.window.Close();
					}
					GameStart();
				}
				break;
			case GameMode.Game:
				UpdateGame();
				break;
			case GameMode.Clear:
			case GameMode.GameOver:
				waitTimer += Time.deltaTime;
				if (waitTimer >= FinishWaitTime)
				{
					waitTimer = 0;
					gameMode = GameMode.Result;
					if (clearFlag && talkEvent != null && !CreateFlag && !TryFlag && !StageData.NotUpdateFlag)
					{
						//クリアの会話のあとに結果
						talkEvent.finishCallMethods.Add(OpenResult);
						talkEvent.Open(true);
					}
					else
					{
						OpenResult();
					}
				}
				break;
		}
		UpdateRestTouchLabel();
	}

	#region 初期化

	/// <summary>
	/// ステージデータを読む
	/// </summary>
	private void InitStageData()
	{
		touchTotal = BlockManager.GetStageDataInt(StageData.DataOffset.TouchTotal);
		if (StageData.EndlessEventFlag)
		{
			//イベントは時間だけ
			touchTotal = 0;
		}
		timeTotal = BlockManager.GetStageDataInt(StageData.DataOffset.TimeTotal);
		scoreStar1 = BlockManager.GetStageDataInt(StageData.DataOffset.ScoreTotal);
		scoreStar2 = BlockManager.GetStageDataInt(StageData.DataOffset.Star1);
		scoreStar3 = BlockManager.GetStageDataInt(StageData.DataOffset.Star2);
		colorRestTotals.Clear();
		for (int i = (int)StageData.DataOffset.ReleaseColor1; i <= (int)StageData.DataOffset.ReleaseColor6; i++)
		{
			colorRestTotals.Add(StageData.EndlessEventFlag ? 0 : BlockManager.GetStageDataInt((StageData.DataOffset)i));
		}
		restTouch = touchTotal;

		timeGauge.maxTime = timeTotal;
		timeGauge.Init();
		timeGauge.stop = true;
		if (timeTotal <= 0)
		{
			timeGauge.gameObject.SetActive(false);
		}
		if (blockManager.restTouch != null && touchTotal <= 0)
		{
			blockManager.restTouch.gameObject.SetActive(false);
		}

		//今までの星
		prevStarTotal = 0;
		List<int> stars = WorldManager.GetStageStars();
		int stageNumber = WorldManager.GetStageNumber();
		if (stars != null && stageNumber >= 1 && stageNumber <= stars.Count && !CheckEvent() && !CreateFlag && !TryFlag)
		{
			prevStarTotal = stars[stageNumber - 1];
		}
	}

	/// <summary>
	/// ライフを使う
	/// </summary>
	private void UseLife()
	{
		if (TryFlag)
		{
			return;
		}
		bool freeFlag = SaveData.StageFreePlay;
		SaveData.StageFreePlay = false;
		if (WorldManager.worldMode == WorldManager.Mode.Difficult && DiamondShop.DifficultStageFree)
		{
			freeFlag = true;
		}
		if (freeFlag || SaveData.instance.data.chancePoint <= 0)
		{
			return;
		}
		SaveData.instance.data.chancePoint--;
		SaveData.instance.Save();
	}

	/// <summary>
	/// 選んだアイテムを使う(ブロックは盤面が置く)
	/// </summary>
	private void UseItem()
	{
		bool useFlag = false;
		for (int i = 0; i < BlockManager.startCreateBlocks.Count; i++)
		{
			switch (BlockManager.startCreateBlocks[i])
			{
				case BlockManager.Type.SameColorRelease:
					SaveData.instance.data.rainbowPoint = Mathf.Max(0, SaveData.instance.data.rainbowPoint - 1);
					break;
				case BlockManager.Type.Bomb:
					SaveData.instance.data.bombPoint = Mathf.Max(0, SaveData.instance.data.bombPoint - 1);
					break;
				case BlockManager.Type.CrossRelease:
					SaveData.instance.data.crossPoint = Mathf.Max(0, SaveData.instance.data.crossPoint - 1);
					break;
				case BlockManager.Type.Slow:
					SaveData.instance.data.slowPoint = Mathf.Max(0, SaveData.instance.data.slowPoint - 1);
					break;
				case BlockManager.Type.AddTime:
					SaveData.instance.data.movePlus = Mathf.Max(0, SaveData.instance.data.movePlus - 1);
					if (touchTotal > 0)
					{
						touchTotal += AddTouchItemNum;
						restTouch += AddTouchItemNum;
					}
					else if (timeTotal > 0)
					{
						timeTotal += AddTimeItemNum;
						timeGauge.maxTime = timeTotal;
						timeGauge.Init();
					}
					break;
			}
			useFlag = true;
		}
		BlockManager.startCreateBlocks.Clear();
		if (useFlag)
		{
			SaveData.instance.Save();
		}
	}

	/// <summary>
	/// スコア以外のクリア条件があるか(無ければ手数か時間を使い切るまで遊ぶ)
	/// </summary>
	private void InitGoal()
	{
		int colorRestTotal = 0;
		for (int i = 0; i < colorRestTotals.Count; i++)
		{
			colorRestTotal += colorRestTotals[i];
		}
		goalFlag = blockManager.plateTotal > 0 || blockManager.loopPlateTotal > 0
			|| blockManager.clearBlockATotal > 0 || blockManager.clearBlockBTotal > 0 || blockManager.clearBlockCTotal > 0
			|| blockManager.enemyTotal > 0 || blockManager.flowerNeed > 0 || blockManager.ribbonTotal > 0
			|| blockManager.cloverNeed > 0 || colorRestTotal > 0;
		if (StageData.EndlessEventFlag)
		{
			goalFlag = false;
		}
	}

	#endregion

	#region 進行

	/// <summary>
	/// ステージの会話を開く
	/// </summary>
	private void OpenTalk()
	{
		gameMode = GameMode.Talk;
		//会話は通常のステージだけ
		if (talkEvent == null || CreateFlag || TryFlag || StageData.NotUpdateFlag)
		{
			OpenMission();
			return;
		}
		talkEvent.finishCallMethods.Add(OpenMission);
		talkEvent.Open(false);
	}

	/// <summary>
	/// ミッションウィンドウを開く
	/// </summary>
	private void OpenMission()
	{
		gameMode = GameMode.Mission;
		waitTimer = 0;
		if (missionWindow != null)
		{
			missionWindow.Open();
		}
	}

	/// <summary>
	/// ゲーム開始
	/// </summary>
	private void GameStart()
	{
		gameMode = GameMode.Game;
		waitTimer = 0;
		timeGauge.stop = (timeTotal <= 0);
		blockManager.enabled = true;
		blockManager.judgeFlag = true;

		//チュートリアル中ならパズルの説明
		if (helpManager != null)
		{
			CityTutorial.CheckStageTutorial(LocalizationCustom.Get("Sprite69", LocalizationCustom.LocalizeType.Normal) + TutorialPaperName, helpManager.helpPaper, paperResources);
		}
	}

	private void UpdateGame()
	{
		if (!blockManager.CheckStable())
		{
			return;
		}
		if (goalFlag && CheckClear())
		{
			Finish(true);
		}
		else if (touchTotal > 0 && restTouch <= 0)
		{
			Finish(CheckClear());
		}
		else if (timeTotal > 0 && timeGauge.restTime <= 0)
		{
			Finish(CheckClear());
		}
	}

	/// <summary>
	/// クリア条件を満たしたか
	/// </summary>
	public bool CheckClear()
	{
		if (blockManager.plateTotal > 0 || blockManager.loopPlateTotal > 0)
		{
			return false;
		}
		if (blockManager.clearBlockATotal > 0 || blockManager.clearBlockBTotal > 0 || blockManager.clearBlockCTotal > 0)
		{
			return false;
		}
		if (blockManager.enemyTotal > 0 || blockManager.flowerNeed > 0 || blockManager.ribbonTotal > 0)
		{
			return false;
		}
		if (blockManager.cloverCurrent < blockManager.cloverNeed)
		{
			return false;
		}
		for (int i = 0; i < colorRestTotals.Count; i++)
		{
			if (colorRestTotals[i] > 0)
			{
				return false;
			}
		}
		return score.currentValue >= scoreStar1;
	}

	/// <summary>
	/// ゲーム終了
	/// </summary>
	private void Finish(bool clear)
	{
		clearFlag = clear;
		gameMode = clear ? GameMode.Clear : GameMode.GameOver;
		waitTimer = 0;
		resultFlag = true;
		timeGauge.stop = true;
		resultLogo.alpha = 1;
		if (clear)
		{
			MainManager.instance.PlaySound(MainManager.SoundType.StageClear);
			//残り手数のボーナス
			if (goalFlag && touchTotal > 0 && restTouch > 0)
			{
				score.currentValue += restTouch * RestTouchBonusScore;
				MainManager.instance.PlaySound(MainManager.SoundType.RestTouchBonus, true);
			}
		}
		else
		{
			MainManager.instance.PlaySound(MainManager.SoundType.GameOver);
		}
	}

	/// <summary>
	/// 結果を出して保存する
	/// </summary>
	private void OpenResult()
	{
		gameMode = GameMode.Result;
		starTotal = 0;
		if (clearFlag)
		{
			starTotal = 1;
			if (scoreStar2 > 0 && score.currentValue >= scoreStar2)
			{
				starTotal++;
			}
			if (scoreStar3 > 0 && score.currentValue >= scoreStar3)
			{
				starTotal++;
			}
		}
		SaveResult();
		Debug.Log("ステージ結果 " + WorldManager.GetStageName() + " " + WorldManager.GetStageNumber()
			+ (clearFlag ? " クリア" : " ゲームオーバー") + " スコア" + score.currentValue + " 星" + starTotal);

		resultWindow.Open();
		if (starManager != null)
		{
			starManager.InitStar(starTotal, prevStarTotal);
		}
	}

	/// <summary>
	/// 結果を保存する
	/// </summary>
	private void SaveResult()
	{
		if (TryFlag)
		{
			return;
		}
		if (CreateFlag)
		{
			int id;
			if (clearFlag && int.TryParse(Psid, out id))
			{
				Tbl_Stage stage = SaveData.instance.oRMAccess.LoadStageCreate(id);
				if (stage == null || stage.Stage_Data < starTotal)
				{
					SaveData.instance.oRMAccess.UpdateStageCreate(id, starTotal);
				}
			}
			return;
		}
		if (StageData.EndlessEventFlag)
		{
			SaveEventScore();
			return;
		}
		if (!clearFlag)
		{
			return;
		}

		int stageNumber = WorldManager.GetStageNumber();
		List<int> stars = new List<int>();
		List<int> stageStars = WorldManager.GetStageStars();
		if (stageStars != null)
		{
			stars.AddRange(stageStars);
		}
		while (stars.Count < stageNumber)
		{
			stars.Add(0);
		}
		firstClearFlag = stars[stageNumber - 1] <= 0;
		if (starTotal > stars[stageNumber - 1])
		{
			stars[stageNumber - 1] = starTotal;
		}
		WorldManager.SaveStarData(stars, stageNumber, stars[stageNumber - 1]);

		//トレジャー
		if (firstClearFlag && stageTreasureItem != null)
		{
			BuyDiamondWindow.GetItem(stageTreasureItem.category, stageTreasureItem.id, stageTreasureItem.num, 0, false);
			stageTreasureItem = null;
		}
		//クリア(出会い)でチュートリアルは終わり(終わっていれば変わらない)、保存する
		CityTutorial.End();

		if (WorldManager.worldMode == WorldManager.Mode.Normal || WorldManager.worldMode == WorldManager.Mode.Difficult)
		{
			RankingManager.SetScoreNewVersion();
		}
	}

	/// <summary>
	/// イベントのスコアを送る
	/// </summary>
	private void SaveEventScore()
	{
		int value = score.currentValue;
		if (BattleFlag)
		{
			BattleEventRankingManager.SaveUserEventData(value, value > EnemyScore);
		}
		else if (GuildFlag)
		{
			GuildEventRankingManager.SaveUserEventData(value, 0);
		}
		else if (AccumulationEventFlag)
		{
			SaveData.instance.data.eventScore += value;
			SaveData.instance.Save();
			EventRankingManager.SaveUserEventData(SaveData.instance.data.eventScore);
		}
		else
		{
			EventRankingManager.SaveUserEventData(value);
		}
	}

	/// <summary>
	/// メニューを閉じたら再開する
	/// </summary>
	private void UpdateStop()
	{
		if (menuWindow == null)
		{
			return;
		}
		if (menuWindow.openFlag)
		{
			if (blockManager.stopFlag)
			{
				menuStopFlag = true;
			}
		}
		else if (menuStopFlag)
		{
			menuStopFlag = false;
			StopFinish();
		}
	}

	#endregion

	#region 手数と時間

	/// <summary>
	/// 残り手数
	/// </summary>
	public int restTouch
	{
		get
		{
			return restTouchValue;
		}
		set
		{
			restTouchValue = Mathf.Max(0, value);
		}
	}

	/// <summary>
	/// 手数を1つ使う
	/// </summary>
	public void RestTouchDecrement()
	{
		if (touchTotal <= 0)
		{
			return;
		}
		restTouch--;
		if (restTouch == RestTouchWarning)
		{
			MainManager.instance.PlaySound(MainManager.SoundType.Rest5Touch, true);
		}
	}

	/// <summary>
	/// 手数を増減する
	/// </summary>
	public void AddRestTouch(int add)
	{
		if (touchTotal <= 0)
		{
			return;
		}
		restTouch += add;
	}

	/// <summary>
	/// 時間・手数追加ブロックを消した
	/// </summary>
	public void AddTimeBlock()
	{
		if (touchTotal > 0)
		{
			AddRestTouch(1);
		}
		else if (timeTotal > 0)
		{
			timeGauge.AddTime(AddTimeBlockNum, true);
		}
	}

	/// <summary>
	/// 色ブロックを消した
	/// </summary>
	public void ReleaseColor(int color)
	{
		if (color < 0 || color >= colorRestTotals.Count || colorRestTotals[color] <= 0)
		{
			return;
		}
		colorRestTotals[color]--;
	}

	/// <summary>
	/// 入れ替えを受け付けるか
	/// </summary>
	public bool CheckTouch()
	{
		if (gameMode != GameMode.Game || blockManager.stopFlag)
		{
			return false;
		}
		if (touchTotal > 0 && restTouch <= 0)
		{
			return false;
		}
		if (timeTotal > 0 && timeGauge.restTime <= 0)
		{
			return false;
		}
		if (goalFlag && CheckClear())
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// タイムゲージを止めるか
	/// </summary>
	public bool TimeGaugeStop()
	{
		return gameMode != GameMode.Game || blockManager.stopFlag;
	}

	private void UpdateRestTouchLabel()
	{
		if (blockManager.restTouch != null && touchTotal > 0)
		{
			blockManager.restTouch.text = restTouch.ToString();
		}
	}

	#endregion

	#region ボタン

	/// <summary>
	/// メニューを閉じる
	/// </summary>
	void CloseMenu()
	{
		menuWindow.Close();
	}

	/// <summary>
	/// ステージセレクトへ戻る
	/// </summary>
	void StageBack()
	{
		Time.timeScale = 1f;
		gameMode = GameMode.End;
		if (TryFlag)
		{
			SceneManager2.instance.Load(CreateStageSceneName);
			return;
		}
		if (firstClearFlag)
		{
			firstClearFlag = false;
			int next = WorldManager.GetStageNumber() + 1;
			if (next <= WorldManager.GetStageTotal())
			{
				WorldManager.SetStageNumber(next);
				StageMapManager.SetNextStageMotion();
			}
		}
		StageSelectManager.ReadyWindowStartOpen = false;
		SceneManager2.instance.Load("StageSelect000");
	}

	/// <summary>
	/// もう一度(準備ウィンドウから)
	/// </summary>
	void Retry()
	{
		Time.timeScale = 1f;
		gameMode = GameMode.End;
		if (TryFlag)
		{
			SceneManager2.instance.Load("Stage");
			return;
		}
		if (CheckEvent() || CreateFlag)
		{
			StageBack();
			return;
		}
		firstClearFlag = false;
		StageSelectManager.ReadyWindowStartOpen = true;
		SceneManager2.instance.Load("StageSelect000");
	}

	/// <summary>
	/// 次のステージへ
	/// </summary>
	void NextStage()
	{
		if (!clearFlag || TryFlag || CreateFlag || CheckEvent())
		{
			StageBack();
			return;
		}
		if (firstClearFlag)
		{
			//新しいステージが開く演出のあとで準備ウィンドウが開く
			StageBack();
			return;
		}
		Time.timeScale = 1f;
		gameMode = GameMode.End;
		int next = WorldManager.GetStageNumber() + 1;
		if (next <= WorldManager.GetStageTotal())
		{
			WorldManager.SetStageNumber(next);
			StageSelectManager.ReadyWindowStartOpen = true;
		}
		SceneManager2.instance.Load("StageSelect000");
	}

	#endregion

	#region 共通

	/// <summary>
	/// イベントのステージか
	/// </summary>
	public static bool CheckEvent()
	{
		return StageData.EndlessEventFlag || BattleFlag || GuildFlag || WeeklyEvent;
	}

	/// <summary>
	/// ステージで出会う猫
	/// </summary>
	public static void InitMstCat(ref Mst_Cat cat, int stageNum)
	{
		cat = null;
		if (SaveData.instance == null || SaveData.instance.mst_catList == null)
		{
			return;
		}
		for (int i = 0; i < SaveData.instance.mst_catList.Count; i++)
		{
			if (SaveData.instance.mst_catList[i] != null && SaveData.instance.mst_catList[i].stage_no == stageNum)
			{
				cat = SaveData.instance.mst_catList[i];
				return;
			}
		}
	}

	#endregion
}
