/*
 * Drives the battle-event panel. On Start it locks the event buttons, then asks the server for
 * event info. If the event is active, the reply unlocks the buttons, puts the rival's data into
 * StageModeManager, clamps the stage settings and opens the Gift tab. Three tabs (HowTo, Star
 * ranking, Gift rewards) each fill their window from a JsonManager request whose success or
 * failure callback also closes the shared "Loading..." message window. Ranking lists and rewards
 * are cached in static fields, which are cleared when the event id changes, when a score is sent,
 * or when a cached ranking is more than ten minutes old. The ranking view builds at most 20 row
 * objects, and Update's Switch moves and refills them as the panel scrolls.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System;
using System.IO;
using ObveZa.MonoBehaviour.WWW.Json;

public class BattleEventRankingManager : MonoBehaviour
{
    /// <summary>
    /// Shape of the ranking reply read by jo.GetJson. Entry i of eventRankList is shown as rank
    /// i+1, and selfRankDto carries the requesting device's own entry.
    /// </summary>
    [System.Serializable]
    public class RankListEvent
    {
        /// <summary>
        /// May be null. CreateIndexList treats a null entry or a null deviceId as "no own rank",
        /// and SetRankingData then uses -1.
        /// </summary>
        public SelfRank selfRankDto;
        [System.Serializable]
        public class SelfRank
        {
            public string deviceId;
            public int userRank;
            public string userName;
            public string countryCode;
            public string updateDatetime;
            public int userValue;
        }

        /// <summary>
        /// Entries may be null. Entries whose userValue is 0 get no row in CreateIndexList.
        /// </summary>
        public EventUserRankList[] eventRankList;
        [System.Serializable]
        public class EventUserRankList
        {
            public string deviceId;
            public int userRank;
            public string userName;
            public string countryCode;
            public string updateDatetime;
            public int userValue;
        }
    }

    //イベント情報に使用
    [System.Serializable]
    public class EventInformation
    {
        /// <summary>
        /// CheckEventSuccess prefers eventInfoBean and falls back to eventInfoBean2 only when the
        /// first is null.
        /// </summary>
        public EventInfoDto eventInfoBean;
        public EventInfoDto eventInfoBean2;
        [System.Serializable]
        public class EventInfoDto
        {
            public int eventId;
            public string eventName;
            /// <summary>
            /// When no rival is assigned, rankingType02 and rankingType03 set the random rival
            /// score in CheckEventSuccess.
            /// </summary>
            public int rankingType01;
            public int rankingType02;
            public int rankingType03;
            public string eventStartDatetime;
            public string eventEndDatetime;
            public string ttlStartDatetime;
            public string ttlEndDatetime;
            public string ttlStartDatetimeEn;
            public string ttlEndDatetimeEn;
            public string description01;
            public string description02;
            public string description03;
            public int rewardFlag;
            /// <summary>
            /// A value of 1 or more marks the event active. Anything lower sends CheckEventSuccess
            /// down the failure path.
            /// </summary>
            public int activeFlag;
            // ###### 英語対応　↓　######
            public string eventNameEn;
            public string description01En;
            public string description02En;
            public string description03En;
            /// <summary>
            /// CheckEventSuccess reads these four as stage height, width, time and block colour
            /// count, and replaces out-of-range values with these same defaults.
            /// </summary>
            public int eventState01 = 9;
            public int eventState02 = 9;
            public int eventState03 = 60;
            public int eventState04 = 5;
        }
        /// <summary>
        /// CheckEventSuccess copies maxScore2 into CurrentScore. isTtlStart 0 locks the play
        /// button, and isSunday 1 is one of the conditions for showing the balloon.
        /// </summary>
        public int maxScore;
        public int maxScore2;
        public int isTtlStart;
        public int isSunday;
        /// <summary>
        /// A rivalId of 0 or less means no rival, and CheckEventSuccess then makes up a random
        /// score and cat.
        /// </summary>
        public int rivalId;
        public int rivalScore;
        public string rivalName;
        public int rivalCatId;
        public int rivalBedId;
    }

    //報酬情報に使用
    [System.Serializable]
    public class EventReward
    {
        public EventRewardDto[] eventRewardList;
        [System.Serializable]
        public class EventRewardDto
        {
            public int id;
            public string eventId;
            public int rankingCatId;
            /// <summary>
            /// CreateRewardIndex paints the reward icon black for this value.
            /// </summary>
            public int rankingStatus01; //順位で-1を入れる
            /// <summary>
            /// The Gift tab label shows only ptNeededEnd in stage-event mode, and the range from
            /// ptNeededStart to ptNeededEnd otherwise.
            /// </summary>
            public int ptNeededStart;
            public int ptNeededEnd;
            public int presentCatId;
            public int presentId;
            public int presentVolume;
            public string description;
            public string descriptionEn;
        }
    }
    /// <summary>
    /// -1 means no active event, and LoadWebDataStar and LoadWebDataReward go straight to their
    /// failure handlers while it is negative. It is static, so its value outlives this component.
    /// </summary>
    public static int EventId = -1;
    /// <summary>
    /// Records which event the static ranking and reward caches belong to. When a different id
    /// arrives, CheckEventSuccess clears both caches.
    /// </summary>
    public static int EventIdTemp = -1;
    /// <summary>
    /// Scratch vector used to set a row's position in CreateIndexList.
    /// </summary>
    private Vector3 vecTemp;
    public MessageWindow eventWindow;
    public UISprite howToTabSprite;
    public UISprite howToTabLabelSprite;
    public UISprite giftTabSprite;
    public UISprite giftTabLabelSprite;
    public UISprite rankTabSprite;
    public UISprite rankTabLabelSprite;

    //def = 0 ,star = 1,gift = 2, max = 3で使用
    enum TabMode
    {
        /// <summary>
        /// Max is the starting value, so the first SwitchTab call goes ahead whichever tab it asks
        /// for.
        /// </summary>
        HowTo = 0,
        Star = 1,
        Gift = 2,
        Max = 3,
    }

    /// <summary>
    /// Blocks SetRanking from running again while a ranking load is pending. SetRankingData and
    /// LoadWebDataFailure clear it.
    /// </summary>
    [SerializeField]
    bool touchFlag = false;

    /// <summary>
    /// Template row. It is cloned once per shown entry and hidden again once the list is built.
    /// </summary>
    public RankingIndex indexOriginal;
    public RankingIndex indexSelf;
    public GameObject rankingButton;

    private TabMode tabMode = TabMode.Max;
    /// <summary>
    /// Chooses which static list rankList reads and writes, and the type_id sent to the server ("1"
    /// for last week).
    /// </summary>
    private bool lastWeek;
    private List<RankingIndex> indexList = new List<RankingIndex>();

    /// <summary>
    /// Static so the download outlives the panel. SetRankListNull clears both weeks.
    /// </summary>
    private static RankListEvent eventRankList;
    private static RankListEvent eventRankListLastWeek;
    /// <summary>
    /// Snapshot of the list the rows were built from. Switch reads it to refill rows while
    /// scrolling and does nothing while it is null.
    /// </summary>
    private RankListEvent tempRankList;
    [SerializeField]
    private UILabel thisWeekLabel;
    [SerializeField]
    private UILabel lastWeekLabel;
    /// <summary>
    /// Time of the last successful ranking download, checked against reloadTime in SetRanking.
    /// </summary>
    private static DateTime successTime;
    public UILabel reloadLabel;

    //順位
    public int selfRank = -1;
    //順位の数
    private int rankNum = 0;

    public MessageWindow rankingWindow;
    public UILabel selfRankLabel;

    /// <summary>
    /// Ten minutes, in seconds.
    /// </summary>
    private const int reloadTime = 600;

    /// <summary>
    /// Does nothing in the "Cage" scene or in Event1 world mode. Otherwise it first captures
    /// clipOffset for later InitPanel resets, then locks the buttons, then starts the event-info
    /// request.
    /// </summary>
    private void Start()
    {
        StageModeManager.BattleFlag = false;
        //牛舎ではイベントを非表示にする
        if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Cage")
        {
            return;
        }

        if(WorldManager.worldMode == WorldManager.Mode.Event1)
        {
            return;
        }
        clipOffset = panel.clipOffset;
        // Passing null puts every event button into the locked state without clearing
        // CityHeader.BattleEventWindowStartOpen; that flag is only cleared on a real request
        // failure.
        CheckEventFailure(null);
        CheckEvent();
        StartTab();
        StartMessageWindow();
        // The level-lock sprite shows for new users below level 15. CheckEventSuccess checks
        // whether it is active before showing the balloon.
        eventButtonLevelLockSprite.gameObject.SetActive(SaveData.instance.data.newUser == 1 && SaveData.instance.data.level < 15);
    }

    //lastWeekによる切り替え
    private void SetRankingWeek()
    {
        SetRanking(lastWeek);
    }
    private void SetRankingLastWeek()
    {
        SetRanking(true);
    }
    private void SetRankingThisWeek()
    {
        SetRanking(false);
    }
    //先週今週によるリスト切り替えと表示
    private void SetRanking(bool lastWeek)
    {
        if (touchFlag)
        {
            return;
        }
        touchFlag = true;

        this.lastWeek = lastWeek;

        //一定時間(10min)が過ぎるとリストをnullにする
        if (rankList != null)
        {

            var nowTime = DateTime.Now;
            if ((nowTime - successTime).TotalSeconds > reloadTime)
            {
                SetRankListNull();
            }
        }

        // The scroll position is reset before the rows are rebuilt from the top.
        InitPanel();
        LoadWebDataStar();
    }

    private void Update()
    {
        UpdateMessageWindow();
        UpdateEventButton();

        // Runs every frame, but returns at once unless the panel moved vertically since the last
        // frame.
        Switch();
    }

    //先週今週で切り替えるリスト変更
    private RankListEvent rankList
    {
        get
        {
            if (lastWeek)
            {
                return eventRankListLastWeek;
            }

            return eventRankList;
        }

        // Writes into whichever static list lastWeek selects at the moment of the call.
        set
        {
            if (lastWeek)
            {
                eventRankListLastWeek = value;
            }
            else
            {
                eventRankList = value;
            }
        }
    }

    /// <summary>
    /// Static so that SaveUserEventData can also drop the cached lists, including the badge
    /// ranking.
    /// </summary>
    private static void SetRankListNull()
    {
        eventRankList = null;
        eventRankListLastWeek = null;
        RankingManager.badgeRankList = null;
    }

    /// <summary>
    /// Rebuilds the ranking rows from rankList. It destroys the old rows, clones the template for
    /// each shown entry, and stacks the clones downward. It also fills the own-rank row, which
    /// stays hidden. If rankList is null it returns before touching the existing rows.
    /// </summary>
    public void CreateIndexList()
    {
        tempRankList = rankList;
        if (tempRankList == null)
        {
            return;
        }

        for (int i = 0; i < indexList.Count; i++)
        {
            ObveZa.Basic.GameObject.Destroy(indexList[i].gameObject);
        }
        indexList.Clear();

        // The template must be active so its clones are active; it is hidden again at the end.
        if (!indexOriginal.gameObject.activeSelf)
        {
            indexOriginal.gameObject.SetActive(true);
        }

        //取得して返ってきたリストの数を確認
        //※最大数を確認
        //変更値:20を使用
        rankNum = tempRankList.eventRankList.Length;
        // Example: 35 entries give 20 rows. Switch later shows entries past the 20th by refilling
        // the same rows as the user scrolls.
        if (rankNum > RankMax)
        {
            rankNum = RankMax;
        }

        string win = WinString();

        for (int i = 0; i < rankNum; i++)
        {
            //rankingNullデータ
            if (tempRankList.eventRankList[i] != null && tempRankList.eventRankList[i].userValue == 0)
            {
                continue;
            }

            GameObject obj = GameObject.Instantiate(indexOriginal.gameObject) as GameObject;
            obj.transform.parent = indexOriginal.transform.parent;
            obj.transform.localPosition = indexOriginal.transform.localPosition;
            obj.transform.localScale = indexOriginal.transform.localScale;

            indexList.Add(obj.GetComponent<RankingIndex>());
            // n counts only the rows actually created, so skipped entries leave no gap in the
            // layout.
            int n = indexList.Count - 1;

            if (tempRankList.eventRankList[i] != null)
            {
                indexList[n].name = "Index_" + i;
                indexList[n].playerName.text = tempRankList.eventRankList[i].userName;
                indexList[n].rank.text = (i + 1) + "th";
                indexList[n].date.text = tempRankList.eventRankList[i].updateDatetime;
                indexList[n].point.text = tempRankList.eventRankList[i].userValue.ToString() + win;

                indexList[n].country.text = tempRankList.eventRankList[i].countryCode;
                indexList[n].countrySprite.spriteName = tempRankList.eventRankList[i].countryCode.ToUpper();
            }

            vecTemp = indexList[n].transform.localPosition;
            // indexHeight is -90, so with n = 3 the row sits 270 units below the template.
            vecTemp.y = indexOriginal.transform.localPosition.y + n * indexHeight;
            indexList[n].transform.localPosition = vecTemp;
        }
        // The own-rank row is filled only when the server sent a deviceId. It is hidden in both
        // branches, and its rank is blank when userRank is 0 or less.
        if (tempRankList.selfRankDto != null && tempRankList.selfRankDto.deviceId != null)
        {
            indexSelf.playerName.text = tempRankList.selfRankDto.userName;
            indexSelf.rank.text = tempRankList.selfRankDto.userRank <= 0 ? string.Empty : tempRankList.selfRankDto.userRank + "th";
            indexSelf.date.text = tempRankList.selfRankDto.updateDatetime;
            indexSelf.point.text = tempRankList.selfRankDto.userValue.ToString() + win;

            indexSelf.country.text = tempRankList.selfRankDto.countryCode;
            indexSelf.countrySprite.spriteName = tempRankList.selfRankDto.countryCode.ToUpper();

            indexSelf.gameObject.SetActive(false);
        }
        else
        {
            // Without a usable own entry the row keeps only the name (if any) and shows a score of
            // "0".
            indexSelf.playerName.text = tempRankList.selfRankDto != null ? tempRankList.selfRankDto.userName : string.Empty;
            indexSelf.rank.text = string.Empty;
            indexSelf.date.text = string.Empty;
            indexSelf.point.text = "0";

            indexSelf.country.text = string.Empty;

            indexSelf.gameObject.SetActive(false);
        }

        indexOriginal.gameObject.SetActive(false);
    }

    /// <summary>
    /// Same spacing as indexHeight. Switch adds it to a row's position to move that row one slot
    /// past the current last row.
    /// </summary>
    private Vector3 offset = new Vector3(0.0f, -90.0f, 0.0f);

    private void StartTab()
    {
        // Only clones of the reward template are shown; the template itself stays hidden.
        rewardIndexOriginal.gameObject.SetActive(false);
    }
    /// <summary>
    /// Selecting the tab that is already current does nothing. HowTo reuses the stored event info
    /// without a request, Star resets the panel and loads the ranking, and Gift loads the rewards.
    /// Any other name is ignored.
    /// </summary>
    private void SwitchTab(string tabName)
    {

        switch (tabName)
        {
            case "HowTo":
                if (tabMode == TabMode.HowTo)
                {
                    return;
                }
                tabMode = TabMode.HowTo;
                hideOtherTab(howToTabSprite.gameObject);
                // Null is fine here because the success handler reads eventInfoCheck, not the
                // operation it is given.
                LoadWebDataInformationSuccess(null);
                break;

            case "Star":
                if (tabMode == TabMode.Star)
                {
                    return;
                }
                tabMode = TabMode.Star;
                hideOtherTab(rankTabSprite.gameObject);
                InitPanel();
                LoadWebDataStar();
                break;

            case "Gift":
                if (tabMode == TabMode.Gift)
                {
                    return;
                }
                tabMode = TabMode.Gift;
                hideOtherTab(giftTabSprite.gameObject);
                LoadWebDataReward();
                break;
        }
    }

    /// <summary>
    /// Greys out the HowTo and Gift tab sprites and hides their windows unless that tab is the
    /// chosen one. For the ranking tab this only closes its window; its sprite colours are left as
    /// they are.
    /// </summary>
    private void hideOtherTab(GameObject mainObject)
    {
        if (mainObject != howToTabSprite.gameObject)
        {
            howToTabSprite.color = Color.gray;
            howToTabLabelSprite.color = Color.gray;
            if (informationWindow)
            {
                informationWindow.SetActive(false);
            }
        }
        else
        {
            howToTabSprite.color = Color.white;
            howToTabLabelSprite.color = Color.white;
        }
        if (mainObject != rankTabSprite.gameObject)
        {
            if (rankingWindow)
            {
                rankingWindow.openFlag = false;
            }
        }
        if (mainObject != giftTabSprite.gameObject)
        {
            giftTabSprite.color = Color.gray;
            giftTabLabelSprite.color = Color.gray;
            if (rewardWindow)
            {
                rewardWindow.SetActive(false);
            }
        }
        else
        {
            giftTabSprite.color = Color.white;
            giftTabLabelSprite.color = Color.white;
        }
    }

    //イベントのstar情報読み込み
    private void LoadWebDataStar()
    {
        // Uses the cached list when there is one, so SetRankingData runs without a request.
        // Otherwise it requests the ranking for the selected week.
        if (EventId < 0)
        {
            LoadWebDataFailure(null);
            return;
        }
        if (rankList != null)
        {
            SetRankingData();
            return;
        }
        var jo = JsonManager.Create(URL.BLoadEventUserRank,
                                        LoadWebDataSuccess,
                                        LoadWebDataFailure,
                                        null,
                                        "device_id", Global.deviceId,
                                        "event_id", EventId.ToString(),
                                        "type_id", (lastWeek) ? "1" : "0"
                                        );
        jo.Start();

        // The touch filter is on, so a tap cannot close the loading message before the reply
        // arrives.
        OpenMessageWindow("Loading...", true);
    }

    private void LoadWebDataSuccess(JsonOperation jo)
    {
        // The setter puts the reply into the week chosen by lastWeek at the time the reply comes
        // back.
        rankList = jo.GetJson<RankListEvent>();

        if (rankList == null)
        {
            LoadWebDataFailure(jo);
            return;
        }

        // Start of the ten-minute window that SetRanking checks.
        successTime = DateTime.Now;

        SetRankingData();
    }

    private void SetRankingData()
    {
        // Clears the re-entry guard, fills the labels, opens the ranking window and builds the
        // rows.
        touchFlag = false;
        selfRank = rankList.selfRankDto != null ? rankList.selfRankDto.userRank : -1;

        const int ReloadTime = 600; // 10min

        // Prints 600/60 = 10 minutes between two localized fragments.
        reloadLabel.text = LocalizationCustom.Get("462", LocalizationCustom.LocalizeType.Normal) + ReloadTime/60 + LocalizationCustom.Get("463", LocalizationCustom.LocalizeType.Normal);

        string label = "";
        label = LocalizationCustom.Get(lastWeek ? "109" : "108", LocalizationCustom.LocalizeType.Normal);
        // A positive rank is printed inside a [0088FF] colour tag. A rank of 0 or less, including
        // the -1 used when there is no own entry, shows a localized placeholder instead.
        if (selfRank > 0)
        {
            selfRankLabel.text = label + LocalizationCustom.Get("625", LocalizationCustom.LocalizeType.Normal) + " : [0088FF]" + selfRank + LocalizationCustom.Get("465", LocalizationCustom.LocalizeType.Normal);
        }
        else
        {
            selfRankLabel.text = label + LocalizationCustom.Get("625", LocalizationCustom.LocalizeType.Normal) + " : [0088FF]" + LocalizationCustom.Get("466", LocalizationCustom.LocalizeType.Normal);
        }

        thisWeekLabel.text = LocalizationCustom.Get("110", LocalizationCustom.LocalizeType.Button);
        lastWeekLabel.text = LocalizationCustom.Get("111", LocalizationCustom.LocalizeType.Button);

        if (rankingWindow)
        {
            rankingWindow.openFlag = true;
        }

        CreateIndexList();

        CloseMessageWindow();
    }

    /// <summary>
    /// Clears the guard so the user can try again. It shows no error; it only closes the loading
    /// message.
    /// </summary>
    private void LoadWebDataFailure(JsonOperation jo)
    {
        touchFlag = false;
        CloseMessageWindow();
    }

    public GameObject messageWindow;
    public UILabel messageText;
    public GameObject touchFillter;

    //どこかをタッチしたらウインドウを閉じる
    private void StartMessageWindow()
    {
        CloseMessageWindow();
    }

    /// <summary>
    /// The filter is off only for error messages (OpenMessageWindow with false), and then any mouse
    /// or touch release closes the message.
    /// </summary>
    private void UpdateMessageWindow()
    {
        if (!touchFillter.activeSelf)
        {
            if (Input.GetMouseButtonUp(0))
            {
                CloseMessageWindow();
            }
        }
    }

    private void OpenMessageWindow(string message, bool fillterFlag)
    {
        messageWindow.SetActive(true);
        // The second argument chooses whether the window can be closed with a tap: false lets
        // UpdateMessageWindow close it.
        touchFillter.SetActive(fillterFlag);
        messageText.text = message;
    }

    private void CloseMessageWindow()
    {
        messageWindow.SetActive(false);
        // Turns the filter back on, so each later OpenMessageWindow call sets the tap behaviour
        // again.
        touchFillter.SetActive(true);
    }

    //howto表示
    public EventInformation EventInfo;
    /// <summary>
    /// Static copy of the player's maxScore2 from the last successful event check;
    /// CheckEventFailure sets it to 0.
    /// </summary>
    public static int CurrentScore;

    public GameObject informationWindow;
    public UILabel informationLabel;


    /// <summary>
    /// Set to false in CheckEventSuccess and CheckEventFailure. It chooses the reward label format
    /// and the branch taken in SetEventData.
    /// </summary>
    bool stageEventFlag = false;
    int eventDataNo = 0;

    private void LoadWebDataInformation()
    {
        // Same endpoint as CheckEvent, but its failure handler shows an error message instead of
        // locking the buttons.
        var jo = JsonManager.Create(URL.BLoadEventInfo,
                                        LoadWebDataInformationSuccess,
                                        LoadWebDataInformationFailure,
                                        null,
                                        "device_id", Global.deviceId
                                        );
        jo.Start();

        OpenMessageWindow("Loading...", true);
    }

    private void LoadWebDataInformationSuccess(JsonOperation jo)
    {
        // Leaves the loading message open when no event check has succeeded yet.
        if (eventInfoCheck == null)
        {
            return;
        }

        CloseMessageWindow();
        // When the reply had no event entry, the message closes but the information window stays
        // hidden.
        if (eventInfoDto == null)
        {
            return;
        }

        SetHowToLabel();

        if (!informationWindow.activeSelf)
        {
            informationWindow.SetActive(true);
        }
    }

    /// <summary>
    /// Rebuilds the How To text from the stored event info in the current language. A section
    /// heading is left out when its description is null, but the blank-line separators are always
    /// added.
    /// </summary>
    public void SetHowToLabel()
    {
        if (eventInfoDto == null)
        {
            return;
        }
        if (LocalizationCustom.Japanese(LocalizationCustom.LocalizeType.Normal) == true)
        {
            informationLabel.text = eventInfoDto.eventName
                + "\n\n◆イベント期間:\n" + eventInfoDto.ttlStartDatetime + " ～ " + eventInfoDto.ttlEndDatetime
                + "\n\n" + (eventInfoDto.description01 == null ? string.Empty : "◆説明:\n") + eventInfoDto.description01
                + "\n\n" + (eventInfoDto.description02 == null ? string.Empty : "◆ルール:\n") + eventInfoDto.description02
                + "\n\n" + (eventInfoDto.description03 == null ? string.Empty : "◆注意事項:\n") + eventInfoDto.description03
                + "\n\n"
                ;
        }

        else
            informationLabel.text = eventInfoDto.eventNameEn
                + "\n\nEvent period:\n" + eventInfoDto.ttlStartDatetimeEn + " ～ " + eventInfoDto.ttlEndDatetimeEn
                + "\n\n" + (eventInfoDto.description01En == null ? string.Empty : "◆Information:\n") + eventInfoDto.description01En
                + "\n\n" + (eventInfoDto.description02En == null ? string.Empty : "◆Rule:\n") + eventInfoDto.description02En
                + "\n\n" + (eventInfoDto.description03En == null ? string.Empty : "◆Notes:\n") + eventInfoDto.description03En
                + "\n\n"
                ;
    }

    private void LoadWebDataInformationFailure(JsonOperation jo)
    {
        // Shows an error message that a tap can close, then returns to the HowTo tab. SwitchTab
        // returns at once if HowTo is already current.
        OpenMessageWindow("Network error", false);

        SwitchTab("HowTo");
    }

    //読み込むだけ
    public static EventReward eventReward;
    /// <summary>
    /// Shown by SetGiftTab once reward rows exist or the cached rewards are reused.
    /// </summary>
    public GameObject rewardWindow;
    public RewardIndex rewardIndexOriginal;
    /// <summary>
    /// Opened by UpdateEventButton once the event window is open and versionUpFlag is set.
    /// </summary>
    public MessageWindow versionUpWindow;
    public UILabel updateText;
    bool versionUpFlag = false;

    private void LoadWebDataReward()
    {
        // When rewards are cached, rows are built only if none exist yet, so switching back to the
        // tab does not duplicate them.
        if (EventId < 0)
        {
            LoadWebDataRewardFailure(null);
            return;
        }
        if (eventReward != null)
        {
            if (rewardIndexList.Count <= 0)
            {
                CreateRewardIndex(eventReward);
            }
            SetGiftTab();
            return;
        }

        // Old rows are destroyed before a fresh request so that CreateRewardIndex lays out the new
        // rows from the first slot.
        for (int i = 0; i < rewardIndexList.Count; i++)
        {
            Destroy(rewardIndexList[i].gameObject);
        }
        rewardIndexList.Clear();

        var jo = JsonManager.Create(URL.BLoadEventRewards,
                                        LoadWebDataRewardSuccess,
                                        LoadWebDataRewardFailure,
                                        null,
                                        "device_id", Global.deviceId,
                                        "event_id", EventId.ToString()
                                        );
        jo.Start();

        OpenMessageWindow("Loading...", true);
    }

    private void LoadWebDataRewardSuccess(JsonOperation jo)
    {
        eventReward = jo.GetJson<EventReward>();

        // A reply that cannot be read closes the loading message without opening the reward
        // window.
        if (eventReward == null)
        {
            CloseMessageWindow();
            return;
        }

        CreateRewardIndex(eventReward);

        SetGiftTab();
    }

    private void SetGiftTab()
    {
        CloseMessageWindow();

        if (!rewardWindow.activeSelf)
        {
            rewardWindow.SetActive(true);
        }
    }

    private void LoadWebDataRewardFailure(JsonOperation jo)
    {
        OpenMessageWindow("Network error", false);
        // SwitchTab sets tabMode to Gift before it loads, so this call returns at once when the
        // failure came from the Gift tab's own load.
        SwitchTab("Gift");
    }

    /// <summary>
    /// Sends the same reward request with a different pair of callbacks and shows no loading
    /// message. The reply decides whether the play button can be used.
    /// </summary>
    private void LoadWebDataRewardOldMapEvent()
    {
        if (EventId < 0)
        {
            LoadWebDataRewardFailure(null);
            return;
        }

        for (int i = 0; i < rewardIndexList.Count; i++)
        {
            Destroy(rewardIndexList[i].gameObject);
        }
        rewardIndexList.Clear();

        var jo = JsonManager.Create(URL.BLoadEventRewards,
                                        LoadWebDataRewardSuccessOldMapEvent,
                                        LoadWebDataRewardFailureOldMapEvent,
                                        null,
                                        "device_id", Global.deviceId,
                                        "event_id", EventId.ToString()
                                        );
        jo.Start();
    }

    private void LoadWebDataRewardSuccessOldMapEvent(JsonOperation jo)
    {
        if (jo.GetJson<EventReward>() == null)
        {
            return;
        }

        eventReward = jo.GetJson<EventReward>();
        // Stays true only if the list is non-empty and every non-null entry has a positive
        // presentId. An entry with presentCatId 41 must also have a presentId no larger than
        // CatManager.CatMax. Any eventStageNo above 7 also makes it false.
        bool eventReward2 = true;
        if (eventReward.eventRewardList == null || eventReward.eventRewardList.Length <= 0)
        {
            eventReward2 = false;
        }
        else
        {
            for (int i = 0, n = eventReward.eventRewardList.Length; i < n; i++)
            {
                if (eventReward.eventRewardList[i] == null)
                {
                    continue;
                }

                if ((eventReward.eventRewardList[i].presentCatId == 41 && eventReward.eventRewardList[i].presentId > CatManager.CatMax) || eventReward.eventRewardList[i].presentId <= 0)
                {
                    eventReward2 = false;
                    break;
                }
            }
        }

        if (eventStageNo > 7)
        {
            eventReward2 = false;
        }

        // When the rewards pass the check, the play button follows eventPlayLock. When they fail
        // and play is not locked, versionUpFlag is set, and UpdateEventButton opens the version-up
        // window later.
        if (eventReward2)
        {
            playEventButtonLock.SetActive(eventPlayLock);
            playEventButtonBreathMove.enabled = !eventPlayLock;
            playEventButtonCollider.enabled = !eventPlayLock;
        }
        else if (!eventPlayLock)
        {
            versionUpWindow.text = LocalizationCustom.Get("467", LocalizationCustom.LocalizeType.Normal);
            updateText.text = LocalizationCustom.Get("468", LocalizationCustom.LocalizeType.Normal);
            versionUpFlag = true;
        }
    }

    /// <summary>
    /// A failed request leaves the play button state as it was.
    /// </summary>
    private void LoadWebDataRewardFailureOldMapEvent(JsonOperation jo)
    {

    }

    private void SendAppMarket()
    {
        Application.OpenURL(EventRankingManager.MarketURL);
    }

    //報酬リストによってボタン配置
    private const float rewardIndexHeight = 105.0f;
    /// <summary>
    /// Reward rows in creation order. SetGiftLabel relies on this order matching the non-null
    /// entries of the reward list.
    /// </summary>
    private List<RewardIndex> rewardIndexList = new List<RewardIndex>();

    //rankingStatus01が-1の場合 icon.color = Black
    private void CreateRewardIndex(EventReward data)
    {
        // Nothing is built and no labels are set when the reply or its list is null.
        if (data == null || data.eventRewardList == null)
        {
            return;
        }

        for (int i = 0; i < data.eventRewardList.Length; i++)
        {
            //ランキング報酬NULLで返ってきた場合
            if (data.eventRewardList[i] == null)
            {
                continue;
            }
            RewardIndex rewardIndex = Instantiate(rewardIndexOriginal) as RewardIndex;
            rewardIndex.transform.parent = rewardIndexOriginal.transform.parent;
            rewardIndex.transform.localScale = rewardIndexOriginal.transform.localScale;
            // Position uses the number of rows built so far, not i. Entries [a, null, b] put a at
            // the template position and b 105 units below it.
            rewardIndex.transform.localPosition = rewardIndexOriginal.transform.localPosition + (Vector3.down * rewardIndexHeight * rewardIndexList.Count);
            rewardIndex.gameObject.SetActive(true);

            rewardIndex.id = data.eventRewardList[i].id;
            rewardIndex.presentType = data.eventRewardList[i].presentCatId;
            rewardIndex.presentId = data.eventRewardList[i].presentId;
            rewardIndex.elementVolume = data.eventRewardList[i].presentVolume;
            rewardIndex.getCountLabel.text = rewardIndex.elementVolume.ToString();

            BuyDiamondWindow.SetSpriteName(rewardIndex.icon, (BuyDiamondWindow.Category)rewardIndex.presentType, rewardIndex.presentId, false);
            // An empty sprite name after the lookup means the category or id is unknown, and
            // NotSupport marks the row as unsupported.
            if (String.IsNullOrEmpty(rewardIndex.icon.spriteName))
            {
                BuyDiamondWindow.NotSupport(rewardIndex.icon, rewardIndex.itemNameLabel);
            }

            if (data.eventRewardList[i].rankingStatus01 == -1)
            {
                rewardIndex.icon.color = Color.black;
            }
            rewardIndexList.Add(rewardIndex);
        }
        // Labels are filled separately so the public overload can refresh them after a language
        // change without rebuilding the rows.
        SetGiftLabel(data);
    }

    //言語パック変更時の再読み込み用
    public void SetGiftLabel()
    {
        // Does nothing until rewards have been loaded.
        if (eventReward != null)
        {
            SetGiftLabel(eventReward);
        }
    }
    private void SetGiftLabel(EventReward data)
    {
        if (data == null || data.eventRewardList == null || rewardIndexList == null)
        {
            return;
        }

        string rank = string.Empty;
        string win = string.Empty;
        if (stageEventFlag)
        {
            rank = LocalizationCustom.Get("469", LocalizationCustom.LocalizeType.Normal);
            win = LocalizationCustom.Get("470", LocalizationCustom.LocalizeType.Normal);
        }
        else
        {
            rank = LocalizationCustom.Get("626", LocalizationCustom.LocalizeType.Normal);
            win = LocalizationCustom.Get("465", LocalizationCustom.LocalizeType.Normal);
        }

        // i walks the rows and j walks the entries, skipping null entries the same way
        // CreateRewardIndex did, so each row is paired with its own entry. With [a, null, b], row
        // 0 gets a, and for row 1 the while loop moves j from 1 to 2 and gives b.
        for (int i = 0, j = 0, n = rewardIndexList.Count; i < n; i++, j++)
        {
            while (j < data.eventRewardList.Length && data.eventRewardList[j] == null)
            {
                j++;
            }

            if (rewardIndexList[i] == null)
            {
                continue;
            }

            if (data.eventRewardList.Length <= j || data.eventRewardList[j] == null)
            {
                continue;
            }

            //順位であることを説明
            if (stageEventFlag)
            {
                // Stage-event mode shows a single value; otherwise the label reads, for example,
                // rank + "1" + win + " ～ " + "3" + win.
                rewardIndexList[i].getRankLabel.text = rank + data.eventRewardList[j].ptNeededEnd + win;
            }
            else
            {
                rewardIndexList[i].getRankLabel.text = rank + data.eventRewardList[j].ptNeededStart + win + " ～ " + data.eventRewardList[j].ptNeededEnd + win;
            }

            //EventRewardDto data内の名前確認
            if (LocalizationCustom.Japanese(LocalizationCustom.LocalizeType.Normal) == true)
            {
                rewardIndexList[i].itemNameLabel.text = data.eventRewardList[j].description;
            }

            else
            {
                rewardIndexList[i].itemNameLabel.text = data.eventRewardList[j].descriptionEn;
            }
        }
    }

    /// <summary>
    /// Defaults used until CheckEventSuccess replaces them with server values; SetEventData passes
    /// them on to the stage.
    /// </summary>
    private int eventStageWidth = 9;
    private int eventStageHeight = 9;
    private int eventStageTime = 60;
    private int eventBlockColorTotal = 5;
    /// <summary>
    /// Compared with 7 in LoadWebDataRewardSuccessOldMapEvent; a larger value marks the rewards as
    /// failing.
    /// </summary>
    private int eventStageNo = -1;
    ////////////パネルのチェック////////////////
    [SerializeField]
    private UIPanel panel;
    /// <summary>
    /// limitTop and limitBottom are world-space markers. A row that scrolls past one of them is
    /// moved to the other end of the list.
    /// </summary>
    [SerializeField]
    private GameObject limitTop;
    [SerializeField]
    private GameObject limitBottom;

    /// <summary>
    /// Index in eventRankList of the entry shown in the topmost row. InitPanel resets it to 0 and
    /// Switch moves it up and down by one.
    /// </summary>
    private int topIndex;
    /// <summary>
    /// Panel position from the previous frame; Switch compares against it to find the scroll
    /// direction.
    /// </summary>
    private Vector3 oldPnaelPosition = new Vector3();
    private const float indexHeight = -90.0f;

    /// <summary>
    /// Largest number of row objects CreateIndexList creates.
    /// </summary>
    private const int RankMax = 20;

    private void Switch()
    {
        if (tempRankList == null || tempRankList.eventRankList == null || indexList == null || indexList.Count <= 0 || panel == null || limitTop == null || limitBottom == null)
        {
            return;
        }

        string win = WinString();

        // Only vertical movement matters. A frame with no change in y returns before any work.
        Vector3 diff = panel.transform.localPosition - oldPnaelPosition;
        oldPnaelPosition = panel.transform.localPosition;

        if (diff.y == 0.0f)
        {
            return;
        }
        // If any row is inactive the whole pass stops for this frame.
        RankingIndex[] elem = new RankingIndex[indexList.Count];
        for (int i = 0, n = indexList.Count; i < n; i++)
        {
            if (indexList[i] == null)
            {
                continue;
            }
            if (!indexList[i].gameObject.activeSelf)
            {
                return;
            }
            elem[i] = indexList[i];
        }
        // Each pass finds the current top and bottom rows and moves at most one of them, so a fast
        // scroll can recycle several rows in one frame.
        for (int i = 0, n = indexList.Count; i < n; i++)
        {
            GameObject top = null;
            GameObject bottom = null;
            //パネルのスクロールを少し戻した時の判定、出ている項目の最上部の判定
            for (int j = 0, m = indexList.Count; j < m; j++)
            {
                if (indexList[j] == null)
                {
                    continue;
                }
                if (top == null || top.transform.localPosition.y < indexList[j].transform.localPosition.y)
                {
                    top = indexList[j].gameObject;
                }
                //パネルのスクロールを少し戻した時の判定、出ている項目の最下部の判定
                if (bottom == null || bottom.transform.localPosition.y > indexList[j].transform.localPosition.y)
                {
                    bottom = indexList[j].gameObject;
                }
            }

            if (top == null || bottom == null)
            {
                return;
            }

            //上にスクロールすると上から順に表示物を送る
            if (tempRankList.eventRankList.Length > topIndex + n && diff.y > 0.0f && top.transform.position.y > limitTop.transform.position.y)
            {
                top.transform.localPosition = bottom.transform.localPosition + this.offset;
                topIndex++;
            }
            //下にスクロールすると下から順に表示物を送る
            else if (0 < topIndex && diff.y < 0.0f && bottom.transform.position.y < limitBottom.transform.position.y)
            {
                bottom.transform.localPosition = top.transform.localPosition - this.offset;
                topIndex--;
            }
        }
        if (elem != null && elem.Length > 0)
        {
            // Bubble-sorts the snapshot by falling y so that elem[0] is the topmost row. The rows
            // are then filled in order starting at entry topIndex; for example, topIndex 3 makes
            // the rows show ranks 4, 5, 6 and so on.
            for (int i = 0, n = indexList.Count; i < n; i++)
            {
                for (int j = 0, d = n - 1; j < d; j++)
                {
                    if (elem[j] == null || elem[j + 1] == null || elem[j].transform.localPosition.y > elem[j + 1].transform.localPosition.y)
                    {
                        continue;
                    }

                    RankingIndex temp = elem[j];
                    elem[j] = elem[j + 1];
                    elem[j + 1] = temp;

                }
            }
            int id = topIndex;
            int max = tempRankList.eventRankList.Length;
            for (int i = 0, n = elem.Length; i < n; i++)
            {

                // Stops filling once the entries run out, so lower rows keep their old text.
                if (max <= id)
                {
                    break;
                }

                if (elem[i] == null || !elem[i].gameObject.activeSelf)
                {
                    continue;
                }

                elem[i].playerName.text = tempRankList.eventRankList[id].userName;
                elem[i].rank.text = (id + 1) + "th";
                elem[i].date.text = tempRankList.eventRankList[id].updateDatetime;
                elem[i].point.text = tempRankList.eventRankList[id].userValue.ToString() + win;

                elem[i].country.text = tempRankList.eventRankList[id].countryCode;
                elem[i].countrySprite.spriteName = tempRankList.eventRankList[id].countryCode.ToUpper();

                id++;
            }
        }
    }

    string WinString()
    {
        return LocalizationCustom.Get("112", LocalizationCustom.LocalizeType.Normal);
    }

    //ランキング画面クリック後の表示
    public void InitPanel()
    {

        // Puts the panel back at its starting scroll position: topIndex 0, the panel at zero with
        // the clip offset saved in Start, and the position tracker cleared.
        topIndex = 0;

        oldPnaelPosition = new Vector3();

        panel.transform.localPosition = Vector3.zero;
        panel.clipOffset = clipOffset;

        // Removing NGUI's SpringPanel stops a running spring from moving the panel away from the
        // position just reset.
        SpringPanel springPanel = panel.GetComponent<SpringPanel>();
        if (springPanel != null)
        {
            Destroy(springPanel);
        }
    }
    private Vector2 clipOffset;
    public void CheckEvent()
    {
        // Requests the event info that CheckEventSuccess uses to lock or unlock the event buttons.
        var jo = JsonManager.Create(URL.BLoadEventInfo,
                                        CheckEventSuccess,
                                        CheckEventFailure,
                                        null,
                                        "device_id", Global.deviceId
                                        );
        jo.Start();
    }

    /// <summary>
    /// Last event-info reply, also read by the HowTo tab.
    /// </summary>
    private EventInformation eventInfoCheck;

    private EventInformation.EventInfoDto eventInfoDto;
    bool accumulationEventFlag = false;
    /// <summary>
    /// Reads the event-info reply. For an active event it refreshes the caches if the event id
    /// changed, unlocks the buttons, stores the rival and score, clamps the stage settings and
    /// opens the Gift tab. A missing or inactive event goes to CheckEventFailure instead.
    /// </summary>
    private void CheckEventSuccess(JsonOperation jo)
    {
        eventInfoCheck = jo.GetJson<EventInformation>();

        if (eventInfoCheck == null)
        {
            CheckEventFailure(null);
            return;
        }

        eventInfoDto = null;

        stageEventFlag = false;
        accumulationEventFlag = false;

        if (eventInfoCheck.eventInfoBean != null)
        {
            eventInfoDto = eventInfoCheck.eventInfoBean;
        }
        else if (eventInfoCheck.eventInfoBean2 != null)
        {
            eventInfoDto = eventInfoCheck.eventInfoBean2;
        }

        if (eventInfoDto != null && eventInfoDto.activeFlag >= 1)
        {
            if (EventIdTemp != eventInfoDto.eventId)
            {
                eventReward = null;
                SetRankListNull();
                EventIdTemp = eventInfoDto.eventId;
            }

            EventId = eventInfoDto.eventId;
            int ttl = eventInfoCheck.isTtlStart;

            eventButtonLockSprite.gameObject.SetActive(false);
            eventButtonCollider = true;

            // An isTtlStart of 0 locks the play button, which also stops its breathing animation
            // and turns off its collider.
            eventPlayLock = ttl == 0;
            playEventButtonLock.SetActive(eventPlayLock);
            playEventButtonBreathMove.enabled = !eventPlayLock;
            playEventButtonCollider.enabled = !eventPlayLock;

            if (finger != null)
            {
                finger.SetActive(FingerPrefs.GetFingerPrefsKey(FingerPrefs.FingerType.BattleEvent));
            }
            // The balloon appears only when all of these hold: the tutorial flag is set, play is
            // unlocked, isSunday is 1, the level lock is hidden, and the finger hint is not
            // showing.
            if (CageManager.CatTutorialFlag && !eventPlayLock && eventInfoCheck.isSunday == 1 && !eventButtonLevelLockSprite.gameObject.activeSelf)
            {
                if (finger == null || !finger.activeSelf)
                {
                    baloon.SetActive(true);
                }
            }

            StageModeManager.EnemyScore = eventInfoCheck.rivalScore;
            StageModeManager.EnemyId = eventInfoCheck.rivalId;
            StageModeManager.EnemyName = eventInfoCheck.rivalName;
            StageModeManager.EnemyCatNo = eventInfoCheck.rivalCatId;
            StageModeManager.EnemyBedNo = eventInfoCheck.rivalBedId;

            if (StageModeManager.EnemyId <= 0)
            {
                // Random.Range with ints excludes the upper bound. With rankingType03 95 and
                // rankingType02 5 the range is 0–9, so the score is 5, 15, …, 95; the cat number
                // is 1–5.
                StageModeManager.EnemyScore = UnityEngine.Random.Range(0, eventInfoDto.rankingType03 / 10 + 1) * 10 + eventInfoDto.rankingType02;
                StageModeManager.EnemyCatNo = UnityEngine.Random.Range(1, 6);
            }

            CurrentScore = eventInfoCheck.maxScore2;

            // eventState02 is the width and eventState01 the height.
            eventStageWidth = eventInfoDto.eventState02;
            eventStageHeight = eventInfoDto.eventState01;
            eventStageTime = eventInfoDto.eventState03;
            eventBlockColorTotal = eventInfoDto.eventState04;

            // Example: a width of 12 or of 0 becomes 9.
            if (eventStageWidth > 9 || eventStageWidth <= 0)
            {
                eventStageWidth = 9;
            }

            if (eventStageHeight > 9 || eventStageHeight <= 0)
            {
                eventStageHeight = 9;
            }

            // Both sides are raised to 3 only when both are below 3; width 2 with height 5 is kept
            // as it is.
            if (eventStageWidth < 3 && eventStageHeight < 3)
            {
                eventStageWidth = 3;
                eventStageHeight = 3;
            }

            if (eventStageTime <= 1)
            {
                eventStageTime = 60;
            }

            // Colour counts outside 3–5 fall back to 5.
            if (eventBlockColorTotal < 3 || eventBlockColorTotal > 5)
            {
                eventBlockColorTotal = 5;
            }

            rankingButton.SetActive(true);
        }
        else
        {
            CheckEventFailure(null);

            return;
        }

        SwitchTab("Gift");

    }

    /// <summary>
    /// True while the stored id differs from the current EventId, so it becomes true again for each
    /// new event. Setting it to true stores the current id; setting it to false does nothing.
    /// </summary>
    public static bool EventBaloonFlag
    {
        get
        {
            return PlayerPrefs.GetInt(EventBaloonFlagKey, 0) != EventId;
        }
        set
        {
            if (value)
            {
                PlayerPrefs.SetInt(EventBaloonFlagKey, EventId);
            }
        }
    }

    private const string EventBaloonFlagKey = "BattleEventBaloonFlagKey";

    /// <summary>
    /// Puts the panel into the "no event" state: id -1, score 0, play locked, event button locked,
    /// balloon and finger hidden. A non-null operation means a real network failure, which also
    /// clears the city header's auto-open flag.
    /// </summary>
    private void CheckEventFailure(JsonOperation jo)
    {
        if (jo != null)
        {
            //Networkチェック失敗したら戻す
            CityHeader.BattleEventWindowStartOpen = false;
        }
        EventId = -1;
        CurrentScore = 0;
        stageEventFlag = false;
        eventPlayLock = true;
        eventButtonLockSprite.gameObject.SetActive(true);
        eventButtonCollider = false;
        baloon.SetActive(false);
        if (finger != null)
        {
            finger.SetActive(false);
        }
    }

    /// <summary>
    /// Set to true by CheckEventSuccess and to false by CheckEventFailure.
    /// </summary>
    public bool eventButtonCollider = false;
    public UISprite eventButtonLockSprite;
    public UISprite eventButtonLevelLockSprite;
    public GameObject playEventButtonLock;
    public BreathMove playEventButtonBreathMove;
    public BoxCollider playEventButtonCollider;
    public GameObject baloon;
    public UILabel baloonLabel;
    public GameObject finger;
    /// <summary>
    /// Starts locked. CheckEventSuccess sets it from isTtlStart, and the reward check reads it to
    /// decide on the version-up prompt.
    /// </summary>
    private bool eventPlayLock = true;

    private void UpdateEventButton()
    {
        if (baloon.activeSelf)
        {
            // Resets the balloon text every frame while it is visible.
            baloonLabel.text = LocalizationCustom.Get("478", LocalizationCustom.LocalizeType.Normal);
        }

        // One-shot: the version-up window opens once, the first time the event window is open
        // after the flag was set.
        if (eventWindow.openFlag && versionUpFlag)
        {
            versionUpFlag = false;
            versionUpWindow.openFlag = true;
        }
    }

    //WWW変更　通信の確認
    public static bool SaveSuccess = true;

    //スコアおくり
    public static void SaveUserEventData(int score, bool win)
    {
        // False until the success callback runs; only that callback sets it back to true.
        SaveSuccess = false;
        // Sends 1 or 0 for a win, the score, three zero values, the rival id and the local time as
        // "yyyy-MM-dd HH:mm:ss".
        var jo = JsonManager.Create(URL.BInsertUserScore,
                                        SaveUserEventDataSuccess,
                                        new string[] {
                                            "device_id", Global.deviceId,

                                            "user_value01", win ? "1" : "0",
                                            "user_value02", score.ToString(),
                                            "user_value03", "0",
                                            "user_value04", "0",
                                            "user_value05", "0",

                                            "battle_user_id", StageModeManager.EnemyId.ToString(),

                                            "login_datetime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
                                        }
                                        );
        jo.Start();

        // The cache is dropped right away so the next ranking view downloads the new score.
        SetRankListNull();
    }

    private static void SaveUserEventDataSuccess(JsonOperation jo)
    {
        SaveSuccess = true;
    }

    private void CloseEventWindow()
    {
        // Closes the event window and clears the endless-event, battle and guild mode flags.
        eventWindow.Close();

        StageData.EndlessEventFlag = false;
        StageModeManager.BattleFlag = false;
        StageModeManager.GuildFlag = false;
    }

    private void SetEventData()
    {
        // Stores the current event id as seen, so EventBaloonFlag reads false until the event
        // changes.
        EventBaloonFlag = true;

        if (stageEventFlag)
        {
            Event1StageData.EventDataNo = eventDataNo;
            StageSelectManager.StageEventFlag = true;
        }
        else
        {
            StageModeManager.AccumulationEventFlag = accumulationEventFlag;
            // The clamped values are passed as colour count, time, height and width, in that
            // order.
            StageData.SetEventStageData(eventBlockColorTotal, eventStageTime, eventStageHeight, eventStageWidth);
            StageSelectManager.StageEventFlag = false;
        }
        StageModeManager.WeeklyEvent = false;
        // Every path leaves battle mode on, and weekly and guild mode off.
        StageModeManager.BattleFlag = true;
        StageModeManager.GuildFlag = false;
    }
}
