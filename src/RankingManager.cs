/*
 * Shows a scrollable leaderboard in the UI and fetches its data from the ranking server.
 * LoadRanking (or SwitchTab) picks a ranking kind from badgeFlag, strokeFlag, cageLevelFlag,
 * starRankingFlag and WorldManager.worldMode, and reuses a cached static RankList or requests a
 * new one. LoadWebDataSuccess stores the response in the matching static slot through SetRankList,
 * and SetRankingData fills the self-rank labels and builds up to twenty row objects in
 * CreateIndexList. While the window is open, Update calls Switch every frame; Switch recycles
 * those rows as the panel scrolls so that more than twenty entries can be browsed. touchFlag
 * blocks a second load until a success or failure handler clears it.
 */
using UnityEngine;
using ObveZa.MonoBehaviour.WWW.Json;
using System;
using System.Collections.Generic;

public class RankingManager : MonoBehaviour
{
#region field
    /// <summary>
    /// Cap on the number of row objects CreateIndexList clones; longer lists are shown by recycling
    /// these rows in Switch.
    /// </summary>
    const int indexMax = 20;
    /// <summary>
    /// Vertical step between rows in local units; the negative value places each next row lower, so
    /// row 3 sits 270 below row 0.
    /// </summary>
    const float indexHeight = -90.0f;
    /// <summary>
    /// Cache lifetime in seconds (600, that is ten minutes), compared against successTime in
    /// LoadRanking.
    /// </summary>
    const int reloadTime = 10 * 60;
    const string rankingColor = "[FF88CC]";

    /// <summary>
    /// Scratch vector used while positioning the cloned rows.
    /// </summary>
    private Vector3 vecTemp;
    

    /// <summary>
    /// Chooses the scene TouchBackButton loads: the stage select scene when true, the mode select
    /// scene otherwise.
    /// </summary>
    public static bool stageSelectToRankingFlag = false;
#region public
    public GameObject offsetObject;
    public MessageWindow messageWindowPanel;
    public GameObject backButton;

    /// <summary>
    /// Set by LoadRanking and cleared only by SetRankingData or LoadWebDataFailure, so while a
    /// request is pending a second LoadRanking call returns at once.
    /// </summary>
    [SerializeField]
    bool touchFlag = false;
    /// <summary>
    /// Number of rows built by the last CreateIndexList call: the list length, capped at indexMax.
    /// </summary>
    int indexNum;
    public RankingIndex indexOriginal;
    public GameObject indexListObject;
    /// <summary>
    /// Live row objects cloned from indexOriginal; Switch reuses these same objects for later
    /// entries instead of creating new ones.
    /// </summary>
    List<RankingIndex> indexList = new List<RankingIndex>();
    /// <summary>
    /// Shift applied when Switch moves a row: added to the bottom row's position to place a row
    /// under it, subtracted from the top row's to place one above it.
    /// </summary>
    Vector3 offset = new Vector3(0.0f, indexHeight, 0.0f);
    /// <summary>
    /// Panel position seen in the previous Switch call; the difference tells the scroll direction.
    /// InitPanel resets it to zero.
    /// </summary>
    Vector3 oldPnaelPosition = new Vector3();
    public bool starRankingFlag = true;
    /// <summary>
    /// These static caches outlive the component, so reopening the ranking within reloadTime shows
    /// the stored list without a request. SetRankList and GetRankList pick the slot by the same
    /// flags.
    /// </summary>
    private static RankList normalRankList = null;
    private static RankList eventRankList = null;
    public static RankList badgeRankList = null;
    public static RankList difficultRankList = null;
    public static RankList CageLevelRankList = null;
    /// <summary>
    /// List currently being shown or built; LoadWebDataSuccess also reads it to tell whether
    /// SetRankList stored anything.
    /// </summary>
    RankList tempRankList;

    /// <summary>
    /// Time of the last successful fetch of any kind; it is shared by all cached lists, so one
    /// fresh fetch also keeps the others alive.
    /// </summary>
    static DateTime successTime;


    public UILabel reloadLabel;
    public bool badgeFlag = false;


    /// <summary>
    /// Ranking payload: up to many Rank entries plus the caller's own rank and scores. It is read
    /// from the response by jo.GetJson&lt;RankList&gt;() or built from event data in
    /// SetRankListFromRankListEvent.
    /// </summary>
    [Serializable]
    public class RankList
    {
        public Rank[] rankList;
        public int selfRank;
        public int selfScore;
        public int selfScore2;

        [Serializable]
        public class Rank
        {
            public int rankNo;
            public int userId;
            public int iconId;
            public int point;
            public int point2;
            public string userName;
            public string countryCode;
            public string insertTime;
        }
    }

    /// <summary>
    /// Event ranking payload, converted field by field into a RankList so that the display code
    /// handles one shape only.
    /// </summary>
    [Serializable]
    public class RankListEvent
    {
        public SelfRank SelfUserRankDto;
        public EventUserRankList[] EventUserRankDtoList;

        [Serializable]
        public class SelfRank
        {
            public string deviceId;
            public int userRank;
            public string userName;
            public string countryCode;
            public string updateDatetime;
            public int userValue;
            public int userValue2;
        }

        [Serializable]
        public class EventUserRankList
        {
            public string deviceId;
            public int userRank;
            public string userName;
            public string countryCode;
            public string updateDatetime;
            public int userValue;
            public int userValue2;
        }
    }

