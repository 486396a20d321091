/*
 * Tracks which collection entries the player has obtained and rewards collection milestones with
 * hamsters. Unlock state lives in SaveData.instance.collectionNumList, where 0 means not yet
 * obtained, a positive value means obtained and -1 marks an entry that is skipped when counting.
 * The SetNum methods mark entries from their master data conditions, save once per pass and may
 * queue a message sprite. GetItemCheckAll compares the owned count with each milestone, toggles
 * the hamster and help buttons and stores one pending reward that OpenHamsterGetWindow later
 * grants and shows.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Schema;

public class CollectionManager : MonoBehaviour
{
    public static int Collection_Type_Num = 44;//コレクション数

    /// <summary>
    /// Condition codes match the integer condition field of master collection entries; None (-1)
    /// marks an entry with no unlock condition.
    /// </summary>
    public enum Condition
    {
        None = -1,
        Strok,//ストーク回数
        Eat,//食べた数
        Gacha,//ガチャ回数
        Max,
    }

    // コレクション取得時入手用のデータ
    private enum GiveItemType
    {
        None = -1,
        Cheese,
        Coint,
        Hamster,
        Max,
    }

    // コレクション取得情報
    private struct ItemGetInfo
    {
        public GiveItemType getItem;
        public int id;
        public int collectionNum;
        public string spriteName;
    }

    // コレクション取得情報
    private List<ItemGetInfo> itemGetInfoList = new List<ItemGetInfo>()
    {
        (new ItemGetInfo() {getItem = GiveItemType.Hamster,  id = 25, collectionNum = 5, spriteName = "hamster_25_1"}),
        (new ItemGetInfo() {getItem = GiveItemType.Hamster,  id = 26, collectionNum = 10, spriteName = "hamster_26_1"}),
        (new ItemGetInfo() {getItem = GiveItemType.Hamster,  id = 27, collectionNum = 20, spriteName = "hamster_27_1"}),
        (new ItemGetInfo() {getItem = GiveItemType.Hamster,  id = 51, collectionNum = 30, spriteName = "hamster_51_1"}),
        (new ItemGetInfo() {getItem = GiveItemType.Hamster,  id = 52, collectionNum = 40, spriteName = "hamster_52_1"}),
    };

    public MessageWindow messageWindow;
    public UILabel collectionGetLabel;
    public UISprite messageSprite;
    public MessageWindow itemGetWindow;
    public UISprite itemGetSprite;
    public GameObject hamsterButton;// ハムスター取得ボタン
    public GameObject helpButton;// ヘルプボタン

    MessageWindow[] messageWindowList;
    bool waitMessWindow = false;
    bool waitItemGetWindow = false;

    // ハムスター取得ボタンで配るコレクション
    public int giveItemId = -1;

    const string OldCollectionListKey = "OldCollectionListKey";

    /// <summary>
    /// Falls back to SaveData.instance.data.collectionNum while nothing has been stored under
    /// OldCollectionListKey.
    /// </summary>
    public string oldCollectionListString
    {
        get
        {
            return PlayerPrefs.GetString(OldCollectionListKey, SaveData.instance.data.collectionNum);
        }

        set
        {
            PlayerPrefs.SetString(OldCollectionListKey, value);
        }
    }

    void Start()
    {
        // Both buttons start in the no-reward state; GetItemCheckAll switches them when a
        // milestone reward is pending.
        if (hamsterButton != null) hamsterButton.SetActive(false);
        if (helpButton != null) helpButton.SetActive(true);
    }
    void Update()
    {
    }

    bool GetCollectionNum(int type, Condition condition)
    {
        // Returns false, rather than throwing, when save data has not been loaded yet; an empty
        // list also yields false.
        if (SaveData.instance == null || SaveData.instance.collectionNumList == null) return false;

        if (SaveData.instance.collectionNumList.Count > 0)
        {
            if (SaveData.instance.collectionNumList[type] > 0)
            {
                return true;
            }
        }
        return false;
    }

    public bool SetNumType(int type, bool window)
    {
        // Leaves the entry untouched when it has no master data, is already nonzero (obtained or
        // skipped), has no condition or has a condition_value of -1.
        if (SaveData.instance.mst_collectionList[type] == null ||
            SaveData.instance.collectionNumList[type] != 0||
            SaveData.instance.mst_collectionList[type].condition == (int)Condition.None ||
            SaveData.instance.mst_collectionList[type].condition_value == -1) return false;

        bool getCollect = false;
        switch ((Condition)(SaveData.instance.mst_collectionList[type].condition))
        {
            case Condition.Strok:
                break;
            case Condition.Eat:
                break;
            case Condition.Gacha:
                break;
        }
        if (getCollect)
        {
            // Writing 1 makes the entry count toward HaveCollectionNum and blocks it from being
            // set again.
            SaveData.instance.collectionNumList[type] = 1;

            if (window)
            {
                SetMessageWindow(type);
            }
        }
        return getCollect;
    }

    void SetNumConditionAll()
    {
        bool saveFlag = false;

        // The no-window variant: entries are marked silently and the save is written once, after
        // the whole pass.
        for (int i = 0, max = SaveData.instance.mst_collectionList.Count; i < max; i++)
        {
            if (SaveData.instance.mst_collectionList[i] == null ||
                SaveData.instance.mst_collectionList[i].condition_value == -1) continue;

            if (SetNumType(i, false))
            {
               saveFlag = true;
            }
        }

        if (saveFlag)
        {
          SaveData.instance.Save();
        }
    }

    public void SetNumConditionTypeAll(Condition cond)
    {
        bool saveFlag = false;

        for (int i = 0, max = SaveData.instance.mst_collectionList.Count; i < max; i++)
        {
            if (SaveData.instance.mst_collectionList[i] == null ||
                SaveData.instance.mst_collectionList[i].condition != (int)cond ||
                SaveData.instance.mst_collectionList[i].condition_value == -1) continue;

            // Only entries for the given condition are checked, and each new unlock also queues
            // its message sprite.
            if (SetNumType(i, true))
            {
                saveFlag = true;
            }
        }

        if (saveFlag)
        {
            SaveData.instance.Save();
        }
    }

    public void SetMessageWindow(int type)
    {
        // While the window is already open, a second unlock does not replace the shown sprite.
        if (messageWindow == null || messageWindow.openFlag) return;
        // Index split into groups of four: type 5 gives suffix "2_2" (5 / 4 + 1 = 2, 5 % 4 + 1 =
        // 2), and type 0 gives "1_1".
        messageSprite.spriteName = CollectionItem.ImageName + (type / 4 + 1) + "_" + (type % 4 + 1);
        waitMessWindow = true;
    }

    public void SetItemGetWindow(int id)
    {
        BuyDiamondWindow.SetSpriteName(itemGetSprite, BuyDiamondWindow.Category.Cat, itemGetInfoList[id].id, false);
        itemGetWindow.openFlag = true;
        waitItemGetWindow = true;
        // The title is the milestone count followed by localized text, for example 5 for the first
        // reward.
        itemGetWindow.titleLabel.text = itemGetInfoList[id].collectionNum +
                                        LocalizationCustom.Get("643", LocalizationCustom.LocalizeType.Normal);
    }

    // コレクションを所持しているかチェック
    public bool GetItemCheck(int id)
    {
        // 取得可能条件を満たしているかチェック
        if (HaveCollectionNum() >= itemGetInfoList[id].collectionNum)
        {
            // 条件満たしてるなら中身をチェック
            var info = itemGetInfoList[id];

            // 配るコレクションのタイプで何を配るか変更
            switch (info.getItem)
            {
                case GiveItemType.Cheese:
                    return false;// チーズはコレクション報酬がなくなったのでfalseを返します
                case GiveItemType.Coint:
                    return false;// コイントはコレクション報酬がなくなったのでfalseを返します
                // A hamster milestone only counts as pending if the player does not already own a
                // cat with that reward id.
                case GiveItemType.Hamster:
                    // ハムスターを持っているかチェック
                    for (int i = 0, count = SaveData.instance.tbl_user_catList.Count; i < count; i++)
                    {
                        if (SaveData.instance.tbl_user_catList[i] == null) continue;
                        if (SaveData.instance.tbl_user_catList[i].item_id == itemGetInfoList[id].id)
                        {
                            return false;
                        }
                    }
                    
                    // 配るコレクションの情報格納
                    
                    hamsterButton.SetActive(true);
                    helpButton.SetActive(false);
                    
                    // Keeps the first pending milestone found, so rewards are handed out one at a
                    // time in list order.
                    if (giveItemId == -1) giveItemId = id;

                    return true;
                default:
                    return false;
            }
        }
        return false;
    }

    public void GetItemCheckAll()
    {
        // Milestones are checked in list order, so the lowest unmet reward with enough collections
        // is offered first.
        for (int i = 0, max = itemGetInfoList.Count; i < max; i++)
        {
            if (GetItemCheck(i))
            {
                return; // 一つでも取得できたならおしまい
            }
        }

        // Reached only when no reward is pending, restoring the default button state.
        hamsterButton.SetActive(false);
        helpButton.SetActive(true);
    }

    int HaveCollectionNum()
    {
        int haveNum = 0;
        for (int i = 0, max = SaveData.instance.collectionNumList.Count; i < max; i++)
        {
            // Entries set to -1 are neither owned nor missing, so they never affect milestone
            // thresholds.
            if (SaveData.instance.collectionNumList[i] == -1) continue;// 未実装のコレクションは飛ばす
            if (SaveData.instance.collectionNumList[i] > 0) haveNum++;
        }
        return haveNum;
    }

    public void GetHamsterCloseButton()
    {
        // 報酬をもらった後はシーンを再読み込みして次のコレクションをチェックするようにします。
        SceneManager2.instance.Load(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    public void OpenHamsterGetWindow()
    {
        // Resetting giveItemId after granting makes a repeated press do nothing until another
        // check finds a reward.
        if (giveItemId != -1)
        {
            // Grants one cat with the milestone's id before the window shows it, so a later
            // GetItemCheck sees it as owned.
            BuyDiamondWindow.GetItem(BuyDiamondWindow.Category.Cat, itemGetInfoList[giveItemId].id, 1, 0, false);
            SetItemGetWindow(giveItemId);
            giveItemId = -1;
        }
    }

}
