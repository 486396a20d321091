/*
 * Handles visits to another user's cage and the friendship meter shown during a visit.
 * OpenVisitWindow requests the visit list. On success, LoadVisitListSuccess clones a template
 * button into a two-column grid, one button per user. SetVisitCage then requests that user's cage
 * data; on success it stores the data in static fields, sets VisitMode, logs the action and loads
 * the Cage scene. These static fields keep their values across the scene load. During a visit,
 * AddFriendStrokeValue raises a static meter value. UpdateFriendHeart turns that value into a fill
 * each frame and pays one reward per visit, stopping once save data counts three rewards.
 */
using UnityEngine;
using System.Collections.Generic;
using ObveZa.MonoBehaviour.WWW.Json;

public class VisitManager : MonoBehaviour {

    //1ページ表示の場合2になる
    private const int Row = 2;
    //訪問先ボタンの大きさ
    private const float Scale = 1.0f;

    /// <summary>
    /// Horizontal and vertical spacing between grid cells in local units, used in
    /// LoadVisitListSuccess.
    /// </summary>
    private const float DistanceX = 210.0f;
    private const float DistanceY = 180.0f;

	/// <summary>
	/// Stroke value that fills the meter; UpdateFriendHeart divides by it.
	/// </summary>
	private const float FriendStrokeValueMax = 1000.0f;
    
    public MessageWindow visitWindow;
    public MessageWindow visitErrorWindow;
    public MessageWindow visitDesWindow;
    
    [SerializeField] private UILabel visitWindowTitleLabel;
    [SerializeField] private UILabel visitWindowNotesLabel;
    [SerializeField] private UILabel visitDesWindowTitleLabel;

    //プレハブに使う
    //一番最初に表示されてるユーザーボタンにアタッチする
    [SerializeField] private VisitUserButton visitUserButton;
    /// <summary>
    /// Buttons built for the current list; they are destroyed and rebuilt on each successful list
    /// load.
    /// </summary>
    [SerializeField] private List<VisitUserButton> visitUserButtonList = new List<VisitUserButton>();

    [SerializeField] private UISprite levelLockSprite;

    /// <summary>
    /// visitUserLoad blocks a second list request while one is pending, and visitLoad does the same
    /// for cage requests; each is cleared in its success and failure callbacks.
    /// </summary>
    private bool visitUserLoad = false;
    private bool visitLoad = false;
    private string VisitFirstFlagKey = "VisitFirstFlagKey";

    [SerializeField] private GameObject finger = null;

    public static bool VisitMode = false;
    private Vector3 pos;
    private VisitUser visitUser;
    public static UserOuchiInfo userOuchiInfo;
    /// <summary>
    /// Id of the last requested user, -1 until a request is made; both action logs send it.
    /// </summary>
    private static int UserId = -1;

    public static string FriendName = string.Empty;
    [SerializeField] private GameObject friendHeader;
    [SerializeField] private UILabel friendName;

    [SerializeField] private GameObject fliendMeterAndHeartObject;
    [SerializeField] private GameObject friendHeartMeterObject;
    [SerializeField] private UISprite friendStrokeMeterSprite;
    [SerializeField] private UISprite friendHeartSprite;
    [SerializeField] private GameObject friendHeartParticle;
    [SerializeField] private GameObject friendHeartScale;
    [SerializeField] private UISprite getItemSprite;
    [SerializeField] private UILabel getItemName;
    [SerializeField] private MessageWindow getItemWindow;
    public static float FriendStrokeValue = 0;
    /// <summary>
    /// Set once this visit's reward is paid; only a successful cage load resets it.
    /// </summary>
    private static bool FriendHeartGet = false;

	void Start () 
    {
        // A null name becomes an empty string so the ToString call below cannot fail on null.
        if(string.IsNullOrEmpty(FriendName))
        {
            FriendName = string.Empty;
        }
        friendName.text = FriendName.ToString();

        friendHeader.SetActive(VisitMode);
        // The meter and heart are shown only while fewer than 3 rewards have been taken.
        fliendMeterAndHeartObject.SetActive((SaveData.instance.data.friendStrokeGetNum < 3));

        levelLockSprite.gameObject.SetActive((SaveData.instance.data.newUser == 1 && SaveData.instance.data.level < 13));

        // The description window opens on the first visit only, before any reward; the stored flag
        // keeps it from opening again.
        if (VisitFirstFlag==false && VisitMode && SaveData.instance.data.friendStrokeGetNum<=0)
        {
            VisitFirstFlag = true;
            visitDesWindowTitleLabel.text = LocalizationCustom.Get("346");
            this.visitDesWindow.openFlag = true;
        }

        if (this.finger != null)
        {
            // The hint finger is shown only outside visit mode and while its FingerPrefs entry is
            // set; OpenVisitWindow clears that entry.
            this.finger.SetActive(VisitMode == false && FingerPrefs.GetFingerPrefsKey(FingerPrefs.FingerType.Visit));
        }
	}

