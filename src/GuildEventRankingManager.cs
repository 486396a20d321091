/*
 * Runs the guild event screen in the "Cage" scene. On Start it asks the server for event info; the
 * reply locks or unlocks the event play button, sets rival and stage values for other managers,
 * and opens the Gift tab. The HowTo, Star and Gift tabs each fill their windows from JsonManager
 * requests through success and failure callbacks. Ranking and reward results are kept in static
 * caches that are cleared when the event id changes, when a cached list is too old, or after a
 * score is sent. Ranking rows are cloned from a template, and Switch recycles them every frame as
 * the panel scrolls.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using JsonFx;
using JsonFx.Json;
using Facebook.Unity;
using ObveZa.MonoBehaviour.WWW.Json;

public class GuildEventRankingManager : MonoBehaviour
{
    /// <summary>
    /// Max is the starting value and means no tab is selected, so the first SwitchTab call to any
    /// tab passes that case's "already on this tab" check.
    /// </summary>
    private enum TabMode
    {
        HowTo,
        Star,
        Gift,
        Max
    }

    /// <summary>
    /// Scratch vector reused by CreateIndexList to compute each row's position.
    /// </summary>
    private Vector3 vecTemp;

    public MessageWindow eventWindow;

    public UISprite howToTabSprite;
    public UISprite howToTabLabelSprite;
    public UISprite giftTabSprite;
    public UISprite giftTabLabelSprite;
    public UISprite rankTabSprite;
    public UISprite rankTabLabelSprite;

    /// <summary>
    /// Set when SetRanking starts a load and cleared by SetRankingData or LoadWebDataFailure; while
    /// it is set, more SetRanking calls are ignored, so repeated taps do not stack requests.
    /// </summary>
    [SerializeField]
    private bool touchFlag = false;

    public RankingIndex indexOriginal;      //インデックスの雛形
    public RankingIndex indexSelf;
    public GameObject rankingButton;        //ランキングボタン

    /// <summary>
    /// Chooses which static cache the rankList property reads and writes, and which type_id
    /// LoadWebDataStar sends.
    /// </summary>
    private bool lastWeek = false;
    /// <summary>
    /// The caches are static, so they outlive this component and are shared by every instance;
    /// SetRankListNull clears both.
    /// </summary>
    private static RankListEvent eventRankList = null;
    private static RankListEvent eventRankListLastWeek = null;
    private TabMode tabMode = TabMode.Max;
    /// <summary>
    /// Copy of rankList taken by CreateIndexList; Switch reads this copy, so scrolling keeps using
    /// the list the rows were built from.
    /// </summary>
    private RankListEvent tempRankList;

    /// <summary>
    /// Row n is placed at the template's y plus n * -90, so the third row (n = 2) sits 180 below
    /// the template.
    /// </summary>
    const float indexHeight = -90f;              //各インデックスの縦幅
    [SerializeField]
    private UILabel thisWeekLabel;
    [SerializeField]
    private UILabel lastWeekLabel;

    private List<RankingIndex> indexList = new List<RankingIndex>();
    /// <summary>
    /// Compared with reloadTime in SetRanking to decide whether the cached lists are still used.
    /// </summary>
    private static System.DateTime successTime;     //前回Webから取得した時間
    /// <summary>
    /// Cached lists older than 600 seconds are dropped on the next SetRanking, which forces a new
    /// request.
    /// </summary>
    const int reloadTime = 600;                     //この秒数がたち、リストをリロードのボタンを使用できるようにする
    public UILabel reloadLabel;                     //リロード

    private int rankNum = 0;                        //ランキングデータ量
    /// <summary>
    /// Taken from selfRankDto.userRank, or -1 when there is no self data; any value of 0 or less
    /// shows the no-rank text instead of a number.
    /// </summary>
    public int selfRank = -1;                               //自分の順位
    public MessageWindow rankingWindow;                     //選択したランキングセットのウィンドウ
    public UILabel selfRankLabel;                           //自分の順位表示用ラベル

    public GameObject messageWindow;                        //メッセジーウィンドウ
    public UILabel messageText;                             //メッセージテキスト
    public GameObject touchFillter;                         //メッセージウィンドウのタッチフィルター

    public EventInformation EventInfo;
    public static int CurrentScore;

    public GameObject informationWindow;                    //説明ウィンドウ
    public UILabel informationLabel;                        //説明ラベル
    private bool stageEventFlag = false;                    //ステージイベントフラグ
    /// <summary>
    /// Caps the number of rows built. A 50-entry list gets 20 rows, and Switch reaches the other
    /// entries by recycling those rows.
    /// </summary>
    private const int RankMax = 20;                         //最大表示順位
    /// <summary>
    /// These four stage values are fallbacks; CheckEventSuccess overwrites them with server values
    /// forced into these bounds.
    /// </summary>
    private int eventStageWidth = 9;                        //ステージ横の数
    private int eventStageHeight = 9;                       //ステージ縦の数
    private int eventStageTime = 60;                        //ステージ制限時間
    private int eventBlockColorTotal = 5;                   //ステージブロックの種類数
    private int eventDataNo = 0;                            //ステージイベントの場合、ステージデータの参照場所
    /// <summary>
    /// LoadWebDataRewardOldMapEvent treats any value above 7 as a stage whose rewards are not
    /// shown.
    /// </summary>
    private int eventStageNo = -1;
    /// <summary>
    /// Static reward cache, cleared in CheckEventSuccess when the event id changes.
    /// </summary>
    public static EventReward eventReward = null;          //イベント報酬の情報
    public GameObject rewardWindow;                         //アイテムウィンドウ
    public RewardIndex rewardIndexOriginal;                 //アイテムのオリジナル
    private List<RewardIndex> rewardIndexList = new List<RewardIndex>();    //アイテムリスト

    /// <summary>
    /// Reward row i is placed 105 * i below the template, so the third row sits 210 below it.
    /// </summary>
    const float rewardIndexHeight = 105f;                   //イベント報酬の差

    public MessageWindow versionUpWindow;                   //バージョンアップウィンドウ
    public UILabel updateText;                              //バージョンアップ説明テキスト

    /// <summary>
    /// When set, UpdateEventButton opens versionUpWindow once, as soon as eventWindow is open.
    /// </summary>
    private bool versionUpFlag = false;

    [SerializeField]
    private UIPanel panel;
    [SerializeField]
    private GameObject limitTop;                        //上限位置
    [SerializeField]
    private GameObject limitBottom;                     //下限位置
    /// <summary>
    /// Rank-list position shown by the topmost row. It rises when a row wraps from top to bottom
    /// and falls on the reverse.
    /// </summary>
    private int topIndex = 0;

    /// <summary>
    /// The panel's clip offset when Start ran; InitPanel restores it to scroll back to the top.
    /// </summary>
    private Vector2 clipOffset;                         //クリップ位置

    /// <summary>
    /// One row step, equal to indexHeight. Switch uses it to put a wrapped row just below the
    /// lowest row or just above the highest.
    /// </summary>
    Vector3 offset = new Vector3(0, -90f, 0);           //インデックス毎のオフセット
    /// <summary>
    /// Panel position at the previous Switch; the difference gives the scroll direction.
    /// </summary>
    Vector3 oldPnaelPosition = Vector3.zero;            //前回のポジション

    public bool eventButtonCollider = false;                //ゲームスタート画面にあるイベントボタン
    public UISprite eventButtonLockSprite;                  //イベントボタンのロック部分
    public UISprite eventButtonLevelLockSprite;             //ハレレ画面用のレベルロック部分
    public GameObject playEventButtonLock;         //イベントボタンのロック部分
    public BreathMove playEventButtonBreathMove;   //イベントボタンの点滅部分
    public BoxCollider playEventButtonCollider;    //イベントボタンのコライダー
    public GameObject baloon;
    public UILabel baloonLabel;
    public GameObject finger;

    /// <summary>
    /// Stays true until event info reports that the timed period has started (isTtlStart non-zero).
    /// </summary>
    private bool eventPlayLock = true;

    private EventInformation eventInfoCheck;
    private EventInformation.EventInfoDto eventInfoDto;
    private bool accumulationEventFlag = false;

    void Start()
    {
        // Cleared first so the guild flag is off even when the early returns below skip the rest.
        StageModeManager.GuildFlag = false;

        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Cage")
        {
            return;
        }
        if (WorldManager.worldMode == WorldManager.Mode.Event1)
        {
            return;
        }

        clipOffset = panel.clipOffset;

        // Calling the failure handler with null puts the buttons in the locked, no-event state
        // until CheckEvent's reply arrives. A null argument leaves CityHeader's start-open flag
        // untouched.
        CheckEventFailure(null);
        CheckEvent();

        StartTab();

        StartMessageWindow();

        // The level-lock overlay shows only for new users below level 15.
        eventButtonLevelLockSprite.gameObject.SetActive( (SaveData.instance.data.newUser == 1 && SaveData.instance.data.level < 15));
    }

    /// <summary>
    /// イベント開始
    /// </summary>
    private void StartTab()
    {
        // The template stays hidden so only the clones made by CreateRewardIndex show.
        rewardIndexOriginal.gameObject.SetActive(false);
    }

    /// <summary>
    /// -1 means there is no active event; LoadWebDataStar and LoadWebDataReward go straight to
    /// their failure handlers while it is negative.
    /// </summary>
    public static int EventId = -1;             //イベントID
	/// <summary>
	/// Last event id seen. When a different id arrives, the reward and ranking caches are cleared.
	/// </summary>
	public static int EventIdTemp = -1;         //保存されているイベントID
	/// <summary>
	/// False from SaveUserEventData until its success handler runs.
	/// </summary>
	public static bool SaveSuccess = true;

    /// <summary>
    /// 今週のランキングを作る
    /// </summary>
    private void SetRankingWeek()
    {
        // Passes the current lastWeek value, so this rebuilds whichever week is already selected.
        SetRanking(lastWeek);
    }

    /// <summary>
    /// 先週のランキングを作る
    /// </summary>
    private void SetRankingLastWeek()
    {
        SetRanking(true);
    }

    /// <summary>
    /// 今週のランキングを作る
    /// </summary>
    private void SetRankingThisWeek()
    {
        SetRanking(false);
    }

    /// <summary>
    /// ランキングの設定
    /// </summary>
    private void SetRanking(bool lastWeek)
    {
        // Guard against repeated taps; touchFlag is released only when the load finishes or fails.
        if (touchFlag)
        {
            return;
        }
        touchFlag = true;

        this.lastWeek = lastWeek;

        // Age check on the cache. A list fetched 601 seconds ago is past reloadTime, so both
        // weeks' caches and the badge list are cleared and LoadWebDataStar requests again.
        if (rankList != null)
        {
            if ((DateTime.Now - successTime).TotalSeconds > reloadTime)
            {
                SetRankListNull();
            }
        }

        // Resets scrolling before the load so the rebuilt rows start at rank 1.
        InitPanel();
        LoadWebDataStar();
    }

    void Update()
    {
        UpdateMessageWindow();
        UpdateEventButton();
        Switch();
    }

    /// <summary>
    /// Routes reads and writes to the this-week or last-week static cache, depending on lastWeek at
    /// the moment of access.
    /// </summary>
    private RankListEvent rankList
    {
        get
        {
            if (lastWeek)
            {
                return eventRankListLastWeek;
            }
            else
            {
                return eventRankList;
            }
        }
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
    /// Static so SaveUserEventData can drop stale rankings after sending a score; it also clears
    /// RankingManager's badge list.
    /// </summary>
    private static void SetRankListNull()
    {
        eventRankList = null;
        eventRankListLastWeek = null;
        RankingManager.badgeRankList = null;
    }

    /// <summary>
    /// Rebuilds the ranking rows from the current cache: it destroys the old clones, clones the
    /// template for up to RankMax entries and fills the self row. Entries with userValue 0 are
    /// skipped. Null entries still get a row, which keeps the template's text.
    /// </summary>
    public void CreateIndexList()
    {
        tempRankList = rankList;

        if (tempRankList == null)
        {
            return;
        }

        int i = 0;

        for (i = 0; i < indexList.Count; i++)
        {
            ObveZa.Basic.GameObject.Destroy(indexList[i].gameObject);
        }
        indexList.Clear();

        // The template must be active so its clones start active; it is hidden again at the end.
        if (!indexOriginal.gameObject.activeSelf)
        {
            indexOriginal.gameObject.SetActive(true);
        }

        rankNum = tempRankList.eventRankList.Length;
        if (rankNum > RankMax)
        {
            rankNum = RankMax;
        }

        string unitString = WinString();

        // Rows are positioned by n (rows made so far) but ranked by j, so skipped entries leave no
        // gap and rank numbers keep the server order. With entry 1 skipped, entries 0 and 2 become
        // rows 0 and 1, showing "1th" and "3th".
        for (int j = 0; j < rankNum; j++)
        {
            if (tempRankList.eventRankList[j] != null && tempRankList.eventRankList[j].userValue == 0)
            {
                continue;
            }

            GameObject obj = UnityEngine.Object.Instantiate(indexOriginal.gameObject) as GameObject; //インデックスを作成
            obj.transform.parent = indexOriginal.transform.parent;                  //親の設定
            obj.transform.localPosition = indexOriginal.transform.localPosition;   //pos指定インデックスを設定
            obj.transform.localScale = indexOriginal.transform.localScale;
            indexList.Add(obj.GetComponent<RankingIndex>());
            int n = indexList.Count - 1;

            if (tempRankList.eventRankList[j] != null)
            {
                // The row name carries the list position j, not the row number.
                indexList[n].name = "Index_" + j;
                indexList[n].playerName.text = tempRankList.eventRankList[j].userName;
                indexList[n].rank.text = ((j + 1).ToString() + "th");
                indexList[n].date.text = tempRankList.eventRankList[j].updateDatetime;
                indexList[n].point.text = tempRankList.eventRankList[j].userValue.ToString() + unitString;
                indexList[n].country.text = tempRankList.eventRankList[j].countryCode;
                indexList[n].countrySprite.spriteName = tempRankList.eventRankList[j].countryCode.ToUpper();
            }

            vecTemp = indexList[n].transform.localPosition;
            vecTemp.y = indexOriginal.transform.localPosition.y + n * indexHeight;
            indexList[n].transform.localPosition = vecTemp; //Y座標を計算
        }//for

        //自分のデータの書き換え
        if (tempRankList.selfRankDto != null && tempRankList.selfRankDto.deviceId != null)
        {
            indexSelf.playerName.text = tempRankList.selfRankDto.userName;
            indexSelf.rank.text = tempRankList.selfRankDto.userRank <= 0 ? string.Empty : ((tempRankList.selfRankDto.userRank) + "th");
            indexSelf.date.text = tempRankList.selfRankDto.updateDatetime;
            indexSelf.point.text = tempRankList.selfRankDto.userValue.ToString() + unitString;
            indexSelf.country.text = tempRankList.selfRankDto.countryCode;
            indexSelf.countrySprite.spriteName = tempRankList.selfRankDto.countryCode.ToUpper();
            indexSelf.gameObject.SetActive(false);
        }
        else
        {
            // Without a device id, only the name is kept, and the points show "0".
            indexSelf.playerName.text = tempRankList.selfRankDto != null ? tempRankList.selfRankDto.userName : string.Empty;
            indexSelf.rank.text = string.Empty;
            indexSelf.date.text = string.Empty;
            indexSelf.point.text = "0";
            indexSelf.country.text = string.Empty;
            indexSelf.gameObject.SetActive(false);
        }

        //インデックスの雛形は常に非表示
        indexOriginal.gameObject.SetActive(false);
    }

    /// <summary>
    /// タブの切り替え
    /// </summary>
    /// <param name="tabName"></param>
    private void SwitchTab(string tabName)
    {
        // Each case returns at once when that tab is already selected. HowTo redraws from the
        // event info already held, without a request. Star resets scrolling and loads rankings.
        // Gift loads rewards.
        switch (tabName)
        {
            case "HowTo":
                if (tabMode == TabMode.HowTo)
                {
                    return;
                }
                tabMode = TabMode.HowTo;
                hideOtherTab(howToTabSprite.gameObject);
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
    /// Grays the HowTo and Gift tabs unless they are the chosen one and hides their windows. For
    /// the rank tab it only closes rankingWindow; the rank tab sprite's colour is not touched.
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

    /// <summary>
    /// スターランキングのデータを呼ぶ
    /// </summary>
    private void LoadWebDataStar()
    {
        // Without an event, the failure handler releases touchFlag and closes any message.
        if (EventId < 0)
        {
            LoadWebDataFailure(null);
            return;
        }

        // A cached list is shown without a request.
        if (rankList != null)
        {
            SetRankingData();
            return;
        }

        // type_id is "1" for last week and "0" for this week.
        var JO = JsonManager.Create(URL.GuildLoadEventUserRank, LoadWebDataSuccess, LoadWebDataFailure, null,
        "device_id", Global.deviceId,
        "event_id", EventId.ToString(),
        "type_id", lastWeek ? "1" : "0");

        JO.Start(); //リクエスト開始（受け取ったらコールバック呼び出し）

        // Loading opens with the touch filter on, so UpdateMessageWindow cannot close it on click;
        // it stays until a callback closes it.
        OpenMessageWindow("Loading...", true);
    }

    /// <summary>
    /// データを取得できた時
    /// </summary>
    private void LoadWebDataSuccess(JsonOperation jo)
    {
        // Stored into the cache for whichever week lastWeek names when the callback runs.
        rankList = jo.GetJson<RankListEvent>();      //JsonをRankList形式で取得

        if (rankList == null)
        {
            LoadWebDataFailure(jo);
            return;
        }

        // Starts the reloadTime countdown checked in SetRanking.
        successTime = System.DateTime.Now;
        SetRankingData();
    }

    /// <summary>
    /// ランキングデータを設定
    /// </summary>
    private void SetRankingData()
    {
        // Shared by the request path and the cached path: it releases touchFlag, sets the labels,
        // opens rankingWindow, rebuilds the rows and closes the loading message.
        touchFlag = false;
        this.selfRank = rankList.selfRankDto != null ? rankList.selfRankDto.userRank : -1;

        // The seconds shown in the reload label are fixed at 10 here.
        int sec = 10;
        this.reloadLabel.text = LocalizationCustom.Get("462") + sec + LocalizationCustom.Get("463");

        string text = string.Empty;
        if (lastWeek)
        {
            text = LocalizationCustom.Get("109");
        }
        else
        {
            text = LocalizationCustom.Get("108");
        }

        // [0088FF] is an NGUI colour tag for the rest of the label. A positive rank shows its
        // number; otherwise a substitute text shows.
        if (selfRank > 0)
        {
            this.selfRankLabel.text = (text + LocalizationCustom.Get("625") + " : [0088FF]" + this.selfRank + LocalizationCustom.Get("465"));
        }
        else
        {
            this.selfRankLabel.text = ((text + LocalizationCustom.Get("625") + " : [0088FF]" + LocalizationCustom.Get("466")));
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
    /// データが取得できなかったとき
    /// </summary>
    private void LoadWebDataFailure(JsonOperation jo)
    {
        touchFlag = false;
        CloseMessageWindow();
    }

    /// <summary>
    /// メッセージウィンドウの初期化
    /// </summary>
    private void StartMessageWindow()
    {
        CloseMessageWindow();
    }

    /// <summary>
    /// メッセージウィンドウの更新
    /// </summary>
    private void UpdateMessageWindow()
    {
        // Error messages open with the filter off, so any mouse-button release closes them.
        // Loading messages keep the filter on and close only from code.
        if (touchFillter.activeSelf == false)
        {
            if (Input.GetMouseButtonUp(0))
            {
                CloseMessageWindow();
            }
        }
    }

    /// <summary>
    /// メッセージウィンドウを開く
    /// </summary>
    private void OpenMessageWindow(string message, bool fillterFlag)
    {
        messageWindow.SetActive(true);
        touchFillter.SetActive(fillterFlag);
        messageText.text = message;
    }

    /// <summary>
    /// メッセージウィンドウの終了
    /// </summary>
    private void CloseMessageWindow()
    {
        messageWindow.SetActive(false);
        // The filter is left on while no message shows, so the click-to-close check above stays
        // idle.
        touchFillter.SetActive(true);
    }

    /// <summary>
    /// インフォメーションデータを読み込む
    /// </summary>
    private void LoadWebDataInformation()
    {
        var JO = JsonManager.Create(URL.GuildEvInfo, LoadWebDataInformationSuccess, LoadWebDataInformationFailure, null,
        "device_id", Global.deviceId);

        JO.Start(); //リクエスト開始（受け取ったらコールバック呼び出し）

        OpenMessageWindow("Loading...", true);
    }

    /// <summary>
    /// インフォメーションデータ読み込み成功
    /// </summary>
    private void LoadWebDataInformationSuccess(JsonOperation jo)
	{
		// Needs a prior CheckEventSuccess. Without one it returns and leaves any open message
		// window as it is.
		if (eventInfoCheck == null){
			return;
		}

		CloseMessageWindow();

		if (eventInfoDto == null){
			return;
		}

        SetHowToLabel();

        if (!informationWindow.activeSelf)
        {
            informationWindow.SetActive(true);
        }
    }

    /// <summary>
    /// ハウトゥーテキスト設定
    /// </summary>
    public void SetHowToLabel(){
        // Builds the HowTo text in Japanese or English. Each section header is added only when its
        // description is non-null, and a null description adds nothing.
        if (eventInfoDto == null){
            return;
        }

        // 文言取得
        if (LocalizationCustom.Japanese(LocalizationCustom.LocalizeType.Normal))
        {
            informationLabel.text = eventInfoDto.eventName
                                                  + "\n\n◆イベント期間:\n"
                                                  + eventInfoDto.ttlStartDatetime + " ～ "
                                                  + eventInfoDto.ttlEndDatetime
                                                  + "\n\n"
                                                  + (eventInfoDto.description01 == null ? string.Empty : "◆説明:\n")
                                                  + eventInfoDto.description01
                                                  + "\n\n"
                                                  + (eventInfoDto.description02 == null ? string.Empty : "◆ルール:\n")
                                                  + eventInfoDto.description02
                                                  + "\n\n"
                                                  + (eventInfoDto.description03 == null ? string.Empty : "◆注意事項:\n")
                                                  + eventInfoDto.description03
                                                  + "\n\n";

        }
        // 英語
        else
        {
            informationLabel.text = eventInfoDto.eventNameEn
                                                  + "\n\nEvent period:\n"
                                                  + eventInfoDto.ttlStartDatetimeEn + " ～ "
                                                  + eventInfoDto.ttlEndDatetimeEn
                                                  + "\n\n"
                                                  + (eventInfoDto.description01En == null ? string.Empty : "◆Information:\n")
                                                  + eventInfoDto.description01En
                                                  + "\n\n"
                                                  + (eventInfoDto.description02En == null ? string.Empty : "◆Rule:\n")
                                                  + eventInfoDto.description02En
                                                  + "\n\n"
                                                  + (eventInfoDto.description03En == null ? string.Empty : "◆Notes:\n")
                                                  + eventInfoDto.description03En
                                                  + "\n\n";
        }
    }

    /// <summary>
    /// インフォメーションデータ読み込み失敗
    /// </summary>
    private void LoadWebDataInformationFailure(JsonOperation jo)
    {
        // Shows an error that a click dismisses. SwitchTab("HowTo") does nothing when that tab is
        // already selected.
        OpenMessageWindow("Network error", false);
        SwitchTab("HowTo");
    }

    /// <summary>
    /// 報酬データを読み込む
    /// </summary>
    private void LoadWebDataReward()
    {
        if (EventId < 0)
        {
            LoadWebDataRewardFailure(null);
            return;
        }

        // The cached path creates rows only when none exist, so returning to the tab does not
        // duplicate them.
        if (eventReward != null)
        {
            if (rewardIndexList.Count <= 0)
            {
                CreateRewardIndex(eventReward);
            }
            SetGiftTab();
            return;
        }

        // Old rows are destroyed before a fresh request so the new data does not stack on them.
        for (int i = 0, max = rewardIndexList.Count; i < max; i++)
        {
            Destroy(rewardIndexList[i].gameObject);
        }
        rewardIndexList.Clear();

        var JO = JsonManager.Create(URL.GuildLoadEventRewards, LoadWebDataRewardSuccess, LoadWebDataRewardFailure, null,
        "device_id", Global.deviceId, "event_id", EventId.ToString());

        JO.Start(); //リクエスト開始（受け取ったらコールバック呼び出し）

        OpenMessageWindow("Loading...", true);
    }

    /// <summary>
    /// 報酬取得成功
    /// </summary>
    private void LoadWebDataRewardSuccess(JsonOperation jo)
    {
        // Stored in the static cache. A null result closes the loading message and leaves the
        // reward window as it is.
        eventReward = jo.GetJson<EventReward>();

        if (eventReward == null)
        {
            CloseMessageWindow();
            return;
        }

        CreateRewardIndex(eventReward);

        SetGiftTab();
    }

    /// <summary>
    /// データの設定
    /// </summary>
    private void SetGiftTab()
    {
        CloseMessageWindow();

        if (!rewardWindow.activeSelf)
        {
            rewardWindow.SetActive(true);
        }
    }

    /// <summary>
    /// 報酬データを取得できない
    /// </summary>
    private void LoadWebDataRewardFailure(JsonOperation jo)
    {
        // SwitchTab("Gift") returns at once when Gift is already selected, so this does not retry
        // the request.
        OpenMessageWindow("Network error", false);
        SwitchTab("Gift");
    }

    /// <summary>
    /// 報酬データの確認（現在の城では表示しない）
    /// </summary>
    private void LoadWebDataRewardOldMapEvent()
    {
        if (EventId < 0)
        {
            LoadWebDataRewardFailure(null);
            return;
        }

        for (int i = 0, max = rewardIndexList.Count; i < max; i++)
        {
            Destroy(rewardIndexList[i].gameObject);
        }
        rewardIndexList.Clear();

        var JO = JsonManager.Create(URL.GuildLoadEventRewards, LoadWebDataRewardSuccessOldMapEvent, LoadWebDataRewardFailureOldMapEvent, null,
        "device_id", Global.deviceId, "event_id", EventId.ToString());

        JO.Start(); //リクエスト開始（受け取ったらコールバック呼び出し）
    }

    /// <summary>
    /// 報酬データの取得成功（現在の城では表示しない）
    /// </summary>
    private void LoadWebDataRewardSuccessOldMapEvent(JsonOperation jo)
    {
        if (jo.GetJson<EventReward>() == null)
        {
            return;
        }

        eventReward = jo.GetJson<EventReward>();

        bool flag = true;
        if (eventReward.eventRewardList == null || eventReward.eventRewardList.Length <= 0)
        {
            flag = false;
        }
        else
        {
            for (int i = 0, max = eventReward.eventRewardList.Length; i < max; i++)
            {
                if (eventReward.eventRewardList[i] == null)
                {
                    continue;
                }
                // ペットが入手できない場合、イベント報酬はバージョンアップが必要と判断
                if ((eventReward.eventRewardList[i].presentCatId == 41 && eventReward.eventRewardList[i].presentId > CatManager.CatMax)
                     || eventReward.eventRewardList[i].presentId <= 0)
                {
                    flag = false;
                    break;
                }
            }
        }

        // ハレレの場合は表示しない
        if (eventStageNo >7)
        {
            flag = false;
        }
        if (flag)
        {
            // 報酬も手に入り、遊べる時
            playEventButtonLock.SetActive(eventPlayLock);
            playEventButtonBreathMove.enabled = !eventPlayLock;
            playEventButtonCollider.enabled = !eventPlayLock;
        }
        else if (!eventPlayLock)
        {
            // 報酬が手に入らず、遊べる時
            versionUpWindow.text   = LocalizationCustom.Get("467");
            updateText.text        = LocalizationCustom.Get("468");
            versionUpFlag = true;
        }
    }

    /// <summary>
    /// 報酬データ取得失敗（現在の城では表示しない）
    /// </summary>
    private void LoadWebDataRewardFailureOldMapEvent(JsonOperation jo)
    {
    }

    /// <summary>
    /// アップデートボタンタッチ時の処理
    /// </summary>
    private void SendAppMarket()
    {
        // Opens the store page whose address EventRankingManager.MarketURL holds.
        Application.OpenURL(EventRankingManager.MarketURL);
    }

    /// <summary>
    /// 報酬リストの作成
    /// </summary>
    /// <param name="data"></param>
    private void CreateRewardIndex(EventReward data)
    {
        // Clones one row per non-null entry. Rows are placed by rewardIndexList.Count, so with
        // entries [a, null, b], b lands in the second slot, 105 below the template.
        if (data == null || data.eventRewardList == null)
        {
            return;
        }

        for (int i = 0; i < data.eventRewardList.Length; i++)
        {
            if (data.eventRewardList[i] == null)
            {
                continue;
            }

            RewardIndex rewardIndex = Instantiate(rewardIndexOriginal) as RewardIndex;
            rewardIndex.transform.parent = rewardIndexOriginal.transform.parent;
            rewardIndex.transform.localScale = rewardIndexOriginal.transform.localScale;
            rewardIndex.transform.localPosition = rewardIndexOriginal.transform.localPosition + Vector3.down * rewardIndexHeight * rewardIndexList.Count;
            rewardIndex.gameObject.SetActive(true);
            rewardIndex.id = data.eventRewardList[i].id;
            rewardIndex.presentType = data.eventRewardList[i].presentCatId;
            rewardIndex.presentId = data.eventRewardList[i].presentId;
            rewardIndex.elementVolume = data.eventRewardList[i].presentVolume;
            rewardIndex.getCountLabel.text = rewardIndex.elementVolume.ToString();

            BuyDiamondWindow.SetSpriteName(rewardIndex.icon
                , (BuyDiamondWindow.Category)rewardIndex.presentType
                , rewardIndex.presentId);
            // An empty sprite name after SetSpriteName means no icon is known for that category
            // and id; NotSupport then marks the row.
            if (string.IsNullOrEmpty(rewardIndex.icon.spriteName))
            {
                BuyDiamondWindow.NotSupport(rewardIndex.icon, rewardIndex.itemNameLabel);
            }

            // An entry with rankingStatus01 of -1 shows its icon in black.
            if (data.eventRewardList[i].rankingStatus01 == -1)
            {
                rewardIndex.icon.color = Color.black;
            }

            rewardIndexList.Add(rewardIndex);
        }

        // Labels are filled after all rows exist, because SetGiftLabel pairs rows with entries by
        // position.
        SetGiftLabel(data);
    }

    /// <summary>
    /// データの設定
    /// </summary>
    public void SetGiftLabel()
    {
        // Redraws the labels from the cached rewards; it does nothing before any rewards have
        // loaded.
        if (eventReward == null)
        {
            return;
        }
        SetGiftLabel(eventReward);
    }

    /// <summary>
    /// データの設定
    /// </summary>
    private void SetGiftLabel(EventReward data)
    {
        if (data == null || data.eventRewardList == null || rewardIndexList == null)
        {
            return;
        }

        string getScoreString = string.Empty;
        string scoreString2 = string.Empty;
        // Stage events show only the end value. Other events show a range: with ptNeededStart 1
        // and ptNeededEnd 10 the label is prefix + "1" + suffix + " ～ " + "10" + suffix.
        if (stageEventFlag)
        {
            getScoreString = LocalizationCustom.Get("469");
            scoreString2 = LocalizationCustom.Get("470");
        }
        else
        {
            getScoreString = LocalizationCustom.Get("626");
            scoreString2 = LocalizationCustom.Get("465");
        }

        // i walks the rows and j walks the entries, skipping nulls the same way CreateRewardIndex
        // did, so row i gets the i-th non-null entry. For [a, null, b]: i = 0 takes a; i = 1
        // starts at j = 1, skips to j = 2 and takes b.
        for (int i = 0, j = 0, max = rewardIndexList.Count; i < max; i++, j++)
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

            if (stageEventFlag)
            {
                rewardIndexList[i].getRankLabel.text = getScoreString + data.eventRewardList[j].ptNeededEnd + scoreString2;
            }
            else
            {
                rewardIndexList[i].getRankLabel.text = getScoreString + data.eventRewardList[j].ptNeededStart + scoreString2 + " ～ " + data.eventRewardList[j].ptNeededEnd + scoreString2;
            }

            // 文言取得
            if (LocalizationCustom.Japanese(LocalizationCustom.LocalizeType.Normal))
            {
                rewardIndexList[i].itemNameLabel.text = data.eventRewardList[j].description;
            }
            // 英語
            else
            {
                rewardIndexList[i].itemNameLabel.text = data.eventRewardList[j].descriptionEn;
            }
        }
    }

    /// <summary>
    /// インデックスの順番を変化させる
    /// </summary>
    private void Switch()
    {
        // Runs every frame and does work only when rows exist and the panel has moved vertically
        // since the last frame.
        if (tempRankList == null || tempRankList.eventRankList == null || indexList == null || indexList.Count <= 0 || panel == null || limitTop == null || limitBottom == null)
        {
            return;
        }

        string unitString = WinString();
        Vector3 localOffset = panel.transform.localPosition - oldPnaelPosition;
        oldPnaelPosition = panel.transform.localPosition;

        if (localOffset.y == 0)
        {
            return;
        }

        //現在のインデックス順を保存する
        RankingIndex[] tempArray = new RankingIndex[indexList.Count];
        for (int i = 0, max = indexList.Count; i < max; i++)
        {
            if (indexList[i] == null)
            {
                continue;
            }
            if (!indexList[i].gameObject.activeSelf)
            {
                return;
            }
            tempArray[i] = indexList[i];
        }

        // Runs once per row so a fast scroll can wrap several rows in one frame. Each pass finds
        // the highest and lowest rows by local y, then may move one of them to the other end.
        for (int i = 0, max = indexList.Count; i < max; i++)
        {
            GameObject topObj = null;
            GameObject bottomObj = null;
            for (int j = 0, k = indexList.Count; j < k; j++)
            {
                if (indexList[j] == null)
                {
                    continue;
                }

                if (topObj == null || topObj.transform.localPosition.y < indexList[j].transform.localPosition.y)
                {
                    //ソートを実行
                    topObj = indexList[j].gameObject;
                }
                if (bottomObj == null || bottomObj.transform.localPosition.y > indexList[j].transform.localPosition.y)
                {
                    //ソートを実行
                    bottomObj = indexList[j].gameObject;
                }
            }

            if (topObj == null || bottomObj == null)
            {
                return;
            }

            // On an upward scroll, a row wraps only while entries remain past the rows shown. With
            // 20 rows and 50 entries it wraps until topIndex reaches 30, where the last row shows
            // entry 50. The limits are compared in world space, while the moves use local space.
            if (tempRankList.eventRankList.Length > topIndex + max && localOffset.y > 0f)
            {
                //一番上が上限位置を超えている＆上スワイプ
                if (topObj.transform.position.y > limitTop.transform.position.y)
                {
                    topObj.transform.localPosition = bottomObj.transform.localPosition + offset;
                    topIndex++;
                    continue;
                }
            }

            // On a downward scroll, a row wraps back only while topIndex is above 0, so the list
            // cannot scroll above rank 1.
            if (0 < topIndex && localOffset.y < 0f)
            {
                //一番下が下限位置を超えている＆下スワイプ
                if (bottomObj.transform.position.y < limitBottom.transform.position.y)
                {
                    bottomObj.transform.localPosition = topObj.transform.localPosition - offset;
                    topIndex--;
                }
            }
        }

        //順番を変更した結果の表示順を組む直し
        if (tempArray != null || tempArray.Length > 0)
        {
            // Bubble pass that swaps any neighbours not already in falling-y order, leaving
            // tempArray ordered from the top row to the bottom row.
            for (int i = 0, max = indexList.Count; i < max; i++)
            {
                for (int j = 0, l = max - 1; j < l; j++)
                {
                    if (tempArray[j] != null && tempArray[j + 1] != null && tempArray[j].transform.localPosition.y > tempArray[j + 1].transform.localPosition.y)
                    {
                        continue;
                    }
                    RankingIndex obj = tempArray[j];
                    tempArray[j] = tempArray[j + 1];
                    tempArray[j + 1] = obj;
                }
            }

            // Relabels rows top to bottom from topIndex. With topIndex 3, the top row shows entry
            // 3 as "4th". It stops when the list runs out.
            int countIndex = topIndex;
            int listCount = tempRankList.eventRankList.Length;
            for (int i = 0, max = tempArray.Length; i < max; i++)
            {
                if (listCount <= countIndex)
                {
                    break;
                }
                if (tempArray[i] == null || !tempArray[i].gameObject.activeSelf)
                {
                    continue;
                }
                tempArray[i].playerName.text = tempRankList.eventRankList[countIndex].userName;
                tempArray[i].rank.text = ((countIndex + 1).ToString() + "th");
                tempArray[i].date.text = tempRankList.eventRankList[countIndex].updateDatetime;
                tempArray[i].point.text = tempRankList.eventRankList[countIndex].userValue.ToString() + unitString;
                tempArray[i].country.text = tempRankList.eventRankList[countIndex].countryCode;
                tempArray[i].countrySprite.spriteName = tempRankList.eventRankList[countIndex].countryCode.ToUpper();
                countIndex++;
            }
        }
    }

    /// <summary>
    /// Unit suffix appended to every points value.
    /// </summary>
    private string WinString()
    {
        return LocalizationCustom.Get("112");
    }

    /// <summary>
    /// Scrolls back to the top: it resets topIndex, the panel position and the clip offset. It also
    /// removes any NGUI SpringPanel so a running spring cannot move the panel afterwards.
    /// </summary>
    public void InitPanel()
    {
        topIndex = 0;
        oldPnaelPosition = Vector3.zero;
        panel.transform.localPosition = Vector3.zero;
        panel.clipOffset = clipOffset;
        SpringPanel springPanel = panel.GetComponent<SpringPanel>();
        if (springPanel != null)
        {
            Destroy(springPanel);
        }
    }

    public void CheckEvent()
    {
        // The reply decides the play-button lock, the rival data, the stage values and the first
        // tab opened.
        var JO = JsonManager.Create(URL.GuildEvInfo, CheckEventSuccess, CheckEventFailure, null,
        "device_id", Global.deviceId);

        JO.Start(); //リクエスト開始（受け取ったらコールバック呼び出し）
    }

    private void CheckEventSuccess(JsonOperation jo)
    {
        eventInfoCheck = jo.GetJson<EventInformation>();      //JsonをJson形式で取得

        if (eventInfoCheck == null)
        {
            CheckEventFailure(null);
            return;
        }

        // Reset before reading. eventInfoBean is preferred and eventInfoBean2 is the fallback.
        eventInfoDto = null;
        stageEventFlag = false;
        accumulationEventFlag = false;
        if (eventInfoCheck.eventInfoBean != null){
            eventInfoDto = eventInfoCheck.eventInfoBean;
        }
        else if (eventInfoCheck.eventInfoBean2 != null){
            eventInfoDto = eventInfoCheck.eventInfoBean2;
        }

		if (eventInfoDto != null && eventInfoDto.activeFlag >= 1){  //イベントが有効

            // A new event id clears the reward and ranking caches so the previous event's data is
            // not shown.
            if (EventIdTemp != eventInfoDto.eventId)
            {
                eventReward = null;
                SetRankListNull();
                EventIdTemp = eventInfoDto.eventId;
            }

            EventId = eventInfoDto.eventId;
            int isTtlStart = eventInfoCheck.isTtlStart;

            eventButtonLockSprite.gameObject.SetActive(false);
            eventButtonCollider = true;

            // isTtlStart 0 locks play: the lock shows and the breathing effect and collider are
            // off.
            eventPlayLock = (isTtlStart == 0) ? true : false;     //起動時判定値
            playEventButtonLock.SetActive(eventPlayLock);
            playEventButtonBreathMove.enabled = !eventPlayLock;
            playEventButtonCollider.enabled = !eventPlayLock;

            if (finger != null)
            {
                finger.SetActive(FingerPrefs.GetFingerPrefsKey(FingerPrefs.FingerType.GuildEvent));
            }
            // The balloon shows only during the cat tutorial, with play unlocked, isSunday 1, no
            // level lock, and no finger hint already showing.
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

            // Without a rival, a score is made up in steps of 10. With rankingType03 95 and
            // rankingType02 100, Range(0, 10) gives 0 to 9, so the score is 100 to 190. The
            // integer Random.Range excludes its upper bound, so the cat number is 1 to 5.
            if (StageModeManager.EnemyId <= 0)
            {
                //仮データ生成
                StageModeManager.EnemyScore = (UnityEngine.Random.Range(0, eventInfoDto.rankingType03 / 10 + 1) * 10) + eventInfoDto.rankingType02;
                StageModeManager.EnemyCatNo = UnityEngine.Random.Range(1, 6);
            }

            CurrentScore = eventInfoCheck.maxScore2;

            // Width comes from eventState02 and height from eventState01.
            eventStageWidth = eventInfoDto.eventState02;
            eventStageHeight = eventInfoDto.eventState01;
            eventStageTime = eventInfoDto.eventState03;
            eventBlockColorTotal = eventInfoDto.eventState04;
            // Sizes outside 1 to 9 become 9. Only when both are below 3 are both raised to 3, so
            // 2x5 stays as it is.
            if (eventStageWidth > 9 || eventStageWidth <= 0)
            {
                eventStageWidth = 9;
            }
            if (eventStageHeight > 9 || eventStageHeight <= 0)
            {
                eventStageHeight = 9;
            }
            if (eventStageWidth < 3 && eventStageHeight < 3)
            {
                eventStageWidth = 3;
                eventStageHeight = 3;
            }
            // A time of 1 or less becomes 60, and a colour count outside 3 to 5 becomes 5.
            if (eventStageTime <= 1)
            {
                eventStageTime = 60;
            }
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

        // Opens the Gift tab, which loads rewards. On the first reply tabMode is Max, so the
        // switch proceeds.
        SwitchTab("Gift");
    }

    /// <summary>
    /// True while the stored id differs from EventId. Setting true stores EventId, so it reads
    /// false until the event changes; setting false does nothing.
    /// </summary>
    public static bool EventBaloonFlag
    {
        get {
            return (PlayerPrefs.GetInt(EventBaloonFlagKey, 0) != EventId);
        }
        set {
            if (value)
            {
                PlayerPrefs.SetInt(EventBaloonFlagKey, EventId);
            }
        }
        
    }
    const string EventBaloonFlagKey = "GuildEventBaloonFlagKey";
    private void CheckEventFailure(JsonOperation jo)
    {
        // jo is non-null only when this runs as the request's failure callback; only then is the
        // start-open flag cleared.
        if (jo != null){
            CityHeader.GuildEventWindowStartOpen = false;
        }

        // Returns every event state to the no-event, locked defaults.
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

    private void UpdateEventButton()
    {
        // Rewrites the balloon text every frame while the balloon shows.
        if (baloon.activeSelf)
        {
            baloonLabel.text = LocalizationCustom.Get("478");
        }

        // Clearing versionUpFlag first makes the version window open only once per flag set.
        if (eventWindow.openFlag && versionUpFlag)
        {
            versionUpFlag = false;
            versionUpWindow.openFlag = true;
        }
    }

    public static void SaveUserEventData(int point01, int point02)
    {
        // Only a success handler is passed, so SaveSuccess turns true only when that handler runs.
        SaveSuccess = false;
        var JO = JsonManager.Create(URL.GuildSendScore, SaveUserEventDataSuccess,
            "device_id", Global.deviceId,
            "point01", point01.ToString(), "point02", point02.ToString());

        JO.Start(); //リクエスト開始（受け取ったらコールバック呼び出し）

        // Clears the ranking caches right after the send starts, so the next ranking view requests
        // fresh data.
        SetRankListNull();
    }

    private static void SaveUserEventDataSuccess(JsonOperation jo)
    {
        SaveSuccess = true;
    }

    [System.Serializable]
    public class RankListEvent
    {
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

		public SelfRank selfRankDto;
		public EventUserRankList[] eventRankList;
    }

    private void CloseEventWindow()
    {
        // Closes the window and clears the endless, battle and guild mode flags.
        eventWindow.Close();
        StageData.EndlessEventFlag = false;
        StageModeManager.BattleFlag = false;
        StageModeManager.GuildFlag = false;
    }

    private void SetEventData()
    {
		// Marks the balloon as seen for the current event id, then passes either the stage-event
		// settings or the clamped stage values to the stage managers, ending with GuildFlag on.
		EventBaloonFlag = true;
        if (stageEventFlag)
        {
            Event1StageData.EventDataNo = eventDataNo;
            StageSelectManager.StageEventFlag = true;
        }
        else
        {
            StageModeManager.AccumulationEventFlag = accumulationEventFlag;
            // Argument order is colours, time, height, width.
            StageData.SetEventStageData(eventBlockColorTotal, eventStageTime, eventStageHeight, eventStageWidth);
            StageSelectManager.StageEventFlag = false;
        }
        StageModeManager.WeeklyEvent = false;
        StageModeManager.BattleFlag = false;
        StageModeManager.GuildFlag = true;
    }

    [System.Serializable]
    public class EventInformation
    {
        [System.Serializable]
        public class EventInfoDto
        {
            public int eventId;
            public string eventName;
            public int rankingType01;
            public int rankingType02;
            public int rankingType03;
            public int eventState01 = 9;
            public int eventState02 = 9;
            public int eventState03 = 60;
            public int eventState04 = 5;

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
			public int activeFlag;
			public string eventNameEn;
			public string description01En;
			public string description02En;
			public string description03En;
        }

		public EventInfoDto eventInfoBean;
		public EventInfoDto eventInfoBean2;
		public int maxScore;
		public int maxScore2;
		public int isTtlStart;
		public int isSunday;
        public int rivalId;
        public int rivalScore;
        public string rivalName;
        public int rivalCatId;
        public int rivalBedId;
    }

    [System.Serializable]
    public class EventReward
    {
        [System.Serializable]
        public class EventRewardDto
        {
            public int id;				// 分岐条件id
            public string eventId;			// 対象イベントのイベントID
            public int rankingCatId;			// 分岐用(0：固定,1：ランキング0入賞かどうか(イベント中の最高順位))
            public int rankingStatus01;		// 分岐条件1-1(0：無条件)
            public int ptNeededStart;			// ポイント下限
            public int ptNeededEnd;			// ポイント上限
            public int presentCatId;			// プレゼントカテゴリ（1：カテゴリポイント
            public int presentId;			// プレゼント種別ごとのid（s_itemなら、idが入る
            public int presentVolume;			// 個数
            public string description;			// 報酬の説明文
            public string descriptionEn;		// 報酬の説明文（英語）
        }

        public EventRewardDto[] eventRewardList;
    }
}
