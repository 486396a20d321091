/*
 * Builds and scrolls a vertical stage-select map whose backgrounds are 800 units tall. Start works
 * out how far up the map may go from the saved star count, builds stage icon packs, points the
 * camera at the current stage, plays the unlock animation if one was queued, and drops a cat icon
 * near the target stage. In Normal mode a small pool of background sprites is recycled as the
 * camera crosses 800-unit steps, and icon packs are built lazily per map index, with each index
 * reused every mapNum backgrounds. Other modes lay out every background and pack once in Start.
 * The static stageSelectManager must be assigned before Start runs, since the camera setup
 * dereferences it.
 */
using UnityEngine;
using System.Collections.Generic;
using Cross;

public class StageMapManager : MonoBehaviour
{
	private const float CloudOffsetY = -30f;

	public const int NormalStageNum = 25;

	public const int DifficultStageNum = 21;

	private const float CopyOffsetY = 560f;

	private const float UpperOffsetY = 200f;

	public static bool autoNextStageOpen = false;

	/// <summary>
	/// One entry per Mode, in enum order, because CurrentStageMap indexes this list by the mode's
	/// integer value.
	/// </summary>
	public static readonly List<StageMapManager.StageMap> StageMapList = new List<StageMapManager.StageMap>
	{
		new StageMapManager.StageMap(StageMapManager.Mode.Normal, "map_", 1, 8, 400, 400),
		new StageMapManager.StageMap(StageMapManager.Mode.Difficult, "bg_d_", 2, 8, 200, 200)
	};

	public static StageMapManager.Mode CurrentMode = StageMapManager.Mode.Normal;

	public List<StageSelectMapBg> stageSelectMapBgList = new List<StageSelectMapBg>();

	public List<StageIconPack> stageIconParentList = new List<StageIconPack>();

	/// <summary>
	/// Holds the loaded prefab for each map index. Awake fills it with nulls so that index mapNum -
	/// 1 is always valid.
	/// </summary>
	private List<StageIconPack> stageIconPrefabList = new List<StageIconPack>();

	[SerializeField]
	private List<UISprite> fingerList = new List<UISprite>();

	public static StageSelectManager stageSelectManager;

	public TouchMove touchMove;

	public UIPanel oldDraggablePanel;

	public GameObject oldDragUpper;

	public StageIconManager stageIconManager;

	public ParticleSystem stageParticle;

	public CatManager catIcon;

	private List<StageIcon> oldStageIconList = new List<StageIcon>();

	public int mapNo;

	public int mapNum;

	public UICamera bgCamera;

	public UIDraggableCamera draggableCamera;

	public StageIconPack stageIconCreaterBase;

	public UISprite underSprite;

	public UISprite cloudSprite;

	/// <summary>
	/// Records whether an icon pack has been built for each map index. It is only allocated in
	/// Normal mode; Update returns before reading it in any other mode.
	/// </summary>
	private bool[] stageIconCreatedArray;

	/// <summary>
	/// The camera's background slot, found by truncating camera y / 800; curBgIndexOld keeps the
	/// previous frame's value so Update can tell which way the camera crossed a boundary.
	/// </summary>
	public int curBgIndex;

	public int curBgIndexOld;

	[SerializeField]
	private StageIconPack difficultIconPack;

	[SerializeField]
	private bool difficult;

	/// <summary>
	/// Scratch position shared by InitTouchMovePos and InitCatIcon; InitCatIcon overwrites it with
	/// an unscaled icon position.
	/// </summary>
	private Vector3 pos;

	/// <summary>
	/// Highest background slot that may be shown or scrolled to; Start derives it from the star
	/// count, and backgrounds and packs above it are deactivated.
	/// </summary>
	public int limitStageNo;

	private float catScale;

	public static StageMapManager.StageMap CurrentStageMap
	{
		get
		{
			// Returns null instead of throwing when the list is missing or too short for the
			// current mode's ordinal.
			return (StageMapManager.StageMapList != null && 0 < StageMapManager.StageMapList.Count && StageMapManager.StageMapList.Count > (int)StageMapManager.CurrentMode) ? StageMapManager.StageMapList[(int)StageMapManager.CurrentMode] : null;
		}
	}

	private void Awake()
	{
		// Pads both lists to mapNum entries so they can be assigned by index later; mapNum must be
		// set before Awake, since changing it afterwards leaves the lists the wrong size.
		for (int i = 0; i < this.mapNum; i++)
		{
			this.stageIconPrefabList.Add(null);
			this.stageIconParentList.Add(null);
		}
	}