    void Update()
    {
        UpdateFriendHeart();
    }

    /// <summary>
    /// ページを見たか保存するやつ
    /// </summary>
    bool VisitFirstFlag
    {
        get
        {
            // A missing key reads as 0, meaning not yet seen.
            return (PlayerPrefs.GetInt(VisitFirstFlagKey, 0) == 1) ? true : false;
        }
        set
        {
            // Only true is stored; assigning false leaves the saved value unchanged.
            if (value)
            {
                PlayerPrefs.SetInt(VisitFirstFlagKey, 1);
            }
        }
    }
    //--------------------------------------------------
    #region 訪問ウィンドウ用
    //--------------------------------------------------

    public void OpenVisitWindow()
    {
        // Ignored while the window is showing or a list request is still pending.
        if (this.visitWindow.window.gameObject.activeSelf == true || this.visitUserLoad)
        {
            return;
        }

        LoadVisitList();

        FingerPrefs.ClearAt(FingerPrefs.FingerType.Visit);
    }

    #endregion
    //--------------------------------------------------
    #region 訪問リスト取得
    //--------------------------------------------------

    private void LoadVisitList()
    {
        this.visitUserLoad = true;

        // Request parameters are alternating key and value strings.
        List<string> paramList = new List<string>();
        paramList.Add("device_id");
        paramList.Add(Global.deviceId);

        JsonOperation jo = JsonManager.Create(URL.LoadOuchiUserList, this.LoadVisitListSuccess, this.LoadVisitListFailure, null, paramList.ToArray());
        jo.Start();
    }

    private void LoadVisitListSuccess(JsonOperation jo)
    {
        this.visitUser = jo.GetJson<VisitUser>();
        
        // A null response, a null list and an empty list all take the failure path, which shows
        // the error window.
        if(this.visitUser==null || this.visitUser.userList==null || this.visitUser.userList.Count<=0)
        {
            LoadVisitListFailure(jo);
            return;
        }

        // Buttons from an earlier load are destroyed first; null entries are skipped.
        for (int i = 0, im = this.visitUserButtonList.Count; i < im; i++)
        {
            if (this.visitUserButtonList[i] == null)
            {
                continue;
            }
            Destroy(this.visitUserButtonList[i].gameObject);
        }
        visitWindowTitleLabel.text = LocalizationCustom.Get("347");
        visitWindowNotesLabel.text = LocalizationCustom.Get("348");
        visitWindow.text = LocalizationCustom.Get("349");
        this.visitWindow.openFlag = true;
        this.visitUserLoad = false;
        // The template is switched on while it is cloned so the copies start active, and switched
        // off after the loop.
        this.visitUserButton.gameObject.SetActive(true);
        this.visitUserButtonList.Clear();

        VisitUserButton visitUserButton = null;
        float startPosX = -105;
        // Grid origin: column 0 sits at x = -105 and row 0 at the template's y.
        float startPosY = this.visitUserButton.transform.localPosition.y;
        for (int i = 0, im = this.visitUser.userList.Count; i < im; i++)
        {
            if (this.visitUser.userList[i] == null)
            {
                continue;
            }

            visitUserButton = Instantiate(this.visitUserButton);

            visitUserButton.transform.name = "VisitUserButton " + i;
            visitUserButton.transform.parent = this.visitUserButton.transform.parent;
            visitUserButton.transform.localScale = this.visitUserButton.transform.localScale * Scale;
            visitUserButton.transform.localEulerAngles = this.visitUserButton.transform.localEulerAngles;
            
            this.pos = this.visitUserButton.transform.localPosition;
		    // Index i picks column i % 2 and row i / 2. For i = 3: x = -105 + 210 = 105 and y =
		    // startPosY - 180. A skipped null entry still uses up its index, so its cell stays
		    // empty.
		    this.pos.x = startPosX + DistanceX * (i % Row);
            this.pos.y = startPosY - DistanceY * (i / Row);
		    visitUserButton.transform.localPosition = this.pos;

            visitUserButton.userName.text = this.visitUser.userList[i].userName;
            visitUserButton.userId = this.visitUser.userList[i].userId;
            // A cat id outside 1..CatManager.CatMax or a bed id outside 1..22 is not assigned, so
            // the clone keeps the value it already has.
            if (this.visitUser.userList[i].catId > 0 && this.visitUser.userList[i].catId <= CatManager.CatMax)
            {
                visitUserButton.catId = this.visitUser.userList[i].catId;
            }
            if (this.visitUser.userList[i].bedId > 0 && this.visitUser.userList[i].bedId <= 22)
            {
                visitUserButton.bedId = this.visitUser.userList[i].bedId;
            }

            this.visitUserButtonList.Add(visitUserButton);
        }

        this.visitUserButton.gameObject.SetActive(false);

        Debug.Log("訪問List取得成功");
    }