    /// <summary>
    /// Caller's rank copied from the list in SetRankingData; -1 stands for "no rank".
    /// </summary>
    private int selfRank = -1;

	
    //**********************************************
    private enum Period
    {
        /// <summary>
        /// The ordinal of each value is sent as the "period" parameter in LoadWebData (All 0, Today
        /// 1, Yesterday 2), so reordering changes the request.
        /// </summary>
        All,
        Today,
        Yesterday,
    }

    /// <summary>
    /// Scrolling panel; its local position is compared frame to frame in Switch and reset by
    /// InitPanel.
    /// </summary>
    [SerializeField]
    private UIPanel panel;
    /// <summary>
    /// In world space, a row whose y rises above this marker is moved to the bottom while scrolling
    /// up.
    /// </summary>
    [SerializeField]
    private GameObject limitTop;
    /// <summary>
    /// In world space, a row whose y falls below this marker is moved to the top while scrolling
    /// down.
    /// </summary>
    [SerializeField]
    private GameObject limitBottom;
    /// <summary>
    /// Index in the rank list of the entry shown in the topmost row; Switch raises or lowers it by
    /// one for each recycled row.
    /// </summary>
    private int topIndex;
    /// <summary>
    /// Clip offset captured in Start before any scrolling, restored by InitPanel.
    /// </summary>
    private Vector2 clipOffset;

    /// <summary>
    /// Tab overlay objects; SwitchTab hides the overlay of the selected tab and shows the others.
    /// </summary>
    public GameObject localFilter;
    public GameObject worldFilter;
    public GameObject starFilter;

    public GameObject yesterdayFilter;
    public GameObject todayFilter;
    public GameObject allFillter;

    /// <summary>
    /// Period sent to the server for the world ranking; StartTab sets it to Today.
    /// </summary>
    private Period period = Period.All;
    public GameObject periodGameobject;
    private bool localFlag = false;

    public GameObject selfRankGameObject;
    public UILabel selfRankLabel;
    public UILabel selfScoreLabel;

    public GameObject messageWindow;
    public UILabel messageText;

    public GameObject touchFillter;

    //**********************************************
    // 抜け殻預け/食材預けランキング
    // 抜け殻預け/食材預けランキングのボタンのGameObject
    [SerializeField] private GameObject strokeRankingButton;
    // ランキングの切り替えボタンの表示テキスト
    [SerializeField] private UILabel strokeTypeLabel;
    // next/prevのボタンに表示するテキスト
    // 一番左がToday、中央がYesterday、右がWeek
    [SerializeField] private UILabel nextLabel;
    [SerializeField] private UILabel prevLabel;
    public bool strokeFlag;

    // ケージのレベル
    public bool cageLevelFlag;

#endregion
#region static
    /// <summary>
    /// When true, Start opens the ranking once by itself (unless PostManager.VisitMode is set) and
    /// clears the flag again.
    /// </summary>
    public static bool AutoOpen = false;

    /// <summary>
    /// Per-mode guards that keep InitSetScoreNewVersion from uploading the star score more than
    /// once per run of the app.
    /// </summary>
    static bool NormalStarSave = false;
    static bool DifficultStarSave = false;

    /// <summary>
    /// Its ordinal plus one is sent as "category_id" for the stroke ranking; Max sizes the cache
    /// array and is not a real type.
    /// </summary>
    public enum StrokeType
    {
        Stroke,
        Eat,
        Max
    }
    /// <summary>
    /// Its ordinal is sent as "date_type" and indexes the cache; SetStrokeButton cycles through the
    /// first three values modulo 3.
    /// </summary>
    public enum DateType
    {
        Today,
        Yesterday,
        OneWeek,
        Max
    }
    /// <summary>
    /// Static, so the selected stroke type and date survive scene reloads and keep picking the same
    /// cache cell.
    /// </summary>
    private static StrokeType strokeType = StrokeType.Stroke;
    private static DateType dateType = DateType.Today;
    /// <summary>
    /// A 3 by 2 grid of cached stroke lists, one per date and type; GetHashCode of an int-backed
    /// enum returns its numeric value, so the Max members give the dimensions.
    /// </summary>
    public static RankList[ , ] strokeRankList = new RankList[DateType.Max.GetHashCode(), StrokeType.Max.GetHashCode()];

    static bool CageLevelSave = false;
#endregion
#endregion
#region method
#region common
    void Awake()
    {
    }
    // 開始メソッド
    void Start()
    {
        // The template container starts hidden and CreateIndexList shows it. The clip offset is
        // captured here, before InitPanel can change the panel, because InitPanel restores this
        // value.
        indexListObject.SetActive(false);
        clipOffset = panel.clipOffset;
        CloseMessageWindow();
        // Score uploads go out on every Start; each one decides by itself whether it has anything
        // to send.
        InitSetScoreNewVersion();
        InitSetScoreCageLevel();


        if (AutoOpen && PostManager.VisitMode == false) {
            AutoOpen = false;
            SetRanking();
        }
    }
    /// <summary>
    /// Opens the plain star or world ranking, with all three special flags cleared.
    /// </summary>
    void SetRanking() {
        LoadRanking(false, false, false);
    }