	private void Start()
	{
		// Unlocks one background slot per 25 starred stages plus one, capped one below the total
		// slot count. For example, 60 stars gives 60 / 25 + 1 = 3, and with 200 stages the cap is
		// 200 / 25 - 1 = 7, so the limit stays 3.
		this.limitStageNo = SaveData.instance.data.stageStars.Count / 25 + 1;
		if (this.limitStageNo >= StageData.stageTotal / 25)
		{
			this.limitStageNo = StageData.stageTotal / 25 - 1;
		}
		if (this.cloudSprite)
		{
			// Puts the cloud at the top of the last unlocked slot: with limit 3 that is 3 * 800 +
			// 400 - 30 = 2770.
			this.cloudSprite.transform.localPosition = new Vector3(0f, (float)this.limitStageNo * 800f + 400f + -30f, 0f);
		}
		this.mapNo = WorldManager.GetWorldNumber() + 1;
		// Order matters: InitTouchMovePos reads the icons built by InitStageIcon, and InitCatIcon
		// uses the target icon that InitTouchMovePos selects.
		this.InitStageIcon();
		this.InitTouchMovePos();
		this.InitNextStageMotion();
		this.InitCatIcon();
		// Slot index of the current stage, using 21 stages per slot outside Normal mode and 25
		// inside it.
		int currentMapIndex = (WorldManager.GetStageNumber() - 1) / ((WorldManager.worldMode != WorldManager.WorldMode.Normal) ? 21 : 25);
		if (WorldManager.worldMode == WorldManager.WorldMode.Normal)
		{
			Vector3 cameraPosition = this.bgCamera.transform.localPosition;
			// The initial pool layout starts at the camera's slot, clamped to 0 for negative
			// camera heights.
			int cameraBgIndex = (int)(cameraPosition.y / 800f);
			if (cameraBgIndex <= 0)
			{
				cameraBgIndex = 0;
			}
			for (int bgListIndex = 0; bgListIndex < this.stageSelectMapBgList.Count; bgListIndex++)
			{
				if (!(this.stageSelectMapBgList[bgListIndex] == null))
				{
					// Each pooled background takes a consecutive slot; bgNo cycles 1..mapNum. For
					// example, with mapNum 8 and the camera at y 2500 (slot 3), entry 0 gets bgNo
					// 4, stageNo 3 and y 2400.
					this.stageSelectMapBgList[bgListIndex].bgNo = (cameraBgIndex + bgListIndex) % this.mapNum + 1;
					this.stageSelectMapBgList[bgListIndex].stageNo = cameraBgIndex + bgListIndex;
					this.stageSelectMapBgList[bgListIndex].bgName = StageMapManager.CurrentStageMap.bgName;
					Vector3 bgPosition = this.stageSelectMapBgList[bgListIndex].transform.localPosition;
					bgPosition.y = (float)(bgListIndex + cameraBgIndex) * 800f;
					this.stageSelectMapBgList[bgListIndex].transform.localPosition = bgPosition;
					this.stageSelectMapBgList[bgListIndex].SetSprite();
				}
			}
		}
		else
		{
			float bgHeight = 800f;
			for (int mapIndex = 0; mapIndex < this.mapNum; mapIndex++)
			{
				// Outside Normal mode, mapNum copies of the first background are stacked 800
				// apart; they are not recycled later because Update returns early in this mode.
				StageSelectMapBg stageSelectMapBg = UnityEngine.Object.Instantiate<StageSelectMapBg>(this.stageSelectMapBgList[0]);
				stageSelectMapBg.transform.parent = this.stageSelectMapBgList[0].transform.parent;
				stageSelectMapBg.transform.localScale = this.stageSelectMapBgList[0].transform.localScale;
				Vector3 bgPosition = this.stageSelectMapBgList[0].transform.localPosition;
				bgPosition.y = (float)mapIndex * bgHeight;
				stageSelectMapBg.transform.localPosition = bgPosition;
				stageSelectMapBg.bgNo = currentMapIndex + mapIndex + 1;
				stageSelectMapBg.bgName = StageMapManager.CurrentStageMap.bgName;
			}
		}
		if (this.bgCamera != null)
		{
			// Both indices start equal so the first Update does not see a boundary crossing.
			this.curBgIndex = (int)(this.bgCamera.transform.localPosition.y / 800f);
			this.curBgIndexOld = (int)(this.bgCamera.transform.localPosition.y / 800f);
		}
	}

