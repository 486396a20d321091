/*
 * Represents one cell of a match-three board that a shared BlockManager drives. It holds the
 * per-type settings, a three-state motion machine (Wait, Swap, Fall) and the combination rules
 * that run when a swap animation ends. Update advances the current state each frame. SwapStart
 * launches an iTween move of the inner sprite, and SwapFinish (the tween's oncomplete, or the end
 * of the timed bounce-back) resets the sprite and checks the partner's type against this block's
 * attribute lists to convert or release blocks across the grid. Counters on BlockManager
 * (swapTotal, fallTotal) rise when motion starts and fall when it ends, so each start needs its
 * matching finish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class Block : MonoBehaviour
{
	/// <summary>
	/// Per-type settings, read through blockManager.blockAttributeList[type], so one Attribute
	/// entry is consulted by every block whose integer type equals its index.
	/// </summary>
	[Serializable]
	public class Attribute
	{
		/// <summary>
		/// Indexed by blockColor. ChangeBlockColor falls back to entry 0 when the color is out of
		/// range and makes the sprite transparent when the list is empty.
		/// </summary>
		public List<string> spriteNames = new List<string>();
		public Material explosionMaterial;
		/// <summary>
		/// Restored onto the sprite after every wait animation, fall step, swap and reset, so the
		/// wait-animation wobble is always relative to this value.
		/// </summary>
		public Vector3 spriteScale = new Vector3(1, 1, 1);
		public Vector3 onSpriteScale = new Vector3(1, 1, 1);
		public bool clearBlockFlag;
		public bool swapPossible = true;
		public bool swapSuccess = true;
		public bool releasePossible = true;
		public bool emptyFlag;
		public bool sideReleaseFlag;
		public bool sideSpecialReleaseFlag;
		public bool lineXReleaseFlag;
		public bool lineYReleaseFlag;
		public bool sameColorReleaseFlag;
		public bool nineReleaseFlag;
		public bool plusReleaseFlag;
		public bool sameCheckFlag = true;
		public bool specialCreateCross;
		public int specialCreateSameX = 100;
		public int specialCreateSameY = 100;
		/// <summary>
		/// When this list is empty, releasing or converting a block of this type also takes one
		/// point off the plate under it (AddPlateLife(-1)).
		/// </summary>
		public List<int> releaseChangeType = new List<int>();
		public bool fallFlag = true;
		/// <summary>
		/// Used by TypeRandom as a one-in-N chance; 0 disables automatic creation of this type.
		/// </summary>
		public int autoCreateProbability;
		public string onSpriteName;
		public bool backgroundUse = true;
		public bool throughFlag;
		public bool autoRelease;
		public bool autoMoveFlag;
		public bool autoLongSwapFlag;
		public bool autoColorChangeFlag;
		public bool explosionParticlePlay = true;
		/// <summary>
		/// The swapRelease lists below are compared in SwapFinish against the swap partner's type
		/// (or the manager's previous swap and catch blocks) to pick a combination effect.
		/// </summary>
		public List<int> swapPossibleTypeList = new List<int>();
		public List<int> swapReleaseTypeCrossReleaseList = new List<int>();
		public List<int> swapReleaseTypeNineCrossReleaseList = new List<int>();
		public List<int> swapReleaseTypeNineBombList = new List<int>();
		public List<int> swapReleaseTypeSameColorList = new List<int>();
		public List<int> swapReleaseTypeSameColorLineReleaseList = new List<int>();
		public List<int> swapReleaseTypeDoubleSameColorReleaseList = new List<int>();
		public List<int> swapReleaseTypeAllReleaseList = new List<int>();
		/// <summary>
		/// ReleaseTweenStart starts slow motion only when this exceeds LoopAnimeTime (0.1 s), so
		/// the default of 0 never triggers it.
		/// </summary>
		public float slowTime;
		public float slowScale = 1.0f;
		/// <summary>
		/// When a block of this type is released, every block on the board whose type is listed
		/// here is converted to type 14 and slow motion starts.
		/// </summary>
		public List<int> specialBlockToHinderList = new List<int>();
		/// <summary>
		/// Hits needed to release. A value above 1 shows the block's life bar, unless bossFlag
		/// routes the value to a shared BossGauge instead.
		/// </summary>
		public int lifePoint = 1;
		public bool swapReleaseFlag;
		public bool swapPossibleAllFlag;
		/// <summary>
		/// Copied onto the block when SetType resets life. When positive, the overlay sprite shows
		/// the countdown sprite from GetTimeBombSprite.
		/// </summary>
		public int timeBombCount = -1;
		public List<Material> particleMaterialList = new List<Material>();
		public List<Material> bonusParticleMaterialList = new List<Material>();
		public List<Material> bigParticleMaterialList = new List<Material>();
		public bool enemyFlag;
		public bool bossFlag;
		public bool eatFlag;
		public bool inedibleFlag;
		public bool inBlackHoleFlag;
		/// <summary>
		/// -1 means no forced color; any other value overwrites blockColor in SetType.
		/// </summary>
		public int onlyColor = -1;
		/// <summary>
		/// RebornCount can only increase on blocks whose type has this set; decreases are allowed
		/// regardless.
		/// </summary>
		public bool inRebornLockFlag;
		public bool randomReleaseFlag;
		public List<CallMethod> releaseTweenStartMethodList = new List<CallMethod>();
		public System.Action<Block> releaseTweenStartMethodListBlock;
		public List<CallMethod> releaseFinishMethodList = new List<CallMethod>();
		/// <summary>
		/// Invoked with the block from ReleaseTweenEnd when not null.
		/// </summary>
		public System.Action<Block> releaseTweenFinishMethodListBlock;
        public bool restTouchTimeBombFlag;
        public bool restTouchEnemyFlag;
        /// <summary>
        /// Created on first use by SetLife, then shared by all blocks of this type.
        /// </summary>
        public BossGauge bossGauge;
	}
	/// <summary>
	/// Wait runs idle animations, Swap moves the sprite between cells, Fall drops the sprite onto
	/// the cell origin.
	/// </summary>
	public enum Status
	{
		Wait,
		Swap,
		Fall,
	}

	/// <summary>
	/// Amplitudes for the idle animations: a rotation of up to ±15 degrees and three scale offsets
	/// added to spriteScale.
	/// </summary>
	private const float waitRotateZ = 15.0f;
	private const float waitScale1 = 0.055f;
	private const float waitScale2 = 0.277f;
	private const float waitScale3 = 0.018f;
	/// <summary>
	/// Upper bound on how many blocks one random-release block clears.
	/// </summary>
	private const int RandomReleaseNum = 7;
	/// <summary>
	/// Used for three timings: the loop-plate frame interval, the delay before a fall begins, and
	/// the slowTime threshold.
	/// </summary>
	private const float LoopAnimeTime = 0.1f;
	private const float blackHoleScaleTime = 0.5f;
	/// <summary>
	/// Also serves as the 180-degree threshold in UpdateLock2 that picks the short way around.
	/// </summary>
	private const float blackHoleRotValue = 180;

	private const iTween.EaseType sclEaseType = iTween.EaseType.easeOutQuad;
	private const iTween.EaseType sclEndEaseType = iTween.EaseType.easeOutBack;
	private const iTween.EaseType rotEaseType = iTween.EaseType.linear;

	public BlockManager blockManager;
	[HideInInspector]
	public int indexX;
	[HideInInspector]
	public int indexY;
	/// <summary>
	/// Scratch vector shared by all instances and used only inside the blockPos setter.
	/// </summary>
	static Vector3 pos;
	/// <summary>
	/// Offset of the sprite from this block's own transform; zero means the sprite sits on its
	/// cell.
	/// </summary>
	Vector3 blockPosValue = Vector3.zero;
	/// <summary>
	/// Built once in InitMove and reused for every swap; only the easetype entry is replaced per
	/// call.
	/// </summary>
	Hashtable tweenSwapTable = new Hashtable();
	Hashtable tweenSwapLineTable = new Hashtable();
	Status statusValue;
	[HideInInspector]
	public bool swapSuccess;
	[HideInInspector]
	public float swapTimer;
	[HideInInspector, System.NonSerialized]
	public Block swapBlock;

	/// <summary>
	/// Fall velocity in local units per second; negative while falling and reset to 0 on landing.
	/// </summary>
	float posMoveY;
	float waitAnimationTimer;
	/// <summary>
	/// Starting at -1 makes the first timer expiry take the idle branch, so a block starts with a
	/// random 1–160 s pause before animating.
	/// </summary>
	int waitAnimationType = -1;
	/// <summary>
	/// Delay before a fall moves the sprite; the status setter arms it with LoopAnimeTime.
	/// </summary>
	float fallWaitTimer;

	[HideInInspector]
	public bool releaseFlag;
	[HideInInspector]
	public bool xReleaseFlag;
	public bool bombReleaseFlag;
	public bool nineBombFlag;
	[HideInInspector]
	public int specialCreateSameXType = -1;
	public bool catchForgive = true;
	public List<Vector3> nadareMoveList = new List<Vector3>();

    Hashtable tweenScaletable = new Hashtable();
    Hashtable tweenRotatetable = new Hashtable();
	public int type;
	public UISprite sprite;
	public int blockColor;
	/// <summary>
	/// Target type of a pending conversion, set by TypeChangeTweenStart and cleared to 0 by
	/// ChangeOtherColorType.
	/// </summary>
	public int changeType;
	bool particleFlagValue = true;
	public GameObject background;
	public UISprite hideSprite;
	public GameObject life;
	public GameObject lifeValue;
	public int lifePoint;
	public int timeBombCount;
	public ParticleSystem particle;
	public ParticleSystem bonusParticle;
	public ParticleSystem bigParticle;

	public UISprite plateSprite;
	public ParticleSystem plateExplosion;
	public int plateLife { get; private set; }
	public bool loopPlateFlag;
	float loopAnimeTimer;
	int loopAnimeIndex;
	bool loopInit;

	public UISprite lock2Sprite;
	/// <summary>
	/// Quarter-turn count kept in range by the lock2AngleType setter; even values mean an X lock.
	/// </summary>
	bool lock2FlagValue;
	int lock2AngleTypeValue;

	public UISprite lineSprite;
	public UISprite lineXSprite;
	public UISprite lineYSprite;
	bool lineFlagValue;
	public bool lineXFlag;
	public bool lineYFlag;
	public bool lineDispFlag;

	GameObject blackHoleObject;
	public GameObject moveObject;
	public bool blackHoleAnimeFlag;
	Vector3 defaultScaleMoveObject;
	/// <summary>
	/// Type the block becomes when the black-hole animation shrinks it.
	/// </summary>
	BlockManager.Type blackHoleChangeType;

	public UISprite rebornLockSprite;
	int rebornCount;
	public bool rebornLockFlag;

    /// <summary>
    /// Per-block overrides next to the per-type attributes; RebornCount clears fallFlagCustom and
    /// swapPossibleCustom while the lock is full.
    /// </summary>
    public bool fallFlagCustom = true;
    public bool swapPossibleCustom = true;
    public bool releasePossibleStop;
    public bool sideReleaseFlagStop;
    public bool sameCheckFlagStop;
    public bool specialTypeChange;

    /// <summary>
    /// Set by SetLockDoorSprite; keeps InitPlate from hiding plateSprite, which the door graphic
    /// reuses.
    /// </summary>
    bool lockDoorFlag;

	public int colorFlower;
	public Clover clover;

    /// <summary>
    /// InitMove and InitRelease fill the tween tables that later swaps and releases depend on, and
    /// InitBlackHole records moveObject's scale before any black-hole tween can shrink it.
    /// </summary>
    void Start()
    {
        InitMove();
        InitRelease();
        InitPlate();
        InitLock2();
        InitBlackHole();
        InitRebornCount();
    }

    void Update()
    {
        UpdateMove();
        UpdateParticle();
        UpdateLoopPlateAnimation();
    }

    /// <summary>
    /// Runs the lock easing at the fixed timestep, so its 20 % per-step approach does not depend on
    /// frame rate.
    /// </summary>
    void FixedUpdate()
    {
        UpdateLock2();
    }

    /// <summary>
    /// Leaving for any state other than Swap stops iTween on the sprite, cancelling an unfinished
    /// swap move. Entering Fall arms the 0.1 s delay only when no delay is pending, so setting Fall
    /// twice does not restart it.
    /// </summary>
    public Status status
    {
        get
        {
            return statusValue;
        }
        set
        {
            if (value != Status.Swap)
            {
                iTween.Stop(sprite.gameObject);
            }
            if (value == Status.Fall)
            {
                if (fallWaitTimer <= 0)
                {
                    fallWaitTimer = LoopAnimeTime;
                }
            }
            statusValue = value;
        }
    }

    /// <summary>
    /// Moves the sprite and the overlay hideSprite together, placing the overlay 2 units further
    /// along -z than the sprite.
    /// </summary>
    public Vector3 blockPos
    {
        get
        {
            return blockPosValue;
        }
        set
        {
            blockPosValue = value;
            sprite.transform.localPosition = blockPosValue;

            pos = hideSprite.transform.localPosition;
            pos = blockPos;
            pos.z -= 2;
            hideSprite.transform.localPosition = pos;
        }
    }

    /// <summary>
    /// Each axis setter writes through blockPos so the overlay follows every single-axis change.
    /// </summary>
    public float blockPosX
    {
        get
        {
            return blockPosValue.x;
        }
        set
        {
            blockPosValue.x = value;
            blockPos = blockPosValue;
        }
    }
    public float blockPosY
    {
        get
        {
            return blockPosValue.y;
        }
        set
        {
            blockPosValue.y = value;
            blockPos = blockPosValue;
        }
    }
    public float blockPosZ
    {
        get
        {
            return blockPosValue.z;
        }
        set
        {
            blockPosValue.z = value;
            blockPos = blockPosValue;
        }
    }

    /// <summary>
    /// Both tables tween to local (0,0) in 0.175 s, which brings the sprite from its offset back
    /// onto the cell. Only the sprite table has an oncomplete, so a line-sprite tween never calls
    /// SwapFinish.
    /// </summary>
    private void InitMove()
    {
        tweenSwapTable.Add("x", 0);
        tweenSwapTable.Add("y", 0);
        tweenSwapTable.Add("time", 0.175f);
        tweenSwapTable.Add("islocal", true);
        tweenSwapTable.Add("easetype", iTween.EaseType.easeInOutCubic);
        tweenSwapTable.Add("oncomplete", "SwapFinish");
        tweenSwapTable.Add("oncompletetarget", gameObject);

        tweenSwapLineTable.Add("x", 0);
        tweenSwapLineTable.Add("y", 0);
        tweenSwapLineTable.Add("time", 0.175f);
        tweenSwapLineTable.Add("islocal", true);
        tweenSwapLineTable.Add("easetype", iTween.EaseType.easeInOutCubic);
    }

    /// <summary>
    /// Per-frame movement for the current status. The Fall and Wait branches rewrite the sprite's
    /// scale and rotation from spriteScale every frame they animate.
    /// </summary>
    private void UpdateMove()
    {
        switch (status)
        {
            case Status.Swap:
                // During a black-hole animation Swap status only holds the block busy; the
                // black-hole tweens drive the sprite instead.
                if (blackHoleAnimeFlag)
                {
                    return;
                }
                swapTimer += Time.smoothDeltaTime;
                // A successful swap is moved by iTween; copying the sprite position into blockPos
                // makes the overlay follow it.
                if (swapSuccess)
                {
                    blockPos = sprite.transform.localPosition;
                }
                else
                {
                    // A failed swap follows a half sine over 0.35 s: offset climbs from 0 to 1 at
                    // 0.175 s and back to 0. At swapTimer 0.0875 the offset is about 0.71, so the
                    // sprite sits 71 % of the way toward the partner.
                    float offset = Mathf.Sin(swapTimer * Mathf.PI / 0.35f);
                    blockPosX = (swapBlock.transform.localPosition.x - transform.localPosition.x) * offset;
                    blockPosY = (swapBlock.transform.localPosition.y - transform.localPosition.y) * offset;

                    if (swapTimer >= 0.35f)
                    {
                        SwapFinish();
                    }
                }
                break;
            case Status.Fall:
                // Type 16 blocks skip falling and settle immediately, still releasing their
                // fallTotal count.
                if(type == 16)
                {
                    status = Status.Wait;

                    blockManager.fallTotal--;
                    return;
                }
                fallWaitTimer -= Time.deltaTime;
                if (fallWaitTimer > 0)
                {
                    return;
                }
                // Simple gravity: velocity gains -3000 per second each frame and position moves by
                // velocity times delta. At 60 fps, after 10 frames the velocity is about -500
                // units per second.
                posMoveY += -3000 * Time.smoothDeltaTime;
                blockPosY += posMoveY * Time.smoothDeltaTime;
                blockPosX = 0;
                sprite.transform.localScale = blockManager.blockAttributeList[type].spriteScale;
                sprite.transform.localEulerAngles = Vector3.zero;
                sprite.transform.localPosition = blockPos;
                // Landing clamps the sprite to the cell origin, releases the fallTotal count and
                // raises judgeFlag before the clear-block and key checks run.
                if (blockPos.y <= 0)
                {
                    posMoveY = 0;
                    blockPosY = 0;

                    blockManager.fallTotal--;
                    blockManager.judgeFlag = true;
                    status = Status.Wait;
                    MainManager.instance.PlaySound(MainManager.SoundType.FallFinish, true);
                    if (blockManager.blockAttributeList[type].clearBlockFlag)
                    {
                        ClearBlockTweenStart();
                    }
                    CheckKeyBottom();
                }
                break;
            case Status.Wait:
                // Alternates between an idle pause (type 0, 1–160 s) and a 1 s animation of a
                // random type 0–3; drawing 0 gives another 1 s pause.
                waitAnimationTimer -= Time.deltaTime;
                if (waitAnimationTimer < 0)
                {
                    if (waitAnimationType == 0)
                    {
                        waitAnimationTimer = 1;
                        waitAnimationType = UnityEngine.Random.Range(0, 4);
                    }
                    else
                    {
                        waitAnimationTimer = UnityEngine.Random.Range(1f, 160f);
                        waitAnimationType = 0;
                    }
                }
                switch (waitAnimationType)
                {
                    case 0:
                        break;
                    case 1:
                        // One full sine period over the 1 s timer, swinging between +15 and -15
                        // degrees.
                        sprite.transform.localEulerAngles = new Vector3(0, 0, Mathf.Sin(waitAnimationTimer * Mathf.PI * 2) * waitRotateZ);
                        break;
                    case 2:
                        // Squash and stretch: x and y oscillate two periods per second around
                        // spriteScale, a quarter period apart.
                        sprite.transform.localScale = new Vector3(
                            blockManager.blockAttributeList[type].spriteScale.x + Mathf.Sin((waitAnimationTimer + 1) * Mathf.PI * 4) * waitScale1,
                            blockManager.blockAttributeList[type].spriteScale.y + Mathf.Cos(waitAnimationTimer * Mathf.PI * 4) * waitScale1,
                            blockManager.blockAttributeList[type].spriteScale.z);
                        break;
                    case 3:
                        // Single stretch: y grows by up to 0.277 while x shrinks by the same
                        // amount, plus a fast small jitter on x.
                        sprite.transform.localScale = new Vector3(
                            blockManager.blockAttributeList[type].spriteScale.x +
                                Mathf.Sin(waitAnimationTimer * Mathf.PI) * -waitScale2 +
                                Mathf.Sin(waitAnimationTimer * 300) * waitScale3,
                            blockManager.blockAttributeList[type].spriteScale.y + Mathf.Sin(waitAnimationTimer * Mathf.PI) * waitScale2,
                            blockManager.blockAttributeList[type].spriteScale.z);
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Default swap: easeInOutCubic ease, no line sprite, start from the partner's cell.
    /// </summary>
    public void SwapStart(Block swapBlock, bool swapSuccess)
    {
        SwapStart(swapBlock, swapSuccess, iTween.EaseType.easeInOutCubic, false, false, Vector3.zero);
    }

    /// <summary>
    /// The sprite is first placed at the partner's cell (or lastPos) relative to this block, then
    /// tweened back to this cell's origin, so it appears to travel from there to here.
    /// </summary>
    public void SwapStart(Block swapBlock, bool swapSuccess, iTween.EaseType easeType, bool lineFlag, bool lastFlag, Vector3 lastPos, bool nadare = false, Vector3[] path = null)
    {
        this.swapSuccess = swapSuccess;
        this.swapBlock = swapBlock;
        if (lastFlag)
        {
            sprite.transform.localPosition = lastPos - transform.localPosition;
        }
        else
        {
            sprite.transform.localPosition = swapBlock.transform.localPosition - transform.localPosition;
        }
        // Every start raises swapTotal; SwapFinish lowers it.
        blockManager.swapTotal++;
        if (swapSuccess)
        {
            // When a swap is already running, the increment is undone so the block holds a single
            // swapTotal count.
            if (status == Status.Swap)
            {
                blockManager.swapTotal--;
            }
            // The path variant moves in world space and lasts 0.175 s per path point; a 3-point
            // path takes 0.525 s.
            if (nadare && path != null && path.Length > 1)
            {
                iTween.MoveTo(sprite.gameObject, iTween.Hash("path", path, "islocal", false, "time", 0.175f * path.Length, "easetype", easeType, "oncompletetarget", gameObject, "oncomplete", "SwapFinish"));
            }
            else
            {
                // Hashtable.Add throws on an existing key, so the old ease entry must be removed
                // first.
                tweenSwapTable.Remove("easetype");
                tweenSwapTable.Add("easetype", easeType);
                iTween.MoveTo(sprite.gameObject, tweenSwapTable);
                // The line sprite starts from the same offset and travels alongside the block
                // sprite.
                if (lineFlag)
                {
                    if (lastFlag)
                    {
                        lineSprite.transform.localPosition = lastPos - transform.localPosition;
                    }
                    else
                    {
                        lineSprite.transform.localPosition = swapBlock.transform.localPosition - transform.localPosition;
                    }
                    tweenSwapLineTable.Remove("easetype");
                    tweenSwapLineTable.Add("easetype", easeType);
                    iTween.MoveTo(lineSprite.gameObject, tweenSwapLineTable);

                }
            }
        }
        else
        {
            // A failed swap has no tween; zeroing the offset set above makes UpdateMove's bounce
            // start from this cell.
            blockPosX = 0;
            blockPosY = 0;
        }
        status = Status.Swap;
    }

    /// <summary>
    /// Resets the sprite, overlay and line sprite to their resting state, then tests each
    /// combination list against the partner in a fixed order. Conversions mostly use
    /// TypeChangeTweenStart(..., false), so converted blocks do not run SpecialRelease at this
    /// point.
    /// </summary>
    public void SwapFinish()
    {
        status = Status.Wait;
        swapTimer = 0;
        blockPos = Vector3.zero;
        blockManager.judgeFlag = true;
        blockManager.swapTotal--;
        sprite.transform.localScale = blockManager.blockAttributeList[type].spriteScale;
        sprite.transform.localEulerAngles = Vector3.zero;
        sprite.transform.localPosition = blockPos;
        // Drawing depths are restored from the manager's template block, undoing any depth change
        // made during the swap.
        sprite.depth = blockManager.blockBase.sprite.depth;
        hideSprite.depth = blockManager.blockBase.hideSprite.depth;
        lineSprite.transform.localScale = blockManager.blockAttributeList[type].spriteScale;
        lineSprite.transform.localEulerAngles = Vector3.zero;
        lineSprite.transform.localPosition = blockPos;
        lineSprite.depth = blockManager.blockBase.lineSprite.depth;

        // Same-color-line combination: this block becomes type 16, a type 6 or 7 partner becomes 8
        // or 9, and every type 0 block of the partner's color becomes 8 or 9 with equal chance.
        for (int i = 0; i < blockManager.blockAttributeList[type].swapReleaseTypeSameColorLineReleaseList.Count; i++)
        {
            if (blockManager.blockAttributeList[type].swapReleaseTypeSameColorLineReleaseList[i] == swapBlock.type)
            {
                MainManager.instance.PlaySound(MainManager.SoundType.SpecialMixLine, true);
                blockManager.SlowStart(0.4f, 1.0f);
                TypeChangeTweenStart(16, false);
                switch (swapBlock.type)
                {
                    case 6:
                        swapBlock.TypeChangeTweenStart(8, false);
                        break;
                    case 7:
                        swapBlock.TypeChangeTweenStart(9, false);
                        break;
                }

                for (int y = 0; y < blockManager.blockTotalY; y++)
                {
                    for (int x = 0; x < blockManager.blockTotalX; x++)
                    {
                        // Blocks that are not waiting or are already released only store the
                        // target in changeTypeTemp inside TypeChangeTweenStart.
                        if (blockManager.blocks[y, x].type == 0 && blockManager.blocks[y, x].blockColor == swapBlock.blockColor)
                        {
                            if (UnityEngine.Random.Range(0, 2) == 0)
                            {
                                blockManager.blocks[y, x].TypeChangeTweenStart(8, false);
                            }
                            else
                            {
                                blockManager.blocks[y, x].TypeChangeTweenStart(9, false);
                            }
                            blockManager.SetChangeFlagTrue();
                            specialTypeChange = true;
                        }
                    }
                }
            }
        }

        // Double same-color combination: this block becomes type 16, a type 4 partner becomes 5,
        // and every color-checkable block of the partner's color becomes type 5.
        for (int i = 0; i < blockManager.blockAttributeList[type].swapReleaseTypeDoubleSameColorReleaseList.Count; i++)
        {
            if (blockManager.blockAttributeList[type].swapReleaseTypeDoubleSameColorReleaseList[i] == swapBlock.type)
            {
                MainManager.instance.PlaySound(MainManager.SoundType.SpecialMixBomb, true);
                blockManager.SlowStart(0.4f, 1.0f);
                TypeChangeTweenStart(16, false);

                int swapType = swapBlock.type;
                if(swapType == 4)
                {
                    swapBlock.TypeChangeTweenStart(5, false);
                }

                for (int y = 0; y < blockManager.blockTotalY; y++)
                {
                    for (int x = 0; x < blockManager.blockTotalX; x++)
                    {
                        if (blockManager.blockAttributeList[blockManager.blocks[y, x].type].sameCheckFlag
                            && !blockManager.blocks[y, x].sameCheckFlagStop
                            && blockManager.blocks[y, x].blockColor == swapBlock.blockColor)
                        {
                            blockManager.blocks[y, x].TypeChangeTweenStart(5, false);
                            blockManager.SetChangeFlagTrue();
                            specialTypeChange = true;
                        }
                    }
                }

            }
        }

        // Cross combination: only the block the manager recorded as swapBlockPrev converts, and
        // the recorded catch block is reset to type 0. A null partner is skipped.
        for (int i = 0; i < blockManager.blockAttributeList[type].swapReleaseTypeCrossReleaseList.Count; i++)
        {
            if (swapBlock == null)
            {
                continue;
            }
            if (blockManager.blockAttributeList[type].swapReleaseTypeCrossReleaseList[i] == swapBlock.type)
            {
                if (blockManager.swapBlockPrev == this)
                {
                    TypeChangeTweenStart((int)BlockManager.Type.CrossRelease, false);
                    blockManager.SetChangeFlagTrue();
                    specialTypeChange = true;
                    if (blockManager.catchBlockPrev != null)
                    {
                        blockManager.catchBlockPrev.SetType(0);
                    }
                }
            }
        }

        // Nine-cross combination: type 0 and 4 blocks in the 3×3 area around swapBlockPrev become
        // type 11, with off-grid cells skipped. A corner block at (0,0) affects only 4 cells.
        for (int i = 0; i < blockManager.blockAttributeList[type].swapReleaseTypeNineCrossReleaseList.Count; i++)
        {
            if (blockManager.blockAttributeList[type].swapReleaseTypeNineCrossReleaseList[i] == swapBlock.type)
            {
                for(int yy = 0; yy < 3; yy++)
                {
                    int indexYY = blockManager.swapBlockPrev.indexY - 1 + yy;
                    if(indexYY < 0 || indexYY >= blockManager.blockTotalY)
                    {
                        continue;
                    }
                    for(int xx = 0; xx < 3; xx++)
                    {
                        int indexXX = blockManager.swapBlockPrev.indexX - 1 + xx;
                        if(indexXX < 0 || indexXX >= blockManager.blockTotalX)
                        {
                            continue;
                        }
                        if(blockManager.blocks[indexYY,indexXX].type == 0 || blockManager.blocks[indexYY,indexXX].type == 4)
                        {
                            blockManager.blocks[indexYY, indexXX].TypeChangeTweenStart(11, false);
                            blockManager.SetChangeFlagTrue();
                            blockManager.blocks[indexYY, indexXX].specialTypeChange = true;
                        }
                    }
                }
                swapBlock.hideSprite.spriteName = blockManager.onSpriteNameCrossRelease;
            }
        }

        // Nine-bomb triggers when either recorded block (other than this one) has a listed type;
        // both checks can pass, which calls NineBomb twice.
        for (int i = 0; i < blockManager.blockAttributeList[type].swapReleaseTypeNineBombList.Count; i++)
        {
            if (blockManager.swapBlockPrev != this && blockManager.swapBlockPrev != null)
            {
                if (blockManager.blockAttributeList[type].swapReleaseTypeNineBombList[i] == blockManager.swapBlockPrev.type)
                {
                    NineBomb(this);
                }
            }
            if (blockManager.catchBlockPrev != this && blockManager.catchBlockPrev != null)
            {
                if (blockManager.blockAttributeList[type].swapReleaseTypeNineBombList[i] == blockManager.catchBlockPrev.type)
                {
                    NineBomb(this);
                }
            }
        }
        // All-release combination: every cell gets a non-forced release without special effects,
        // and plain type 0 cells that are not stopped also get the rainbow effect.
        for (int i = 0; i < blockManager.blockAttributeList[type].swapReleaseTypeAllReleaseList.Count; i++)
        {
            if (blockManager.blockAttributeList[type].swapReleaseTypeAllReleaseList[i] == swapBlock.type)
            {
                blockManager.SlowStart(0.2f, 0.8f);
                for (int iy = 0; iy < blockManager.blockTotalY; iy++)
                {
                    for (int ix = 0; ix < blockManager.blockTotalX; ix++)
                    {
                        blockManager.blocks[iy, ix].ReleaseTweenStart(false, false);
                        if (blockManager.blocks[iy, ix].type == 0 && !blockManager.blocks[iy, ix].releasePossibleStop)
                        {
                            blockManager.rainbowBlockEffect.Create(blockManager.blocks[iy, ix]);
                            blockManager.SetChangeFlagTrue();
                        }
                    }
                }
            }
        }
        // Default ReleaseTweenStart runs SpecialRelease, which clears by the partner's color.
        for (int i = 0; i < blockManager.blockAttributeList[type].swapReleaseTypeSameColorList.Count; i++)
        {
			if (blockManager.blockAttributeList[type].swapReleaseTypeSameColorList[i] == swapBlock.type)
            {
                ReleaseTweenStart();
            }
        }
        if (blockManager.blockAttributeList[type].swapReleaseFlag)
        {
            ReleaseTweenStart();
        }

        // A type 47 and type 48 pair, in either order: the type 48 block is passed to BreakDoor
        // and this block is force-released.
        if (swapBlock != null)
        {
            if (type == 47 && swapBlock.type == 48)
            {
                blockManager.BreakDoor(swapBlock, 0, LockDoor.LockType.Key);
                ReleaseTweenStart(false, true);
            }
            if (swapBlock.type == 47 && type == 48)
            {
                blockManager.BreakDoor(this, 0, LockDoor.LockType.Key);
                ReleaseTweenStart(false, true);
            }
        }

        // Empty-type blocks are replaced at their cell through the manager.
        if (blockManager.blockAttributeList[type].emptyFlag)
		{
			blockManager.BlockReleaseAndCreate(indexX, indexY);
		}
	}

	/// <summary>
	/// Turns the 3×3 area around block into type 5, clipped at the edges. A block at indexX 0,
	/// indexY 2 covers 2 columns by 3 rows, so 6 cells. Only type 0 blocks without nineBombFlag
	/// convert, and the flag stops a second call from converting them again; the center block
	/// converts as well.
	/// </summary>
	private void NineBomb(Block block)
	{
		for (int y = 0; y < 3; y++)
		{
			int indexY = block.indexY - 1 + y;
			if (indexY < 0 || indexY >= blockManager.blockTotalY)
			{
				continue;
			}
			for (int x = 0; x < 3; x++)
			{
				int indexX = block.indexX - 1 + x;
				if (indexX < 0 || indexX >= blockManager.blockTotalX)
				{
					continue;
				}
				if ((blockManager.blocks[indexY, indexX].type == 0) && !blockManager.blocks[indexY, indexX].nineBombFlag)
				{
                    blockManager.blocks[indexY, indexX].TypeChangeTweenStart(5, false);
					blockManager.blocks[indexY, indexX].nineBombFlag = true;
                    blockManager.blocks[indexY, indexX].specialTypeChange = true;
				}
			}
		}
        MainManager.instance.PlaySound(MainManager.SoundType.SpecialMixBomb, true);
        block.TypeChangeTweenStart(5, false);
		blockManager.SetChangeFlagTrue();
        specialTypeChange = true;
    }
}
