/*
 * Runs the cat cage screen: on the first enable it clones one cat per slot from catBase, using
 * either this cage's saved cats or a visited player's data, then wires furniture drag callbacks
 * and collects every MessageWindow. Cats are placed at random points that extensionManager accepts
 * as floor. The static catNum tracks how many cats are active, and ChangeCatAtlas moves a cat into
 * or out of the cage while keeping that count and the saved use flag in step. Touch, toy and bed
 * handlers run over GetCatManagerList, which adds the optional visitor cat to catList. Update only
 * drives the fading stroke counter.
 */
using UnityEngine;
using Cross;
using System.Collections.Generic;
using Cross.Android.Analytics;

public class CageManager : MonoBehaviour
{
    public const int XMax = 1;
    public const int ScaleX = 4096;   //タッチ移動スケール

    /// <summary>
    /// PlayerPrefs key behind CatTutorialFlag; the flag is stored as the int 1.
    /// </summary>
    private const string CatTutorialFlagKey = "CatTutorialFlagKey";
    /// <summary>
    /// Seconds the stroke counter takes to fade in after PlayStrokeNum.
    /// </summary>
    private const float StrokeNumStartClearlyDispTime = 0.5f;
    /// <summary>
    /// Total seconds the stroke counter stays up, counted down by strokeNumDispTimer.
    /// </summary>
    private const float StrokeNumDispTime = 2.5f;
    /// <summary>
    /// The fade-in runs only while at least this many seconds remain, so it covers the first 0.5 s
    /// of the 2.5 s display.
    /// </summary>
    private const float StrokeNumClearlyDispTime = 2f;

    public List<FurnitureManager> ground = new List<FurnitureManager>();
    public List<FurnitureManager> backGround = new List<FurnitureManager>();
    public List<FurnitureManager> fence = new List<FurnitureManager>();

	public CatManager catBase;
    public CatSelectWindow catSelectWindow;
    public AchieveManager achieveManager;

    public BedManager bed;
    public FurnitureManager pool;
    public FurnitureManager hurdle;
    public FurnitureManager toy;
    public FurnitureManager slide;

    public DecorationManager decorationManager;
	public EmptyCollision emptyCollision;
    public GameObject background;
    /// <summary>
    /// CheckItemCatch scans this list and skips null or inactive entries.
    /// </summary>
    public List<StationaryMove> moveItemList; //移動可能な家具の情報

    /// <summary>
    /// Holds one clone per slot made by CreateCat, including inactive slots with catNo 0.
    /// ChangeCatAtlas reuses the inactive entries rather than creating new ones. The visitor cat is
    /// not stored here.
    /// </summary>
    public List<CatManager> catList = new List<CatManager>();

    public Camera catCamera;

    public VisitManager visitManager;
    public Animator hurdleAnimator;

    public MessageWindow catOverWindow;
    public UnlockManager unlockManager;

    public UIScrollView catDraggablePanel;
    [SerializeField]
    private GameObject achieveButton;

    public MessageWindow menuWindow;
    public UIScrollView shopDraggablePanel;
    public UIScrollView shopTabDraggablePanel;
	public ShopWindow furniturShopWindow;

    public List<GameObject> tutorialFlontObj;
    public GameObject tutorialFillter;

    /// <summary>
    /// Filled once in OnEnable by Resources.FindObjectsOfTypeAll, which also returns inactive
    /// objects. It stays null until then, so CheckWindowOpen reports false before setup.
    /// </summary>
    private MessageWindow[] messageWindowList;
    /// <summary>
    /// GetCageCats matches this against each saved cat's use_flag, and ChangeCatAtlas writes it
    /// back as the use flag when a cat is placed.
    /// </summary>
    private int cageNo;
    /// <summary>
    /// Scratch vector shared by GetRandomPosition and SetCatOverWindow. Since Vector3 is a struct,
    /// callers get a copy, not this field.
    /// </summary>
    private Vector3 pos;

    [SerializeField]
    private CreateFurniture createFurniture;
    [SerializeField]
    private ExtensionManager extensionManager;
    [SerializeField]
    private CityTutorial cityTutorial;

    /// <summary>
    /// Makes OnEnable do its setup only on the first enable; later re-enables return at once.
    /// </summary>
    private bool _initialize;

    /// <summary>
    /// お世話時間停止用
    /// </summary>
    public static int catNum;
	/// <summary>
	/// A single visitor instance, created on first use and then reused. It is kept out of catList,
	/// so catNum never counts it.
	/// </summary>
	private CatManager visitorCat;

    /// <summary>
    /// Starts at -1, the value of FingerIndex.Default.
    /// </summary>
    private int fingerIndex = -1;
    public UISprite finger;

    public GameObject tutorialMessage;
    public UILabel tutorialLabel;

    public GameObject trainingLevelWindow;

    public BoxCollider furnitureShopButtonCollider;

    private bool tutorialFlag;
    private bool trainingTutorialFlag;

    /// <summary>
    /// Reads true only when the stored int is 1. The setter can only set the flag: assigning false
    /// writes nothing, so once set it stays true in PlayerPrefs.
    /// </summary>
    public static bool CatTutorialFlag
    {
        get
        {
            return PlayerPrefs.GetInt(CatTutorialFlagKey, 0) == 1 ? true : false ;
        }
        set
        {
            if (value == true)
            {
                PlayerPrefs.SetInt(CatTutorialFlagKey, 1);
            }
        }
    }