	private void Update()
	{
		this.curBgIndexOld = this.curBgIndex;
		float bgHeight = 800f;
		// The cast truncates toward zero, so any camera y from -799 to 799 gives slot 0.
		this.curBgIndex = (int)(this.bgCamera.transform.localPosition.y / bgHeight);
		if (WorldManager.worldMode != WorldManager.WorldMode.Normal)
		{
			return;
		}
		// Distance from the bottom of the pool to its top slot; a background recycled upward is
		// placed this many slots above the current one.
		int lastBgOffset = this.stageSelectMapBgList.Count - 1;
		if (0 <= this.curBgIndex)
		{
			if (this.curBgIndex > this.curBgIndexOld)
			{
				int loopNum = 0;
				int lowestBgIndex = 0;
				int curMapIndex = this.curBgIndex % this.mapNum;
				for (int bgListIndex = 0; bgListIndex < this.stageSelectMapBgList.Count - 1; bgListIndex++)
				{
					if (!(this.stageSelectMapBgList[bgListIndex] == null))
					{
						// Linear search for the pooled background with the smallest y, which has
						// scrolled furthest below the view.
						Vector3 lowestBgPosition = this.stageSelectMapBgList[lowestBgIndex].transform.localPosition;
						if (lowestBgPosition.y > this.stageSelectMapBgList[bgListIndex + 1].transform.localPosition.y)
						{
							lowestBgIndex = bgListIndex + 1;
						}
					}
				}
				// The lowest background jumps to the top of the window. For example, with 3 pooled
				// backgrounds, mapNum 8 and the camera entering slot 4, it moves to slot 6 at y
				// 4800 with bgNo 7.
				this.stageSelectMapBgList[lowestBgIndex].bgNo = (this.curBgIndex + lastBgOffset) % this.mapNum + 1;
				this.stageSelectMapBgList[lowestBgIndex].stageNo = this.curBgIndex + lastBgOffset;
				Vector3 bgPosition = this.stageSelectMapBgList[lowestBgIndex].transform.localPosition;
				bgPosition.y = (float)(this.curBgIndex + lastBgOffset) * bgHeight;
				this.stageSelectMapBgList[lowestBgIndex].transform.localPosition = bgPosition;
				this.stageSelectMapBgList[lowestBgIndex].SetSprite();
				// Ensures packs exist for the next two slots above the current one. loopNum counts
				// how many full mapNum cycles lie below that slot, so a pack can be placed in a
				// later cycle.
				for (int offset = 0; offset < 2; offset++)
				{
					int mapIndex = (curMapIndex + offset + 1) % this.mapNum;
					loopNum = (this.curBgIndex + offset + 1) / this.mapNum;
					if (mapIndex <= this.mapNum && mapIndex < this.stageIconCreatedArray.Length && curMapIndex + offset <= this.limitStageNo)
					{
						if (!this.stageIconCreatedArray[mapIndex])
						{
							// Packs built while scrolling wrap a fresh copy of
							// stageIconCreaterBase around the loaded prefab, instead of
							// instantiating the prefab itself as InitStageIcon does.
							StageIconPack stageIconPack = UnityEngine.Object.Instantiate<StageIconPack>(this.stageIconCreaterBase);
							this.StageIconPrefabLoad(mapIndex + 1);
							stageIconPack.stageIconPack = this.stageIconPrefabList[mapIndex];
							stageIconPack.transform.parent = this.stageIconManager.transform;
							stageIconPack.transform.localScale = Vector3.one;
							stageIconPack.transform.localPosition = Vector3.zero;
							stageIconPack.gameObject.SetActive(true);
							this.stageIconParentList[mapIndex] = stageIconPack;
							this.StageIconPosSet(mapIndex, loopNum);
							this.stageIconCreatedArray[mapIndex] = true;
						}
					}
				}
				// Hides the pack of the slot just left. That pack is shared by every slot with the
				// same index mod mapNum.
				if (this.stageIconParentList[this.curBgIndexOld % this.mapNum] != null)
				{
					this.stageIconParentList[this.curBgIndexOld % this.mapNum].gameObject.SetActive(false);
				}
				// Moves the pack for two slots ahead into that slot's cycle, so a reused map index
				// shows up at the right height.
				int aheadMapIndex = (this.curBgIndex + 2) % this.mapNum;
				if (aheadMapIndex < this.mapNum && this.stageIconParentList[aheadMapIndex] != null)
				{
					loopNum = (this.curBgIndex + 2) / this.mapNum;
					this.StageIconPosSet(aheadMapIndex, loopNum);
				}
			}
			else if (this.curBgIndex < this.curBgIndexOld)
			{
				int loopNum = 0;
				int highestBgIndex = 0;
				int curMapIndex = this.curBgIndex % this.mapNum;
				for (int bgListIndex = 0; bgListIndex < this.stageSelectMapBgList.Count - 1; bgListIndex++)
				{
					if (!(this.stageSelectMapBgList[bgListIndex] == null))
					{
						// Mirror of the upward case: finds the pooled background with the largest
						// y so it can be moved down to the current slot.
						Vector3 highestBgPosition = this.stageSelectMapBgList[highestBgIndex].transform.localPosition;
						if (highestBgPosition.y < this.stageSelectMapBgList[bgListIndex + 1].transform.localPosition.y)
						{
							highestBgIndex = bgListIndex + 1;
						}
					}
				}
				this.stageSelectMapBgList[highestBgIndex].bgNo = curMapIndex + 1;
				this.stageSelectMapBgList[highestBgIndex].stageNo = this.curBgIndex;
				Vector3 bgPosition = this.stageSelectMapBgList[highestBgIndex].transform.localPosition;
				bgPosition.y = (float)this.curBgIndex * bgHeight;
				this.stageSelectMapBgList[highestBgIndex].transform.localPosition = bgPosition;
				this.stageSelectMapBgList[highestBgIndex].SetSprite();
				for (int offset = 0; offset < 2; offset++)
				{
					// Going down, packs are ensured for the current slot and the one below it. The
					// index is not wrapped, so a negative value is skipped.
					int mapIndex = curMapIndex - offset;
					loopNum = (this.curBgIndex - offset) / this.mapNum;
					if (0 <= mapIndex && this.curBgIndex - offset <= this.limitStageNo)
					{
						if (!this.stageIconCreatedArray[mapIndex])
						{
							StageIconPack stageIconPack = UnityEngine.Object.Instantiate<StageIconPack>(this.stageIconCreaterBase);
							this.StageIconPrefabLoad(mapIndex + 1);
							stageIconPack.stageIconPack = this.stageIconPrefabList[mapIndex];
							stageIconPack.transform.parent = this.stageIconManager.transform;
							stageIconPack.transform.localScale = Vector3.one;
							stageIconPack.transform.localPosition = Vector3.zero;
							// backFlag marks packs created while scrolling downward.
							stageIconPack.backFlag = true;
							this.stageIconParentList[mapIndex] = stageIconPack;
							this.StageIconPosSet(mapIndex, loopNum);
							this.stageIconCreatedArray[mapIndex] = true;
						}
					}
				}
				// Hides the pack that was two slots ahead of the previous position, which is now
				// out of range.
				int oldAheadMapIndex = (this.curBgIndexOld + 2) % this.mapNum;
				if (oldAheadMapIndex < this.mapNum && this.stageIconParentList[oldAheadMapIndex] != null)
				{
					this.stageIconParentList[oldAheadMapIndex].gameObject.SetActive(false);
				}
				if (0 <= this.curBgIndex && this.stageIconParentList[curMapIndex] != null)
				{
					// Moves the current slot's pack into the cycle the camera is now in.
					loopNum = this.curBgIndex / this.mapNum;
					this.StageIconPosSet(curMapIndex, loopNum);
				}
			}
		}
		for (int bgListIndex = 0; bgListIndex < this.stageSelectMapBgList.Count; bgListIndex++)
		{
			if (!(this.stageSelectMapBgList[bgListIndex] == null))
			{
				// Runs every frame in Normal mode, so a recycled background above limitStageNo
				// stays hidden.
				this.stageSelectMapBgList[bgListIndex].gameObject.SetActive(this.stageSelectMapBgList[bgListIndex].stageNo <= this.limitStageNo);
			}
		}
	}

