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

	public static readonly List<StageMapManager.StageMap> StageMapList = new List<StageMapManager.StageMap>
	{
		new StageMapManager.StageMap(StageMapManager.Mode.Normal, "map_", 1, 8, 400, 400),
		new StageMapManager.StageMap(StageMapManager.Mode.Difficult, "bg_d_", 2, 8, 200, 200)
	};

	public static StageMapManager.Mode CurrentMode = StageMapManager.Mode.Normal;

	public List<StageSelectMapBg> stageSelectMapBgList = new List<StageSelectMapBg>();

	public List<StageIconPack> stageIconParentList = new List<StageIconPack>();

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

	private bool[] stageIconCreatedArray;

	public int curBgIndex;

	public int curBgIndexOld;

	[SerializeField]
	private StageIconPack difficultIconPack;

	[SerializeField]
	private bool difficult;

	private Vector3 pos;

	public int limitStageNo;

	private float catScale;

	public static StageMapManager.StageMap CurrentStageMap
	{
		get
		{
			return (StageMapManager.StageMapList != null && 0 < StageMapManager.StageMapList.Count && StageMapManager.StageMapList.Count > (int)StageMapManager.CurrentMode) ? StageMapManager.StageMapList[(int)StageMapManager.CurrentMode] : null;
		}
	}

	private void Awake()
	{
		for (int i = 0; i < this.mapNum; i++)
		{
			this.stageIconPrefabList.Add(null);
			this.stageIconParentList.Add(null);
		}
	}

	private void Start()
	{
		this.limitStageNo = SaveData.instance.data.stageStars.Count / 25 + 1;
		if (this.limitStageNo >= StageData.stageTotal / 25)
		{
			this.limitStageNo = StageData.stageTotal / 25 - 1;
		}
		if (this.cloudSprite)
		{
			this.cloudSprite.transform.localPosition = new Vector3(0f, (float)this.limitStageNo * 800f + 400f + -30f, 0f);
		}
		this.mapNo = WorldManager.GetWorldNumber() + 1;
		this.InitStageIcon();
		this.InitTouchMovePos();
		this.InitNextStageMotion();
		this.InitCatIcon();
		int num = (WorldManager.GetStageNumber() - 1) / ((WorldManager.worldMode != WorldManager.WorldMode.Normal) ? 21 : 25);
		if (WorldManager.worldMode == WorldManager.WorldMode.Normal)
		{
			Vector3 localPosition = this.bgCamera.transform.localPosition;
			int num2 = (int)(localPosition.y / 800f);
			if (num2 <= 0)
			{
				num2 = 0;
			}
			for (int i = 0; i < this.stageSelectMapBgList.Count; i++)
			{
				if (!(this.stageSelectMapBgList[i] == null))
				{
					this.stageSelectMapBgList[i].bgNo = (num2 + i) % this.mapNum + 1;
					this.stageSelectMapBgList[i].stageNo = num2 + i;
					this.stageSelectMapBgList[i].bgName = StageMapManager.CurrentStageMap.bgName;
					Vector3 localPosition2 = this.stageSelectMapBgList[i].transform.localPosition;
					localPosition2.y = (float)(i + num2) * 800f;
					this.stageSelectMapBgList[i].transform.localPosition = localPosition2;
					this.stageSelectMapBgList[i].SetSprite();
				}
			}
		}
		else
		{
			float num3 = 800f;
			for (int j = 0; j < this.mapNum; j++)
			{
				StageSelectMapBg stageSelectMapBg = UnityEngine.Object.Instantiate<StageSelectMapBg>(this.stageSelectMapBgList[0]);
				stageSelectMapBg.transform.parent = this.stageSelectMapBgList[0].transform.parent;
				stageSelectMapBg.transform.localScale = this.stageSelectMapBgList[0].transform.localScale;
				Vector3 localPosition3 = this.stageSelectMapBgList[0].transform.localPosition;
				localPosition3.y = (float)j * num3;
				stageSelectMapBg.transform.localPosition = localPosition3;
				stageSelectMapBg.bgNo = num + j + 1;
				stageSelectMapBg.bgName = StageMapManager.CurrentStageMap.bgName;
			}
		}
		if (this.bgCamera != null)
		{
			this.curBgIndex = (int)(this.bgCamera.transform.localPosition.y / 800f);
			this.curBgIndexOld = (int)(this.bgCamera.transform.localPosition.y / 800f);
		}
	}

	private void Update()
	{
		this.curBgIndexOld = this.curBgIndex;
		float num = 800f;
		this.curBgIndex = (int)(this.bgCamera.transform.localPosition.y / num);
		if (WorldManager.worldMode != WorldManager.WorldMode.Normal)
		{
			return;
		}
		int num2 = this.stageSelectMapBgList.Count - 1;
		if (0 <= this.curBgIndex)
		{
			if (this.curBgIndex > this.curBgIndexOld)
			{
				int num3 = 0;
				int num4 = 0;
				int num5 = this.curBgIndex % this.mapNum;
				for (int i = 0; i < this.stageSelectMapBgList.Count - 1; i++)
				{
					if (!(this.stageSelectMapBgList[i] == null))
					{
						Vector3 localPosition = this.stageSelectMapBgList[num4].transform.localPosition;
						if (localPosition.y > this.stageSelectMapBgList[i + 1].transform.localPosition.y)
						{
							num4 = i + 1;
						}
					}
				}
				this.stageSelectMapBgList[num4].bgNo = (this.curBgIndex + num2) % this.mapNum + 1;
				this.stageSelectMapBgList[num4].stageNo = this.curBgIndex + num2;
				Vector3 localPosition2 = this.stageSelectMapBgList[num4].transform.localPosition;
				localPosition2.y = (float)(this.curBgIndex + num2) * num;
				this.stageSelectMapBgList[num4].transform.localPosition = localPosition2;
				this.stageSelectMapBgList[num4].SetSprite();
				for (int j = 0; j < 2; j++)
				{
					int num6 = (num5 + j + 1) % this.mapNum;
					num3 = (this.curBgIndex + j + 1) / this.mapNum;
					if (num6 <= this.mapNum && num6 < this.stageIconCreatedArray.Length && num5 + j <= this.limitStageNo)
					{
						if (!this.stageIconCreatedArray[num6])
						{
							StageIconPack stageIconPack = UnityEngine.Object.Instantiate<StageIconPack>(this.stageIconCreaterBase);
							this.StageIconPrefabLoad(num6 + 1);
							stageIconPack.stageIconPack = this.stageIconPrefabList[num6];
							stageIconPack.transform.parent = this.stageIconManager.transform;
							stageIconPack.transform.localScale = Vector3.one;
							stageIconPack.transform.localPosition = Vector3.zero;
							stageIconPack.gameObject.SetActive(true);
							this.stageIconParentList[num6] = stageIconPack;
							this.StageIconPosSet(num6, num3);
							this.stageIconCreatedArray[num6] = true;
						}
					}
				}
				if (this.stageIconParentList[this.curBgIndexOld % this.mapNum] != null)
				{
					this.stageIconParentList[this.curBgIndexOld % this.mapNum].gameObject.SetActive(false);
				}
				int num7 = (this.curBgIndex + 2) % this.mapNum;
				if (num7 < this.mapNum && this.stageIconParentList[num7] != null)
				{
					num3 = (this.curBgIndex + 2) / this.mapNum;
					this.StageIconPosSet(num7, num3);
				}
			}
			else if (this.curBgIndex < this.curBgIndexOld)
			{
				int num8 = 0;
				int num9 = 0;
				int num10 = this.curBgIndex % this.mapNum;
				for (int k = 0; k < this.stageSelectMapBgList.Count - 1; k++)
				{
					if (!(this.stageSelectMapBgList[k] == null))
					{
						Vector3 localPosition3 = this.stageSelectMapBgList[num9].transform.localPosition;
						if (localPosition3.y < this.stageSelectMapBgList[k + 1].transform.localPosition.y)
						{
							num9 = k + 1;
						}
					}
				}
				this.stageSelectMapBgList[num9].bgNo = num10 + 1;
				this.stageSelectMapBgList[num9].stageNo = this.curBgIndex;
				Vector3 localPosition4 = this.stageSelectMapBgList[num9].transform.localPosition;
				localPosition4.y = (float)this.curBgIndex * num;
				this.stageSelectMapBgList[num9].transform.localPosition = localPosition4;
				this.stageSelectMapBgList[num9].SetSprite();
				for (int l = 0; l < 2; l++)
				{
					int num11 = num10 - l;
					num8 = (this.curBgIndex - l) / this.mapNum;
					if (0 <= num11 && this.curBgIndex - l <= this.limitStageNo)
					{
						if (!this.stageIconCreatedArray[num11])
						{
							StageIconPack stageIconPack2 = UnityEngine.Object.Instantiate<StageIconPack>(this.stageIconCreaterBase);
							this.StageIconPrefabLoad(num11 + 1);
							stageIconPack2.stageIconPack = this.stageIconPrefabList[num11];
							stageIconPack2.transform.parent = this.stageIconManager.transform;
							stageIconPack2.transform.localScale = Vector3.one;
							stageIconPack2.transform.localPosition = Vector3.zero;
							stageIconPack2.backFlag = true;
							this.stageIconParentList[num11] = stageIconPack2;
							this.StageIconPosSet(num11, num8);
							this.stageIconCreatedArray[num11] = true;
						}
					}
				}
				int num12 = (this.curBgIndexOld + 2) % this.mapNum;
				if (num12 < this.mapNum && this.stageIconParentList[num12] != null)
				{
					this.stageIconParentList[num12].gameObject.SetActive(false);
				}
				if (0 <= this.curBgIndex && this.stageIconParentList[num10] != null)
				{
					num8 = this.curBgIndex / this.mapNum;
					this.StageIconPosSet(num10, num8);
				}
			}
		}
		for (int m = 0; m < this.stageSelectMapBgList.Count; m++)
		{
			if (!(this.stageSelectMapBgList[m] == null))
			{
				this.stageSelectMapBgList[m].gameObject.SetActive(this.stageSelectMapBgList[m].stageNo <= this.limitStageNo);
			}
		}
	}

	private void StageIconPrefabLoad(int stageNo)
	{
		if (!this.stageIconCreatedArray[stageNo - 1])
		{
			GameObject gameObject = (GameObject)Resources.Load("Stage" + stageNo, true);
			StageIconPack component = gameObject.GetComponent<StageIconPack>();
			this.stageIconPrefabList[stageNo - 1] = component;
		}
	}

	private void InitStageIcon()
	{
		int num = StageMapManager.CurrentStageMap.stageMax * WorldManager.GetWorldNumber();
		int num2 = 0;
		if (WorldManager.worldMode != WorldManager.WorldMode.Normal)
		{
			if (this.difficultIconPack == null)
			{
				return;
			}
			int count = StageMapManager.CurrentStageMap.stageMax;
			int num3 = count / this.difficultIconPack.stageIconList.Count;
			if (count % this.difficultIconPack.stageIconList.Count != 0)
			{
				num3++;
			}
			for (int i = 0; i < this.mapNum; i++)
			{
				StageIconPack stageIconPack = UnityEngine.Object.Instantiate<StageIconPack>(this.difficultIconPack);
				if (num2 == 0)
				{
					UnityEngine.Object.Destroy(stageIconPack.stageIconList[0].gameObject);
					stageIconPack.stageIconList.RemoveAt(0);
					UnityEngine.Object.Destroy(stageIconPack.stageIconList[0].gameObject);
					stageIconPack.stageIconList.RemoveAt(0);
				}
				stageIconPack.transform.parent = this.stageIconManager.transform;
				Vector3 localPosition = stageIconPack.transform.localPosition;
				localPosition.y = (float)i * 800f / this.stageIconManager.transform.localScale.x;
				localPosition.x = 0f;
				stageIconPack.transform.localPosition = localPosition;
				stageIconPack.transform.localScale = Vector3.one;
				stageIconPack.startStageNo = num2;
				stageIconPack.Init();
				num2 += stageIconPack.stageIconList.Count;
			}
			this.difficultIconPack.gameObject.SetActive(false);
		}
		else
		{
			this.stageIconCreatedArray = new bool[this.mapNum];
			int num4 = (WorldManager.GetStageNumber() - 1) / 25;
			int num5 = 0;
			int num6 = 0;
			num4--;
			if (num4 < 0)
			{
				num4 = 0;
			}
			if (num4 > this.limitStageNo)
			{
				num4 = this.limitStageNo;
			}
			for (int j = 0; j < this.stageSelectMapBgList.Count; j++)
			{
				num5 = (num4 + j) % this.mapNum;
				num6 = (num4 + j) / this.mapNum;
				if (-1 < num5 && num4 + j <= this.limitStageNo)
				{
					this.StageIconPrefabLoad(num5 + 1);
					StageIconPack stageIconPack2 = UnityEngine.Object.Instantiate<StageIconPack>(this.stageIconPrefabList[num5]);
					stageIconPack2.transform.parent = this.stageIconManager.transform;
					stageIconPack2.transform.localScale = Vector3.one;
					stageIconPack2.transform.localPosition = Vector3.zero;
					stageIconPack2.stageMapManager = this;
					stageIconPack2.Init();
					this.stageIconParentList[num5] = stageIconPack2;
					this.StageIconPosSet(num5, num6);
					this.stageIconCreatedArray[num5] = true;
				}
			}
		}
		for (int k = 0; k < this.fingerList.Count; k++)
		{
			if (!(this.fingerList[k] == null))
			{
				this.fingerList[k].gameObject.SetActive(SaveData.instance.data.stageStars.Count == k);
			}
		}
	}

	private void StageIconPosSet(int mapIndex, int loopNum)
	{
		if (this.stageIconParentList == null || this.stageIconParentList.Count <= mapIndex || this.stageIconParentList[mapIndex] == null)
		{
			return;
		}
		int num = mapIndex + this.mapNum * loopNum;
		Vector3 localPosition = this.stageIconParentList[mapIndex].transform.localPosition;
		localPosition.y = (float)(this.mapNum * 800) / this.stageIconManager.transform.localScale.x * (float)loopNum;
		localPosition.x = 0f;
		this.stageIconParentList[mapIndex].transform.localPosition = localPosition;
		this.stageIconParentList[mapIndex].name = "Stage " + (num + 1);
		this.stageIconParentList[mapIndex].gameObject.SetActive(this.limitStageNo >= num);
		if (this.stageIconPrefabList == null || this.stageIconPrefabList.Count <= mapIndex || this.stageIconPrefabList[mapIndex] == null)
		{
			return;
		}
		this.stageIconParentList[mapIndex].SetStageIndex(loopNum);
	}

	private void OldInitStageIcon()
	{
		int num = StageMapManager.CurrentStageMap.stageMax * WorldManager.GetWorldNumber();
		int imageIndex = num / StageMapManager.CurrentStageMap.imageMax % StageMapManager.CurrentStageMap.frameMax + 1;
		StageIcon stageIcon = null;
		this.oldStageIconList.Clear();
		int stageTotal = WorldManager.GetStageTotal();
		int num2 = (stageTotal <= StageMapManager.CurrentStageMap.stageMax) ? stageTotal : StageMapManager.CurrentStageMap.stageMax;
		int stageIndex = 0;
		for (int i = 0; i < (num2 - 1) / this.stageIconManager.stageIconList.Count + 1; i++)
		{
			for (int j = 0; j < this.stageIconManager.stageIconList.Count; j++)
			{
				if (!(this.stageIconManager.stageIconList[j] == null))
				{
					stageIndex = j + 1 + num + i * this.stageIconManager.stageIconList.Count;
					if (stageIndex <= stageTotal)
					{
						stageIcon = (UnityEngine.Object.Instantiate(this.stageIconManager.stageIconList[j]) as StageIcon);
						stageIcon.transform.parent = this.stageIconManager.stageIconList[j].transform.parent;
						stageIcon.transform.localScale = this.stageIconManager.stageIconList[j].transform.localScale;
						stageIcon.transform.localPosition = this.stageIconManager.stageIconList[j].transform.localPosition + Vector3.up * (float)i * 560f;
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
		this.oldDragUpper.transform.localPosition = new Vector3(0f, this.oldStageIconList[this.oldStageIconList.Count - 1].transform.localPosition.y + 200f, 0f);
		for (int k = 0; k < this.stageIconManager.stageIconList.Count; k++)
		{
			if (!(this.stageIconManager.stageIconList[k] == null))
			{
				this.stageIconManager.stageIconList[k].gameObject.SetActive(false);
			}
		}
		this.stageIconManager.stageIconList.Clear();
		this.stageIconManager.stageIconList.AddRange(this.oldStageIconList);
	}

	private void InitTouchMovePos()
	{
		StageMapManager.stageSelectManager.targetStageIcon = null;
		int num = WorldManager.GetStageNumber();
		if (WorldManager.GetStageTotal() == WorldManager.GetStageStarsCount() && WorldManager.GetStageTotal() < num && WorldManager.GetWorldNumber() == (WorldManager.GetStageTotal() - 1) / StageMapManager.CurrentStageMap.stageMax)
		{
			num--;
		}
		if (WorldManager.worldMode == WorldManager.WorldMode.Normal)
		{
			StageMapManager.stageSelectManager.targetStageIcon = this.stageIconManager.stageIconList[(num - 1) % 400];
		}
		else
		{
			for (int i = 0; i < this.stageIconManager.stageIconList.Count; i++)
			{
				if (this.stageIconManager.stageIconList[i].stageIndex == num)
				{
					StageMapManager.stageSelectManager.targetStageIcon = this.stageIconManager.stageIconList[i];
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
		this.pos *= this.stageIconManager.transform.localScale.x;
		float num2 = 0f;
		if (WorldManager.worldMode == WorldManager.WorldMode.Normal)
		{
			if (this.underSprite)
			{
				num2 = (float)(-(float)this.underSprite.height);
			}
			int num3 = (num - 1) / 25 / this.mapNum;
			if (num3 > 0)
			{
				this.pos.y += (float)this.mapNum * 800f * (float)num3;
			}
			if (this.pos.y < num2)
			{
				this.pos.y = num2;
			}
			if (this.cloudSprite && this.pos.y > (float)this.limitStageNo * 800f + (float)this.cloudSprite.height + -30f)
			{
				this.pos.y = (float)this.limitStageNo * 800f + (float)this.cloudSprite.height + -30f;
			}
		}
		else
		{
			if (num > 19)
			{
				this.pos.y += 800f * (float)((num + 2) / 21);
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
			this.pos.x = 0f;
			if (this.pos.y < num2)
			{
				this.pos.y = num2;
			}
			if (this.pos.y > num2)
			{
				this.pos.y = num2;
			}
			this.oldDraggablePanel.gameObject.transform.localPosition = this.pos;
			Vector4 baseClipRegion = this.oldDraggablePanel.baseClipRegion;
			baseClipRegion.y = -this.pos.y;
			this.oldDraggablePanel.baseClipRegion = baseClipRegion;
			Cross.Android.Analytics.AnalyticsManager.SendScreenView("EventMap");
		}
	}

	private void InitNextStageMotion()
	{
		if (!StageMapManager.autoNextStageOpen)
		{
			return;
		}
		StageMapManager.autoNextStageOpen = false;
		int num = WorldManager.GetStageNumber();
		StageIcon stageIcon = this.stageIconManager.stageIconList[(num - 1) % StageMapManager.CurrentStageMap.stageMax];
		if (!stageIcon.lockIcon.gameObject.activeSelf)
		{
			stageIcon.lockIcon.gameObject.SetActive(true);
		}
		if (stageIcon.sprite.gameObject.activeSelf)
		{
			stageIcon.sprite.gameObject.SetActive(false);
		}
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
		int num = WorldManager.GetStageNumber();
		StageIcon stageIcon = this.stageIconManager.stageIconList[(num - 1) % StageMapManager.CurrentStageMap.stageMax];
		Vector3 localPosition = stageIcon.transform.localPosition;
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
		Vector3 localScale = stageIcon.sprite.transform.localScale;
		stageIcon.sprite.transform.localScale = Vector3.zero;
		StageMapManager.stageSelectManager.stageIcon = this.stageIconManager.stageIconList[(num - 1) % StageMapManager.CurrentStageMap.stageMax];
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
		if (SaveData.instance.data.stageStars.Count <= 0)
		{
			this.catIcon.gameObject.SetActive(false);
			return;
		}
		this.catIcon.ChangeCatCage();
		this.catScale = this.catIcon.catSprite.sprite.rect.width * this.stageIconManager.transform.localScale.x;
		float num = this.catScale * 3f;
		this.pos = ((!(StageMapManager.stageSelectManager.targetStageIcon != null)) ? Vector3.zero : StageMapManager.stageSelectManager.targetStageIcon.transform.localPosition);
		this.pos.x += num * 0.5f * global::UnityEngine.Random.value - num;
		this.pos.y += num * 0.5f * global::UnityEngine.Random.value - num;
		this.pos.z = this.catIcon.transform.localPosition.z;
		this.catIcon.transform.localPosition = this.pos;
		if (this.underSprite)
		{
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