    public HelpManager catHelpManager;
    public CatInfoWindow catStatusWindow;

    public MessageWindow userTiredWindow;
    public MessageWindow userTiredMaxWindow;
    public UILabel buyLifeLabel;

    [SerializeField]
    private UISprite strokeNumSprite;
    [SerializeField]
    private UISprite strokeNumFrame;
    [SerializeField]
    private UILabel strokeNumLabel;
    [SerializeField]
    private GameObject rouletteButton;
    /// <summary>
    /// Fade-in progress in seconds (0 to 0.5). UpdateStrokeNumLabel also sets it equal to the
    /// remaining display time, so a replay resumes from the current alpha.
    /// </summary>
    private float strokeNumStartClearDsipTimer;
    /// <summary>
    /// Remaining display seconds. It is set to 2.5 by PlayStrokeNum, counted down each frame and
    /// clamped at 0.
    /// </summary>
    private float strokeNumDispTimer;

    [SerializeField]
    private BannerAdBalance bannerAdBalance;
    /// <summary>
    /// Keeps InitBannerAdBalance from running twice. Its offsets are added with +=, so a second run
    /// would stack them.
    /// </summary>
    private bool initBannerAdBalance;
    private const float WallYUnderCap = -100f; //カゴ部分

    /// <summary>
    /// Builds a new list on every read, with 11 entries in step with fingerPos, fingerRot and
    /// FingerIndex values 0 to 10. Indices 2 (CloseCatSelect) and 7 (CloseShopWindow) have an empty
    /// message.
    /// </summary>
    private List<string> tutorialMessageList
    {
        get
        {
            List<string> list = new List<string>();
            list.Add(LocalizationCustom.Get("611", LocalizationCustom.LocalizeType.Normal));
            list.Add(LocalizationCustom.Get("612", LocalizationCustom.LocalizeType.Normal));
            list.Add(string.Empty);
            list.Add(LocalizationCustom.Get("613", LocalizationCustom.LocalizeType.Normal));
            list.Add(LocalizationCustom.Get("614", LocalizationCustom.LocalizeType.Normal));
            list.Add(LocalizationCustom.Get("615", LocalizationCustom.LocalizeType.Normal));
            list.Add(LocalizationCustom.Get("616", LocalizationCustom.LocalizeType.Normal));
            list.Add(string.Empty);
            list.Add(LocalizationCustom.Get("617", LocalizationCustom.LocalizeType.Normal));
            list.Add(LocalizationCustom.Get("618", LocalizationCustom.LocalizeType.Normal));
            list.Add(LocalizationCustom.Get("619", LocalizationCustom.LocalizeType.Normal));

            return list;
        }
    }

    /// <summary>
    /// Local finger-sprite positions indexed by FingerIndex; the last three entries are at the
    /// origin.
    /// </summary>
    private List<Vector3> fingerPos = new List<Vector3>()
    {
        new Vector3(61f, 318f, 0f),
        new Vector3(-116f, 46f, 0f),
        new Vector3(201f, 190f, 0f),
        new Vector3(120f, -212f, 0f),
        new Vector3(-40f, -212f, 0f),
        new Vector3(-10f, 100f, 0f),
        new Vector3(73f, -20f, 0f),
        new Vector3(200f, 180f, 0f),
        new Vector3(0f, 0f, 0f),
        new Vector3(0f, 0f, 0f),
        new Vector3(0f, 0f, 0f),
    };

    /// <summary>
    /// Finger rotations indexed by FingerIndex. A z of 180 turns the finger upside down for indices
    /// 3, 4, 8, 9 and 10.
    /// </summary>
    private List<Vector3> fingerRot = new List<Vector3>()
    {
        new Vector3(0f, 0f, 0f),
        new Vector3(0f, 0f, 0f),
        new Vector3(0f, 0f, 0f),
        new Vector3(0f, 0f, 180f),
        new Vector3(0f, 0f, 180f),
        new Vector3(0f, 0f, 0f),
        new Vector3(0f, 0f, 0f),
        new Vector3(0f, 0f, 0f),
        new Vector3(0f, 0f, 180f),
        new Vector3(0f, 0f, 180f),
        new Vector3(0f, 0f, 180f),
    };

    /// <summary>
    /// Lets the tired-max window open once while this static value lives. OpenUserTiredMaxWindow
    /// clears it.
    /// </summary>
    static bool TiredFirst = true;
    
    /// <summary>
    /// Values 0 to 10 index the tutorial lists above; Max is 11, their length.
    /// </summary>
    enum FingerIndex
    {
        Default = -1,           /* Fingerの位置固定 */
        OpenCatSelect = 0,      /* ねこセレクトウィンドウを開く */
        SelectCat = 1,          /* ねこを選択する */
        CloseCatSelect = 2,     /* ねこセレクトウィンドウを閉じる */
        ClickStageButton = 3,   /* ステージボタンを押す */
        OpenShopWindow = 4,     /* ショップゲームモードを開く */
        SelectBowlTab = 5,      /* くさはエサタブを押す */
        ClickUseButton = 6,     /* 使うボタンをクリックする */
        CloseShopWindow = 7,    /* ショップを閉じる */
        ClickBowl = 8,          /* エサお皿をクリックする */
        StrokeCat = 9,      /* ネコを撫でる */
        ClickDust = 10,         /* イスをクリックする */
        Max                     /* 最大値 */
    }
    