	/// <summary>
	/// Takes a 1-based map number and loads resource "Stage" + number only while that index has no
	/// pack; otherwise the cached prefab entry is left as it is.
	/// </summary>
	private void StageIconPrefabLoad(int stageNo)
	{
		if (!this.stageIconCreatedArray[stageNo - 1])
		{
			GameObject prefabObject = (GameObject)Resources.Load("Stage" + stageNo, true);
			StageIconPack iconPackPrefab = prefabObject.GetComponent<StageIconPack>();
			this.stageIconPrefabList[stageNo - 1] = iconPackPrefab;
		}
	}

	private void InitStageIcon()
	{
		// worldStageOffset is computed here but not read later in this method.
		int worldStageOffset = StageMapManager.CurrentStageMap.stageMax * WorldManager.GetWorldNumber();
		int startStageNo = 0;
		if (WorldManager.worldMode != WorldManager.WorldMode.Normal)
		{
			// Returning here also skips the finger setup at the end of the method.
			if (this.difficultIconPack == null)
			{
				return;
			}
			int count = StageMapManager.CurrentStageMap.stageMax;
			int packCount = count / this.difficultIconPack.stageIconList.Count;
			if (count % this.difficultIconPack.stageIconList.Count != 0)
			{
				packCount++;
			}
			for (int mapIndex = 0; mapIndex < this.mapNum; mapIndex++)
			{
				StageIconPack stageIconPack = UnityEngine.Object.Instantiate<StageIconPack>(this.difficultIconPack);
				// The first pack drops its first two icons, so pack sizes shift the stage
				// numbering. With 21 icons per pack, packs start at 0, 19, 40 and so on, since
				// startStageNo grows by each pack's remaining count.
				if (startStageNo == 0)
				{
					UnityEngine.Object.Destroy(stageIconPack.stageIconList[0].gameObject);
					stageIconPack.stageIconList.RemoveAt(0);
					UnityEngine.Object.Destroy(stageIconPack.stageIconList[0].gameObject);
					stageIconPack.stageIconList.RemoveAt(0);
				}
				stageIconPack.transform.parent = this.stageIconManager.transform;
				Vector3 localPosition = stageIconPack.transform.localPosition;
				// Packs are placed 800 units apart in map space, divided by the manager's scale so
				// they line up after the parent scale is applied.
				localPosition.y = (float)mapIndex * 800f / this.stageIconManager.transform.localScale.x;
				localPosition.x = 0f;
				stageIconPack.transform.localPosition = localPosition;
				stageIconPack.transform.localScale = Vector3.one;
				stageIconPack.startStageNo = startStageNo;
				stageIconPack.Init();
				startStageNo += stageIconPack.stageIconList.Count;
			}
			// The template pack stays in the scene, so it is hidden once the copies exist.
			this.difficultIconPack.gameObject.SetActive(false);
		}
		else
		{
			this.stageIconCreatedArray = new bool[this.mapNum];
			// Starts building one slot below the current stage's slot, clamped to [0,
			// limitStageNo]. For example, stage 60 gives 59 / 25 - 1 = 1, so with 3 pooled
			// backgrounds slots 1, 2 and 3 are built if the limit allows.
			int startBgIndex = (WorldManager.GetStageNumber() - 1) / 25;
			int mapIndex = 0;
			int loopNum = 0;
			startBgIndex--;
			if (startBgIndex < 0)
			{
				startBgIndex = 0;
			}
			if (startBgIndex > this.limitStageNo)
			{
				startBgIndex = this.limitStageNo;
			}
			for (int offset = 0; offset < this.stageSelectMapBgList.Count; offset++)
			{
				// The map index wraps with mapNum, and loopNum records which cycle the slot is in.
				mapIndex = (startBgIndex + offset) % this.mapNum;
				loopNum = (startBgIndex + offset) / this.mapNum;
				if (-1 < mapIndex && startBgIndex + offset <= this.limitStageNo)
				{
					this.StageIconPrefabLoad(mapIndex + 1);
					StageIconPack stageIconPack = UnityEngine.Object.Instantiate<StageIconPack>(this.stageIconPrefabList[mapIndex]);
					stageIconPack.transform.parent = this.stageIconManager.transform;
					stageIconPack.transform.localScale = Vector3.one;
					stageIconPack.transform.localPosition = Vector3.zero;
					stageIconPack.stageMapManager = this;
					stageIconPack.Init();
					this.stageIconParentList[mapIndex] = stageIconPack;
					this.StageIconPosSet(mapIndex, loopNum);
					this.stageIconCreatedArray[mapIndex] = true;
				}
			}
		}
		for (int fingerIndex = 0; fingerIndex < this.fingerList.Count; fingerIndex++)
		{
			if (!(this.fingerList[fingerIndex] == null))
			{
				// Exactly one finger is shown: the one whose index equals the number of starred
				// stages, if the list is that long.
				this.fingerList[fingerIndex].gameObject.SetActive(SaveData.instance.data.stageStars.Count == fingerIndex);
			}
		}
	}

