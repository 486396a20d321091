/*
 * Runs the friend feature's screens and its server calls. Each public entry point sends a request
 * keyed by the device ID through Cross.JsonManager. The matching success callback parses the
 * reply, rebuilds a list of rows cloned from a hidden template, and opens that list's window. A
 * busy flag is set before each request and cleared in both the success and failure callbacks, so a
 * second request of the same kind is ignored while one is pending; openWindow is one flag shared
 * by several kinds of request. Rows call back into this component to add, delete, buy or reply,
 * and windowType and friendIdWork record which list and which friend the next result applies to.
 * Static members keep visit state: Start reads PostManager.VisitMode, and VisitFriend and
 * StrokeAnimal report visits and strokes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// フレンドシステムに関する処理を管理するクラス
/// </summary>
public class FriendManager : MonoBehaviour
{
    // POST項目を宣言
    private const string PostDeviceId = "deviceId";							// デバイス識別ID
    private const string PostFriendId = "friendId";							// フレンドID
    private const string PostFriendName = "friendName";						// フレンド名
    private const string PostAddFlag = "addFlag";							// フレンド登録フラグ
    private const string PostMstShopId = "mstShopId";						// フレンドショップID
	private const string PostStrokeCount = "strokeCount";					// なでた回数
    private const string PostGetStamp = "getStamp";							// スタンプ取得

    /// <summary>
    /// Compared with &gt;=, so a player at exactly this level already qualifies. UpdateFlagObject
    /// also uses it every frame through CheckFriendLevel to show or hide the bus icon.
    /// </summary>
    public const int NeedLevel = 3;											// フレンド機能を使用するために必要なレベル
    /// <summary>
    /// OpenFriendWindow and StartCheck both return silently while the saved tutorial step is below
    /// this value. They send nothing and open nothing.
    /// </summary>
    private const int FriendOpenTutorial = 21;								// フレンド機能が開放されるチュートリアル段階

    /// <summary>
    /// List rows are stacked downward from their template. Row n sits n times this spacing below
    /// the template, so row 2 is 220 units lower.
    /// </summary>
    private const float MyListDiffPosY = 110f;								// MyList用ContentsのY空き
    private const float RecommendDiffPosY = 110f;							// Recommend用ContentsのY空き
    private const float SearchDiffPosY = 110f;								// Search用ContentsのY空き
    /// <summary>
    /// The shop grid moves right by this step for each column and down by the Y step for each row
    /// of three.
    /// </summary>
    private const float FriendShopDiffPosX = 140f;							// フレンドショップ用ContentsのX空き
    private const float FriendShopDiffPosY = 140f;							// フレンドショップ用ContentsのY空き
    /// <summary>
    /// OpenFriendWindowSuccess shows the new-item badge while the stored
    /// "FriendManager.NewItemVersion" is below this value. OpenFriendShopSuccess writes this value
    /// back, so raising it brings the badge back until the shop is next opened.
    /// </summary>
    private const int newItemVersion = 3;									// 新アイテムフラグのバージョン
    /// <summary>
    /// Used up by Start: it is reset to false before the window opens, so it triggers one automatic
    /// open. It is left untouched in visit mode.
    /// </summary>
    public static bool AutoOpen = false;									// 自動オープンフラグ

    [SerializeField]
    private List<UILabel> friendPointNumList = new List<UILabel>();         // フレンドポイントラベルリスト

    [SerializeField]
    private MessageWindow notEnoughLevelWindow;								// レベルが足りないウィンドウ

    /// <summary>
    /// Copied from PostManager.VisitMode in Start. The static StrokeAnimal sends nothing unless it
    /// is true.
    /// </summary>
    private static bool visitMode = false;

    [SerializeField]
    private MessageWindow friendWindow;										// Friendウィンドウ
    [SerializeField]
    private MessageWindow stampRewardWindow;								// 報酬ウィンドウ
    [SerializeField]
    private UILabel stampRewardLabel;										// 報酬数表示ラベル
    [SerializeField]
    private GameObject visitedObject;										// 訪問してきたフラグ
    private bool openFriendWindow = false;									// Friendウィンドウ開いているかフラグ

    [SerializeField]
    private MessageWindow myListWindow;										// MyListウィンドウ
    [SerializeField]
    private UILabel myListNum;												// MyListウィンドウ数ラベル
    [SerializeField]
    private MyListItem myListItemBase;										// MyListベース
    private List<MyListItem> myListItemList = new List<MyListItem>();		// MyListのリスト
    /// <summary>
    /// One busy guard shared by the my-list, recommend, search, history, popularity,
    /// popularity-reset and stamp-list requests. While any one of them is pending, the others are
    /// ignored too.
    /// </summary>
    private bool openWindow = false;										// そのた用ウィンドウが開いているかフラグ
	/// <summary>
	/// Display limit taken from int1 of the my-list reply. It is kept so DeleteFriendSuccess can
	/// redraw the "count/max" label after a removal.
	/// </summary>
	private int maxNum;

    [SerializeField]
    private MessageWindow cancelMyListWindow;								// MyList項目削除用ウィンドウ
    /// <summary>
    /// Set by OpenCancleMyList before the confirmation window opens. DeleteFriend does nothing
    /// while it is null, and DeleteFriendSuccess clears it after removing the row.
    /// </summary>
    private FriendInfoDto currentDeleteFriend;								// 現在選択中の削除データ
    private bool deleteFriend = false;										// 削除中フラグ

    [SerializeField]
    private MessageWindow recommendWindow;									// おすすめウィンドウ
    [SerializeField]
    private MyListItem recommendItemBase;									// おすすめベース
    private List<MyListItem> recommendItemList = new List<MyListItem>();	// おすすめリスト
    private bool addFriend = false;											// フレンド登録中フラグ
    /// <summary>
    /// Friend ID of the latest add or reply call. AddFriendSuccess, AddStampFriendSuccess and
    /// FinishSendReply match rows against it, so a newer call replaces the ID that a result still
    /// pending will use.
    /// </summary>
    private int friendIdWork = 0;											// フレンドID一時保存
    private FriendInfoDto currentAddFriend;									// 現在選択中のフレンドデータ
    [SerializeField]
    private MessageWindow overFriendWindow;									// フレンド登録超過ウィンドウ

    /// <summary>
    /// Set by the recommend, search, history and letter success handlers and read by GetList. An
    /// add result therefore updates whichever of those lists was built most recently; the my list
    /// never sets it.
    /// </summary>
    private WindowType windowType;											// 現在開いているウィンドウタイプ

    [SerializeField]
    private MessageWindow searchWindow;										// 検索ウィンドウ
    [SerializeField]
    private MyListItem searchItemBase;										// 検索ベース
    private List<MyListItem> searchItemList = new List<MyListItem>();		// 検索リスト
    [SerializeField]
    private UIInput input;													// 検索欄入力

    [SerializeField]
    private MessageWindow friendShopWindow;									// フレンドショップウィンドウ
    [SerializeField]
    private FriendShopItem friendShopItemBase;								// フレンドショップベース
    private List<FriendShopItem> friendShopItemList = new List<FriendShopItem>();   // フレンドショップリスト
    [SerializeField]
    private GameObject newItemFlag;											// 新アイテムフラグ

    private bool openFriendShop = false;									// フレンドショップ開いているかフラグ

    [SerializeField]
    private MessageWindow confirmationWindow;								// フレンドショップ購入確認ウィンドウ
    [SerializeField]
    private UISprite itemIcon;												// フレンドショップ購入確認アイテムアイコン
    [SerializeField]
    private UILabel itemName;												// フレンドショップ購入確認アイテム名
    [SerializeField]
    private UILabel itemNumText;											// フレンドショップ購入確認アイテム数
    [SerializeField]
    private MessageWindow buyFailureWindow;									// フレンドショップ購入失敗ウィンドウ
    [SerializeField]
    private UILabel buyFailureText;											// フレンドショップ購入失敗テキスト

    [SerializeField]
    private BuyDiamondButton buyDiamondButtonDummy;							// 建物作成に合わせてボタンを作るダミー

    private FriendShopItem currentFriendShopItem;							// 現在選択中のフレンドショップデータ
    [SerializeField]
    private GameObject buildingObject;										// フレンドショップ購入時に出す建物のペーパー

    private bool buyConnect = false;										// 購入中のフラグ

    [SerializeField]
    private MessageWindow letterWindow;										// 二つのレター表示
    [SerializeField]
    private UILabel addFriendPointLabel;									// 加算ポイント表示ラベル
    [SerializeField]
    private UIPanel letterPanel;											// 二つのレター表示リストPanel
    [SerializeField]
    private UIScrollView letterScrollView;									// 二つのレター表示リストScrollView
    [SerializeField]
    private MyListItem letterItemBase;										// 二つのレター表示リストベース
    private List<MyListItem> letterItemList = new List<MyListItem>();		// 二つのレター表示リスト
    private bool letterConnect = false;										// 二つのレター表示リストデータ取得中フラグ
    [SerializeField]
    private GameObject flagObject;											// バスのどちらも未訪問フラグ
    [SerializeField]
    private GameObject busObject;											// バスアイコン

    /// <summary>
    /// Reset by VisitFriend, then sent and reset by StrokeAnimal. StrokeAnimal sends nothing while
    /// it is zero or below.
    /// </summary>
    public static int StrokeCount = 0;										// なでた回数

    private const float LetterItemDiffPosY = 90f;							// 二つのレター表示リストの空き

    [SerializeField]
    private MessageWindow historyWindow;									// 取得履歴ウィンドウ
    [SerializeField]
    private MyListItem historyItemBase;										// 取得履歴ベース
    private const float HistoryDiffPosY = 110f;								// 取得履歴の空き
    private List<MyListItem> historyItemList = new List<MyListItem>();		// 取得履歴リスト

    [SerializeField]
    private GameObject popularityFlag;										// 人気投票フラグ
    private const string firstPopularityKey = "FriendManager.FirstPopularity";	// 人気投票フラグ
    /// <summary>
    /// Stored inverted: a saved 0 means the badge is active and 1 means it was dismissed. The read
    /// defaults to 0, so a fresh install reports true until OpenPopularitySuccess sets it to false.
    /// </summary>
    private bool activePopularityFlag
    {
        set
        {
            PlayerPrefs.SetInt(firstPopularityKey, (value == true) ? 0 : 1);
            PlayerPrefs.Save();
        }
        get
        {
            return PlayerPrefs.GetInt(firstPopularityKey, 0) == 0;
        }
    }

    [SerializeField]
    private MessageWindow popularityWindow;									// 人気投票ウィンドウ
    [SerializeField]
    private MessageWindow clearPopularityWindow;							// 人気投票クリアウィンドウ

    [SerializeField]
    private PopularityFloorItem[] popularityFloorItems;						// 人気投票アイテム

    [SerializeField]
    private GameObject unVoteObject;										// 未投票オブジェクト

    [SerializeField]
    private MessageWindow stampListWindow;									// スタンプリストウィンドウ
    [SerializeField]
    private StampListItem stampListItemBase;								// スタンプリストベース
    [SerializeField]
    private UIGrid stampItemGrid;											// スタンプリストグリッド
    private List<StampListItem> stampListItemList = new List<StampListItem>();   // スタンプリストゲットしたスタンプリスト
    [SerializeField]
    private GameObject noStampObject;										// スタンプないオブジェクト
    private StampDataJo stampDataJo;										// スタンプデータJO

    #region スタンプ送信

    [SerializeField]
    private SendStampManager sendStampManager;								// スタンプ送信マネージャー

    #endregion

    /// <summary>
    /// フレンドゲットjson
    /// </summary>
    [Serializable]
    public class FriendInfoJson
    {
        public int friendPoint;                                         // フレンドポイント
        public int visitedFlag;                                         // 未訪問アイコン表示フラグ
        public int receiveReward;                                       // スタンプ受け取りポイント
        /// <summary>
        /// int1 and int2 mean different things per request. For add-friend replies int1 == 1 means
        /// success, and for the my-list reply int1 is the display limit. For the shop list and the
        /// letter reply int1 is the point total, and the letter reply puts added points in int2.
        /// For a purchase, int2 is the result code and int1 is passed to BuySuccess.
        /// </summary>
        public int int1;												// とりあえず汎用
        public int int2;												// とりあえず汎用
        public List<FriendInfoDto> friendInfo = new List<FriendInfoDto>();              // フレンド情報
    }

    /// <summary>
    /// フレンド情報Dto
    /// </summary>
    [Serializable]
    public class FriendInfoDto
    {
        public int friendId;											// フレンドID
        public string friendName;										// フレンド名
        public int iconId = 1;											// 選択中のキャラクター情報
        public int isFriend;											// フレンドか
        public int isVisit;                                             // 訪問してきたかどうか

        /// <summary>
        /// フレンド名を得る
        /// </summary>
        /// <returns></returns>
        public string GetFriendName()
        {
            if (string.IsNullOrEmpty(friendName))
            {
                // A null or empty name falls back to a fixed placeholder, in Japanese or English
                // according to the button localization setting.
                return LocalizationCustom.Japanese(LocalizationCustom.LocalizeType.Button) ? "ななし" : "No Name";
            }
            else
            {
                return friendName;
            }
        }

        /// <summary>
        /// アイコンIDを得る
        /// </summary>
        /// <returns></returns>
        public int GetIconId()
        {
            // Zero or negative IDs map to 1, so 0 gives 1 and 5 gives 5.
            return iconId <= 0 ? 1 : iconId;
        }
    }

    /// <summary>
    /// Tells GetList which cloned row list an add-friend result must update.
    /// </summary>
    public enum WindowType
    {
        Search,
        History,
        Recommend,
        Letter,
    }

    /// <summary>
    /// 人気投票データDto
    /// </summary>
    [Serializable]
    public class VoteFloorDto
    {
        /// <summary>
        /// 比較
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static int CompareVote(VoteFloorDto a, VoteFloorDto b)
        {
            // ポイントで比較
            if (a.voteCount > b.voteCount)
            {
                // A larger vote count sorts first, and equal counts fall through to the lower
                // floor ID. For example, (floor 3, 5 votes), (floor 1, 5 votes) and (floor 2, 9
                // votes) sort as floors 2, 1, 3.
                return -1;
            }
            else if (a.voteCount < b.voteCount)
            {
                return 1;
            }

            // 床のIDで比較
            if (a.floorId < b.floorId)
            {
                return -1;
            }
            else if (a.floorId > b.floorId)
            {
                return 1;
            }

            return 0;
        }

        public int floorId;
        public int voteCount;
    }

    /// <summary>
    /// 人気投票データJson
    /// </summary>
    [Serializable]
    public class VoteFloorJson
    {
        public List<VoteFloorDto> voteFloor = new List<VoteFloorDto>();
    }

    /// <summary>
    /// フレンドショップDto
    /// </summary>
    [Serializable]
    public class FriendShopDto
    {
        public int id;
        public int category;
        public int itemId;
        public int buyPrice;
        public int volume;
        public int dayLimit;
        public int dayLimitMax;
        public int needVer;
    }

    /// <summary>
    /// フレンドショップJson
    /// </summary>
    [Serializable]
    public class FriendShopJson
    {
        public int int1;						// 現在ポイント
        public List<FriendShopDto> friendShop = new List<FriendShopDto>();
    }

    #region スタンプ

    /// <summary>
    /// スタンプデータクラス
    /// </summary>
    [Serializable]
    public class StampDataDto : FriendInfoDto
    {
        public int id;							// 履歴ID
        public int sendUserId;					// スタンプ送信者のサーバーID
        public int stampId;						// スタンプのID
        public int checkReceive;				// 確認したかフラグ
        public DateTime insertDatetime;			// 取得日時
        public int needVer;						// 必要バージョン
        public int reply;						// 返信済みフラグ

        /// <summary>
        /// スタンプIDを得る
        /// </summary>
        /// <returns></returns>
        public int GetStampId()
        {
            // Returns stampId only when needVer is 37 or less and stampId is positive, otherwise
            // 1. needVer 10 with stampId 4 gives 4; needVer 40, or stampId 0, gives 1.
            return needVer <= 37 && stampId > 0 ? stampId : 1;
        }
    }

    /// <summary>
    /// スタンプデータJson
    /// </summary>
    [Serializable]
    public class StampDataJo
    {
        public List<StampDataDto> stampData;
        public DateTime now;
    }

    #endregion

    #region ユーティリティ

    /// <summary>
    /// True once the saved current level reaches NeedLevel. It gates the friend window and the bus
    /// icon.
    /// </summary>
    public static bool CheckFriendLevel()
    {
        return SaveData.instance.GetCurrentLevelNum() >= NeedLevel;
    }

    #endregion

    /// <summary>
    /// Clears the cached stamp shop data and captures visit mode. It then either opens the friend
    /// window once, when AutoOpen was set outside visit mode, or runs the lighter StartCheck that
    /// only refreshes the visited badge.
    /// </summary>
    void Start()
    {
        StampShopWindow.StampShopData = null;

        visitMode = PostManager.VisitMode;
        if (AutoOpen && visitMode == false)
        {
            AutoOpen = false;
            OpenFriendWindow();
        }
        else
        {
            StartCheck();
        }
    }

    /// <summary>
    /// Runs UpdateFlagObject every frame, so the bus and flag icons follow level and badge changes
    /// without explicit calls.
    /// </summary>
    private void Update()
    {
        UpdateFlagObject();
    }

    #region Friend

    /// <summary>
    /// Checks run in order: tutorial step (silent return), then level (opens the not-enough-level
    /// window), then the busy flag. Only after all three pass is the request sent, with getStamp=1,
    /// which StartCheck leaves out.
    /// </summary>
    public void OpenFriendWindow()
    {
        if (SaveData.instance.data.tutorial < FriendOpenTutorial)
        {
            return;
        }

        if (CheckFriendLevel() == false)
        {
            notEnoughLevelWindow.openFlag = true;
            return;
        }

        if (openFriendWindow == true)
        {
            return;
        }
        openFriendWindow = true;
		// ＷＥＢにデータ要求
        var jo = Cross.JsonManager.Create(
            ObveZa.MonoBehaviour.WWW.Json.URL.OpenFriend,
			OpenFriendWindowSuccess,
			(Cross.JsonOperation r) =>
			{
                openFriendWindow = false;
			},
			null,
            PostDeviceId, Global.deviceId, PostGetStamp, 1);
        jo.Start();
    }
    /// <summary>
    /// A null reply still opens the window, with the visited badge off and 0 points. A positive
    /// receiveReward also opens the reward window with its count, for example "x3".
    /// </summary>
    private void OpenFriendWindowSuccess(Cross.JsonOperation jo)
    {
        openFriendWindow = false;
        // JSONから構成を得る
        var data = jo.GetJson<FriendInfoJson>();
        if (data != null)
        {
			// Friend新規表示フラグ
            visitedObject.SetActive(data.visitedFlag == 1);
            
            SetFriendPoint(data.friendPoint);

            if(data.receiveReward > 0)
            {
                stampRewardWindow.openFlag = true;
                stampRewardLabel.text = "x" + data.receiveReward.ToString();
            }
        }
        else
        {
            visitedObject.SetActive(false);
            SetFriendPoint(0);
        }

        friendWindow.openFlag = true;
		// ペーパー説明用フラグ
        CityTutorial.OpenPaperTutorialStatic(CityTutorial.PaperTutorialType.Friend);

        if (popularityFlag != null)
        {
            popularityFlag.SetActive(activePopularityFlag);
        }

        // バージョンに変更で新アイテムフラグのオンオフ
        if (PlayerPrefs.GetInt("FriendManager.NewItemVersion", 0) < newItemVersion)
        {
            newItemFlag.SetActive(true);
        }
        else
        {
            newItemFlag.SetActive(false);
        }
    }

    /// <summary>
    /// Writes the same value to every configured point label and skips unassigned slots, so the
    /// shop and friend screens show one total.
    /// </summary>
    private void SetFriendPoint(int point)
    {
        for (var i = 0; i < friendPointNumList.Count; i++)
        {

            if(friendPointNumList[i] == null)
            {
                continue;
            }

            friendPointNumList[i].text = point.ToString();
        }
    }

    #endregion

    #region MyList

    public void OpenMyList()
    {
        if (openWindow == true)
        {
            return;
        }
        openWindow = true;
		// ＷＥＢにデータ要求
        var jo = Cross.JsonManager.Create(
            ObveZa.MonoBehaviour.WWW.Json.URL.GetFriendList,
			OpenMyListSuccess,
			(Cross.JsonOperation r) =>
			{
                openWindow = false;
			},
			null,
			PostDeviceId, Global.deviceId);
        jo.Start();
    }
    /// <summary>
    /// Destroys the previous rows before building new ones, so reopening never duplicates them. On
    /// a null or empty reply the list stays empty, the count label stays blank, and the window
    /// still opens.
    /// </summary>
    private void OpenMyListSuccess(Cross.JsonOperation jo)
    {
        openWindow = false;
        // JSONから構成を得る
        var data = jo.GetJson<FriendInfoJson>();

		// これまで生成したインスタンスを破棄
        for (var i = 0; i < myListItemList.Count; i++)
        {
            if (myListItemList[i] == null)
            {
                continue;
            }
            UnityEngine.Object.Destroy(myListItemList[i].gameObject);
        }
        myListItemList.Clear();
        myListNum.text = string.Empty;

        if (data != null && data.friendInfo != null && data.friendInfo.Count > 0)
        {
            MyListItem item = null;
            for (var i = 0; i < data.friendInfo.Count; i++)
            {
                if (data.friendInfo[i] == null)
                {
                    continue;
                }

				// 最大の個数分生成して前の一覧を移動、フレンド情報をセットする
                item = Instantiate(myListItemBase);
                item.transform.parent = myListItemBase.transform.parent;
                // The offset uses the reply index i, so a skipped null entry leaves its slot empty
                // rather than closing the gap.
                item.transform.localPosition = myListItemBase.transform.localPosition + Vector3.down * i * MyListDiffPosY;
                item.transform.localScale = myListItemBase.transform.localScale;
                item.transform.localEulerAngles = myListItemBase.transform.localEulerAngles;

                item.Init(this, data.friendInfo[i]);
                item.gameObject.SetActive(true);

                myListItemList.Add(item);
            }
			// 表示上限
            maxNum = data.int1;
			// 表示上限個数更新
            myListNum.text = myListItemList.Count + "/" + maxNum;
        }
		// 用済みバーは非表示
        myListItemBase.gameObject.SetActive(false);
		// ＭｙＬｉｓｔウィンドウオン
        myListWindow.openFlag = true;
    }

    /// <summary>
    /// Only records the selection and opens the confirmation window. The request itself is sent by
    /// DeleteFriend.
    /// </summary>
    public void OpenCancleMyList(FriendInfoDto friendInfoDto)
    {
        currentDeleteFriend = friendInfoDto;
        cancelMyListWindow.openFlag = true;
    }

    /// <summary>
    /// Removes a friend through the AddFriend endpoint with addFlag "0". Ignored when nothing is
    /// selected or while a delete is pending.
    /// </summary>
    public void DeleteFriend()
    {
        if (currentDeleteFriend == null)
        {
            return;
        }

        if (deleteFriend == true)
        {
            return;
        }
        deleteFriend = true;

		// ＷＥＢにデータ要求
        var jo = Cross.JsonManager.Create(
            ObveZa.MonoBehaviour.WWW.Json.URL.AddFriend,
			DeleteFriendSuccess,
			(Cross.JsonOperation r) =>
			{
                deleteFriend = false;
			},
			null,
			PostDeviceId, Global.deviceId, PostFriendId, currentDeleteFriend.friendId.ToString(), PostAddFlag, "0");
        jo.Start();
    }
    private void DeleteFriendSuccess(Cross.JsonOperation jo)
    {
        deleteFriend = false;

        if (currentDeleteFriend == null)
        {
            return;
        }

        // ウィンドウを閉じる
        cancelMyListWindow.openFlag = false;

        // Rows are removed in place, so the index steps back after RemoveAt to avoid skipping the
        // next row. Each surviving row is repositioned by its new index: deleting index 1 of three
        // rows moves the former index 2 up to slot 1.
        for (var i = 0; i < myListItemList.Count; i++)
        {
            if (myListItemList[i] == null || myListItemList[i].friendInfoDto == null)
            {
                continue;
            }

			// 削除したフレンドIDならインスタンス破棄、残ってるものを詰める
            if (myListItemList[i].friendInfoDto.friendId == currentDeleteFriend.friendId)
            {
                UnityEngine.Object.Destroy(myListItemList[i].gameObject);
                myListItemList.RemoveAt(i);
                i--;
            }
            else
            {
                myListItemList[i].transform.localPosition = myListItemBase.transform.localPosition + Vector3.down * i * MyListDiffPosY;
            }
        }

		// 表示上限個数更新
        myListNum.text = myListItemList.Count + "/" + maxNum;

        // Clearing the selection makes a repeated DeleteFriend call do nothing until another row
        // is chosen.
        currentDeleteFriend = null;
    }

    #endregion

    #region Recommend

    public void OpenRecommend()
    {
        if (openWindow == true)
        {
            return;
        }
        openWindow = true;
		// ＷＥＢにデータ要求
        var jo = Cross.JsonManager.Create(
            ObveZa.MonoBehaviour.WWW.Json.URL.GetRecommendedFriend,
			OpenRecommendSuccess,
			(Cross.JsonOperation r) =>
			{
                openWindow = false;
			},
			null,
			PostDeviceId, Global.deviceId);
        jo.Start();
    }
    /// <summary>
    /// Follows the same rebuild pattern as the my list but without a count label. It records
    /// Recommend so an add from these rows updates recommendItemList.
    /// </summary>
    private void OpenRecommendSuccess(Cross.JsonOperation jo)
    {
        openWindow = false;
        // JSONから構成を得る
        var data = jo.GetJson<FriendInfoJson>();

		// これまで生成したインスタンスを破棄
        for (var i = 0; i < recommendItemList.Count; i++)
        {
            if (recommendItemList[i] == null)
            {
                continue;
            }
            UnityEngine.Object.Destroy(recommendItemList[i].gameObject);
        }
        recommendItemList.Clear();

        if (data != null && data.friendInfo != null && data.friendInfo.Count > 0)
        {
            MyListItem item = null;
            for (var i = 0; i < data.friendInfo.Count; i++)
            {
                if (data.friendInfo[i] == null)
                {
                    continue;
                }

				// 最大の個数分生成して前の一覧を移動、フレンド情報をセットする
                item = Instantiate(recommendItemBase);
                item.transform.parent = recommendItemBase.transform.parent;
                item.transform.localPosition = recommendItemBase.transform.localPosition + Vector3.down * i * RecommendDiffPosY;
                item.transform.localScale = recommendItemBase.transform.localScale;
                item.transform.localEulerAngles = recommendItemBase.transform.localEulerAngles;

                item.Init(this, data.friendInfo[i]);
                item.gameObject.SetActive(true);

                recommendItemList.Add(item);
            }
        }
		// 使用済みバーは非表示
        recommendItemBase.gameObject.SetActive(false);
		// Recommendウィンドウオン
        recommendWindow.openFlag = true;

        windowType = WindowType.Recommend;
    }

    /// <summary>
    /// Ignores null input and returns while an add is pending. Otherwise it records the selection
    /// and sends the add request for that friend's ID.
    /// </summary>
    public void SetAddFriend(FriendInfoDto friendInfoDto)
    {
        if (friendInfoDto == null)
        {
            return;
        }
        if (addFriend == true)
        {
            return;
        }

        currentAddFriend = friendInfoDto;

        if (currentAddFriend != null)
        {
            AddFriend(currentAddFriend.friendId);
        }

    }

    /// <summary>
    /// Adds the user whose city is being visited, taken from PostManager.UserId.
    /// </summary>
    public void AddFriend()
    {
        AddFriend(PostManager.UserId);
    }

    /// <summary>
    /// Sends addFlag "1". friendIdWork is stored before the request so AddFriendSuccess can find
    /// the matching rows.
    /// </summary>
    public void AddFriend(int friendId)
    {
        if (addFriend == true)
        {
            return;
        }
        addFriend = true;

        friendIdWork = friendId;
		// ＷＥＢにデータ要求
        var jo = Cross.JsonManager.Create(
            ObveZa.MonoBehaviour.WWW.Json.URL.AddFriend,
			AddFriendSuccess,
			(Cross.JsonOperation r) =>
			{
                addFriend = false;
			},
			null,
			PostDeviceId, Global.deviceId, PostFriendId, friendId.ToString(),
			PostAddFlag, "1");
        jo.Start();
    }

	// ウィンドウタイプに応じて
    private List<MyListItem> GetList()
    {
        // Any other value gets a new empty list, so the update loop in AddFriendSuccess does
        // nothing.
        switch(windowType)
        {
            case WindowType.Search:
                return searchItemList;
            case WindowType.History:
                return historyItemList;
            case WindowType.Recommend:
                return recommendItemList;
            case WindowType.Letter:
                return letterItemList;
            default:
                return new List<MyListItem>();
        }
    }
    /// <summary>
    /// A reply whose int1 is not 1 counts as refused: it opens the limit window and leaves the rows
    /// untouched. A null reply is treated as success. On success, every row in the current list
    /// with the added ID hides its add icon, and adding the visited user sets PostManager.IsFriend.
    /// </summary>
    private void AddFriendSuccess(Cross.JsonOperation jo)
    {
        addFriend = false;

        var data = jo.GetJson<FriendInfoJson>();
        if (data != null && data.int1 != 1)
        {
            overFriendWindow.openFlag = true;
            return;
        }

        var list = GetList();


        for (var i = 0; i < list.Count; i++)
        {
            if (list[i] == null || list[i].friendInfoDto == null)
            {
                continue;
            }

			// フレンドの追加ボタン情報を更新
            if (list[i].friendInfoDto.friendId == friendIdWork)
            {
                list[i].SetAddIcon(false);
            }
        }

        currentAddFriend = null;

		// 訪問先のユーザーとフレンドになった
		if (friendIdWork == PostManager.UserId)
		{
            PostManager.IsFriend = true;
        }
    }

    #endregion

    #region Search

    public void Search()
    {

        // Nothing is sent when the input field is unassigned or its text is empty.
        if (input == null || string.IsNullOrEmpty(input.text))
        {
            return;
        }

        OpenSearch(input.text);
    }

    private void OpenSearch(string friendName)
    {
        if (openWindow == true)
        {
            return;
        }
        openWindow = true;
		// ＷＥＢにデータ要求
        var jo = Cross.JsonManager.Create(
            ObveZa.MonoBehaviour.WWW.Json.URL.SearchFriend,
			OpenSearchSuccess,
			(Cross.JsonOperation r) =>
			{
                openWindow = false;
			},
			null,
			PostDeviceId, Global.deviceId, PostFriendName, friendName);
        jo.Start();
    }
    /// <summary>
    /// Rebuilds the search rows like the other lists and records Search for GetList. An empty
    /// result still opens the window with no rows.
    /// </summary>
    private void OpenSearchSuccess(Cross.JsonOperation jo)
    {
        openWindow = false;
        // JSONから構成を得る
        var data = jo.GetJson<FriendInfoJson>();

		// これまで生成したインスタンスを破棄
        for (var i = 0; i < searchItemList.Count; i++)
        {
            if (searchItemList[i] == null)
            {
                continue;
            }
            UnityEngine.Object.Destroy(searchItemList[i].gameObject);
        }
        searchItemList.Clear();

        if (data != null && data.friendInfo != null && data.friendInfo.Count > 0)
        {
            MyListItem item = null;
            for (var i = 0; i < data.friendInfo.Count; i++)
            {
                if (data.friendInfo[i] == null)
                {
                    continue;
                }

				// 検索条件で取得したフレンドをリストに追加、前のリストを移動
                item = Instantiate(searchItemBase);
                item.transform.parent = searchItemBase.transform.parent;
                item.transform.localPosition = searchItemBase.transform.localPosition + Vector3.down * i * SearchDiffPosY;
                item.transform.localScale = searchItemBase.transform.localScale;
                item.transform.localEulerAngles = searchItemBase.transform.localEulerAngles;

                item.Init(this, data.friendInfo[i]);
                item.gameObject.SetActive(true);

                searchItemList.Add(item);
            }
        }
        searchItemBase.gameObject.SetActive(false);
        searchWindow.openFlag = true;

        windowType = WindowType.Search;
    }

    #endregion

    #region FriendShop

    private void OpenFriendShop()
    {
        if (openFriendShop == true)
        {
            return;
        }
        openFriendShop = true;
		// ＷＥＢにデータ要求
        var jo = Cross.JsonManager.Create(
            ObveZa.MonoBehaviour.WWW.Json.URL.LoadMstFriendShop,
			OpenFriendShopSuccess,
			(Cross.JsonOperation r) =>
			{
                openFriendShop = false;
			},
			null,
			PostDeviceId, Global.deviceId);
        jo.Start();
    }
    /// <summary>
    /// Records the current new-item version as seen and hides the badge before parsing, so even an
    /// empty reply clears it. BuyFriendShopSuccess also calls this directly with the purchase
    /// reply, which is then read as FriendShopJson.
    /// </summary>
    private void OpenFriendShopSuccess(Cross.JsonOperation jo)
    {
        // 新アイテムチェック終了
        PlayerPrefs.SetInt("FriendManager.NewItemVersion", newItemVersion);
        PlayerPrefs.Save();
        newItemFlag.SetActive(false);

        openFriendShop = false;
        // JSONから構成を得る
        var data = jo.GetJson<FriendShopJson>();

		// これまで生成したインスタンスを破棄
        for (var i = 0; i < friendShopItemList.Count; i++)
        {
            if (friendShopItemList[i] == null)
            {
                continue;
            }
            UnityEngine.Object.Destroy(friendShopItemList[i].gameObject);
        }

        friendShopItemList.Clear();

        if (data != null && data.friendShop != null && data.friendShop.Count > 0)
        {
            FriendShopItem item = null;
            Vector3 localPosition;
            var count = 0;
            for (var i = 0; i < data.friendShop.Count; i++)
            {
                if (data.friendShop[i] == null)
                {
                    continue;
                }

				// アイテム生成
                item = Instantiate(friendShopItemBase);
				// 反映できなかったら削除
                if (item.Init(this, data.friendShop[i]) == false)
                {
                    Destroy(item.gameObject);
                    continue;
                }
                item.transform.parent = friendShopItemBase.transform.parent;
                localPosition = friendShopItemBase.transform.localPosition;
				// 3つづつ、並べる
                localPosition.x = localPosition.x + count % 3 * FriendShopDiffPosX;
                // Three columns: the column is count % 3 and the row is count / 3. The fifth kept
                // item (count 4) sits one step right and one step down, 140 units each.
                localPosition.y = localPosition.y - count / 3 * FriendShopDiffPosY;
                item.transform.localPosition = localPosition;
                item.transform.localScale = friendShopItemBase.transform.localScale;
                item.transform.localEulerAngles = friendShopItemBase.transform.localEulerAngles;

                item.gameObject.SetActive(true);
                count++;

                friendShopItemList.Add(item);
            }

            // ポイントの反映
            SetFriendPoint(data.int1);
        }
        friendShopItemBase.gameObject.SetActive(false);
        friendShopWindow.openFlag = true;
    }

    /// <summary>
    /// Copies the tapped item's atlas and sprite name into the shared confirmation icon and stores
    /// the item for BuyFriendItem. The building preview shows only for the Kitchen, Table and
    /// Decoration categories.
    /// </summary>
    public void OpenConfirmation(FriendShopItem friendShopItem, UISprite itemIcon, string titleText ,string itemNum)
    {

        if (friendShopItem == null || itemIcon == null)
        {
            return;
        }

        itemName.text = titleText;
        itemNumText.text = itemNum;

        this.itemIcon.atlas = itemIcon.atlas;
        this.itemIcon.spriteName = itemIcon.spriteName;

        currentFriendShopItem = friendShopItem;

        if (buildingObject != null)
        {	// 建物の場合は建物を出す
            buildingObject.SetActive(friendShopItem.category == BuyDiamondWindow.Category.Kitchen ||
                friendShopItem.category == BuyDiamondWindow.Category.Table ||
                friendShopItem.category == BuyDiamondWindow.Category.Decoration);
        }

        confirmationWindow.openFlag = true;
    }

    /// <summary>
    /// Requires an item chosen through OpenConfirmation and no purchase pending. It sends that
    /// item's master shop ID.
    /// </summary>
    public void BuyFriendItem()
    {
        if (currentFriendShopItem == null)
        {
            return;
        }

        if (buyConnect == true)
        {
            return;
        }

        buyConnect = true;
		// ＷＥＢにデータ要求
        var jo = Cross.JsonManager.Create(
            ObveZa.MonoBehaviour.WWW.Json.URL.BuyFriendShop,
			BuyFriendShopSuccess,
			(Cross.JsonOperation r) =>
			{
                buyConnect = false;
			},
			null,
			PostDeviceId, Global.deviceId, PostMstShopId, currentFriendShopItem.GetMstShopId().ToString());
        jo.Start();
    }

    // 購入結果
    private void BuyFriendShopSuccess(Cross.JsonOperation jo)
    {
        buyConnect = false;
        var data = jo.GetJson<FriendInfoJson>();
        // int2 is the result code: 1 means bought, 2 selects one failure message, and any other
        // value selects the other.
        if (data != null && data.int2 != 1)
        {
            buyFailureWindow.openFlag = true;

			// 失敗理由
            switch (data.int2)
            {
                case 2:
                    buyFailureText.text = LocalizationCustom.Get("801", LocalizationCustom.LocalizeType.Normal);
                    break;
                default:
                    buyFailureText.text = LocalizationCustom.Get("804", LocalizationCustom.LocalizeType.Normal);
                    break;
            }

            return;
        }

        // 購入成功の処理
        currentFriendShopItem.BuySuccess(buyDiamondButtonDummy, data.int1);

        // ウィンドウを閉じる
        confirmationWindow.openFlag = false;

        // データを再要求する...が、ラグのことも考えて成功時のＪＳＯＮを使う
        OpenFriendShopSuccess(jo);
        // Clears the cached stamp shop data after a successful purchase, as Start does when the
        // scene loads.
        StampShopWindow.StampShopData = null;

        buyConnect = false;
    }

    #endregion

    // 訪問してきたユーザー一覧取得
    public void OpenLetter()
    {
        if (letterConnect == true)
        {
            return;
        }

        letterConnect = true;
		// ＷＥＢにデータ要求
		var jo = Cross.JsonManager.Create(
            ObveZa.MonoBehaviour.WWW.Json.URL.CheckVisitedUser,
			OpenLetterSuccess,
			(Cross.JsonOperation r) =>
			{
                letterConnect = false;
			},
			null,
			PostDeviceId, Global.deviceId);
        jo.Start();
    }
    /// <summary>
    /// Unlike the other lists, rows are cleared before parsing, and the letter window opens only
    /// for a non-null reply. The visited badge is switched off in every case, even when the reply
    /// is null.
    /// </summary>
    private void OpenLetterSuccess(Cross.JsonOperation jo)
    {
        letterConnect = false;

		// これまで生成したインスタンスを破棄
        for (var i = 0; i < letterItemList.Count; i++)
        {
            if (letterItemList[i] == null)
            {
                continue;
            }
            UnityEngine.Object.Destroy(letterItemList[i].gameObject);
        }
        letterItemList.Clear();

        var data = jo.GetJson<FriendInfoJson>();
        if (data != null)
        {
            SetFriendPoint(data.int1);
            addFriendPointLabel.text = "x" + data.int2;
            if (data.friendInfo != null && data.friendInfo.Count > 0)
            {
				// 位置情報をリセット
                letterPanel.transform.localPosition = Vector3.zero;
                letterPanel.clipOffset = Vector2.zero;
                // Scrolling is enabled only for more than two rows. The panel position and clip
                // offset were just reset, so a rebuilt list starts from the origin.
                letterScrollView.enabled = (data.friendInfo.Count > 2);

                MyListItem item = null;
                for (var i = 0; i < data.friendInfo.Count; i++)
                {
                    if (data.friendInfo[i] == null)
                    {
                        continue;
                    }

                    item = Instantiate(letterItemBase);
                    item.transform.parent = letterItemBase.transform.parent;
                    item.transform.localPosition = letterItemBase.transform.localPosition + Vector3.down * i * LetterItemDiffPosY;
                    item.transform.localScale = letterItemBase.transform.localScale;
                    item.transform.localEulerAngles = letterItemBase.transform.localEulerAngles;

                    item.Init(this, data.friendInfo[i]);
                    // The add icon shows only for users who are not already friends, that is, when
                    // isFriend is anything other than 1.
                    item.SetAddIcon(!(data.friendInfo[i].isFriend == 1));

                    item.gameObject.SetActive(true);

                    letterItemList.Add(item);
                }
            }
            letterWindow.openFlag = true;
            windowType = WindowType.Letter;
        }
        letterItemBase.gameObject.SetActive(false);

        // フラグを消す
        visitedObject.SetActive(false);
    }

    /// <summary>
    /// A lighter version of OpenFriendWindow: it uses the same tutorial gate and endpoint, but has
    /// no level check, no busy flag and no getStamp field, and it ignores failures.
    /// </summary>
    public void StartCheck()
    {
        if (SaveData.instance.data.tutorial < FriendOpenTutorial)
        {
            return;
        }

		// 簡易的にFriendの情報を取ってフラグを見る
        var jo = Cross.JsonManager.Create(
            ObveZa.MonoBehaviour.WWW.Json.URL.OpenFriend,
			StartCheckSuccess,
			(Cross.JsonOperation r) =>
			{

			},
			null,
			PostDeviceId, Global.deviceId);
        jo.Start();
    }
    /// <summary>
    /// Only updates the visited badge; points and windows are left alone.
    /// </summary>
    private void StartCheckSuccess(Cross.JsonOperation jo)
    {
        var data = jo.GetJson<FriendInfoJson>();
        if (data != null)
        {
            visitedObject.SetActive(data.visitedFlag == 1);
        }
    }

    /// <summary>
    /// The bus shows once the level requirement is met. The flag shows only together with the bus,
    /// and only when the visited badge is on or the friend paper tutorial flag is false.
    /// </summary>
    public void UpdateFlagObject()
    {
        busObject.SetActive(CheckFriendLevel() == true);
        flagObject.SetActive(busObject.activeSelf && (visitedObject.activeSelf || CityTutorial.GetPaperFlag(CityTutorial.PaperTutorialType.Friend) == false));
    }

    /// <summary>
    /// Resets StrokeCount for the new visit and reports the visit. Both callbacks are empty, so the
    /// result is not checked.
    /// </summary>
    public static void VisitFriend(int friendId)
    {
        StrokeCount = 0;
        var jo = Cross.JsonManager.Create(
            ObveZa.MonoBehaviour.WWW.Json.URL.VisitFriend,
			(Cross.JsonOperation r) =>
			{

			},
			(Cross.JsonOperation r) =>
			{

			},
			null,
			PostDeviceId, Global.deviceId, PostFriendId, friendId.ToString());
        jo.Start();
    }

    /// <summary>
    /// Sends the stroke count only in visit mode, for a positive friend ID and a positive count. It
    /// zeroes StrokeCount and PostManager.StrokeMax right after starting the request, without
    /// waiting for the result.
    /// </summary>
    public static void StrokeAnimal(int friendId)
    {

        if (visitMode == false || friendId <= 0)
        {
            return;
        }
        if (StrokeCount <= 0)
        {
            return;
        }

        var jo = Cross.JsonManager.Create(
            ObveZa.MonoBehaviour.WWW.Json.URL.StrokeAnimal,
			(Cross.JsonOperation r) =>
			{

			},
			(Cross.JsonOperation r) =>
			{

			},
			null,
            PostDeviceId, Global.deviceId, PostFriendId, friendId.ToString(), PostStrokeCount, StrokeCount.ToString());
        jo.Start();
        StrokeCount = 0;
        PostManager.StrokeMax = 0;
    }
    #region 取得履歴

    public void OpenHistory()
    {
        if (openWindow == true)
        {
            return;
        }
        openWindow = true;

        var jo = Cross.JsonManager.Create(
            ObveZa.MonoBehaviour.WWW.Json.URL.GetVisitedHistory,
			OpenHistorySuccess,
			(Cross.JsonOperation r) =>
			{
                openWindow = false;
			},
			null,
			PostDeviceId, Global.deviceId);
        jo.Start();
    }
    /// <summary>
    /// Follows the same rebuild pattern as the recommend list, adding per-row add icons for
    /// non-friends, and records History for GetList.
    /// </summary>
    private void OpenHistorySuccess(Cross.JsonOperation jo)
    {
        openWindow = false;

		// 生成したインスタンスを破棄
        for (var i = 0; i < historyItemList.Count; i++)
        {
            if (historyItemList[i] == null)
            {
                continue;
            }
            UnityEngine.Object.Destroy(historyItemList[i].gameObject);
        }
        historyItemList.Clear();

        var data = jo.GetJson<FriendInfoJson>();
        if (data != null && data.friendInfo != null && data.friendInfo.Count > 0)
        {
            MyListItem item = null;
            for (var i = 0; i < data.friendInfo.Count; i++)
            {
                if (data.friendInfo[i] == null)
                {
                    continue;
                }
				// 最大の個数分生成して前の一覧を移動、フレンド情報をセットする
                item = Instantiate(historyItemBase);
                item.transform.parent = historyItemBase.transform.parent;
                item.transform.localPosition = historyItemBase.transform.localPosition + Vector3.down * i * HistoryDiffPosY;
                item.transform.localScale = historyItemBase.transform.localScale;
                item.transform.localEulerAngles = historyItemBase.transform.localEulerAngles;

                item.Init(this, data.friendInfo[i]);
                item.SetAddIcon(!(data.friendInfo[i].isFriend == 1));
                item.gameObject.SetActive(true);

                historyItemList.Add(item);
            }
        }
		// 使用済みバーは消す
        historyItemBase.gameObject.SetActive(false);
        historyWindow.openFlag = true;

        windowType = WindowType.History;
    }
    #endregion


    #region 人気投票

    // 人気投票ＯＮ
    public void OpenPopularity()
    {
        if (openWindow == true)
        {
            return;
        }
        openWindow = true;
		// ＷＥＢにデータ要求

        var jo = Cross.JsonManager.Create(
            ObveZa.MonoBehaviour.WWW.Json.URL.GetVoteData,
			OpenPopularitySuccess,
			(Cross.JsonOperation r) =>
			{
                openWindow = false;
			},
			null,
			PostDeviceId, Global.deviceId);
        jo.Start();
    }
    /// <summary>
    /// The badge is cleared and saved before the reply is checked, so one successful open hides it
    /// for good. An empty vote list, or a top count of zero, shows every floor unranked with the
    /// not-voted marker.
    /// </summary>
    private void OpenPopularitySuccess(Cross.JsonOperation jo)
    {
        openWindow = false;

		var data = jo.GetJson<VoteFloorJson>();

		activePopularityFlag = false;
		// 無効化
		if (popularityFlag != null)
        {
            popularityFlag.SetActive(activePopularityFlag);
        }

		// 新ＪＳＯＮ情報が無いとき・投票数が０以下はすべて投票の人気投票なし
		if (data == null || data.voteFloor == null || data.voteFloor.Count == 0)
		{
			ResetPopularityFloorItem();
			popularityWindow.openFlag = true;
			return;
		}
		// 投票数を比較
        data.voteFloor.Sort(VoteFloorDto.CompareVote);
        // After sorting, index 0 holds the highest count, so zero there means no floor has any
        // votes.
        if (data.voteFloor[0].voteCount <= 0)
        {
            ResetPopularityFloorItem();
            popularityWindow.openFlag = true;
            return;
        }

        // The number of unlocked floors sets how many places are shown: fewer than four unlocked
        // floors show only first place, four or more show first and second.
        var extensionFloorList = SaveData.instance.GetExtensionFloorList(false);

        // 投票のときの表示人数
		var drawCount = (extensionFloorList.Count < 4 ? 1 : 2);

		// 表示人数チェック
		for (var i = 0; i < popularityFloorItems.Length; i++)
		{	
			// ロックを解除してるかどうか
			var unLock = (extensionFloorList.IndexOf(popularityFloorItems[i].floorId) >= 0);

			// Locked floors keep ranking 0, the same value used for unranked floors.
			var ranking = 0;
			// ロック解除しているアイテムの中でランクを計算
			if (unLock == true)
			{
				// 一位が人気
				var point = data.voteFloor[0].voteCount;
				// The rank rises by one each time a count falls below the previous entry's, so
				// ties share a place. With counts 10, 10, 7 and 3, the floor with 7 gets rank 2. A
				// matching floor with zero votes is pushed past drawCount.
				ranking = 1;
				var isExist = false;
				for (var i2 = 0; i2 < data.voteFloor.Count; i2++)
				{
					if (point > data.voteFloor[i2].voteCount)
					{
						ranking++;
					}

                    if (data.voteFloor[i2].floorId == popularityFloorItems[i].floorId)
                    {
                        if (data.voteFloor[i2].voteCount <= 0)
                        {
                            ranking = drawCount + 1;
                        }

						isExist = true;
						break;
					}
					point = data.voteFloor[i2].voteCount;
				}
				// 取得データが間違ってたら未投票扱い
				if (isExist == false)
				{
					ranking = drawCount + 1;
				}
			}
            // 未投票
            if (ranking > drawCount)
            {
				// Any rank beyond the places shown becomes 0. With drawCount 1, a second-place
				// floor therefore shows as unranked.
				ranking = 0;
            }

            popularityFloorItems[i].SetInfo(unLock, ranking);
        }

        // 未投票オブジェクト
        unVoteObject.SetActive(false);

        popularityWindow.openFlag = true;
    }

    /// <summary>
    /// Shows every floor with rank 0, keeping only its lock state, and turns on the not-voted
    /// marker.
    /// </summary>
    private void ResetPopularityFloorItem()
    {
        var extensionFloorList = SaveData.instance.GetExtensionFloorList(false);
		// プレハブ分反映させる
        for (var i = 0; i < popularityFloorItems.Length; i++)
        {	// アンロックしてるかどうか
            var unLock = (extensionFloorList.IndexOf(popularityFloorItems[i].floorId) >= 0);
            popularityFloorItems[i].SetInfo(unLock, 0);
        }

        // 未投票オブジェクト
        unVoteObject.SetActive(true);
    }

    public void OpenClearPopularity()
    {
        clearPopularityWindow.openFlag = true;
    }

    /// <summary>
    /// 人気投票クリア
    /// </summary>
    public void ClearPopularity()
    {
        if (openWindow == true)
        {
            return;
        }
        openWindow = true;
		// ＷＥＢにデータ要求

        var jo = Cross.JsonManager.Create(
            ObveZa.MonoBehaviour.WWW.Json.URL.ResetVoteFloor,
			ClearPopularitySuccess,
			(Cross.JsonOperation r) =>
			{
                openWindow = false;
			},
			null,
            PostDeviceId, Global.deviceId);
        jo.Start();
    }
    /// <summary>
    /// On success the floors are reset locally instead of reloading the vote data, and the reset
    /// confirmation window closes.
    /// </summary>
    private void ClearPopularitySuccess(Cross.JsonOperation jo)
    {
        openWindow = false;
        ResetPopularityFloorItem();

        clearPopularityWindow.openFlag = false;
    }

    #endregion

    #region スタンプ

    #region スタンプリスト

    // スタンプリストＯＮ
    public void OpenStampList()
    {
        if (openWindow == true)
        {
            return;
        }
        openWindow = true;
		// ＷＥＢにデータ要求

        var jo = Cross.JsonManager.Create(
            ObveZa.MonoBehaviour.WWW.Json.URL.GetStampData,
			GetStampDataSuccess,
			(Cross.JsonOperation r) =>
			{
                openWindow = false;
			},
			null,
			PostDeviceId, Global.deviceId);
        jo.Start();
    }
    /// <summary>
    /// Rows are pooled rather than destroyed: a new row is cloned only when the pool is shorter
    /// than the number of stamps placed so far, and surplus rows are hidden. A null reply returns
    /// early and leaves the window closed.
    /// </summary>
    private void GetStampDataSuccess(Cross.JsonOperation jo)
    {
        openWindow = false;

        var data = jo.GetJson<StampDataJo>();
        if (data == null)
        {
            return;
        }

        stampDataJo = data;
        var list = data.stampData;
        var count = 0;

        // The template is shown only while the rows are filled and is hidden again after the loop.
        stampListItemBase.gameObject.SetActive(true);

        for (var i = 0; i < list.Count; i++)
        {
            if (list[i] == null)
            {
                continue;
            }

            var needCreateItem = stampListItemList.Count <= count;

            if (needCreateItem == true)
            {
                StampListItem item = Instantiate(stampListItemBase);
                // Passing false keeps the template's local values under the shared parent. The
                // grid's Reposition below then lays the rows out.
                item.transform.SetParent(stampListItemBase.transform.parent, false);
                stampListItemList.Add(item);
            }

            // Each row receives the reply's server time along with its stamp entry.
            stampListItemList[count].Initialize(list[i], data.now);
            stampListItemList[count].gameObject.SetActive(true);

            count++;
        }

        var activeCount = count;
        for (var i = activeCount; i < stampListItemList.Count; i++)
        {
            stampListItemList[i].gameObject.SetActive(false);
        }

        stampListItemBase.gameObject.SetActive(false);

        // Lays the grid out again after rows have been added, refilled or hidden.
        stampItemGrid.Reposition();

        // The no-stamp marker shows only when no non-null entries were placed.
        noStampObject.SetActive(count == 0);

        stampListWindow.openFlag = true;
    }

    #endregion

    #region フレンド追加

    /// <summary>
    /// Sends the same request as AddFriend(int), but its success handler updates stamp rows by
    /// sender ID instead of the friend lists.
    /// </summary>
    public void AddStampFriend(int friendId)
    {
        if (addFriend == true)
        {
            return;
        }
        addFriend = true;

        friendIdWork = friendId;
		// ＷＥＢにデータ要求
        var jo = Cross.JsonManager.Create(
            ObveZa.MonoBehaviour.WWW.Json.URL.AddFriend,
			AddStampFriendSuccess,
			(Cross.JsonOperation r) =>
			{
                addFriend = false;
			},
			null,
			PostDeviceId, Global.deviceId, PostFriendId, friendId.ToString(),
			PostAddFlag, "1");
        jo.Start();
    }
    private void AddStampFriendSuccess(Cross.JsonOperation jo)
    {
        addFriend = false;

        var data = jo.GetJson<FriendInfoJson>();
        // A reply whose int1 is not 1 opens the limit window and leaves the buttons as they are; a
        // null reply counts as success.
        if (data != null && data.int1 != 1)
        {
            overFriendWindow.openFlag = true;
            return;
        }

        for (var i = 0; i < stampListItemList.Count; i++)
        {
            if (stampListItemList[i] == null || stampListItemList[i].stampDataDto == null)
            {
                continue;
            }

            // Hides the add button on every stamp from the added user, since one sender can have
            // several rows.
            if (stampListItemList[i].stampDataDto.sendUserId == friendIdWork)
            {
                stampListItemList[i].SetAddButton(false);
            }
        }
    }

    #endregion

    /// <summary>
    /// スタンプ返信
    /// </summary>
    /// <param name="friendId"></param>
    /// <param name="friendName"></param>
    public void ReplyStamp(int friendId, string friendName)
    {
        // Stores the target so FinishSendReply can find the stamp rows to update when
        // SendStampManager calls back.
        friendIdWork = friendId;
	    sendStampManager.OpenStampSend(friendId, friendName, FinishSendReply);
    }

    /// <summary>
    /// スタンプ送信終了イベント
    /// </summary>
    private void FinishSendReply(bool replyReward, int currentPoint)
    {
        // Shows the returned point total, applies the reply reward state to every row, and hides
        // the reply button only on rows from the sender who was replied to.
        SetFriendPoint(currentPoint);

        for (var i = 0; i < stampListItemList.Count; i++)
        {
            if (stampListItemList[i] == null || stampListItemList[i].stampDataDto == null)
            {
                continue;
            }

            stampListItemList[i].SetReplyReward(replyReward);

            if (stampListItemList[i].stampDataDto.sendUserId == friendIdWork)
            {
                stampListItemList[i].SetReplyButton(false);
            }
        }
    }

    #endregion
}
