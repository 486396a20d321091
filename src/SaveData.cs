/*
 * Holds the shared game state as a partial MonoBehaviour that declares only constants and fields,
 * with no methods here. One static instance reference gives other code a single place to reach it.
 * The ORM accessor fields sit beside master-data lists of cats, recipes, buildings, items and
 * levels, and beside player-owned id lists, cooldown lists, sale timers, orders and collection
 * ranks. Limits for chances, cat capacity, play locks and stroke cooldowns are fixed as constants.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Stateless;
using LitJson;
using UnityEngine.UI;

public partial class SaveData : MonoBehaviour
{
	public const string plesentIconActive_key = "plesentIconActive";
	public const int chanceMax = 5;
	public const float addChanceTime = 1800.0f;

	//猫の最大数
	public const int babyCatCapacityMax = 30;

	//追加でバイトできる猫の最大数
	public const int catCapacityBuyMax = 3;

	//いつ止まるとカスタマイズできるか
	public const int playLockStageStart = 35;
	/// <summary>
	/// Stage thresholds: the severe stage equals the second stage plus one span, so 60 + 15 = 75.
	/// </summary>
	public const int playLockStageSecond = 60;
	public const int playLockStageSpan = 15;
	public const int playLockStageSevere = 75;
	/// <summary>
	/// Both star thresholds are 2.4, so normal and severe unlocks currently ask for the same value.
	/// </summary>
	public const float playLockStageUnlockStar = 2.4f;
	public const float playLockStageUnlockStarSevere = 2.4f;
	/// <summary>
	/// 86400 seconds is 24 hours, and the severe lock has the same length.
	/// </summary>
	public const float playLockTime = 86400.0f; //How many seconds you cant customizeduring
	public const float playLockTimeSevere = 86400.0f; //How many seconds you cant customized during

	public const int FriendStrokeGetNumMax = 3;
	public const int FacebookInviteNumMax = 3;

	//熊ちゃん、兎ちゃんが採用されるための条件
	private const int PlusContinueMax = 5;
	public const int DefaultStaminaTime = 180;

	/// <summary>
	/// SerializeField lets the Inspector assign this reference while it stays private to the class.
	/// </summary>
	[SerializeField]
	private MainManager mainManager;

	public ORMAccess oRMAccess;
	public ORMAccessMst oRMAccessMst;
	public ORMAccessDeviceId oRMAccessDeviceId;

	/// <summary>
	/// Static, so every reader of SaveData.instance shares one reference rather than holding one
	/// per object.
	/// </summary>
	public static SaveData instance;

	public Mst_Level currentLevel;
	public Mst_Level nextLevel;
	public bool levelMax;
	public List<Mst_Cat> mst_catList = new List<Mst_Cat>();
	public List<Tbl_User_Item> tbl_user_catList = new List<Tbl_User_Item>();
	public List<Mst_Skill> skillList;
	public List<Mst_Stage_Item> mstStageItemList = new List<Mst_Stage_Item>();
	public List<Mst_Recipe> mstRecipeList = new List<Mst_Recipe>();
	public List<Mst_Building> buildingList = new List<Mst_Building>();
	public List<Mst_Building> kitchenList = new List<Mst_Building>();
	public List<Mst_Building> tableList = new List<Mst_Building>();
	public List<Mst_Building> decorationList = new List<Mst_Building>();
	public List<Mst_Building> obstacleList = new List<Mst_Building>();
	public List<Mst_Stage_Coin> stageCoinList;
	List<Mst_User_Level> userLevelList = new List<Mst_User_Level>();
	List<Mst_Item> mstItemList = new List<Mst_Item>();

	List<Mst_Item> mstFoodList = new List<Mst_Item>();
	List<Mst_Item> mstPlantList = new List<Mst_Item>();

	Level level;

	public List<int> foodList = new List<int>();
	public List<int> recipeList = new List<int>();
	public List<int> expandList = new List<int>();
	public List<int> menuList = new List<int>();
	public List<int> cookExpList = new List<int>();
	public List<int> decorationSeedList = new List<int>();
	public List<int> cityMissionList = new List<int>();
	public List<BuildingItem> buildingItemList = new List<BuildingItem>();
	public List<Mst_Sale> mstSaleList = new List<Mst_Sale>();
	public List<CouplingCat> couplingCatList = new List<CouplingCat>();
	public List<SkillCoolTimeCat> skillCoolTimeCatList = new List<SkillCoolTimeCat>();
	public List<FeelingTimeCat> feelingTimeCatList = new List<FeelingTimeCat>();
	public List<Mst_Training> trainingList = new List<Mst_Training>();
	public List<Mst_Collection> mst_collectionList = new List<Mst_Collection>();
	public List<int> collectionNumList = new List<int>();
	public List<int> headDressList = new List<int>();
	public List<int> clothesDressList = new List<int>();
	public List<int> faceDressList = new List<int>();

	/// <summary>
	/// Server time is paired with a double offset, and diamonds keep their own separate time and
	/// offset pair.
	/// </summary>
	public DateTime userInsertTime;
	public DateTime serverNowTime;
	public double minusTime;
	public DateTime diamondServerNowTime;
	public double diamondMinusTime;

	//Used for when sign up
	public tbl_user oldUser;
	public bool couplingFinish;
	/// <summary>
	/// A negative value, so it cannot equal the positive lock lengths above.
	/// </summary>
	public const float InitLockTime = -1f;
	public bool playUnlockFlag = false;
	public bool playLockFlag = false;
	public Data data;
	public StageStarsData stageStarsData;
	int cageNo;
	public bool emergencyOK = false;
	private const int EmergencyOKIndex = 3;
	public const int NoSumMax = 5;
	private List<Mst_Mix> mstMixList;
	public List<Mix> mixList;
	private Action<int> successAction;

	//Calendar Memorial System
	//How many times there is an adoption
	public int loginStrokeNum = 0;
	//How many times foods is eaten
	public int loginEatNum = 0;

	public List<StrokeCoolTimeCat> strokeCoolTimeCatList = new List<StrokeCoolTimeCat>();
	/// <summary>
	/// Parallel to StrokeExpList by index: both hold seven entries, so index 0 pairs 600 with 1 exp
	/// and the last index pairs 1800 with 0 exp. readonly stops reassignment of the list, not
	/// changes to its contents.
	/// </summary>
	readonly List<int> StrokeCoolTimeList = new List<int>() { 600, 660, 720, 780, 840, 900, 1800 };
	readonly List<int> StrokeExpList = new List<int>() { 1, 2, 3, 4, 5, 6, 0 };
	public const int CookLevelNum = 6;
	public const int MaxDust = 5;
	//Sale time struct list
	public List<SaleRestTime> saleRestTimeList = new List<SaleRestTime>();
	//Dish List
	public List<RequestItem.Data> requestItemDataList = new List<RequestItem.Data>();
	//Restaurant order list
	public List<RestaurantOrder> restaurantOrderList = new List<RestaurantOrder>();

	//collectionFood
	public List<int> collectionFoodList = new List<int>();
	/// <summary>
	/// These rank lists are separate lists of ints, one each for food, restaurant, love and cooking
	/// ranks.
	/// </summary>
	public List<int> collectionFoodRankList = new List<int>();
	public List<int> collectionRestaurantRankList = new List<int>();
	public List<int> collectionLoveRankList = new List<int>();
	public List<int> collectionCookingRankList = new List<int>();


}
