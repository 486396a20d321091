/*
 * Defines the saved player record and the small value types that the SaveData component builds
 * from its database rows and writes back through its oRMAccess member. Data holds the player's
 * fields with their starting values, and the two index enums number integer and string values by
 * position. The order, building, sale and timer classes each wrap one row or a group of rows. The
 * ones with Save methods push their current fields to the database through SaveData.instance, and
 * Kitchen BuildingItem construction also reads from it, so that static instance must be set before
 * they are used. A few helpers count collection entries, set global device values, add chance
 * points and format times.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using static ORMAccess;


public partial class SaveData : MonoBehaviour
{
	/// <summary>
	/// Members run from 0 upward in declaration order with no gaps, so inserting or removing a
	/// member changes the value of every member after it; new members belong just before total.
	/// </summary>
	public enum tbl_data_int_index
	{
		user_id = 0,
		loginTotal,
		chancePoint,
		continuePoint,
		endressScore,
		hammerPoint,
		rainbowPoint,
		continueLoginTotal,
		totalLoginDay,
		muteFlag,
		notificationFlag,
		addchance,
		diamondPoint,
		slowPoint,
		bombPoint,
		crossPoint,
		
		catCapacityCurrent,
		level,
		playLockStage,
		playLockTimer,
		
		incentiveParam,
		adCmDiamondFirst,
		continueLoginTotalCat,
		totalLoginDayCat,
		strokeAchieveId,
		
		eatAchieveId,
		loginDayAchieveId,
		catNumAchieveId,
		stageNumAchieveId,
		stageClearAchieveId,
		
		stageGameOverAchieveId,
		itemUseAchieveId,
		levelAchieveId,
		playTimeAchieveId,
		stageClearTotal,
		
		stageGameOverTotal,
		itemUseTotal,
		babyCatCapacityCurrent,
		tapJoyPoints,
		eventId,
		
		itemPack,
		eventContinueTicket,
		eventScore,
		muteSEFlag,
		weeklyEventScore,
		
		weeklyEventId,
		badgeNum,
		badgeAchieveId,
		newUser,
		loveAchieveId,
		
		strokeNum,
		babyNotificationFlag,
		pushNotificationFlag,
		friendStrokeGetNum,
		adUser,
		
		unityAdsDaily,
		movePlus,
		facebookInviteNum,
		coinNum,
		shuffleNum,
		
		unlockStroke,
		unityAdsHeartNum,
		trainingExp,
		dustNum,
		oldHamsterLoadFlag,

		staminaTime,
		cageStartFlag,
		trainingNotificationFlag,
		inviteCodeFlag,
		bornPercent,
		
		couplingTime,
		wheelGameReStartOne,
		wheelGameSlow,
		gachaFree,
		dressCapacity,
		
		raceDaily,
		isPurchase,
		battleEventScore,
		battleEventId,
		collectionGachaTicket,
		
		dressGachaTicket,
		unityAdsStaminaDaily,
		unityAdsStaminaNum,
		unityAdsDiseaseDaily,
		unityAdsDiseaseNum,
		
		couplingFree,
		guildEventScore,
		guildEventId,

		starNum,
		catCapacityBuy,
		extension,
		plusContinue,
		plusContinueOldStage,
		tutorial,
		paper,

		lifeVideoTimer,
		harvestCount,
		harvestNotification,
		supportNum,
		dailySupportNum,

		requestTimer,
		favoriteAnimalId,

		emergencyOrderInTimer,
		emergencyOrderOutTimer,
		emergencyOrderMstItemId1,
		emergencyOrderMstItemId2,
		emergencyOrderNeedNum1,
		
		emergencyOrderNeedNum2,
		emergencyOrderAnimalId,
		emergencyOrderUserId,
		colorhammerPoint,
		rouletteVideoTimer,

		rouletteVideoShorter,
		challengeStageId,
		challengeStageTimer,
		favoriteDiamond,
		fortuneTellingType,

		fortuneTellingTime,
		fortuneTellingCoolTime,
		alwaysOpenNews,
		fortuneTellingFlag,
		newMarketFlag,

		fortuneTellingCoolMaxTime,
		babyId,
		babyCount,
		babyCareCount,
		babyCoolTime,

		babyCareFinish,
		babyEatTime,			//　ベビーに餌を与えた時間
		babySeedNum,						//　特別なスキンで使えるシードの数
		missionId1,								//　ミッションID　いるものならいる
		missionCount1,							//　ミッション達成数
		
		missionId2,								//　ミッションID　いるものならいる
		missionCount2,							//　ミッション達成数
		missionId3,								//　ミッションID　いるものならいる
		missionCount3,							//　ミッション達成数
		missionAchieveReceive,					//　ミッション一括達成受け取り
		
		missionStartLevel,						//　ミッション開始レべル
		catCapacityMission,						//　ミッション専用キャットキャパ
		isStartMission,
		newestShopFlag,
		/// <summary>
		/// total is one greater than the last real member, so it equals the number of members
		/// declared before it and can size an array indexed by this enum.
		/// </summary>
		total,
	}
	
	/// <summary>
	/// Numbered from 0 like the integer index. Some members here name Data fields that are not
	/// strings, such as playTime (double), logoutTime and loginTime (long) and the float timers.
	/// </summary>
	public enum tbl_data_str_index
	{
		deviceId = 0,
		userName,
		playTime,
		addChanceTimer,
		logoutTime,
		
		resisteredId,
		trainingStaminaTimer,
		dustTimer,
		collectionNum,
		headDress,
		
		clothesDress,
		faceDress,
		stageFreeTimer,
		strokeFreeTimer,
		collectionGachaTimer,
		
		cityFruit,
		cityVegetables,
		cityFood,
		cityRecipe,
		comment,
		
		extensionFloor,
		cityExpand,
		emergencyUserName,
		cityMenu,
		cityCookExp,

		collectionFood,
		collectionFoodRank,
		collectionRestaurantRank,
		collectionLoveRank,
		collectionCookingRank,
		
		loginTime,
		cityDecorationSeed,
		cityMission,
		
		/// <summary>
		/// total again equals the count of the members above it, so new members must stay ahead of
		/// it.
		/// </summary>
		total,
	}

	/// <summary>
	/// Serializable so Unity can serialize its public fields. Unity does not serialize properties
	/// such as FortuneTellingFlag or missionIds, so only their backing int fields persist.
	/// </summary>
	[Serializable]
	public class Data
	{
		public int user_id = 0;
		public string userName = string.Empty;
		/// <summary>
		/// deviceId, resisteredId, the dress strings, cityRecipe, cityCookExp, emergencyUserName,
		/// the collection strings and the city decoration and mission strings have no initializer
		/// and are null in a new Data. userName, collectionNum and comment start as empty strings
		/// instead.
		/// </summary>
		public string deviceId;
		public double playTime = 0;
		public int loginTotal = 0;
		/// <summary>
		/// These initializers are the values a brand-new Data carries before anything is loaded
		/// into it. Several are non-zero, such as chancePoint, level, coinNum and starNum, and
		/// playLockTimer starts at -1.
		/// </summary>
		public int chancePoint = 5;
		public int continuePoint = 0;
		public int endressScore = 0;
		public int hammerPoint = 0;
		public int rainbowPoint = 0;
		public int continueLoginTotal = 0;
		public int totalLoginDay = 0;
		public bool muteFlag = false;
		public bool notificationFlag = false;
		public int addChance = 0;
		public float addChanceTimer = 0;
		public long logoutTime = 0;
		public int diamondPoint = 25252525;
		public List<int> stageStars = new List<int>();
		public int slowPoint = 0;
		public int bombPoint = 0;
		public int crossPoint = 0;
		public string resisteredId;
		public int catCapacityCurrent = 1;
		public int level = 1;
		public int playLockStage = 35;
		public float playLockTimer = -1;
		public int incentiveParam = 0;
		public int adCmDiamondFirst = 0;
		public int continueLoginTotalCat = 0;
		public int totalLoginDayCat = 0;
		public int strokeAchieveId = 0;
		public int eatAchieveId = 0;
		public int loginDayAchieveId = 0;
		public int catNumAchieveId = 0;
		public int stageNumAchieveId = 0;
		public int stageClearAchieveId = 0;
		public int stageGameOverAchieveId = 0;
		public int itemUseAchieveId = 0;
		public int levelAchieveId = 0;
		public int playTimeAchieveId = 0;
		public int stageClearTotal = 0;
		public int stageGameOverTotal = 0;
		public int itemUseTotal = 0;
		public int babyCatCapacityCurrent = 5;
		public int tapJoyPoints = 0;
		public int eventId = 0;
		public int itemPack = 0;
		public int eventContinueTicket = 0;
		public int eventScore = 0;
		public bool muteSEFlag = false;
		public int weeklyEventScore = 0;
		public int weeklyEventId = 0;
		public int badgeNum = 0;
		public int badgeAchieveId = 0;
		public int newUser = 1;
		public int loveAchieveId;
		public int strokeNum = 0;
		public bool babyNotificationFlag = true;
		public bool pushNotificationFlag = true;
		public int friendStrokeGetNum = 0;
		public int adUser = 0;
		public int unityAdsDaily = 0;
		public int movePlus = 0;
		public int facebookInviteNum = 0;
		public int coinNum = 5000;
		public int shuffleNum = 0;
		public int unlockStroke = 0;
		public int unityAdsHeartNum = 0;
		public int trainingExp = 0;
		public float trainingStaminaTimer = 0;
		public int staminaTime = 180;
		public float dustTimer = 0;
		public int dustNum = 0;
		public bool oldHamsterLoadFlag = false;

		public bool cageStartFlag = false;
		public bool trainingNotificationFlag = false;
		public bool inviteCodeFlag = false;
		public int bornPercent = 100;

		public string collectionNum = string.Empty;
		public string headDress;
		public string clothesDress;
		public string faceDress;
		public float stageFreeTimer = 0;
		public float strokeFreeTimer = 0;
		public int wheelGameReStartOne = 0;
		public int wheelGameSlow = 0;
		public int gachaFree = 0;
		public int couplingTime = 8;
		public int dressCapacity = 1;
		public int raceDaily = 0;
		public int isPurchase = 0;
		public int battleEventScore = 0;
		public int battleEventId = 0;
		public int collectionGachaTicket = 0;
		public int dressGachaTicket = 0;
		public int unityAdsStaminaDaily = 0;
		public int unityAdsStaminaNum = 0;
		public int unityAdsDiseaseDaily = 0;
		public int unityAdsDiseaseNum = 0;
		public int couplingFree = 0;
		public int guildEventScore = 0;
		public int guildEventId = 0;
		public float collectionGachaTimer = 0;

		public string cityFood = "3_0";
		public string cityRecipe;
		public int starNum = 15;
		public int catCapacityBuy = 0;
		public string comment = string.Empty;
		public string extensionFloor = "2";
		public string cityExpand = "3_1";
		public int extension = 0;
		public int plusContinue = 0;
		public int plusContinueOldStage = 0;
		public int tutorial = 0;
		public int paper = 0;

		public float lifeVideoTimer = 0;

		public int harvestCount = 0;
		public int harvestNotification = 256;
		public int supportNum = 0;
		public int dailySupportNum = 0;
		public float requestTimer = 0;

		public int favoriteAnimalId = 1;

		public float emergencyOrderInTimer = 0;
		public float emergencyOrderOutTimer = 1;
		public int emergencyOrderMstItemId1 = 0;
		public int emergencyOrderMstItemId2 = 0;
		public int emergencyOrderNeedNum1 = 0;
		public int emergencyOrderNeedNum2 = 0;
		public int emergencyOrderAnimalId = 0;
		public int emergencyOrderUserId = 0;
		public string emergencyUserName;

		public int colorhammerPoint = 0;
		public float rouletteVideoTimer = 0;
		public int rouletteVideoShorter = 0;

		public int challengeStageId = 0;
		public float challengeStageTimer = 0;
		public string cityMenu = "1";

		public string cityCookExp;

		public int favoriteDiamond = 0;

		public int fortuneTellingType = 0;
		public float fortuneTellingTime = 0;
		public float fortuneTellingCoolTime = 0;
		public int alwaysOpenNews = 1;
		public float fortuneTellingCoolMaxTime = 0;
		public int fortuneTellingFlag = 0;
		public int newMarketFlag = 0;
		/// <summary>
		/// Wraps the int field as a bool. Only the stored value 1 reads as true and every other
		/// value reads false; setting the property writes 1 or 0.
		/// </summary>
		public bool FortuneTellingFlag{
			get{
				return fortuneTellingFlag == 1 ? true : false;
			}
			set{
				fortuneTellingFlag = value ? 1 : 0;
			}
		}

		/// <summary>
		/// Same 1-or-0 mapping over newMarketFlag: a stored 2 would read as false.
		/// </summary>
		public bool NewMarketFlag{
			get{
				return newMarketFlag == 1 ? true : false;
			}
			set{
				newMarketFlag = value ? 1 : 0;
			}
		}

		public string collectionFood;
		public string collectionFoodRank;
		public string collectionRestaurantRank;
		public string collectionLoveRank;
		public string collectionCookingRank;

		public int babyId = 0;					//　現在のベビーのインデックス
		public int babyCount = 0;				//　今まで産んだベビーの数
		public int babyCareCount = 0;			//　ベビーの世話をした回数
		public float babyCoolTime = 0;			//　ベビーのクールタイム
		public bool babyCareFinish = false;		//　体力切れを通達したかどうかのフラグ
		public float babyEatTime = 0;			//　ベビーに餌を与えた時間
		public int babySeedNum = 0;						//　特別なスキンで使えるシードの数
		public long loginTime = 0;								//　今日最初にログインした時間

		public int missionId1 = 0;								//　ミッションID　いるものならいる
		public int missionCount1 = 0;							//　ミッション達成数
		public int missionId2 = 0;								//　ミッションID　いるものならいる
		public int missionCount2 = 0;							//　ミッション達成数
		public int missionId3 = 0;								//　ミッションID　いるものならいる
		public int missionCount3 = 0;							//　ミッション達成数

		public int missionAchieveReceive = 0;					//　ミッション一括達成受け取り

		public int missionStartLevel = 0;		//　ミッション開始レべル
		public int catCapacityMission = 0;		//　ミッション専用キャットキャパ
		public bool isStartMission = false;

		public string cityDecorationSeed;					//　デコレーションアイテムに渡すシード
		public string cityMission;							//　街ミッションのデータ

		/// <summary>
		/// Builds a new three-element array on every get, in slot order 1, 2, 3. Writing into the
		/// returned array does not change the fields, so updates must go to missionId1..3, and for
		/// missionCounts to missionCount1..3.
		/// </summary>
		public int[] missionIds
		{
			get {
				return new int[]{ missionId1, missionId2, missionId3};
			}
		}

		public int[] missionCounts
		{
			get {
				return new int[]{ missionCount1, missionCount2, missionCount3};
			}
		}

		public int newestShopFlag = 0;
	}

	/// <summary>
	/// None is 0, Have is 1 and Use is -1, so a stored int flag can be compared with these after a
	/// cast.
	/// </summary>
	public enum UseFlag
	{
		None,
		Have = 1,
		Use  = -1,
	}
	
	/// <summary>
	/// Values run None 0, Disease 1, Wheel 2, Food 3, Water 4 and Max 5, so Max is one past the
	/// last real feeling. Exercice shares Wheel's value 2: both names compare equal, and ToString
	/// on that value may print either name.
	/// </summary>
	public enum FeelingType
	{
		None,
		Disease,
		Wheel,       
		Food,
		Water,
		
		Max,

		/// <summary>
		/// もっと運動したい(CatManager での呼び名). Wheel と同じ.
		/// </summary>
		Exercice = Wheel,
	}

	/// <summary>
	/// Starts at 1, so default(PlayUnlockType), which is 0, matches none of the named members.
	/// </summary>
	public enum PlayUnlockType
	{
		Time    = 1,
		Star    = 2,
		Ticket  = 3,
		Diamond = 4,
		Facebook = 5,
		Stroke = 6,
	}

	public enum CollectionCategory
	{
		food = 1,
		foodRank = 2,
		restaurantRank = 3,
		loveRank = 4,
		cookingRank = 5,
		/// <summary>
		/// None has no explicit value and follows cookingRank, so it is 6, not 0.
		/// </summary>
		None,
	}

	/// <summary>
	/// Each member is a separate bit (bits 0 to 3 and bit 8), so several can be combined with | and
	/// tested with &amp; or HasFlag.
	/// </summary>
	[Flags]
	public enum HarvestNotificationType
	{
		None = 0,
		Kitchen = 1 << 0,
		FinishEat = 1 << 1,
		NewGuest = 1 << 2,
		Roulette = 1 << 3,
		StageClearAfterCage = 1 << 8,
	}

	/// <summary>
	/// Pairs the master rows for the player's current level and the next one. The empty constructor
	/// leaves both null until they are assigned.
	/// </summary>
	public class Level
	{
		public Mst_User_Level currentLevel;
		public Mst_User_Level nextLevel;
		public Level() {}
	}

	/// <summary>
	/// One placed building with its countdown. restTime and maxTime are floats here but are saved
	/// truncated to whole numbers.
	/// </summary>
	[Serializable]
	public class BuildingItem
	{
		public ORMAccess.CategoryType categoryType;
		public int itemNo; public int identityNo; public float maxTime; public float restTime;
		public int createNo; //誰も対象にしない場合、-1。
		public int animalId;
		public int animalIdentityNo;

		public BuildingItem (CategoryType categoryType
			, int itemNo, int identityNo, float restTime, int createFoodNo, int animalId, int animalIdentityNo) {
			this.categoryType = categoryType;
			this.itemNo = itemNo; this.identityNo = identityNo;
			this.restTime = restTime;
			this.createNo = createFoodNo;
			this.animalId = animalId;
			this.animalIdentityNo = animalIdentityNo;

			// maxTime is filled only for a Kitchen that is producing something (createNo above 0),
			// from the recipe time looked up through SaveData.instance. Every other building, and
			// a kitchen with createNo 0 or -1, keeps maxTime at 0.
			if (categoryType == ORMAccess.CategoryType.Kitchen) {
				if (createNo > 0) {
					Mst_Recipe mst = SaveData.instance.GetRecipeFromItemId (createNo);
					maxTime = mst.time;
				}
			}
				
		}

		/// <summary>
		/// Obstacles write nothing. Table and Kitchen rows save the rest time together with
		/// createNo and animalId, and every other category saves only the rest time. restTime is
		/// cast to int, so 12.9 is stored as 12.
		/// </summary>
		public void SaveBuildingItem () {
			if (categoryType == ORMAccess.CategoryType.Obstacle)
			{

			} else if (categoryType == ORMAccess.CategoryType.Table || categoryType == ORMAccess.CategoryType.Kitchen) {
				SaveData.instance.oRMAccess.UpdateCityRestTimeAndFoodNo (categoryType, itemNo, identityNo, animalIdentityNo, (int)restTime, createNo, animalId);
			} else {
				SaveData.instance.oRMAccess.UpdateCityRestTime (categoryType, itemNo, identityNo, animalIdentityNo, (int)restTime);
			}
		}
	}

	[Serializable]
	public class CouplingCat {
		public int catNo;
		public int identityNo;
		public float restTime;

		public CouplingCat (int catNo
			, int identityNo, float restTime) {
			this.catNo = catNo;
			this.identityNo = identityNo;
			this.restTime = restTime;
		}
	}

	public class ItemSort {
		public int index;
		public int num;
		public ItemSort(int index, int num){
			this.index = index;
			this.num = num;
		}
	}

	/// <summary>
	/// Groups the RestaurantItem rows of one order and keeps their combined totalTime and restTime.
	/// </summary>
	[Serializable]
	public class RestaurantOrder {
		public List<RestaurantItem> restaurantItemList = new List<RestaurantItem>();
		public int groupId;
		public float totalTime;
		public float restTime;
		public int hamsterId;
		public string visitorName;
		public int userId;
		public int buildingId;
		public int buildingIdentity;
		public int cheese;
		public int expand;
		public float angryTime;

		/// <summary>
		/// 猫が何をしに行っているか. 注文(OrderManager.OrderType)の種類と同じ番号.
		/// </summary>
		public enum MoveState
		{
			None = 0,
			Care = 1,
			Funiture = 2,
			Puzzle = 3,
			Plant = 4,
			Recipe = 5,
		}

		public RestaurantOrder () {}

		/// <summary>
		/// A null array and null entries are skipped, then Initialize derives the totals and shared
		/// fields from the items that remain.
		/// </summary>
		public RestaurantOrder (params RestaurantItem[] restaurantItem) {
			if (restaurantItem != null) {
				for (int i = 0, iMax = restaurantItem.Length; i < iMax; i++) {
					if (restaurantItem[i] == null)
						continue;
					restaurantItemList.Add (restaurantItem [i]);
				}
			}
			Initialize ();
		}

		/// <summary>
		/// Resets the three timers and rebuilds totalTime and restTime as sums over the items, so
		/// it must run again whenever items are added or their times change.
		/// </summary>
		public void Initialize () {
			totalTime = 0; restTime = 0; angryTime = 0;
			for(int i=0, iMax=restaurantItemList.Count ; i < iMax; i++)
			{
				if (restaurantItemList [i] == null)
					continue;
				totalTime += restaurantItemList [i].maxTime;
				restTime += restaurantItemList [i].restTime;
				// These order-level fields are overwritten on every pass. They end up holding the
				// values of the last non-null item in list order, taken before the sort below.
				groupId = restaurantItemList [i].groupId;
				hamsterId = restaurantItemList [i].hamsterId;
				buildingId = restaurantItemList [i].buildingId;
				buildingIdentity = restaurantItemList [i].buildingIdentity;
				cheese = restaurantItemList [i].rewardCheese;
				expand = restaurantItemList [i].rewardExpand;
				visitorName = restaurantItemList [i].visitorName;
				userId = restaurantItemList [i].userId;
			}
			// The sort by ascending indexId fixes the item order that GetFoodInfo and
			// SaveRestaurantOrder walk; the sums above do not depend on it.
			restaurantItemList.Sort ( (a, b) => {
				if (a.indexId < b.indexId)
					return -1;
				else if (a.indexId > b.indexId)
					return 1;
				return 0;
			});
		}

		/// <summary>
		/// Walks the items from last to first, subtracting each item's maxTime from restTime until
		/// the remainder fits inside one item. It then reports that item's food and the fraction of
		/// its time left. Example: items with maxTime 10 and 20 and restTime 25. The last item
		/// leaves 5, the first gives 5 - 10 ≤ 0, so foodId is the first item's and foodRate is 0.5.
		/// If restTime exceeds totalTime, no item matches and both ref values stay unchanged.
		/// </summary>
		public void GetFoodInfo(ref int foodId, ref float foodRate){
			float temp = restTime;
			for (int i = (restaurantItemList.Count - 1); i >= 0; i--)
			{
				if ((temp - restaurantItemList[i].maxTime) <= 0f){
					foodId = restaurantItemList[i].foodId;
					foodRate = temp / restaurantItemList[i].maxTime;
					break;
				}else{
					temp -= restaurantItemList[i].maxTime;
				}
			}
		}

		/// <summary>
		/// Puts the whole order's restTime on the first non-null item and 0 on the rest, then saves
		/// each one. Because Initialize sums restTime across items, reloading the rows gives the
		/// same total.
		/// </summary>
		public void SaveRestaurantOrder () {
			bool flag = false;
			for (int i = 0, iMax=restaurantItemList.Count ; i < iMax; i++)
			{
				if (restaurantItemList [i] == null)
					continue;

				if (!flag) {
					restaurantItemList [i].restTime = restTime;
					flag = true;
				} else {
					restaurantItemList [i].restTime = 0;
				}

				restaurantItemList [i].SaveRestaurantItem ();
			}
		}

		/// <summary>
		/// Falls back to a placeholder name when visitorName is null or empty. The Japanese text is
		/// used when the Button localization check reports Japanese, and "No Name" otherwise.
		/// </summary>
		public string GetName () {
			if (string.IsNullOrEmpty (visitorName)) {
				return  LocalizationCustom.Japanese (LocalizationCustom.LocalizeType.Button) ? "ななし" : "No Name";
			} else {
				return visitorName;
			}
		}
	}

	/// <summary>
	/// One database row of an order. The constructor maps the generic state01..state10 columns onto
	/// named fields by position.
	/// </summary>
	[Serializable]
	public class RestaurantItem {
		public int groupId;
		public int useFlag;
		public int buildingId;
		public int buildingIdentity;
		public int indexId;
		public int hamsterId;
		public int foodId;
		public float maxTime;
		public float restTime;
		public int rewardCheese;
		public int rewardExpand;
		public int userId;
		public string visitorName;

		public RestaurantItem (int itemId,
			int useFlag,
			int state01,
			int state02,
			int state03,
			int state04,
			int state05,
			int state06,
			int state07,
			int state08,
			int state09,
			int state10,
			string name

		) {
			groupId = itemId;
			this.useFlag = useFlag;
			buildingId = state01;
			buildingIdentity = state02;
			indexId = state03;
			hamsterId = state04;
			foodId = state05;
			maxTime = state06;
			restTime = state07;
			rewardCheese = state08;
			rewardExpand = state09;
			userId = state10;
			visitorName = name;
		}
		/// <summary>
		/// Writes every field back keyed by groupId. maxTime and restTime are truncated to int, so
		/// fractional time is lost on each save.
		/// </summary>
		public void SaveRestaurantItem () {
			SaveData.instance.oRMAccess.UpdateRestaurantItem(groupId, 
				useFlag, 
				buildingId, 
				buildingIdentity, 
				indexId, 
				hamsterId,
				foodId,
				(int)maxTime,
				(int)restTime,
				rewardCheese,
				rewardExpand,
				userId,
				visitorName);
		}
	}

	/// <summary>
	/// 障害物の配置. itemNo:障害物の建物ID identityNo:識別番号 pos:位置 r:左右反転.
	/// </summary>
	public class ObstacleData {
		public int itemNo; public int identityNo;
		public Vector2 pos;
		public bool r;
		public ObstacleData () { }
		public ObstacleData (int itemNo, int identityNo, Vector2 pos, bool r) {
			this.itemNo = itemNo; this.identityNo = identityNo;
			this.pos = pos;
			this.r = r;
		}
	}

	/// <summary>
	/// Remaining time of one sale entry, saved under CategoryType.Sale together with its
	/// identityNo.
	/// </summary>
	[Serializable]
	public class SaleRestTime {
		public int id; public int identityNo; public float restTime;
		public SaleRestTime (int id, int identityNo, float restTime) {
			this.id = id; this.identityNo = identityNo;
			this.restTime = restTime;
		}

		/// <summary>
		/// Saves the sale row and returns whether it was refreshed, which happens when time has run
		/// out or buy is true. With restTime 0.4, the time truncates to 0 and is stored as -1, and
		/// identityNo 3 becomes 4. A buy with restTime 120 and identityNo 2 raises identityNo to 3
		/// and stores -1. A buy with identityNo 0 leaves identityNo at 0 and stores 120. Without
		/// buy and with time left, it stores the truncated time and returns false.
		/// </summary>
		public bool SaveSaleRestTime (bool buy = false)
		{
			int restTimeTemp = (int)this.restTime;
			bool flag_TimeUpdate = false;
			// Any remaining time under one second truncates to 0 or less and is stored as -1,
			// marking the entry expired.
			if (restTimeTemp <= 0) {
				restTimeTemp = -1;
				flag_TimeUpdate = true;
			}

			// TimeUpdate or Buy 購入後に残り時間を０にして削除か？、購入後に残り時間を更新して再表示か？
			bool flag_Update = flag_TimeUpdate ? true : buy;
			// identityNo is advanced only when it is already above 0, so an entry stored with 0
			// keeps 0.
			bool flag_Identity = (this.identityNo > 0);
			if (flag_Update)
				if (flag_Identity)
					this.identityNo += 1;
			
			SaveData.instance.oRMAccess.UpdateIdentityNo (CategoryType.Sale, this.id, this.identityNo);
			// 購入時であり再表示する場合は残り時間を削除固定にして出現しない状態にする。再表示の場合はレアリティーに応じた最大時間
			if (buy)
				if (flag_Identity)
					restTimeTemp = -1;
			// The data state is always written as 1 together with the final rest time, after the
			// identity update above.
			SaveData.instance.oRMAccess.UpdateDataState (ORMAccess.CategoryType.Sale, this.id, this.identityNo, 1, restTimeTemp);

			return flag_Update;
		}

		/// <summary>
		/// Acts only once the timer has run out. It pins restTime to -1 and saves, and the save
		/// then always returns true because the truncated time is not above 0. With time left,
		/// nothing is saved and the result is false.
		/// </summary>
		public bool CheckTime () {
			if (restTime <= 0f) { // 時間ならフラグをたてる
				restTime = -1f;
			return SaveSaleRestTime (); }
			return false;
		}
	}



	[Serializable]
	public class SkillCoolTimeCat {
		public int catNo;
		public int identityNo;
		public float restTime;

		public SkillCoolTimeCat (int catNo
			, int identityNo, float restTime) {
			this.catNo = catNo;
			this.identityNo = identityNo;
			this.restTime = restTime;
		}
	}

	[Serializable]
	public class FeelingTimeCat {
		public int catNo;
		public int identityNo;
		public float feelingTime;
		public FeelingType feelingType;

		public FeelingTimeCat (int catNo, int identityNo
			, float feelingTime, FeelingType feelingType) {
			this.catNo = catNo;
			this.identityNo = identityNo;
			this.feelingTime = feelingTime;
			this.feelingType = feelingType;
		}
	}

	/// <summary>
	/// Holds one star list per stage group. Each list starts empty, not null, in a new instance.
	/// </summary>
	[Serializable]
	public class StageStarsData{
		public List<int> difficult = new List<int>(); //Stage：通常ステージ
		public List<int> eventStage1 = new List<int>();//Event1：未使用
		public List<int> eventStage2 = new List<int>();
		public List<int> eventStage3 = new List<int>();
		public List<int> eventStage4 = new List<int>();
		public List<int> eventStage5 = new List<int>();
		public List<int> saturday_sunday = new List<int>(); //Stage2：曜日ごとのステージ
		public List<int> monday = new List<int>();
		public List<int> tuesday = new List<int>();
		public List<int> wednesday = new List<int>();
		public List<int> thursday = new List<int>();
		public List<int> friday = new List<int>();
	}
	/// <summary>
	/// 街づくりキャットのクールタイム管理用クラス
	/// </summary>
	[Serializable]
	public class StrokeCoolTimeCat {
		public int catNo; //貰って位置の猫の番号
		public int identityNo;
		public float restTime; //残りクールタイム
		public int index;

		public StrokeCoolTimeCat (int catNo, int identityNo, float restTime, int index) {
			this.catNo = catNo;
			this.identityNo = identityNo;
			this.restTime = restTime;
			this.index = index;
		}
	}

	/// <summary>
	/// List of Born entries, each pairing a probability with a born_id.
	/// </summary>
	public class Mix {
		public List<Born> born = new List<Born>();
		/// <summary>
		/// Reads the arguments two at a time, first the probability and then the born_id, and skips
		/// a trailing unpaired value. Mix(30, 2, 70, 5) yields two entries, while Mix(10, 1, 20)
		/// yields one and drops 20. The list from the field initializer is replaced here by a fresh
		/// one.
		/// </summary>
		public Mix (params int[] @params) {
			born = new List<Born> ();
			for (int i = 0, iMax = @params.Length; i < iMax; i += 2) {
				if (@params.Length <= (i + 1))
					continue;
				born.Add (new Born (@params [i], @params [i + 1]));
			}
		}
		/// <summary>
		/// Appends the other mix's non-null entries to this one, and a null mix is ignored. The
		/// same Born objects end up in both lists, since only references are added.
		/// </summary>
		public void Add (Mix mix) {
			if (mix == null)
				return;
			for (int i = 0, iMax=mix.born.Count; i < iMax; i++) {
				if (mix.born [i] == null)
					continue;
				born.Add (mix.born [i]);
			}
		}
		public class Born {
			public int probability;
			public int born_id;
			public Born (int probability, int born_id) {
				this.probability = probability;
				this.born_id = born_id;
			}
		}

	}

	public class CatGetData {
		public int action_state01;
		public int action_state02;
		public int action_state03;
		public int user_state01;
		public int user_state02;
		public int user_state03;
		public int user_state04;

		public int user_state05;
	}

	/// <summary>
	/// Returns how many entries a collection category has. food and foodRank both count the food
	/// master list, restaurantRank counts kitchens and loveRank counts cats. cookingRank is fixed
	/// at 6, and a null list or any other category, including None, gives 0.
	/// </summary>
	public int GetCollectionListCount (CollectionCategory mstItemCategory) {
		switch (mstItemCategory) {
		case CollectionCategory.food:
		case CollectionCategory.foodRank:
			return mstFoodList == null ? 0 : mstFoodList.Count;
		case CollectionCategory.restaurantRank:
			return kitchenList == null ? 0 : kitchenList.Count;
		case CollectionCategory.loveRank:
			return mst_catList == null ? 0 : mst_catList.Count;
		case CollectionCategory.cookingRank:
			return 6;
		}
		return 0;
	}
	
	/// <summary>
	/// Publishes this component and the device values to Global. The device id falls back to the
	/// MAC address when the platform id is null or empty, so Global.deviceId may hold either one.
	/// </summary>
	void InitGlobal () {
		Global.mono = this;
		Global.deviceId = Cross.Android.UserData.DeviceId;
		if (string.IsNullOrEmpty( Global.deviceId ))
			Global.deviceId =  Cross.Android.UserData.MacAddress;
		Global.country = Cross.Android.UserData.CountryCode;

		Debug.Log ("deviceId = " + Global.deviceId);
		Debug.Log ("country = " + Global.country);
	}

	/// <summary>
	/// Does nothing when no SaveData instance exists. Otherwise it adds to chancePoint, where a
	/// negative value subtracts, and saves at once, so each call performs its own save.
	/// </summary>
	public static void AddChancePoint(int add)
	{
		if(instance == null) return;
		instance.data.chancePoint += add;
		instance.Save();
	}
	
	/// <summary>
	/// Splits a time into three two-digit fields, using playLockStageSecond as the base at each
	/// step. With base b, the fields are time / b / b % b, time / b % b and time % b. Because the
	/// first field is also reduced modulo b, it wraps instead of growing past b - 1.
	/// </summary>
	public static string TimeConvertToString(int time)
	{
		return (time / playLockStageSecond / playLockStageSecond % playLockStageSecond).ToString("00") + ":" +
			(time / playLockStageSecond % playLockStageSecond).ToString("00") + ":" +
				(time % playLockStageSecond).ToString("00");
	}
}