    /// <summary>
    /// Entry point for every ranking kind. It stores the three flags first, because GetRankList,
    /// SetRankList and the request code all read them later, then drops stale caches, resets
    /// scrolling and starts a fetch or reuses the cache.
    /// </summary>
    void LoadRanking(bool badgeFlag, bool strokeFlag, bool cageLevelFlag)
    {
        // A load is already pending; ignore the repeated tap.
        if (touchFlag == true)
        {
            return;
        }
        touchFlag = true;

        this.badgeFlag = badgeFlag;
        this.strokeFlag = strokeFlag;
        this.cageLevelFlag = cageLevelFlag;
        if (strokeRankingButton != null)
        {
            // The stroke type/date buttons are only visible in stroke mode.
            strokeRankingButton.SetActive(strokeFlag);
        }

		

        if (GetRankList() != null)
        {
            // All caches are cleared, not just the current one, once the last success is older
            // than 600 seconds; a list fetched 601 seconds ago is therefore refetched.
            if ((DateTime.Now - successTime).TotalSeconds > reloadTime)
            {
                SetRankListNull();
            }
        }

        // Resets the scroll before the new rows are built so that row 0 lines up with entry 0.
        InitPanel();
        if (starRankingFlag == false)
        {
            LoadWebData();
        }
        else
        {
            LoadWebDataStar();
        }
    }
    //更新
    void Update()
    {
        // Tells the Android back-button handler whether this ranking window is currently shown.
        if (offsetObject != null)
        {
            AndroidBackButtonCustom.NormalRankingFlag = offsetObject.activeSelf;
        }
        else
        {
            AndroidBackButtonCustom.NormalRankingFlag = false;
        }

        // The message window panel acts as the open state of the whole ranking: when it is
        // inactive, the content is hidden and no scrolling work is done.
        if (messageWindowPanel.gameObject.activeSelf == false)
        {
            offsetObject.SetActive(false);
            return;
        }
        offsetObject.SetActive(true);

        // Runs the row-recycling check on every frame while the window is open.
        Switch();
    }
    /// <summary>
    /// Stores a freshly parsed list in the static slot chosen by the same priority as GetRankList
    /// (badge, stroke, cage, then world mode), and also makes it current. When no branch matches,
    /// nothing is stored and tempRankList is left unchanged.
    /// </summary>
    void SetRankList(RankList rankList)
    {
        if (badgeFlag)
        {
            badgeRankList = rankList;
            tempRankList = rankList;
        }
        else if (strokeFlag)
        {
            // Through the property, this writes only the cell for the current dateType and
            // strokeType.
            StrokeRankList = rankList;
            tempRankList = rankList;
        }
        else if (cageLevelFlag)
        {
            CageLevelRankList = rankList;
            tempRankList = rankList;
        }
        else if (WorldManager.worldMode == WorldManager.Mode.Event1)
        {
            eventRankList = rankList;
            tempRankList = rankList;
        }
        else if (WorldManager.worldMode == WorldManager.Mode.Normal)
        {
            normalRankList = rankList;
            tempRankList = rankList;
        }
        else if (WorldManager.worldMode == WorldManager.Mode.Difficult)
        {
            difficultRankList = rankList;
            tempRankList = rankList;
        }
    }
    /// <summary>
    /// Converts an event response into a RankList and stores it. An empty or missing entry list
    /// returns without storing, which leaves tempRankList null, so LoadWebDataSuccess treats the
    /// reply as a failure.
    /// </summary>
    void SetRankListFromRankListEvent(RankListEvent rankListEvent)
    {
        if (rankListEvent == null || rankListEvent.EventUserRankDtoList == null || rankListEvent.EventUserRankDtoList.Length <= 0)
        {
            return;
        }

        RankList tRankList = new RankList();
        tRankList.rankList = new RankList.Rank[rankListEvent.EventUserRankDtoList.Length];
        // Null entries leave a null slot at the same index, so entry positions keep matching
        // server ranks; CreateIndexList skips filling such rows.
        for (int i = 0, Max = rankListEvent.EventUserRankDtoList.Length; i < Max; ++i)
        {
            if (rankListEvent.EventUserRankDtoList[i] == null)
            {
                continue;
            }

            // The event entries carry no user id or icon id, so those fields keep their default of
            // 0, and CreateIndexList then leaves the animal icon unchanged.
            tRankList.rankList[i] = new RankList.Rank();
            tRankList.rankList[i].rankNo = rankListEvent.EventUserRankDtoList[i].userRank;
            tRankList.rankList[i].point = rankListEvent.EventUserRankDtoList[i].userValue;
            tRankList.rankList[i].point2 = rankListEvent.EventUserRankDtoList[i].userValue2;
            tRankList.rankList[i].userName = rankListEvent.EventUserRankDtoList[i].userName;
            tRankList.rankList[i].countryCode = rankListEvent.EventUserRankDtoList[i].countryCode;
            tRankList.rankList[i].insertTime = rankListEvent.EventUserRankDtoList[i].updateDatetime;
        }

        if (rankListEvent.SelfUserRankDto != null)
        {
            tRankList.selfRank = rankListEvent.SelfUserRankDto.userRank;
            tRankList.selfScore = rankListEvent.SelfUserRankDto.userValue;
            tRankList.selfScore2 = rankListEvent.SelfUserRankDto.userValue2;
        }
        else
        {
            // No self record means "unranked": rank -1 and zero scores.
            tRankList.selfRank = -1;
            tRankList.selfScore = 0;
            tRankList.selfScore2 = 0;
        }

        SetRankList(tRankList);
    }
    /// <summary>
    /// Picks the cached list for the current mode, with the special flags taking priority over the
    /// world mode; returns null when nothing is cached or no mode matches.
    /// </summary>
    RankList GetRankList()
    {
        if (badgeFlag)
        {
            return badgeRankList;
        }
        else if (strokeFlag)
        {
            return StrokeRankList;
        }
        else if (cageLevelFlag)
        {
            return CageLevelRankList;
        }
        else if (WorldManager.worldMode == WorldManager.Mode.Normal)
        {
            return normalRankList;
        }
        else if (WorldManager.worldMode == WorldManager.Mode.Event1)
        {
            return eventRankList;
        }
        else if (WorldManager.worldMode == WorldManager.Mode.Difficult)
        {
            return difficultRankList;
        }

        return null;
    }
    /// <summary>
    /// Drops every cached list so the next load fetches from the server.
    /// </summary>
    void SetRankListNull()
    {
        badgeRankList = null;
        // Only the stroke cell for the current dateType and strokeType is cleared; the other five
        // cells stay cached.
        StrokeRankList = null;
        CageLevelRankList = null;
        normalRankList = null;
        eventRankList = null;
        difficultRankList = null;
    }