    /// <summary>
    /// Order matters here. extensionManager is set up before CreateCat because GetRandomPosition
    /// queries it, and cats exist before InitItem and the window scan.
    /// </summary>
    void OnEnable()
    {
        if (_initialize)
        {
            return;
        }
        _initialize = true;
        AnalyticsManager.SendScreenView("Cage");
        cityTutorial.CreateInstance();
        extensionManager.CreateInstance();
        CreateCat();
        createFurniture.Init();
        InitItem();
        InitAchieve();
        // This includes inactive windows, so windows that open later are also seen by
        // CheckWindowOpen.
        messageWindowList = Resources.FindObjectsOfTypeAll(typeof(MessageWindow)) as MessageWindow[];

        MainManager.instance.OpenInformationDialog((int)InformationType.Cat);
    }

	/// <summary>
	/// Picks one active cat, visitor included, whose CheckDoubleTouchCome is true and sends it
	/// toward touchPos. The integer Random.Range excludes its upper bound, so with 3 candidates it
	/// returns index 0, 1 or 2. Nothing happens if there are no candidates.
	/// </summary>
	public void DoubleTouch(Vector3 touchPos)
	{
		List<CatManager> doubleTouchList = new List<CatManager>();
		List<CatManager> catManagerList = GetCatManagerList();

		for (int i = 0; i < catManagerList.Count; i++)
		{
			if(catManagerList[i].gameObject.activeInHierarchy && catManagerList[i].CheckDoubleTouchCome())
			{
				doubleTouchList.Add(catManagerList[i]);
			}
		}
		if(doubleTouchList.Count > 0)
		{
			doubleTouchList[UnityEngine.Random.Range(0, doubleTouchList.Count)].SetTouchVelocity(touchPos, true);
		}
	}

	void Update()
	{
		UpdateStrokeNumLabel();
	}
	
    private void CreateBackground()
    {
    }
    
    /// <summary>
    /// Builds every cat slot from scratch. For the own cage there is one clone per master cat; for
    /// a friend visit there is one per friend row. Each slot takes the next valid row in order.
    /// </summary>
    public void CreateCat()
    {
        // catNum is rebuilt below from the clones that end up active.
        catNum = 0;
        CatManager tempCatManager = null;
        catList.Clear();

		List<Tbl_User_Item> catTable = new List<Tbl_User_Item>();

		// A friend visit reads the friend's cat rows; otherwise rows come from this cage's
		// use_flag.
		bool isFriendCat = PostManager.VisitMode && PostManager.FriendCityData != null;
		if(isFriendCat)
		{
			catTable = PostManager.FriendCityData.GetUserItemList(ORMAccess.CategoryType.Cat);
		}
		else
		{
			catTable = CageManager.GetCageCats(cageNo);
		}

        int totalCage = !isFriendCat ? SaveData.instance.mst_catList.Count : catTable.Count;
        int catTableNo = 0;

        bool createFlag = false;

        // The template is deactivated first so clones start inactive and can be switched on one by
        // one, while catBase stays a hidden template.
        catBase.gameObject.SetActive(false);
        for (int i = 0; i < totalCage; i++)
        {
            tempCatManager = Object.Instantiate(catBase) as CatManager;

            // In a VisitManager visit, cats come from userOuchiInfo with neutral face, no love and
            // full scale, not from table rows.
            if (VisitManager.VisitMode)
            {
                if(VisitManager.userOuchiInfo != null 
                    && VisitManager.userOuchiInfo.cats != null 
                    && catTableNo < VisitManager.userOuchiInfo.cats.Length 
                    && VisitManager.userOuchiInfo.cats[catTableNo].id > 0
                    && VisitManager.userOuchiInfo.cats[catTableNo].id <= CatManager.CatMax)
                {
                    tempCatManager.catNo = VisitManager.userOuchiInfo.cats[catTableNo].id;
                    tempCatManager.identityNo = (int)ORMAccess.IdentityType.NoIdentity;
					tempCatManager.ChangeInfo((int)ORMAccess.UserFlagCatType.NoFace, (int)ORMAccess.FaceFlagCatType.State_Normal, 0, 0);
                    tempCatManager.SetCityLove(0);
                    tempCatManager.scale = 1;
                    createFlag = true;
                    catTableNo++;
                }
                else
                {
                    tempCatManager.catNo = 0;
                    tempCatManager.identityNo = 0;
                    tempCatManager.scale = 1;
                    createFlag = false;
                }
            }
            else
            {
			    // catTableNo only advances when a row passes these checks. If a row fails, that
			    // slot and every later one get catNo 0.
			    if(catTableNo < catTable.Count
                    && catTable[catTableNo].item_id > 0
                    && catTable[catTableNo].item_id <= CatManager.CatMax
                    )
                {
                    tempCatManager.catNo = catTable[catTableNo].item_id;
                    tempCatManager.identityNo = catTable[catTableNo].state03;

					Mst_Cat mst_Cat = SaveData.instance.SearchCat(catTable[catTableNo].item_id);
					tempCatManager.ChangeInfo(catTable[catTableNo].state01, catTable[catTableNo].state02, mst_Cat.need_stroke, mst_Cat.need_eat);
					tempCatManager.SetCityLove(catTable[catTableNo].state06);
                    // Baby cats are drawn at 0.7 scale, all others at 1.
                    if(catTable[catTableNo].state05 == (int)ORMAccess.SizeType.Baby) {
                        tempCatManager.scale = 0.7f;
                    } else {
                        tempCatManager.scale = 1;
                    }
                    // Only the first StrokeMax friend cats in row order can be stroked.
                    if(isFriendCat && PostManager.StrokeMax > catTableNo)
                    {
                        tempCatManager.SetVisitStroke();
                    }
                    createFlag = true;
                    catTableNo++;
                }
                else
                {
                    tempCatManager.catNo = 0;
                    tempCatManager.identityNo = 0;
                    tempCatManager.scale = 1;
                    createFlag = false;
                }
		    }
			// Empty slots are named "Cat0". Every clone sits beside catBase with its local scale
			// and rotation.
			tempCatManager.transform.name = "Cat" + tempCatManager.catNo;
			tempCatManager.transform.parent = catBase.transform.parent;
			tempCatManager.transform.localScale = catBase.transform.localScale;
			tempCatManager.transform.localEulerAngles = catBase.transform.localEulerAngles;
            tempCatManager.transform.localPosition = GetRandomPosition();

			tempCatManager.visitorFlag = false;
            // Friend cats are activated without the capacity check. Own cats need a row and a slot
            // index under capacity: with 7 caged cats and capacity 5, slots 0 to 4 are shown and
            // rows 5 and 6 stay hidden.
            if(isFriendCat || (createFlag == true && CheckCatCapacity(i)))
            {
                catNum++;
                tempCatManager.gameObject.SetActive(true);
            }
            else
            {
                tempCatManager.gameObject.SetActive(false);
            }
			catList.Add(tempCatManager);
		}
    }