    private void LoadVisitListFailure(JsonOperation jo)
    {
        this.visitUserLoad = false;
        visitErrorWindow.text = LocalizationCustom.Get("350");
        this.visitErrorWindow.openFlag = true;

        Debug.Log("訪問List取得失敗");
    }

    //--------------------------------------------------
    #endregion
    //--------------------------------------------------
    #region 訪問ボタン用
    //--------------------------------------------------

    public void SetVisitCage(int userId)
    {
        if (this.visitLoad == true)
        {
            return;
        }
        // Set before the request and cleared in either callback, so repeated taps send only one
        // request.
        this.visitLoad = true;

        LoadUserOuchiInfo(userId);
    }
    public void SetVisitReturnCage()
    {
        VisitMode = false;
        SceneManager2.instance.Load("Cage");
    }

    //----------
    
    public void LoadUserOuchiInfo(int userId)
    {
        List<string> paramList = new List<string>();

        // Kept in a static field so action logs sent after the scene load can still name the
        // visited user.
        UserId = userId;

        paramList.Add("device_id");
        paramList.Add(Global.deviceId);
        paramList.Add("ouchi_user_id");
        paramList.Add(userId.ToString());

        JsonOperation jo = JsonManager.Create(URL.LoadUserOuchiInfo, this.LoadUserOuchiInfoSuccess, this.LoadUserOuchiInfoFailure, null, paramList.ToArray());
        jo.Start();
    }

    public void LoadUserOuchiInfoSuccess(JsonOperation jo)
    {
        // Cleared before the null check so a bad response still allows a new attempt.
        this.visitLoad = false;
		
        userOuchiInfo = jo.GetJson<UserOuchiInfo>();
		
        if(userOuchiInfo==null)
        {
            LoadUserOuchiInfoFailure(jo);
            return;
        }

        // Each successful load starts a new visit: the meter value and the reward flag are reset.
        VisitMode = true;
        FriendStrokeValue = 0;
        FriendHeartGet = false;

        // Logs the visit as action category 103, with the visited user id, current chance points
        // and reward count. The scene load does not wait for this request.
        JsonOperation j = JsonManager.Create(URL.InsertUserAction,
            "device_id", Global.deviceId,
            "action_state01", UserId.ToString(),
            "action_state02", SaveData.instance.data.chancePoint.ToString(),
            "action_state03" , SaveData.instance.data.friendStrokeGetNum.ToString(),
            "action_category", "103",
            "app_ver", "3");
        j.Start();

        SceneManager2.instance.Load("Cage");
        
        Debug.Log("訪問Load成功");
    }

    public void LoadUserOuchiInfoFailure(JsonOperation jo)
    {
        this.visitLoad = false;
		
        // The cached cage data is dropped so nothing from an earlier visit remains after a
        // failure.
        userOuchiInfo = null;
        visitErrorWindow.text = LocalizationCustom.Get("350");
        this.visitErrorWindow.openFlag = true;
        Debug.Log("訪問Load失敗");
    }
    //--------------------------------------------------
    #endregion
    //--------------------------------------------------
    #region データ取得
    //--------------------------------------------------
    
    //訪問状況アイテム情報取得
    public static Item GetItemInfo(ORMAccess.CategoryType category)
    {
        if (userOuchiInfo == null)
        {
            return null;
        }

        return null;
    }

    #endregion
    //--------------------------------------------------
    #region CacheObject
    //--------------------------------------------------

    public class UserOuchiInfo
    {
        /// <summary>
        /// Filled from the cage response in LoadUserOuchiInfoSuccess and kept in the static
        /// userOuchiInfo.
        /// </summary>
        public Cats[] cats;
        public Item bowl;
        public Item curtain;
        public Item dangle;
        public Item floor;
        public Item food;
        public Item house;
        public Item mat;
        public Item toy;
        public Item trimmer;
        public Item wall;
        public Item window;
        public Item[] decoration;
        public Item wheel;
        public Item slider;
        public Item swing;
    }

    //猫
    public class Cats
    {
        public int id;
        public int s;
    }

    //アイテム
    public class Item
    {
        public int id;
        public int x;
        public int y;
    }

