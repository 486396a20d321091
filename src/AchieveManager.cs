/*
 * Builds and runs a scrolling list of achievement rows. Twelve static tables, one per AchieveType
 * and held in AchieveAll in enum order, each pair a reward (category, item id, count) with a
 * progress threshold. GetAchieveConditionNum reads the current progress from CatManager and
 * SaveData. The saved per-type id from GetAchieveSaveId marks how far along each table the rewards
 * have been taken. In the "Cage" scene, Start captures the panel clip range and calls
 * CreateAchieve, which orders the visible entries into achieveAllDirect and clones at most Limit
 * row objects from achieveBase; each Update then calls Switch to recycle and refill rows as the
 * panel scrolls, and recounts claimable rewards for the notice badge.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class AchieveManager : MonoBehaviour
{
    /// <summary>
    /// Rows beyond this count are never cloned; extra entries are shown by moving existing rows
    /// from one end of the stack to the other in Switch.
    /// </summary>
    private const int Limit = 20; //実績アイテムを作る限度数。
    /// <summary>
    /// Vertical step in local units between rows. A new clone is placed at the template's y plus
    /// this times the number of rows already in the list, so the third clone sits 222 units below
    /// achieveBase. It is also the recycling offset in Switch.
    /// </summary>
    private const float DistanceY = -111f;

    //実績アイテム達成条件タイプ
    public enum AchieveType
    {
        Stroke,     //撫でた数
        Eat,        //食べさせた数
        Love,       //猫の仲良し度レート現在最大値
        LoginDay,   //ログイン数
        CatNum,     //猫の保有数
        StageNum,   //ステージ突破数
        StageClear, //ステージクリア回数
        StageGameOver,  //ゲームオーバー回数
        ItemUse,    //カスタムアイテム保有数
        Level,       //レベル
        PlayTime,    //遊んだ時間
        Badge,      //バッチ数

        /// <summary>
        /// Sentinel equal to the number of real types. The build loops run from 0 to Max-1, and
        /// GetAchieveList indexes AchieveAll by the enum value, so every type before this needs a
        /// list at the same position.
        /// </summary>
        Max
    }
    /// <summary>
    /// Chooses which entries of a type one pass of CreateAchieveFrameListType collects; the three
    /// passes run in the order Clear, Visible, Get.
    /// </summary>
    public enum AchieveState
    {
        Visible,    //見れる内容
        Clear,      //条件クリアの内容
        Get,        //受け取り済みの内容
    }
    [System.Serializable]
	public class Achieve
	{
		public int id;
        public AchieveType achieveType;
        //道具のタイプ
        public BuyDiamondWindow.Category itemCategory;
		//道具id
		public int itemId;
		//道具の数
		public int itemNum;
        //条件数
        public int conditionNum;

        public Achieve(int id, AchieveType achieveType, BuyDiamondWindow.Category itemCategory, int itemId, int itemNum, int conditionNum)
        {
            this.id = id;
            this.achieveType = achieveType;
            this.itemCategory = itemCategory;
            this.itemId = itemId;
            this.itemNum = itemNum;
            this.conditionNum = conditionNum;
        }
	}
    /// <summary>
    /// Cloned rows in creation order, not screen order; Switch recovers screen order by sorting on
    /// local y. The list is cleared in Start, and rows are reused across rebuilds.
    /// </summary>
    public List<AchieveBase> achieveFrameList = new List<AchieveBase>();
	/// <summary>
	/// Template row. It is cloned for each new row and then hidden; its local position anchors row
	/// 0 and its z sets the depth of cat reward sprites.
	/// </summary>
	public AchieveBase achieveBase;
    public MessageWindow achieveWindow;
    public MessageWindow getItemWindow;
    public UISprite getItemSprite;
    public UILabel getItemNum;
    /// <summary>
    /// Badge objects shown only while clearNotGetNum is above zero; null entries are skipped.
    /// </summary>
    public List<GameObject> achieveNumObjectList;
    /// <summary>
    /// Labels that receive clearNotGetNum as text at the end of every CreateAchieveFrameListType
    /// call.
    /// </summary>
    public List<UILabel> achieveNumLabelList;

    //AchieveType順に生成の事
    public static List<Achieve> StrokeAchieveList = new List<Achieve>
    {
        new Achieve(0, AchieveType.Stroke, BuyDiamondWindow.Category.LifeUp, 1, 1, 10),
        new Achieve(1, AchieveType.Stroke, BuyDiamondWindow.Category.Bomb, 1, 1, 30),
        new Achieve(2, AchieveType.Stroke, BuyDiamondWindow.Category.Cross, 1, 1, 100),
        new Achieve(3, AchieveType.Stroke, BuyDiamondWindow.Category.Rainbow, 1, 1, 300),
        new Achieve(4, AchieveType.Stroke, BuyDiamondWindow.Category.Hammer, 1, 1, 500),

        new Achieve(5, AchieveType.Stroke, BuyDiamondWindow.Category.Diamond, 1, 5, 1000),
        new Achieve(6, AchieveType.Stroke, BuyDiamondWindow.Category.Diamond, 1, 5, 1500),
        new Achieve(7, AchieveType.Stroke, BuyDiamondWindow.Category.Diamond, 1, 5, 3000),
        new Achieve(8, AchieveType.Stroke, BuyDiamondWindow.Category.Diamond, 1, 10, 5000),
        new Achieve(9, AchieveType.Stroke, BuyDiamondWindow.Category.Diamond, 1, 10, 7500),

        new Achieve(10, AchieveType.Stroke, BuyDiamondWindow.Category.Diamond, 1, 10, 10000),
        new Achieve(11, AchieveType.Stroke, BuyDiamondWindow.Category.Diamond, 1, 15, 15000),
        new Achieve(12, AchieveType.Stroke, BuyDiamondWindow.Category.Diamond, 1, 15, 25000),
        new Achieve(13, AchieveType.Stroke, BuyDiamondWindow.Category.Diamond, 1, 15, 40000),
        new Achieve(14, AchieveType.Stroke, BuyDiamondWindow.Category.Diamond, 1, 20, 60000),

        new Achieve(15, AchieveType.Stroke, BuyDiamondWindow.Category.Diamond, 1, 20, 85000),
        new Achieve(16, AchieveType.Stroke, BuyDiamondWindow.Category.Diamond, 1, 20, 115000),
        new Achieve(17, AchieveType.Stroke, BuyDiamondWindow.Category.Diamond, 1, 25, 150000),
        new Achieve(18, AchieveType.Stroke, BuyDiamondWindow.Category.Diamond, 1, 25, 200000),
        new Achieve(19, AchieveType.Stroke, BuyDiamondWindow.Category.Diamond, 1, 25, 300000),

        new Achieve(20, AchieveType.Stroke, BuyDiamondWindow.Category.Diamond, 1, 30, 400000),
        new Achieve(21, AchieveType.Stroke, BuyDiamondWindow.Category.Diamond, 1, 30, 500000),
        new Achieve(22, AchieveType.Stroke, BuyDiamondWindow.Category.Diamond, 1, 30, 1000000),
        new Achieve(23, AchieveType.Stroke, BuyDiamondWindow.Category.Diamond, 1, 30, 1500000),
        new Achieve(24, AchieveType.Stroke, BuyDiamondWindow.Category.Diamond, 1, 30, 3000000),
    };
    /// <summary>
    /// As in every table, thresholds rise along the list and id equals the list index. CheckAchieve
    /// stops at the first threshold above the value, and the build stops at the first id past the
    /// saved id, so both depend on this order.
    /// </summary>
    public static List<Achieve> EatAchieveList = new List<Achieve>
    {
        new Achieve(0, AchieveType.Eat, BuyDiamondWindow.Category.LifeUp, 1, 1, 3),
        new Achieve(1, AchieveType.Eat, BuyDiamondWindow.Category.Bomb, 1, 1, 10),
        new Achieve(2, AchieveType.Eat, BuyDiamondWindow.Category.Cross, 1, 1, 50),
        new Achieve(3, AchieveType.Eat, BuyDiamondWindow.Category.Rainbow, 1, 1, 100),
        new Achieve(4, AchieveType.Eat, BuyDiamondWindow.Category.Hammer, 1, 1, 300),

        new Achieve(5, AchieveType.Eat, BuyDiamondWindow.Category.Diamond, 1, 5, 1000),
        new Achieve(6, AchieveType.Eat, BuyDiamondWindow.Category.Diamond, 1, 10, 2000),
        new Achieve(7, AchieveType.Eat, BuyDiamondWindow.Category.Diamond, 1, 15, 5000),
        new Achieve(8, AchieveType.Eat, BuyDiamondWindow.Category.Diamond, 1, 20, 10000),
        new Achieve(9, AchieveType.Eat, BuyDiamondWindow.Category.Diamond, 1, 30, 30000),
    };
    /// <summary>
    /// Progress for this type is CatManager.LoveMaxNum.
    /// </summary>
    public static List<Achieve> LoveAchieveList = new List<Achieve>
    {
        new Achieve(0, AchieveType.Love, BuyDiamondWindow.Category.Diamond, 1, 5, 1),
        new Achieve(1, AchieveType.Love, BuyDiamondWindow.Category.Diamond, 1, 5, 3),
        new Achieve(2, AchieveType.Love, BuyDiamondWindow.Category.Diamond, 1, 5, 5),

        new Achieve(3, AchieveType.Love, BuyDiamondWindow.Category.Diamond, 1, 10, 10),
        new Achieve(4, AchieveType.Love, BuyDiamondWindow.Category.Diamond, 1, 10, 15),
        new Achieve(5, AchieveType.Love, BuyDiamondWindow.Category.Diamond, 1, 10, 20),

        new Achieve(6, AchieveType.Love, BuyDiamondWindow.Category.Diamond, 1, 15, 30),
        new Achieve(7, AchieveType.Love, BuyDiamondWindow.Category.Diamond, 1, 15, 40),
        new Achieve(8, AchieveType.Love, BuyDiamondWindow.Category.Diamond, 1, 15, 50),

        new Achieve(9, AchieveType.Love, BuyDiamondWindow.Category.Diamond, 1, 20, 60),
        new Achieve(10, AchieveType.Love, BuyDiamondWindow.Category.Diamond, 1, 20, 70),
        new Achieve(11, AchieveType.Love, BuyDiamondWindow.Category.Diamond, 1, 20, 80),

        new Achieve(12, AchieveType.Love, BuyDiamondWindow.Category.Diamond, 1, 25, 90),
        new Achieve(13, AchieveType.Love, BuyDiamondWindow.Category.Diamond, 1, 25, 100),
    };
    public static List<Achieve> LoginDayAchieveList = new List<Achieve>
    {
        new Achieve(0, AchieveType.LoginDay, BuyDiamondWindow.Category.LifeUp, 1, 1, 3),
        new Achieve(1, AchieveType.LoginDay, BuyDiamondWindow.Category.Cross, 1, 1, 7),
        new Achieve(2, AchieveType.LoginDay, BuyDiamondWindow.Category.Hammer, 1, 1, 14),
        new Achieve(3, AchieveType.LoginDay, BuyDiamondWindow.Category.Bomb, 1, 1, 30),
        new Achieve(4, AchieveType.LoginDay, BuyDiamondWindow.Category.Rainbow, 1, 1, 50),

        new Achieve(5, AchieveType.LoginDay, BuyDiamondWindow.Category.Diamond, 1, 10, 100),
        new Achieve(6, AchieveType.LoginDay, BuyDiamondWindow.Category.Diamond, 1, 10, 150),
        new Achieve(7, AchieveType.LoginDay, BuyDiamondWindow.Category.Diamond, 1, 10, 200),
        new Achieve(8, AchieveType.LoginDay, BuyDiamondWindow.Category.Diamond, 1, 10, 300),
        new Achieve(9, AchieveType.LoginDay, BuyDiamondWindow.Category.Diamond, 1, 30, 365),
    };
    /// <summary>
    /// Progress is the number of entries in SaveData.instance.tbl_user_catList.
    /// </summary>
    public static List<Achieve> CatNumAchieveList = new List<Achieve>
    {
        new Achieve(0, AchieveType.CatNum, BuyDiamondWindow.Category.Bomb, 1, 1, 3),
        new Achieve(1, AchieveType.CatNum, BuyDiamondWindow.Category.Rainbow, 1, 1, 5),
        new Achieve(2, AchieveType.CatNum, BuyDiamondWindow.Category.Cross, 1, 1, 8),
        new Achieve(3, AchieveType.CatNum, BuyDiamondWindow.Category.LifeUp, 1, 3, 10),
        new Achieve(4, AchieveType.CatNum, BuyDiamondWindow.Category.Diamond, 1, 5, 12),

        new Achieve(5, AchieveType.CatNum, BuyDiamondWindow.Category.Diamond, 1, 10, 14),
        new Achieve(6, AchieveType.CatNum, BuyDiamondWindow.Category.Bomb, 1, 1, 16),
        new Achieve(7, AchieveType.CatNum, BuyDiamondWindow.Category.Rainbow, 1, 1, 18),
        new Achieve(8, AchieveType.CatNum, BuyDiamondWindow.Category.Cross, 1, 1, 20),
        new Achieve(9, AchieveType.CatNum, BuyDiamondWindow.Category.LifeUp, 1, 3, 22),
        new Achieve(10, AchieveType.CatNum, BuyDiamondWindow.Category.Diamond, 1, 5, 24),

    };
    /// <summary>
    /// Progress is the count of entries in the saved stageStars collection.
    /// </summary>
    public static List<Achieve> StageNumAchieveList = new List<Achieve>
    {
        new Achieve(0, AchieveType.StageNum, BuyDiamondWindow.Category.Rainbow, 1, 1, 30),
        new Achieve(1, AchieveType.StageNum, BuyDiamondWindow.Category.Cross, 1, 1, 50),
        new Achieve(2, AchieveType.StageNum, BuyDiamondWindow.Category.LifeUp, 1, 3, 100),
        new Achieve(3, AchieveType.StageNum, BuyDiamondWindow.Category.Bomb, 1, 1, 150),
        new Achieve(4, AchieveType.StageNum, BuyDiamondWindow.Category.Diamond, 1, 5, 200),
        new Achieve(5, AchieveType.StageNum, BuyDiamondWindow.Category.Diamond, 1, 5, 250),
        new Achieve(6, AchieveType.StageNum, BuyDiamondWindow.Category.Diamond, 1, 5, 300),
        new Achieve(7, AchieveType.StageNum, BuyDiamondWindow.Category.Diamond, 1, 10, 350),
        new Achieve(8, AchieveType.StageNum, BuyDiamondWindow.Category.Diamond, 1, 10, 400),
        new Achieve(9, AchieveType.StageNum, BuyDiamondWindow.Category.Diamond, 1, 10, 500),
        new Achieve(10, AchieveType.StageNum, BuyDiamondWindow.Category.Diamond, 1, 10, 600),
        new Achieve(11, AchieveType.StageNum, BuyDiamondWindow.Category.Diamond, 1, 10, 700),
    };
    public static List<Achieve> StageClearAchieveList = new List<Achieve>
    {
        new Achieve(0, AchieveType.StageClear, BuyDiamondWindow.Category.Bomb, 1, 1, 10),
        new Achieve(1, AchieveType.StageClear, BuyDiamondWindow.Category.Cross, 1, 1, 50),
        new Achieve(2, AchieveType.StageClear, BuyDiamondWindow.Category.Rainbow, 1, 1, 100),
        new Achieve(3, AchieveType.StageClear, BuyDiamondWindow.Category.LifeUp, 1, 3, 300),
        new Achieve(4, AchieveType.StageClear, BuyDiamondWindow.Category.Diamond, 1, 5, 500),

        new Achieve(5, AchieveType.StageClear, BuyDiamondWindow.Category.Diamond, 1, 10, 1000),
    };
    public static List<Achieve> StageGameOverAchieveList = new List<Achieve>
    {
        new Achieve(0, AchieveType.StageGameOver, BuyDiamondWindow.Category.LifeUp, 1, 1, 10),
        new Achieve(1, AchieveType.StageGameOver, BuyDiamondWindow.Category.Bomb, 1, 1, 50),
        new Achieve(2, AchieveType.StageGameOver, BuyDiamondWindow.Category.Cross, 1, 1, 100),
        new Achieve(3, AchieveType.StageGameOver, BuyDiamondWindow.Category.Rainbow, 1, 1, 300),
        new Achieve(4, AchieveType.StageGameOver, BuyDiamondWindow.Category.Diamond, 1, 5, 500),
    };
    public static List<Achieve> ItemUseAchieveList = new List<Achieve>
    {
        new Achieve(0, AchieveType.ItemUse, BuyDiamondWindow.Category.LifeUp, 1, 1, 5),
        new Achieve(1, AchieveType.ItemUse, BuyDiamondWindow.Category.Bomb, 1, 1, 10),
        new Achieve(2, AchieveType.ItemUse, BuyDiamondWindow.Category.Cross, 1, 1, 30),
        new Achieve(3, AchieveType.ItemUse, BuyDiamondWindow.Category.Rainbow, 1, 1, 50),
        new Achieve(4, AchieveType.ItemUse, BuyDiamondWindow.Category.Hammer, 1, 1, 75),

        new Achieve(5, AchieveType.ItemUse, BuyDiamondWindow.Category.Bomb, 1, 1, 100),
        new Achieve(6, AchieveType.ItemUse, BuyDiamondWindow.Category.Cross, 1, 1, 300),
        new Achieve(7, AchieveType.ItemUse, BuyDiamondWindow.Category.Rainbow, 1, 1, 500),
        new Achieve(8, AchieveType.ItemUse, BuyDiamondWindow.Category.Hammer, 1, 1, 1000),
    };


    /// <summary>
    /// Progress is the current level's id, or 1 when no level data is present.
    /// </summary>
    public static List<Achieve> LevelAchieveList = new List<Achieve>
    {
        new Achieve(0, AchieveType.Level, BuyDiamondWindow.Category.Bomb, 1, 1, 10),
        new Achieve(1, AchieveType.Level, BuyDiamondWindow.Category.Cross, 1, 1, 15),
        new Achieve(2, AchieveType.Level, BuyDiamondWindow.Category.Rainbow, 1, 1, 30),
        new Achieve(3, AchieveType.Level, BuyDiamondWindow.Category.LifeUp, 1, 3, 39),
        new Achieve(4, AchieveType.Level, BuyDiamondWindow.Category.Cross, 1, 1, 49),

        new Achieve(5, AchieveType.Level, BuyDiamondWindow.Category.Hammer, 1, 1, 59),
    };
    /// <summary>
    /// Thresholds are compared against whole hours, because GetAchieveConditionNum divides the
    /// saved play time by 3600.
    /// </summary>
    public static List<Achieve> PlayTimeAchieveList = new List<Achieve>
    {
        new Achieve(0, AchieveType.PlayTime, BuyDiamondWindow.Category.Diamond, 1, 3, 3),
        new Achieve(1, AchieveType.PlayTime, BuyDiamondWindow.Category.Bomb, 1, 1, 10),
        new Achieve(2, AchieveType.PlayTime, BuyDiamondWindow.Category.Cross, 1, 1, 30),
        new Achieve(3, AchieveType.PlayTime, BuyDiamondWindow.Category.Rainbow, 1, 1, 50),
        new Achieve(4, AchieveType.PlayTime, BuyDiamondWindow.Category.Hammer, 1, 1, 75),

        new Achieve(5, AchieveType.PlayTime, BuyDiamondWindow.Category.Bomb, 1, 1, 100),
        new Achieve(6, AchieveType.PlayTime, BuyDiamondWindow.Category.Cross, 1, 1, 300),
        new Achieve(7, AchieveType.PlayTime, BuyDiamondWindow.Category.Rainbow, 1, 1, 500),
        new Achieve(8, AchieveType.PlayTime, BuyDiamondWindow.Category.Hammer, 1, 1, 1000),
        new Achieve(9, AchieveType.PlayTime, BuyDiamondWindow.Category.Bomb, 1, 1, 1500),
        new Achieve(10, AchieveType.PlayTime, BuyDiamondWindow.Category.Cross, 1, 1, 2000),
    };
    public static List<Achieve> BadgeAchieveList = new List<Achieve>
    {
        new Achieve(0, AchieveType.Badge, BuyDiamondWindow.Category.Bomb, 1, 1, 1),
        new Achieve(1, AchieveType.Badge, BuyDiamondWindow.Category.Cross, 1, 1, 5),
        new Achieve(2, AchieveType.Badge, BuyDiamondWindow.Category.Rainbow, 1, 1, 10),
        new Achieve(3, AchieveType.Badge, BuyDiamondWindow.Category.LifeUp, 1, 3, 30),
        new Achieve(4, AchieveType.Badge, BuyDiamondWindow.Category.Diamond, 1, 5, 50),
    };

    /// <summary>
    /// Indexed by (int)AchieveType, so this order must match the enum exactly. A new type also
    /// needs cases in GetAchieveSaveId, SetAchieveSaveId, SetAchieveConditionText and
    /// GetAchieveConditionNum.
    /// </summary>
    public static List<List<Achieve>> AchieveAll = new List<List<Achieve>>
    {
        StrokeAchieveList,
        EatAchieveList,
        LoveAchieveList,
        LoginDayAchieveList,
        CatNumAchieveList,
        StageNumAchieveList,
        StageClearAchieveList,
        StageGameOverAchieveList,
        ItemUseAchieveList,
        LevelAchieveList,
        PlayTimeAchieveList,
        BadgeAchieveList,
    };

    /// <summary>
    /// Raised with each clone and not reset here, so the total number of clones across every
    /// CreateAchieve call stays capped at Limit.
    /// </summary>
    private int limit = 0;                          //現在の生成数
    /// <summary>
    /// Holds the row count from the previous build. The next build decrements it once per collected
    /// entry and clones only after it drops below zero, so existing rows cover the first entries.
    /// With 5 rows and 7 entries, entries 1-5 bring it to 0, entry 6 takes it to -1 and clones, and
    /// entry 7 clones again.
    /// </summary>
    private int frameListCount = 0;                 //前回生成物からの必要なオブジェクトの数(生成の際の必要な判別の条件に使用)
    /// <summary>
    /// Scratch vector shared by row placement and the cat sprite depth change.
    /// </summary>
    private Vector3 pos = Vector3.zero;
    private Vector3 scl = Vector3.zero;
    /// <summary>
    /// Only the Clear pass can raise this, because the Visible pass admits only uncleared entries
    /// and the Get pass requires the reward to be taken.
    /// </summary>
    private int clearNotGetNum = 0;                 //クリアしているけど未取得の数

    #region Panel.cs

    /// <summary>
    /// Scrolling panel. Switch watches its local position and InitPanel restores its clip range.
    /// </summary>
    [SerializeField] private UIPanel panel;
    /// <summary>
    /// World-space threshold: a row whose world y rises above this is moved to the bottom of the
    /// stack.
    /// </summary>
    [SerializeField] private GameObject limitTop;
    /// <summary>
    /// World-space threshold: a row whose world y falls below this is moved to the top of the
    /// stack.
    /// </summary>
    [SerializeField] private GameObject limitBottom;
    /// <summary>
    /// Flat, display-ordered list of every entry collected by the last build. After Switch sorts
    /// the rows, the k-th active row from the top shows entry topIndex + k.
    /// </summary>
    public List<Achieve> achieveAllDirect = new List<Achieve>();
    /// <summary>
    /// The step added to the lowest row when recycling downward, or subtracted from the highest row
    /// when recycling upward.
    /// </summary>
    private Vector3 offset = new Vector3(0, DistanceY, 0);
    /// <summary>
    /// Index in achieveAllDirect of the entry shown in the top row. Switch moves it by one for each
    /// recycled row.
    /// </summary>
    private int topIndex = 0;
    /// <summary>
    /// Panel position at the previous Switch call; the difference from it gives the scroll
    /// direction.
    /// </summary>
    private Vector3 oldPnaelPosition;
    /// <summary>
    /// Captured once by InitClipRange and written back to the panel by InitPanel.
    /// </summary>
    private Vector4 clipRange;
    #endregion

    /// <summary>
    /// Checks the achive.
    /// </summary>
    /// <param name="achiveType">Achive type.</param>
    /// <param name="conditionNum">Condition number.</param>
    public static Achieve CheckAchieve(AchieveType achieveType, int conditionNum)
    {
        // Thresholds are scanned from lowest up. A value above a threshold moves on, a value equal
        // to one returns that entry, and a value between two thresholds returns null. With the
        // Stroke table, 30 returns id 1, 31 returns null at the 100 threshold, and anything above
        // 3000000 runs off the end and returns null.
        List<Achieve> achieveList = GetAchieveList(achieveType);

        for (int i = 0, imax = achieveList.Count; i < imax; i++)
        {
            if (conditionNum > achieveList[i].conditionNum)//現在進行の実績
            {
                continue;
            }
            else if (conditionNum == achieveList[i].conditionNum)//達成した実績
            {
                return achieveList[i];
            }
            else if (conditionNum < achieveList[i].conditionNum)//実績対象外
            {
                return null;
            }
        }
        return null;
    }

    /// <summary>
    /// 実績データをタイプで指定してリストでもらう
    /// </summary>
    public static List<Achieve> GetAchieveList(AchieveType achieveType)
    {
        // The enum value doubles as the list index; Max or any larger value returns null.
        int index = (int)achieveType;

        if (AchieveAll == null || AchieveAll.Count <= 0 || AchieveAll.Count <= index)
        {
            return null;
        }
        return AchieveAll[index];
    }

    /// <summary>
    /// 実績を達成した時のIDを返却
    /// </summary>
    public static int GetAchieveSaveId(AchieveType achieveType)
    {
        // Entries with an id below the saved id count as taken. The entry whose id equals it is
        // the last one shown, and higher ids stay hidden. Types without a case read as 0.
        switch (achieveType)
        {
            case AchieveType.Stroke:
                return SaveData.instance.data.strokeAchieveId;
            case AchieveType.Eat:
                return SaveData.instance.data.eatAchieveId;
            case AchieveType.Love:
                return SaveData.instance.data.loveAchieveId;
            case AchieveType.LoginDay:
                return SaveData.instance.data.loginDayAchieveId;
            case AchieveType.CatNum:
                return SaveData.instance.data.catNumAchieveId;
            case AchieveType.StageNum:
                return SaveData.instance.data.stageNumAchieveId;
            case AchieveType.StageClear:
                return SaveData.instance.data.stageClearAchieveId;
            case AchieveType.StageGameOver:
                return SaveData.instance.data.stageGameOverAchieveId;
            case AchieveType.ItemUse:
                return SaveData.instance.data.itemUseAchieveId;
            case AchieveType.Level:
                return SaveData.instance.data.levelAchieveId;
            case AchieveType.PlayTime:
                return SaveData.instance.data.playTimeAchieveId;
            case AchieveType.Badge:
                return SaveData.instance.data.badgeAchieveId;
            default:
                return 0;
        }
    }


    /// <summary>
    /// 実績を達成したので保存IDを変更
    /// </summary>	
    public static void SetAchieveSaveId(AchieveType achieveType, int id)
    {
        // Assigns into SaveData.instance.data without saving it here; types without a case are
        // ignored. Raising the id by one marks the current entry as taken and reveals the next
        // entry on the following build.
        switch (achieveType)
        {
            case AchieveType.Stroke:
                SaveData.instance.data.strokeAchieveId = id;
                break;
            case AchieveType.Eat:
                SaveData.instance.data.eatAchieveId = id;
                break;
            case AchieveType.Love:
                SaveData.instance.data.loveAchieveId = id;
                break;
            case AchieveType.LoginDay:
                SaveData.instance.data.loginDayAchieveId = id;
                break;
            case AchieveType.CatNum:
                SaveData.instance.data.catNumAchieveId = id;
                break;
            case AchieveType.StageNum:
                SaveData.instance.data.stageNumAchieveId = id;
                break;
            case AchieveType.StageClear:
                SaveData.instance.data.stageClearAchieveId = id;
                break;
            case AchieveType.StageGameOver:
                SaveData.instance.data.stageGameOverAchieveId = id;
                break;
            case AchieveType.ItemUse:
                SaveData.instance.data.itemUseAchieveId = id;
                break;
            case AchieveType.Level:
                SaveData.instance.data.levelAchieveId = id;
                break;
            case AchieveType.PlayTime:
                SaveData.instance.data.playTimeAchieveId = id;
                break;
            case AchieveType.Badge:
                SaveData.instance.data.badgeAchieveId = id;
                break;
        }
    }

    /// <summary>
    /// 実績の効果用テキストを設定
    /// </summary>
    public static string SetAchieveConditionText(AchieveType achieveType, UILabel label)
    {
        // Each type maps to a fixed localization key. A type without a case leaves the label set
        // to an empty string. The same text written to the label is returned.
        string str = string.Empty;
        //効果
        switch (achieveType)
        {
            case AchieveType.Stroke:
                str = LocalizationCustom.Get("289", LocalizationCustom.LocalizeType.Normal);
                break;
            case AchieveType.Eat:
                str = LocalizationCustom.Get("290", LocalizationCustom.LocalizeType.Normal);
                break;
            case AchieveType.Love:
                str = LocalizationCustom.Get("291", LocalizationCustom.LocalizeType.Normal);
                break;
            case AchieveType.LoginDay:
                str = LocalizationCustom.Get("292", LocalizationCustom.LocalizeType.Normal);
                break;
            case AchieveType.CatNum:
                str = LocalizationCustom.Get("293", LocalizationCustom.LocalizeType.Normal);
                break;
            case AchieveType.StageNum:
                str = LocalizationCustom.Get("294", LocalizationCustom.LocalizeType.Normal);
                break;
            case AchieveType.StageClear:
                str = LocalizationCustom.Get("295", LocalizationCustom.LocalizeType.Normal);
                break;
            case AchieveType.StageGameOver:
                str = LocalizationCustom.Get("296", LocalizationCustom.LocalizeType.Normal);
                break;
            case AchieveType.ItemUse:
                str = LocalizationCustom.Get("297", LocalizationCustom.LocalizeType.Normal);
                break;
            case AchieveType.Level:
                str = LocalizationCustom.Get("298", LocalizationCustom.LocalizeType.Normal);
                break;
            case AchieveType.PlayTime:
                str = LocalizationCustom.Get("299", LocalizationCustom.LocalizeType.Normal);
                break;
            case AchieveType.Badge:
                str = LocalizationCustom.Get("300", LocalizationCustom.LocalizeType.Normal);
                break;
        }
        label.text = str;
        return str;
    }

    /// <summary>
    /// 実績の条件値を返却
    /// </summary>
    public static int GetAchieveConditionNum(AchieveType achieveType)
    {
        // Returns the progress value that is compared against conditionNum; each type reads a
        // different counter.
        switch (achieveType)
        {
            case AchieveType.Stroke:
                return CatManager.StrokeNum;
            case AchieveType.Eat:
                return CatManager.EatNum;
            case AchieveType.Love:
                return CatManager.LoveMaxNum;
            case AchieveType.LoginDay:
                return SaveData.instance.data.totalLoginDay;
            case AchieveType.CatNum:
                return SaveData.instance.tbl_user_catList.Count;
            case AchieveType.StageNum:
                return SaveData.instance.data.stageStars.Count;
            case AchieveType.StageClear:
                return SaveData.instance.data.stageClearTotal;
            case AchieveType.StageGameOver:
                return SaveData.instance.data.stageGameOverTotal;
            case AchieveType.ItemUse:
                return SaveData.instance.data.itemUseTotal;
            case AchieveType.Level:
                // The level id is used as progress. Falls back to 1 when the level data or its
                // current level is missing.
                SaveData.Level level = SaveData.instance.GetLevel();
                if (level != null && level.currentLevel != null)
                {
                    return level.currentLevel.id;
                }
                return 1;
            case AchieveType.PlayTime:
                // The cast applies before the division, so the seconds are truncated and then
                // divided as integers: 7199.9 becomes 7199 and yields 1 hour.
                return (int)SaveData.instance.data.playTime / 3600;
            case AchieveType.Badge:
                return SaveData.instance.data.badgeNum;
            default:
                return 0;
        }
    }

    #region 初期
    void Awake()
    {

    }
    // Use this for initialization
    void Start()
    {
        // Rows are built only in the scene named "Cage"; Update checks the same name, so elsewhere
        // the component does nothing.
        if (SceneManager.GetActiveScene().name == "Cage")
        {
            //既に生成されたもの
            achieveFrameList.Clear();
            // The clip range must be captured before any InitPanel call, because InitPanel writes
            // this value back.
            InitClipRange();
            CreateAchieve();
        }
    }
    #endregion
    // Update is called once per frame
    void Update()
    {
        // Runs every frame in the Cage scene. Switch(false) returns early unless the panel moved
        // on y, while the claimable count is recomputed over all entries each frame.
        if (SceneManager.GetActiveScene().name == "Cage")
        {
            Switch(false);
            getItemWindow.text = LocalizationCustom.Get("301", LocalizationCustom.LocalizeType.Normal);
            CheckAchieveNoticeNum();
        }
    }
    #region 実績生成
    /// <summary>
    /// 生成
    /// </summary>
    public void CreateAchieve()
    {
        // Clearing first stops entries from the previous build being listed twice; the row objects
        // in achieveFrameList are kept for reuse.
        achieveAllDirect.Clear();
        CreateAchieveFrameListAll(); //FrameListを作る
        // The template is hidden after cloning so only the clones appear.
        achieveBase.gameObject.SetActive(false);

        // Recording the row count here makes the next build reuse these rows before cloning new
        // ones.
        frameListCount = achieveFrameList.Count; //生成するオブジェクトの数(前回のオブジェクトの数を引いたもの)
        // Passing true forces a refill even though the panel has not moved, so the rows show the
        // freshly built list.
        Switch(true);
    }
    /// <summary>
    /// 生成実績の順番
    /// </summary>
    private void CreateAchieveFrameListAll()
    {
        // The three passes set display order: claimable rewards first, then uncleared entries,
        // then taken ones. Within each pass, entries are grouped by type in enum order.
        clearNotGetNum = 0;
        //クリアしてる未受け取り
        for (int i = 0; i < (int)AchieveType.Max; i++)
        {
            CreateAchieveFrameListType((AchieveType)i, AchieveState.Clear);
        }
        //未クリア
        for (int i = 0; i < (int)AchieveType.Max; i++)
        {
            CreateAchieveFrameListType((AchieveType)i, AchieveState.Visible);
        }
        //受け取った
        for (int i = 0; i < (int)AchieveType.Max; i++)
        {
            CreateAchieveFrameListType((AchieveType)i, AchieveState.Get);
        }
    }

    private void CreateAchieveFrameListType(AchieveType achieveType, AchieveState achieveState)
    {
        List<Achieve> achieveList = GetAchieveList(achieveType);
        AchieveBase copy = null;
        for (int i = 0, imax = achieveList.Count; i < imax; i++)
        {
            //生成しないもの:第〇回まで(id)で管理
            if (achieveList[i].id > GetAchieveSaveId(achieveList[i].achieveType))
            {
                break;
            }

            // The int progress is held in a float and compared against the int threshold.
            float conditionNum = GetAchieveConditionNum(achieveList[i].achieveType); //条件の数値
            bool isClear = conditionNum >= achieveList[i].conditionNum; //条件をクリアしたか
            // Only ids below the saved id count as taken; the entry at exactly the saved id is
            // never marked taken.
            bool isGet = achieveList[i].id < GetAchieveSaveId(achieveList[i].achieveType); //受け取り済みかどうか

            // Visible keeps any uncleared entry, whether taken or not. Clear keeps entries that
            // are cleared but not taken. Get keeps entries that are both cleared and taken.
            if (achieveState == AchieveState.Visible)
            {
                if (isClear)
                {
                    continue; //未達成
                }
            }
            else if (achieveState == AchieveState.Clear)
            {
                if (!isClear || isGet)
                {
                    continue;
                }
            }
            else if (achieveState == AchieveState.Get)
            {
                if (!isClear || !isGet)
                {
                    continue;
                }
            }
            if (isClear && !isGet)
            {
                clearNotGetNum++;
            }

            // Counts existing rows down to -1 and then stays there.
            if (frameListCount >= 0)
            {
                frameListCount--;
            }
            //生成
            if (limit < Limit && frameListCount < 0)
            {
                copy = Instantiate(achieveBase) as AchieveBase;
                // The name uses the row's 1-based position in achieveFrameList.
                copy.transform.name = "Achieve" + (achieveFrameList.Count + 1);
                copy.transform.parent = achieveBase.transform.parent;
                copy.transform.localScale = achieveBase.transform.localScale;
                copy.transform.localEulerAngles = achieveBase.transform.localEulerAngles;
                pos = achieveBase.transform.localPosition;
                // Each clone sits one DistanceY step below the previous one, measured from the
                // template.
                pos.y += DistanceY * achieveFrameList.Count;
                copy.transform.localPosition = pos;
                copy.gameObject.SetActive(true);
                achieveFrameList.Add(copy);
                limit++;
            }
            // Every entry that passes the filter is listed, whether or not a row was cloned for
            // it.
            achieveAllDirect.Add(achieveList[i]);
        }
        //ButtonNumエフェクト
        for (int i = 0, imax = achieveNumObjectList.Count; i < imax; i++)
        {
            if (achieveNumObjectList[i] == null)
            {
                continue;
            }
            achieveNumObjectList[i].SetActive(clearNotGetNum > 0);
        }
        for (int i = 0, imax = achieveNumLabelList.Count; i < imax; i++)
        {
            if (achieveNumLabelList[i] == null)
            {
                continue;
            }
            achieveNumLabelList[i].text = clearNotGetNum.ToString();
        }
    }
    /// <summary>
    /// フレームの中身を実際の実績から取得して書き換える
    /// </summary>
    public void SetAchieveFrameContents(AchieveBase copy, Achieve achieve)
    {
        // A null row or entry leaves the row unchanged.
        if (achieve == null || copy == null)
        {
            return;
        }
        //初期化(前回値と違うならたまっているスロットでは未受取なので:ドラッグ対策)
        if (copy.achieve != achieve)
        {
            copy.getItem = false;
        }

        bool clear = false; //条件クリアしているか
        bool get = false; //受け取り済み
        int num = 0;
        int baseNum = 0;

        // Binding the entry before filling the fields means the row always refers to what it
        // displays.
        copy.achieve = achieve;
        //道具系
        BuyDiamondWindow.SetSpriteName(copy.itemSprite, achieve.itemCategory, achieve.itemId, false);
        copy.itemLabel.text = "x" + achieve.itemNum;

        SetAchieveConditionText(achieve.achieveType, copy.conditionLabel);
        num = GetAchieveConditionNum(achieve.achieveType);
        clear = num >= achieve.conditionNum;
        // The shown count is capped at the threshold once cleared. With 37 strokes against a
        // threshold of 30 the label reads 30/30; against 100 it reads 37/100.
        baseNum = !clear ? num : achieve.conditionNum;
        copy.conditionNumLabel.text = baseNum + "/" + achieve.conditionNum;

        get = achieve.id < GetAchieveSaveId(achieve.achieveType); //受け取っているかどうか(クリアして且つIDが受け取り済みIDより下の場合)
        // Claim button only when cleared and not taken. Clear label only when cleared and taken.
        // Uncleared rows show neither.
        copy.getButton.SetActive(clear && !get);
        copy.getButtonLabel.text = LocalizationCustom.Get("302", LocalizationCustom.LocalizeType.Button);
        copy.clearFlag = clear;
        copy.getFlag = get;
        copy.clearLabel.gameObject.SetActive(clear && get);
        //猫の場合
        if (achieve.itemCategory == BuyDiamondWindow.Category.Cat)
        {
            copy.itemSprite.color = clear ? Color.white : Color.black;
            pos = copy.itemSprite.transform.localPosition;
            pos.z = achieveBase.transform.localPosition.z - 10f;
            copy.itemSprite.transform.localPosition = pos;
        }
        else
        {
            // Other categories always draw in white, which also undoes a silhouette left on a
            // recycled row.
            copy.itemSprite.color = Color.white;
        }
    }

    /// <summary>
    /// 通知に渡す数値をカウント
    /// </summary>
    public void CheckAchieveNoticeNum()
    {
        // Recounts over achieveAllDirect instead of reading clearNotGetNum, so changes to progress
        // or to a saved id show up without a rebuild.
        if (achieveAllDirect == null)
        {
            return;
        }

        int clearNum = 0;
        for (int i = 0, imax = achieveAllDirect.Count; i < imax; i++)
        {
            if (achieveAllDirect[i] == null)
            {
                continue;
            }

            bool clear = false; //条件クリアしているか
            bool get = false; //受け取り済み
            int num = 0;
            num = GetAchieveConditionNum(achieveAllDirect[i].achieveType);
            clear = num >= achieveAllDirect[i].conditionNum;
            get = achieveAllDirect[i].id < GetAchieveSaveId(achieveAllDirect[i].achieveType); //受け取っているかどうか(クリアして且つIDが受け取り済みIDより下の場合)
            // Same rule as the claim button in SetAchieveFrameContents: cleared and not yet taken.
            if (clear && !get)
            {
                clearNum++;
            }
        }
        // The count is sent on every call, including zero.
        UINotice.SetNotice(UINoticeType.Achieve, clearNum);
    }

    /// <summary>
    /// スクロール中に新しく実績フレームが増えたときの為の関数 1つ上に追加する
    /// </summary>
    public void InsertAchieveFrameList(AchieveBase achieveBase)
    {
        Achieve achieve = achieveBase.achieve;
        List<Achieve> achieveList = GetAchieveList(achieve.achieveType);
        // Rebuilds the whole list; existing rows are reused and every entry is re-sorted by state.
        CreateAchieve();
    }
    #endregion

    #region Panel.cs
    public void Switch(bool immediate)
    {
        // Nothing happens until rows exist and every scene reference is set.
        if (achieveAllDirect == null || achieveFrameList == null || achieveFrameList.Count <= 0 || panel == null || limitTop == null || limitBottom == null)
        {
            return;
        }
        //差分
        Vector3 current = panel.transform.localPosition - oldPnaelPosition;

        // Stored before the early return so the next call measures only its own movement.
        oldPnaelPosition = panel.transform.localPosition;
        if (current.y == 0 && !immediate)
        {
            return; //Y軸移動に変化ない
        }

        AchieveBase[] sortAchieveFrameList = new AchieveBase[achieveFrameList.Count];
        for (int i = 0, imax = achieveFrameList.Count; i < imax; i++)
        {
            if (achieveFrameList[i] == null)
            {
                continue;
            }
            // Any inactive row aborts the whole call, before any row is moved.
            if (!achieveFrameList[i].gameObject.activeSelf)
            {
                return; //スワップ完全に終了してから処理する
            }
            // The snapshot holds references, so the later sort sees positions changed by
            // recycling.
            sortAchieveFrameList[i] = achieveFrameList[i];
        }
        //フレームが移動した時の関数
        //一番上のフレームと下のフレームを見つける(anchorMinとMaxで移動範囲が可視範囲以上に大きいと範囲外のフレームも見つかるのでそいつが範囲外行った時の処理もしたら入れ替えてる)
        for (int i = 0, imax = achieveFrameList.Count; i < imax; i++)
        {
            GameObject maxFrame = null;
            GameObject minFrame = null;

            for (int j = 0, jmax = achieveFrameList.Count; j < jmax; j++)
            {
                if (achieveFrameList[j] == null)
                {
                    continue;
                }
                if (maxFrame == null || maxFrame.transform.localPosition.y < achieveFrameList[j].transform.localPosition.y)
                {
                    maxFrame = achieveFrameList[j].gameObject;
                }
                if (minFrame == null || minFrame.transform.localPosition.y > achieveFrameList[j].transform.localPosition.y)
                {
                    minFrame = achieveFrameList[j].gameObject;
                }
            }

            //Maxの時と同じだとidが順で進むのも逆もできない
            if (maxFrame == null || minFrame == null)
            {
                return; //リストの順番が入れ替わるときは処理終わり
            }

            //移動先のフレームが 配列以上の実績になっている場合 消えて見えなくなるときに下の端から揃えるにはコレが必要
            if (achieveAllDirect.Count > topIndex + imax && current.y > 0)
            {
                if (maxFrame.transform.position.y > limitTop.transform.position.y)
                {
                    // The highest row wraps to one step below the lowest.
                    maxFrame.transform.localPosition = minFrame.transform.localPosition + offset;
                    topIndex += 1; //現在の表示最上部インデックス
                    continue;
                }
            }
            // Scrolling down mirrors the upward case: while topIndex is above 0 and the lowest row
            // falls below limitBottom, that row moves one step above the highest and topIndex
            // drops, so it never goes below 0.
            if (0 < topIndex && current.y < 0)//リスト最低数以上の時
            {
                //Bottomの端でリストの折り返し
                if (minFrame.transform.position.y < limitBottom.transform.position.y)
                {
                    minFrame.transform.localPosition = maxFrame.transform.localPosition - offset;
                    topIndex -= 1;
                }
            }
        }
        //ソート(ローカルの位置で判定取ってるので上に行った時に境界を乗り越えた時おかしなことになるので、一度ソートして順番直して)
        if (sortAchieveFrameList != null || sortAchieveFrameList.Length > 0)
        {
            // Bubble sort by descending local y, so array position matches screen order from the
            // top; null slots are not swapped.
            for (int i = 0, imax = achieveFrameList.Count; i < imax; i++)
            {
                for (int j = 0, jmax = (imax - 1); j < jmax; j++)
                {
                    if (sortAchieveFrameList[j] == null || sortAchieveFrameList[j + 1] == null || sortAchieveFrameList[j].transform.localPosition.y > sortAchieveFrameList[j + 1].transform.localPosition.y)
                    {
                        continue;
                    }
                    AchieveBase tmp = sortAchieveFrameList[j];
                    sortAchieveFrameList[j] = sortAchieveFrameList[j + 1];
                    sortAchieveFrameList[j + 1] = tmp;
                }
            }
            //Framelistの数値をリフレッシュ
            int index = topIndex;
            int indexMax = achieveAllDirect.Count;
            for (int j = 0, jmax = sortAchieveFrameList.Length; j < jmax; j++)
            {
                if (indexMax <= index)
                {
                    break;
                }
                if (sortAchieveFrameList[j] == null || !sortAchieveFrameList[j].gameObject.activeSelf)
                {
                    continue;
                }
                SetAchieveFrameContents(sortAchieveFrameList[j], achieveAllDirect[index]);
                index++;
            }
        }
    }
    
    /// <summary>
    /// Must run before InitPanel, which writes this value back to the panel.
    /// </summary>
    public void InitClipRange()
    {
        clipRange = panel.clipRange;
    }
    public void InitPanel()
    {
        // Resets scrolling to the first entry and puts the panel at x 0, y 0, z -100.
        topIndex = 0;
        // Zeroing the stored position along with the panel keeps the next Switch from seeing a y
        // jump.
        oldPnaelPosition = new Vector3();
        panel.transform.localPosition = Vector3.back * 100;

        // Restoring the captured clip range matches the reset position.
        panel.clipRange = clipRange;
    }

    public void Open()
    {
        // Refills the rows before showing the window so it opens with current progress. A call
        // while the window is already open does nothing.
        if (!achieveWindow.openFlag)
        {
            Switch(true);
            achieveWindow.Open();
        }
    }
    #endregion
}