	private void StageIconPosSet(int mapIndex, int loopNum)
	{
		// Silently ignores an index with no pack yet, which the scroll code relies on when calling
		// it for slots that may not have been built.
		if (this.stageIconParentList == null || this.stageIconParentList.Count <= mapIndex || this.stageIconParentList[mapIndex] == null)
		{
			return;
		}
		int bgIndex = mapIndex + this.mapNum * loopNum;
		Vector3 localPosition = this.stageIconParentList[mapIndex].transform.localPosition;
		// Shifts the whole pack up by loopNum full cycles of mapNum backgrounds, in the manager's
		// unscaled units. For example, mapNum 8 and loopNum 1 give 6400 / scale; with mapIndex 2
		// the pack is named "Stage 11".
		localPosition.y = (float)(this.mapNum * 800) / this.stageIconManager.transform.localScale.x * (float)loopNum;
		localPosition.x = 0f;
		this.stageIconParentList[mapIndex].transform.localPosition = localPosition;
		this.stageIconParentList[mapIndex].name = "Stage " + (bgIndex + 1);
		// Packs for slots above the unlock limit stay built but inactive.
		this.stageIconParentList[mapIndex].gameObject.SetActive(this.limitStageNo >= bgIndex);
		if (this.stageIconPrefabList == null || this.stageIconPrefabList.Count <= mapIndex || this.stageIconPrefabList[mapIndex] == null)
		{
			return;
		}
		// Skipped when no prefab is cached for this index, which is the case for packs built in
		// difficult mode.
		this.stageIconParentList[mapIndex].SetStageIndex(loopNum);
	}