    public class VisitUser
    {
        /// <summary>
        /// A null or empty list makes LoadVisitListSuccess take the failure path.
        /// </summary>
        public List<UserInfo> userList;

        public class UserInfo
        {
            public int userId;
            public string userName;
            public int catId;
            public int bedId;
        }
    }
    #endregion

	public enum StrokeType
	{
		Stroke,
		Eat,
	}
	
	//	好感度ゲージは1000まで
	//	なでる：100
	//	あげる：200
	public static void AddFriendStrokeValue(StrokeType strokeType)
	{
		// No value is added once 3 rewards have been taken in total, or once this visit's reward
		// is paid.
		if(SaveData.instance.data.friendStrokeGetNum >= 3)
		{
			return;
		}
		if(FriendHeartGet)
		{
			return;
		}
		
		switch(strokeType)
		{
		case StrokeType.Stroke :
		{
			// With a maximum of 1000, ten strokes or five feeds fill the meter; three feeds and
			// four strokes also give 600 + 400 = 1000.
			FriendStrokeValue += 100;
		}
		break;
		
		case StrokeType.Eat :
		{
			FriendStrokeValue += 200;
		}
		break;
		}
	}
	
	
    void UpdateFriendHeart()
    {
		// Once the third reward is taken, the meter is no longer touched at all.
		if(SaveData.instance.data.friendStrokeGetNum >= 3)
		{
			return;
		}
		
        if(FriendHeartGet == false)
        {
            // The fill is value / 1000, so 600 shows as 0.6. After the reward this line no longer
            // runs, so the fill stays where it reached.
            friendStrokeMeterSprite.fillAmount = (FriendStrokeValue / FriendStrokeValueMax);
        }

        // Fires once per visit when the fill reaches 1.0; FriendHeartGet keeps it from firing
        // again on later frames.
        if (friendStrokeMeterSprite.fillAmount >= 1.0f && FriendHeartGet == false)
        {
            FriendHeartGet = true;
            
            // The reward is counted and saved before the log request is built, so the log carries
            // the new totals.
            SaveData.instance.data.chancePoint++;
			SaveData.instance.data.friendStrokeGetNum++;
            SaveData.instance.Save();

            FriendStrokeValue = 0;

            JsonOperation j = JsonManager.Create(URL.InsertUserAction,
            "device_id",	Global.deviceId,
            "action_state01",	UserId.ToString(),
            "action_state02",	SaveData.instance.data.chancePoint.ToString(),
            "action_state03",	SaveData.instance.data.friendStrokeGetNum.ToString(),
            "action_category",	"104",
            "app_ver", "3");
            j.Start();

            getItemSprite.gameObject.SetActive(false);
            friendHeartParticle.SetActive(true);

            // Ratio of the two sprite widths, so the heart ends at the icon's size; a 100-wide
            // icon and a 200-wide heart give 0.5.
            float scale = ((float)getItemSprite.width / (float)friendHeartSprite.width);
            // Both tweens last 1.25 seconds. Only the move calls back, and it reaches TweenEnd on
            // this object by that method name.
            iTween.MoveTo(friendHeartSprite.gameObject, iTween.Hash(
                "x", getItemSprite.gameObject.transform.position.x,
                "y", getItemSprite.gameObject.transform.position.y,
                "time", 1.25f,
                "oncomplete", "TweenEnd",
                "oncompletetarget", this.gameObject,
                "easetype", iTween.EaseType.easeInOutCubic));
            iTween.ScaleTo(friendHeartScale.gameObject, iTween.Hash(
                "x", scale,
                "y", scale,
                "z", scale,
                "time", 1.25f,
                "easetype", iTween.EaseType.easeInOutCubic));
        }
    }

    void TweenEnd()
    {
        getItemWindow.openFlag = true;
        getItemName.text = LocalizationCustom.Get("301");
    }
    void OpenFinish()
    {
        // Shows the icon again, moves the particle under it and hides the flying heart. The meter
        // then shrinks to zero, waiting and running for the window's auto-close time each.
        getItemSprite.gameObject.SetActive(true);
        friendHeartParticle.transform.parent = getItemSprite.gameObject.transform;

        friendHeartSprite.gameObject.SetActive(false);

        iTween.ScaleTo(friendHeartMeterObject, iTween.Hash(
            "x", 0f,
            "y", 0f,
            "z", 0f,
            "delay", getItemWindow.autoCloseTime,
            "time", getItemWindow.autoCloseTime,
            "easetype", iTween.EaseType.easeInBack));
    }
	
    public void PlaySpecialAd(string indexString)
    {
        // int.Parse throws if the text is null or is not a whole number.
        int index = int.Parse(indexString);
    }
}