    /// <summary>
    /// Rebuilds the visible rows from the current list: it destroys the old clones, clones the
    /// template once for each shown entry, fills each from entries 0 onward, stacks them downward,
    /// then hides the template.
    /// </summary>
    public void CreateIndexList()
    {
        // Returns early when nothing is cached, so the old rows stay on screen.
        tempRankList = GetRankList();
        if (tempRankList == null)
        {
            return;
        }


        for (int i = 0; i < indexList.Count; i++)
        {
            ObveZa.Basic.GameObject.Destroy(indexList[i].gameObject);
        }

        indexList.Clear();
        // The template must be active when cloned, or every clone would start inactive; Switch
        // gives up while any row is inactive.
        if (!indexOriginal.gameObject.activeSelf)
        {
            indexOriginal.gameObject.SetActive(true);
        }

        /*
         * スターランキングなら★
         * それ以外なら空
         */
        var pointName1 = starRankingFlag ? "★" : string.Empty;
        var pointName2 = starRankingFlag ? string.Empty : string.Empty;
        // In stroke mode the star prefix is dropped and the stroke type name becomes the suffix.
        SetStrokePointName(ref pointName1, ref pointName2);

        // With 50 entries, indexNum becomes 20 and Switch shows the remaining 30 by recycling
        // rows; with 5 entries only 5 rows exist.
        indexNum = tempRankList.rankList.Length;
        if (indexNum > indexMax)
        {
            indexNum = indexMax;
        }


        for (int i = 0; i < indexNum; i++)
        {
            GameObject tempObj = Instantiate(indexOriginal.gameObject) as GameObject;
            tempObj.transform.parent = indexOriginal.transform.parent;
            tempObj.transform.localPosition = indexOriginal.transform.localPosition;
            tempObj.transform.localScale = indexOriginal.transform.localScale;

            indexList.Add(tempObj.GetComponent<RankingIndex>());

			// Null entries or a negative point leave the clone showing the template's own text.
			if (tempRankList.rankList[i] != null && tempRankList.rankList[i].point >= 0)
            {
                indexList[i].playerName.text = tempRankList.rankList[i].userName;
                // The displayed rank is the list position plus one, not the entry's rankNo; the
                // suffix is always "th".
                indexList[i].rank.text = (i + 1).ToString() + "th";
                indexList[i].date.text = tempRankList.rankList[i].insertTime;
                indexList[i].point.text = pointName1 + tempRankList.rankList[i].point + pointName2;
                indexList[i].stage.text = tempRankList.rankList[i].point2 + " STAGE";
                indexList[i].country.text = tempRankList.rankList[i].countryCode;
                indexList[i].countrySprite.spriteName = tempRankList.rankList[i].countryCode.ToUpper();
                // The stage count is only visible on the plain star rankings, and only when it is
                // above zero.
                indexList[i].stage.alpha = (!badgeFlag && !strokeFlag && !cageLevelFlag && (tempRankList.rankList[i].point2 > 0) ? 1.0f : 0);

                if (tempRankList.rankList[i].iconId > 0)
                {
                    indexList[i].animalIcon.spriteName = "chara_" + tempRankList.rankList[i].iconId + "_1";
                }
                indexList[i].userId = tempRankList.rankList[i].userId;

                // Hides the visit button on the player's own row.
                indexList[i].visitButton.SetActive(tempRankList.rankList[i].userId != SaveData.instance.data.user_id);
			}

			vecTemp = indexList[i].transform.localPosition;

			// Each row is placed indexHeight below the previous one: with the template at y = 0,
			// row 2 ends up at y = -180.
			vecTemp.y = indexOriginal.transform.localPosition.y + (i * indexHeight);

			indexList[i].transform.localPosition = vecTemp;
		}

		// Hides the template after cloning so it is not shown as an extra row.
		indexOriginal.gameObject.SetActive(false);
		indexListObject.SetActive(true);

	}
    /// <summary>
    /// Row recycling for the scroll view. When the panel has moved vertically, rows pushed past
    /// limitTop or limitBottom are moved to the other end and topIndex is shifted; then every row
    /// is refilled from entries starting at topIndex.
    /// </summary>
    void Switch()
    {
        tempRankList = GetRankList();
        // Nothing to do until a list exists, rows have been built and all scroll references are
        // assigned.
        if ((tempRankList == null) || (tempRankList.rankList == null) ||
            (indexList == null || indexList.Count <= 0) ||
            (panel == null) || (limitTop == null) || (limitBottom == null))
        {
            return;
        }

        var pointName1 = starRankingFlag ? "★" : string.Empty;
        var pointName2 = starRankingFlag ? string.Empty : string.Empty;
        SetStrokePointName(ref pointName1, ref pointName2);

        // Difference between this frame's panel position and the last one; a positive y means the
        // content moved up.
        Vector3 panelOffset = panel.transform.localPosition - oldPnaelPosition;
        oldPnaelPosition = panel.transform.localPosition;
        // Without vertical movement, rows are neither moved nor refilled.
        if (panelOffset.y == 0)
        {
            return;
        }


        // Copy of the rows, sorted further down by position so that entries can be assigned in
        // screen order.
        RankingIndex[] indexListForSort = new RankingIndex[indexList.Count];
        for (int i = 0, Max = indexList.Count; i < Max; ++i)
        {
            if (indexList[i] == null)
            {
                continue;
            }

            // 非アクティブのやつがある場合はまだ初期化中だと思われるので、処理を飛ばす
            if (!indexList[i].gameObject.activeSelf)
            {
                return;
            }

            indexListForSort[i] = indexList[i];
        }

        // 全てのオブジェクトを一番上もしくは一番下に持ってくる。
        for (int i = 0, Max = indexList.Count; i < Max; ++i)
        {
            // 一番上と一番下を初期化。
            GameObject topObj = null;
            GameObject bottomObj = null;

            // Finds the highest and lowest rows by local y; this is repeated after each move
            // because a move changes both extremes.
            for (int j = 0, Max_j = indexList.Count; j < Max_j; ++j)
            {
                if (indexList[j] == null)
                {
                    continue;
                }

                // 各オブジェクトをY座標の値で判定する。
                // 一番上
                if ((topObj == null) || (topObj.transform.localPosition.y < indexList[j].transform.localPosition.y))
                {
                    topObj = indexList[j].gameObject;
                }
                // 一番下
                if ((bottomObj == null) || (bottomObj.transform.localPosition.y > indexList[j].transform.localPosition.y))
                {
                    bottomObj = indexList[j].gameObject;
                }
            }

            // どちらもNullだった場合は処理を終える。
            if (topObj == null || bottomObj == null)
            {
                return;
            }

            // オブジェクトが上にいる場合。
            if (tempRankList.rankList.Length > topIndex + Max && panelOffset.y > 0)
            {
                // Scrolling up while entries remain below the last row: a row above limitTop goes
                // one step below the bottom row. With 50 entries and 20 rows, this stops once
                // topIndex reaches 30, since 50 > 30 + 20 is then false.
                if (topObj.transform.position.y > limitTop.transform.position.y)
                {
                    topObj.transform.localPosition = bottomObj.transform.localPosition + offset;

                    topIndex++;

                    continue;
                }
            }
            // オブジェクトが下にいる場合。
            if (0 < topIndex && panelOffset.y < 0)
            {
                // Scrolling down while topIndex is above zero: a row below limitBottom goes one
                // step above the top row.
                if (bottomObj.transform.position.y < limitBottom.transform.position.y)
                {
                    bottomObj.transform.localPosition = topObj.transform.localPosition - offset;

                    topIndex--;
                }
            }
        }

        // Orders the rows by their local y with a bubble sort, then fills them in that order with
        // consecutive entries starting at topIndex.
        if (indexListForSort != null || indexListForSort.Length > 0)
        {
            for (int i = 0, Max = indexList.Count; i < Max; ++i)
            {
                for (int j = 0, Max_j = Max - 1; j < Max_j; ++j)
                {
                    if (indexListForSort[j] == null || indexListForSort[j + 1] == null)
                    {
                        continue;
                    }

                    if (indexListForSort[j].transform.localPosition.y <= indexListForSort[j + 1].transform.localPosition.y)
                    {
                        continue;
                    }

                    RankingIndex swapTemp = indexListForSort[j];
                    indexListForSort[j] = indexListForSort[j + 1];
                    indexListForSort[j + 1] = swapTemp;
                }
            }

            int num = topIndex;
            for (int i = 0, Max_i = indexListForSort.Length ; i < Max_i; ++i)
            {
                // Stops when entries run out, so rows past the end of the list keep their old
                // contents.
                if (tempRankList.rankList.Length <= num)
                {
                    break;
                }

                if (indexListForSort[i] == null || !indexListForSort[i].gameObject.activeSelf)
                {
                    continue;
                }

                indexListForSort[i].playerName.text = tempRankList.rankList[num].userName;
                indexListForSort[i].rank.text = (num + 1).ToString() + "th";
                indexListForSort[i].date.text = tempRankList.rankList[num].insertTime;
                indexListForSort[i].point.text = pointName1 + tempRankList.rankList[num].point + pointName2;
                indexListForSort[i].stage.text = tempRankList.rankList[num].point2 + " STAGE";
                indexListForSort[i].country.text = tempRankList.rankList[num].countryCode;
                indexListForSort[i].countrySprite.spriteName = tempRankList.rankList[num].countryCode.ToUpper();
                indexListForSort[i].stage.alpha = (!badgeFlag && !strokeFlag && !cageLevelFlag && (tempRankList.rankList[num].point2 > 0) ? 1.0f : 0);

                if (tempRankList.rankList[num].iconId > 0)
                {
                    indexListForSort[i].animalIcon.spriteName = "chara_" + tempRankList.rankList[num].iconId + "_1";
                }
                indexListForSort[i].userId = tempRankList.rankList[num].userId;

                indexListForSort[i].visitButton.SetActive(tempRankList.rankList[num].userId != SaveData.instance.data.user_id);
                ++num;
            }
        }
    }
    /// <summary>
    /// Scrolls back to the start: topIndex 0, panel at the origin, and the clip offset captured in
    /// Start. oldPnaelPosition is zeroed too, so the next Switch sees no movement.
    /// </summary>
    public void InitPanel()
    {
        topIndex = 0;
        oldPnaelPosition = new Vector3();
        panel.transform.localPosition = Vector3.zero;
        panel.clipOffset = clipOffset;
    }
    #endregion
    /// <summary>
    /// Selects the Today period and refreshes the current tab without switching it.
    /// </summary>
    void StartTab()
    {
        period = Period.Today;

        SwitchTab(string.Empty);
    }
    /// <summary>
    /// Applies a tab change and then loads data. "Star" or "World" flips starRankingFlag and clears
    /// the caches, but selecting the tab already shown returns without reloading; any other name
    /// just refreshes the overlays and loads.
    /// </summary>
    private void SwitchTab(string tabName)
    {
        switch (tabName)
        {
            case "Star":
                {
                    if (starRankingFlag == true)
                    {
                        return;
                    }

                    starRankingFlag = true;
                    SetRankListNull();
                    break;
                }
            case "World":
                {
                    if (starRankingFlag == false)
                    {
                        return;
                    }

                    starRankingFlag = false;
                    SetRankListNull();
                    break;
                }
        }

        // The star tab hides the period selector and the self-rank line is filled by
        // SetRankingData; the world tab shows the period selector and hides the self-rank line.
        if (starRankingFlag == true)
        {
            if (starFilter.activeSelf == true)
            {
                starFilter.SetActive(false);
            }
            if (worldFilter.activeSelf == false)
            {
                worldFilter.SetActive(true);
            }

            if (periodGameobject.activeSelf == true)
            {
                periodGameobject.SetActive(false);
            }
        }
        else
        {
            if (starFilter.activeSelf == false)
            {
                starFilter.SetActive(true);
            }
            if (worldFilter.activeSelf == true)
            {
                worldFilter.SetActive(false);
            }

            if (periodGameobject.activeSelf == false)
            {
                periodGameobject.SetActive(true);
            }

			if (selfRankGameObject.activeSelf == true) {
				selfRankGameObject.SetActive(false);
			}
        }

        // Each period overlay is hidden only for the selected period in world mode; in star mode
        // all three stay shown.
        if ((starRankingFlag == false) && (period == Period.Yesterday))
        {
            if (yesterdayFilter.activeSelf == true)
            {
                yesterdayFilter.SetActive(false);
            }
        }
        else
        {
            if (yesterdayFilter.activeSelf == false)
            {
                yesterdayFilter.SetActive(true);
            }
        }

        if ((starRankingFlag == false) && (period == Period.Today))
        {
            if (todayFilter.activeSelf == true)
            {
                todayFilter.SetActive(false);
            }
        }
        else
        {
            if (todayFilter.activeSelf == false)
            {
                todayFilter.SetActive(true);
            }
        }

        if ((starRankingFlag == false) && (period == Period.All))
        {
            if (allFillter.activeSelf == true)
            {
                allFillter.SetActive(false);
            }
        }
        else
        {
            if (allFillter.activeSelf == false)
            {
                allFillter.SetActive(true);
            }
        }

		// Unlike LoadRanking, this does not set touchFlag, so it does not block other loads.
		if (starRankingFlag == false)
        {
            LoadWebData();
        }
        else
        {
            LoadWebDataStar();
        }
    }

