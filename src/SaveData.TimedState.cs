/*
 * SaveData's lifecycle and the time-driven state that the other parts call: the one-time setup
 * that Awake runs (LoadCat, InitData, GetDefaultItems), the per-frame updates and the offline
 * catch-up (Init*) of building items, restaurant orders, stroke and skill cool times, sale rest
 * times, request slots, fortune telling, the emergency visitor, the play-lock timer, baby care and
 * pairing, and the members the screens call for cats, feelings, play lock, extension floors,
 * harvest notices, obstacles, stage stars and user items. Timers count down in memory each frame;
 * SaveOtherData and Save write them, and MainManager hands the time spent away to the Init*
 * methods on the next start or resume.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ObveZa.MonoBehaviour.WWW.Json;

public partial class SaveData : MonoBehaviour
{
	/// <summary>
	/// Save で書く整数行のキー. tbl_data_int_index と同じ行を指す.
	/// </summary>
	public enum SaveDataIntType
	{
		/// <summary>
		/// Each member takes its number from the same-named tbl_data_int_index member, so casting
		/// between the two enums reaches the same row. A member added here needs its index member
		/// first, or this line will not compile.
		/// </summary>
		UserId = (int)tbl_data_int_index.user_id,
		LoginTotal = (int)tbl_data_int_index.loginTotal,
		chancePoint = (int)tbl_data_int_index.chancePoint,
		continuePoint = (int)tbl_data_int_index.continuePoint,
		EndressScore = (int)tbl_data_int_index.endressScore,
		hammerPoint = (int)tbl_data_int_index.hammerPoint,
		rainbowPoint = (int)tbl_data_int_index.rainbowPoint,
		ContinueLoginTotal = (int)tbl_data_int_index.continueLoginTotal,
		TotalLoginDay = (int)tbl_data_int_index.totalLoginDay,
		MuteFlag = (int)tbl_data_int_index.muteFlag,
		NotificationFlag = (int)tbl_data_int_index.notificationFlag,
		AddChance = (int)tbl_data_int_index.addchance,
		diamondPoint = (int)tbl_data_int_index.diamondPoint,
		slowPoint = (int)tbl_data_int_index.slowPoint,
		bombPoint = (int)tbl_data_int_index.bombPoint,
		crossPoint = (int)tbl_data_int_index.crossPoint,
		CatCapacityCurrent = (int)tbl_data_int_index.catCapacityCurrent,
		Level = (int)tbl_data_int_index.level,
		PlayLockStage = (int)tbl_data_int_index.playLockStage,
		PlayLockTimer = (int)tbl_data_int_index.playLockTimer,
		IncentiveParam = (int)tbl_data_int_index.incentiveParam,
		AdCmDiamondFirst = (int)tbl_data_int_index.adCmDiamondFirst,
		ContinueLoginTotalCat = (int)tbl_data_int_index.continueLoginTotalCat,
		TotalLoginDayCat = (int)tbl_data_int_index.totalLoginDayCat,
		StrokeAchieveId = (int)tbl_data_int_index.strokeAchieveId,
		EatAchieveId = (int)tbl_data_int_index.eatAchieveId,
		LoginDayAchieveId = (int)tbl_data_int_index.loginDayAchieveId,
		CatNumAchieveId = (int)tbl_data_int_index.catNumAchieveId,
		StageNumAchieveId = (int)tbl_data_int_index.stageNumAchieveId,
		StageClearAchieveId = (int)tbl_data_int_index.stageClearAchieveId,
		StageGameOverAchieveId = (int)tbl_data_int_index.stageGameOverAchieveId,
		ItemUseAchieveId = (int)tbl_data_int_index.itemUseAchieveId,
		LevelAchieveId = (int)tbl_data_int_index.levelAchieveId,
		PlayTimeAchieveId = (int)tbl_data_int_index.playTimeAchieveId,
		StageClearTotal = (int)tbl_data_int_index.stageClearTotal,
		StageGameOverTotal = (int)tbl_data_int_index.stageGameOverTotal,
		ItemUseTotal = (int)tbl_data_int_index.itemUseTotal,
		BabyCatCapacityCurrent = (int)tbl_data_int_index.babyCatCapacityCurrent,
		TapJoyPoints = (int)tbl_data_int_index.tapJoyPoints,
		EventId = (int)tbl_data_int_index.eventId,
		ItemPack = (int)tbl_data_int_index.itemPack,
		EventContinueTicket = (int)tbl_data_int_index.eventContinueTicket,
		EventScore = (int)tbl_data_int_index.eventScore,
		MuteSEFlag = (int)tbl_data_int_index.muteSEFlag,
		WeeklyEventScore = (int)tbl_data_int_index.weeklyEventScore,
		WeeklyEventId = (int)tbl_data_int_index.weeklyEventId,
		BadgeNum = (int)tbl_data_int_index.badgeNum,
		BadgeAchieveId = (int)tbl_data_int_index.badgeAchieveId,
		NewUser = (int)tbl_data_int_index.newUser,
		LoveAchieveId = (int)tbl_data_int_index.loveAchieveId,
		StrokeNum = (int)tbl_data_int_index.strokeNum,
		BabyNotificationFlag = (int)tbl_data_int_index.babyNotificationFlag,
		PushNotificationFlag = (int)tbl_data_int_index.pushNotificationFlag,
		FriendStrokeGetNum = (int)tbl_data_int_index.friendStrokeGetNum,
		AdUser = (int)tbl_data_int_index.adUser,
		UnityAdsDaily = (int)tbl_data_int_index.unityAdsDaily,
		MovePlus = (int)tbl_data_int_index.movePlus,
		FacebookInviteNum = (int)tbl_data_int_index.facebookInviteNum,
		CoinNum = (int)tbl_data_int_index.coinNum,
		ShuffleNum = (int)tbl_data_int_index.shuffleNum,
		UnlockStroke = (int)tbl_data_int_index.unlockStroke,
		UnityAdsHeartNum = (int)tbl_data_int_index.unityAdsHeartNum,
		TrainingExp = (int)tbl_data_int_index.trainingExp,
		DustNum = (int)tbl_data_int_index.dustNum,
		OldHamsterLoadFlag = (int)tbl_data_int_index.oldHamsterLoadFlag,
		StaminaTime = (int)tbl_data_int_index.staminaTime,
		CageStartFlag = (int)tbl_data_int_index.cageStartFlag,
		TrainingNotificationFlag = (int)tbl_data_int_index.trainingNotificationFlag,
		InviteCodeFlag = (int)tbl_data_int_index.inviteCodeFlag,
		BornPercent = (int)tbl_data_int_index.bornPercent,
		CouplingTime = (int)tbl_data_int_index.couplingTime,
		WheelGameReStartOne = (int)tbl_data_int_index.wheelGameReStartOne,
		WheelGameSlow = (int)tbl_data_int_index.wheelGameSlow,
		GachaFree = (int)tbl_data_int_index.gachaFree,
		DressCapacity = (int)tbl_data_int_index.dressCapacity,
		RaceDaily = (int)tbl_data_int_index.raceDaily,
		IsPurchase = (int)tbl_data_int_index.isPurchase,
		BattleEventScore = (int)tbl_data_int_index.battleEventScore,
		BattleEventId = (int)tbl_data_int_index.battleEventId,
		CollectionGachaTicket = (int)tbl_data_int_index.collectionGachaTicket,
		DressGachaTicket = (int)tbl_data_int_index.dressGachaTicket,
		UnityAdsStaminaDaily = (int)tbl_data_int_index.unityAdsStaminaDaily,
		UnityAdsStaminaNum = (int)tbl_data_int_index.unityAdsStaminaNum,
		UnityAdsDiseaseDaily = (int)tbl_data_int_index.unityAdsDiseaseDaily,
		UnityAdsDiseaseNum = (int)tbl_data_int_index.unityAdsDiseaseNum,
		CouplingFree = (int)tbl_data_int_index.couplingFree,
		GuildEventScore = (int)tbl_data_int_index.guildEventScore,
		GuildEventId = (int)tbl_data_int_index.guildEventId,
		StarNum = (int)tbl_data_int_index.starNum,
		CatCapacityBuy = (int)tbl_data_int_index.catCapacityBuy,
		Extension = (int)tbl_data_int_index.extension,
		PlusContinue = (int)tbl_data_int_index.plusContinue,
		PlusContinueOldStage = (int)tbl_data_int_index.plusContinueOldStage,
		Tutorial = (int)tbl_data_int_index.tutorial,
		Paper = (int)tbl_data_int_index.paper,
		LifeVideoTimer = (int)tbl_data_int_index.lifeVideoTimer,
		HarvestCount = (int)tbl_data_int_index.harvestCount,
		HarvestNotification = (int)tbl_data_int_index.harvestNotification,
		supportNum = (int)tbl_data_int_index.supportNum,
		dailySupportNum = (int)tbl_data_int_index.dailySupportNum,
		requestTimer = (int)tbl_data_int_index.requestTimer,
		favoriteAnimalId = (int)tbl_data_int_index.favoriteAnimalId,
		emergencyOrderInTimer = (int)tbl_data_int_index.emergencyOrderInTimer,
		emergencyOrderOutTimer = (int)tbl_data_int_index.emergencyOrderOutTimer,
		emergencyOrderMstItemId1 = (int)tbl_data_int_index.emergencyOrderMstItemId1,
		emergencyOrderMstItemId2 = (int)tbl_data_int_index.emergencyOrderMstItemId2,
		emergencyOrderNeedNum1 = (int)tbl_data_int_index.emergencyOrderNeedNum1,
		emergencyOrderNeedNum2 = (int)tbl_data_int_index.emergencyOrderNeedNum2,
		emergencyOrderAnimalId = (int)tbl_data_int_index.emergencyOrderAnimalId,
		emergencyOrderUserId = (int)tbl_data_int_index.emergencyOrderUserId,
		colorhammerPoint = (int)tbl_data_int_index.colorhammerPoint,
		rouletteVideoTimer = (int)tbl_data_int_index.rouletteVideoTimer,
		rouletteVideoShorter = (int)tbl_data_int_index.rouletteVideoShorter,
		challengeStageId = (int)tbl_data_int_index.challengeStageId,
		challengeStageTimer = (int)tbl_data_int_index.challengeStageTimer,
		favoriteDiamond = (int)tbl_data_int_index.favoriteDiamond,
		fortuneTellingType = (int)tbl_data_int_index.fortuneTellingType,
		fortuneTellingTime = (int)tbl_data_int_index.fortuneTellingTime,
		fortuneTellingCoolTime = (int)tbl_data_int_index.fortuneTellingCoolTime,
		alwaysOpenNews = (int)tbl_data_int_index.alwaysOpenNews,
		fortuneTellingFlag = (int)tbl_data_int_index.fortuneTellingFlag,
		newMarketFlag = (int)tbl_data_int_index.newMarketFlag,
		fortuneTellingCoolMaxTime = (int)tbl_data_int_index.fortuneTellingCoolMaxTime,
		babyId = (int)tbl_data_int_index.babyId,
		babyCount = (int)tbl_data_int_index.babyCount,
		babyCareCount = (int)tbl_data_int_index.babyCareCount,
		babyCoolTime = (int)tbl_data_int_index.babyCoolTime,
		babyCareFinish = (int)tbl_data_int_index.babyCareFinish,
		babyEatTime = (int)tbl_data_int_index.babyEatTime,
		babySeedNum = (int)tbl_data_int_index.babySeedNum,
		missionId1 = (int)tbl_data_int_index.missionId1,
		missionCount1 = (int)tbl_data_int_index.missionCount1,
		missionId2 = (int)tbl_data_int_index.missionId2,
		missionCount2 = (int)tbl_data_int_index.missionCount2,
		missionId3 = (int)tbl_data_int_index.missionId3,
		missionCount3 = (int)tbl_data_int_index.missionCount3,
		missionAchieveReceive = (int)tbl_data_int_index.missionAchieveReceive,
		missionStartLevel = (int)tbl_data_int_index.missionStartLevel,
		catCapacityMission = (int)tbl_data_int_index.catCapacityMission,
		isStartMission = (int)tbl_data_int_index.isStartMission,
		newestShopFlag = (int)tbl_data_int_index.newestShopFlag,
	}

	/// <summary>
	/// Save で書く文字列行のキー. tbl_data_str_index と同じ行を指す.
	/// </summary>
	public enum SaveDataStrType
	{
		/// <summary>
		/// As with the integer keys, each value is the tbl_data_str_index number, so the two enums
		/// convert to each other by cast.
		/// </summary>
		DeviceId = (int)tbl_data_str_index.deviceId,
		UserName = (int)tbl_data_str_index.userName,
		PlayTime = (int)tbl_data_str_index.playTime,
		AddChanceTimer = (int)tbl_data_str_index.addChanceTimer,
		/// <summary>
		/// SaveTicks points at the row that tbl_data_str_index calls logoutTime, so code using
		/// either name reads and writes one row.
		/// </summary>
		SaveTicks = (int)tbl_data_str_index.logoutTime,
		/// <summary>
		/// Registered points at the row tbl_data_str_index calls resisteredId.
		/// </summary>
		Registered = (int)tbl_data_str_index.resisteredId,
		trainingStaminaTimer = (int)tbl_data_str_index.trainingStaminaTimer,
		DustTimer = (int)tbl_data_str_index.dustTimer,
		CollectionNum = (int)tbl_data_str_index.collectionNum,
		HeadDress = (int)tbl_data_str_index.headDress,
		ClothesDress = (int)tbl_data_str_index.clothesDress,
		FaceDress = (int)tbl_data_str_index.faceDress,
		StageFreeTimer = (int)tbl_data_str_index.stageFreeTimer,
		StrokeFreeTimer = (int)tbl_data_str_index.strokeFreeTimer,
		CollectionGachaTimer = (int)tbl_data_str_index.collectionGachaTimer,
		CityFood = (int)tbl_data_str_index.cityFood,
		CityRecipe = (int)tbl_data_str_index.cityRecipe,
		Comment = (int)tbl_data_str_index.comment,
		ExtensionFloor = (int)tbl_data_str_index.extensionFloor,
		CityExpand = (int)tbl_data_str_index.cityExpand,
		EmergencyUserName = (int)tbl_data_str_index.emergencyUserName,
		CityMenu = (int)tbl_data_str_index.cityMenu,
		CityCookExp = (int)tbl_data_str_index.cityCookExp,
		CollectionFood = (int)tbl_data_str_index.collectionFood,
		CollectionFoodRank = (int)tbl_data_str_index.collectionFoodRank,
		CollectionRestaurantRank = (int)tbl_data_str_index.collectionRestaurantRank,
		CollectionLoveRank = (int)tbl_data_str_index.collectionLoveRank,
		CollectionCookingRank = (int)tbl_data_str_index.collectionCookingRank,
		LoginTime = (int)tbl_data_str_index.loginTime,
		CityDecorationSeed = (int)tbl_data_str_index.cityDecorationSeed,
		CityMission = (int)tbl_data_str_index.cityMission,
	}

	/// <summary>
	/// 感情の経過時間の基準日. 猫の state08 にはこの日からの秒数で最後にお世話した時刻を入れる.
	/// </summary>
	private static readonly DateTime FeelingBaseTime = new DateTime(2015, 1, 1);

	/// <summary>
	/// 水欲しい(しくしく)になるまでの時間(6時間).
	/// </summary>
	private const int FeelingWaterTime = 60 * 60 * 6;
	/// <summary>
	/// エサ食べたい(メシ)になるまでの時間(12時間経過).
	/// </summary>
	private const int FeelingFoodTime = 60 * 60 * 12;
	/// <summary>
	/// もっと運動したい(びゅーん)になるまでの時間(24時間経過).
	/// </summary>
	private const int FeelingExerciseTime = 60 * 60 * 24;
	/// <summary>
	/// 病気(いやー！)になるまでの時間(38時間経過).
	/// </summary>
	private const int FeelingDiseaseTime = 60 * 60 * 38;

	/// <summary>
	/// お願いスロットの数(RequestItem のスロット 1～4).
	/// </summary>
	private const int RequestItemSlotMax = 4;

	/// <summary>
	/// 新しい街に最初から置く調理台とテーブルの位置.
	/// </summary>
	private static readonly Vector2 DefaultKitchenPosition = new Vector2(-632, -280);
	/// <summary>
	/// GetDefaultItems uses this with DefaultKitchenPosition. UpdateOrInsertDefaultItem casts both
	/// coordinates to int when it writes them into state01 and state02, so any fractional part is
	/// dropped.
	/// </summary>
	private static readonly Vector2 DefaultTablePosition = new Vector2(-513, -360);

	/// <summary>
	/// ハムスター獲得ログのアクション番号.
	/// </summary>
	private const string GetCatActionCategory = "102";

	/// <summary>
	/// 星で上がるレベルのマスター.
	/// </summary>
	private List<Mst_Level> mstLevelList = new List<Mst_Level>();

	#region 初期化

	/// <summary>
	/// 猫のマスターと所持している猫を読み込む.
	/// </summary>
	private void LoadCat()
	{
		// The master reads need both oRMAccessMst and its dbManager. If either is missing,
		// mst_catList, skillList and the mix lists keep whatever they held before, and LoadUserCat
		// below still runs.
		if (oRMAccessMst != null && oRMAccessMst.dbManager != null)
		{
			mst_catList = oRMAccessMst.GetMstCatAll();
			skillList = oRMAccessMst.GetMstSkillAll();

			// 合成の確率と生まれる猫を組にしておく(mixList[id - 1])
			mstMixList = oRMAccessMst.GetMstMixAll();
			// A new list replaces the old one, so calling LoadCat again does not append duplicate
			// Mix entries.
			mixList = new List<Mix>();
			for (int i = 0, count = mstMixList.Count; i < count; i++)
			{
				Mst_Mix mix = mstMixList[i];
				if (mix == null)
				{
					continue;
				}
				// Each Mix keeps the five probability and born-id pairs of one master row, in the
				// master's order.
				mixList.Add(new Mix(mix.probability1, mix.born_id1,
					mix.probability2, mix.born_id2,
					mix.probability3, mix.born_id3,
					mix.probability4, mix.born_id4,
					mix.probability5, mix.born_id5));
			}
		}

		// This runs whether or not the master was read, so the owned-cat list is always rebuilt.
		LoadUserCat();
	}

	/// <summary>
	/// 所持している猫を読み込み直す.
	/// </summary>
	public void LoadUserCat()
	{
		// catList starts empty. Without a database tbl_user_catList becomes an empty list rather
		// than keeping old rows, and the CatManager totals are left as they were.
		List<Tbl_User_Item> catList = new List<Tbl_User_Item>();
		if (oRMAccess != null && oRMAccess.dbManager != null)
		{
			List<Tbl_User_Item> rows = oRMAccess.GetDataItemList(ORMAccess.CategoryType.Cat);
			int strokeNum = 0;
			int eatNum = 0;
			for (int i = 0, count = rows.Count; i < count; i++)
			{
				// 撫でた総数・食べた総数は猫ごとの数(state01, state02)の合計. 手放した猫の分も数える
				if (rows[i] != null)
				{
					// The totals add up every non-null row, kept or sold. For example, cats with
					// state01 of 3 and 5 give a StrokeNum of 8.
					strokeNum += rows[i].state01;
					eatNum += rows[i].state02;
				}
				// 手放した猫は持っていない
				if (rows[i] == null || rows[i].use_flag == (int)ORMAccess.UseFlagType.Sell)
				{
					// Null rows and rows whose use_flag is Sell stay out of tbl_user_catList. A
					// sold cat's counts are still added above, but a null row adds nothing.
					continue;
				}
				catList.Add(rows[i]);
			}
			CatManager.StrokeNum = strokeNum;
			CatManager.EatNum = eatNum;
		}
		// The list is replaced, not merged, so FindUserCat, GetCatName and the other lookups see
		// only the rows read just now.
		tbl_user_catList = catList;

		// LoadCouplingCat matches pairing entries against tbl_user_catList, so it has to run after
		// the list is assigned.
		LoadCouplingCat();
	}

	/// <summary>
	/// データの初期化. 保存データとマスターを読み込み、時間で動くものを準備する.
	/// </summary>
	private void InitData()
	{
		// data and stageStarsData are created only when null. A second InitData keeps the same
		// objects and lets Load fill them again.
		if (data == null)
		{
			data = new Data();
		}
		if (stageStarsData == null)
		{
			stageStarsData = new StageStarsData();
		}

		// Load runs first. The steps below read data.collectionNum and data.level after it has
		// run.
		Load();

		if (oRMAccessMst != null && oRMAccessMst.dbManager != null)
		{
			stageCoinList = oRMAccessMst.GetMstStageCoinAll();		// ステージ攻略報酬
			trainingList = oRMAccessMst.GetMstTrainingAll();		// 特訓メニュー
			mst_collectionList = oRMAccessMst.GetMstCollectionAll();	// コレクション
			// Without the master database, mstLevelList keeps its previous contents. It starts as
			// an empty list, so SetLevelFromStar would then return at once.
			mstLevelList = oRMAccessMst.GetMstLevelAll();			// 星のレベル
		}

		// The order matters. LoadCollectionNumList pads to mst_collectionList, which is read just
		// above. LoadFeelingTimeCat and LoadStrokeCoolTimeCat both walk tbl_user_catList.
		LoadCollectionNumList();
		LoadFeelingTimeCat();
		LoadStrokeCoolTimeCat();
		// With false, level-up rewards are added to data but not saved here.
		SetLevelFromStar(false);
	}

	/// <summary>
	/// 初めての街に最初から置いてある物(障害物、調理台、テーブル)を入れる.
	/// </summary>
	private void GetDefaultItems()
	{
		if (oRMAccess == null || oRMAccess.dbManager == null)
		{
			return;
		}

		bool insert = false;
		// All three seeding checks share one transaction and are committed together. Commit runs
		// even when nothing was inserted.
		oRMAccess.dbManager.BeginTransaction();

		// Obstacles are seeded only when the category has no rows at all. If even one obstacle row
		// exists, none of the ObstacleDataList defaults are added.
		if (oRMAccess.GetDataItemList(ORMAccess.CategoryType.Obstacle).Count <= 0)
		{
			for (int i = 0, count = ObstacleDataList.Count; i < count; i++)
			{
				UpdateOrInsertDefaultItem(ORMAccess.CategoryType.Obstacle,
					ObstacleDataList[i].itemNo,
					ObstacleDataList[i].identityNo,
					ObstacleDataList[i].pos,
					ObstacleDataList[i].r,
					ORMAccess.UseFlagType.Cage1);
			}
			insert = true;
		}

		// A kitchen is added only when none exists and kitchenList has at least one entry. The
		// first entry's id is placed with identity number 0, unflipped, in the garden (Cage1).
		if (oRMAccess.GetDataItemList(ORMAccess.CategoryType.Kitchen).Count <= 0 && kitchenList.Count > 0)
		{
			UpdateOrInsertDefaultItem(ORMAccess.CategoryType.Kitchen, kitchenList[0].id, 0, DefaultKitchenPosition, false, ORMAccess.UseFlagType.Cage1);
			insert = true;
		}

		// The same rule applies to tables, using tableList[0].id at DefaultTablePosition.
		if (oRMAccess.GetDataItemList(ORMAccess.CategoryType.Table).Count <= 0 && tableList.Count > 0)
		{
			UpdateOrInsertDefaultItem(ORMAccess.CategoryType.Table, tableList[0].id, 0, DefaultTablePosition, false, ORMAccess.UseFlagType.Cage1);
			insert = true;
		}

		oRMAccess.dbManager.Commit();

		// The in-memory building list is reloaded only when a row was added. Otherwise it keeps
		// its current contents.
		if (insert)
		{
			LoadBuildingItem();
		}
	}

	/// <summary>
	/// 置いてある物がなければ入れ、あれば使用状態だけ変える.
	/// </summary>
	public void UpdateOrInsertDefaultItem(ORMAccess.CategoryType categoryType, int itemNo, int identityNo, Vector2 pos, bool r, ORMAccess.UseFlagType useFlagType)
	{
		if (oRMAccess == null || oRMAccess.dbManager == null)
		{
			return;
		}

		// The lookup key is category, item number and identity number together.
		Tbl_User_Item item = oRMAccess.GetDataItemOne(categoryType, itemNo, identityNo);
		if (item == null)
		{
			// state01,02:位置 state03:識別番号 state08:反転
			oRMAccess.InsertDataItem(categoryType, itemNo, (int)pos.x, (int)pos.y, identityNo, 0, 0, 0, 0, r ? 1 : 0, 0, 0, useFlagType);
		}
		else
		{
			// An existing row keeps its stored position and flip, and only its use flag changes.
			// Calling this again for a placed item does not move it.
			oRMAccess.UpdateDataItem(categoryType, itemNo, identityNo, useFlagType);
		}
	}

	#endregion

	#region 猫

	/// <summary>
	/// 猫のマスターを探す.
	/// </summary>
	public Mst_Cat SearchCat(int catNo)
	{
		// The scan is linear and the first match wins. The result is null when the master list was
		// never loaded or no row has this id.
		if (mst_catList == null)
		{
			return null;
		}
		for (int i = 0, count = mst_catList.Count; i < count; i++)
		{
			if (mst_catList[i] != null && mst_catList[i].id == catNo)
			{
				return mst_catList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// 猫の名前. 付けた名前があればそれ、なければマスターの名前.
	/// </summary>
	public string GetCatName(int catNo)
	{
		// The first owned cat with this item_id and a non-empty name wins. The identity number is
		// not compared, so two cats of one kind share whichever custom name is found first. Sold
		// cats are not in this list.
		for (int i = 0, count = tbl_user_catList.Count; i < count; i++)
		{
			if (tbl_user_catList[i] != null && tbl_user_catList[i].item_id == catNo && !string.IsNullOrEmpty(tbl_user_catList[i].name))
			{
				return tbl_user_catList[i].name;
			}
		}

		Mst_Cat mstCat = SearchCat(catNo);
		if (mstCat == null)
		{
			return string.Empty;
		}
		// Without a custom name, the master's name goes through LocalizationCustom.Get. An unknown
		// id gives an empty string.
		return LocalizationCustom.Get(mstCat.name, LocalizationCustom.LocalizeType.Normal);
	}

	/// <summary>
	/// 庭に出せる猫の数(最初の枠＋購入した枠＋ミッションで増えた枠).
	/// </summary>
	public int GetCatCapacity()
	{
		// The three data fields are added with no cap. For example, 5 + 2 + 1 gives 8.
		return data.catCapacityCurrent + data.catCapacityBuy + data.catCapacityMission;
	}

	/// <summary>
	/// 子育てとおみあいで生まれた猫の数(育成中の子も含む). おみあいの赤ちゃんは大きさ(state04)が100未満.
	/// </summary>
	public int GetBabyCatNum()
	{
		int num = 0;
		for (int i = 0, count = tbl_user_catList.Count; i < count; i++)
		{
			// A cat counts when state05 is above zero, or when state04 is nonzero and below 100.
			// For example, a state04 of 60 counts but 0 or 100 does not.
			if (tbl_user_catList[i] != null && (tbl_user_catList[i].state05 > 0 || (tbl_user_catList[i].state04 != 0 && tbl_user_catList[i].state04 < 100)))
			{
				num++;
			}
		}
		// A baby currently in care (data.babyId above zero) adds one more on top of the cats
		// counted above.
		if (data.babyId > 0)
		{
			num++;
		}
		return num;
	}

	/// <summary>
	/// 使用状態を変える. 猫なら手元のリストも合わせる.
	/// </summary>
	public void UpdateItemUseFlag(ORMAccess.CategoryType categoryType, int itemNo, int identityNo, ORMAccess.UseFlagType useFlagType)
	{
		if (oRMAccess == null || oRMAccess.dbManager == null)
		{
			return;
		}

		// The database row is updated for every category. Only cats are also mirrored into the
		// in-memory list below.
		oRMAccess.UpdateDataItem(categoryType, itemNo, identityNo, useFlagType);

		if (categoryType != ORMAccess.CategoryType.Cat)
		{
			return;
		}
		for (int i = 0, count = tbl_user_catList.Count; i < count; i++)
		{
			// Every matching in-memory row is updated, not just the first, so duplicate rows stay
			// consistent with the database.
			if (tbl_user_catList[i] != null && tbl_user_catList[i].item_id == itemNo && tbl_user_catList[i].state03 == identityNo)
			{
				tbl_user_catList[i].use_flag = (int)useFlagType;
			}
		}
	}

	/// <summary>
	/// 猫を手に入れたことをサーバーに記録する.
	/// </summary>
	public void SendGetCatData(int catNo, int identityNo, int scale, ORMAccess.CategoryType categoryType)
	{
		// JsonManager.Create takes alternating key and value arguments. The user_state values
		// capture level, diamonds, coins and normal-mode stars as they are at the moment of the
		// call.
		JsonOperation jo = JsonManager.Create(URL.InsertUserAction,
			"device_id", Global.deviceId,
			"action_state01", catNo.ToString(),
			"action_state02", identityNo.ToString(),
			"action_state03", scale.ToString(),
			"user_state01", GetCurrentLevelNum().ToString(),
			"user_state02", data.diamondPoint.ToString(),
			"user_state03", data.coinNum.ToString(),
			"user_state04", WorldManager.getStageStarsNum(WorldManager.Mode.Normal).ToString(),
			"user_state05", ((int)categoryType).ToString(),
			"action_category", GetCatActionCategory,
			"app_ver", "3");
		// When Create returns null, nothing is sent and there is no retry.
		if (jo != null)
		{
			jo.Start();
		}
	}

	/// <summary>
	/// 星の数からレベルを決める. 上がった分のレベルの報酬を渡す.
	/// </summary>
	/// <param name="save">保存するか</param>
	public void SetLevelFromStar(bool save)
	{
		if (mstLevelList == null || mstLevelList.Count <= 0)
		{
			return;
		}

		// The level comes from the star total across all modes, not just normal stages.
		int stars = WorldManager.getStageStarsNumAll();

		currentLevel = null;
		nextLevel = null;
		// The loop keeps the last row whose star requirement is met and stops at the first row
		// that needs more. This picks the highest level reached only when mstLevelList is in
		// ascending star order. For example, with rows needing 0, 10 and 25 stars and 12 stars
		// earned, currentLevel is the 10 row and nextLevel the 25 row.
		for (int i = 0, count = mstLevelList.Count; i < count; i++)
		{
			if (mstLevelList[i] == null)
			{
				continue;
			}
			if (mstLevelList[i].star <= stars)
			{
				currentLevel = mstLevelList[i];
			}
			else
			{
				nextLevel = mstLevelList[i];
				break;
			}
		}
		if (currentLevel == null)
		{
			// When even the first row needs more stars than are earned, the first row is still
			// used as the current level.
			currentLevel = mstLevelList[0];
		}
		// levelMax is true only when no row above the current level was found.
		levelMax = (nextLevel == null);

		// 上がった分の報酬
		for (int i = 0, count = mstLevelList.Count; i < count; i++)
		{
			Mst_Level level = mstLevelList[i];
			// Rewards are paid for each level whose id is above the saved data.level and no higher
			// than the new level. For example, with data.level 3 and a current id of 5, levels 4
			// and 5 pay out. Item types other than Diamond and Coin are ignored by the switch.
			if (level == null || level.id <= data.level || level.id > currentLevel.id)
			{
				continue;
			}
			switch ((ORMAccessMst.ItemType)level.item_type)
			{
			case ORMAccessMst.ItemType.Diamond:
				data.diamondPoint += level.item_num;
				break;
			case ORMAccessMst.ItemType.Coin:
				data.coinNum += level.item_num;
				break;
			}
		}
		// data.level is never lowered. If the star total drops, the saved level stays, and the
		// reward range above starts past it, so no reward is paid twice.
		if (data.level < currentLevel.id)
		{
			data.level = currentLevel.id;
		}

		if (save)
		{
			Save();
		}
	}

	#endregion

	#region 感情

	/// <summary>
	/// 基準日からの秒数.
	/// </summary>
	private static int FeelingNowTime
	{
		get
		{
			// The value is the whole seconds from FeelingBaseTime to the local clock, truncated to
			// int. Cats' state08 values are compared against it.
			return (int)(DateTime.Now - FeelingBaseTime).TotalSeconds;
		}
	}

	/// <summary>
	/// 庭にいる猫の感情時間を読み込む.
	/// </summary>
	private void LoadFeelingTimeCat()
	{
		// The list is rebuilt from scratch, and only cats whose use_flag is Cage1 (in the garden)
		// get an entry.
		feelingTimeCatList.Clear();
		for (int i = 0, count = tbl_user_catList.Count; i < count; i++)
		{
			if (tbl_user_catList[i] != null && tbl_user_catList[i].use_flag == (int)ORMAccess.UseFlagType.Cage1)
			{
				CageInFeelingTimeCat(tbl_user_catList[i].item_id, tbl_user_catList[i].state03);
			}
		}
	}

	private FeelingTimeCat GetFeelingTimeCat(int catNo, int identityNo)
	{
		for (int i = 0, count = feelingTimeCatList.Count; i < count; i++)
		{
			if (feelingTimeCatList[i] != null && feelingTimeCatList[i].catNo == catNo && feelingTimeCatList[i].identityNo == identityNo)
			{
				return feelingTimeCatList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// 庭に出た猫の感情時間を数え始める. 初めての猫は今から数える.
	/// </summary>
	public void CageInFeelingTimeCat(int catNo, int identityNo)
	{
		// A cat already tracked keeps its entry and time, so duplicate calls add nothing.
		if (GetFeelingTimeCat(catNo, identityNo) != null)
		{
			return;
		}

		int feelingTime = 0;
		Tbl_User_Item cat = FindUserCat(catNo, identityNo);
		if (cat != null)
		{
			feelingTime = cat.state08;
		}
		// A state08 of zero or below means the cat was never cared for. The current time is used
		// and written back to both memory and the database, so its clock starts now and survives a
		// restart.
		if (feelingTime <= 0)
		{
			feelingTime = FeelingNowTime;
			SaveFeelingTime(catNo, identityNo, feelingTime);
		}
		// The type starts as None. GetFeelingType works out the real type from the elapsed time
		// each time it is asked.
		feelingTimeCatList.Add(new FeelingTimeCat(catNo, identityNo, feelingTime, FeelingType.None));
	}

	/// <summary>
	/// 庭から戻った猫は感情を出さない.
	/// </summary>
	public void CageOutFeelingTimeCat(int catNo, int identityNo)
	{
		// The loop walks backwards so RemoveAt does not skip an element, and it removes every
		// matching entry if duplicates exist.
		for (int i = feelingTimeCatList.Count - 1; i >= 0; i--)
		{
			if (feelingTimeCatList[i] != null && feelingTimeCatList[i].catNo == catNo && feelingTimeCatList[i].identityNo == identityNo)
			{
				feelingTimeCatList.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// お世話してからの経過時間で感情を決める.
	/// </summary>
	public FeelingType GetFeelingType(int catNo, int identityNo)
	{
		FeelingTimeCat feeling = GetFeelingTimeCat(catNo, identityNo);
		// Cats not tracked, for example cats not in the garden, always read as None.
		if (feeling == null)
		{
			return FeelingType.None;
		}

		// Thresholds are checked from the longest to the shortest, so the strongest feeling that
		// applies wins. For example, 13 hours is 46800 seconds, which passes the 12-hour
		// FeelingFoodTime (43200) but not the 24-hour FeelingExerciseTime (86400), so the result
		// is Food.
		float time = FeelingNowTime - feeling.feelingTime;
		if (time >= FeelingDiseaseTime)
		{
			feeling.feelingType = FeelingType.Disease;
		}
		else if (time >= FeelingExerciseTime)
		{
			feeling.feelingType = FeelingType.Exercice;
		}
		else if (time >= FeelingFoodTime)
		{
			feeling.feelingType = FeelingType.Food;
		}
		else if (time >= FeelingWaterTime)
		{
			feeling.feelingType = FeelingType.Water;
		}
		else
		{
			feeling.feelingType = FeelingType.None;
		}
		return feeling.feelingType;
	}

	/// <summary>
	/// お世話したので感情を戻す.
	/// </summary>
	public void ResetFeelingTime(int catNo, int identityNo)
	{
		// The time is read once, so the in-memory entry and the saved row get the same value.
		int now = FeelingNowTime;
		FeelingTimeCat feeling = GetFeelingTimeCat(catNo, identityNo);
		if (feeling != null)
		{
			feeling.feelingTime = now;
			feeling.feelingType = FeelingType.None;
		}
		// This is saved even when the cat is not tracked, so its next CageInFeelingTimeCat starts
		// from this care time.
		SaveFeelingTime(catNo, identityNo, now);
	}

	private void SaveFeelingTime(int catNo, int identityNo, int feelingTime)
	{
		Tbl_User_Item cat = FindUserCat(catNo, identityNo);
		if (cat != null)
		{
			// The owned-cat row is updated in memory too, so a later CageInFeelingTimeCat reads
			// the new state08 without a reload.
			cat.state08 = feelingTime;
		}
		if (oRMAccess != null && oRMAccess.dbManager != null)
		{
			oRMAccess.UpdateDataState(ORMAccess.CategoryType.Cat, catNo, identityNo, (int)ORMAccess.StateType.FeelingTime, feelingTime);
		}
	}

	private Tbl_User_Item FindUserCat(int catNo, int identityNo)
	{
		// A cat is identified by item_id together with state03 (its identity number). Sold cats
		// were left out by LoadUserCat, so they are never found here.
		for (int i = 0, count = tbl_user_catList.Count; i < count; i++)
		{
			if (tbl_user_catList[i] != null && tbl_user_catList[i].item_id == catNo && tbl_user_catList[i].state03 == identityNo)
			{
				return tbl_user_catList[i];
			}
		}
		return null;
	}

	#endregion

	#region 撫でるクールタイム

	/// <summary>
	/// 持っている猫ごとに撫でるクールタイムを用意する. 数えているものはそのまま.
	/// </summary>
	public void LoadStrokeCoolTimeCat()
	{
		// The first pass drops entries whose cat is no longer owned. The second pass adds entries
		// for newly owned cats. Entries for cats still owned keep their running cool time and
		// index.
		for (int i = strokeCoolTimeCatList.Count - 1; i >= 0; i--)
		{
			if (strokeCoolTimeCatList[i] == null || FindUserCat(strokeCoolTimeCatList[i].catNo, strokeCoolTimeCatList[i].identityNo) == null)
			{
				strokeCoolTimeCatList.RemoveAt(i);
			}
		}
		for (int i = 0, count = tbl_user_catList.Count; i < count; i++)
		{
			if (tbl_user_catList[i] != null)
			{
				CheckAndAddStrokeCoolTimeCat(tbl_user_catList[i].item_id, tbl_user_catList[i].state03);
			}
		}
	}

	private StrokeCoolTimeCat GetStrokeCoolTimeCat(int catNo, int identityNo)
	{
		for (int i = 0, count = strokeCoolTimeCatList.Count; i < count; i++)
		{
			if (strokeCoolTimeCatList[i] != null && strokeCoolTimeCatList[i].catNo == catNo && strokeCoolTimeCatList[i].identityNo == identityNo)
			{
				return strokeCoolTimeCatList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// まだなければ撫でられる状態で加える.
	/// </summary>
	public void CheckAndAddStrokeCoolTimeCat(int catNo, int identityNo)
	{
		if (GetStrokeCoolTimeCat(catNo, identityNo) != null)
		{
			return;
		}
		// A new entry has no time left and index 0, so the cat can be stroked now and gives the
		// first StrokeExpList value.
		strokeCoolTimeCatList.Add(new StrokeCoolTimeCat(catNo, identityNo, 0f, 0));
	}

	/// <summary>
	/// 撫でるクールタイムとスキルのクールタイムを進める.
	/// </summary>
	private void UpdateStrokeCoolTimeCat()
	{
		// One deltaTime is taken for both lists, and each rest time is clamped at zero rather than
		// going negative.
		float time = Time.deltaTime;
		for (int i = 0, count = strokeCoolTimeCatList.Count; i < count; i++)
		{
			if (strokeCoolTimeCatList[i] != null && strokeCoolTimeCatList[i].restTime > 0f)
			{
				strokeCoolTimeCatList[i].restTime = Mathf.Max(0f, strokeCoolTimeCatList[i].restTime - time);
			}
		}
		// Skill cool times are ticked here too, but entries are only counted down; this file never
		// adds them to skillCoolTimeCatList.
		for (int i = 0, count = skillCoolTimeCatList.Count; i < count; i++)
		{
			if (skillCoolTimeCatList[i] != null && skillCoolTimeCatList[i].restTime > 0f)
			{
				skillCoolTimeCatList[i].restTime = Mathf.Max(0f, skillCoolTimeCatList[i].restTime - time);
			}
		}
	}

	/// <summary>
	/// 撫でられるか. 識別のない猫(お客さん、子猫)は撫でても経験値にならない.
	/// </summary>
	public bool GetStrokeCoolTimeEnd(int catNo, int identityNo)
	{
		StrokeCoolTimeCat strokeCoolTime = GetStrokeCoolTimeCat(catNo, identityNo);
		if (strokeCoolTime == null)
		{
			// With no entry, a cat counts as strokeable unless its identity number is NoIdentity.
			return identityNo != (int)ORMAccess.IdentityType.NoIdentity;
		}
		return strokeCoolTime.restTime <= 0f;
	}

	/// <summary>
	/// 今撫でたときにもらえる経験値.
	/// </summary>
	public int GetStrokeExp(int catNo, int identityNo)
	{
		StrokeCoolTimeCat strokeCoolTime = GetStrokeCoolTimeCat(catNo, identityNo);
		int index = strokeCoolTime == null ? 0 : strokeCoolTime.index;
		// The index is clamped into the list's range. For example, an index of 7 with five values
		// reads the last one, and a missing entry reads the first.
		return StrokeExpList[Mathf.Clamp(index, 0, StrokeExpList.Count - 1)];
	}

	/// <summary>
	/// 撫でたので次のクールタイムに入る. 撫でるほど間隔が延び、経験値が減る.
	/// </summary>
	public void SetNextStrokeCoolTime(int catNo, int identityNo)
	{
		// An entry is created first, so the lookup on the next line always finds one.
		CheckAndAddStrokeCoolTimeCat(catNo, identityNo);
		StrokeCoolTimeCat strokeCoolTime = GetStrokeCoolTimeCat(catNo, identityNo);
		// The cool time uses the index before it is incremented, and the index stops at the last
		// slot. With three cool times, successive strokes use slots 0, 1, 2, 2, 2 and so on.
		int index = Mathf.Clamp(strokeCoolTime.index, 0, StrokeCoolTimeList.Count - 1);
		strokeCoolTime.restTime = StrokeCoolTimeList[index];
		if (strokeCoolTime.index < StrokeCoolTimeList.Count - 1)
		{
			strokeCoolTime.index++;
		}
	}

	/// <summary>
	/// スキルの残りクールタイム.
	/// </summary>
	public float GetSkillCoolTime(int catNo, int identityNo)
	{
		for (int i = 0, count = skillCoolTimeCatList.Count; i < count; i++)
		{
			if (skillCoolTimeCatList[i] != null && skillCoolTimeCatList[i].catNo == catNo && skillCoolTimeCatList[i].identityNo == identityNo)
			{
				return skillCoolTimeCatList[i].restTime;
			}
		}
		// An untracked cat reports zero, meaning no skill cool time is left.
		return 0f;
	}

	#endregion

	#region 建物

	/// <summary>
	/// 建物の残り時間を進める.
	/// </summary>
	private void UpdateBuildingItem()
	{
		MinusBuildingItem(Time.deltaTime);
	}

	/// <summary>
	/// 離れていた時間だけ建物の残り時間を進める.
	/// </summary>
	public void InitBuildingItem(float time, bool save)
	{
		// With save true the new times are written inside one transaction. With false, persisting
		// is left to the caller.
		MinusBuildingItem(time);
		if (save)
		{
			SaveBuildingItemTransaction();
		}
	}

	private void MinusBuildingItem(float time)
	{
		for (int i = 0, count = buildingItemList.Count; i < count; i++)
		{
			if (buildingItemList[i] != null && buildingItemList[i].restTime > 0f)
			{
				// Only items with time left are touched, and each is clamped at zero.
				buildingItemList[i].restTime = Mathf.Max(0f, buildingItemList[i].restTime - time);
			}
		}
	}

	/// <summary>
	/// 建物の残り時間を保存する.
	/// </summary>
	public void SaveBuildingItem()
	{
		for (int i = 0, count = buildingItemList.Count; i < count; i++)
		{
			if (buildingItemList[i] != null)
			{
				// Each item writes its own row. No transaction is opened here, so callers that
				// want one use SaveBuildingItemTransaction.
				buildingItemList[i].SaveBuildingItem();
			}
		}
	}

	/// <summary>
	/// 建物の残り時間を保存する、トランザクション.
	/// </summary>
	public void SaveBuildingItemTransaction()
	{
		if (oRMAccess == null || oRMAccess.dbManager == null)
		{
			return;
		}
		// All building rows are written inside one transaction.
		oRMAccess.dbManager.BeginTransaction();
		SaveBuildingItem();
		oRMAccess.dbManager.Commit();
	}

	/// <summary>
	/// 置いてある建物を取得.
	/// </summary>
	public BuildingItem GetBuildingItem(ORMAccess.CategoryType categoryType, int itemNo, int identityNo)
	{
		for (int i = 0, count = buildingItemList.Count; i < count; i++)
		{
			if (buildingItemList[i] != null && buildingItemList[i].categoryType == categoryType &&
				buildingItemList[i].itemNo == itemNo && buildingItemList[i].identityNo == identityNo)
			{
				return buildingItemList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// その建物が置いてあるか(ボックスにしまわれていないか).
	/// </summary>
	public bool CheckExistBuildingItem(ORMAccess.CategoryType categoryType, int itemNo)
	{
		for (int i = 0, count = buildingItemList.Count; i < count; i++)
		{
			// Any placed instance of this item number in the category is enough; the identity
			// number is not compared.
			if (buildingItemList[i] != null && buildingItemList[i].categoryType == categoryType && buildingItemList[i].itemNo == itemNo)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// お世話(調理)の建物が置いてあるか.
	/// </summary>
	public bool CheckExistCare(ORMAccess.CategoryType categoryType, int itemNo)
	{
		// This uses the same placement check as CheckExistBuildingItem and does not look at
		// whether the building is busy.
		return CheckExistBuildingItem(categoryType, itemNo);
	}

	/// <summary>
	/// その猫が調理場で働いているか.
	/// </summary>
	public bool CheckRunCare(int catNo)
	{
		for (int i = 0, count = buildingItemList.Count; i < count; i++)
		{
			// A createNo above zero marks a busy kitchen. Any kitchen and any identity of the cat
			// kind count here.
			if (buildingItemList[i] != null && buildingItemList[i].categoryType == ORMAccess.CategoryType.Kitchen &&
				buildingItemList[i].createNo > 0 && buildingItemList[i].animalId == catNo)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// その建物でその猫が働いているか.
	/// </summary>
	public bool CheckRunCare(ORMAccess.CategoryType categoryType, int itemNo, int catNo)
	{
		for (int i = 0, count = buildingItemList.Count; i < count; i++)
		{
			// Unlike the overload above, only buildings of this category and item number are
			// checked.
			if (buildingItemList[i] != null && buildingItemList[i].categoryType == categoryType && buildingItemList[i].itemNo == itemNo &&
				buildingItemList[i].createNo > 0 && buildingItemList[i].animalId == catNo)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// その建物で空いているものがあるか.
	/// </summary>
	public bool CheckUnuseCare(ORMAccess.CategoryType categoryType, int itemNo)
	{
		for (int i = 0, count = buildingItemList.Count; i < count; i++)
		{
			// A createNo of zero or below is treated as free, the opposite of the busy test used
			// above.
			if (buildingItemList[i] != null && buildingItemList[i].categoryType == categoryType && buildingItemList[i].itemNo == itemNo &&
				buildingItemList[i].createNo <= 0)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// その猫(識別番号まで)が調理中か.
	/// </summary>
	public bool CheckRunKitchen(int catNo, int identityNo)
	{
		for (int i = 0, count = buildingItemList.Count; i < count; i++)
		{
			// This matches both the cat kind and its identity number, so only that one cat counts.
			if (buildingItemList[i] != null && buildingItemList[i].categoryType == ORMAccess.CategoryType.Kitchen &&
				buildingItemList[i].createNo > 0 && buildingItemList[i].animalId == catNo && buildingItemList[i].animalIdentityNo == identityNo)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// その料理を作っている最中か.
	/// </summary>
	public bool CheckCookingFood(int itemId)
	{
		for (int i = 0, count = buildingItemList.Count; i < count; i++)
		{
			// Only kitchens whose createNo equals this food id and that still have time left
			// count. A finished dish with zero time left does not.
			if (buildingItemList[i] != null && buildingItemList[i].categoryType == ORMAccess.CategoryType.Kitchen &&
				buildingItemList[i].createNo == itemId && buildingItemList[i].restTime > 0f)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 調理が終わるまでの時間(通知用). 0 は調理中なし.
	/// </summary>
	/// <param name="max">true:全部終わるまで false:最初に終わるまで</param>
	public float GetCareBuildingItemRestTime(bool max)
	{
		float restTime = 0f;
		for (int i = 0, count = buildingItemList.Count; i < count; i++)
		{
			BuildingItem item = buildingItemList[i];
			if (item == null || item.categoryType != ORMAccess.CategoryType.Kitchen || item.createNo <= 0 || item.restTime <= 0f)
			{
				continue;
			}
			// The first busy kitchen sets the value, and later ones replace it when longer (max)
			// or shorter. For example, with 30, 90 and 60 left, max gives 90 and otherwise 30.
			if (restTime <= 0f || (max ? item.restTime > restTime : item.restTime < restTime))
			{
				restTime = item.restTime;
			}
		}
		return restTime;
	}

	/// <summary>
	/// 次のお客さんがテーブルに来るまでの時間(通知用). 0 は待ちなし.
	/// </summary>
	public float GetTableRestCoolTime()
	{
		float restTime = 0f;
		for (int i = 0, count = buildingItemList.Count; i < count; i++)
		{
			BuildingItem item = buildingItemList[i];
			if (item == null || item.categoryType != ORMAccess.CategoryType.Table || item.restTime <= 0f)
			{
				continue;
			}
			// This gives the shortest time left across tables that are still counting down.
			if (restTime <= 0f || item.restTime < restTime)
			{
				restTime = item.restTime;
			}
		}
		return restTime;
	}

	#endregion

	#region レストラン

	/// <summary>
	/// お客さんが食べ終わるまでの時間を進める.
	/// </summary>
	private void UpdateRestaurantOrder()
	{
		MinusRestaurantOrder(Time.deltaTime);
	}

	/// <summary>
	/// 離れていた時間だけ食べ進める. 怒りは離れている間におさまる.
	/// </summary>
	public void InitRestaurantOrder(float time, bool save)
	{
		// Anger is cleared before the offline time is applied. Otherwise MinusRestaurantOrder
		// would spend the whole offline span shortening the anger and none of it on eating.
		for (int i = 0, count = restaurantOrderList.Count; i < count; i++)
		{
			if (restaurantOrderList[i] != null)
			{
				restaurantOrderList[i].angryTime = 0f;
			}
		}
		MinusRestaurantOrder(time);
		if (save)
		{
			SaveRestaurantOrderTransaction();
		}
	}

	/// <summary>
	/// 料理を出されたお客さんだけ食べ進める. 怒っている間は食べない.
	/// </summary>
	private void MinusRestaurantOrder(float time)
	{
		for (int i = 0, count = restaurantOrderList.Count; i < count; i++)
		{
			RestaurantOrder order = restaurantOrderList[i];
			if (order == null)
			{
				continue;
			}
			// While angry, the whole time slice goes to the anger. Any leftover does not carry
			// over to eating. For example, 0.5 seconds of anger and a 1-second slice leave the
			// anger at 0 and restTime unchanged for that step.
			if (order.angryTime > 0f)
			{
				order.angryTime = Mathf.Max(0f, order.angryTime - time);
				continue;
			}
			// Only orders with a totalTime above zero (food served) count down.
			if (order.totalTime > 0f && order.restTime > 0f)
			{
				order.restTime = Mathf.Max(0f, order.restTime - time);
			}
		}
	}

	/// <summary>
	/// 最初に食べ終わるお客さんまでの時間(通知用). 0 は食べているお客さんなし.
	/// </summary>
	public float GetRestaurantOrderRestTime()
	{
		float restTime = 0f;
		for (int i = 0, count = restaurantOrderList.Count; i < count; i++)
		{
			RestaurantOrder order = restaurantOrderList[i];
			// Orders with no food served, or already finished, are left out.
			if (order == null || order.totalTime <= 0f || order.restTime <= 0f)
			{
				continue;
			}
			if (restTime <= 0f || order.restTime < restTime)
			{
				restTime = order.restTime;
			}
		}
		return restTime;
	}

	#endregion

	#region セール

	/// <summary>
	/// 時間限定セールの残り時間を読み込む(state01:残り時間 state02:最大時間 state03:識別番号).
	/// </summary>
	public void LoadSaleRestTime()
	{
		// The list is cleared before the database check, so without a database it ends up empty
		// rather than stale.
		saleRestTimeList.Clear();
		if (oRMAccess == null || oRMAccess.dbManager == null)
		{
			return;
		}
		List<Tbl_User_Item> saleList = oRMAccess.GetDataItemList(ORMAccess.CategoryType.Sale);
		for (int i = 0, count = saleList.Count; i < count; i++)
		{
			// Rows with a state02 (maximum time) of zero or below are skipped. state01 becomes the
			// remaining time in memory.
			if (saleList[i] == null || saleList[i].state02 <= 0)
			{
				continue;
			}
			saleRestTimeList.Add(new SaleRestTime(saleList[i].item_id, saleList[i].state03, saleList[i].state01));
		}
	}

	/// <summary>
	/// セールの残り時間を取得.
	/// </summary>
	public SaleRestTime GetSaleRestTime(int id)
	{
		for (int i = 0, count = saleRestTimeList.Count; i < count; i++)
		{
			if (saleRestTimeList[i] != null && saleRestTimeList[i].id == id)
			{
				return saleRestTimeList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// セールの時間を数え始める. 初めてなら true.
	/// </summary>
	public bool CheckAndAddSaleRestTime(int id, int identityNo, int saleTime)
	{
		// Sales are keyed by id only. A second call with a different identity number is still
		// refused while one is tracked.
		if (GetSaleRestTime(id) != null)
		{
			return false;
		}

		// The in-memory entry is added even when there is no database, and the method still
		// returns true.
		saleRestTimeList.Add(new SaleRestTime(id, identityNo, saleTime));

		if (oRMAccess != null && oRMAccess.dbManager != null)
		{
			Tbl_User_Item sale = oRMAccess.GetDataItemOne(ORMAccess.CategoryType.Sale, id);
			if (sale == null)
			{
				// A new row stores saleTime as both the remaining time (state01) and the maximum
				// (state02), with the identity number in state03.
				oRMAccess.InsertDataItem(ORMAccess.CategoryType.Sale, id, saleTime, saleTime, identityNo, 0, 0, 0, 0, 0, 0, 0, ORMAccess.UseFlagType.Get);
			}
			else
			{
				// An existing row is restarted. Its identity number is replaced, then state slots
				// 1 and 2 are both reset to saleTime.
				oRMAccess.UpdateIdentityNo(ORMAccess.CategoryType.Sale, id, identityNo);
				oRMAccess.UpdateDataState(ORMAccess.CategoryType.Sale, id, identityNo, 1, saleTime);
				oRMAccess.UpdateDataState(ORMAccess.CategoryType.Sale, id, identityNo, 2, saleTime);
			}
		}
		return true;
	}

	/// <summary>
	/// セールを終える(購入したときなど).
	/// </summary>
	public void RemoveSaleRestTime(int id, bool buy)
	{
		// The loop walks backwards so RemoveAt is safe mid-loop. Each matching entry saves itself
		// with the buy flag before it is removed.
		for (int i = saleRestTimeList.Count - 1; i >= 0; i--)
		{
			if (saleRestTimeList[i] != null && saleRestTimeList[i].id == id)
			{
				saleRestTimeList[i].SaveSaleRestTime(buy);
				saleRestTimeList.RemoveAt(i);
			}
		}
	}

	private void UpdateSaleRestTime()
	{
		MinusSaleRestTime(Time.deltaTime);
	}

	/// <summary>
	/// 離れていた時間だけセールの時間を進める.
	/// </summary>
	public void InitSaleRestTime(float time)
	{
		MinusSaleRestTime(time);
	}

	/// <summary>
	/// 時間切れのセールは -1 にして保存する.
	/// </summary>
	private void MinusSaleRestTime(float time)
	{
		for (int i = 0, count = saleRestTimeList.Count; i < count; i++)
		{
			SaleRestTime sale = saleRestTimeList[i];
			if (sale == null || sale.restTime <= 0f)
			{
				continue;
			}
			// The subtraction is not clamped. CheckTime is called only on the step that takes
			// restTime from above zero to zero or below. Later steps skip the entry because of the
			// check above.
			sale.restTime -= time;
			if (sale.restTime <= 0f)
			{
				sale.CheckTime();
			}
		}
	}

	/// <summary>
	/// 数えているセールの残り時間を全部保存する.
	/// </summary>
	public void SaveSaleRestTimeAll()
	{
		if (oRMAccess == null || oRMAccess.dbManager == null)
		{
			return;
		}
		for (int i = 0, count = saleRestTimeList.Count; i < count; i++)
		{
			SaleRestTime sale = saleRestTimeList[i];
			if (sale == null || sale.restTime <= 0f)
			{
				continue;
			}
			// Only live entries are written, into state slot 1 as a truncated int. The maximum in
			// slot 2 is untouched, and no transaction is opened here.
			oRMAccess.UpdateDataState(ORMAccess.CategoryType.Sale, sale.id, sale.identityNo, 1, (int)sale.restTime);
		}
	}

	#endregion

	#region お願い

	/// <summary>
	/// お願いスロットを読み込む(item_id:スロット番号 state01:アイテムID state02:残り時間).
	/// </summary>
	public void LoadRequestItemData()
	{
		// There are always four slots, index 0 to 3, matched to rows whose item_id is 1 to 4. A
		// slot with no row gets mstId 0 and time 0.
		requestItemDataList.Clear();
		List<Tbl_User_Item> requestList = new List<Tbl_User_Item>();
		if (oRMAccess != null && oRMAccess.dbManager != null)
		{
			requestList = oRMAccess.GetDataItemList(ORMAccess.CategoryType.RequestItem);
		}
		for (int index = 0; index < RequestItemSlotMax; index++)
		{
			RequestItem.Data requestData = new RequestItem.Data(0, index, 0f);
			for (int i = 0, count = requestList.Count; i < count; i++)
			{
				if (requestList[i] != null && requestList[i].item_id == index + 1)
				{
					// The first row for a slot wins, with state01 as the item id and state02 as
					// the remaining time.
					requestData = new RequestItem.Data(requestList[i].state01, index, requestList[i].state02);
					break;
				}
			}
			requestItemDataList.Add(requestData);
		}
	}

	/// <summary>
	/// スロットのお願いを取得.
	/// </summary>
	public RequestItem.Data GetRequestItemData(int index)
	{
		if (index < 0 || index >= requestItemDataList.Count)
		{
			// An out-of-range index gets a new empty Data that is not stored in the list.
			return new RequestItem.Data(0, index, 0f);
		}
		return requestItemDataList[index];
	}

	/// <summary>
	/// スロットにお願いするアイテムを入れる.
	/// </summary>
	public void SetRequestItemData(int index, int mstId)
	{
		if (index < 0 || index >= requestItemDataList.Count)
		{
			return;
		}
		// The slot is read, changed and written back into the list. change is set here and cleared
		// again by SaveRequestItemData.
		RequestItem.Data requestData = requestItemDataList[index];
		requestData.mstId = mstId;
		requestData.change = true;
		requestItemDataList[index] = requestData;
	}

	/// <summary>
	/// スロットのお願いの残り時間を入れる.
	/// </summary>
	public void SetRequestItemData(int index, float time)
	{
		if (index < 0 || index >= requestItemDataList.Count)
		{
			return;
		}
		RequestItem.Data requestData = requestItemDataList[index];
		requestData.time = time;
		requestData.change = true;
		requestItemDataList[index] = requestData;
	}

	private void UpdateRequestItemData()
	{
		MinusRequestItemData(Time.deltaTime);
	}

	/// <summary>
	/// 離れていた時間だけお願いの時間を進める.
	/// </summary>
	public void InitRequestItemData(float time)
	{
		MinusRequestItemData(time);
	}

	private void MinusRequestItemData(float time)
	{
		for (int i = 0, count = requestItemDataList.Count; i < count; i++)
		{
			// Only slots with time left are advanced, and the value returned by Change replaces
			// the slot.
			if (requestItemDataList[i].time > 0f)
			{
				requestItemDataList[i] = requestItemDataList[i].Change(time);
			}
		}
	}

	/// <summary>
	/// お願いスロットを保存する.
	/// </summary>
	public void SaveRequestItemData()
	{
		if (oRMAccess == null || oRMAccess.dbManager == null)
		{
			return;
		}
		for (int i = 0, count = requestItemDataList.Count; i < count; i++)
		{
			RequestItem.Data requestData = requestItemDataList[i];
			// Slot rows use index + 1 as item_id and identity number 0, matching what
			// LoadRequestItemData reads.
			int slotId = requestData.index + 1;
			if (oRMAccess.GetDataItemOne(ORMAccess.CategoryType.RequestItem, slotId, 0) == null)
			{
				// The remaining time is truncated to whole seconds when written.
				oRMAccess.InsertDataItem(ORMAccess.CategoryType.RequestItem, slotId, requestData.mstId, (int)requestData.time, 0, 0, 0, 0, 0, 0, 0, 0, ORMAccess.UseFlagType.Get);
			}
			else
			{
				oRMAccess.UpdateDataState(ORMAccess.CategoryType.RequestItem, slotId, 0, 1, requestData.mstId);
				oRMAccess.UpdateDataState(ORMAccess.CategoryType.RequestItem, slotId, 0, 2, (int)requestData.time);
			}
			// change is cleared on every slot after it is written, whether or not it was set.
			requestData.change = false;
			requestItemDataList[i] = requestData;
		}
	}

	/// <summary>
	/// お願いスロットを保存する、トランザクション.
	/// </summary>
	public void SaveRequestItemDataTransaction()
	{
		if (oRMAccess == null || oRMAccess.dbManager == null)
		{
			return;
		}
		// All four slots are written in one transaction.
		oRMAccess.dbManager.BeginTransaction();
		SaveRequestItemData();
		oRMAccess.dbManager.Commit();
	}

	#endregion

	#region 占い

	/// <summary>
	/// 効いている占い. 効果時間が切れていれば None.
	/// </summary>
	public FortuneTellingManager.Type GetFortuneTellingType()
	{
		// The remaining time decides the result, so a stored type with no time left still reads as
		// None.
		if (data.fortuneTellingTime <= 0f)
		{
			return FortuneTellingManager.Type.None;
		}
		return (FortuneTellingManager.Type)data.fortuneTellingType;
	}

	private void UpdateFortuneTelling()
	{
		MinusFortuneTelling(Time.deltaTime);
	}

	/// <summary>
	/// 離れていた時間だけ占いの時間を進める.
	/// </summary>
	public void InitFortuneTelling(float time)
	{
		MinusFortuneTelling(time);
	}

	/// <summary>
	/// 効果時間とクールタイムを進める. クールタイムが明けたら占いに誘う.
	/// </summary>
	private void MinusFortuneTelling(float time)
	{
		// The effect time and the cool time count down independently. When the effect runs out,
		// its time is clamped to 0 and its type reset to None.
		if (data.fortuneTellingTime > 0f)
		{
			data.fortuneTellingTime -= time;
			if (data.fortuneTellingTime <= 0f)
			{
				data.fortuneTellingTime = 0f;
				data.fortuneTellingType = (int)FortuneTellingManager.Type.None;
			}
		}
		if (data.fortuneTellingCoolTime > 0f)
		{
			data.fortuneTellingCoolTime -= time;
			if (data.fortuneTellingCoolTime <= 0f)
			{
				data.fortuneTellingCoolTime = 0f;
				// FortuneTellingFlag is set only on the step where the cool time crosses zero. It
				// is not cleared here.
				data.FortuneTellingFlag = true;
			}
		}
	}

	#endregion

	#region 救助要請

	/// <summary>
	/// 救助要請の時間を進める. 来ている間は帰るまで、いない間は次が来るまで.
	/// 時間で解除するプレイロックの時間もここで進める.
	/// </summary>
	public void MinusEmergencyOrder(float time)
	{
		// While a visitor is present, only the out timer runs and the in timer is paused.
		if (data.emergencyOrderAnimalId > 0)
		{
			data.emergencyOrderOutTimer -= time;
			// The out timer is not clamped. Reaching zero resets every visitor field and restarts
			// the in timer through EmergencyOrderReset.
			if (data.emergencyOrderOutTimer <= 0f)
			{
				// 間に合わずに帰ってしまった
				EmergencyOrderReset();
			}
		}
		else if (data.emergencyOrderInTimer > 0f)
		{
			// With no visitor present, the in timer counts down and is clamped at zero.
			data.emergencyOrderInTimer = Mathf.Max(0f, data.emergencyOrderInTimer - time);
		}

		// The play-lock timer advances on every call, whether or not a visitor is present.
		MinusPlayLockTimer(time);
	}

	/// <summary>
	/// 救助要請を終えて、次のお客さんを待つ.
	/// </summary>
	public void EmergencyOrderReset()
	{
		// The wait for the next visitor restarts from EmergencyOrderManager.InTime.
		data.emergencyOrderInTimer = EmergencyOrderManager.InTime;
		data.emergencyOrderOutTimer = 0f;
		data.emergencyOrderAnimalId = 0;
		data.emergencyOrderUserId = 0;
		data.emergencyUserName = string.Empty;
		data.emergencyOrderMstItemId1 = 0;
		data.emergencyOrderMstItemId2 = 0;
		data.emergencyOrderNeedNum1 = 0;
		data.emergencyOrderNeedNum2 = 0;
	}

	#endregion

	#region プレイロック

	/// <summary>
	/// 時間で解除するプレイロックの時間を進める(-1 は未開始).
	/// </summary>
	private void MinusPlayLockTimer(float time)
	{
		if (data.playLockTimer > 0f)
		{
			// A value of zero or below, including -1, is left alone, so an unstarted or finished
			// timer does not move.
			data.playLockTimer = Mathf.Max(0f, data.playLockTimer - time);
		}
	}

	/// <summary>
	/// 解除に星を数えるステージの最初.
	/// </summary>
	public int CheckPlayLockStageMinNum()
	{
		// The window ends just below playLockStage. For example, with playLockStage 30 and a span
		// of 10 the first stage is 20, and results below 1 become 1.
		int stageMin = data.playLockStage - CheckPlayLockStageMaxNum();
		return stageMin < 1 ? 1 : stageMin;
	}

	/// <summary>
	/// 解除に星を数えるステージの数.
	/// </summary>
	public int CheckPlayLockStageMaxNum()
	{
		return playLockStageSpan;
	}

	/// <summary>
	/// 解除に数えるステージの星の合計.
	/// </summary>
	public int CalcPlayLockStageStarNum()
	{
		int stageMin = CheckPlayLockStageMinNum();
		int stageMax = stageMin + CheckPlayLockStageMaxNum() - 1;
		int starNum = 0;
		// Stages are numbered from 1 while stageStars is indexed from 0. Counting stops at the end
		// of the list. For example, first stage 20 with a span of 10 adds stageStars[19] through
		// stageStars[28].
		for (int stage = stageMin; stage <= stageMax && stage <= data.stageStars.Count; stage++)
		{
			starNum += data.stageStars[stage - 1];
		}
		return starNum;
	}

	/// <summary>
	/// 解除に要る星の数(1ステージあたり 2.4 個).
	/// </summary>
	public int CalcNeedPlayLockStageStarNum()
	{
		// Stages at or past playLockStageSevere use the severe rate. The product is rounded up, so
		// a span of 10 at a rate of 2.35 gives 23.5, which becomes 24.
		float unlockStar = data.playLockStage >= playLockStageSevere ? playLockStageUnlockStarSevere : playLockStageUnlockStar;
		return Mathf.CeilToInt(CheckPlayLockStageMaxNum() * unlockStar);
	}

	/// <summary>
	/// 時間で解除できるまでの時間.
	/// </summary>
	public float GetPlayLockTime()
	{
		// The same severe threshold as the star count picks the longer or shorter time.
		return data.playLockStage >= playLockStageSevere ? playLockTimeSevere : playLockTime;
	}

	/// <summary>
	/// プレイロックを解除して、次にロックするステージへ進める.
	/// </summary>
	public void AddPlayLockStage(PlayUnlockType playUnlockType)
	{
		// The first unlock jumps straight to playLockStageSecond, and later unlocks add
		// playLockStageSpan. For example, with a second stage of 20 and a span of 10, stage 5 goes
		// to 20, then 20 goes to 30.
		if (data.playLockStage < playLockStageSecond)
		{
			data.playLockStage = playLockStageSecond;
		}
		else
		{
			data.playLockStage += playLockStageSpan;
		}

		// ストロークで解除したら次に要る数が増える
		if (playUnlockType == PlayUnlockType.Stroke)
		{
			// unlockStroke counts only unlocks done by stroking.
			data.unlockStroke++;
		}

		// The timer restarts from InitLockTime for the next lock, playUnlockFlag is raised, and
		// everything is saved immediately.
		data.playLockTimer = InitLockTime;
		playUnlockFlag = true;
		Save();
	}

	#endregion

	#region 子育て・ペアリング

	/// <summary>
	/// ペアリングにかかる時間(秒). data.couplingTime は時間単位.
	/// </summary>
	public static float CouplingTime
	{
		get
		{
			// With no instance or data, the result is 0.
			if (instance == null || instance.data == null)
			{
				return 0f;
			}
			// data.couplingTime is in hours. For example, 3 hours gives 3 * 3600 = 10800 seconds.
			return instance.data.couplingTime * 60f * 60f;
		}
	}

	/// <summary>
	/// ペアリングが終わるまでの時間.
	/// </summary>
	public float CalcCouplingRestTime()
	{
		float restTime = 0f;
		for (int i = 0, count = couplingCatList.Count; i < count; i++)
		{
			// This returns the longest time left across all pairing cats, or 0 when none are
			// pairing.
			if (couplingCatList[i] != null && couplingCatList[i].restTime > restTime)
			{
				restTime = couplingCatList[i].restTime;
			}
		}
		return restTime;
	}

	/// <summary>
	/// ペアリング中の猫を読み込む(use_flag:Coupling state09:残り時間).
	/// 子育てで使う state05 と重ならないように state09 に残り時間を入れる.
	/// </summary>
	private void LoadCouplingCat()
	{
		// The loop walks backwards and drops entries whose cat is no longer owned or whose
		// use_flag is no longer Coupling.
		for (int i = couplingCatList.Count - 1; i >= 0; i--)
		{
			CouplingCat couplingCat = couplingCatList[i];
			Tbl_User_Item cat = couplingCat == null ? null : FindUserCat(couplingCat.catNo, couplingCat.identityNo);
			if (cat == null || cat.use_flag != (int)ORMAccess.UseFlagType.Coupling)
			{
				couplingCatList.RemoveAt(i);
			}
		}
		for (int i = 0, count = tbl_user_catList.Count; i < count; i++)
		{
			Tbl_User_Item cat = tbl_user_catList[i];
			if (cat == null)
			{
				continue;
			}
			// Any owned cat flagged CouplingEnd raises couplingFinish. This method never lowers
			// it.
			if (cat.use_flag == (int)ORMAccess.UseFlagType.CouplingEnd)
			{
				couplingFinish = true;
			}
			// Only Coupling cats not already tracked are added. Existing entries keep their
			// in-memory time instead of being reloaded from state09.
			if (cat.use_flag != (int)ORMAccess.UseFlagType.Coupling || GetCouplingCat(cat.item_id, cat.state03) != null)
			{
				continue;
			}
			couplingCatList.Add(new CouplingCat(cat.item_id, cat.state03, cat.state09));
		}
	}

	private CouplingCat GetCouplingCat(int catNo, int identityNo)
	{
		for (int i = 0, count = couplingCatList.Count; i < count; i++)
		{
			if (couplingCatList[i] != null && couplingCatList[i].catNo == catNo && couplingCatList[i].identityNo == identityNo)
			{
				return couplingCatList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// ペアリングの時間を進める. 終わった猫は CouplingEnd にする. 残り時間は1分ごとに保存する.
	/// </summary>
	private void MinusCouplingCat(float time)
	{
		for (int i = couplingCatList.Count - 1; i >= 0; i--)
		{
			CouplingCat couplingCat = couplingCatList[i];
			if (couplingCat == null)
			{
				couplingCatList.RemoveAt(i);
				continue;
			}
			// The old value is kept so a crossing of a whole-minute boundary can be detected
			// below.
			float before = couplingCat.restTime;
			couplingCat.restTime -= time;
			if (couplingCat.restTime <= 0f)
			{
				couplingCat.restTime = 0f;
				// Finishing sets the cat's use flag to CouplingEnd, writes 0 into state09, drops
				// the entry and raises couplingFinish.
				UpdateItemUseFlag(ORMAccess.CategoryType.Cat, couplingCat.catNo, couplingCat.identityNo, ORMAccess.UseFlagType.CouplingEnd);
				SaveCouplingRestTime(couplingCat);
				couplingCatList.RemoveAt(i);
				couplingFinish = true;
			}
			else if ((int)(before / 60f) != (int)(couplingCat.restTime / 60f))
			{
				SaveCouplingRestTime(couplingCat);
			}
		}
	}

	public void SaveCouplingRestTime(CouplingCat couplingCat)
	{
		Tbl_User_Item cat = FindUserCat(couplingCat.catNo, couplingCat.identityNo);
		if (cat != null)
		{
			// The in-memory row gets the same truncated seconds as the database row, so a reload
			// finds matching values.
			cat.state09 = (int)couplingCat.restTime;
		}
		if (oRMAccess != null && oRMAccess.dbManager != null)
		{
			oRMAccess.UpdateDataState(ORMAccess.CategoryType.Cat, couplingCat.catNo, couplingCat.identityNo, 9, (int)couplingCat.restTime);
		}
	}

	/// <summary>
	/// 子猫の餌とペアリングの時間を進める.
	/// </summary>
	private void UpdateBabyCare()
	{
		MinusBabyCare(Time.deltaTime);
		// Baby feeding and pairing advance by the same frame delta.
		MinusCouplingCat(Time.deltaTime);
	}

	/// <summary>
	/// 離れていた時間だけ子猫の餌とペアリングの時間を進める.
	/// </summary>
	public void InitBabyCare(float time)
	{
		MinusBabyCare(time);
		MinusCouplingCat(time);
	}

	/// <summary>
	/// 食べている時間を進め、あげた種をクールタイムごとに一つずつ消化する.
	/// 全部消化したら次の世話ができる(babyCareFinish).
	/// </summary>
	private void MinusBabyCare(float time)
	{
		// The eating time runs down on its own, even when no baby or seed is present.
		if (data.babyEatTime > 0f)
		{
			data.babyEatTime = Mathf.Max(0f, data.babyEatTime - time);
		}

		// Without a baby or seeds, the cool time is not touched.
		if (data.babyId <= 0 || data.babySeedNum <= 0)
		{
			return;
		}

		data.babyCoolTime -= time;
		// A long time span can use up several seeds in one call. For example, with 3 seeds, a cool
		// time of 10, a 45-second span and a per-seed cool time of 20: the cool time becomes -35,
		// one seed is used (2 left) and it rises to -15, another seed is used (1 left) and it
		// rises to 5, then the loop stops.
		while (data.babyCoolTime <= 0f && data.babySeedNum > 0)
		{
			data.babySeedNum--;
			if (data.babySeedNum <= 0)
			{
				// Using the last seed ends the loop without looking up the next care step.
				break;
			}
			BabyroomManager.LoadCurrentBabyCare();
			int coolTimeSecond = BabyroomManager.CurrentBabyCare != null ? BabyroomManager.CurrentBabyCare.coolTimeSecond : 0;
			// With no current care data, or a cool time of zero or below, the remaining seeds are
			// cleared. Otherwise the loop could not advance.
			if (coolTimeSecond <= 0)
			{
				data.babySeedNum = 0;
				break;
			}
			data.babyCoolTime += coolTimeSecond;
		}

		// When the seeds run out here, the cool time is zeroed and babyCareFinish is raised.
		if (data.babySeedNum <= 0)
		{
			data.babyCoolTime = 0f;
			data.babyCareFinish = true;
		}
	}

	#endregion

	#region コレクション

	/// <summary>
	/// コレクションの獲得状態を読み込む. コレクションが増えていたら補充する.
	/// </summary>
	private void LoadCollectionNumList()
	{
		List<int> numList = new List<int>();
		if (!string.IsNullOrEmpty(data.collectionNum))
		{
			// Trailing underscores are trimmed before splitting, and a piece that does not parse
			// counts as 0. For example, "1_0_3_" becomes [1, 0, 3].
			string[] nums = data.collectionNum.TrimEnd('_').Split('_');
			for (int i = 0, count = nums.Length; i < count; i++)
			{
				int num = 0;
				int.TryParse(nums[i], out num);
				numList.Add(num);
			}
		}
		// The list is padded with zeros up to the number of collection masters and is never
		// shortened.
		for (int i = numList.Count, count = mst_collectionList == null ? 0 : mst_collectionList.Count; i < count; i++)
		{
			numList.Add(0);
		}
		collectionNumList = numList;
	}

	/// <summary>
	/// コレクションの獲得状態を保存用の文字列にする.
	/// </summary>
	public void SaveCollectionNumList()
	{
		if (collectionNumList == null || collectionNumList.Count <= 0)
		{
			return;
		}
		string collectionNum = string.Empty;
		for (int i = 0, count = collectionNumList.Count; i < count; i++)
		{
			// For example, [1, 0, 3] becomes "1_0_3". An empty or null list leaves
			// data.collectionNum unchanged.
			collectionNum += collectionNumList[i] + "_";
		}
		data.collectionNum = collectionNum.TrimEnd('_');
	}

	#endregion

	#region 収穫・通知

	/// <summary>
	/// 収穫した回数を数える.
	/// </summary>
	public void AddHarvestCount()
	{
		// The count is only raised in memory; it is written when data is next saved.
		data.harvestCount++;
	}

	/// <summary>
	/// その通知がオンか.
	/// </summary>
	public bool GetHarvestNotification(HarvestNotificationType type)
	{
		// Each HarvestNotificationType value is a bit. For example, a stored value of 5 has the
		// bits for 1 and 4 on.
		return (data.harvestNotification & (int)type) != 0;
	}

	/// <summary>
	/// 通知のオン・オフを切り替えて保存する.
	/// </summary>
	public void SetHarvestNotification(HarvestNotificationType type, bool flag)
	{
		if (flag)
		{
			data.harvestNotification |= (int)type;
		}
		else
		{
			// The type's bit is cleared and the others are kept. For example, 5 with type 4 turned
			// off becomes 1. Every change is saved immediately.
			data.harvestNotification &= ~(int)type;
		}
		Save();
	}

	#endregion

	#region 拡張フロア

	/// <summary>
	/// 開放したフロアの文字列. 訪問中は相手のもの.
	/// </summary>
	public string GetExtensionFloor(bool visitMode)
	{
		if (visitMode)
		{
			// While visiting, the friend's string from PostManager is used instead of this user's
			// own.
			return PostManager.FriendExtensionFloor;
		}
		return data.extensionFloor;
	}

	/// <summary>
	/// 開放したフロアの番号のリスト.
	/// </summary>
	public List<int> GetExtensionFloorList(bool visitMode)
	{
		List<int> floorList = new List<int>();
		string extensionFloor = GetExtensionFloor(visitMode);
		if (string.IsNullOrEmpty(extensionFloor))
		{
			return floorList;
		}
		// Both '_' and ',' are accepted as separators and empty pieces are dropped. Non-numbers,
		// values of zero or below, and repeats are ignored. For example, "3_1,,3_x" gives [3, 1].
		string[] floors = extensionFloor.Split(new char[] { '_', ',' }, StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0, count = floors.Length; i < count; i++)
		{
			int floorId = 0;
			if (int.TryParse(floors[i], out floorId) && floorId > 0 && floorList.IndexOf(floorId) < 0)
			{
				floorList.Add(floorId);
			}
		}
		return floorList;
	}

	/// <summary>
	/// 開放したフロアの数.
	/// </summary>
	public int GetExtensionFloorCount(bool visitMode)
	{
		// The count is taken after filtering, so repeats and bad entries are not counted.
		return GetExtensionFloorList(visitMode).Count;
	}

	/// <summary>
	/// フロアを開放する.
	/// </summary>
	public void AddExtensionFloor(int floorId)
	{
		List<int> floorList = GetExtensionFloorList(false);
		if (floorId <= 0 || floorList.IndexOf(floorId) >= 0)
		{
			return;
		}
		floorList.Add(floorId);
		// The string is rewritten with '_' only, keeping the order and adding the new floor at the
		// end. For example, "2,5" plus 7 becomes "2_5_7". Nothing is saved here.
		data.extensionFloor = string.Join("_", floorList.ConvertAll(floor => floor.ToString()).ToArray());
	}

	#endregion

	#region 障害物

	/// <summary>
	/// サーバーの障害物の文字列("種類&識別_識別,種類&識別...": 撤去済みのもの)を、
	/// 撤去済みのリストと、まだ街に置いてある初期配置のリストに分ける.
	/// </summary>
	public static void GetObstacleDataList(string obstacle, out List<ObstacleData> otherObstacleDataList, out List<ObstacleData> cageObstacleDataList)
	{
		// Both output lists are always created, even for a null or empty input.
		otherObstacleDataList = new List<ObstacleData>();
		cageObstacleDataList = new List<ObstacleData>();

		if (!string.IsNullOrEmpty(obstacle))
		{
			string[] groups = obstacle.Split(',');
			for (int i = 0, count = groups.Length; i < count; i++)
			{
				// Each group is an item number and an identity list joined by '&'. Groups with no
				// '&' or a non-numeric item number are skipped.
				string[] group = groups[i].Split('&');
				int itemNo = 0;
				if (group.Length < 2 || !int.TryParse(group[0], out itemNo))
				{
					continue;
				}
				// Identities are split on '_', and empty or non-numeric ones are skipped.
				string[] identities = group[1].Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
				for (int j = 0, jcount = identities.Length; j < jcount; j++)
				{
					int identityNo = 0;
					if (!int.TryParse(identities[j], out identityNo))
					{
						continue;
					}
					// A removed obstacle takes its position and flip from the default layout when
					// it is listed there, or else zero and unflipped.
					ObstacleData defaultData = FindObstacleData(ObstacleDataList, itemNo, identityNo);
					otherObstacleDataList.Add(defaultData != null
						? new ObstacleData(itemNo, identityNo, defaultData.pos, defaultData.r)
						: new ObstacleData(itemNo, identityNo, Vector2.zero, false));
				}
			}
		}

		// The garden list is every default obstacle not found among the removed ones. With no
		// removed obstacles, it copies the whole default layout.
		for (int i = 0, count = ObstacleDataList.Count; i < count; i++)
		{
			ObstacleData defaultData = ObstacleDataList[i];
			if (FindObstacleData(otherObstacleDataList, defaultData.itemNo, defaultData.identityNo) == null)
			{
				cageObstacleDataList.Add(new ObstacleData(defaultData.itemNo, defaultData.identityNo, defaultData.pos, defaultData.r));
			}
		}
	}

	private static ObstacleData FindObstacleData(List<ObstacleData> obstacleDataList, int itemNo, int identityNo)
	{
		for (int i = 0, count = obstacleDataList.Count; i < count; i++)
		{
			if (obstacleDataList[i] != null && obstacleDataList[i].itemNo == itemNo && obstacleDataList[i].identityNo == identityNo)
			{
				return obstacleDataList[i];
			}
		}
		return null;
	}

	#endregion

	#region サーバー送信用

	/// <summary>
	/// 通常ステージの星を1ステージ1文字でつなげる.
	/// </summary>
	public string JoinNormalStageStars()
	{
		return JoinStageStars(data.stageStars);
	}

	/// <summary>
	/// イベントステージの星を1ステージ1文字でつなげる.
	/// </summary>
	public string JoinEventStageStars()
	{
		return JoinStageStars(stageStarsData.eventStage1);
	}

	/// <summary>
	/// ハードステージの星を1ステージ1文字でつなげる.
	/// </summary>
	public string JoinDifficultStageStars()
	{
		return JoinStageStars(stageStarsData.difficult);
	}

	private static string JoinStageStars(List<int> stars)
	{
		if (stars == null)
		{
			return string.Empty;
		}
		System.Text.StringBuilder builder = new System.Text.StringBuilder();
		for (int i = 0, count = stars.Count; i < count; i++)
		{
			// Each star count is clamped to 0 through 9, so every stage takes exactly one digit.
			// For example, [3, 12, -1] becomes "390".
			builder.Append(Mathf.Clamp(stars[i], 0, 9));
		}
		return builder.ToString();
	}

	/// <summary>
	/// ステージで使うアイテムの所持数を "_" でつなげる(SetUserItems と同じ順).
	/// </summary>
	public string JoinUserItems()
	{
		// The eight counts are in a fixed order, and SetUserItems uses the same index for each
		// item, so both must change together.
		return string.Join("_", new string[] {
			data.hammerPoint.ToString(),
			data.rainbowPoint.ToString(),
			data.bombPoint.ToString(),
			data.crossPoint.ToString(),
			data.slowPoint.ToString(),
			data.movePlus.ToString(),
			data.colorhammerPoint.ToString(),
			data.continuePoint.ToString(),
		});
	}

	/// <summary>
	/// サーバーから戻したアイテムの所持数を入れる(JoinUserItems と同じ順).
	/// </summary>
	public void SetUserItems(int index, int num)
	{
		// An index outside 0 to 7 is ignored.
		switch (index)
		{
		case 0: data.hammerPoint = num; break;
		case 1: data.rainbowPoint = num; break;
		case 2: data.bombPoint = num; break;
		case 3: data.crossPoint = num; break;
		case 4: data.slowPoint = num; break;
		case 5: data.movePlus = num; break;
		case 6: data.colorhammerPoint = num; break;
		case 7: data.continuePoint = num; break;
		}
	}

	#endregion

	#region 注文

	/// <summary>
	/// チュートリアル用に、その注文を全部達成済みにする.
	/// </summary>
	public List<Tbl_User_Item> GetTutorialOrder(ORMAccess.CategoryType categoryType, int itemId)
	{
		if (oRMAccess == null || oRMAccess.dbManager == null)
		{
			// Without a database, an empty list is returned and nothing changes.
			return new List<Tbl_User_Item>();
		}
		List<Tbl_User_Item> orderList = oRMAccess.GetDataItemList(categoryType, itemId);
		for (int i = 0, count = orderList.Count; i < count; i++)
		{
			Tbl_User_Item order = orderList[i];
			// Null rows, rows whose state03 is 0, and orders whose progress (state06) already
			// meets the need (state05) are left alone.
			if (order == null || order.state03 == 0 || order.state06 >= order.state05)
			{
				continue;
			}
			// Progress is set to the needed amount and state08 to -1, and each changed order is
			// written back. The returned list holds every fetched row, changed or not.
			order.state06 = order.state05;
			order.state08 = -1;
			oRMAccess.UpdateOrderData(order);
		}
		return orderList;
	}

	#endregion
}
