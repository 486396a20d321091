/*
 * Runs the match-three board. Init reads the current stage's data string, builds a grid of Block
 * copies from blockBase, closes lock-door areas and places chosen start items. Each frame, Update
 * first ages slow motion; unless stopFlag is set, UpdateJudge then moves the board one step
 * through waiting, finishing deletions, falling and judging runs, and UpdateInput turns a drag
 * into SwapBlock. Blocks and this manager share state through fields such as releaseFlag, status,
 * changeType and releaseFinish. Per-type behaviour comes from blockAttributeList, indexed by
 * Block.type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// パズルの盤面
/// ステージデータからブロックを並べ、スワイプでの入れ替え、3つ以上並んだ列の消去、
/// 落下と補充、スコアと連鎖、特殊ブロックの作成を管理する
/// </summary>
public class BlockManager : MonoBehaviour
{
	/// <summary>
	/// ブロックの種類(Block.type の番号)
	/// </summary>
	public enum Type
	{
		Normal = 0,						// 通常ブロック
		Stone = 1,						// 石(ライン消しを止める)
		SameColorRelease = 2,			// レインボー(入れ替えた色を全て消す)
		AutoSameColorRelease = 3,		// 自動で消えるレインボー
		Bomb = 4,						// ボム(周囲3×3を消す)
		AutoBomb = 5,					// 自動で爆発するボム
		LineXRelease = 6,				// 横ライン消し
		LineYRelease = 7,				// 縦ライン消し
		AutoLineXRelease = 8,			// 自動で消える横ライン消し
		AutoLineYRelease = 9,			// 自動で消える縦ライン消し
		CrossRelease = 10,				// クロス消し
		AutoReleaseCrossRelease = 11,	// 自動で消えるクロス消し
		Through = 12,					// 盤の外(ブロックが通り抜ける)
		Lock = 13,						// カギ付きブロック(消すと通常ブロックになる)
		Hinder = 14,					// お邪魔ブロック
		Ribbon = 15,					// リボン
		Empty = 16,						// 空き
		AddTime = 17,					// 時間・手数追加ブロック
		Slow = 18,						// スローブロック
		ClearBlock = 19,				// ネズミ(一番下まで運ぶ)
		TimeBomb = 20,					// 時限爆弾
		RandomRelease = 21,				// ランダム消し
		Seed = 22,						// 種(隣で消すと花になる)
		Enemy = 23,						// 敵
		Boss = 24,						// ボス
		Clover2 = 42,					// クローバー(葉2枚)
		Clover3 = 43,					// クローバー(葉3枚)
		Clover4 = 44,					// クローバー(葉4枚)
		Key = 47,						// カギ
		KeyDoor = 48,					// カギで開く扉
		/// <summary>
		/// Total follows KeyDoor = 48, so it equals 49. InitAttribute pads blockAttributeList to
		/// that length, which leaves slots for numbers that have no name here.
		/// </summary>
		Total,
	}

	/// <summary>
	/// 列(同じ色が3つ以上並んだもの)
	/// </summary>
	private class Run
	{
		/// <summary>
		/// Blocks are listed in board order from the start of the run.
		/// </summary>
		public List<Block> blocks = new List<Block>();
		public bool lineX;
		/// <summary>
		/// Stays -1 until GroupRuns assigns the index of the merged group.
		/// </summary>
		public int group = -1;
	}

	// 色の最大数
	private const int ColorMax = 6;
	// 消えるまでの待ち時間
	private const float ReleaseWaitTime = 0.3f;
	// スワイプと判定する移動量(ブロックの大きさに対する割合)
	private const float SwipeRate = 0.4f;
	// 時限爆弾が爆発した時に減る手数
	private const int TimeBombDamage = 3;
	// 動かせる組み合わせが無い時の作り直し回数
	private const int CreateRetryMax = 20;

	// ステージ開始時に置くブロック(アイテム)
	public static List<Type> startCreateBlocks = new List<Type>();
	// イベントステージの盤面の大きさ
	public static int EventStageWidth = 9;
	/// <summary>
	/// Used only when StageData.EndlessEventFlag is set; other stages take their width from numX
	/// and their height from the data length.
	/// </summary>
	public static int EventStageHeight = 9;

	// ステージモードマネージャー
	public StageModeManager stageModeManager;

	// ブロックの原版
	public Block blockBase;
	// 盤面 [y, x]
	public Block[,] blocks;
	// 盤面の横と縦の数(シーンの値)
	public int numX = 9;
	/// <summary>
	/// numY only centres a smaller event board; normal stages get their row count from the data
	/// string, not from numY.
	/// </summary>
	public int numY = 11;
	// ステージの盤面の横と縦の数
	public int blockTotalX;
	/// <summary>
	/// Size of the blocks array, which is indexed [y, x].
	/// </summary>
	public int blockTotalY;
	// ブロックの間隔
	public float blockOffsetX = 52f;
	/// <summary>
	/// Spacing in the parent's local units; GetLocalOffsetY converts it into block-local units for
	/// falls.
	/// </summary>
	public float blockOffsetY = 52f;
	// ブロックの色数
	public int blockColorTotal = 5;
	// ブロックの種類ごとの属性
	public List<Block.Attribute> blockAttributeList = new List<Block.Attribute>();
	// ブロック1つ消した時のスコア
	public int blockScore = 10;

	// 入れ替え中、落下中の数
	[HideInInspector]
	public int swapTotal;
	/// <summary>
	/// CountMoveBlocks rebuilds swapTotal and fallTotal from block status on every judge pass, so a
	/// value written elsewhere lasts only until then.
	/// </summary>
	[HideInInspector]
	public int fallTotal;
	// 消去した数
	[HideInInspector]
	public int releaseTotal;
	// 消去の処理待ちの数
	[HideInInspector]
	public int releaseFinish;
	// 判定をするか
	[HideInInspector]
	public bool judgeFlag;
	// 消去があったか
	[HideInInspector]
	public bool releaseFlag;
	// 一時停止
	public bool stopFlag;
	// 皿の変化を受け付けるか
	public bool plateChangeFlag = true;
	// 連鎖数
	[HideInInspector]
	public int comboCount;
	// 一回の消去のスコア
	[HideInInspector]
	public int releaseScore;
	// リセット中のブロック数
	[HideInInspector]
	public int resetBlockCount;
	// 作るカギの数
	[HideInInspector]
	public int keyCreateNum;
	// 皿の数
	[HideInInspector]
	public int loopPlateTotal;
	/// <summary>
	/// Rebuilt at init by counting blocks whose plate life is above zero after SetPlateLife.
	/// </summary>
	[HideInInspector]
	public int plateTotal;
	// ブラックホールのアニメ中の数
	[HideInInspector]
	public int blackHoleAnimeNum;
	// ネズミ(残りの数と盤面にいる数)
	[HideInInspector]
	public int clearBlockATotal;
	/// <summary>
	/// Total is how many mice of a colour the stage brings in; Exist is how many of that colour are
	/// on the board now. GetCreateClearBlockColor spawns another one while Exist is below Total and
	/// clearBlockExist is below clearBlockExistTotal.
	/// </summary>
	[HideInInspector]
	public int clearBlockBTotal;
	[HideInInspector]
	public int clearBlockCTotal;
	[HideInInspector]
	public int clearBlockAExist;
	[HideInInspector]
	public int clearBlockBExist;
	[HideInInspector]
	public int clearBlockCExist;
	[HideInInspector]
	public int clearBlockExist;
	// ネズミが同時にいられる数
	[HideInInspector]
	public int clearBlockExistTotal;
	// クローバー
	[HideInInspector]
	public int cloverNeed;
	[HideInInspector]
	public int cloverCurrent;
	// 花
	[HideInInspector]
	public int flowerNeed;
	// 敵
	[HideInInspector]
	public int enemyTotal;
	// リボン
	[HideInInspector]
	public int ribbonTotal;
	// 残り手数の表示
	public UILabel restTouch;

	// 前回入れ替えたブロックとつかんだブロック
	[System.NonSerialized]
	public Block swapBlockPrev;
	/// <summary>
	/// Set by a successful SwapBlock and cleared by a failed one. ReleaseGroup prefers these as the
	/// spot for a new special block, and UpdateBlackHole skips them.
	/// </summary>
	[System.NonSerialized]
	public Block catchBlockPrev;

	// エフェクト
	public ReleaseEffect releaseEffect;
	public TypeChangeEffect typeChangeEffect;
	public RainbowBlockEffect rainbowBlockEffect;
	public TimeBombBlockEffect timeBombBlockEffect;
	public NineReleaseEffect nineReleaseEffect;
	public LineReleaseEffect lineXReleaseEffect;
	public LineReleaseEffect lineYReleaseEffect;
	public DamageEffect damageEffect;

	// スプライトとマテリアル
	public string[] LoopPanelSprite = new string[0];
	public string[] plateSpriteNames = new string[0];
	public string[] spriteNamesRebornLock = new string[0];
	public string spriteNamesSeedNo = string.Empty;
	public string spriteNamesColorSeedNo = string.Empty;
	public string onSpriteNameCrossRelease = string.Empty;
	/// <summary>
	/// GetTimeBombSprite appends the count, so 5 gives num_5.
	/// </summary>
	public string timeBombSpriteName = "num_";
	public Material plateExplosionMaterial;
	public List<Material> particleMaterials = new List<Material>();
	public BreathMoveColor lineMoveColor;

	// ボスのゲージ
	public BossGauge bossGaugeBase;
	/// <summary>
	/// CreateBossGauge adds one gauge per call here and spaces the gauges 90 units apart.
	/// </summary>
	[System.NonSerialized]
	public List<BossGauge> bossGauges = new List<BossGauge>();

	// クローバーの原版
	public Clover cloverBase;
	// カギ扉
	public List<LockDoor> lockDoorList = new List<LockDoor>();
	// ブラックホール
	public List<BlackHole> blackHoleList = new List<BlackHole>();

	// 消去ごとに呼ぶ処理
	[System.NonSerialized]
	public List<System.Action> blockReleaseFuncs = new List<System.Action>();

	// タッチ判定用カメラ
	public Camera touchCamera;

	/// <summary>
	/// Builds up deltaTime while deletions wait to finish, and is reset when FinishRelease runs.
	/// </summary>
	private float releaseTimer;
	/// <summary>
	/// Remaining slow-motion time, counted down by UpdateSlow in roughly real seconds.
	/// </summary>
	private float slowTimer;
	/// <summary>
	/// Set by SetChangeFlagTrue and cleared when the board settles.
	/// </summary>
	private bool changeFlag;
	/// <summary>
	/// The block under the press; cleared on release or once a drag has swapped it.
	/// </summary>
	private Block catchBlock;
	/// <summary>
	/// Screen position at the press, used to measure the drag distance.
	/// </summary>
	private Vector3 catchPosition;
	/// <summary>
	/// Update and input do nothing until Init has built the board.
	/// </summary>
	private bool initFlag;
	/// <summary>
	/// -1 until InitStageData asks StageData for this stage's tutorial data.
	/// </summary>
	private int tutorialIndex = -1;
	/// <summary>
	/// Scripted colours that RandomColor takes from the front before it uses random ones.
	/// </summary>
	private List<int> tutorialColors = new List<int>();

	void Update()
	{
		if (!initFlag)
		{
			return;
		}
		// Slow motion keeps counting down even while stopFlag pauses judging and input, so a pause
		// does not leave Time.timeScale lowered.
		UpdateSlow();
		if (stopFlag)
		{
			return;
		}
		UpdateJudge();
		UpdateInput();
	}

	#region 初期化

	/// <summary>
	/// 盤面を初期化する
	/// </summary>
	public void Init()
	{
		// Order matters. Attributes must be padded before SetBlockData indexes them, stage data
		// sets blockTotalX and blockTotalY before StartCreate sizes the grid, and the lock doors
		// and start items need the built blocks.
		InitAttribute();
		InitStageData();
		StartCreate();
		InitLockDoor();
		InitStartCreateBlocks();
		initFlag = true;
		// Makes the first UpdateJudge pass check the new board for runs.
		judgeFlag = true;
	}

	/// <summary>
	/// 属性の一覧を種類の数にそろえる
	/// </summary>
	private void InitAttribute()
	{
		// Padding lets any type number below Total index the list without going out of range.
		while (blockAttributeList.Count < (int)Type.Total)
		{
			blockAttributeList.Add(new Block.Attribute());
		}
		//色ごとのマテリアルが足りない時は空で埋める
		while (particleMaterials.Count < ColorMax)
		{
			particleMaterials.Add(null);
		}
		// These lists are recreated if they were set to null, since later code adds to them and
		// loops over them.
		if (bossGauges == null)
		{
			bossGauges = new List<BossGauge>();
		}
		if (blockReleaseFuncs == null)
		{
			blockReleaseFuncs = new List<System.Action>();
		}
	}

	/// <summary>
	/// ステージデータを読む
	/// </summary>
	private void InitStageData()
	{
		// The stage's colour count is clamped to 1..6, so a missing or unparsable value, read as
		// 0, becomes 1 colour.
		blockColorTotal = Mathf.Clamp(GetStageDataInt(StageData.DataOffset.BlockColorTotal), 1, ColorMax);
		string data = GetStageData(StageData.DataOffset.Blocks);
		if (StageData.EndlessEventFlag)
		{
			blockTotalX = EventStageWidth;
			blockTotalY = EventStageHeight;
		}
		else
		{
			blockTotalX = numX;
			// Rows come from the string length: 99 characters with numX 9 give 11 rows. Characters
			// that do not fill a whole row are dropped by integer division.
			blockTotalY = data.Length / numX;
		}

		clearBlockExistTotal = GetStageDataInt(StageData.DataOffset.ClearBlockExistTotal);
		clearBlockATotal = GetStageDataInt(StageData.DataOffset.ClearBlockA);
		clearBlockBTotal = GetStageDataInt(StageData.DataOffset.ClearBlockB);
		clearBlockCTotal = GetStageDataInt(StageData.DataOffset.ClearBlockC);
		clearBlockAExist = 0;
		clearBlockBExist = 0;
		clearBlockCExist = 0;
		clearBlockExist = 0;

		plateTotal = 0;
		loopPlateTotal = 0;
		enemyTotal = 0;
		ribbonTotal = 0;
		flowerNeed = 0;
		cloverNeed = 0;
		cloverCurrent = 0;
		keyCreateNum = 0;
		comboCount = 0;
		releaseScore = 0;

		// Loads this stage's scripted colours; RandomColor uses them up before it picks random
		// ones.
		tutorialIndex = StageData.InitTutorialStageData(WorldManager.GetStageNumber());
		tutorialColors.Clear();
		int[] colors = StageData.GetTutorialStageData(tutorialIndex);
		if (colors != null)
		{
			tutorialColors.AddRange(colors);
		}
	}

	/// <summary>
	/// ステージデータの文字列を取得
	/// </summary>
	public static string GetStageData(StageData.DataOffset offset)
	{
		// The index passed is one less than GetStageNumber, so stage 1 reads entry 0.
		return WorldManager.GetStageData(WorldManager.GetStageNumber() - 1, offset);
	}

	/// <summary>
	/// ステージデータの数値を取得
	/// </summary>
	public static int GetStageDataInt(StageData.DataOffset offset)
	{
		// A missing or non-numeric field yields 0, because TryParse leaves the value at 0 when it
		// fails.
		int value = 0;
		int.TryParse(GetStageData(offset), out value);
		return value;
	}

	/// <summary>
	/// ブロックを作って並べる
	/// </summary>
	public void StartCreate()
	{
		string data = GetStageData(StageData.DataOffset.Blocks);

		//原版はクローバーを持たない
		Clover clover = blockBase.clover;
		// The template's clover is detached and, if none was set, kept as cloverBase. Copies of
		// blockBase therefore start without a clover.
		if (clover != null)
		{
			clover.transform.parent = transform;
			clover.gameObject.SetActive(false);
			if (cloverBase == null)
			{
				cloverBase = clover;
			}
			blockBase.clover = null;
		}
		// Template references are removed, and destroyed if they hang under the template, so each
		// copy in CreateClover gets its own from InitClover.
		if (cloverBase != null)
		{
			//実行時に決まる参照は空にしておく
			RemoveChild(cloverBase, cloverBase.blockRef);
			RemoveChild(cloverBase, cloverBase.spriteRef);
			cloverBase.blockRef = null;
			cloverBase.spriteRef = null;
			cloverBase.gameObject.SetActive(false);
		}
		blockBase.blockManager = this;

		// Destroys the previous grid's blocks first, so StartCreate can run again without leaving
		// old copies behind.
		if (blocks != null)
		{
			for (int y = 0; y < blocks.GetLength(0); y++)
			{
				for (int x = 0; x < blocks.GetLength(1); x++)
				{
					if (blocks[y, x] != null)
					{
						Destroy(blocks[y, x].gameObject);
					}
				}
			}
		}
		blocks = new Block[blockTotalY, blockTotalX];

		//イベントの小さい盤面は中央に寄せる
		float offsetX = (numX - blockTotalX) * blockOffsetX * 0.5f;
		float offsetY = (numY - blockTotalY) * blockOffsetY * 0.5f;
		// Only event boards are centred. Example: a 7-wide event board in a 9-wide scene with 52
		// spacing shifts right by (9-7)*52*0.5 = 52. Normal stages use no offset.
		if (!StageData.EndlessEventFlag)
		{
			offsetX = 0;
			offsetY = 0;
		}

		for (int y = 0; y < blockTotalY; y++)
		{
			for (int x = 0; x < blockTotalX; x++)
			{
				Block block = Instantiate(blockBase) as Block;
				block.transform.parent = blockBase.transform.parent;
				block.transform.localScale = blockBase.transform.localScale;
				Vector3 pos = blockBase.transform.localPosition;
				pos.x += blockOffsetX * x + offsetX;
				// Y decreases downward, so row 0 is the top row.
				pos.y -= blockOffsetY * y + offsetY;
				block.transform.localPosition = pos;
				block.name = "Block" + y + "_" + x;
				block.blockManager = this;
				block.clover = null;
				block.indexX = x;
				block.indexY = y;
				block.releaseFlag = false;
				block.changeType = 0;
				block.blockColor = 0;
				blocks[y, x] = block;

				// Event boards have no per-cell data, so every cell reads '0', a plain block with
				// no plate. A data string shorter than the grid also falls back to '0' for the
				// missing cells.
				char c = '0';
				int index = y * blockTotalX + x;
				if (!StageData.EndlessEventFlag && index < data.Length)
				{
					c = data[index];
				}
				SetBlockData(block, c);
			}
		}
		//置いてあるネズミも下ろす数に入れる(作成ステージは数を0で書き出す)
		clearBlockATotal = Mathf.Max(clearBlockATotal, clearBlockAExist);
		// Example: a stage total of 0 with two 'a' cells gives clearBlockATotal 2, so no extra
		// colour-A mouse spawns while both are still on the board.
		clearBlockBTotal = Mathf.Max(clearBlockBTotal, clearBlockBExist);
		clearBlockCTotal = Mathf.Max(clearBlockCTotal, clearBlockCExist);
		// Recolouring waits until every cell's type is set, so its run checks see the whole board.
		CreateBlocks();
		// The template is hidden only after all copies are made from it.
		blockBase.gameObject.SetActive(false);
	}

	/// <summary>
	/// 原版の子になっているものを外して消す
	/// </summary>
	private void RemoveChild(Component parent, Component child)
	{
		// Does nothing unless child hangs under parent. The child is deactivated and reparented
		// first so it leaves the template at once, because Destroy takes effect later.
		if (child == null || !child.transform.IsChildOf(parent.transform))
		{
			return;
		}
		child.gameObject.SetActive(false);
		child.transform.parent = transform;
		Destroy(child.gameObject);
	}

	/// <summary>
	/// ステージデータの1文字からブロックを設定する
	/// </summary>
	private void SetBlockData(Block block, char data)
	{
		int plate = 0;
		Type type = Type.Normal;
		// Digits 0-2, 3-5 and 6-8 give normal, stone and locked blocks with plate 0-2; for example
		// '4' is a stone with plate 1. 'd'-'f' give hindrances with plate 0-2, and 'a'-'c' give
		// mice of colours 0-2. Characters not listed leave a normal block with no plate.
		switch (data)
		{
			case '0': case '1': case '2':
				type = Type.Normal;
				plate = data - '0';
				break;
			case '3': case '4': case '5':
				type = Type.Stone;
				plate = data - '3';
				break;
			case '6': case '7': case '8':
				type = Type.Lock;
				plate = data - '6';
				break;
			case 'a': case 'b': case 'c':
				type = Type.ClearBlock;
				block.blockColor = data - 'a';
				break;
			case 'd': case 'e': case 'f':
				type = Type.Hinder;
				plate = data - 'd';
				break;
			case 'g':
				type = Type.Through;
				break;
			case 'h':
				type = Type.SameColorRelease;
				break;
			case 'x': case 'y':
				type = Type.Normal;
				// 'x' and 'y' both mark a lock2 block; lock2IsXFlag is true only for 'x'.
				block.lock2Flag = true;
				block.lock2IsXFlag = (data == 'x');
				break;
			case 'z':
				type = Type.Ribbon;
				break;
			case '&':
				type = Type.Enemy;
				break;
			case '%':
				type = Type.Boss;
				break;
			case '種':
				type = Type.Seed;
				break;
			case '!': case '#': case '$':
				type = Type.TimeBomb;
				break;
			case 'i':
				type = Type.Bomb;
				break;
			case 'j':
				type = Type.LineXRelease;
				break;
			case 'k':
				type = Type.LineYRelease;
				break;
			case 'l':
				type = Type.CrossRelease;
				break;
			case 'm':
				type = Type.Key;
				break;
			case 'n':
				type = Type.KeyDoor;
				break;
			case 'o':
				type = Type.Clover4;
				break;
			case 'p':
				type = Type.AddTime;
				break;
			case 'q':
				type = Type.Slow;
				break;
			case 'r':
				type = Type.RandomRelease;
				break;
			case ' ': case '-':
				type = Type.Empty;
				break;
		}
		// Every non-mouse block gets a random or scripted colour here; CreateBlocks later
		// recolours the colour blocks to avoid runs at the start.
		if (type != Type.ClearBlock)
		{
			block.blockColor = RandomColor();
		}
		// The type is set first, so the type-specific setup below acts on the new type.
		block.SetType((int)type);

		switch (type)
		{
			case Type.TimeBomb:
				//時限爆弾の残り手数
				block.timeBombCount = (data == '!') ? 3 : (data == '#') ? 5 : 7;
				// '!' gives 3 moves, '#' gives 5 and '$' gives 7. SetType is called again once the
				// count is set.
				block.SetType((int)type, true, false);
				break;
			case Type.ClearBlock:
				AddClearBlockExist(block.blockColor, 1);
				break;
			case Type.Ribbon:
				ribbonTotal++;
				break;
			case Type.Seed:
				flowerNeed++;
				break;
			case Type.Clover2:
			case Type.Clover3:
			case Type.Clover4:
				CreateClover(block);
				break;
		}
		// Enemies are counted by attribute, not by type number, so any type whose attribute sets
		// enemyFlag adds to enemyTotal.
		if (blockAttributeList[(int)type].enemyFlag)
		{
			enemyTotal++;
		}

		// Plate 0 means no plate. Only blocks left with plateLife above zero add to plateTotal.
		if (plate > 0)
		{
			block.SetPlateLife(plate);
			if (block.plateLife > 0)
			{
				plateTotal++;
			}
		}
	}

	/// <summary>
	/// クローバーを付ける
	/// </summary>
	private void CreateClover(Block block)
	{
		if (cloverBase == null)
		{
			return;
		}
		Clover clover = Instantiate(cloverBase) as Clover;
		clover.transform.parent = block.transform;
		clover.transform.localScale = Vector3.one;
		clover.transform.localPosition = Vector3.back;
		clover.gameObject.SetActive(true);
		// The leaf count comes from the type number: Clover2 gives 2, and Clover4 (44) gives
		// 44-42+2 = 4.
		clover.InitClover(block.type - (int)Type.Clover2 + 2, blockColorTotal, block.sprite, this, block);
		block.clover = clover;
		// Each clover made here raises the count the stage needs.
		cloverNeed++;
	}

	/// <summary>
	/// カギ扉の範囲のブロックを閉じる
	/// </summary>
	private void InitLockDoor()
	{
		for (int i = 0; i < lockDoorList.Count; i++)
		{
			LockDoor door = lockDoorList[i];
			if (door == null)
			{
				continue;
			}
			// The lists are cleared first, so running Init again does not double them.
			door.effectBlockList.Clear();
			door.doorBlockList.Clear();
			door.startBlock = GetBlock(door.x, door.y);
			// fieldList gives a 0/1 mask for door.fieldType, with its top-left corner at (door.x,
			// door.y). Each 1 cell that is inside the board and not pass-through gets locked.
			int[,] field = LockDoor.fieldList[(int)door.fieldType];
			string spriteName = (door.lockFieldSpriteBase != null) ? door.lockFieldSpriteBase.spriteName : string.Empty;
			for (int y = 0; y < field.GetLength(0); y++)
			{
				for (int x = 0; x < field.GetLength(1); x++)
				{
					if (field[y, x] == 0)
					{
						continue;
					}
					Block block = GetBlock(door.x + x, door.y + y);
					if (block == null || blockAttributeList[block.type].throughFlag)
					{
						continue;
					}
					door.effectBlockList.Add(block);
					block.SetLockDoorSprite(spriteName);
					// Locked cells cannot be deleted, swapped, matched, hit from the side or moved
					// by falling until OpenDoor reverses these five flags.
					block.releasePossibleStop = true;
					block.swapPossibleCustom = false;
					block.sameCheckFlagStop = true;
					block.sideReleaseFlagStop = true;
					block.fallFlagCustom = false;
					// KeyDoor blocks are kept so BreakDoor can match a key hit against them.
					if (block.type == (int)Type.KeyDoor)
					{
						door.doorBlockList.Add(block);
					}
				}
			}
		}
	}

	/// <summary>
	/// 選んだアイテムのブロックを置く
	/// </summary>
	private void InitStartCreateBlocks()
	{
		for (int i = 0; i < startCreateBlocks.Count; i++)
		{
			Type type = startCreateBlocks[i];
			// AddTime items place no block here, and type numbers at or above Total are ignored.
			if (type == Type.AddTime || type >= Type.Total)
			{
				continue;
			}
			// Candidates are gathered again for each item, so a block already made special by an
			// earlier item is no longer Normal and cannot be picked twice.
			List<Block> list = new List<Block>();
			for (int y = 0; y < blockTotalY; y++)
			{
				for (int x = 0; x < blockTotalX; x++)
				{
					if (blocks[y, x].type == (int)Type.Normal && !blocks[y, x].lock2Flag)
					{
						list.Add(blocks[y, x]);
					}
				}
			}
			// Stops placing once no plain Normal block is left.
			if (list.Count <= 0)
			{
				break;
			}
			list[Random.Range(0, list.Count)].SetType((int)type);
		}
	}

	/// <summary>
	/// 色ブロックの色を付け直す(並ばないように)
	/// </summary>
	public void CreateBlocks()
	{
		// Recolours every recolourable block and keeps the result once some swap can make a run.
		// After 20 tries the last colouring stays even without a move, and UpdateJudge resets it
		// when the board settles.
		for (int retry = 0; retry < CreateRetryMax; retry++)
		{
			for (int y = 0; y < blockTotalY; y++)
			{
				for (int x = 0; x < blockTotalX; x++)
				{
					Block block = blocks[y, x];
					if (!CheckColorBlock(block))
					{
						continue;
					}
					int color = RandomColor();
					// Scanning left to right and top to bottom leaves only the left and upper
					// neighbours final, so only those are checked. The colour steps by 1 modulo
					// blockColorTotal, at most 6 times. Example with 5 colours: 2 beside two 2s on
					// the left becomes 3.
					for (int i = 0; i < ColorMax && CheckCreateSame(x, y, color); i++)
					{
						color = (color + 1) % blockColorTotal;
					}
					block.ChangeBlockColor(color);
				}
			}
			if (CheckMovePossible())
			{
				break;
			}
		}
	}

	/// <summary>
	/// 色を付け直してよいブロックか
	/// </summary>
	private bool CheckColorBlock(Block block)
	{
		// Only Normal, Lock and TimeBomb blocks with colour matching and no flower colour may be
		// recoloured.
		Block.Attribute attribute = blockAttributeList[block.type];
		bool typeFlag = block.type == (int)Type.Normal || block.type == (int)Type.Lock || block.type == (int)Type.TimeBomb;
		return typeFlag && attribute.sameCheckFlag && block.colorFlower == 0;
	}

	/// <summary>
	/// 左と上に同じ色が2つ並んでいるか
	/// </summary>
	private bool CheckCreateSame(int x, int y, int color)
	{
		if (x >= 2 && GetMatchColor(blocks[y, x - 1]) == color && GetMatchColor(blocks[y, x - 2]) == color)
		{
			return true;
		}
		if (y >= 2 && GetMatchColor(blocks[y - 1, x]) == color && GetMatchColor(blocks[y - 2, x]) == color)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// 新しいブロックの色
	/// </summary>
	private int RandomColor()
	{
		// Scripted colours are used one per call, from the front. An out-of-range scripted value
		// is dropped, and that call uses a random colour.
		if (tutorialColors.Count > 0)
		{
			int color = tutorialColors[0];
			tutorialColors.RemoveAt(0);
			if (color >= 0 && color < blockColorTotal)
			{
				return color;
			}
		}
		// The upper bound is exclusive for ints, so 5 colours give 0 to 4.
		return Random.Range(0, blockColorTotal);
	}

	#endregion

	#region 判定

	/// <summary>
	/// 盤面が止まっているか
	/// </summary>
	public bool CheckStable()
	{
		// CheckTouch requires this before any swap is accepted, so input waits until every count
		// is back to zero and no judge is pending.
		return initFlag && swapTotal <= 0 && fallTotal <= 0 && releaseFinish <= 0 && !judgeFlag
			&& resetBlockCount <= 0 && blackHoleAnimeNum <= 0;
	}

	/// <summary>
	/// 動いているブロックを数え直す
	/// </summary>
	private void CountMoveBlocks()
	{
		int swap = 0;
		int fall = 0;
		for (int y = 0; y < blockTotalY; y++)
		{
			for (int x = 0; x < blockTotalX; x++)
			{
				switch (blocks[y, x].status)
				{
					case Block.Status.Swap:
						swap++;
						break;
					case Block.Status.Fall:
						fall++;
						break;
				}
			}
		}
		swapTotal = swap;
		fallTotal = fall;
	}

	private void UpdateJudge()
	{
		// Each frame runs one step in a fixed order. It waits for swaps, black-hole animations and
		// resets. After deletions it waits ReleaseWaitTime, then finishes them and starts falls.
		// It then waits for falls, fills remaining holes, and only after that looks for runs.
		// Returning at each step keeps runs from being judged on a moving board.
		CountMoveBlocks();
		if (swapTotal > 0 || blackHoleAnimeNum > 0 || resetBlockCount > 0)
		{
			return;
		}
		if (releaseFinish > 0)
		{
			//消える演出を待つ
			releaseTimer += Time.deltaTime;
			// At normal time scale and 60 frames per second, about 18 frames pass before
			// FinishRelease.
			if (releaseTimer < ReleaseWaitTime)
			{
				return;
			}
			releaseTimer = 0;
			FinishRelease();
			Fall();
			return;
		}
		if (fallTotal > 0)
		{
			return;
		}
		//埋められる空きがあれば先に詰める
		if (Fall())
		{
			return;
		}
		if (!judgeFlag)
		{
			return;
		}
		judgeFlag = false;
		// Judge returns true when it started anything, and the following frames then wait again.
		if (Judge())
		{
			return;
		}

		//盤面が落ち着いた
		comboCount = 0;
		// The board has settled, so the combo chain ends here.
		changeFlag = false;
		// With no possible move left, ResetBlocks recolours the board.
		if (!CheckMovePossible())
		{
			ResetBlocks();
		}
	}

	/// <summary>
	/// 列の判定と自動消去
	/// </summary>
	private bool Judge()
	{
		releaseFlag = false;

		//変更待ちの種類を反映
		for (int y = 0; y < blockTotalY; y++)
		{
			for (int x = 0; x < blockTotalX; x++)
			{
				Block block = blocks[y, x];
				// Pending type changes apply only to settled, undeleted blocks. The pending value
				// is cleared even when the change is refused for a door-locked, undeletable or
				// enemy block.
				if (block.changeTypeTemp == 0 || block.releaseFlag || block.status != Block.Status.Wait)
				{
					continue;
				}
				int changeType = block.changeTypeTemp;
				block.changeTypeTemp = 0;
				if (blockAttributeList[block.type].releasePossible && !block.releasePossibleStop && !blockAttributeList[block.type].enemyFlag)
				{
					block.TypeChangeTweenStart(changeType, false);
				}
			}
		}

		//ネズミが下に着いたか
		for (int y = 0; y < blockTotalY; y++)
		{
			for (int x = 0; x < blockTotalX; x++)
			{
				Block block = blocks[y, x];
				// Every settled mouse gets ClearBlockTweenStart on each judge pass; checking
				// whether it has reached the bottom is left to Block.
				if (blockAttributeList[block.type].clearBlockFlag && block.status == Block.Status.Wait && !block.releaseFlag)
				{
					block.ClearBlockTweenStart();
				}
			}
		}

		//3つ以上の列
		List<Run> runs = FindRuns();
		// Runs that share any block are merged, so an L or T shape is deleted together and can
		// make one special block.
		List<List<Run>> groups = GroupRuns(runs);
		for (int i = 0; i < groups.Count; i++)
		{
			ReleaseGroup(groups[i]);
		}

		//自動で消えるブロック
		for (int y = 0; y < blockTotalY; y++)
		{
			for (int x = 0; x < blockTotalX; x++)
			{
				Block block = blocks[y, x];
				// Auto types are deleted on the first judge pass in which they are settled.
				if (blockAttributeList[block.type].autoRelease && !block.releaseFlag && block.status == Block.Status.Wait)
				{
					block.ReleaseTweenStart();
				}
			}
		}

		// Recounted because the steps above may have started movement; any deletion, run or motion
		// keeps the board unsettled.
		CountMoveBlocks();
		return releaseFinish > 0 || releaseFlag || fallTotal > 0 || swapTotal > 0;
	}

	/// <summary>
	/// そろえる対象の色(対象でなければ -1)
	/// </summary>
	private int GetMatchColor(Block block)
	{
		if (block == null)
		{
			return -1;
		}
		Block.Attribute attribute = blockAttributeList[block.type];
		// Returns -1 for blocks that cannot join a run: no colour matching, door-locked, empty,
		// pass-through or carrying a clover.
		if (!attribute.sameCheckFlag || block.sameCheckFlagStop || attribute.emptyFlag || attribute.throughFlag || block.clover != null)
		{
			return -1;
		}
		return block.blockColor;
	}

	/// <summary>
	/// 判定できる状態の色
	/// </summary>
	private int GetJudgeColor(Block block)
	{
		// Also excludes blocks that are being deleted or are moving, so runs are judged only on
		// settled cells.
		if (block.releaseFlag || block.status != Block.Status.Wait)
		{
			return -1;
		}
		return GetMatchColor(block);
	}

	/// <summary>
	/// 盤面の色の表
	/// </summary>
	private int[,] GetColorMap()
	{
		int[,] colors = new int[blockTotalY, blockTotalX];
		for (int y = 0; y < blockTotalY; y++)
		{
			for (int x = 0; x < blockTotalX; x++)
			{
				colors[y, x] = GetJudgeColor(blocks[y, x]);
			}
		}
		return colors;
	}

	/// <summary>
	/// 3つ以上並んだ列を探す
	/// </summary>
	private List<Run> FindRuns()
	{
		List<Run> runs = new List<Run>();
		int[,] colors = GetColorMap();
		for (int y = 0; y < blockTotalY; y++)
		{
			int x = 0;
			while (x < blockTotalX)
			{
				// Example row A A A B B C: a length of 3 at x = 0 makes a run and x jumps to 3; B
				// B has length 2 and is skipped. On -1 cells x still moves on by 1.
				int length = GetRunLength(colors, x, y, 1, 0);
				if (length >= 3)
				{
					Run run = new Run();
					run.lineX = true;
					for (int i = 0; i < length; i++)
					{
						run.blocks.Add(blocks[y, x + i]);
					}
					runs.Add(run);
				}
				x += Mathf.Max(length, 1);
			}
		}
		// Columns are scanned the same way, so a cell can belong to one row run and one column
		// run.
		for (int x = 0; x < blockTotalX; x++)
		{
			int y = 0;
			while (y < blockTotalY)
			{
				int length = GetRunLength(colors, x, y, 0, 1);
				if (length >= 3)
				{
					Run run = new Run();
					run.lineX = false;
					for (int i = 0; i < length; i++)
					{
						run.blocks.Add(blocks[y + i, x]);
					}
					runs.Add(run);
				}
				y += Mathf.Max(length, 1);
			}
		}
		return runs;
	}

	/// <summary>
	/// (x, y) から (dx, dy) 方向に同じ色が続く数
	/// </summary>
	private int GetRunLength(int[,] colors, int x, int y, int dx, int dy)
	{
		int color = colors[y, x];
		if (color < 0)
		{
			// A -1 cell returns 1, so the caller steps past it without making a run.
			return 1;
		}
		int length = 1;
		int nx = x + dx;
		int ny = y + dy;
		// Counts only forward from (x, y) and stops at the board edge.
		while (nx < blockTotalX && ny < blockTotalY && colors[ny, nx] == color)
		{
			length++;
			nx += dx;
			ny += dy;
		}
		return length;
	}

	/// <summary>
	/// 重なった列をまとめる
	/// </summary>
	private List<List<Run>> GroupRuns(List<Run> runs)
	{
		List<List<Run>> groups = new List<List<Run>>();
		for (int i = 0; i < runs.Count; i++)
		{
			if (runs[i].group >= 0)
			{
				continue;
			}
			List<Run> group = new List<Run>();
			// The group grows while it is scanned. Each unassigned run that shares a block with
			// any member joins it, and because j runs to the growing Count, runs touching later
			// members join too. Example: a row run and a column run that cross form one group.
			runs[i].group = groups.Count;
			group.Add(runs[i]);
			for (int j = 0; j < group.Count; j++)
			{
				for (int k = 0; k < runs.Count; k++)
				{
					if (runs[k].group >= 0)
					{
						continue;
					}
					for (int n = 0; n < runs[k].blocks.Count; n++)
					{
						if (group[j].blocks.Contains(runs[k].blocks[n]))
						{
							runs[k].group = groups.Count;
							group.Add(runs[k]);
							break;
						}
					}
				}
			}
			groups.Add(group);
		}
		return groups;
	}

	/// <summary>
	/// まとまった列を消して、長い列なら特殊ブロックを作る
	/// </summary>
	private void ReleaseGroup(List<Run> group)
	{
		List<Block> groupBlocks = new List<Block>();
		bool lineX = false;
		bool lineY = false;
		// A later run replaces longRun only when it is strictly longer, so the earlier run wins a
		// tie.
		Run longRun = group[0];
		for (int i = 0; i < group.Count; i++)
		{
			if (group[i].lineX)
			{
				lineX = true;
			}
			else
			{
				lineY = true;
			}
			if (group[i].blocks.Count > longRun.blocks.Count)
			{
				longRun = group[i];
			}
			for (int j = 0; j < group[i].blocks.Count; j++)
			{
				if (!groupBlocks.Contains(group[i].blocks[j]))
				{
					groupBlocks.Add(group[i].blocks[j]);
				}
			}
		}
		// All runs in a group share blocks and were matched by colour, so the first block's colour
		// stands for the group.
		int color = groupBlocks[0].blockColor;

		//作る特殊ブロック
		int specialType = GetSpecialType(longRun.blocks.Count, longRun.lineX, lineX && lineY);
		Block target = null;
		// Placement order: the block swapped into, then the grabbed block, then the first Normal
		// block lying in two crossing runs, then the middle of the longest run (index Count/2,
		// e.g. 2 of 5), then any Normal block. With no Normal block, no special block is made and
		// every block is deleted.
		if (specialType >= 0)
		{
			// A null swapBlockPrev fails Contains, so the && stops before its type is read.
			if (groupBlocks.Contains(swapBlockPrev) && swapBlockPrev.type == (int)Type.Normal)
			{
				target = swapBlockPrev;
			}
			else if (groupBlocks.Contains(catchBlockPrev) && catchBlockPrev.type == (int)Type.Normal)
			{
				target = catchBlockPrev;
			}
			else if (lineX && lineY)
			{
				//交差した位置
				for (int i = 0; i < groupBlocks.Count && target == null; i++)
				{
					int count = 0;
					for (int j = 0; j < group.Count; j++)
					{
						if (group[j].blocks.Contains(groupBlocks[i]))
						{
							count++;
						}
					}
					if (count >= 2 && groupBlocks[i].type == (int)Type.Normal)
					{
						target = groupBlocks[i];
					}
				}
			}
			if (target == null)
			{
				Block center = longRun.blocks[longRun.blocks.Count / 2];
				if (center.type == (int)Type.Normal)
				{
					target = center;
				}
			}
			if (target == null)
			{
				for (int i = 0; i < groupBlocks.Count && target == null; i++)
				{
					if (groupBlocks[i].type == (int)Type.Normal)
					{
						target = groupBlocks[i];
					}
				}
			}
		}

		for (int i = 0; i < groupBlocks.Count; i++)
		{
			Block block = groupBlocks[i];
			if (block == target)
			{
				// The chosen block turns into the special type instead of being deleted.
				block.TypeChangeTweenStart(specialType, false);
			}
			else
			{
				block.ReleaseTweenStart();
			}
		}

		//隣のブロックにも当たる
		for (int i = 0; i < groupBlocks.Count; i++)
		{
			Block block = groupBlocks[i];
			// Each group block hits its four neighbours; SideRelease ignores group members and
			// blocks that are already deleting or moving.
			SideRelease(GetBlock(block.indexX + 1, block.indexY), color, groupBlocks);
			SideRelease(GetBlock(block.indexX - 1, block.indexY), color, groupBlocks);
			SideRelease(GetBlock(block.indexX, block.indexY + 1), color, groupBlocks);
			SideRelease(GetBlock(block.indexX, block.indexY - 1), color, groupBlocks);
		}
		releaseFlag = true;
	}

	/// <summary>
	/// 列の長さと形から作る特殊ブロックの種類(作らなければ -1)
	/// </summary>
	private int GetSpecialType(int length, bool lineX, bool cross)
	{
		int bestType = -1;
		// bestLength starts at 3, so only attributes needing at least 4 qualify. The largest need
		// that does not exceed the run length wins, and on equal needs the lower type number
		// stays. Example: a run of 5 picks a type needing 5 over one needing 4.
		int bestLength = 3;
		for (int i = 0; i < blockAttributeList.Count; i++)
		{
			Block.Attribute attribute = blockAttributeList[i];
			int need = lineX ? attribute.specialCreateSameX : attribute.specialCreateSameY;
			if (need > bestLength && need <= length)
			{
				bestType = i;
				bestLength = need;
			}
		}
		// Only when no length-based type fits does a crossed group fall back to the first type
		// marked specialCreateCross.
		if (bestType < 0 && cross)
		{
			for (int i = 0; i < blockAttributeList.Count; i++)
			{
				if (blockAttributeList[i].specialCreateCross)
				{
					return i;
				}
			}
		}
		return bestType;
	}

	/// <summary>
	/// 列の隣のブロックへの当たり
	/// </summary>
	private void SideRelease(Block block, int color, List<Block> groupBlocks)
	{
		if (block == null || groupBlocks.Contains(block) || block.releaseFlag || block.status != Block.Status.Wait)
		{
			return;
		}
		// A clover neighbour breaks only when the run's colour passes CloverColorCheck; it is
		// never side-deleted.
		if (block.clover != null)
		{
			if (!block.sameCheckFlagStop && block.CloverColorCheck(color, false, false))
			{
				block.CloverColorBreak();
			}
			return;
		}
		if (!blockAttributeList[block.type].sideReleaseFlag || block.sideReleaseFlagStop)
		{
			return;
		}
		block.ReleaseTweenStart(false, true);
	}

	/// <summary>
	/// 消えたブロックを片付ける(種類の変更か空きにする)
	/// </summary>
	private void FinishRelease()
	{
		for (int y = 0; y < blockTotalY; y++)
		{
			for (int x = 0; x < blockTotalX; x++)
			{
				Block block = blocks[y, x];
				if (!block.releaseFlag)
				{
					continue;
				}
				// Flags and sprite transform are reset before the block's outcome is decided.
				block.releaseFlag = false;
				block.bombReleaseFlag = false;
				block.nineBombFlag = false;
				block.xReleaseFlag = false;
				block.specialTypeChange = false;
				block.sprite.transform.localScale = blockAttributeList[block.type].spriteScale;
				block.sprite.transform.localEulerAngles = Vector3.zero;
				Block.Attribute attribute = blockAttributeList[block.type];
				// Three outcomes: a pending changeType becomes the new type; otherwise a type with
				// releaseChangeType turns into one of those at random; otherwise RemoveBlock
				// empties the cell.
				if (block.changeType != 0)
				{
					//種類の変更
					int changeType = block.changeType;
					block.changeType = 0;
					block.SetType(changeType);
				}
				else if (attribute.releaseChangeType.Count > 0)
				{
					//別の種類になる
					MainManager.instance.PlaySound(MainManager.SoundType.LockCrush, true);
					block.SetType(attribute.releaseChangeType[Random.Range(0, attribute.releaseChangeType.Count)]);
				}
				else
				{
					RemoveBlock(block);
				}
			}
		}
		releaseFinish = 0;
		releaseTotal = 0;

		//連鎖とスコア
		comboCount++;
		// Each finished wave adds one to comboCount, then calls every registered callback. The
		// callbacks can read comboCount and releaseScore before releaseScore is zeroed.
		for (int i = 0; i < blockReleaseFuncs.Count; i++)
		{
			blockReleaseFuncs[i]();
		}
		releaseScore = 0;
		// The next passes fill the holes and then check the new board for runs.
		judgeFlag = true;
	}

	/// <summary>
	/// ブロックを消して空きにする
	/// </summary>
	private void RemoveBlock(Block block)
	{
		Block.Attribute attribute = blockAttributeList[block.type];
		if (attribute.enemyFlag)
		{
			enemyTotal--;
			MainManager.instance.PlaySound(MainManager.SoundType.EnemyExplosion, true);
		}
		switch ((Type)block.type)
		{
			case Type.Ribbon:
				ribbonTotal--;
				MainManager.instance.PlaySound(MainManager.SoundType.Ribbon, true);
				break;
			case Type.Seed:
				flowerNeed--;
				MainManager.instance.PlaySound(MainManager.SoundType.Flower, true);
				break;
			case Type.Stone:
			case Type.Hinder:
				MainManager.instance.PlaySound(MainManager.SoundType.HinderCrush, true);
				break;
			case Type.AddTime:
				if (stageModeManager != null)
				{
					stageModeManager.AddTimeBlock();
				}
				break;
			case Type.ClearBlock:
				AddClearBlockExist(block.blockColor, -1);
				break;
		}
		// Reports the colour of every deleted colour-matching block to
		// StageModeManager.ReleaseColor.
		if (attribute.sameCheckFlag && stageModeManager != null)
		{
			stageModeManager.ReleaseColor(block.blockColor);
		}
		block.colorFlower = 0;
		block.timeBombCount = 0;
		// Counters and sounds come first, because they depend on the type before it becomes Empty.
		block.SetType((int)Type.Empty);
	}

	/// <summary>
	/// 盤面のネズミの数を増減する
	/// </summary>
	private void AddClearBlockExist(int color, int add)
	{
		// Colours outside 0-2 change only the overall count.
		switch (color)
		{
			case 0:
				clearBlockAExist += add;
				break;
			case 1:
				clearBlockBExist += add;
				break;
			case 2:
				clearBlockCExist += add;
				break;
		}
		clearBlockExist += add;
	}

	/// <summary>
	/// 消したブロックのスコアを加える
	/// </summary>
	public void AddReleaseScore(Block block)
	{
		// Example with blockScore 10: a normal block adds 10 and an enemy adds 50. The sum
		// collects in releaseScore until FinishRelease's callbacks have run.
		int score = blockScore;
		if (blockAttributeList[block.type].enemyFlag)
		{
			score *= 5;
		}
		releaseScore += score;
	}

	/// <summary>
	/// 種類の変更があった
	/// </summary>
	public void SetChangeFlagTrue()
	{
		// Also requests a judge, so the changed type is checked for runs.
		changeFlag = true;
		judgeFlag = true;
	}

	#endregion

	#region 落下

	/// <summary>
	/// 空きを詰めて新しいブロックを落とす
	/// </summary>
	public bool Fall()
	{
		bool moveFlag = false;
		// Straight falls run in every column first. Diagonal filling is tried only when no column
		// moved, and it moves at most one block per call.
		for (int x = 0; x < blockTotalX; x++)
		{
			if (FallColumn(x))
			{
				moveFlag = true;
			}
		}
		if (!moveFlag && FallDiagonal())
		{
			moveFlag = true;
		}
		return moveFlag;
	}

	/// <summary>
	/// 1列の空きを詰める
	/// </summary>
	private bool FallColumn(int x)
	{
		bool moveFlag = false;
		List<int> holes = new List<int>();
		int top = -1;
		// Scanning bottom up, holes holds the empty rows still waiting, lowest first. Pass-through
		// cells are skipped without breaking the chain, so blocks fall across them. A block that
		// cannot fall clears holes, because nothing above it may pass.
		for (int y = blockTotalY - 1; y >= 0; y--)
		{
			Block block = blocks[y, x];
			Block.Attribute attribute = blockAttributeList[block.type];
			if (attribute.throughFlag)
			{
				continue;
			}
			// Ends as the highest row in the column that is not pass-through.
			top = y;
			if (attribute.emptyFlag && !block.releaseFlag && block.status != Block.Status.Swap)
			{
				holes.Add(y);
				continue;
			}
			if (!CheckFall(block))
			{
				holes.Clear();
				continue;
			}
			if (holes.Count > 0)
			{
				// The block drops into the lowest hole and its old row becomes a hole. Example:
				// empty rows 10 and 9 under a block at row 8 move it to row 10, leaving holes at 9
				// and 8.
				int target = holes[0];
				holes.RemoveAt(0);
				MoveBlock(block, blocks[target, x], target - y);
				holes.Add(y);
				moveFlag = true;
			}
		}

		//上まで空きが続いていれば新しいブロック
		for (int i = 0; i < holes.Count; i++)
		{
			int y = holes[i];
			// The remaining holes reach the column top, so new blocks start above the board: hole
			// i begins at row top-1-i. Example: top 0 with holes at 1 and 0 gives distances 1-(-1)
			// = 2 and 0-(-2) = 2, so both fall together.
			CreateNewBlock(blocks[y, x], y - (top - 1 - i));
			moveFlag = true;
		}
		return moveFlag;
	}

	/// <summary>
	/// 上が止まっている空きに斜め上から落とす
	/// </summary>
	private bool FallDiagonal()
	{
		// Working bottom up, for each settled empty cell the upper-left and then the upper-right
		// neighbour slides in if it can fall. The first move found returns at once.
		for (int y = blockTotalY - 1; y >= 1; y--)
		{
			for (int x = 0; x < blockTotalX; x++)
			{
				Block hole = blocks[y, x];
				if (!blockAttributeList[hole.type].emptyFlag || hole.releaseFlag || hole.status != Block.Status.Wait)
				{
					continue;
				}
				for (int i = 0; i < 2; i++)
				{
					Block source = GetBlock(x + ((i == 0) ? -1 : 1), y - 1);
					if (source == null || blockAttributeList[source.type].emptyFlag || blockAttributeList[source.type].throughFlag
						|| !CheckFall(source) || source.status != Block.Status.Wait)
					{
						continue;
					}
					CopyBlock(source, hole);
					ClearBlockObject(source);
					hole.SwapStart(source, true, iTween.EaseType.linear, false, false, Vector3.zero);
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// 落ちるブロックか
	/// </summary>
	private bool CheckFall(Block block)
	{
		Block.Attribute attribute = blockAttributeList[block.type];
		return attribute.fallFlag && block.fallFlagCustom && !block.releaseFlag && block.clover == null
			&& block.status != Block.Status.Swap && !block.blackHoleAnimeFlag;
	}

	/// <summary>
	/// ブロックの中身を移す
	/// </summary>
	private void CopyBlock(Block source, Block target)
	{
		// Only these fields move; plate and lock state stay with the cell.
		target.colorFlower = source.colorFlower;
		target.blockColor = source.blockColor;
		target.timeBombCount = source.timeBombCount;
		target.lifePoint = source.lifePoint;
		target.changeTypeTemp = source.changeTypeTemp;
		target.SetType(source.type, true, false);
	}

	/// <summary>
	/// 中身を移したブロックを空きにする
	/// </summary>
	private void ClearBlockObject(Block block)
	{
		block.colorFlower = 0;
		block.changeTypeTemp = 0;
		block.timeBombCount = 0;
		block.SetType((int)Type.Empty);
		block.blockPos = Vector3.zero;
	}

	/// <summary>
	/// ブロックを下に移して落とす
	/// </summary>
	private void MoveBlock(Block source, Block target, int distance)
	{
		// The target starts displaced by the source's own offset plus distance rows in block-local
		// units, then falls to rest. Example: distance 2 with spacing 52 and scale 1 adds 104.
		float offset = source.blockPosY + distance * GetLocalOffsetY();
		CopyBlock(source, target);
		ClearBlockObject(source);
		// The emptied source is settled at once, so it counts as a hole straight away.
		source.status = Block.Status.Wait;
		target.blockPos = new Vector3(0, offset, 0);
		target.status = Block.Status.Fall;
	}

	/// <summary>
	/// ブロック1つ分の高さ(ブロックの中の座標)
	/// </summary>
	private float GetLocalOffsetY()
	{
		// Spacing is divided by the template's y scale to give one row in block-local units; a
		// near-zero scale is treated as 1. Example: 52 at scale 2 gives 26.
		float scale = blockBase.transform.localScale.y;
		if (Mathf.Abs(scale) < 0.0001f)
		{
			scale = 1;
		}
		return blockOffsetY / scale;
	}

	/// <summary>
	/// 上から新しいブロックを落とす
	/// </summary>
	private void CreateNewBlock(Block block, int distance)
	{
		block.colorFlower = 0;
		block.changeTypeTemp = 0;
		block.blockColor = RandomColor();
		int type = (int)Type.Normal;
		// Priority: a mouse when one is due, then a pending key, otherwise TypeRandom with the
		// colour just picked.
		int clearColor = GetCreateClearBlockColor();
		if (clearColor >= 0)
		{
			//ネズミ
			type = (int)Type.ClearBlock;
			block.blockColor = clearColor;
			AddClearBlockExist(clearColor, 1);
			MainManager.instance.PlaySound(MainManager.SoundType.MouseBorn, true);
		}
		else if (keyCreateNum > 0)
		{
			type = (int)Type.Key;
			keyCreateNum--;
		}
		if (type == (int)Type.Normal)
		{
			block.TypeRandom();
		}
		else
		{
			block.SetType(type);
		}
		block.blockPos = new Vector3(0, distance * GetLocalOffsetY(), 0);
		block.status = Block.Status.Fall;
	}

	/// <summary>
	/// 新しく出すネズミの色(出さなければ -1)
	/// </summary>
	private int GetCreateClearBlockColor()
	{
		// Example: limit 1 with one mouse already on the board gives -1. Once that mouse leaves,
		// colour A is chosen before B and C while A is still short.
		if (clearBlockExist >= clearBlockExistTotal)
		{
			return -1;
		}
		if (clearBlockATotal - clearBlockAExist > 0)
		{
			return 0;
		}
		if (clearBlockBTotal - clearBlockBExist > 0)
		{
			return 1;
		}
		if (clearBlockCTotal - clearBlockCExist > 0)
		{
			return 2;
		}
		return -1;
	}

	/// <summary>
	/// ブロックを消して上から補充する
	/// </summary>
	public void BlockReleaseAndCreate(int x, int y)
	{
		Block block = GetBlock(x, y);
		if (block == null)
		{
			return;
		}
		// Empties the cell without a deletion effect or any RemoveBlock counting, then refills at
		// once and requests a judge.
		block.releaseFlag = false;
		block.changeType = 0;
		block.colorFlower = 0;
		block.SetType((int)Type.Empty);
		block.blockPos = Vector3.zero;
		block.status = Block.Status.Wait;
		Fall();
		judgeFlag = true;
	}

	#endregion

	#region 入れ替え

	/// <summary>
	/// 入力を受け付けるか
	/// </summary>
	public bool CheckTouch()
	{
		// Swaps are refused before Init, while paused or disabled, while anything moves, and
		// whenever the stage disallows touch.
		if (!initFlag || stopFlag || !enabled || !CheckStable())
		{
			return false;
		}
		if (stageModeManager != null && !stageModeManager.CheckTouch())
		{
			return false;
		}
		return true;
	}

	private void UpdateInput()
	{
		// A press remembers the block under it; letting go, or having pressed no block, ends the
		// gesture.
		if (Input.GetMouseButtonDown(0))
		{
			catchBlock = GetTouchBlock(Input.mousePosition);
			catchPosition = Input.mousePosition;
			return;
		}
		if (catchBlock == null)
		{
			return;
		}
		if (!Input.GetMouseButton(0))
		{
			catchBlock = null;
			return;
		}
		Vector3 move = Input.mousePosition - catchPosition;
		// A drag must pass 40% of a block's screen size. Example: blocks 100 pixels apart need 40
		// pixels. The larger axis picks the direction.
		float size = GetScreenBlockSize() * SwipeRate;
		if (move.magnitude < size)
		{
			return;
		}
		int dx = 0;
		int dy = 0;
		if (Mathf.Abs(move.x) > Mathf.Abs(move.y))
		{
			dx = (move.x > 0) ? 1 : -1;
		}
		else
		{
			//画面の上は盤面のyが小さい方
			dy = (move.y > 0) ? -1 : 1;
		}
		Block block = catchBlock;
		catchBlock = null;
		// catchBlock was cleared, so one drag swaps once. Past the board edge GetBlock returns
		// null, and SwapBlock then does nothing.
		SwapBlock(block, GetBlock(block.indexX + dx, block.indexY + dy));
	}

	/// <summary>
	/// タッチ位置のブロック
	/// </summary>
	private Block GetTouchBlock(Vector3 screenPosition)
	{
		Camera camera = GetTouchCamera();
		if (camera == null || blocks == null)
		{
			return null;
		}
		// A block is hit when the point lies within half a block's screen size of its centre on
		// both axes; the first match in row order wins.
		float size = GetScreenBlockSize() * 0.5f;
		for (int y = 0; y < blockTotalY; y++)
		{
			for (int x = 0; x < blockTotalX; x++)
			{
				Vector3 pos = camera.WorldToScreenPoint(blocks[y, x].transform.position);
				if (Mathf.Abs(pos.x - screenPosition.x) <= size && Mathf.Abs(pos.y - screenPosition.y) <= size)
				{
					return blocks[y, x];
				}
			}
		}
		return null;
	}

	private Camera GetTouchCamera()
	{
		if (touchCamera != null)
		{
			return touchCamera;
		}
		return Camera.main;
	}

	/// <summary>
	/// 画面上のブロックの大きさ
	/// </summary>
	private float GetScreenBlockSize()
	{
		Camera camera = GetTouchCamera();
		if (camera == null || blocks == null || blockTotalX < 2)
		{
			return 1;
		}
		// Measured as the screen distance between the first two blocks of row 0, so it follows
		// camera zoom. Returns 1 when it cannot be measured.
		Vector3 a = camera.WorldToScreenPoint(blocks[0, 0].transform.position);
		Vector3 b = camera.WorldToScreenPoint(blocks[0, 1].transform.position);
		float size = Mathf.Abs(b.x - a.x);
		return (size > 0) ? size : 1;
	}

	/// <summary>
	/// スワイプ(「x,y,方向」 方向は Up Down Left Right)
	/// </summary>
	public void Swipe(string param)
	{
		if (string.IsNullOrEmpty(param))
		{
			return;
		}
		// Example: "2,3,left" swaps (2,3) with (1,3). The direction is not case-sensitive, and up
		// means the row above (y-1).
		string[] values = param.Split(',');
		int x;
		int y;
		if (values.Length < 3 || !int.TryParse(values[0].Trim(), out x) || !int.TryParse(values[1].Trim(), out y))
		{
			return;
		}
		int dx = 0;
		int dy = 0;
		switch (values[2].Trim().ToLower())
		{
			case "up":
				dy = -1;
				break;
			case "down":
				dy = 1;
				break;
			case "left":
				dx = -1;
				break;
			case "right":
				dx = 1;
				break;
			default:
				return;
		}
		SwapBlock(GetBlock(x, y), GetBlock(x + dx, y + dy));
	}

	/// <summary>
	/// つかんだブロックと隣のブロックを入れ替える
	/// </summary>
	public bool SwapBlock(Block catchBlock, Block targetBlock)
	{
		// Both blocks must be grabbable and the swap must make a run or a working combination.
		// Otherwise both animate out and back, the swap memory is cleared and no move is spent.
		if (catchBlock == null || targetBlock == null || !CheckTouch())
		{
			return false;
		}
		if (!CheckCatch(catchBlock))
		{
			return false;
		}
		// The swap sound plays for failed and successful swaps alike.
		MainManager.instance.PlaySound(MainManager.SoundType.BlockSwap, true);

		if (!CheckCatch(targetBlock) || !Block.Lock2SwapSuccessCheck(catchBlock, targetBlock)
			|| !blockAttributeList[catchBlock.type].swapSuccess || !blockAttributeList[targetBlock.type].swapSuccess
			|| !CheckSwapRelease(catchBlock, targetBlock))
		{
			//入れ替えられない時は元に戻る(手数は減らない)
			swapBlockPrev = null;
			catchBlockPrev = null;
			catchBlock.SwapStart(targetBlock, false);
			targetBlock.SwapStart(catchBlock, false);
			return false;
		}

		//中身を入れ替える
		int catchType = catchBlock.type;
		int catchColor = catchBlock.blockColor;
		int catchLife = catchBlock.lifePoint;
		int catchTimeBomb = catchBlock.timeBombCount;
		int catchFlower = catchBlock.colorFlower;
		CopyBlock(targetBlock, catchBlock);
		targetBlock.colorFlower = catchFlower;
		targetBlock.blockColor = catchColor;
		targetBlock.timeBombCount = catchTimeBomb;
		targetBlock.lifePoint = catchLife;
		targetBlock.SetType(catchType, true, false);

		swapBlockPrev = targetBlock;
		catchBlockPrev = catchBlock;
		// When only the caught block is the acting side of a combination, the target starts first,
		// so the acting block moves second.
		if (CheckSwapCombo(catchBlock, targetBlock) && !CheckSwapCombo(targetBlock, catchBlock))
		{
			//入れ替えで働く側(レインボーなど)は相手が止まってから働くよう後に動かす
			targetBlock.SwapStart(catchBlock, true);
			catchBlock.SwapStart(targetBlock, true);
		}
		else
		{
			catchBlock.SwapStart(targetBlock, true);
			targetBlock.SwapStart(catchBlock, true);
		}

		if (stageModeManager != null)
		{
			// A successful swap spends one move, ticks time bombs and lets black holes pull.
			stageModeManager.RestTouchDecrement();
		}
		UpdateTimeBomb();
		UpdateBlackHole();
		return true;
	}

	/// <summary>
	/// つかめるブロックか
	/// </summary>
	private bool CheckCatch(Block block)
	{
		Block.Attribute attribute = blockAttributeList[block.type];
		return attribute.swapPossible && block.swapPossibleCustom && !attribute.emptyFlag && !attribute.throughFlag
			&& block.clover == null && block.status == Block.Status.Wait && !block.releaseFlag;
	}

	/// <summary>
	/// 入れ替えると消えるか(列ができるか、特殊ブロックの組み合わせか)
	/// </summary>
	public bool CheckSwapRelease(Block a, Block b)
	{
		if (CheckSwapCombo(a, b) || CheckSwapCombo(b, a))
		{
			return true;
		}
		// Tests a colour copy of the board with the two cells exchanged, leaving the blocks
		// themselves untouched.
		int[,] colors = new int[blockTotalY, blockTotalX];
		for (int y = 0; y < blockTotalY; y++)
		{
			for (int x = 0; x < blockTotalX; x++)
			{
				colors[y, x] = GetMatchColor(blocks[y, x]);
			}
		}
		int colorA = colors[a.indexY, a.indexX];
		colors[a.indexY, a.indexX] = colors[b.indexY, b.indexX];
		colors[b.indexY, b.indexX] = colorA;
		return CheckRunAt(colors, a.indexX, a.indexY) || CheckRunAt(colors, b.indexX, b.indexY);
	}

	/// <summary>
	/// 入れ替えで働く組み合わせか
	/// </summary>
	private bool CheckSwapCombo(Block a, Block b)
	{
		Block.Attribute attribute = blockAttributeList[a.type];
		if (attribute.swapReleaseFlag || attribute.swapPossibleAllFlag)
		{
			return true;
		}
		if (a.type == (int)Type.Key && b.type == (int)Type.KeyDoor)
		{
			return true;
		}
		return attribute.swapPossibleTypeList.Contains(b.type)
			|| attribute.swapReleaseTypeCrossReleaseList.Contains(b.type)
			|| attribute.swapReleaseTypeNineCrossReleaseList.Contains(b.type)
			|| attribute.swapReleaseTypeNineBombList.Contains(b.type)
			|| attribute.swapReleaseTypeSameColorList.Contains(b.type)
			|| attribute.swapReleaseTypeSameColorLineReleaseList.Contains(b.type)
			|| attribute.swapReleaseTypeDoubleSameColorReleaseList.Contains(b.type)
			|| attribute.swapReleaseTypeAllReleaseList.Contains(b.type);
	}

	/// <summary>
	/// (x, y) を通る3つ以上の列があるか
	/// </summary>
	private bool CheckRunAt(int[,] colors, int x, int y)
	{
		int color = colors[y, x];
		if (color < 0)
		{
			return false;
		}
		// Counts the same colour both ways along the row and the column through (x, y). Example: A
		// A X A with X swapped to A gives a row count of 4.
		int countX = 1;
		for (int i = x - 1; i >= 0 && colors[y, i] == color; i--)
		{
			countX++;
		}
		for (int i = x + 1; i < blockTotalX && colors[y, i] == color; i++)
		{
			countX++;
		}
		int countY = 1;
		for (int i = y - 1; i >= 0 && colors[i, x] == color; i--)
		{
			countY++;
		}
		for (int i = y + 1; i < blockTotalY && colors[i, x] == color; i++)
		{
			countY++;
		}
		return countX >= 3 || countY >= 3;
	}

	/// <summary>
	/// 動かせる組み合わせがあるか
	/// </summary>
	public bool CheckMovePossible()
	{
		for (int y = 0; y < blockTotalY; y++)
		{
			for (int x = 0; x < blockTotalX; x++)
			{
				Block block = blocks[y, x];
				// Only right and down neighbours are tried, which covers every adjacent pair once.
				// Unlike CheckCatch, block status and deletion state are not checked.
				if (!CheckCatchState(block))
				{
					continue;
				}
				Block right = GetBlock(x + 1, y);
				if (right != null && CheckCatchState(right) && Block.Lock2SwapSuccessCheck(block, right) && CheckSwapRelease(block, right))
				{
					return true;
				}
				Block down = GetBlock(x, y + 1);
				if (down != null && CheckCatchState(down) && Block.Lock2SwapSuccessCheck(block, down) && CheckSwapRelease(block, down))
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// つかめる種類か(動きは見ない)
	/// </summary>
	private bool CheckCatchState(Block block)
	{
		Block.Attribute attribute = blockAttributeList[block.type];
		return attribute.swapPossible && block.swapPossibleCustom && attribute.swapSuccess && !attribute.emptyFlag
			&& !attribute.throughFlag && block.clover == null;
	}

	/// <summary>
	/// 動かせる組み合わせが無いので色を付け直す
	/// </summary>
	private void ResetBlocks()
	{
		List<Block> list = new List<Block>();
		for (int y = 0; y < blockTotalY; y++)
		{
			for (int x = 0; x < blockTotalX; x++)
			{
				if (CheckColorBlock(blocks[y, x]))
				{
					list.Add(blocks[y, x]);
				}
			}
		}
		if (list.Count <= 0)
		{
			return;
		}
		// While resetBlockCount is above zero, UpdateJudge and CheckStable hold back.
		resetBlockCount = list.Count;
		for (int i = 0; i < list.Count; i++)
		{
			list[i].releaseFlag = true;
			list[i].ResetTweenStart();
		}
	}

	/// <summary>
	/// 時限爆弾を進める
	/// </summary>
	private void UpdateTimeBomb()
	{
		for (int y = 0; y < blockTotalY; y++)
		{
			for (int x = 0; x < blockTotalX; x++)
			{
				Block block = blocks[y, x];
				Block.Attribute attribute = blockAttributeList[block.type];
				// Only blocks whose type has a time-bomb count and that have moves left tick, once
				// per successful swap. At zero the bomb deletes itself and, if its attribute says
				// so, takes TimeBombDamage (3) moves.
				if (attribute.timeBombCount <= 0 || block.timeBombCount <= 0 || block.releaseFlag)
				{
					continue;
				}
				block.timeBombCount--;
				block.SetType(block.type, true, false);
				if (block.timeBombCount > 0)
				{
					continue;
				}
				MainManager.instance.PlaySound(MainManager.SoundType.TimeBomb, true);
				if (attribute.restTouchTimeBombFlag && stageModeManager != null)
				{
					// The move-loss effect shows only when a move-count label is set.
					if (restTouch != null)
					{
						timeBombBlockEffect.CreateRestTouch(block);
					}
					stageModeManager.AddRestTouch(-TimeBombDamage);
				}
				block.ReleaseTweenStart(true, true);
			}
		}
	}

	/// <summary>
	/// ブラックホールがブロックを吸い込む
	/// </summary>
	private void UpdateBlackHole()
	{
		for (int i = 0; i < blackHoleList.Count; i++)
		{
			BlackHole blackHole = blackHoleList[i];
			if (blackHole == null || !blackHole.gameObject.activeInHierarchy)
			{
				continue;
			}
			List<Block> list = new List<Block>();
			for (int y = 0; y < blockTotalY; y++)
			{
				for (int x = 0; x < blockTotalX; x++)
				{
					Block block = blocks[y, x];
					// Each active black hole pulls one random settled block of an eligible type
					// per swap, skipping the two blocks just swapped.
					if (blockAttributeList[block.type].inBlackHoleFlag && block.status == Block.Status.Wait
						&& !block.releaseFlag && !block.blackHoleAnimeFlag && block != swapBlockPrev && block != catchBlockPrev)
					{
						list.Add(block);
					}
				}
			}
			if (list.Count > 0)
			{
				list[Random.Range(0, list.Count)].StartBlackHoleTween(blackHole.gameObject, blackHole.changeType);
			}
		}
	}

	#endregion

	#region 特殊

	/// <summary>
	/// スロー演出
	/// </summary>
	public void SlowStart(float scale, float time)
	{
		SlowStart(scale, time, false);
	}

	public void SlowStart(float scale, float time, bool itemFlag)
	{
		// While a slowdown runs, the slower of the two scales wins, clamped to 0.05..1, and the
		// longer duration is kept.
		if (slowTimer > 0 && Time.timeScale < scale)
		{
			scale = Time.timeScale;
		}
		Time.timeScale = Mathf.Clamp(scale, 0.05f, 1f);
		slowTimer = Mathf.Max(slowTimer, time);
	}

	private void UpdateSlow()
	{
		if (slowTimer <= 0)
		{
			return;
		}
		float scale = Time.timeScale;
		// deltaTime is divided by the scale, so the timer counts roughly real seconds. Example: at
		// scale 0.5 a 0.008 scaled step subtracts 0.016.
		slowTimer -= (scale > 0) ? Time.deltaTime / scale : Time.deltaTime;
		if (slowTimer <= 0)
		{
			slowTimer = 0;
			// Normal speed returns once the time runs out.
			Time.timeScale = 1f;
		}
	}

	/// <summary>
	/// カギ扉を開ける(カギを当てたか、スコアが届いた)
	/// </summary>
	public void BreakDoor(Block block, int score, LockDoor.LockType lockType)
	{
		// The loop runs backwards so RemoveAt keeps the remaining indexes valid; every matching
		// door opens, not only the first.
		for (int i = lockDoorList.Count - 1; i >= 0; i--)
		{
			LockDoor door = lockDoorList[i];
			if (door == null || door.lockType != lockType)
			{
				continue;
			}
			if (lockType == LockDoor.LockType.Key)
			{
				// A key door opens only when the hit block is one of its door blocks or its start
				// block.
				if (block == null || (!door.doorBlockList.Contains(block) && door.startBlock != block))
				{
					continue;
				}
			}
			else if (door.needScore <= 0 || score < door.needScore)
			{
				// A score door opens only when it has a positive needScore and the score has
				// reached it.
				continue;
			}
			OpenDoor(door);
			lockDoorList.RemoveAt(i);
		}
	}

	private void OpenDoor(LockDoor door)
	{
		MainManager.instance.PlaySound(MainManager.SoundType.LockCrush, true);
		// Reverses the five flags set by InitLockDoor and deletes the door's KeyDoor blocks.
		// judgeFlag lets the freed cells count on the next pass.
		for (int i = 0; i < door.effectBlockList.Count; i++)
		{
			Block block = door.effectBlockList[i];
			if (block == null)
			{
				continue;
			}
			block.SetLockDoorSprite(string.Empty);
			block.releasePossibleStop = false;
			block.swapPossibleCustom = true;
			block.sameCheckFlagStop = false;
			block.sideReleaseFlagStop = false;
			block.fallFlagCustom = true;
			if (block.type == (int)Type.KeyDoor)
			{
				block.ReleaseTweenStart(false, true);
			}
		}
		door.gameObject.SetActive(false);
		judgeFlag = true;
	}

	/// <summary>
	/// ボスのゲージを作る
	/// </summary>
	public void CreateBossGauge(string spriteName, Block block)
	{
		if (bossGaugeBase == null)
		{
			return;
		}
		BossGauge gauge = Instantiate(bossGaugeBase) as BossGauge;
		gauge.transform.parent = bossGaugeBase.transform.parent;
		gauge.transform.localScale = bossGaugeBase.transform.localScale;
		// Each gauge sits 90 units to the right of the previous one. The attribute of the boss's
		// type keeps the gauge, so blocks of that type share it.
		gauge.transform.localPosition = bossGaugeBase.transform.localPosition + Vector3.right * bossGauges.Count * 90;
		if (gauge.face != null)
		{
			gauge.face.spriteName = spriteName;
		}
		gauge.gameObject.SetActive(true);
		bossGaugeBase.gameObject.SetActive(false);
		blockAttributeList[block.type].bossGauge = gauge;
		bossGauges.Add(gauge);
	}

	/// <summary>
	/// 時限爆弾の残り数のスプライト名
	/// </summary>
	public string GetTimeBombSprite(int count)
	{
		return timeBombSpriteName + count;
	}

	/// <summary>
	/// ラインに沿って動かない種類か
	/// </summary>
	public bool CheckNotLineMoveType(Block block)
	{
		Block.Attribute attribute = blockAttributeList[block.type];
		// True for types that cannot be swapped, empty or pass-through cells, and blocks locked by
		// a door.
		return !attribute.swapPossible || attribute.emptyFlag || attribute.throughFlag || !block.swapPossibleCustom;
	}

	/// <summary>
	/// ネズミがもう一番下にいるか
	/// </summary>
	public bool CheckClearBlock()
	{
		for (int y = 0; y < blockTotalY; y++)
		{
			for (int x = 0; x < blockTotalX; x++)
			{
				if (!blockAttributeList[blocks[y, x].type].clearBlockFlag)
				{
					continue;
				}
				// A mouse counts as at the bottom when every cell below it in its column is
				// pass-through, so a mouse in the bottom row always counts.
				bool bottom = true;
				for (int i = y + 1; i < blockTotalY; i++)
				{
					if (!blockAttributeList[blocks[i, x].type].throughFlag)
					{
						bottom = false;
						break;
					}
				}
				if (bottom)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// 復活カギのスプライト名
	/// </summary>
	public string[] GetSpriteNamesRebornLock()
	{
		return spriteNamesRebornLock;
	}

	/// <summary>
	/// 盤面のブロック
	/// </summary>
	public Block GetBlock(int x, int y)
	{
		// Out-of-range coordinates, or any before the grid exists, return null; callers treat that
		// as the board's edge.
		if (blocks == null || x < 0 || y < 0 || x >= blockTotalX || y >= blockTotalY)
		{
			return null;
		}
		return blocks[y, x];
	}

	#endregion
}