    //Web通信
    void LoadWebData()
    {
        // A cached list is shown directly, with no request.
        if (GetRankList() != null)
        {
            SetRankingData();
            return;
        }

		// World ranking request with the device, its country and the selected period's ordinal.
		JsonOperation newOperation = JsonManager.Create(
            URL.LoadRankingList, LoadWebDataSuccess, LoadWebDataFailure, null,
            new string[] {
            "device_id", Global.deviceId,
            "country_code", Global.country,
            "period", ((int)period).ToString(),
            "sort_type", "2"
            });
        newOperation.Start();
        // Shows "Loading..." with the touch filter on until a callback closes or replaces the
        // message.
        OpenMessageWindow("Loading...", true);
    }
    /// <summary>
    /// Star-style request: the same cache check as LoadWebData, then one endpoint and parameter set
    /// per ranking kind, chosen in the same priority order as GetRankList.
    /// </summary>
    void LoadWebDataStar()
    {
        if (GetRankList() != null)
        {
            SetRankingData();
            return;
        }

		if (badgeFlag)
		{
			JsonOperation newOperation = JsonManager.Create(
				URL.LoadBadgeRankingList, LoadWebDataSuccess, LoadWebDataFailure, null,
				new string[] {
				"device_id", Global.deviceId,
				"sort_type", "2"
				});
			newOperation.Start();
			OpenMessageWindow("Loading...", true);
		}
        else if (strokeFlag)
        {
            // Category is the stroke type ordinal plus one (Stroke 1, Eat 2); date_type is the
            // DateType ordinal (Today 0, Yesterday 1, OneWeek 2).
            JsonOperation newOperation = JsonManager.Create(
                URL.LoadNadeEsaRank, LoadWebDataSuccess, LoadWebDataFailure, null,
                new string[] {
                "device_id", Global.deviceId,
                "category_id", ((int)strokeType + 1).ToString(),
                "date_type", ((int)dateType).ToString()
                });
            newOperation.Start();
            OpenMessageWindow("Loading...", true);
        }
        else if (cageLevelFlag)
        {
            JsonOperation newOperation = JsonManager.Create(
                URL.LoadUserRank2, LoadWebDataSuccess, LoadWebDataFailure, null,
                new string[] {
                "device_id", Global.deviceId,
                "category_id", "3"
                });
            newOperation.Start();
            OpenMessageWindow("Loading...", true);
        }
        else if (WorldManager.worldMode == WorldManager.Mode.Normal || WorldManager.worldMode == WorldManager.Mode.Difficult)
        {
            // Normal mode sends category "2" and Difficult sends "1", the same mapping
            // SetScoreNewVersion uses when uploading.
            JsonOperation newOperation = JsonManager.Create(
                URL.LoadUserRank2, LoadWebDataSuccess, LoadWebDataFailure, null,
                new string[] {
                "device_id", Global.deviceId,
                "category_id", (WorldManager.worldMode != WorldManager.Mode.Normal) ? "1" : "2"
                });
            newOperation.Start();
            OpenMessageWindow("Loading...", true);
        }
        else if (WorldManager.worldMode == WorldManager.Mode.Event1)
        {
            // Without an event id there is nothing to query, so it goes straight to the failure
            // path, which also clears touchFlag.
            if (EventRankingManager.EventId < 0)
            {
                LoadWebDataFailure(null);
                return;
            }

            JsonOperation newOperation = JsonManager.Create(
                URL.LoadEventUserRank, LoadWebDataSuccess, LoadWebDataFailure, null,
                new string[] {
                "device_id", Global.deviceId,
                "event_id", EventRankingManager.EventId.ToString(),
                "type_id", "12"
                });
            newOperation.Start();
            OpenMessageWindow("Loading...", true);
        }
    }
    void LoadWebDataSuccess(JsonOperation jo)
    {
        // The plain event ranking comes back in its own format and is converted; every other kind
        // parses straight into a RankList.
        if (!badgeFlag && !strokeFlag && !cageLevelFlag && WorldManager.worldMode == WorldManager.Mode.Event1)
        {
            // Cleared first so a list left over from before cannot hide a conversion that stored
            // nothing.
            tempRankList = null;
            SetRankListFromRankListEvent(jo.GetJson<RankListEvent>());

            if (tempRankList == null)
            {
                LoadWebDataFailure(jo);
                return;
            }

            // Only successful fetches restart the reload timer.
            successTime = DateTime.Now;
            SetRankingData();
        }
        else
        {
            SetRankList(jo.GetJson<RankList>());

            if (tempRankList == null)
            {
                LoadWebDataFailure(jo);
                return;
            }

            successTime = DateTime.Now;
            SetRankingData();
        }
    }
    /// <summary>
    /// Shows the current list: it clears the load lock, fills the reload note and self-rank lines,
    /// rebuilds the rows, closes the message window and marks the window open.
    /// </summary>
    void SetRankingData()
    {
        touchFlag = false;

        tempRankList = GetRankList();
        if (tempRankList == null)
        {
            return;
        }

		selfRank = tempRankList.selfRank;
		// The literal 10 in the reload note is separate from reloadTime; changing one does not
		// change the other.
		int count = 10;
		reloadLabel.text = LocalizationCustom.Get("462", LocalizationCustom.LocalizeType.Normal) + count + LocalizationCustom.Get("463", LocalizationCustom.LocalizeType.Normal);

		if (starRankingFlag == true) {
			// A rank is shown only when the server gave a positive rank and the player has at
			// least one star; otherwise the fallback text is shown.
			if (selfRank > 0 && WorldManager.getStageStarsNum() > 0) {
				selfRankLabel.text = GetRankText() + LocalizationCustom.Get("625", LocalizationCustom.LocalizeType.Normal) + " : [FF88CC]" + selfRank + LocalizationCustom.Get("465", LocalizationCustom.LocalizeType.Normal);
			} else {
				selfRankLabel.text = GetRankText() + LocalizationCustom.Get("462", LocalizationCustom.LocalizeType.Normal) + " : [FF88CC]" + LocalizationCustom.Get("466", LocalizationCustom.LocalizeType.Normal);
			}

			if (selfRankGameObject.activeSelf == false) {
				selfRankGameObject.SetActive (true);
			}
		}
		
        int selfScore = 0;

        if (badgeFlag)
        {
            selfScore = tempRankList.selfScore;
            // The saved badge count is raised to the server value when the server's is higher,
            // never lowered.
            if (selfScore > 0 && SaveData.instance.data.badgeNum < selfScore)
            {
                SaveData.instance.data.badgeNum = selfScore;
            }
        }
        else if (strokeFlag)
        {
            selfScore = tempRankList.selfScore;
        }
        else if (cageLevelFlag)
        {
            selfScore = 0;
        }
        else
        {
            // The plain star rankings show the player's local star total rather than the server's
            // score.
            selfScore = WorldManager.getStageStarsNum();
        }

        // Negative scores are shown as 0.
        if (tempRankList.selfScore < 0)
        {
            tempRankList.selfScore = 0;
        }
        if (selfScore < 0)
        {
            selfScore = 0;
        }

        selfScoreLabel.text = selfScore.ToString();
        CreateIndexList();
        CloseMessageWindow();
        // Marks the message window panel as open; Update keys on that panel being active.
        messageWindowPanel.openFlag = true;

        SetStrokeButton();
    }
    /// <summary>
    /// Clears the load lock so the user can retry, and shows the error without the touch filter.
    /// </summary>
    void LoadWebDataFailure(JsonOperation jo)
    {
        touchFlag = false;
        messageWindowPanel.openFlag = true;
        OpenMessageWindow("Network error", false);
    }
    #region messageWindow
    /// <summary>
    /// Shows the message window; the touch filter is switched on only for messages that should
    /// block input, such as "Loading...".
    /// </summary>
    void OpenMessageWindow(string message, bool fillterFlag)
    {
        if (messageWindow.activeSelf == false)
        {
            messageWindow.SetActive(true);
        }
        if (touchFillter.activeSelf != fillterFlag)
        {
            touchFillter.SetActive(fillterFlag);
        }
        messageText.text = message;
    }
    /// <summary>
    /// Hides the message and leaves the touch filter active.
    /// </summary>
    void CloseMessageWindow()
    {
        messageWindow.SetActive(false);
        touchFillter.SetActive(true);
    }
    #endregion
    private void TouchBackButton()
    {
		if (stageSelectToRankingFlag) {
			SceneManager2.instance.Load ("StageSelect000");
		} else {
			SceneManager2.instance.Load ("ModeSelect");
		}
    }
    /// <summary>
    /// Uploads the star score once per app run for each of Normal and Difficult mode; other modes
    /// send nothing.
    /// </summary>
    public static void InitSetScoreNewVersion()
    {
        var isSave = (WorldManager.worldMode == WorldManager.Mode.Normal && !NormalStarSave) ||
                     (WorldManager.worldMode == WorldManager.Mode.Difficult && !DifficultStarSave);
        if (isSave)
        {
            SetScoreNewVersion();
        }
    }
    /// <summary>
    /// Sends the current mode's star total and star count without callbacks; the guard flag is set
    /// right after the request starts, whatever its outcome.
    /// </summary>
    public static void SetScoreNewVersion()
    {
        if (WorldManager.worldMode == WorldManager.Mode.Normal ||
            WorldManager.worldMode == WorldManager.Mode.Difficult)
        {
            JsonOperation newOperation = JsonManager.Create(
                URL.UpdateUserScore2,
                new string[] {
                "device_id", Global.deviceId,
                "category_id", (WorldManager.worldMode != WorldManager.Mode.Normal) ? "1" : "2",
                "user_score", WorldManager.getStageStarsNum(WorldManager.worldMode).ToString(),
                "user_score2", WorldManager.GetStageStarsCount().ToString()
                });
            newOperation.Start();

            if (WorldManager.worldMode == WorldManager.Mode.Normal)
            {
                NormalStarSave = true;
            }
            else if (WorldManager.worldMode == WorldManager.Mode.Difficult)
            {
                DifficultStarSave = true;
            }
        }
        
    }

