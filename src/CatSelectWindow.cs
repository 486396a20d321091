/*
 * Builds and runs a scrollable grid of cat icons, one per owned cat record plus a blacked-out
 * locked icon for each unowned cat number, and switches that grid between a normal selection mode
 * and a coupling mode where two cats are paired to breed. Start creates the icons, lays them out
 * in the saved sort order and applies "new" marks. Update animates the heart scale, shows the
 * coupling button and fills menu labels. Opening and switching modes share `couplingCatList`,
 * `normalOpen` and the window's close-finish callback list, and each switch is queued to run after
 * the window closes. Starting or finishing a coupling writes to SaveData and reloads the scene. A
 * static flag then reopens the window on the reloaded scene's first frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Cross;
using JsonFx.Json;

public class CatSelectWindow : MonoBehaviour {

	/// <summary>
	/// Static, so it survives the scene reload in ReloadScene; Update reads and clears it on the
	/// first frame after Start to reopen the window.
	/// </summary>
	public static bool CatSelectOpenFlag = false;

	public CageManager cageManager;

	public CityHeader header;
	public CatIcon catIconBase;
	/// <summary>猫ウィンドウ</summary>
	public MessageWindow catSelectWindow;
	public UISprite newFilterBuff;
	/// <summary>ドラッグ可のパネル</summary>
	public UIPanel catDraggablePanel;
	public GameObject dragFillter;
	public GameObject catOverBackButton;
	public GameObject babyButton;
	public GameObject babyBackButton;
	public List <CatIcon> catIconList = new List <CatIcon> ();
	private bool normalOpen = true;
	/// <summary>
	/// Height in UI units that coupling mode takes from the top of the scroll area; OpenCoupling
	/// subtracts it and Open adds it back.
	/// </summary>
	private float specialDistance = 150f;
	private const int DesLimit = 3;
	private const string CatSelectDesKey = "CatSelectDesKey";
	/// <summary>
	/// Backed by a PlayerPrefs counter: reads true while fewer than DesLimit (3) showings have been
	/// counted. Setting true adds one up to the limit, so after three sets it stays false; setting
	/// false changes nothing.
	/// </summary>
	public static bool CatSelectDesFlag
	{
		get {return PlayerPrefs.GetInt(CatSelectDesKey, 0) < DesLimit;}
		set {
			if(value)
			{
				int num = PlayerPrefs.GetInt(CatSelectDesKey, 0);
				if(num < DesLimit)
				{
					num ++;
					PlayerPrefs.SetInt(CatSelectDesKey, num);
				}
			}
		}
	}
	public BuyDiamondButton button;
	public GameObject catBuyButtonObject;
	public UILabel valueLabel;
	public GameObject selectButtonObject;
	public UILabel selectButtonLabel;
	public UILabel titleLabel;
	public UILabel desLabel;
	public UILabel menuCouplingTitle;
	public UILabel menuCouplingDes;
	public UILabel menuCouplingUpperLimit;
	public UILabel menuAchieveTitle;
	public UILabel menuAchieveDes;
	public UILabel menuCatSelectTitle;
	public UILabel menuCatSelectDes;
	public UILabel menuCatMaxUpTitle;
	public UILabel menuCatMaxUpDes;
	public UILabel menuHelpTitle;
	public UILabel menuHelpDes;
	public CatIcon[] couplingCatList = new CatIcon[2];
	public CouplingCheckWindow couplingCheckWindow;
	public GameObject couplingButton;
	public UILabel couplingLabel;
	public bool couplingFlag;
	public GameObject coupleInfo;
	public GameObject catLeftObject;
	public GameObject catRightObject;
	public CatManager catLeftIcon;
	public CatManager catRightIcon;
	public UILabel catLeftName;
	public UILabel catRightName;
	/// <summary>
	/// Runs from 0 up to heartTime and wraps, driving the sine pulse in heartScale.
	/// </summary>
	public float heartTimer;
	public float heartTime = 4f;
	public Vector3 heartScale;
	public float sclAmplitude = 0.1f;
	private Vector4 defaultClipRange;
	/// <summary>
	/// True only until the first Update after Start, so the reopen check in Update runs once per
	/// scene.
	/// </summary>
	private bool catselectOpenInit;

	private const int Row = 3;
	private const int ScaleX = 100;
	private const int ScaleY = 100;
	private const float DistanceX = 130f;
	private const float DistanceY = 130f;

	private Vector3 pos;
	private Vector3 scl;

	const string SortTypeKey = "SortTypeKey";
	[SerializeField]
	private GameObject sortButton;

	const int MixOkLevel = 3;

	#region flag
	public bool couplingEnd = false;
	public BuyDiamondButton diamondButton;
	[SerializeField] UILabel diamondValueLavel;
	#endregion

	/// <summary>
	/// Cat numbers whose babies get a minimum scale of SpecialBabyCatScaleMin instead of
	/// BabyCatScaleMin in BornBaby.
	/// </summary>
	private readonly List <int> smallCatNoList = new List<int>() {5, 10, 22, 25, 26, 31, 33, 36, 39, 42, 43, 44, 51, 52};

	const float BabyCatScaleMin = 0.5f;
	const float BabyCatScaleDistance = 0.1f;
	const int BabyCatScaleMaxNum = 5;
	const float SpecialBabyCatScaleMin = 0.8f;

	/// <summary>
	/// One int per cat number (index = cat number - 1), parsed from SaveNewHamsterString: -1 not
	/// yet seen unlocked, 1 showing the new mark this session, 0 seen.
	/// </summary>
	public static List <int> newFlagList = new List<int> ();
	const string SaveNewHamsterKey = "SaveNewHamsterKey_Fix1";
	/// <summary>
	/// Stored as '_'-joined tokens, one per cat number from 1 to CatMax. When the key is missing
	/// the default is built from the current icon list and written back, so catIconList must
	/// already be filled on the first read.
	/// </summary>
	public string SaveNewHamsterString
	{
		get
		{
			if(SaveData.instance == null || SaveData.instance.data == null)
			{
				return string.Empty;
			}
			return PlayerPrefs.GetString(SaveNewHamsterKey, SetDefaultNewFlag(PlayerPrefs.HasKey(SaveNewHamsterKey)));
		}
		set
		{
			PlayerPrefs.SetString(SaveNewHamsterKey, value);
		}
	}

	#region init
	void Awake()
	{

	}

	void Start()
	{
		// CreateCatIcon runs before CheckNewSprite because the default new-flag string is derived
		// from the created icons.
		catselectOpenInit = true;
		CreateCatIcon();
		SortIcon(SortType);
		CheckNewSprite();
	}

	void Update()
	{
		if(catselectOpenInit)
		{
			catselectOpenInit = false;
			if(CatSelectOpenFlag)
			{
				CatSelectOpenFlag = false;
				// The reopen after a reload only happens when the help manager's flag and the
				// tutorial flag are both set; the open flag is cleared either way.
				if(cageManager.catHelpManager.HelpFlag && CageManager.CatTutorialFlag)
				{
					Open();
				}
			}
		}

		heartTimer += Time.deltaTime;
		// Example with heartTime 4 and sclAmplitude 0.1: at heartTimer 1 the angle is π/2, so the
		// scale is Vector3.one * 0.1; at 2 it is 0, and at 3 it is -0.1.
		heartScale = Vector3.one * (float)Math.Sin(heartTimer / heartTime * 2 * Math.PI) * sclAmplitude;
		if(heartTimer >= heartTime)
		{
			// Subtracting rather than zeroing keeps the overshoot, so the pulse period stays at
			// heartTime.
			heartTimer -= heartTime;
		}
		// The coupling button appears only in coupling mode and only once both slots hold a cat.
		couplingButton.SetActive(couplingCatList[0] != null && couplingCatList[1] != null && couplingFlag);
		couplingLabel.text = LocalizationCustom.Get("312", LocalizationCustom.LocalizeType.Button);

		var state = false;
		// `state` is always false here, so this filter sprite is hidden on every frame.
		if(newFilterBuff != null)
		{
			newFilterBuff.gameObject.SetActive( state );
		}

		// Menu texts are refreshed every frame while the menu is open, so the baby count shows
		// current/capacity as it changes.
		if(cageManager.menuWindow.openFlag)
		{
			menuCouplingDes.text = LocalizationCustom.Get("96", LocalizationCustom.LocalizeType.Normal);
			menuCouplingUpperLimit.text = SaveData.instance.GetBabyCatNum() + "/" + SaveData.instance.data.babyCatCapacityCurrent;

			if(menuCouplingTitle)
			{
				menuCouplingTitle.text = LocalizationCustom.Get("95", LocalizationCustom.LocalizeType.Normal);
			}
			if(menuAchieveTitle != null)
			{
				menuAchieveTitle.text = LocalizationCustom.Get("91", LocalizationCustom.LocalizeType.Normal);
			}
			if(menuAchieveDes != null)
			{
				menuAchieveDes.text = LocalizationCustom.Get("92", LocalizationCustom.LocalizeType.Normal);
			}
			if(menuCatSelectTitle != null)
			{
				menuCatSelectTitle.text = LocalizationCustom.Get("93", LocalizationCustom.LocalizeType.Normal);
			}
			if(menuCatSelectDes != null)
			{
				menuCatSelectDes.text = LocalizationCustom.Get("94", LocalizationCustom.LocalizeType.Normal);
			}
			if(menuCatMaxUpTitle != null)
			{
				menuCatMaxUpTitle.text = LocalizationCustom.Get("97", LocalizationCustom.LocalizeType.Normal);
			}
			if(menuCatMaxUpDes != null)
			{
				menuCatMaxUpDes.text = LocalizationCustom.Get("98", LocalizationCustom.LocalizeType.Normal);
			}
			if(menuHelpTitle != null)
			{
				menuHelpTitle.text = LocalizationCustom.Get("99", LocalizationCustom.LocalizeType.Normal);
			}
			if(menuHelpDes != null)
			{
				menuHelpDes.text = LocalizationCustom.Get("100", LocalizationCustom.LocalizeType.Normal);
			}
		}

		UpdateDiamondButton();
	}
	#endregion

	#region public method
	/// <summary>catIconList作成</summary>
	public void CreateCatIcon()
	{
		// Rebuilds the icon list from the user's cat items. Each cat number from 1 to CatMax gets
		// one icon per matching item, so several owned copies give several icons, and it gets one
		// locked icon when no item matches. The panel's original clip region is saved here for
		// Open to restore.
		couplingCatList = new CatIcon[2];
		defaultClipRange = catDraggablePanel.baseClipRegion;

		#region 猫を入れるリスト
		catIconList.Clear();
		#endregion

		#region 猫
		CatIcon copy = null;
		float iconStartX = -DistanceX;
		float iconStartY = catIconBase.transform.localPosition.y;
		// Scales the template so its sprite is 100 units wide, e.g. a 200-wide sprite gives 0.5;
		// this multiplies the template's current scale.
		float scale = 100f / catIconBase.iconSprite.width;
		catIconBase.transform.localScale *= scale;

		// The template is active only while copies are made, so every Instantiate result starts
		// active; it is hidden again afterwards.
		catIconBase.gameObject.SetActive(true);
		bool existFlag = false;
		List <Tbl_User_Item> items = SaveData.instance.oRMAccess.GetDataItemList(ORMAccess.CategoryType.Cat);
		Tbl_User_Item tbl_cat = null;
		for(int i = 0, max = CatManager.CatMax; i < max ; i ++ )
		{
			existFlag = false;
			tbl_cat = null;
			for(int tblLoop = 0, tblMax = items.Count; tblLoop < tblMax; tblLoop ++ )
			{
				if(items[tblLoop] == null)
				{
					continue;
				}
				if(items[tblLoop].item_id == i + 1)
				{
					tbl_cat = items[tblLoop];
					existFlag = true;
					CheckAddCatIconList(copy, tbl_cat, i + 1, true, iconStartX, iconStartY);
				}
			}
			if(!existFlag)
			{
				CheckAddCatIconList(copy, null, i + 1, false, iconStartX, iconStartY);
			}
		}
		catIconBase.gameObject.SetActive(false);
		#endregion
	}
	#region ソート
	/// <summary>ソートタイプ</summary>
	public static int SortType
	{
		// 0 orders by catalogue number, 1 orders owned adults, then owned babies, then locked;
		// saved in PlayerPrefs across sessions.
		get {return PlayerPrefs.GetInt(SortTypeKey, 0);}
		set {PlayerPrefs.SetInt(SortTypeKey, value);}
	}

	/// <summary>指定の並び方にする</summary>
	private void SortIcon(int type)
	{
		// Only repositions existing icons; any other type value leaves positions unchanged.
		float iconStartX = -DistanceX;
		float iconStartY = catIconBase.transform.localPosition.y;
		if(type == 0) //図鑑番号順
		{
			SortPositionIcon(catIconList, iconStartX, iconStartY);
		}
		else if(type == 1) //未入手下
		{
			var lockList = new List <CatIcon>();
			var noBabyList = new List <CatIcon>();
			var babyList = new List <CatIcon>();
			var returnList = new List <CatIcon>();
			for(int i = 0, max = catIconList.Count; i < max; i ++ )
			{
				if(catIconList[i] == null)
				{
					continue;
				}
				// Icons lacking either sprite are left out of the sorted list and keep their
				// previous position.
				if(catIconList[i].lockSprite == null || catIconList[i].babySprite == null)
				{
					continue;
				}

				if(!catIconList[i].lockSprite.gameObject.activeSelf)
				{
					if(!catIconList[i].babySprite.gameObject.activeSelf)
					{
						noBabyList.Add(catIconList[i]);
					}
					else
					{
						babyList.Add(catIconList[i]);
					}
				}
				else
				{
					lockList.Add(catIconList[i]);
				}
			}
			// Within each group the original catIconList order is kept, so the result is a stable
			// grouping.
			returnList.AddRange(noBabyList);
			returnList.AddRange(babyList);
			returnList.AddRange(lockList);

			SortPositionIcon(returnList, iconStartX, iconStartY);
		}
	}

	public void SortPositionIcon(List <CatIcon> list, float iconStartX, float iconStartY)
	{
		// Positions come from list index, not cat number: with Row 3 and DistanceX/Y 130, index 4
		// lands at x = -130 + 130 * 1 = 0 and y = startY - 130 * 1. Null entries still use up a
		// grid cell.
		for(int i = 0, max = list.Count; i < max; i ++ )
		{
			if(list[i] == null)
			{
				continue;
			}
			pos = catIconBase.transform.localPosition;
			pos.x = iconStartX + DistanceX * (i % Row);
			pos.y = iconStartY - DistanceY * (i / Row);
			list[i].transform.localPosition = pos;
		}
	}

	/// <summary>ソートボタン押した時</summary>
	public void TouchSortButton()
	{
		// Cycles 0 → 1 → 0 and re-sorts immediately; the new value is stored before sorting.
		SortType ++;
		if(SortType > 1)
		{
			SortType = 0;
		}
		SortIcon(SortType);
	}
	#endregion

	/// <summary>catIconをcatIconListへ追加</summary>
	private void CheckAddCatIconList(CatIcon copy, Tbl_User_Item tbl_cat, int catNo, bool openFlag, float iconStartX, float iconStartY)
	{
		#region 捕まえられない時表向きに表示しない
		// Returns without an icon for items whose use_flag is -5, and for unowned cats whose
		// master stage_no is -1. The grid cell comes from the current list count, so skipped cats
		// leave no gap.
		bool eggCheck = true;
		int egg_type = -1;
		Mst_Cat mstCat = null;
		if(tbl_cat != null && tbl_cat.use_flag == -5)
		{
			return;
		}
		for(int i = 0, max = SaveData.instance.mst_catList.Count; i < max; i ++)
		{
			if(SaveData.instance.mst_catList[i].id == catNo)
			{
				if(SaveData.instance.mst_catList[i].stage_no == -1 && !openFlag)
				{
					eggCheck = false;
				}
				else
				{
					eggCheck = true;
				}

				egg_type = SaveData.instance.mst_catList[i].stage_no;
				mstCat = SaveData.instance.mst_catList[i];
				break;
			}
		}
		if(!eggCheck)
		{
			return;
		}
		#endregion

		#region 猫
		copy = (CatIcon) Instantiate(catIconBase);
		copy.transform.name = "CatIcon" + catNo;
		copy.transform.parent = catIconBase.transform.parent;
		copy.transform.localScale = catIconBase.transform.localScale;
		copy.transform.localEulerAngles = catIconBase.transform.localEulerAngles;
		pos = catIconBase.transform.localPosition;
		pos.x = iconStartX + DistanceX * (catIconList.Count % Row);
		pos.y = iconStartY - DistanceY * (catIconList.Count / Row);
		copy.transform.localPosition = pos;
		copy.catManager.catNo = catNo;
		copy.catManager.iconFlag = true;
		copy.nameLabel.text = string.Empty;

		if(openFlag)
		{
			// For owned cats state03 is the identity number that, with catNo, identifies the icon
			// in GetCatIcon and in coupling.
			copy.catManager.identityNo = tbl_cat.state03;
			copy.transform.name += "_" + copy.catManager.identityNo;
			copy.catManager.scale = 1.0f;
			copy.useFlag = tbl_cat.use_flag;
			copy.nameLabel.text = tbl_cat.name;
			// The baby mark shows when state04 is nonzero and below 100; 0 or 100 and above count
			// as adult here and in CheckNewCat.
			if(tbl_cat.state04 != 0 && tbl_cat.state04 < 100)
			{
				copy.babySprite.gameObject.SetActive(true);
			}
			if(CatManager.CheckLoveMax(tbl_cat.state01, tbl_cat.state02, tbl_cat.item_id, tbl_cat.state03, mstCat.need_stroke, mstCat.need_eat))
			{
				copy.loveSprite.gameObject.SetActive(true);
			}
			copy.item = tbl_cat;
			copy.mstCat = mstCat;


		}
		else
		{
			// Locked icons have identity 0, a black sprite, a visible lock sprite and no item, so
			// StartCoupling rejects them.
			copy.catManager.identityNo = 0;
			copy.catManager.scale = 1.0f;
			copy.iconSprite.color = Color.black;
			copy.lockSprite.gameObject.SetActive(true);
			copy.mstCat = mstCat;
		}

		copy.gameObject.SetActive(true);
		catIconList.Add(copy);
		#endregion
	}

	/// <summary>猫がいる場所にチェックマーク</summary>
	public void SetCheckMark()
	{
		// Check marks are recomputed from scratch: cleared on all icons, then set for each active
		// cat in the cage. Icons with useFlag -3 or -4 then swap the check for a heart, and name
		// labels follow the name-display setting.
		CatIcon catIcon = null;
		//庭から出した猫のチェックを外す
		for(int i = 0, max = catIconList.Count; i < max; i ++)
		{
			catIconList[i].checkSprite.gameObject.SetActive(false);
		}
		for(int i = 0; i < cageManager.catList.Count; i ++)
		{
			if(cageManager.catList[i].gameObject.activeSelf)
			{
				catIcon = GetCatIcon(cageManager.catList[i].catNo, cageManager.catList[i].identityNo);
				if(catIcon != null)
				{
					catIcon.checkSprite.gameObject.SetActive(true);
				}
			}
		}
		for(int i = 0, max = catIconList.Count; i < max; i ++)
		{
			if(catIconList[i] == null)
			{
				continue;
			}
			if(catIconList[i].useFlag == -3 || catIconList[i].useFlag == -4)
			{
				catIconList[i].checkSprite.gameObject.SetActive(false);
				catIconList[i].heartSprite.gameObject.SetActive(true);
			}
		}
		bool flag = Setting.SettingNameDispFlag;
		for(int i = 0, max = catIconList.Count; i < max; i ++)
		{
			catIconList[i].nameLabel.gameObject.SetActive(flag);
		}
	}

	/// <summary>useFlag変更</summary>
	public void SetUseFlag(int catNo)
	{

	}

	/// <summary>
	/// Returns the first icon matching both numbers, or null; a locked icon matches only identity
	/// 0.
	/// </summary>
	public CatIcon GetCatIcon(int catNo, int identityNo)
	{
		for(int i = 0, max = catIconList.Count; i < max; i ++)
		{
			if(catIconList[i].catManager.catNo == catNo && catIconList[i].catManager.identityNo == identityNo)
			{
				return catIconList[i];
			}
		}
		return null;
	}

	/// <summary>猫ウィンドウを開く</summary>
	public void Open()
	{
		// Replaces any queued close callbacks so only the cage's CheckCatDisp runs when this
		// window closes.
		catSelectWindow.closeFinishMethodList.Clear();
		catSelectWindow.closeFinishMethodList.Add(new CallMethod(cageManager.gameObject, "CheckCatDisp"));
		babyButton.SetActive(true && CageManager.CatTutorialFlag);
		babyBackButton.SetActive(false);

		// Undoes the coupling-mode layout exactly once; normalOpen keeps the shift from being
		// applied twice.
		if(!normalOpen)
		{
			normalOpen = true;
			catDraggablePanel.baseClipRegion = defaultClipRange;
			catDraggablePanel.clipOffset = Vector3.zero;
			catDraggablePanel.transform.localPosition = Vector3.zero;
			pos = dragFillter.transform.localPosition;
			pos.y += specialDistance / 2;
			dragFillter.transform.localPosition = pos;
			pos = dragFillter.transform.localScale;
			pos.y += specialDistance;
			dragFillter.transform.localScale = pos;
		}
		// Clears both coupling slots and hides their hearts, so pairing starts fresh every time
		// the normal window opens.
		SetCouplingFlag(false);

		titleLabel.text = LocalizationCustom.Get("315", LocalizationCustom.LocalizeType.Normal);
		if(CatSelectDesFlag)
		{
			desLabel.text = LocalizationCustom.Get("316", LocalizationCustom.LocalizeType.Normal);
			desLabel.gameObject.SetActive(true);
		}
		else
		{
			desLabel.gameObject.SetActive(false);
		}

		coupleInfo.SetActive(false);
		SetCheckMark();
		CheckNewSprite();
		catSelectWindow.Open();
		if(sortButton != null)
		{
			sortButton.SetActive(CageManager.CatTutorialFlag);
		}
	}

	/// <summary>合体途中なら合体ウィンドウを開く</summary>
	private void CloseNormalAndOpenCoupling()
	{
		// Stops if the header's level check with MixOkLevel 3 fails. The switch is queued only
		// when baby capacity is free; when it is full, CheckBabyCapacity has already shown the max
		// notice or the buy window.
		if(!header.CheckLevel(MixOkLevel, true))
		{
			return;
		}

		if(!CheckBabyCapacity())
		{
			catSelectWindow.closeFinishMethodList.Add(new CallMethod(this.gameObject, "OpenCouplingReserve"));
			catSelectWindow.Close();
		}
	}

	/// <summary>合体ウィンドウを閉じて、猫ウィンドウを開く</summary>
	private void CloseCouplingAndOpenNormal()
	{
		// Queues a reopen in normal mode after the close finishes instead of reopening at once.
		catSelectWindow.closeFinishMethodList.Add(new CallMethod(this.gameObject, "OpenNormalReserve"));
		catSelectWindow.Close();
	}

	/// <summary>猫ウィンドウが閉じ終わったら合体選択を開く</summary>
	private void OpenCouplingReserve()
	{
		OpenCoupling();
	}

	/// <summary>猫ウィンドウが閉じ終わったら猫ウィンドウを開き直す</summary>
	private void OpenNormalReserve()
	{
		Open();
	}

	/// <summary>合体選択を開く</summary>
	public void OpenCoupling()
	{
		// When a pair is already flagged for coupling, this shows the check window for that pair
		// instead of the selection grid. Otherwise it needs free baby capacity, shifts the layout
		// into coupling mode and opens the grid with both slots empty.
		if(!header.CheckLevel(MixOkLevel, true))
		{
			return;
		}
		catSelectWindow.closeFinishMethodList.Clear();
		catSelectWindow.closeFinishMethodList.Add(new CallMethod(cageManager.gameObject, "CheckCatDisp"));
		babyButton.SetActive(false);
		babyBackButton.SetActive(true && CageManager.CatTutorialFlag);

		if(CheckCoupling())
		{
			couplingCheckWindow.Open(couplingCatList[0].catManager.catNo, couplingCatList[0].catManager.identityNo, couplingCatList[0].catManager.scale, couplingCatList[1].catManager.catNo, couplingCatList[1].catManager.identityNo, couplingCatList[1].catManager.scale, false);
		}
		else
		{
			if(CheckBabyCapacity()) return;
			if(normalOpen)
			{
				normalOpen = false;
				// Example with specialDistance 150: the clip centre moves up 75 and its height
				// shrinks by 150, while the panel moves down 150. The drag filter moves down 75
				// and its y scale shrinks by 150, which Open reverses.
				Vector4 clipRange = defaultClipRange;
				clipRange.y += specialDistance / 2;
				clipRange.w -= specialDistance;
				catDraggablePanel.baseClipRegion = clipRange;
				catDraggablePanel.clipOffset = Vector3.zero;
				catDraggablePanel.transform.localPosition = Vector3.down * specialDistance;
				pos = dragFillter.transform.localPosition;
				pos.y -= specialDistance / 2;
				dragFillter.transform.localPosition = pos;
				pos = dragFillter.transform.localScale;
				pos.y -= specialDistance;
				dragFillter.transform.localScale = pos;
			}
			SetCouplingFlag(true);

			titleLabel.text = LocalizationCustom.Get("315", LocalizationCustom.LocalizeType.Normal);
			desLabel.text = LocalizationCustom.Get("317", LocalizationCustom.LocalizeType.Normal);
			desLabel.gameObject.SetActive(true);

			coupleInfo.SetActive(true);
			catLeftObject.SetActive(couplingCatList[0] != null);
			catRightObject.SetActive(couplingCatList[1] != null);

			SetCheckMark();
			CheckNewSprite();
			catSelectWindow.Open();
		}
	}

	/// <summary>Baby数のチェック</summary>
	private bool CheckBabyCapacity()
	{
		// Returns true when the baby count has reached the current capacity, meaning coupling is
		// blocked. At 30 or more babies it shows the max notice; below that it opens the capacity
		// purchase window.
		int babyCatNum = SaveData.instance.GetBabyCatNum();
		if(babyCatNum >= SaveData.instance.data.babyCatCapacityCurrent)
		{
			if(babyCatNum >= 30)
			{
				cageManager.BabyCatMaxOpenDescription(LocalizationCustom.Get("318", LocalizationCustom.LocalizeType.Normal));
			}
			else
			{
				button.itemType = BuyDiamondButton.ItemType.BabyCapacity;
				button.OpenBuyWindow();
			}
			return true;
		}
		return false;
	}

	/// <summary>合体チェック</summary>
	public bool CheckCoupling()
	{
		// Scans all icons and puts each with useFlag -3 or -4 into the first free coupling slot;
		// extras beyond two find no free slot and are ignored. Any -4 sets couplingEnd. Returns
		// true only when such icons exist and both slots are filled.
		bool enableFlag = false;
		couplingEnd = false;
		for(int i = 0, max = catIconList.Count; i < max; i ++ )
		{
			if(catIconList[i] == null)
			{
				continue;
			}
			if(catIconList[i].useFlag == -3)
			{
				enableFlag = true;
				AddCouplingCatArray(catIconList[i]);
			}
			else if(catIconList[i].useFlag == -4)
			{
				enableFlag = true;
				couplingEnd = true;
				AddCouplingCatArray(catIconList[i]);
			}
		}
		return enableFlag && couplingCatList != null && couplingCatList[0] != null && couplingCatList[1] != null;
	}

	/// <summary>合体チェックリストに登録</summary>
	public void AddCouplingCatArray(CatIcon catIcon)
	{
		// Fills only the first empty slot, left then right, and mirrors the chosen cat's number,
		// scale and name into that side's preview. A full array leaves it unchanged.
		for(int i = 0, length = couplingCatList.Length; i < length; i ++ )
		{
			if(couplingCatList[i] == null)
			{
				couplingCatList[i] = catIcon;
				if(i == 0)
				{
					catLeftObject.SetActive(true);
					catLeftIcon.catNo = catIcon.catManager.catNo;
					catLeftIcon.scale = catIcon.catManager.scale;
					catLeftIcon.InitOnEnable();
					catLeftName.text = catIcon.nameLabel.text;
				}
				else
				{
					catRightObject.SetActive(true);
					catRightIcon.catNo = catIcon.catManager.catNo;
					catRightIcon.scale = catIcon.catManager.scale;
					catRightIcon.InitOnEnable();
					catRightName.text = catIcon.nameLabel.text;
				}
				break;
			}
		}
	}

	/// <summary>合体チェックリストから削除</summary>
	public void RemoveCouplingCatArray(CatIcon catIcon)
	{
		// Matches by reference and clears only the first matching slot, hiding that side's
		// preview.
		for(int i = 0, max = couplingCatList.Length; i < max; i ++ )
		{
			if(couplingCatList[i] == null)
			{
				continue;
			}
			if(couplingCatList[i] == catIcon)
			{
				couplingCatList[i] = null;
				if(i == 0)
				{
					catLeftObject.SetActive(false);
				}
				else
				{
					catRightObject.SetActive(false);
				}
				break;
			}
		}
	}

	/// <summary>合体フラグをセットし直し</summary>
	private void SetCouplingFlag(bool couplingFlag)
	{
		// Hearts are hidden before the references are dropped; otherwise the previously paired
		// icons would keep showing them.
		this.couplingFlag = couplingFlag;
		for(int i = 0, max = couplingCatList.Length; i < max; i ++)
		{
			if(couplingCatList[i] == null)
			{
				continue;
			}
			couplingCatList[i].heartSprite.gameObject.SetActive(false);
		}
		couplingCatList[0] = null;
		couplingCatList[1] = null;
	}

	/// <summary>合体確認ウィンドウを開く</summary>
	private void OpenCouplingDes()
	{
		// The final true argument distinguishes this call from the one in OpenCoupling, which
		// passes false.
		if(couplingCatList == null || couplingCatList[0] == null || couplingCatList[1] == null)
		{
			return;
		}

		couplingCheckWindow.Open(couplingCatList[0].catManager.catNo, couplingCatList[0].catManager.identityNo, couplingCatList[0].catManager.scale, couplingCatList[1].catManager.catNo, couplingCatList[1].catManager.identityNo, couplingCatList[1].catManager.scale, true);
	}

	/// <summary>選んだ時間で2匹の合体を始める</summary>
	private void StartCoupling()
	{
		// Both slots must hold owned cats with items. SaveMagni runs before any cat is written.
		// Each parent then gets a coupling record with SaveData.CouplingTime, its use flag set to
		// Coupling and its rest time saved before the scene reloads.
		if(couplingCatList[0] == null || couplingCatList[1] == null || couplingCatList[0].item == null || couplingCatList[1].item == null)
		{
			return;
		}
		couplingCheckWindow.SaveMagni();
		for(int i = 0, length = couplingCatList.Length; i < length; i ++ )
		{
			Tbl_User_Item item = couplingCatList[i].item;
			SaveData.CouplingCat couplingCat = new SaveData.CouplingCat(item.item_id, item.state03, SaveData.CouplingTime);
			SaveData.instance.UpdateItemUseFlag(ORMAccess.CategoryType.Cat, item.item_id, item.state03, ORMAccess.UseFlagType.Coupling);
			SaveData.instance.couplingCatList.Add(couplingCat);
			SaveData.instance.SaveCouplingRestTime(couplingCat);
		}
		ReloadScene();
	}

	/// <summary>おみあいを終えた2匹の赤ちゃん(次へボタン). 新しいハムスターが出なければ両親の組み合わせ(mst_mix)から抽選し、両親は戻す</summary>
	private void BornBaby()
	{
		// Runs only after SaveData reports the coupling finished and CheckCoupling refills both
		// slots. Both parents are returned to the Get use flag whatever the outcome.
		if(!SaveData.instance.couplingFinish || !CheckCoupling())
		{
			return;
		}
		int babyCatNo = CheckNewCat();
		bool newCat = babyCatNo != -1;
		SaveData.Mix mix = new SaveData.Mix();
		for(int i = 0, length = couplingCatList.Length; i < length; i ++ )
		{
			int catNo = couplingCatList[i].catManager.catNo;
			// mixList is indexed by cat number - 1; parents outside 1..Count add nothing to the
			// draw.
			if(SaveData.instance.mixList != null && catNo > 0 && catNo <= SaveData.instance.mixList.Count)
			{
				mix.Add(SaveData.instance.mixList[catNo - 1]);
			}
			SaveData.instance.UpdateItemUseFlag(ORMAccess.CategoryType.Cat, catNo, couplingCatList[i].catManager.identityNo, ORMAccess.UseFlagType.Get);
		}
		int total = 0;
		mix.born.ForEach(b => total += b.probability);
		// Weighted draw: with probabilities 30 and 70, total is 100; a lot of 45 becomes 15 after
		// the first entry and -55 after the second, so the second born_id wins. The loop is
		// skipped when CheckNewCat already chose a cat.
		int lot = UnityEngine.Random.Range(0, total);
		for(int i = 0, max = mix.born.Count; i < max && !newCat; i ++ )
		{
			lot -= mix.born[i].probability;
			if(lot < 0)
			{
				babyCatNo = mix.born[i].born_id;
				break;
			}
		}
		//選んだ時間の出産率で生まれる
		bool born = babyCatNo > 0 && UnityEngine.Random.Range(0, 100) < SaveData.instance.data.bornPercent;
		// Integer Range(0, 5) yields 0..4, so normal babies get 0.5 to 0.9 in steps of 0.1. Listed
		// small cats start at 0.8, and the cap of 0.9 leaves them 0.8 or 0.9. The gift stores the
		// scale times 100, e.g. 70.
		float scale = Mathf.Min((smallCatNoList.Contains(babyCatNo) ? SpecialBabyCatScaleMin : BabyCatScaleMin) + BabyCatScaleDistance * UnityEngine.Random.Range(0, BabyCatScaleMaxNum), 1f - BabyCatScaleDistance);
		// The identity number is taken before the gift is created and is passed to the baby
		// animation.
		int identityNo = MainManager.instance.GetIdentityNo(ORMAccess.CategoryType.Cat, babyCatNo);
		if(born)
		{
			MainManager.instance.GetCatGift(ORMAccess.CategoryType.Cat, babyCatNo, Mathf.RoundToInt(scale * 100));
		}
		// The finish flag is cleared and data reloaded and saved before the animation starts, so a
		// later call returns early.
		SaveData.instance.couplingFinish = false;
		SaveData.instance.LoadUserCat();
		SaveData.instance.Save();
		couplingCheckWindow.StartBabyAnimation(babyCatNo, identityNo, scale, couplingCatList[0], couplingCatList[1], newCat, born);
	}

	/// <summary>NewHamsterチェック</summary>
	private int CheckNewCat()
	{
		// Looks at master cats with stage condition -3 and tries them in order. A cat counts as
		// owned only if the user has an adult record of it (state04 0 or at least 100). Each
		// unowned one gets a roll of Random.Range(0, 1000) below its percentage, e.g. 50 gives 5%,
		// and the first success is returned. The result is -1 when none succeeds.
		List <Tbl_User_Item> items = SaveData.instance.oRMAccess.GetDataItemList(ORMAccess.CategoryType.Cat);
		bool exist = false;
		List <Mst_Cat> listMstParent = SaveData.instance.oRMAccessMst.GetMstCatStageConditionAll(-3);
		List <MixCat> listMixCat = new List<MixCat>();
		for(int i = 0, max = listMstParent.Count; i < max; i ++ )
		{
			if(listMstParent[i] == null)
			{
				continue;
			}
			listMixCat.Add(new MixCat(listMstParent[i].id, listMstParent[i].condition_patterns1));
		}
		for(int i = 0, max = listMixCat.Count; i < max; i ++ )
		{
			if(listMixCat[i] == null)
			{
				continue;
			}
			exist = false;
			for(int tblLoop = 0, tblMax = items.Count; tblLoop < tblMax; tblLoop ++ )
			{
				if(items[tblLoop] == null)
				{
					continue;
				}
				if(listMixCat[i].catNo == items[tblLoop].item_id)
				{
					//赤ちゃんステージじゃなきゃ
					if(items[tblLoop].state04 == 0 || items[tblLoop].state04 >= 100)
					{
						exist = true;
						break;
					}
				}
			}
			//上記の処理で未交配の場合（exist == false）、出現する猫が抽選される
			if(!exist && UnityEngine.Random.Range(0, 1000) < listMixCat[i].percentage)
			{
				return listMixCat[i].catNo;
			}
		}
		return -1;
	}

	/// <summary>
	/// Pairs a cat number with its chance out of 1000, taken from the master's condition_patterns1.
	/// </summary>
	public class MixCat
	{
		public int catNo;
		public int percentage;

		/// <summary>コンストラクタ</summary>
		public MixCat(int catNo, int percentage)
		{
			this.catNo = catNo;
			this.percentage = percentage;

		}
	}

	/// <summary>DesLabelをOpenFlagに応じてオンオフ</summary>
	public void SetDesLabel()
	{
		// Counts one more showing of the description, then hides the label once the limit is
		// reached; e.g. on the third count the flag turns false and the label is hidden.
		CatSelectDesFlag = true;
		if(!CatSelectDesFlag)
		{
			desLabel.gameObject.SetActive(false);
		}
	}

	private void UpdateDiamondButton()
	{
		// The price label is updated only while the buy button object is active.
		if(!catBuyButtonObject.activeSelf)
		{
			return;
		}

		diamondValueLavel.text = "x" + BuyDiamondButton.GetPrice(diamondButton.itemType);
	}

	private void ReloadScene()
	{
		// Set before loading so Update in the reloaded scene reopens this window.
		CatSelectOpenFlag = true;
		SceneManager2.instance.Load(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
	}
	#endregion

	#region new
	/// <summary>
	/// Receives whether the key already exists and returns an empty string in that case. Otherwise
	/// it builds one token per cat number from the first non-baby icon of that number: "-1" if the
	/// icon is locked or absent, "0" if owned. It saves the result; e.g. with CatMax 3, owning cat
	/// 1 only gives "0_-1_-1".
	/// </summary>
	private string SetDefaultNewFlag(bool flag)
	{
		if(flag || catIconList == null)
		{
			return string.Empty;
		}

		string value = string.Empty;
		bool exist = false;
		for(int i = 0, max = CatManager.CatMax; i < max ; i ++ )
		{
			exist = false;
			for(int j = 0, catMax = catIconList.Count; j < catMax; j ++ )
			{
				if(catIconList[j] == null)
				{
					continue;
				}
				if(catIconList[j].catManager.catNo == i + 1 && !catIconList[j].babySprite.gameObject.activeSelf)
				{
					exist = true;
					if(catIconList[j].lockSprite.gameObject.activeSelf)
					{
						value += "-1" + "_";
					}
					else
					{
						value += "0" + "_";
					}
					break;
				}
			}
			if(!exist)
			{
				value += "-1" + "_";
			}
		}

		value = value.TrimEnd('_');

		SaveNewHamsterString = value;

		return value;
	}

	private void SaveNewFlag(int no)
	{
		string[] stringSplit = SaveNewHamsterString.Split('_');
		// Out-of-range numbers are ignored; otherwise the token is replaced with the in-memory
		// value and the string is re-joined.
		if(!(no < stringSplit.Length)) return;
		if(stringSplit[no] != null)
		{
			stringSplit[no] = newFlagList[no].ToString();
		}

		string value = string.Empty;
		for(int i = 0, max = stringSplit.Length; i < max; i ++ )
		{
			if(stringSplit[i] == null)
			{
				continue;
			}
			value += stringSplit[i] + "_";
		}

		value = value.TrimEnd('_');

		SaveNewHamsterString = value;
	}

	/// <summary>
	/// Reloads newFlagList from the saved string, then shows the new mark on non-baby, unlocked
	/// icons whose token is -1. It sets those entries to 1 in memory only; the saved -1 stays until
	/// SetNewFlag records 0.
	/// </summary>
	private void CheckNewSprite()
	{
		newFlagList.Clear();
		string[] stringSplit = SaveNewHamsterString.Split('_');
		for(int i = 0, max = stringSplit.Length; i < max; i ++ )
		{
			newFlagList.Add(int.Parse(stringSplit[i]));
		}

		int no = 0;
		for(int i = 0, max = catIconList.Count; i < max; i ++ )
		{
			if(catIconList[i] == null)
			{
				continue;
			}
			if(catIconList[i].newSprite != null)
			{
				if(!catIconList[i].babySprite.gameObject.activeSelf) //ベビーでない時
				{
					no = catIconList[i].catManager.catNo - 1;
					if(!catIconList[i].lockSprite.gameObject.activeSelf && no >= 0 && newFlagList.Count > no && newFlagList[no] == -1)
					{
						catIconList[i].newSprite.gameObject.SetActive(true);
						newFlagList[no] = 1;
					}
					else
					{
						catIconList[i].newSprite.gameObject.SetActive(false);
					}
				}
				else
				{
					catIconList[i].newSprite.gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Only entries currently showing the mark (1) change: they become 0 and are saved, so the mark
	/// does not return on the next CheckNewSprite.
	/// </summary>
	public void SetNewFlag(int no)
	{
		if(newFlagList == null || !(no >= 0 && newFlagList.Count > no))
		{
			return;
		}
		if(newFlagList[no] == 1)
		{
			newFlagList[no] = 0;
			SaveNewFlag(no);
		}
	}

	/// <summary>
	/// Static, so other screens can ask whether any new mark is currently showing without a window
	/// instance.
	/// </summary>
	public static bool CheckNewHamster()
	{
		if(newFlagList == null)
		{
			return false;
		}
		for(int i = 0, max = newFlagList.Count; i < max; i ++ )
		{
			if(newFlagList[i] == 1)
			{
				return true;
			}
		}
		return false;
	}
	#endregion
}