	/// <summary>
	/// Shows a visiting player's cat with no face state, no love and care disabled. It does nothing
	/// during a PostManager visit, and it reuses one instance, so a second call replaces the first
	/// visitor.
	/// </summary>
	public void CreateVisitorCat(int catNo, string userName)
	{
		if (PostManager.VisitMode)
		{
			return;
		}
		if (visitorCat == null)
		{
			visitorCat = Object.Instantiate(catBase) as CatManager;
		}
		visitorCat.catNo = catNo;
		visitorCat.identityNo = (int)ORMAccess.IdentityType.NoIdentity;
		visitorCat.ChangeInfo((int)ORMAccess.UserFlagCatType.NoFace, (int)ORMAccess.FaceFlagCatType.State_Normal, 0, 0);
		visitorCat.SetCityLove(0);
		visitorCat.careFlag = false;
		visitorCat.visitorFlag = true;

		visitorCat.transform.name = "VisitorCat" + visitorCat.catNo;
		visitorCat.transform.parent = catBase.transform.parent;
		visitorCat.transform.localScale = catBase.transform.localScale;
		visitorCat.transform.localEulerAngles = catBase.transform.localEulerAngles;
		visitorCat.transform.localPosition = GetRandomPosition();
		visitorCat.SetVisitorInfo(userName);
		visitorCat.gameObject.SetActive(true);
	}

	/// <summary>
	/// Hides the visitor but keeps its instance for the next CreateVisitorCat.
	/// </summary>
	public void DeleteVisitorCat()
	{
		if (visitorCat != null)
		{
			visitorCat.DeleteVisitor();
			visitorCat.gameObject.SetActive(false);
		}

	}

    /// <summary>
    /// True when slot index num is under capacity; with capacity 5, slots 0 to 4 pass. In a
    /// VisitManager visit with a non-empty cats array, that array's length is the capacity.
    /// </summary>
    private bool CheckCatCapacity(int num)
    {
        if(VisitManager.VisitMode && VisitManager.userOuchiInfo != null && VisitManager.userOuchiInfo.cats != null && VisitManager.userOuchiInfo.cats.Length > 0)
        {
            return VisitManager.userOuchiInfo.cats.Length > num;
        }
        else
        {
            return (SaveData.instance.GetCatCapacity() > num);
        }
    }

    public static List<Tbl_User_Item> GetCageCats(int cageNo)
    {
        // Keeps the save order of tbl_user_catList, which CreateCat relies on when it fills slots
        // in sequence.
        List<Tbl_User_Item> tempTblUserCatList = new List<Tbl_User_Item>(); //カゴのうちに表示するリスト
        
        //仮にDBから読み込んだタイムテーブルを裏に表示するリストとして出してみる
        int countList = SaveData.instance.tbl_user_catList.Count;
        for (int i = 0; i < countList; i++)
        {
            if (SaveData.instance.tbl_user_catList[i].use_flag == cageNo)
            {
                tempTblUserCatList.Add(SaveData.instance.tbl_user_catList[i]);
            }
        }

        return tempTblUserCatList;
    }
    
