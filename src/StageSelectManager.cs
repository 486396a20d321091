/*
 * Runs the stage-select screen and the pre-game "ready" window. Start clears mode flags, picks the
 * world and loads its map scene additively, focuses the camera's stage once per mode, and lays out
 * the play-lock panel. Each frame, Update opens the ready window when the static
 * ReadyWindowStartOpen request is set, recomputes ReadyActive from the window list, and refreshes
 * the play-lock panel. OpenReadyWindow fills in stars, item slots (through checkItemLock and
 * UseItem), treasure, cat and play-lock state. UseItem toggles pre-game items and reserves
 * diamonds in header.diamondDummy; Play charges for them before starting the heart animation, and
 * PlayStage loads the Stage scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;
public class StageSelectManager : MonoBehaviour
{
    /// <summary>
    /// Unlock thresholds are compared with the saved stageStars count plus one in Normal mode only;
    /// other world modes skip the threshold. For example, with 6 saved entries, 6 + 1 &gt;= 7
    /// unlocks the bomb block.
    /// </summary>
    public const int UNLOCK_CAGE = 2;
    public const int UNLOCK_BOMB_BLOCK = 7;
    public const int UNLOCK_CROSS_BLOCK = 12;
    public const int UNLOCK_RAINBOW_BLOCK = 17;
    /// <summary>
    /// Even at this value the gate is the same as the others: in Normal mode the item stays locked
    /// until the saved stage count plus one reaches it.
    /// </summary>
    public const int UNLOCK_MOVE_PLUS = 99999999;
    public const int UNLOCK_SLOW_BLOCK = 999999;

    private Vector3 vecTemp;
    public UISprite rankingStarSprite;

    //購入確認ウィンドウ
    [SerializeField]
    private BuyCheckWindow buyCheckWindow;

    //UnlockManager
    public UnlockManager unlockManager;

    //ステージスタート開始目印
    public static bool ReadyWindowStartOpen;

    //ステージスタート開始の時のイベント
    public static bool StageEventFlag;

    //レディーウィンドウオープンフラグ
    public static bool ReadyActive;
    public NoLifeWindow noLifeWindow;//ライフなしウィンドウ

    public GameObject tapJoyObject;

    //制作API
    public Cross.Android.Analytics.AnalyticsButton playAnalyticsButton;//プレイボタン

    public StageIcon targetStageIcon;//ステージアイコンをスクリプタブルオブジェクトからもらう
    Vector3 pos;
    public BuyDiamondButton lifePointBuyButton;//ライフ回復ボタン
    public float copyOffsetY;
    public GameObject nextWorldButton;
    public GameObject prevWorldButton;

    public MessageWindow readyWindow;

    public Heart heart;//ハート

    public GameObject treasureWindow;//トレジャーウィンドウ
    public UISprite treasureSprite;//トレジャースプライト
    public UISprite treasureItem;//トレジャーアイテム
    public UILabel treasureNum;//トレジャー個数
    public UISprite treasureCheck;//トレジャーチェック

    public GameObject descriptionWindow;//説明ウィンドウ
    public UILabel descriptionLabel;//説明ラベル
    public UISprite catSprite;

    public GameObject draggablePanel;
    /// <summary>
    /// This is static, so it survives scene reloads; it is read only in Normal mode by
    /// StartDragCamera and is set back to true by the world-switch handlers.
    /// </summary>
    public static bool firstFlag = true;

    public StageItem rainbowBlock;
    public StageItem bombBlock;//ボムチェック
    public StageItem crossBlock;//クロスチェック
    public StageItem slowBlock;//スローチェック
    public StageItem movePlus;
    /// <summary>
    /// These per-mode counterparts of firstFlag let Event1 and Difficult each refocus their next
    /// stage once per process.
    /// </summary>
    public static bool eventFirstFlag = true;
    public static bool difficultFirstFlag = true;
    [SerializeField]
    List<UISprite> readyStars;
    [SerializeField]
    UILabel stageNumLabel;

    public GameObject playButton;
    public GameObject playEventButton;
    [SerializeField]
    CityHeader header;

    //アイテムのヒントラベル
    public UILabel itemHelpLabel;

    /// <summary>
    /// Total is a "nothing pending" sentinel. checkItemLock consumes a pending value by selecting
    /// that item, then resets it to Total.
    /// </summary>
    public static BlockManager.Type ItemDefaultUseNo = BlockManager.Type.Total;
    /// <summary>
    /// Max means no item has been chosen yet, so the ready window shows the generic help text
    /// instead of an item description.
    /// </summary>
    private BuyDiamondButton.ItemType currentItemType = BuyDiamondButton.ItemType.Max;

    //レディーウィンドウの一覧
    [SerializeField]
    private List<GameObject> readyWindowList = new List<GameObject>();

    public StageIcon stageIcon;
    public UILabel stageStarNum;

    /// <summary>
    /// The string is fetched through LocalizationCustom on every read, so it follows the current
    /// language.
    /// </summary>
    private string ItemHelpLabel
    {
        get
        {
            return LocalizationCustom.Get("414");
        }
    }

    public GameObject animeFilter;//ステージでの2Dの挙動を受け付けなくする大根の壁
    private void Awake()
    {
        // ReadyActive is static, so a value left from a previous scene must be cleared before
        // Update recomputes it.
        ReadyActive = false;
    }
    void Start()
    {
        // These flags mark user-made and trial stages. They are cleared here so a normal stage is
        // not treated as one; OpenReadyWindow sets CreateFlag again when a user stage is given.
        StageModeManager.CreateFlag = false;
        StageModeManager.TryFlag = false;
        // InitStageIcon assigns StageMapManager.CurrentMode before it reads CurrentStageMap, and
        // it loads the map scene. The following calls then rely on the world number it settled.
        InitStageIcon();
        StartDragCamera();
        InitLife();
        InitNextStageMotion();
        InitStageStarNum();

        // The endless-event flag is kept only while the old-map event is running; otherwise a
        // previous battle, guild or time-attack run must not carry over.
        if (!StageData.OldMapEventFlag)
        {
            StageData.EndlessEventFlag = false;
        }

        //ステージセレクトマネージャーで立っているフラグを削除する
        StageModeManager.BattleFlag = false;
        // Battle and guild flags are cleared on every entry, so PlayEndlessEvent takes those
        // branches only if something sets them after Start.
        StageModeManager.GuildFlag = false;
        // The object's visibility follows the show flag of entry 2 in the Tapjoy reward list.
        tapJoyObject.SetActive(DiamondShop.TapjoyAndCARewardList[2].show);
        if (WorldManager.worldMode == WorldManager.Mode.Event1)
        {
            rankingStarSprite.color = Color.green;
        }
        else if (WorldManager.worldMode == WorldManager.Mode.Difficult)
        {
            rankingStarSprite.color = Color.magenta;

        }
        // When free difficult stages are on, the heart display is put into free mode. Play makes
        // the same check to let a stage start without hearts.
        if (WorldManager.worldMode == WorldManager.Mode.Difficult && DiamondShop.DifficultStageFree)
        {
            heart.Free();
        }
        // This runs last so the unlock layout reflects the DiamondShop settings read during this
        // frame.
        InitPlayLock();
    }

    private void SetScoreSuccess(bool result)
    {
        Debug.Log("AAAAAAA5_" + result);
    }

    // Update is called once per frame
    void Update()
    {
        UpdatePlayLock();
        // This is a one-shot request from outside: the flag is cleared before the check, so a
        // blocked request is dropped rather than retried.
        if (ReadyWindowStartOpen && targetStageIcon != null)
        {
            ReadyWindowStartOpen = false;
            // The ready window is not stacked over an open no-life window or over a ready-style
            // window that is already showing.
            if (!noLifeWindow.noLifeWindow.gameObject.activeSelf && !ReadyActive)
            {
                OpenReadyWindow(targetStageIcon);
            }
        }
        // ReadyActive becomes true if any listed window is active this frame. Null entries, such
        // as destroyed objects, are skipped.
        bool active = false;
        for (int i = 0, max = readyWindowList.Count; i < max; i++)
        {
            if (readyWindowList[i] == null)
            {
                continue;
            }

            if (readyWindowList[i].activeSelf)
            {
                active = true;
            }
        }
        // Because this assignment happens at the end of Update, other scripts see the previous
        // frame's value until it runs.
        ReadyActive = active;
    }


    //ワールドマップを読み込んでくる
    void InitStageMap()
    {
        // StageMapManager gets this instance through a static field so the additively loaded map
        // can call back into it.
        StageMapManager.stageSelectManager = this;
        if (MainManager.instance.catFlag && !StageData.OldMapFlag)
        {
            if (WorldManager.worldMode == WorldManager.Mode.Normal)
            {
                // The map scene cycles by world number. For example, with mapMax 3, worlds 0, 3, 6
                // load StageMap1 and world 4 loads StageMap2.
                Application.LoadLevelAdditive("StageMap" + (WorldManager.GetWorldNumber() % StageMapManager.CurrentStageMap.mapMax + 1));
            }
            else if (WorldManager.worldMode == WorldManager.Mode.Difficult)
            {
                Application.LoadLevelAdditive("StageMapDifficult1");
            }
            else
            {
                //曜日とイベントのワールドはイベントのマップ
                Application.LoadLevelAdditive("StageMapOld");
            }
        }
        else
        {
            Application.LoadLevelAdditive("StageMapOld");
        }
    }

    //イベントワールドに切り替える
    void SetEventMap()
    {
        // Switching to the event world is delegated entirely to WorldManager; this method does not
        // reload or refresh anything.
        WorldManager.SetWorld(WorldManager.Mode.Event1);
    }

    //前のワールドに戻す
    void SetNormalMap()
    {
        // SetPrevWorld in WorldManager restores the world that was active before, which differs
        // from SetPrevWorld below, which decrements the world number.
        WorldManager.SetPrevWorld();
    }

    /// <summary>
    /// On the first entry into Normal, Event1 or Difficult, the focused stage becomes one past
    /// GetStageStarsCount. Later entries keep whatever stage number was set.
    /// </summary>
    void StartDragCamera()
    {
        if (WorldManager.worldMode == WorldManager.Mode.Normal)
        {
            if (firstFlag)
            {
                // For example, if GetStageStarsCount returns 12, stage 13 is focused.
                WorldManager.SetStageNumber(WorldManager.GetStageStarsCount() + 1);
                firstFlag = false;
            }
        }
        else if (WorldManager.worldMode == WorldManager.Mode.Event1)
        {
            if (eventFirstFlag)
            {
                WorldManager.SetStageNumber(WorldManager.GetStageStarsCount() + 1);
                eventFirstFlag = false;
            }
        }
        else if (WorldManager.worldMode == WorldManager.Mode.Difficult)
        {
            if (difficultFirstFlag)
            {
                WorldManager.SetStageNumber(WorldManager.GetStageStarsCount() + 1);
                difficultFirstFlag = false;
            }
        }
    }

    /// <summary>
    /// int.Parse throws a FormatException when the string is not a plain integer, so callers must
    /// pass numeric text.
    /// </summary>
    void SetCameraTargetIcon(string index){
        WorldManager.SetStageNumber(int.Parse(index));
    }

    void InitLife()
    {
    }
    //ライフポイントショップウィンドウを開く
    public void OpenLifePointBuyWindow()
    {
        // This is the same purchase window that Play opens when no hearts remain.
        lifePointBuyButton.OpenBuyWindow();
    }
    //ステージアイコンの読み込み
    void InitStageIcon()
    {
        // Only Normal and Difficult change CurrentMode; the day and event modes keep whatever mode
        // was set before.
        if (WorldManager.worldMode == WorldManager.Mode.Normal)
        {
            StageMapManager.CurrentMode = StageMapManager.Mode.Normal;
        }
        else if (WorldManager.worldMode == WorldManager.Mode.Difficult)
        {
            StageMapManager.CurrentMode = StageMapManager.Mode.Difficult;
        }
        //ワールドの指定
        if (WorldManager.GetWorldNumber() < 0)
        {
            // A negative world number means it has not been chosen yet, so it is derived from
            // progress. For example, with 20 stages per world and 45 stars, world 2 is chosen.
            WorldManager.SetWorldNumber(WorldManager.GetStageStarsCount() / StageMapManager.CurrentStageMap.stageMax);
            //100で終わっている時の対策
            if (WorldManager.GetStageStarsCount() >= WorldManager.GetStageTotal() && WorldManager.GetStageStarsCount() % StageMapManager.CurrentStageMap.stageMax == 0)
            {
                // When every stage is cleared and the count is an exact multiple, the division
                // lands one past the last world. For example, 100 / 20 = 5, which is stepped back
                // to world 4.
                WorldManager.SetWorldNumber(WorldManager.GetWorldNumber() - 1);
            }
        }


        //ワールドが0だったら次のワールドのみを表示させ、
        //ワールドのナンバーが最大だったら前のワールドのみを表示させる
        if (WorldManager.GetWorldNumber() <= 0)
        {
            // Values below zero are clamped to 0, and the previous-world button is hidden on the
            // first world.
            WorldManager.SetWorldNumber(0);
            if (prevWorldButton.activeSelf)
            {
                prevWorldButton.SetActive(false);
            }
        }
        // The next-world button is hidden when progress has not reached the end of this world, or
        // when no world follows. For example, with 20 per world, 100 total and world 1 at 45
        // stars: 45 < 40 is false, 2 > 99 / 20 = 4 is false, so the button stays visible.
        if (WorldManager.GetStageStarsCount() < (WorldManager.GetWorldNumber() + 1) * StageMapManager.CurrentStageMap.stageMax || WorldManager.GetWorldNumber() + 1 > (WorldManager.GetStageTotal() - 1) / StageMapManager.CurrentStageMap.stageMax)
        {
            if (nextWorldButton.activeSelf)
            {
                nextWorldButton.SetActive(false);
            }
        }
        //マップに表示するステージの数を計算する
        //１ワールドのステージ数
        int stageMax = StageMapManager.CurrentStageMap.stageMax;
        // This local variable hides the field stageMax, so the field is not changed here. For the
        // last, partial world, the count becomes the remainder; for example, 90 total in world 4
        // gives 90 % 20 = 10.
        if (WorldManager.GetStageTotal() < StageMapManager.CurrentStageMap.stageMax * (WorldManager.GetWorldNumber() + 1))
        {
            stageMax = WorldManager.GetStageTotal() % StageMapManager.CurrentStageMap.stageMax;
        }
        Debug.Log("ステージトータル" + WorldManager.GetStageTotal());
        Debug.Log("ワールドトータル" + WorldManager.GetStageTotal() / StageMapManager.CurrentStageMap.stageMax);
        Debug.Log("ワールドナンバー" + WorldManager.GetWorldNumber());
        Debug.Log("スタートータル" + WorldManager.GetStageStarsCount());
        Debug.Log("ワールドステージトータル" + stageMax);

        //ワールドデータよりステージマップをロードする
        InitStageMap();
    }

    //シーン移動ワールドを出して移動したい方向の情報を受け取る（普通と堆いどぅ）
    void SetNextWorld()
    {
        // The filter blocks input to the map while the page turns.
        if (!animeFilter.activeSelf)
        {
            animeFilter.SetActive(true);
        }

        // The colliders are destroyed so neither arrow can be pressed again during the transition.
        // Unity's Destroy takes effect at the end of the frame.
        Destroy(nextWorldButton.GetComponent<BoxCollider>());
        Destroy(prevWorldButton.GetComponent<BoxCollider>());

        // No upper bound is checked here; the button is hidden by InitStageIcon when no next world
        // exists.
        WorldManager.SetWorldNumber(WorldManager.GetWorldNumber() + 1);

        MainManager.instance.PlaySound(MainManager.SoundType.BookFlip);
    }
    //シーン移動ワールドを出して移動したい方向の情報を受け取る（普通と堆いどぅ）
    void SetPrevWorld()
    {
        // This mirrors SetNextWorld but steps the world number down. InitStageIcon clamps it back
        // to 0 if it goes negative.
        if (!animeFilter.activeSelf)
        {
            animeFilter.SetActive(true);
        }
        Destroy(nextWorldButton.GetComponent<BoxCollider>());
        Destroy(prevWorldButton.GetComponent<BoxCollider>());

        WorldManager.SetWorldNumber(WorldManager.GetWorldNumber() - 1);
        MainManager.instance.PlaySound(MainManager.SoundType.BookFlip);

    }
    /// <summary>
    /// This toggles Normal and Difficult; any other current mode also switches to Normal.
    /// </summary>
    void SetDifficultWorld()
    {

        if (!animeFilter.activeSelf)
        {
            animeFilter.SetActive(true);
        }

        Destroy(nextWorldButton.GetComponent<BoxCollider>());
        Destroy(prevWorldButton.GetComponent<BoxCollider>());

        // Only worldMode changes here, and the stage map is loaded later by InitStageIcon when
        // Start runs again.
        if (WorldManager.worldMode == WorldManager.Mode.Normal)
        {
            WorldManager.worldMode = WorldManager.Mode.Difficult;
        }
        else
        {
            WorldManager.worldMode = WorldManager.Mode.Normal;
        }
        // Setting firstFlag lets the next Normal-mode StartDragCamera focus the next uncleared
        // stage. Difficult uses difficultFirstFlag, which is not reset here.
        firstFlag = true;

    }

    /// <summary>
    /// The day and event world setters only raise the input filter and set the mode. Unlike the
    /// next and previous handlers, they leave the arrow colliders in place.
    /// </summary>
    void SetSundayWorld()
    {

        if (!animeFilter.activeSelf)
        {
            animeFilter.SetActive(true);
        }

        // Saturday and Sunday share one mode value.
        WorldManager.worldMode = WorldManager.Mode.Saturday_Sunday;

        firstFlag = true;
    }

    void SetMondayWorld()
    {

        if (!animeFilter.activeSelf)
        {
            animeFilter.SetActive(true);
        }

        WorldManager.worldMode = WorldManager.Mode.Monday;

        firstFlag = true;
    }

    void SetTuesdayWorld()
    {

        if (!animeFilter.activeSelf)
        {
            animeFilter.SetActive(true);
        }

        WorldManager.worldMode = WorldManager.Mode.Tuesday;

        firstFlag = true;
    }

    void SetWednesdayWorld()
    {

        if (!animeFilter.activeSelf)
        {
            animeFilter.SetActive(true);
        }

        WorldManager.worldMode = WorldManager.Mode.Wednesday;

        firstFlag = true;
    }

    void SetThursdayWorld()
    {

        if (!animeFilter.activeSelf)
        {
            animeFilter.SetActive(true);
        }

        WorldManager.worldMode = WorldManager.Mode.Thursday;

        firstFlag = true;
    }

    void SetFridayWorld()
    {

        if (!animeFilter.activeSelf)
        {
            animeFilter.SetActive(true);
        }

        WorldManager.worldMode = WorldManager.Mode.Friday;

        firstFlag = true;
    }

    /// <summary>
    /// Event1 is set directly here, while SetEventMap goes through WorldManager.SetWorld.
    /// </summary>
    void SetEvent1World()
    {
        if (!animeFilter.activeSelf)
        {
            animeFilter.SetActive(true);
        }

        WorldManager.worldMode = WorldManager.Mode.Event1;

        firstFlag = true;
    }

    /// <summary>
    /// ステージ開始用のウィンドウを持ってくる
    /// オープンさせるのはワールドマップシーンから受け取ったステージアイコンから
    /// </summary>
    /// <param name="stageIcon">Stage icon.</param>
    public void OpenReadyWindow(StageIcon stageIcon, UserStage userStage = null)
    {

        // A null icon is allowed; endless events pass null and get a generic "STAGE" label with no
        // treasure or cat info.
        if (stageIcon != null)
        {
            stageIcon.SetStageData();
        }

        // The window is only flagged to open here; the rest of the method fills in its content.
        readyWindow.openFlag = true;

        int stars = 0;
        // The stage number comes from WorldManager, not from the icon, so the icon's SetStageData
        // is expected to have updated it.
        int targetStageNum = WorldManager.GetStageNumber();
        // A user-made stage replaces the built-in stage data and shows its best result from local
        // storage; 0 stars is used when no record exists.
        if (userStage != null)
        {
            StageModeManager.CreateFlag = true;
            //製作者名を参照させる
            StageModeManager.ProducerName = userStage.userName;
            StageModeManager.Psid = userStage.id.ToString();

            Tbl_Stage stage = SaveData.instance.oRMAccess.LoadStageCreate(userStage.id);
            StageData.SetCreateStageData(userStage.data);
            if (stage != null)
            {
                stars = stage.Stage_Data;
            }
            else
            {
                stars = 0;
            }
            stageNumLabel.text = "CREATE:" + userStage.userName;
        }
        else
        {
            if (stageIcon != null)
            {
                List<int> stageStars = WorldManager.GetStageStars();
                // The list is zero-based while stage numbers start at 1. The bounds check leaves
                // stars at 0 for stages past the end of the saved list.
                if (stageStars != null && stageStars.Count > targetStageNum - 1)
                {
                    stars = stageStars[targetStageNum - 1];
                }
                stageNumLabel.text = "STAGE:" + targetStageNum;
            }
            else
            {
                stageNumLabel.text = "STAGE";
            }
        }
        // Earned stars get the filled sprite at 110 by 110, and the rest get the empty one at 100
        // by 100. For example, with 2 stars and three sprites, indices 0 and 1 are filled.
        for (int i = 0, max = readyStars.Count; i < max; i++)
        {
            if (readyStars[i] == null)
            {
                continue;
            }

            if (stars > i)
            {
                readyStars[i].spriteName = "result_star_1";
                readyStars[i].SetDimensions(110, 110);
            }
            else
            {
                readyStars[i].spriteName = "result_star_2";
                readyStars[i].SetDimensions(100, 100);
            }
        }
        // The last item the player touched keeps its description when the window reopens.
        if (currentItemType != BuyDiamondButton.ItemType.Max)
        {
            itemHelpLabel.text = BuyDiamondButton.GetDescriptionTextNonNewLine(currentItemType);
        }
        else
        {
            itemHelpLabel.text = ItemHelpLabel;
        }
        //重いので最後に大本を書き換える。

        checkItemLock(rainbowBlock, UNLOCK_RAINBOW_BLOCK, SaveData.instance.data.rainbowPoint, BlockManager.Type.SameColorRelease);
        // The slow block has no lock check here, so its slot keeps its previous lock state and
        // selection.
        checkItemLock(bombBlock, UNLOCK_BOMB_BLOCK, SaveData.instance.data.bombPoint, BlockManager.Type.Bomb);
        checkItemLock(crossBlock, UNLOCK_CROSS_BLOCK, SaveData.instance.data.crossPoint, BlockManager.Type.CrossRelease);
        checkItemLock(movePlus, UNLOCK_MOVE_PLUS, SaveData.instance.data.movePlus, BlockManager.Type.AddTime);
        // The play lock applies only to built-in Normal-mode stages at or beyond the saved lock
        // stage; event, difficult and user stages are never locked here.
        bool playLockFlag = targetStageNum >= SaveData.instance.data.playLockStage && WorldManager.worldMode == WorldManager.Mode.Normal && userStage == null;

        if (playLockFlag)
        {
            // These values feed the unlock panel that UpdatePlayLock refreshes. The upper stage is
            // inclusive: a minimum of 11 and a count of 5 give 11 to 15.
            stageMin = SaveData.instance.CheckPlayLockStageMinNum();
            stageMax = stageMin + SaveData.instance.CheckPlayLockStageMaxNum() - 1;
            totalStarNum = SaveData.instance.CalcPlayLockStageStarNum();
            needStarNum = SaveData.instance.CalcNeedPlayLockStageStarNum();
            // The unlock timer starts only when none is running, marked by a value at or below -1.
            // It starts at most once per instance, and is saved at once so the countdown persists.
            if (SaveData.instance.data.playLockTimer <= -1 && !playLockTimerflg)
            {
                SaveData.instance.data.playLockTimer = SaveData.instance.GetPlayLockTime();
                playLockTimerflg = true;
                SaveData.instance.Save();
            }
        }
        // SaveData.playLockFlag is the shared copy. UpdatePlayLock uses it every frame to swap the
        // play and unlock button colliders.
        playLock.gameObject.SetActive(playLockFlag);
        SaveData.instance.playLockFlag = playLockFlag;
        //ステージのトレジャー表示
        if (stageIcon && stageIcon.treasureFlag)
        {
            // Cat stages hide the treasure window but still decide below whether a treasure is
            // pending.
            if (!stageIcon.catFlag)
            {
                treasureWindow.SetActive(true);
                BuyDiamondWindow.SetSpriteName(treasureItem, stageIcon.treasureCategory, 1);
                treasureNum.text = "x" + stageIcon.treasureNum;
            }
            else
            {
                treasureWindow.SetActive(false);
            }

            // A stage that already has stars has had its treasure taken, so no reward is queued.
            // Otherwise the treasure is stored for StageModeManager to award.
            if (stars > 0)
            {
                treasureCheck.gameObject.SetActive(true);
                StageModeManager.stageTreasureItem = null;
            }
            else
            {
                treasureCheck.gameObject.SetActive(false);
                // The treasure is queued even when the window is hidden on cat stages.
                StageModeManager.stageTreasureItem = new StageModeManager.StageTreasureItem(stageIcon.treasureCategory, stageIcon.treasureId, stageIcon.treasureNum);
            }

        }
        else
        {
            StageModeManager.stageTreasureItem = null;
            treasureWindow.SetActive(false);
        }
        if (stageIcon && stageIcon.catFlag)
        {
            //ウィンドウ移動後のスプライトの位置の元に戻す
            pos = catSprite.transform.localPosition;
            // Setting the sprite name may move the sprite, so its local position is saved first
            // and restored right after.
            BuyDiamondWindow.SetSpriteName(catSprite, BuyDiamondWindow.Category.Cat, stageIcon.catNo);
            catSprite.transform.localPosition = pos;
            // An unopened cat is shown as a black silhouette with its hint text, except on stage
            // index 1. An opened cat is shown in normal colour with a fixed localized text.
            if (!stageIcon.openFlag)
            {
                descriptionLabel.text = stageIcon.GetDescriptionText();
                if (stageIcon.stageIndex != 1)
                {
                    catSprite.color = Color.black;
                }
            }
            else
            {
                descriptionLabel.text = LocalizationCustom.Get("636");
                catSprite.color = Color.white;
            }
            // The description is never shown on stage 1, even for a cat stage.
            descriptionWindow.SetActive(targetStageNum != 1);
        }
        else
        {
            descriptionWindow.SetActive(false);
        }
    }

    /// <summary>
    /// The slot is unlocked when the progress gate passes (or the mode is not Normal) and
    /// MovePlusCheck allows it. A locked slot is dimmed, shows no count, and is also removed from
    /// the start-of-stage block list and unchecked so a locked item cannot stay selected.
    /// </summary>
    void checkItemLock(StageItem stageItem, int unlockStageNum, int itemNum, BlockManager.Type itemNo)
    {
        if ((SaveData.instance.data.stageStars.Count + 1 >= unlockStageNum || WorldManager.worldMode != WorldManager.Mode.Normal) &&
            MovePlusCheck(stageItem))
        {
            stageItem.numLabel.text = "x" + itemNum;
            stageItem.itemSprite.alpha = 1;
            if (stageItem.lockSprite.gameObject.activeSelf)
            {
                stageItem.lockSprite.gameObject.SetActive(false);
            }
        }
        else
        {
            // A single space is used instead of an empty string so the label keeps its layout.
            stageItem.numLabel.text = " ";
            stageItem.itemSprite.alpha = 0.3f;
            if (!stageItem.lockSprite.gameObject.activeSelf)
            {
                stageItem.lockSprite.gameObject.SetActive(true);
            }
            BlockManager.startCreateBlocks.Remove(itemNo);
            if (stageItem.checkSprite.gameObject.activeSelf)
            {
                stageItem.checkSprite.gameObject.SetActive(false);
            }
        }

        // A pending default selection is applied to the matching slot and then cleared. UseItem
        // still runs its own unlock and stock checks, so a locked item is not selected.
        if (ItemDefaultUseNo == itemNo)
        {
            UseItem(ItemDefaultUseNo.ToString());
            ItemDefaultUseNo = BlockManager.Type.Total;
        }
    }

    /// <summary>
    /// This returns false for a null item. Items other than move-plus always pass. Move-plus is
    /// refused during events, and on stages whose TouchTotal data is 0 or less, meaning stages
    /// without a touch limit.
    /// </summary>
    private bool MovePlusCheck(StageItem stageItem)
    {
        if (stageItem == null)
        {
            return false;
        }
        bool use = true;
        if (stageItem.itemType == BuyDiamondButton.ItemType.MovePlus)
        {
            if (StageModeManager.CheckEvent())
            {
                return false;
            }

            // The stage data is indexed by stage number minus 1. int.Parse throws if the stored
            // field is not numeric.
            int touchTotal = int.Parse(WorldManager.GetStageData(WorldManager.GetStageNumber() - 1, StageData.DataOffset.TouchTotal));
            if (touchTotal <= 0)
            {
                use = false;
            }
        }
        return use;
    }

    //ステージを開始する
    void Play()
    {
        // Free play comes from either free difficult stages or a running stage-free timer; only
        // the timer sets SaveData.StageFreePlay.
        bool difficultFreeFlag = false;
        if (WorldManager.worldMode == WorldManager.Mode.Difficult && DiamondShop.DifficultStageFree)
        {
            difficultFreeFlag = true;
        }
        if (SaveData.instance.data.stageFreeTimer > 0)
        {
            difficultFreeFlag = true;
            SaveData.StageFreePlay = true;
        }
        //ハート演出追加
        if (SaveData.instance.data.chancePoint > 0 || difficultFreeFlag)
        {
            //ハート演出処理

            if (StageData.EndlessEventFlag)
            {
                // The heart animation is given this object, the method name PlayStage and the play
                // button, so the scene is loaded through that callback rather than directly here.
                heart.PlayAnimation(this.gameObject, "PlayStage", playButton, difficultFreeFlag);
            }
            else
            {
                heart.PlayAnimation(this.gameObject, "PlayStage", playButton, difficultFreeFlag);
            }
            // Both filters are raised so nothing on the ready window or the map can be pressed
            // while the stage starts.
            readyWindow.endMyFillter.SetActive(true);
            animeFilter.SetActive(true);
            // Items that are checked but have no stock were only reserved through
            // header.diamondDummy. Here the diamonds are actually deducted and the purchase result
            // is applied before the stage loads.
            if (rainbowBlock.checkSprite.gameObject.activeSelf && SaveData.instance.data.rainbowPoint <= 0)
            {
                //アイテム購入に必要な数を消す
                SaveData.instance.data.diamondPoint -= BuyDiamondButton.GetPriceButton(rainbowBlock.buyButton.itemType);
                //アイテムの購入結果
                rainbowBlock.buyButton.BuySccessItem();
            }
            if (bombBlock.checkSprite.gameObject.activeSelf && SaveData.instance.data.bombPoint <= 0)
            {
                //アイテム購入に必要な数を消す
                SaveData.instance.data.diamondPoint -= BuyDiamondButton.GetPriceButton(bombBlock.buyButton.itemType);
                //アイテムの購入結果
                bombBlock.buyButton.BuySccessItem();
            }
            if (crossBlock.checkSprite.gameObject.activeSelf && SaveData.instance.data.crossPoint <= 0)
            {
                //アイテム購入に必要な数を消す
                SaveData.instance.data.diamondPoint -= BuyDiamondButton.GetPriceButton(crossBlock.buyButton.itemType);
                //アイテムの購入結果
                crossBlock.buyButton.BuySccessItem();
            }
            if (slowBlock.checkSprite.gameObject.activeSelf && SaveData.instance.data.slowPoint <= 0)
            {
                //アイテム購入に必要な数を消す
                SaveData.instance.data.diamondPoint -= BuyDiamondButton.GetPriceButton(slowBlock.buyButton.itemType);
                //アイテムの購入結果
                slowBlock.buyButton.BuySccessItem();
            }
            if (movePlus.checkSprite.gameObject.activeSelf && SaveData.instance.data.movePlus <= 0)
            {
                //アイテム購入に必要な数を消す
                SaveData.instance.data.diamondPoint -= BuyDiamondButton.GetPriceButton(movePlus.buyButton.itemType);
                //アイテムの購入結果
                movePlus.buyButton.BuySccessItem();
            }
            // The reservation is cleared because the deductions above have made it real; leaving
            // it would hide diamonds from the header display again.
            header.diamondDummy = 0;
            header.diamondDummyNow = 0;
            //アイテムの説明更新を止める
            rainbowBlock.update = false;
            bombBlock.update = false;
            crossBlock.update = false;
            slowBlock.update = false;
            movePlus.update = false;
        }
        else if (lifePointBuyButton.gameObject.activeInHierarchy)
        {
            //ライフポイント購入ボタンを起動する
            lifePointBuyButton.OpenBuyWindow();
        }

    }

    /// <summary>
    /// The analytics label is chosen to match the branch taken, and the event is sent in every
    /// branch.
    /// </summary>
    void PlayEndlessEvent()
    {
        // The event-map branch only switches the world and opens no ready window.
        if (StageEventFlag)
        {
            playAnalyticsButton.label = "StageSelect_EventMap";
            //４ステージ遊んだあとのイベントステージだった場合は次のワールドに移動になる
            SetEventMap();
        }
        else if (StageModeManager.BattleFlag)
        {
            playAnalyticsButton.label = "StageSelect_BattleEvent";
            StageData.EndlessEventFlag = true;
            OpenReadyWindow(null);
        }
        else if (StageModeManager.GuildFlag)
        {
            playAnalyticsButton.label = "StageSelect_GuildEvent";
            StageData.EndlessEventFlag = true;
            OpenReadyWindow(null);
        }
        else
        {
            // Time-attack is the fallback branch. The accumulation flag only changes the analytics
            // label; both cases open the same ready window.
            if (StageModeManager.AccumulationEventFlag)
            {
                playAnalyticsButton.label = "StageSelect_TimeAttackEvent2";
            }
            else
            {
                playAnalyticsButton.label = "StageSelect_TimeAttackEvent";
            }
            StageData.EndlessEventFlag = true;
            OpenReadyWindow(null);
        }
        Cross.Android.Analytics.AnalyticsManager.SendEvent(playAnalyticsButton.category, playAnalyticsButton.action, playAnalyticsButton.label);
    }

    void PlayStage()
    {
        // This is the callback named in Play's heart animation.
        SceneManager2.instance.Load("Stage");
    }





    //アイテム名とキーの対応付け
    /// <summary>
    /// アイテム名に対応する番号を取得
    /// </summary>
    /// <param name="itemName"></param>
    void UseItem(string itemName)
    {

        // If no name matches, blockTypeInt stays 0 and is switched on like any other value.
        int blockTypeInt = 0;
        int itemNum = 0;
        StageItem blockStageItem = null;
        // アイテムに対応する番号を求める
        for (int itemNo = 0; itemNo < 53; itemNo++)
        {
            // The item is matched by comparing the string form of each enum value from 0 to 52, so
            // the name must be exactly the enum member's name, as checkItemLock passes through
            // ToString.
            if ((BlockManager.Type)itemNo + "" == itemName)
            {
                blockTypeInt = itemNo;
                break;
            }
        }

        // Each case applies the same Normal-mode progress gate as checkItemLock and picks the
        // stock count and slot. Unhandled types leave blockStageItem null and return below.
        switch ((BlockManager.Type)((int)blockTypeInt))
        {
            case BlockManager.Type.SameColorRelease:
                //レインボーキューブのロックを解除する
                if (SaveData.instance.data.stageStars.Count + 1 < UNLOCK_RAINBOW_BLOCK && WorldManager.worldMode == WorldManager.Mode.Normal)
                {
                    return;
                }
                itemNum = SaveData.instance.data.rainbowPoint;
                blockStageItem = rainbowBlock;
                break;
            case BlockManager.Type.Slow:
                //スローブロックのロックを解除する
                if (SaveData.instance.data.stageStars.Count + 1 < UNLOCK_SLOW_BLOCK && WorldManager.worldMode == WorldManager.Mode.Normal)
                {
                    return;
                }
                itemNum = SaveData.instance.data.slowPoint;
                blockStageItem = slowBlock;
                break;
            case BlockManager.Type.Bomb:
                //ボムキューブのロックを解除する
                if (SaveData.instance.data.stageStars.Count + 1 < UNLOCK_BOMB_BLOCK && WorldManager.worldMode == WorldManager.Mode.Normal)
                {
                    return;
                }
                itemNum = SaveData.instance.data.bombPoint;
                blockStageItem = bombBlock;
                break;
            case BlockManager.Type.CrossRelease:
                //クロスキューブのロックを解除する
                if (SaveData.instance.data.stageStars.Count + 1 < UNLOCK_CROSS_BLOCK && WorldManager.worldMode == WorldManager.Mode.Normal)
                {
                    return;
                }
                itemNum = SaveData.instance.data.crossPoint;
                blockStageItem = crossBlock;
                break;
            case BlockManager.Type.AddTime:
                //ムーブタイムのロックを解除する
                if (SaveData.instance.data.stageStars.Count + 1 < UNLOCK_MOVE_PLUS && WorldManager.worldMode == WorldManager.Mode.Normal)
                {
                    return;
                }
                // Move-plus also needs MovePlusCheck, matching the condition checkItemLock uses to
                // unlock its slot.
                if (!MovePlusCheck(this.movePlus))
                {
                    return;
                }
                itemNum = SaveData.instance.data.movePlus;
                blockStageItem = movePlus;
                break;
            // This type is accepted but maps to no slot, so it ends at the null check below.
            case BlockManager.Type.AutoReleaseCrossRelease:
                break;
        }
        // There is nothing to toggle when no slot matched or the type is one without a slot.
        if (blockStageItem == null)
        {
            return;
        }
        // The toggle goes ahead when the item is in stock, when unreserved diamonds cover the
        // price, or when the item is already checked so it can be turned off. For example, with 10
        // diamonds, 3 reserved and a price of 8, 7 < 8 opens the buy window instead.
        int purchasePrice = BuyDiamondButton.GetPriceButton(blockStageItem.buyButton.itemType);
        // Touching an item, even one the player cannot afford, updates the help label and
        // remembers the item for the next time the window opens.
        itemHelpLabel.text = BuyDiamondButton.GetDescriptionTextNonNewLine(blockStageItem.buyButton.itemType);
        // The type is always removed first so the start-of-stage list never holds it twice; it is
        // then re-added only if the item ends up checked.
        currentItemType = blockStageItem.buyButton.itemType;
        //アイテムが１つ以上ある時　選択ボタンが押されるか
        //選択できるダイヤがある時　選択ボタンが押されるか
        //選択がオンになっている時　選択ボタンが押されるか
        if (itemNum > 0 || SaveData.instance.data.diamondPoint - header.diamondDummy >= purchasePrice || blockStageItem.checkSprite.gameObject.activeSelf)
        {
            //一旦値をリムーブしてカキコミ
            BlockManager.startCreateBlocks.Remove((BlockManager.Type)((int)blockTypeInt));
            //購入した場合 
            if (!blockStageItem.checkSprite.gameObject.activeSelf || ItemDefaultUseNo != BlockManager.Type.Total)
            {
                // A pending default selection forces the item on even if it was already checked,
                // instead of toggling it off.
                blockStageItem.checkSprite.gameObject.SetActive(true);
                //ステージをスタートした時に作られるブロックを作る配列に追加する
                BlockManager.startCreateBlocks.Add((BlockManager.Type)((int)blockTypeInt));
            }
            else
            {
                blockStageItem.checkSprite.gameObject.SetActive(false);
            }
            // Only out-of-stock items touch the reservation: checking adds the price to
            // header.diamondDummy, and unchecking gives it back. Play turns the reservation into a
            // real deduction.
            if (itemNum <= 0)
            {
                if (blockStageItem.checkSprite.gameObject.activeSelf)
                {
                    header.diamondDummy = header.diamondDummy + purchasePrice;
                }
                else
                {
                    header.diamondDummy = header.diamondDummy - purchasePrice;
                }
            }
        }
        else
        {
            // When the player cannot afford the item, a buy prompt is shown in that item's
            // currency; nothing happens if no buy window is assigned.
            if (buyCheckWindow != null)
            {
                buyCheckWindow.SetCurrencyType(BuyDiamondButton.GetCurrencyType(blockStageItem.buyButton.itemType));
                buyCheckWindow.messageWindow.openFlag = true;
            }
        }
    }



    //自動でウィンドウを開かせる
    void InitNextStageMotion()
    {

        // This only raises the input filter when an automatic next-stage open is requested.
        // SetNextStageReadyWindow later lowers it and opens the window.
        if (!StageMapManager.autoNextStageOpen)
        {
            return;
        }

        if (!animeFilter.activeSelf)
        {
            animeFilter.SetActive(true);
        }
    }

    //自動でウィンドウを開かせる
    void SetNextStageReadyWindow()
    {
        // The filter raised by InitNextStageMotion is dropped before the window opens so the
        // player can interact with it.
        if (animeFilter.activeSelf)
        {
            animeFilter.SetActive(false);
        }
        //アンロックアイテム処理
        unlockManager.CheckUnlockItem();
        // The window opens for the stageIcon field, not for targetStageIcon, which Update uses.
        OpenReadyWindow(stageIcon);
    }


    //ステージ履歴数を表示
    void InitStageStarNum()
    {
        // The count comes from getStageStarsNum, which is distinct from GetStageStarsCount used
        // for progress elsewhere.
        stageStarNum.text = WorldManager.getStageStarsNum().ToString();
    }

    //プレイロックの初期化
    private int[] unlockstrokeNum = { 100, 500, 1000, 5000, 10000, 15000, 30000, 60000, 100000, 150000, 200000, 250000, 300000, 350000, 400000, 450000, 500000, 550000, 600000, 650000, 700000, 750000, 800000, 850000, 900000, 950000, 1000000, 1050000, 1100000, 1150000, 1200000 };//解放に必要になるストローク数総計
    void InitPlayLock()
    {
        // Beyond the table, each further unlock adds 50000 to the last entry. With 31 entries,
        // unlockStroke 31 needs 1200000 + 50000 = 1250000, and 32 needs 1300000.
        if (SaveData.instance.data.unlockStroke < unlockstrokeNum.Length)
        {
            unlockStrokeTarget = unlockstrokeNum[SaveData.instance.data.unlockStroke];
        }
        else
        {
            unlockStrokeTarget = unlockstrokeNum[unlockstrokeNum.Length - 1] +
                (50000 * (SaveData.instance.data.unlockStroke - unlockstrokeNum.Length + 1));
        }
        // When the Facebook option is available it is shown alone and the layout is not changed.
        // Otherwise the panel is rearranged depending on whether the diamond option is offered.
        if (unlockFacebookFlag && DiamondShop.FacebookFlag)
        {
            unlockFacebookObject.SetActive(true);
        }
        else
        {
            // With the diamond option, three rows sit at y 125, -15 and -155; without it, the star
            // and stroke rows move to 65 and -115 to fill the space.
            if (DiamondShop.StageUnlockDiamond)
            {
                unlockDiamondObject.transform.localPosition = new Vector3(0f, 125f, 0f);
                unlockStarObject.transform.localPosition = new Vector3(0f, -15f, 0f);
                unlockStrokeObject.transform.localPosition = new Vector3(0f, -155f, 0f);
            }
            else
            {
                unlockStarObject.transform.localPosition = new Vector3(0f, 65f, 0f);
                unlockStrokeObject.transform.localPosition = new Vector3(0f, -115f, 0f);
            }
            unlockFacebookObject.SetActive(false);
            unlockDiamondObject.SetActive(DiamondShop.StageUnlockDiamond);
        }
    }

    /// <summary>
    /// These are stage-number style unlock values kept beside the per-item constants at the top of
    /// the class.
    /// </summary>
    public const int difficultUnlockStage = 999998;
    public const int eventUnlockStage = 999997;
    public BuyDiamondWindow diamondItemInfoWindow;//ダイヤモンド購入用ウィンドウ
    public UILabel unlockTitleLabel;//ロックタイトル表示ラベル
    public UISprite unlockBackground;//補正用背景
    public GameObject unlockButtonObject;//ロック解除用ボタン
    public GameObject unlockBuyObject;//課金で解除
    public GameObject unlockDiamondObject;//ダイヤモンドの消費で解除
    public GameObject unlockStarObject;//スター数での解除
    public GameObject unlockTimeObject;//一定時間経過で解除
    public GameObject unlockStrokeObject;//ストローク数で解除
    public GameObject unlockFacebookObject;//FacebookAPIを利用して解除
    public UILabel unlockTimeTitleLabel;//一定時間経過解除系
    public UILabel unlockTimeLabel;//一定時間経過解除系
    public UILabel unlockDiamondTitleLabel;//ダイヤモンド消費解除系
    public UILabel unlockDiamondLabel;//ダイヤモンド消費解除系
    public UILabel unlockStarTitleLabel;//スター解除系
    public UILabel unlockStarLabel;//スター解除系
    public UILabel unlockTicketTitleLabel;//解除チケット消費系
    public UILabel unlockTicketLabel;//解除チケット消費系
    public UILabel unlockFacebookTitleLabel;//フェイスブックログイン系
    public UILabel unlockFacebookLabel;//フェイスブックログイン系
    public UILabel unlockStrokeTitleLabel;//ストローク解除系
    public UILabel unlockStrokeLabel;//ストローク解除系
    public GameObject unlockDiamondSaleAnime;//ダイヤモンド解除セール
    public MessageWindow diamondShopWindow;//ステージ解除ボタンを押した場合にショップボタンを呼び出します
    /// <summary>
    /// The collider is enabled only while the play lock is on, and playButtonCollider is enabled in
    /// the opposite state, so exactly one of the two can be tapped.
    /// </summary>
    public BoxCollider buyLockStageButton;//解除すべき状態になっていたら点滅させます。
    public BoxCollider playButtonCollider;//解除すべき状態になっていたら消えます。
    public MessageWindow playLockWindow;//解除ウィンドウ
    public MessageWindow playLockTextWindow;//解除ウィンドウのメッセージ
    public GameObject playLock;//ステージ遊ぶことが出来ないのでプレイボタン機能を隠すオブジェクト
    /// <summary>
    /// This limits OpenReadyWindow to starting the timed unlock once per instance, even if the
    /// window is reopened.
    /// </summary>
    private bool playLockTimerflg = false;//プレイロックを作った時に時間経過でロックを解除できる機能を起動させるフラグ
    private int stageMin = 0;//解除するのに必要な星をたくさんもってないステージ1
    private int stageMax = 0;//解除するのに必要な星をたくさんもってないステージ2
    private int totalStarNum = 0;//保持しているステージの星の数
    private int needStarNum = 0;//解除するのに必要なステージの星の数
    /// <summary>
    /// Filled in by InitPlayLock from unlockstrokeNum and compared with CatManager.StrokeNum by the
    /// stroke unlock button.
    /// </summary>
    private int unlockStrokeTarget = 0;//プレイロック解除に必要なストローク数
    /// <summary>
    /// While false, the time row label stays empty and the timer is not formatted.
    /// </summary>
    private bool unlockTimeFlag = false;//時間経過での解除を表示するか
    /// <summary>
    /// InitPlayLock shows the Facebook row only when this and DiamondShop.FacebookFlag are both
    /// true.
    /// </summary>
    private bool unlockFacebookFlag = false;//Facebookでイベント機能を解除できるボタンを表示させるか
    //ステージプレイボタンのアップデート
    private void UpdatePlayLock()
    {
        // The panel text is rebuilt every frame while the lock window is open, so counts and the
        // timer stay current without separate refresh calls.
        if (playLockWindow.openFlag)
        {
            //凍結時間から逆算して計算した経過時間
            float playLockTimer = 0f;
            string playLockTimeLabel = string.Empty;
            //プレイロックを解除するのにどれだけ時間がかかるかをデータにセットする(プロトタイプなので整理していない)
            if (unlockTimeFlag)
            {
                // The saved timer is read as seconds and clamped at 0 so a negative value is not
                // shown.
                playLockTimer = SaveData.instance.data.playLockTimer;
                if (playLockTimer < 0)
                {
                    playLockTimer = 0;
                }
                // The time is shown as hours, minutes and seconds, each two digits. For example,
                // 3725 seconds gives 01:02:05.
                playLockTimeLabel = ((int)(playLockTimer / 60 / 60) % 60).ToString("00") + ":" + ((int)(playLockTimer / 60) % 60).ToString("00") + ":" + ((int)playLockTimer % 60).ToString("00");
            }
            // The ticket price is fixed text that follows the display language rather than store
            // data.
            if (LocalizationCustom.Japanese())
            {
                unlockTicketLabel.text = "￥99";
            }
            else
            {
                unlockTicketLabel.text = "＄0.99";
            }
            unlockTitleLabel.text = LocalizationCustom.Get("415");
            unlockTimeTitleLabel.text = LocalizationCustom.Get("635");
            unlockTimeLabel.text = playLockTimeLabel;
            unlockDiamondTitleLabel.text = LocalizationCustom.Get("416");
            unlockDiamondLabel.text = "x" + DiamondShop.StageUnlockDiamondNum;
            unlockStarTitleLabel.text = LocalizationCustom.Get("417") + stageMin + "～" + stageMax + LocalizationCustom.Get("418");
            unlockStarLabel.text = totalStarNum + "/" + needStarNum;
            unlockStrokeTitleLabel.text = LocalizationCustom.Get("419");
            unlockStrokeLabel.text = CatManager.StrokeNum + "/\n" + unlockStrokeTarget;

            //プレイロック解除アニメーション
            if (SaveData.instance.playUnlockFlag && SaveData.instance.data.playLockTimer <= 0)
            {
                // The unlock plays once: both flags are cleared in the same frame, and the lock
                // overlay, lock window and shop windows are closed together.
                MainManager.instance.PlaySound(MainManager.SoundType.StageLockOpen);
                if (playLock.gameObject.activeSelf)
                {
                    playLock.gameObject.SetActive(false);
                }
                if (playLockWindow.openFlag)
                {
                    playLockWindow.openFlag = false;
                }
                SaveData.instance.playLockFlag = false;
                SaveData.instance.playUnlockFlag = false;
                diamondItemInfoWindow.Close();
                diamondShopWindow.Close();
            }

            // The sale animation is optional and follows DiamondShop.StageUnlockSale while the
            // window is open.
            if (unlockDiamondSaleAnime != null)
            {
                unlockDiamondSaleAnime.SetActive(DiamondShop.StageUnlockSale);
            }
        }
        // These colliders are updated every frame, even while the lock window is closed, so they
        // follow playLockFlag changes made elsewhere.
        buyLockStageButton.enabled = SaveData.instance.playLockFlag;
        playButtonCollider.enabled = !SaveData.instance.playLockFlag;

    }
    //プレイロック解除するためにステージの星の数を足してみる
    void StageUnlockStarButton()
    {

        // The star totals come from the values OpenReadyWindow computed, so they reflect the state
        // when the window was last opened.
        if (totalStarNum >= needStarNum)
        {
            SaveData.instance.AddPlayLockStage(SaveData.PlayUnlockType.Star);
        }
        else
        {
            // On failure only a message window opens. The unlock itself is done by
            // SaveData.AddPlayLockStage, and UpdatePlayLock plays the unlock effect.
            playLockTextWindow.text = LocalizationCustom.Get("420");
            playLockTextWindow.Open();
        }
    }
    //プレイロック解除するためにストロークの数を足してみる
    void StageUnlockStrokeButton()
    {

        // The stroke count is compared with the target InitPlayLock set from the number of stroke
        // unlocks used so far.
        if (CatManager.StrokeNum >= unlockStrokeTarget)
        {
            SaveData.instance.AddPlayLockStage(SaveData.PlayUnlockType.Stroke);
        }
        else
        {
            playLockTextWindow.text = LocalizationCustom.Get("421");
            playLockTextWindow.Open();
        }
    }
    //プレイロック解除するために経過時間を確認する
    void StageUnlockTimeButton()
    {

        // A timer at or below zero means the wait has passed; this includes the -1 "not started"
        // value.
        if (SaveData.instance.data.playLockTimer <= 0)
        {
            SaveData.instance.AddPlayLockStage(SaveData.PlayUnlockType.Time);
        }
        else
        {
            playLockTextWindow.text = LocalizationCustom.Get("634");
            playLockTextWindow.Open();
        }
    }
    //プレイロック解除するためにダイヤモンドを消費する
    void StageUnlockDiamondButton()
    {
        // Diamonds are deducted before the unlock is recorded. If the player is short, the buy
        // prompt is preferred, with the full shop as a fallback when no prompt is assigned.
        if (SaveData.instance.data.diamondPoint >= DiamondShop.StageUnlockDiamondNum)
        {
            SaveData.instance.data.diamondPoint -= DiamondShop.StageUnlockDiamondNum;
            SaveData.instance.AddPlayLockStage(SaveData.PlayUnlockType.Diamond);
        }
        else if (buyCheckWindow != null)
        {
            buyCheckWindow.SetCurrencyType(BuyDiamondButton.CurrencyType.Diamond);
            buyCheckWindow.messageWindow.openFlag = true;
        }
        else
        {
            diamondShopWindow.openFlag = true;
        }
    }
    void StageUnlockFacebookButton()
    {

    }

    /// <summary>
    /// Clears the user-stage and trial flags that OpenReadyWindow and other callers set, so the
    /// next stage starts as a normal built-in stage.
    /// </summary>
    private void ClosePlayerStage()
    {
        StageModeManager.TryFlag = false;
        StageModeManager.CreateFlag = false;
    }
}
