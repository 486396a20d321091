/*
 * Runs the baby room, where a baby animal is raised through care stages taken from a fixed table
 * and each placed bait moves a care count toward that stage's goal. Start either restores the
 * saved baby or clears the care data and opens the parent list. Update redraws the timers, seeds,
 * bait sprite and motion from SaveData every frame. SetBait and FinishCare raise the count and
 * start the cool time. Reaching the goal posts a finish request, whose callback leads through size
 * selection to DecideSize, which registers the grown cat and loads the Cage scene;
 * DecideNextBaby's callback moves babyCount on and creates the next baby.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Cross;


/// <summary>
/// ベビールームの処理全般を管理するクラス
/// </summary>
public class BabyroomManager : MonoBehaviour
{
    /// <summary>
    /// Set in Start and static, so other code can reach the active room.
    /// </summary>
    public static BabyroomManager Instance = null;
    /// <summary>
    /// CheckLevel opens the room once the current level number is at least this value.
    /// </summary>
    private const int needLevel = 2;//解放必要レベル
    /// <summary>
    /// SetBait writes this into babyEatTime, and Update's sprite bands split this span into thirds.
    /// </summary>
    private const int eatTime = 10;//餌の出る時間(秒)
    /// <summary>
    /// Form field name sent with Global.deviceId in every server request made here.
    /// </summary>
    private const string PostDeviceId = "deviceId";

    #region ベビー処理
    public static bool CheckLevel
    {
        get
        {
            return needLevel <= SaveData.instance.GetCurrentLevelNum();
        }
    }

    /// <summary>
    /// Care stages as id, number of feeds needed, and cool time in minutes. For example, entry 1
    /// needs 9 feeds and waits 180 minutes, which coolTimeSecond turns into 10800 seconds.
    /// </summary>
    private static readonly List<BabyCare> BabyCareList = new List<BabyCare>
    {
        new BabyCare(1,9,180),
        new BabyCare(2,11,190),
        new BabyCare(3,13,190),
        new BabyCare(4,15,190),
        new BabyCare(5,17,190),
        new BabyCare(6,19,190),
        new BabyCare(7,21,200),
        new BabyCare(8,23,200),
        new BabyCare(9,25,200),
        new BabyCare(10,27,200),
        new BabyCare(11,29,200),
        new BabyCare(12,31,210),
        new BabyCare(13,33,210),
        new BabyCare(14,35,210),
        new BabyCare(15,37,210),
        new BabyCare(16,39,210),
        new BabyCare(17,41,220),
        new BabyCare(18,43,220),
        new BabyCare(19,45,220),
        new BabyCare(20,47,220),
        new BabyCare(21,49,220),
        new BabyCare(22,51,230),
        new BabyCare(23,53,230),
        new BabyCare(24,55,230),
        new BabyCare(25,57,230),
        new BabyCare(26,59,240),
        new BabyCare(27,61,240),
        new BabyCare(28,63,240),
        new BabyCare(29,65,240),
        new BabyCare(30,67,250),
        new BabyCare(31,69,250),
        new BabyCare(32,71,250),
        new BabyCare(33,73,250),
        new BabyCare(34,75,250),
        new BabyCare(35,77,260),
        new BabyCare(36,79,260),
        new BabyCare(37,81,260),
        new BabyCare(38,83,270),
        new BabyCare(39,85,270),
        new BabyCare(40,87,270),
        new BabyCare(41,89,270),
        new BabyCare(42,91,280),
        new BabyCare(43,93,280),
        new BabyCare(44,95,280),
        new BabyCare(45,97,280),
        new BabyCare(46,99,290),
        new BabyCare(47,101,290),
        new BabyCare(48,103,290),
        new BabyCare(49,105,300),
        new BabyCare(50,107,300),
    };
    /// <summary>
    /// Set by LoadCurrentBabyCare, and null while no table entry matches babyCount, for example
    /// when babyCount is 0.
    /// </summary>
    public static BabyCare CurrentBabyCare = null;//現在のベビー育成情報

    private const string BabyroomInitialKey = "BabyroomManager.BabyroomInitialKey";
    /// <summary>
    /// Stored inverted: 0, which is also the default when the key is missing, reads as true, so a
    /// fresh install starts as true. Setting false writes 1 and saves at once.
    /// </summary>
    public static bool Initial//初回で到着したかどうか
    {
        get
        {
            return PlayerPrefs.GetInt(BabyroomInitialKey, 0) == 0;
        }
        set
        {
            PlayerPrefs.SetInt(BabyroomInitialKey, value ? 0 : 1);
            PlayerPrefs.Save();
        }
    }
    private const string BabyroomCareKey = "BabyroomManager.BabyroomCareKey";
    /// <summary>
    /// Uses the same inverted storage as Initial. While it is true, Start and Update keep
    /// firstCareFlag shown.
    /// </summary>
    public static bool FirstCare//初回で育成したかどうか
    {
        get
        {
            return PlayerPrefs.GetInt(BabyroomCareKey, 0) == 0;
        }
        set
        {
            PlayerPrefs.SetInt(BabyroomCareKey, value ? 0 : 1);
            PlayerPrefs.Save();
        }
    }

    public CatManager babyManager;
    /// <summary>
    /// Makes ChangeMotionRandom run once after the eat timer stops showing instead of every frame.
    /// It is cleared while the timer is visible.
    /// </summary>
    private bool initializeAnim = false;

    //育成時間の種類
    public static BabyCare GetBabyCare(int id)
    {
        // Searches by id, not by index, so an id outside 1..50 returns null.
        int num = BabyCareNum;
        for(int i=0; i < num; i++)
        {
            if (BabyCareList[i].id == id) return BabyCareList[i];
        }
        return null;
    }
    public static int BabyCareNum
    {
        get
        {
            return BabyCareList.Count;
        }
    }

    public List<FurnitureManager> furnitureManagerList;//家具管理リスト
    [SerializeField]
    private GameObject eatTimerObject;//餌の時間用オブジェクト
    [SerializeField]
    private UILabel eatTimerLabel;//餌の時間用ラベル
    [SerializeField]
    private BoxCollider eatTimerCollider;//餌の時間表示時の当たり判定
    [SerializeField]
    private GameObject[] seedObjects;//種の数のオブジェクト
    [SerializeField]
    private UILabel coolTimeLabel;//クールタイムの時間を表示する用ラベル
    [SerializeField]
    private GameObject coolTimeObject;//クールタイム用オブジェクト
    public const int MaxSeed = 3;

    [SerializeField]
    private SpriteRenderer baitSpriterenderer;
    #endregion

    /// <summary>
    /// Lets Start's body run only once per component.
    /// </summary>
    private bool initialize = false;

    void Start()
    {
        if (initialize) return;
        Instance = this;
        initialize = true;

        // Records that the first arrival has happened.
        if (Initial)
        {
            Initial = false;
        }


        firstCareFlag.SetActive(FirstCare);


        babyManager.gameObject.SetActive(false);
        //猫IDが設定されていない場合は、親リストを開く
        //猫IDが設定されている場合は、その猫にして餌の判定を解放して育成
        if(SaveData.instance.data.babyId == 0)
        {
            // A babyId of 0 means no baby is being raised, so every care counter is cleared before
            // the parent list opens and no old timer or seed carries over.
            SaveData.instance.data.babyCareCount = 0;
            SaveData.instance.data.babyCoolTime = 0;
            SaveData.instance.data.babyEatTime = 0;
            SaveData.instance.data.babySeedNum = 0;
            babyroomListWindow.OpenNewBaby();
        }
        else
        {
            // Also loads CurrentBabyCare, which SetGauge and the finish check below read.
            CreateBaby(SaveData.instance.data.babyId);
        }

        CityTutorial.OpenPaperTutorialStatic(paperObject, paperResources, CityTutorial.PaperTutorialType.Babyroom);

        //育成ゲージの更新
        SetGauge();

        //育成が終わっている時は通信を行う（サーバーに登録されていない可能性があるので）
        if(CurrentBabyCare!=null && SaveData.instance.data.babyCareCount >= CurrentBabyCare.count)
        {
            // Care can already be complete on entry, so the finish request is sent again, with the
            // same callbacks used in SetBait.
            JsonOperation jo = JsonManager.Create(ObveZa.MonoBehaviour.WWW.Json.URL.FinishBabyCare, SuccessFinishBabyCare, r => OpenError(),
                 null, PostDeviceId, Global.deviceId);
            jo.Start();
        }
    }

    /// <summary>
    /// Update only reads babyEatTime and babyCoolTime here and never counts them down.
    /// </summary>
    void Update()
    {
        //育成終了による解放を何度でも可能にする
        SaveData.instance.data.babyCareFinish = false;

        // This local shadows the eatTime constant.
        float eatTime = SaveData.instance.data.babyEatTime;
        eatTimerObject.SetActive(eatTime > 0);
        firstCareFlag.SetActive(FirstCare);
        if(eatTimerObject.activeSelf)
        {
            //時間表示
            if (eatTime > 0)
            {
                eatTimerLabel.text = SaveData.TimeConvertToString((int)eatTime);
                eatTimerCollider.enabled = false;
            }
            // Switches only when the motion differs, so the eat motion is not restarted every
            // frame.
            if (babyManager.motionType != CatManager.MotionType.BabyEat)
            {
                babyManager.ChangeMotion(CatManager.MotionType.BabyEat);
            }

            //餌オブジェクトの表示ファイル変更
            string str = "Seed_";
            // Bands over the 10 second span: above 6.66 shows Seed_1, above 3.33 shows Seed_2, and
            // anything else shows Seed_3. For example, 5.0 picks Seed_2.
            if (eatTime > 6.66f)
            {
                str += "1";
            }
            else if (eatTime > 3.33f)
            {
                str += "2";
            }
            else
            {
                str += "3";
            }
            // Loads from Resources only when the band changes, not every frame.
            if (baitSpriterenderer.sprite == null || baitSpriterenderer.sprite.name != str)
            {
                baitSpriterenderer.sprite = Resources.Load<Sprite>("Sprite/Seed/" + str);
                baitSpriterenderer.gameObject.SetActive(true);
            }
            initializeAnim = false;
        }
        else
        {
            // With no eat timer shown, the collider is turned back on and the bait sprite is
            // hidden.
            eatTimerCollider.enabled = true;
            baitSpriterenderer.gameObject.SetActive(false);
            if (!initializeAnim)
            {
                babyManager.ChangeMotionRandom();
                initializeAnim = true;
            }
        }

        // Shows one object per stored seed, so with babySeedNum 2, indexes 0 and 1 are active.
        for (int i = 0, count = seedObjects.Length; i < count; i++)
        {
            seedObjects[i].SetActive(SaveData.instance.data.babySeedNum>i);
        }

        // The cool time label shows only while at least one seed is stored.
        coolTimeObject.SetActive(SaveData.instance.data.babySeedNum>0);
        if (coolTimeObject.activeSelf)
        {
            coolTimeLabel.text = SaveData.TimeConvertToString((int)SaveData.instance.data.babyCoolTime);
        }

        // Runs every frame, whether or not the eat timer is showing.
        UpdateBait();
    }

    void LateUpdate()
    {
        // Runs after every Update and clears the touch message flag each frame.
        StationaryMove.TouchMessage = false;
    }

    /// <summary>
    /// 育成を開始する。赤ちゃん猫を誕生させる。
    /// </summary>
    public void CreateBaby(int babyId)
    {
        // A non-positive id leaves the baby hidden and CurrentBabyCare unchanged.
        if (babyId <= 0)
        {
            return;
        }
        babyManager.catNo = babyId;
        babyManager.identityNo = -1;
        babyManager.ChangeInfo(-1, -1, 0, 0);
        babyManager.SetCityLove(0);
        babyManager.gameObject.SetActive(true);

        // The stage is chosen from babyCount, not from babyId.
        LoadCurrentBabyCare();
    }

    /// <summary>
    /// 現在育成している対象の情報をロードする
    /// </summary>
    public static void LoadCurrentBabyCare()
    {
        // babyCount is capped at the table size, so past the last stage the last entry repeats.
        // For example, a babyCount of 60 gives id 50, with 107 feeds and 300 minutes. A babyCount
        // of 0 matches no id and yields null.
        CurrentBabyCare = GetBabyCare(Mathf.Min(SaveData.instance.data.babyCount, BabyCareNum));
    }

    /// <summary>
    /// エサをMax個あげた時の処理
    /// </summary>
    public void FinishCare()
    {
        // CurrentBabyCare must already be loaded. Like SetBait, this counts one care, but it sets
        // the full cool time whenever the goal is not yet reached and leaves babySeedNum alone.
        babyManager.gameObject.SetActive(true);

        SaveData.instance.data.babyCareCount++;
        SetGauge();
        if(SaveData.instance.data.babyCareCount >= CurrentBabyCare.count)
        {
            //育成終了（新しく起動するために）
            JsonOperation jo = JsonManager.Create(ObveZa.MonoBehaviour.WWW.Json.URL.FinishBabyCare, SuccessFinishBabyCare, r => OpenError(),
                 null, PostDeviceId, Global.deviceId);
            jo.Start();
        }
        else
        {
            SaveData.instance.data.babyCoolTime = CurrentBabyCare.coolTimeSecond;
        }
    }
    [Serializable]
    public class BabyroomResult
    {
        public int iconId;

        public bool resultSuccess
        {
            get
            {
                return iconId == 1;
            }
        }
    }

    /// <summary>
    /// A null operation returns without showing the error window. A missing or unsuccessful reply
    /// opens that window instead.
    /// </summary>
    private void SuccessFinishBabyCare(JsonOperation jo)
    {
        if (jo == null)
        {
            return;
        }
        BabyroomResult res = jo.GetJson<BabyroomResult>();
        if (res == null)
        {
            OpenError();
            return;
        }
        if (!res.resultSuccess)
        {
            OpenError();
            return;
        }

        for(int i=0, count = animalIcons.Length; i < count; i++)
        {
            // Every icon gets "chara_" plus babyId plus "_1", so babyId 12 gives "chara_12_1".
            animalIcons[i].spriteName = "chara_" + SaveData.instance.data.babyId.ToString() + "_1";
        }

        finishCareWindow.openFlag = true;
    }

    /// <summary>
    /// サイズ選択画面を開く
    /// </summary>
    public void OpenSelectSize()
    {
        // Closes the finish window and resets the selection to 0, so the select button starts
        // disabled.
        finishCareWindow.openFlag = false;
        SelectSizeType(0);
        selectSizeWindow.openFlag = true;
    }

    /// <summary>
    /// サイズ選択
    /// </summary>
    public void SelectSize(string type)
    {
        int selectType = 0;
        // Input that is not a number leaves the current selection unchanged.
        if (int.TryParse(type, out selectType))
        {
            SelectSizeType(selectType);
        }
    }
    /// <summary>
    /// Frames are 0-based while sizes start at 1, so type 2 lights frame index 1. Type 0 lights no
    /// frame and disables and greys out the select button.
    /// </summary>
    private void SelectSizeType(int type)
    {
        selectSize = type;
        for(int i=0, count = selectSizeFrames.Length; i < count; i++)
        {
            selectSizeFrames[i].SetActive(i == selectSize - 1);
        }
        selectButtonCollider.enabled = selectSize > 0;
        selectButtonSprite.color = !selectButtonCollider.enabled ? Color.gray : Color.white;
    }

    

    [SerializeField]
    private MessageWindow selectSizeWindow;//サイズ指定ウィンドウ
    [SerializeField]
    private GameObject[] selectSizeFrames;//サイズ指定枠
    [SerializeField]
    private UISprite selectButtonSprite;//選択ボタン
    [SerializeField]
    private BoxCollider selectButtonCollider;//選択ボタンの当たり判定
    /// <summary>
    /// 0 means no size has been chosen. DecideSize sends this value.
    /// </summary>
    private int selectSize = 0;//選択中のサイズ

    /// <summary>
    /// サイズ決定を通信に投げて終了へ
    /// </summary>
    public void DecideSize()
    {
        // Read before babyId is cleared below, so registration and the Cage window both use the
        // finished cat.
        int catId = SaveData.instance.data.babyId;
        //図鑑登録/ 旧方式
        SaveData.instance.oRMAccess.InsertDataItem(ORMAccess.CategoryType.Cat, catId, 0, 0, 1, 0, selectSize, 0, 0, 0, 0, 0,
            ORMAccess.UseFlagType.Get);
        // Registers the cat at the Child growth stage with the chosen size, then reloads the
        // user's cats and adds the stroke cool time.
        SaveData.instance.SendGetCatData(catId, (int)CatManager.GrowthType.Child, selectSize, ORMAccess.CategoryType.Cat);
        SaveData.instance.LoadUserCat();
        SaveData.instance.CheckAndAddStrokeCoolTimeCat(catId, (int)CatManager.GrowthType.Child);


        // Clears all baby data, so the next Start finds no baby and opens the parent list.
        SaveData.instance.data.babyId = 0;
        SaveData.instance.data.babyCareCount = 0;
        SaveData.instance.data.babyCoolTime = 0;
        SaveData.instance.data.babyEatTime = 0;
        SaveData.instance.data.babySeedNum = 0;

        // Makes the Cage scene open its animal select window on this cat.
        AnimalSelectWindow.AutoOpen = true;
        AnimalSelectWindow.TargetAnimalId = catId;
        SceneManager2.instance.Load("Cage");
    }

    [SerializeField]
    private UISprite[] careGaugeSprites;//育成ゲージの表示(fillAmountを変更する)
    [SerializeField]
    private UILabel[] careGaugeLabels;//育成ゲージのラベル（数値表示）
    /// <summary>
    /// 育成のゲージの表示を変更する
    /// </summary>
    private void SetGauge()
    {
        // Gives the share of feeds done, capped at 1, and 0 when there is no stage. For example, 4
        // of 9 gives a fill of 0.444 and the label "44%", because the percentage is truncated.
        float gaugeValue = 0;
        if (CurrentBabyCare != null)
        {
            gaugeValue = (float)SaveData.instance.data.babyCareCount / CurrentBabyCare.count;
        }
        if(gaugeValue > 1)
        {
            gaugeValue = 1;
        }
        for(int i=0, count = careGaugeSprites.Length; i < count; i++)
        {
            careGaugeSprites[i].fillAmount = gaugeValue;
        }
        gaugeValue *= 100;
        for (int i = 0, count = careGaugeLabels.Length; i < count; i++)
        {
            careGaugeLabels[i].text = ((int)gaugeValue).ToString() + "%";
        }
    }

    
    /// <summary>
    /// 次の育成猫を登録
    /// </summary>
    public void DecideNextBaby(int animalId)
    {
        // Kept in a field because the success callback reads it after the request returns.
        selectNextBaby = animalId;

        JsonOperation jo = JsonManager.Create(ObveZa.MonoBehaviour.WWW.Json.URL.StartNewBaby, SuccessStartNewBaby, r => OpenError(),
            null, PostDeviceId, Global.deviceId);
        jo.Start();
    }

    private int selectNextBaby;//次の育成猫
    private void SuccessStartNewBaby(JsonOperation jo)
    {
        if(jo == null)
        {
            return;
        }
        BabyroomManager.BabyroomResult res = jo.GetJson<BabyroomManager.BabyroomResult>();
        if (res == null || !res.resultSuccess)
        {
            //NG
            OpenError();
            return;
        }

        // These run only after a successful reply. Raising babyCount makes CreateBaby load the
        // next table entry.
        SaveData.instance.data.babyId = selectNextBaby;
        SaveData.instance.data.babyCount++;
        CreateBaby(SaveData.instance.data.babyId);
    }

    [SerializeField]
    private BabyroomListWindow babyroomListWindow;//親猫選択ウィンドウ
    [SerializeField]
    private GameObject firstCareFlag;//初回育成時の矢印
    [SerializeField]
    private GameObject paperObject;//説明画像オブジェクト
    [SerializeField]
    private ResourcesBytesLoader paperResources;//説明画像

    /// <summary>
    /// エサ設地モード
    /// </summary>
    [SerializeField]
    private GameObject baitObject;//エサモード時に追従するオブジェクト
    /// <summary>
    /// UpdateBait shows baitObject only while this is true.
    /// </summary>
    public static bool BaitMode = false;//エサ設置モードかどうか
    [SerializeField]
    private MessageWindow finishCareWindow;//育成終了ウィンドウ
    [SerializeField]
    private UISprite[] animalIcons;//アニマルアイコン
    [SerializeField]
    private Camera uiCamera;//UI用カメラ

    private Vector3 pos;
    private Touch touch;
    /// <summary>
    /// Only the first touch is read. The bait object follows it through uiCamera, and releasing or
    /// cancelling ends bait mode. The local bool touch marks the release, while this.touch holds
    /// the Touch itself.
    /// </summary>
    private void UpdateBait()
    {
        baitObject.SetActive(BaitMode);
        if(!BaitMode)
        {
            return;
        }
        pos = Vector3.zero;
        bool touchExist = false;
        bool touch = false;
        if (Input.touchCount > 0)
        {
            this.touch = Input.GetTouch(0);
            pos = this.touch.position;
            touchExist = true;
            if (this.touch.phase == TouchPhase.Ended || this.touch.phase == TouchPhase.Canceled)
            {
                touch = true;
            }
        }

        if (touchExist)
        {
            baitObject.transform.position = uiCamera.ScreenToWorldPoint(pos);
        }
        if (touch)
        {
            //ベビー育成開始
            BaitMode = false;
        }
    }
    /// <summary>
    /// 設置した時の処理
    /// </summary>
    public void SetBait()
    {
        // Starts the eat timer at 10 seconds, counts one care, refreshes the gauge and adds daily
        // mission progress.
        BaitMode = false;
        SaveData.instance.data.babyEatTime = eatTime;
        SaveData.instance.data.babyCareCount++;
        SetGauge();
        DailyMissionManager.AddMissionProgress(DailyMissionManager.MissionType.BabyRoomFood, 1);
        if( SaveData.instance.data.babyCareCount >= CurrentBabyCare.count )
        {

            //育成終了（新しく起動するために）
            JsonOperation jo = JsonManager.Create(ObveZa.MonoBehaviour.WWW.Json.URL.FinishBabyCare, SuccessFinishBabyCare, r => OpenError(),
                 null, PostDeviceId, Global.deviceId);
            jo.Start();
        }
        else
        {
            // Only the first stored seed starts the cool time, and later seeds raise the count
            // without restarting it. For example, at stage 1 with no seeds, this sets 10800
            // seconds and babySeedNum becomes 1.
            if(SaveData.instance.data.babySeedNum == 0)
            {
                SaveData.instance.data.babyCoolTime = CurrentBabyCare.coolTimeSecond;
            }
            SaveData.instance.data.babySeedNum++;
        }
    }

    [SerializeField]
    private MessageWindow errorWindow;
    /// <summary>
    /// Shared handler for network failures and unsuccessful replies.
    /// </summary>
    private void OpenError()
    {
        errorWindow.openFlag = true;
    }

    /// <summary>
    /// ベビーデータ
    /// </summary>
    public class BabyCare
    {
        public int id; //番号
        public int count; //エサ数
        public int coolTime; //クールタイム（分）

        public BabyCare(int id, int count, int coolTime)
        {
            this.id = id;
            this.count = count;
            this.coolTime = coolTime;
        }

        /// <summary>
        /// クールタイム（秒）
        /// </summary>
        public int coolTimeSecond
        {
            get
            {
                // Converts minutes to seconds, so 190 gives 11400.
                return coolTime * 60;
            }
        }
    }
}