    //シャッフルして呼ばれたリスト名で返却する
    public static List<Tbl_User_Item> GetCageCatsShuffle(int cageNo)
    {
        // Picks a random remaining row and removes it, once per matching row. For rows A, B and C
        // the first pick is from 3, the next from 2, the last from 1.
        List<Tbl_User_Item> tempTblUserCatList = new List<Tbl_User_Item>(); //カゴのうちに表示するタイムテーブル

        //仮にDBから読み込んだタイムテーブルを裏に表示するリストとして出してみる
        int totalCageNum = 0;
        int tempCount = SaveData.instance.tbl_user_catList.Count;
        for (int i = 0; i < tempCount; i++)
        {
            if (SaveData.instance.tbl_user_catList[i].use_flag == cageNo)
            {
                tempTblUserCatList.Add(SaveData.instance.tbl_user_catList[i]);
                totalCageNum++;
            }
        }

        List<Tbl_User_Item> tempShuffleUserCatList = new List<Tbl_User_Item>();    //カゴのうちに表示するリストのシャッフルした格納

        int tempListNum = 0;
        for (int i = totalCageNum - 1; i >= 0; i--)
        {
            tempListNum = Random.Range(0, tempTblUserCatList.Count);
            if (tempTblUserCatList[tempListNum] == null)
            {
                continue;
            }
            tempShuffleUserCatList.Add(tempTblUserCatList[tempListNum]);
            tempTblUserCatList.RemoveAt(tempListNum);
        }

        return tempShuffleUserCatList;
    }