	/// <summary>
	/// Lays out icons by cloning the manager's template icons upward in copies 560 units apart,
	/// then swaps the manager's list for the clones.
	/// </summary>
	private void OldInitStageIcon()
	{
		int worldStageOffset = StageMapManager.CurrentStageMap.stageMax * WorldManager.GetWorldNumber();
		// Picks the artwork frame for the world. For example, with stageMax 400, imageMax 400 and
		// world 2, the offset is 800 and the frame is 800 / 400 % 8 + 1 = 3.
		int imageIndex = worldStageOffset / StageMapManager.CurrentStageMap.imageMax % StageMapManager.CurrentStageMap.frameMax + 1;
		StageIcon stageIcon = null;
		this.oldStageIconList.Clear();
		int stageTotal = WorldManager.GetStageTotal();
		int stageCount = (stageTotal <= StageMapManager.CurrentStageMap.stageMax) ? stageTotal : StageMapManager.CurrentStageMap.stageMax;
		int stageIndex = 0;
		// (stageCount - 1) / templateCount + 1 is a ceiling division, giving enough copies of the
		// template set to cover stageCount.
		for (int copyIndex = 0; copyIndex < (stageCount - 1) / this.stageIconManager.stageIconList.Count + 1; copyIndex++)
		{
			for (int iconIndex = 0; iconIndex < this.stageIconManager.stageIconList.Count; iconIndex++)
			{
				if (!(this.stageIconManager.stageIconList[iconIndex] == null))
				{
					// Global 1-based stage number: template position, plus the world's offset,
					// plus earlier copies. Icons past the stage total are skipped.
					stageIndex = iconIndex + 1 + worldStageOffset + copyIndex * this.stageIconManager.stageIconList.Count;
					if (stageIndex <= stageTotal)
					{
						stageIcon = (UnityEngine.Object.Instantiate(this.stageIconManager.stageIconList[iconIndex]) as StageIcon);
						stageIcon.transform.parent = this.stageIconManager.stageIconList[iconIndex].transform.parent;
						stageIcon.transform.localScale = this.stageIconManager.stageIconList[iconIndex].transform.localScale;
						stageIcon.transform.localPosition = this.stageIconManager.stageIconList[iconIndex].transform.localPosition + Vector3.up * (float)copyIndex * 560f;
						stageIcon.stageIndex = stageIndex;
						stageIcon.name = stageIcon.stageIndex.ToString();
						stageIcon.imageIndex = imageIndex;
						stageIcon.stageSelectManager = StageMapManager.stageSelectManager;
						stageIcon.Init();
						this.oldStageIconList.Add(stageIcon);
					}
				}
			}
		}
		// Places the drag upper bound 200 above the last clone, so at least one clone must have
		// been created.
		this.oldDragUpper.transform.localPosition = new Vector3(0f, this.oldStageIconList[this.oldStageIconList.Count - 1].transform.localPosition.y + 200f, 0f);
		for (int iconIndex = 0; iconIndex < this.stageIconManager.stageIconList.Count; iconIndex++)
		{
			if (!(this.stageIconManager.stageIconList[iconIndex] == null))
			{
				this.stageIconManager.stageIconList[iconIndex].gameObject.SetActive(false);
			}
		}
		// After this the manager's list holds only the clones, which is what later index lookups
		// use.
		this.stageIconManager.stageIconList.Clear();
		this.stageIconManager.stageIconList.AddRange(this.oldStageIconList);
	}