    // 日付をテキストに変換して返す
    private string GetDateText(DateType dateType, LocalizationCustom.LocalizeType localizeType)
    {
        // Maps a DateType to its localized label; Max or any other value gives an empty string.
        switch (dateType)
        {
            case DateType.Today:
                return LocalizationCustom.Get("280", localizeType);
            case DateType.Yesterday:
                return LocalizationCustom.Get("281", localizeType);
            case DateType.OneWeek:
                return LocalizationCustom.Get("282", localizeType);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Cell of strokeRankList for the current dateType and strokeType; Max values read as null and
    /// ignore writes, so the array index stays in range.
    /// </summary>
    public static RankList StrokeRankList
    {
        get
        {
            if (dateType == DateType.Max || strokeType == StrokeType.Max)
            {
                return null;
            }
            return strokeRankList[ dateType.GetHashCode(), strokeType.GetHashCode() ];
        }
        set
        {
            if (dateType == DateType.Max || strokeType == StrokeType.Max)
            {
                return;
            }
            strokeRankList[ dateType.GetHashCode(), strokeType.GetHashCode() ] = value;
        }
    }

    // 抜け殻/食材のランキングのスコアのボタンを設定
    private void SetStrokeButton()
    {
        // For dateType Yesterday (1), prev shows Today ((1+2)%3 = 0) and next shows OneWeek
        // ((1+1)%3 = 2).
        prevLabel.text = GetDateText((DateType)(((int)dateType + 2) % 3), LocalizationCustom.LocalizeType.Button);  // 0 -> 2 -> 1 -> 0...
        nextLabel.text = GetDateText((DateType)(((int)dateType + 1) % 3), LocalizationCustom.LocalizeType.Button);  // 0 -> 1 -> 2 -> 0...
        strokeTypeLabel.text = GetStrokeTypeText(true);
    }

    // ランキングのラベルで使用する日付のテキストを返す
    private string GetRankText()
    {
        // The stroke ranking labels the self rank with its date; the others use one fixed text.
        if (strokeFlag)
        {
            return GetDateText(dateType, LocalizationCustom.LocalizeType.Normal);
        }
        return LocalizationCustom.Get("283", LocalizationCustom.LocalizeType.Normal);
    }

    // ストローク/食材ランキングのポイント部分の表記設定
    private void SetStrokePointName(ref string pointName1, ref string pointName2)
    {
        // Only stroke mode changes the names; the callers' star defaults stay otherwise.
        if (strokeFlag)
        {
            pointName1 = string.Empty;
            pointName2 = GetStrokeTypeText(false);
        }
    }

    // テキストをStrokeTypeに入っている値に応じて返す
    private string GetStrokeTypeText(bool offset)
    {
        // With offset true, the text for the other type is returned: Stroke (0) gives (0+1)%2 = 1,
        // the Eat text.
        if (strokeType == StrokeType.Max)
        {
            return string.Empty;
        }
        int typeIndex = ((int)strokeType + (offset ? 1 : 0)) % 2;
        switch ((StrokeType)typeIndex)
        {
            case StrokeType.Stroke:
                return LocalizationCustom.Get("57", LocalizationCustom.LocalizeType.Button);
            case StrokeType.Eat:
                return LocalizationCustom.Get("56", LocalizationCustom.LocalizeType.Button);
            default:
                return string.Empty;
        }
    }
    #region cage
    public static void InitSetScoreCageLevel()
    {
        // The cage-level score is only sent when the active scene is named "Cage".
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Cage")
        {

            SetScoreCageLevel();
        }
    }
    public static void SetScoreCageLevel()
    {

    }
    #endregion
#endregion
}