	/// <summary>
	/// Linear search of catList only, so inactive slots can match and the visitor cat never does.
	/// Returns the first match or null.
	/// </summary>
	public CatManager GetCatManager(int catNo, int identityNo)
	{
		for (int i = 0, count = catList.Count; i < count; i++)
		{
            if(catList[i].catNo == catNo && catList[i].identityNo == identityNo)
			{
				return catList[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Draws points in the rectangle x ±1400, y ±800 until extensionManager accepts one as floor.
	/// There is no attempt limit, so the floor area must overlap this rectangle. z is taken from
	/// catBase.
	/// </summary>
	private Vector3 GetRandomPosition()
    {
        while (true)
        {
            pos.x = Random.Range(-1400f, 1400f);
            pos.y = Random.Range(-800f, 800f);
            pos.z = catBase.transform.localPosition.z;
            if (extensionManager.IsCheckInsideFloor(pos))
            {
                break;
            }
        }
        return pos;
    }
    
    //ガチャボタンを押したとき
    public void OpenCatSelectWindow()
    {
        catSelectWindow.Open();
    }

    /// <summary>
    /// Resets the layout first: the text goes to y 0 and both buttons are hidden. Callers that need
    /// a button show it afterwards.
    /// </summary>
    public void OpenCatOverWindow(string text)
    {
        SetCatOverWindow(false);
        catOverWindow.text = text;
        catOverWindow.Open();
    }

    /// <summary>
    /// Raises the text to y 30 when a button will be shown and puts it at 0 otherwise. It only ever
    /// hides buttons; showing one is left to the caller.
    /// </summary>
    private void SetCatOverWindow(bool buttonActive)
    {
        pos = catOverWindow.textMesh.transform.localPosition;
        pos.y = buttonActive ? 30f : 0f;
        catOverWindow.textMesh.transform.localPosition = pos;

        if(buttonActive == false)
        {
            catSelectWindow.catBuyButtonObject.SetActive(buttonActive);
            catSelectWindow.selectButtonObject.SetActive(buttonActive);
        }
    }

    //MENUボタンを押したとき
    public void OpenMenuWindow()
    {
        menuWindow.Open();
    }

	/// <summary>
	/// windowが開いているか判定する
	/// </summary>
	/// <returns></returns>
	public bool CheckWindowOpen()
	{
		if(messageWindowList != null)
		{
            for (int i = 0, count = messageWindowList.Length; i < count; i++)
            {
                if (messageWindowList[i] == null)
                {
                    continue;
                }
			    if(messageWindowList[i].GetWindowActiveInHierarchy() && messageWindowList[i].enabled)
			    {
				    return true;
			    }
            }
		}
		return false;
	}

	/// <summary>
	/// Reports false when no emptyCollision is assigned.
	/// </summary>
	public bool CheckEmptyCollisionCatch()
	{
		if(emptyCollision == null) {
			return false;
		}
		return emptyCollision.catchFlag;
	}

	/// <summary>
	/// Asks the catBase template, not each clone.
	/// </summary>
	public bool CheckCatsCatch()
	{
		return catBase.CheckCatchAll();
	}

	public bool CheckItemCatch()
	{
        for (int i = 0, count = moveItemList.Count; i < count; i++)
        {
			if(moveItemList[i] != null && moveItemList[i].gameObject.activeInHierarchy && moveItemList[i].catchFlag)
			{
                return true;
			}
		}
		return false;
	}

	public void InitStationaryNotCat()
	{
		if(emptyCollision == null) {
			return;
		}
		emptyCollision.InitStationary();
	}

	/// <summary>
	/// Toggles a cat. If it is already shown it is taken out and the method returns true. If it is
	/// cooking the method returns false and changes nothing. Otherwise it fills the first free slot
	/// when catNum is below capacity: with capacity 5 and catNum 5 it returns false.
	/// </summary>
	public bool ChangeCatAtlas(int catNo, int identityNo, float scale, AnimalSelectButton animalSelectButton = null)
	{
		//現在表示しているのに、再度表示しようとした場合は
		for (int i = 0; i < catList.Count; i++)
		{
			if (catList[i].gameObject.activeInHierarchy || catList[i].cookingFlag) 
			{
				if (catList[i].catNo == catNo && catList[i].identityNo == identityNo)
				{
					//戻らない場合は
					if(catList[i].cookingFlag)
					{
						// A cooking cat can't be removed from the cage.
						return false;
					}

					//非表示にして、そのまま抜ける
					catList[i].gameObject.SetActive(false);
					catList[i].gameObject.transform.localEulerAngles = Vector3.zero;
                    if(animalSelectButton != null)
                    {
					    animalSelectButton.SetFrameSprite(false);
                    }
					// Removing a cat puts its use flag back to Get and records the time it left
					// the cage.
					catNum--;
					SaveData.instance.UpdateItemUseFlag(ORMAccess.CategoryType.Cat, catNo, identityNo, ORMAccess.UseFlagType.Get);
                    SaveData.instance.CageOutFeelingTimeCat(catNo, identityNo);
					return true;
				}
			}
		}

		if (catNum < SaveData.instance.GetCatCapacity())
		{
			for (int i = 0; i < catList.Count; i++)
			{
				if (!catList[i].gameObject.activeInHierarchy && !catList[i].cookingFlag)
				{
					// A slot that already held this same cat keeps its old position; any other cat
					// gets a new random spot.
					if(catList[i].catNo != catNo || catList[i].identityNo != identityNo)
					{
						catList[i].gameObject.transform.localPosition = GetRandomPosition();
					}

					catList[i].catNo = catNo;
					catList[i].identityNo = identityNo;
					catList[i].scale = scale;
					catList[i].ChangeAtlas(catNo, identityNo);
                    catList[i].ChangeMotion(CatManager.MotionType.None);
					// Loads the saved row to restore face state and love, and the master data to
					// supply stroke and food needs.
					Tbl_User_Item userCatTable = SaveData.instance.oRMAccess.GetDataItemOne(ORMAccess.CategoryType.Cat, catNo, identityNo);

					Mst_Cat mst_Cat = SaveData.instance.SearchCat(userCatTable.item_id);
					catList[i].ChangeInfo(userCatTable.state01, userCatTable.state02, mst_Cat.need_stroke, mst_Cat.need_eat);
					catList[i].SetCityLove(userCatTable.state06);
                    if(animalSelectButton != null)
                    {
					    animalSelectButton.SetFrameSprite(true);
                    }
					catNum++;
					// The cat is counted and marked as in this cage before its feeling is
					// recalculated from the cage-in time.
					SaveData.instance.UpdateItemUseFlag(ORMAccess.CategoryType.Cat, catNo, identityNo, (ORMAccess.UseFlagType)cageNo);
                    SaveData.instance.CageInFeelingTimeCat(catNo, identityNo);
                    catList[i].UpdateFeeling();
                    SaveData.instance.CheckAndAddStrokeCoolTimeCat(catNo, identityNo);
					catList[i].gameObject.SetActive(true);
					break;
				}
			}
		}
		else
		{
			return false;
		}
		
		return true;
	}

	private void OpenCatMaxUp()
	{
		OpenCatOverWindow(LocalizationCustom.Get("303", LocalizationCustom.LocalizeType.Normal));
	}

    public void CatOpenCommunication(int catNo, int identityNo, int scale)
    {
    }

    /// <summary>
    /// Opens the shared window with both buttons hidden, then re-lays it out for the buy button
    /// when asked.
    /// </summary>
    public void DispCatOpenDescription(string openDescription, bool catBuyButtonActive = false)
    {
        OpenCatOverWindow(openDescription);
        if(catBuyButtonActive) {
            SetCatOverWindow(true);
            catSelectWindow.catBuyButtonObject.SetActive(true);
        }
    }

    /// <summary>
    /// The select button is only offered when the cat select window is not already showing.
    /// </summary>
    public void BabyCatMaxOpenDescription(string openDescription)
    {
        OpenCatOverWindow(openDescription);
        if (catSelectWindow.catSelectWindow.GetWindowActiveInHierarchy() == false)
        {
            SetCatOverWindow(true);
            catSelectWindow.selectButtonObject.SetActive(true);
			catSelectWindow.selectButtonLabel.text = LocalizationCustom.Get("306", LocalizationCustom.LocalizeType.Button);
        }
    }

    /// <summary>
    /// Hides the achievements button if not logged in at setup; nothing here shows it again later.
    /// </summary>
    private void InitAchieve()
    {
		if(GooglePlayGamesManager.IsLoggedIn == false && achieveButton != null)
		{
			achieveButton.SetActive(false);
		}
    }

    /// <summary>
    /// Call AchievementsUI for Android platform.
    /// </summary>
    public void ShowAchievementsUI()
    {
		GooglePlayGamesManager.ShowAchievementsUI();
    }

    private void DebugCatButton()
    {
    }
	
    private void DebugAchieveButton()
    {
		if (unlockManager != null)
		{
			unlockManager.UnlockAchieve(BuyDiamondWindow.Category.Diamond, 1, 1);
		}
    }

    /// <summary>
    /// Opens status only for a cat whose icon exists and whose lock sprite is inactive. The scale
    /// argument is not used.
    /// </summary>
    public void OpenCatStatusWindow(int catNo, int identityNo, float scale)
    {
        if(catSelectWindow == null) {
            return;
        }
		CatIcon catIcon = catSelectWindow.GetCatIcon(catNo, identityNo);
        if(catIcon == null) {
            return;
        }
        if(catIcon.lockSprite.gameObject.activeSelf == false) {
            catSelectWindow.SetDesLabel();
            catStatusWindow.Open(catNo, identityNo);
        }
    }

    /// <summary>
    /// Dragging the bed moves cats sleeping on it. The toy gets catch, throw and stop handlers.
    /// </summary>
    private void InitItem()
    {
        if(bed != null && bed.stationaryMove != null)
        {
			bed.stationaryMove.catchAction = CatchBed;
        }
        if (toy != null && toy.stationaryMove != null)
        {
            toy.stationaryMove.catchAction = CatchToy;
            toy.stationaryMove.throwAction = ThrowToy;
            toy.stationaryMove.stopAction = StopToy;
        }
    }

    /// <summary>
    /// Every active cat sleeping on the bed follows movePos while the bed is dragged.
    /// </summary>
    private void CatchBed(Vector3 movePos)
    {
        List<CatManager> catManagerList = GetCatManagerList();
		for (int i = 0; i < catManagerList.Count; i++)
		{
			if(catManagerList[i].gameObject.activeInHierarchy && catManagerList[i].bedSleepFlag)
			{
				catManagerList[i].SetItemPos(movePos);
			}
		}
    }

    /// <summary>
    /// Same pattern as CatchBed for cats with wheelFlag set.
    /// </summary>
    private void CatchWheel(Vector3 movePos)
    {
		List<CatManager> catManagerList = GetCatManagerList();
        for (int i = 0; i < catManagerList.Count; i++)
		{
			if (catManagerList[i].gameObject.activeInHierarchy && catManagerList[i].wheelFlag)
			{
				catManagerList[i].SetItemPos(movePos);
			}
		}
    }

    /// <summary>
    /// Same pattern as CatchBed for cats with swingFlag set.
    /// </summary>
    private void CatchSwing(Vector3 movePos)
    {
		List<CatManager> catManagerList = GetCatManagerList();
        for (int i = 0; i < catManagerList.Count; i++)
        {
			if (catManagerList[i].gameObject.activeInHierarchy && catManagerList[i].swingFlag)
			{
				catManagerList[i].SetItemPos(movePos);
			}
        }
    }

    /// <summary>
    /// Prefers the cat catBase reports as already watching the toy. Otherwise it picks the nearest
    /// active cat that can come, measured in x and y only. With cats 300 and 120 away the 120 one
    /// wins; on a tie the earlier cat stays, because the test is strict.
    /// </summary>
    private void CatchToy(Vector3 toyPos)
    {
        CatManager toyCatManager = catBase.CheckSeeToyCat();
        if (toyCatManager == null)
        {
			List<CatManager> catManagerList = GetCatManagerList();
			float minLength = 99999f;
			float tmpLength = 99999f;
            for (int i = 0; i < catManagerList.Count; i++)
            {
			    if (catManagerList[i].gameObject.activeInHierarchy && catManagerList[i].CheckDoubleTouchCome())
				{
					tmpLength = Vector2.Distance(catManagerList[i].gameObject.transform.localPosition, toyPos);
					if (minLength > tmpLength)
					{
                        minLength = tmpLength;
                        toyCatManager = catManagerList[i];
					}
				}
            }
        }
        if (toyCatManager != null)
        {
            toyCatManager.SetToy(toyPos);
        }
    }

    /// <summary>
    /// Every active cat watching the toy is sent toward where it was thrown.
    /// </summary>
    private void ThrowToy(Vector3 toyPos)
    {
		List<CatManager> catManagerList = GetCatManagerList();
		for (int i = 0; i < catManagerList.Count; i++)
        {
			if (catManagerList[i].gameObject.activeInHierarchy && catManagerList[i].toySeeFlag)
			{
				catManagerList[i].SetTouchVelocityToy(toyPos);
			}
        }
    }

    private void StopToy(Vector3 toyPos)
    {
    }

    /// <summary>
    /// With no chance points and the max window not yet used, the max window opens. Otherwise the
    /// normal tired window opens, unless the max window is open. After TiredFirst is cleared, zero
    /// points lead to the normal window.
    /// </summary>
    public void OpenUserTiredWindow()
    {
		if (SaveData.instance.data.chancePoint <= 0 && TiredFirst)
		{
			OpenUserTiredMaxWindow();
		}
		else
		{
			if (userTiredMaxWindow.openFlag == true)
			{
				return;
			}
			userTiredWindow.text = LocalizationCustom.Get("307", LocalizationCustom.LocalizeType.Normal);
			userTiredWindow.openFlag = true;
		}
    }

    /// <summary>
    /// Shown once only. If the normal tired window is open it returns without clearing TiredFirst,
    /// so a later call can still show it.
    /// </summary>
    public void OpenUserTiredMaxWindow()
    {
		if (TiredFirst == false || userTiredWindow.openFlag == true)
        {
			return;
        }
		TiredFirst = false;
		userTiredMaxWindow.text = LocalizationCustom.Get("308", LocalizationCustom.LocalizeType.Normal);
        buyLifeLabel.text = LocalizationCustom.Get("309", LocalizationCustom.LocalizeType.Normal);
        userTiredMaxWindow.openFlag = true;
    }
	
    /// <summary>
    /// Restarts the 2.5 s display. If the counter was fading out with 0.25 s left, the fade-in
    /// resumes at alpha 0.5, not 0.
    /// </summary>
    public void PlayStrokeNum()
    {
        strokeNumDispTimer = StrokeNumDispTime;
    }

    /// <summary>
    /// The alpha ramps from 0 to 1 over the first 0.5 s. After that it is remaining time divided by
    /// 0.5, which stays above 1 until the last 0.5 s: at 0.25 s left it is 0.5. An active roulette
    /// button hides the counter and pauses the countdown.
    /// </summary>
    private void UpdateStrokeNumLabel()
    {
        if(strokeNumLabel == null || strokeNumSprite == null)
        {
            return;
        }

		if(rouletteButton != null && rouletteButton.activeInHierarchy)
        {
            strokeNumSprite.alpha = 0f;
            strokeNumStartClearDsipTimer = 0f;
            return;
        }

        if (strokeNumDispTimer > 0f)
        {
            strokeNumDispTimer -= Time.deltaTime;
            if(strokeNumDispTimer <= 0f)
            {
                strokeNumDispTimer = 0f;
            }

            float thresholdClear = StrokeNumClearlyDispTime;   //透明にする開始時間
            float thresholdClearDisp = StrokeNumStartClearlyDispTime;   //不透明にする継続時間

            float par = 0f;
            if (strokeNumStartClearDsipTimer < thresholdClearDisp && strokeNumDispTimer >= thresholdClear)
            {
                strokeNumStartClearDsipTimer += Time.deltaTime;
                par = strokeNumStartClearDsipTimer / thresholdClearDisp;
            }
            else
            {
                float now = thresholdClearDisp;
                // Guards the division if StrokeNumStartClearlyDispTime is set to zero or less.
                if(now <= 0f)
                {
                    now = 0.001f;
                }
                par = strokeNumDispTimer / now;
                strokeNumStartClearDsipTimer = par * thresholdClearDisp;
            }
            strokeNumSprite.alpha = par;
            strokeNumLabel.text = CatManager.StrokeNum + string.Empty;
        }
        else
        {
            strokeNumSprite.alpha = 0f;
            strokeNumStartClearDsipTimer = 0f;
        }
    }

    /// <summary>
    /// True if any active cat, visitor included, is sleeping on the bed; null entries are skipped.
    /// </summary>
    public bool CheckBedSleepCat()
    {
		List<CatManager> catManagerList = GetCatManagerList();
        for (int i = 0, count = catManagerList.Count; i < count; i++)
        {
            if(catManagerList[i] == null)
            {
                continue;
            }
			if(catManagerList[i].gameObject.activeInHierarchy && catManagerList[i].bedSleepFlag)
			{
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True if any active cat, visitor included, is on the hurdle.
    /// </summary>
    public bool CheckHurdleCat()
    {
		List<CatManager> catManagerList = GetCatManagerList();
        for (int i = 0, count = catManagerList.Count; i < count; i++)
        {
            if (catManagerList[i] == null)
            {
                continue;
            }
			if (catManagerList[i].gameObject.activeInHierarchy && catManagerList[i].hurdleFlag)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True if any active cat, visitor included, is on the swing.
    /// </summary>
    public bool CheckSwingCat()
    {
		List<CatManager> catManagerList = GetCatManagerList();
        for (int i = 0, count = catManagerList.Count; i < count; i++)
        {
            if (catManagerList[i] == null)
            {
                continue;
            }
			if (catManagerList[i].gameObject.activeInHierarchy && catManagerList[i].swingFlag)
            {
                return true;
            }
        }
        return false;
    }

	/// <summary>
	/// Returns a new list on each call, so changing it leaves catList untouched. The visitor
	/// instance, once created, is last, even while inactive.
	/// </summary>
	public List<CatManager> GetCatManagerList()
	{
		var result = new List<CatManager>();
		if(catList != null)
		{
			result.AddRange(catList);
		}
		if(visitorCat != null)
		{
			result.Add(visitorCat);
		}
		return result;
	}

    #region バナー広告フルスクリーン化対応
    /// <summary>
    /// Runs only after bannerAdBalance succeeds, and only once. If DiamondShop.BannerDisp is set it
    /// marks itself done without changing any walls. Otherwise it lowers the walls of the five
    /// fixed furniture items, each decoration and each catList cat; the visitor cat is not
    /// included.
    /// </summary>
    private void InitBannerAdBalance()
    {
        if(bannerAdBalance == null || !bannerAdBalance.success || initBannerAdBalance)
        {
            return;
        }
        initBannerAdBalance = true;

        if(DiamondShop.BannerDisp)
        {
            return;
        }

        InitFurnitureBannerAdBalance(bed);
        InitFurnitureBannerAdBalance(pool);
        InitFurnitureBannerAdBalance(hurdle);
        InitFurnitureBannerAdBalance(toy);
        InitFurnitureBannerAdBalance(slide);
        for (int i = 0, count = decorationManager.decorationList.Count; i < count; i++)
        {
            if (decorationManager.decorationList[i] == null)
            {
                continue;
            }
            InitFurnitureBannerAdBalance(decorationManager.decorationList[i]);
        }
        for (int i = 0, count = catList.Count; i < count; i++)
        {
            if (catList[i] == null)
            {
                continue;
            }
            InitCatBannerAdBalance(catList[i]);
        }
    }

    private void InitFurnitureBannerAdBalance(FurnitureManager furnitureManager)
    {
        if(furnitureManager == null || furnitureManager.stationaryMove == null)
        {
            return;
        }
        // Adds -100 to the wall gap and then resets the wall, so a gap of 0 becomes -100.
        furnitureManager.stationaryMove.WallYUnderGap += WallYUnderCap;
        furnitureManager.stationaryMove.InitWallReset();
    }

    private void InitCatBannerAdBalance(CatManager catManager)
    {
        if(catManager == null)
        {
            return;
        }
        catManager.InitWall();
    }
    #endregion
}