	private void InitTouchMovePos()
	{
		StageMapManager.stageSelectManager.targetStageIcon = null;
		int stageNo = WorldManager.GetStageNumber();
		// When every stage is starred and the stage number has run past the total in the final
		// world, step back to the last real stage so an icon exists for it.
		if (WorldManager.GetStageTotal() == WorldManager.GetStageStarsCount() && WorldManager.GetStageTotal() < stageNo && WorldManager.GetWorldNumber() == (WorldManager.GetStageTotal() - 1) / StageMapManager.CurrentStageMap.stageMax)
		{
			stageNo--;
		}
		if (WorldManager.worldMode == WorldManager.WorldMode.Normal)
		{
			// Normal mode indexes by position, wrapping at the 400 stages of a Normal map; other
			// modes search for the icon whose stageIndex matches.
			StageMapManager.stageSelectManager.targetStageIcon = this.stageIconManager.stageIconList[(stageNo - 1) % 400];
		}
		else
		{
			for (int iconIndex = 0; iconIndex < this.stageIconManager.stageIconList.Count; iconIndex++)
			{
				if (this.stageIconManager.stageIconList[iconIndex].stageIndex == stageNo)
				{
					StageMapManager.stageSelectManager.targetStageIcon = this.stageIconManager.stageIconList[iconIndex];
					break;
				}
			}
		}
		if (StageMapManager.stageSelectManager.targetStageIcon == null)
		{
			StageMapManager.stageSelectManager.targetStageIcon = this.stageIconManager.stageIconList[0];
		}
		if (StageMapManager.stageSelectManager.targetStageIcon)
		{
			this.pos = StageMapManager.stageSelectManager.targetStageIcon.transform.localPosition;
		}
		this.pos.x = 0f;
		// Converts the icon's local position into the camera's space using the manager's x scale;
		// x is zeroed so the camera only moves vertically.
		this.pos *= this.stageIconManager.transform.localScale.x;
		float minY = 0f;
		if (WorldManager.worldMode == WorldManager.WorldMode.Normal)
		{
			if (this.underSprite)
			{
				minY = (float)(-(float)this.underSprite.height);
			}
			// Adds the height of whole mapNum cycles that pack reuse does not reflect. For
			// example, stage 230 with mapNum 8 gives 229 / 25 / 8 = 1, adding 6400.
			int loopNum = (stageNo - 1) / 25 / this.mapNum;
			if (loopNum > 0)
			{
				this.pos.y += (float)this.mapNum * 800f * (float)loopNum;
			}
			if (this.pos.y < minY)
			{
				this.pos.y = minY;
			}
			// Keeps the camera from going above the cloud at the top of the unlocked area.
			if (this.cloudSprite && this.pos.y > (float)this.limitStageNo * 800f + (float)this.cloudSprite.height + -30f)
			{
				this.pos.y = (float)this.limitStageNo * 800f + (float)this.cloudSprite.height + -30f;
			}
		}
		else
		{
			if (stageNo > 19)
			{
				// Outside Normal mode, later stages are pushed up by whole 800-unit backgrounds.
				// For example, stage 20 gets (20 + 2) / 21 = 1 step (800) and stage 40 gets 2
				// steps (1600); the result is then clamped to the laid-out backgrounds.
				this.pos.y += 800f * (float)((stageNo + 2) / 21);
			}
			if (this.pos.y < 0f)
			{
				this.pos.y = 0f;
			}
			if (this.pos.y > (float)(this.mapNum - 1) * 800f)
			{
				this.pos.y = (float)(this.mapNum - 1) * 800f;
			}
		}
		if (this.touchMove != null)
		{
			this.touchMove.camera.transform.localPosition = this.pos;
			Cross.Android.Analytics.AnalyticsManager.SendScreenView("StageMap" + this.mapNo);
		}
		if (this.oldDraggablePanel != null)
		{
			// Together these two checks set pos.y to minY whatever its value.
			this.pos.x = 0f;
			if (this.pos.y < minY)
			{
				this.pos.y = minY;
			}
			if (this.pos.y > minY)
			{
				this.pos.y = minY;
			}
			this.oldDraggablePanel.gameObject.transform.localPosition = this.pos;
			Vector4 baseClipRegion = this.oldDraggablePanel.baseClipRegion;
			// The clip region is offset opposite to the panel, so the visible area stays fixed on
			// screen while the panel moves.
			baseClipRegion.y = -this.pos.y;
			this.oldDraggablePanel.baseClipRegion = baseClipRegion;
			Cross.Android.Analytics.AnalyticsManager.SendScreenView("EventMap");
		}
	}

	private void InitNextStageMotion()
	{
		// One-shot flag: SetNextStageMotion sets it before the map loads, and it is cleared here
		// so the animation plays only once.
		if (!StageMapManager.autoNextStageOpen)
		{
			return;
		}
		StageMapManager.autoNextStageOpen = false;
		int stageNo = WorldManager.GetStageNumber();
		StageIcon stageIcon = this.stageIconManager.stageIconList[(stageNo - 1) % StageMapManager.CurrentStageMap.stageMax];
		if (!stageIcon.lockIcon.gameObject.activeSelf)
		{
			stageIcon.lockIcon.gameObject.SetActive(true);
		}
		if (stageIcon.sprite.gameObject.activeSelf)
		{
			stageIcon.sprite.gameObject.SetActive(false);
		}
		// Spins the lock twice over 1 s after a 0.5 s delay, then calls PlayStageParticle on this
		// object. The parallel shrink runs for 1.5 s, so it finishes 0.5 s after the spin.
		iTween.RotateTo(stageIcon.lockIcon.gameObject, iTween.Hash(new object[]
		{
			"z",
			720,
			"time",
			1f,
			"delay",
			0.5f,
			"oncomplete",
			"PlayStageParticle",
			"oncompletetarget",
			base.gameObject
		}));
		iTween.ScaleTo(stageIcon.lockIcon.gameObject, iTween.Hash(new object[]
		{
			"x",
			0,
			"y",
			0,
			"z",
			0,
			"time",
			1.5f,
			"delay",
			0.5f
		}));
	}

	public static void SetNextStageMotion()
	{
		StageMapManager.autoNextStageOpen = true;
	}

	private void PlayStageParticle()
	{
		int stageNo = WorldManager.GetStageNumber();
		StageIcon stageIcon = this.stageIconManager.stageIconList[(stageNo - 1) % StageMapManager.CurrentStageMap.stageMax];
		Vector3 localPosition = stageIcon.transform.localPosition;
		// Scales the icon's position into this object's space, and z -100 keeps the particles in
		// front of the map.
		localPosition.x *= this.stageIconManager.transform.localScale.x;
		localPosition.y *= this.stageIconManager.transform.localScale.y;
		localPosition.z = -100f;
		this.stageParticle.transform.localPosition = localPosition;
		this.stageParticle.Play();
		MainManager.instance.PlaySound(MainManager.SoundType.StageOpen);
		if (!stageIcon.sprite.gameObject.activeSelf)
		{
			stageIcon.sprite.gameObject.SetActive(true);
		}
		// Saves the sprite's real scale before zeroing it, so the bounce tween grows it back to
		// that size and then calls SetNextStageReadyWindow on the stage select manager.
		Vector3 localScale = stageIcon.sprite.transform.localScale;
		stageIcon.sprite.transform.localScale = Vector3.zero;
		StageMapManager.stageSelectManager.stageIcon = this.stageIconManager.stageIconList[(stageNo - 1) % StageMapManager.CurrentStageMap.stageMax];
		iTween.ScaleTo(stageIcon.sprite.gameObject, iTween.Hash(new object[]
		{
			"x",
			localScale.x,
			"y",
			localScale.y,
			"z",
			localScale.z,
			"time",
			1.5f,
			"oncomplete",
			"SetNextStageReadyWindow",
			"oncompletetarget",
			StageMapManager.stageSelectManager.gameObject,
			"easetype",
			iTween.EaseType.easeOutBounce
		}));
	}

	private void InitCatIcon()
	{
		if (this.catIcon == null)
		{
			return;
		}
		// With no starred stages the cat is hidden and no bounds are set.
		if (SaveData.instance.data.stageStars.Count <= 0)
		{
			this.catIcon.gameObject.SetActive(false);
			return;
		}
		this.catIcon.ChangeCatCage();
		// catScale is the cat sprite's width in screen units; it sets the scatter range here and
		// the stop distance in MoveCatIconPoint.
		this.catScale = this.catIcon.catSprite.sprite.rect.width * this.stageIconManager.transform.localScale.x;
		float offsetRange = this.catScale * 3f;
		this.pos = ((!(StageMapManager.stageSelectManager.targetStageIcon != null)) ? Vector3.zero : StageMapManager.stageSelectManager.targetStageIcon.transform.localPosition);
		// The random offset is range * 0.5 * r - range, which always lies between -range and
		// -range / 2. For example, a catScale of 20 gives an offset between -60 and -30 on each
		// axis.
		this.pos.x += offsetRange * 0.5f * Random.value - offsetRange;
		this.pos.y += offsetRange * 0.5f * Random.value - offsetRange;
		this.pos.z = this.catIcon.transform.localPosition.z;
		this.catIcon.transform.localPosition = this.pos;
		if (this.underSprite)
		{
			// The bounds come from the first background's size times mapNum, minus margins,
			// divided by the manager's scale so they are in the cat's local units. The fourth
			// value subtracts the under sprite's height when one exists, otherwise 800.
			this.catIcon.InitWall((float)this.stageSelectMapBgList[0].sprite.width * 0.5f / this.stageIconManager.transform.localScale.x, ((float)this.stageSelectMapBgList[0].sprite.height * (float)this.mapNum - 400f) / this.stageIconManager.transform.localScale.y, 0f, ((float)this.stageSelectMapBgList[0].sprite.height * (float)this.mapNum - 400f - (400f + (float)this.underSprite.height)) / this.stageIconManager.transform.localScale.y);
		}
		else
		{
			this.catIcon.InitWall((float)this.stageSelectMapBgList[0].sprite.width * 0.5f / this.stageIconManager.transform.localScale.x, ((float)this.stageSelectMapBgList[0].sprite.height * (float)this.mapNum - 400f) / this.stageIconManager.transform.localScale.y, 0f, ((float)this.stageSelectMapBgList[0].sprite.height * (float)this.mapNum - 800f) / this.stageIconManager.transform.localScale.y);
		}
		this.catIcon.CheckCollisionWall();
	}

	public void MoveCatIconPoint(Vector3 pos)
	{
		if (this.catIcon == null)
		{
			return;
		}
		// Stops the cat one cat width short of the touched point, on the side the cat is
		// approaching from.
		if (pos.x > this.catIcon.transform.localPosition.x)
		{
			pos.x -= this.catScale;
		}
		else
		{
			pos.x += this.catScale;
		}
		this.catIcon.SetTouchVelocity(pos, false);
	}

	public enum Mode
	{
		Normal,
		Difficult
	}

	public class StageMap
	{
		public StageMapManager.Mode mode;

		public string bgName;

		/// <summary>
		/// These defaults are always replaced by the constructor; the shared list sets the Normal
		/// map to 400 stages and the Difficult map to 200.
		/// </summary>
		public int mapMax = 4;

		public int frameMax = 8;

		public int stageMax = 50;

		public int imageMax = 50;

		public StageMap(StageMapManager.Mode mode, string bgName, int mapMax, int frameMax, int stageMax, int imageMax)
		{
			this.mode = mode;
			this.bgName = bgName;
			this.mapMax = mapMax;
			this.frameMax = frameMax;
			this.stageMax = stageMax;
			this.imageMax = imageMax;
		}
	}
}
