/*
 * Persists player progress through the database accessor in oRMAccess and through PlayerPrefs.
 * Save copies each integer field and a set of string fields from instance.data into keyed int and
 * string rows inside one transaction, storing booleans as 0 or 1. Dialog answers are kept in
 * PlayerPrefs under a key prefix plus the dialog index, as an OK flag and a No counter. Restaurant
 * orders live in restaurantOrderList: they are rebuilt from stored restaurant items grouped by
 * groupId and written back through each order's own save method. Five collection progress lists
 * are held in memory as integer lists and mirrored in data as underscore-joined strings. Those
 * strings are parsed on load or restore, re-joined after each change, and handed to the server as
 * name/value pairs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// セーブデータ
/// </summary>
public partial class SaveData : MonoBehaviour
{
    /// <summary>
    /// 保存する
    /// </summary>
    public void Save(bool commitFlag)
    {
        // With no database accessor or manager, nothing is written and no transaction is opened.
        // The method returns silently, so the caller gets no sign that the save was skipped.
        if (oRMAccess == null || oRMAccess.dbManager == null)
        {
            return;
        }
        // The current int and string rows are read once, before the transaction. The same two
        // lists are then passed by ref to every helper call below, together with the type key cast
        // to int and the value to store.
        List<Tbl_Data_Int> saveDataIntList = oRMAccess.GetDataInt();
        List<Tbl_Data_Str> saveDataStrList = oRMAccess.GetDataStr();

        // Every row write from here to the Commit at the end of the method runs inside this one
        // transaction. Any early exit added between the two would leave the transaction open.
        oRMAccess.dbManager.BeginTransaction();

        // Int rows are keyed by their SaveDataIntType value, one key per field. The order of these
        // calls has no meaning beyond sharing the one transaction.
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.UserId, instance.data.user_id);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.LoginTotal, instance.data.loginTotal);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.chancePoint, instance.data.chancePoint);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.continuePoint, instance.data.continuePoint);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.EndressScore, instance.data.endressScore);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.hammerPoint, instance.data.hammerPoint);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.rainbowPoint, instance.data.rainbowPoint);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.ContinueLoginTotal, instance.data.continueLoginTotal);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.TotalLoginDay, instance.data.totalLoginDay);
        // The mute flag is stored inverted: true becomes 0 and false becomes 1. NotificationFlag,
        // MuteSEFlag and TrainingNotificationFlag below use the same inverted mapping, so whatever
        // reads them back must decode them the same way.
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.MuteFlag, instance.data.muteFlag == true ? 0 : 1);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.NotificationFlag, instance.data.notificationFlag == true ? 0 : 1);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.AddChance, instance.data.addChance);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.diamondPoint, instance.data.diamondPoint);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.slowPoint, instance.data.slowPoint);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.bombPoint, instance.data.bombPoint);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.crossPoint, instance.data.crossPoint);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.CatCapacityCurrent, instance.data.catCapacityCurrent);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.Level, instance.data.level);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.PlayLockStage, instance.data.playLockStage);
        // The timer is cast to int before storage, so its value has to fit the int range of the
        // row. The same cast applies to every other field written with (int) below, such as the
        // harvest count and the emergency, roulette, fortune-telling and baby timers.
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.PlayLockTimer, (int)instance.data.playLockTimer);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.IncentiveParam, instance.data.incentiveParam);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.AdCmDiamondFirst, instance.data.adCmDiamondFirst);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.ContinueLoginTotalCat, instance.data.continueLoginTotalCat);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.TotalLoginDayCat, instance.data.totalLoginDayCat);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.StrokeAchieveId, instance.data.strokeAchieveId);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.EatAchieveId, instance.data.eatAchieveId);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.LoginDayAchieveId, instance.data.loginDayAchieveId);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.CatNumAchieveId, instance.data.catNumAchieveId);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.StageNumAchieveId, instance.data.stageNumAchieveId);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.StageClearAchieveId, instance.data.stageClearAchieveId);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.StageGameOverAchieveId, instance.data.stageGameOverAchieveId);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.ItemUseAchieveId, instance.data.itemUseAchieveId);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.LevelAchieveId, instance.data.levelAchieveId);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.PlayTimeAchieveId, instance.data.playTimeAchieveId);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.StageClearTotal, instance.data.stageClearTotal);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.StageGameOverTotal, instance.data.stageGameOverTotal);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.ItemUseTotal, instance.data.itemUseTotal);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.BabyCatCapacityCurrent, instance.data.babyCatCapacityCurrent);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.TapJoyPoints, instance.data.tapJoyPoints);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.EventId, instance.data.eventId);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.ItemPack, instance.data.itemPack);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.EventContinueTicket, instance.data.eventContinueTicket);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.EventScore, instance.data.eventScore);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.MuteSEFlag, instance.data.muteSEFlag == true ? 0 : 1);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.WeeklyEventScore, instance.data.weeklyEventScore);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.WeeklyEventId, instance.data.weeklyEventId);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.BadgeNum, instance.data.badgeNum);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.BadgeAchieveId, instance.data.badgeAchieveId);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.NewUser, instance.data.newUser);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.LoveAchieveId, instance.data.loveAchieveId);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.StrokeNum, instance.data.strokeNum);
        // Unlike the mute and notification flags above, these flags are stored directly: true
        // becomes 1 and false becomes 0. OldHamsterLoadFlag, CageStartFlag, babyCareFinish and
        // isStartMission follow this direct mapping too.
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.BabyNotificationFlag, instance.data.babyNotificationFlag == true ? 1 : 0);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.PushNotificationFlag, instance.data.pushNotificationFlag == true ? 1 : 0);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.FriendStrokeGetNum, instance.data.friendStrokeGetNum);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.AdUser, instance.data.adUser);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.UnityAdsDaily, instance.data.unityAdsDaily);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.MovePlus, instance.data.movePlus);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.FacebookInviteNum, instance.data.facebookInviteNum);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.CoinNum, instance.data.coinNum);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.ShuffleNum, instance.data.shuffleNum);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.UnlockStroke, instance.data.unlockStroke);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.UnityAdsHeartNum, instance.data.unityAdsHeartNum);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.TrainingExp, instance.data.trainingExp);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.DustNum, instance.data.dustNum);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.OldHamsterLoadFlag, instance.data.oldHamsterLoadFlag == true ? 1 : 0);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.StaminaTime, instance.data.staminaTime);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.CageStartFlag, instance.data.cageStartFlag == true ? 1 : 0);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.TrainingNotificationFlag, instance.data.trainingNotificationFlag == true ? 0 : 1);
        // This one tests for false rather than true, but it gives the same direct mapping: false
        // becomes 0 and true becomes 1.
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.InviteCodeFlag, instance.data.inviteCodeFlag == false ? 0 : 1);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.BornPercent, instance.data.bornPercent);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.CouplingTime, instance.data.couplingTime);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.WheelGameReStartOne, instance.data.wheelGameReStartOne);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.WheelGameSlow, instance.data.wheelGameSlow);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.GachaFree, instance.data.gachaFree);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.DressCapacity, instance.data.dressCapacity);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.RaceDaily, instance.data.raceDaily);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.IsPurchase, instance.data.isPurchase);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.BattleEventScore, instance.data.battleEventScore);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.BattleEventId, instance.data.battleEventId);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.CollectionGachaTicket, instance.data.collectionGachaTicket);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.DressGachaTicket, instance.data.dressGachaTicket);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.UnityAdsStaminaDaily, instance.data.unityAdsStaminaDaily);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.UnityAdsStaminaNum, instance.data.unityAdsStaminaNum);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.UnityAdsDiseaseDaily, instance.data.unityAdsDiseaseDaily);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.UnityAdsDiseaseNum, instance.data.unityAdsDiseaseNum);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.CouplingFree, instance.data.couplingFree);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.GuildEventScore, instance.data.guildEventScore);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.GuildEventId, instance.data.guildEventId);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.StarNum, instance.data.starNum);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.CatCapacityBuy, instance.data.catCapacityBuy);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.Extension, instance.data.extension);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.PlusContinue, instance.data.plusContinue);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.PlusContinueOldStage, instance.data.plusContinueOldStage);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.Tutorial, instance.data.tutorial);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.Paper, instance.data.paper);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.LifeVideoTimer, (int)instance.data.lifeVideoTimer);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.HarvestCount, (int)instance.data.harvestCount);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.HarvestNotification, instance.data.harvestNotification);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.supportNum, instance.data.supportNum);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.dailySupportNum, instance.data.dailySupportNum);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.requestTimer, (int)instance.data.requestTimer);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.favoriteAnimalId, instance.data.favoriteAnimalId);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.emergencyOrderInTimer, (int)instance.data.emergencyOrderInTimer);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.emergencyOrderOutTimer, (int)instance.data.emergencyOrderOutTimer);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.emergencyOrderMstItemId1, instance.data.emergencyOrderMstItemId1);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.emergencyOrderMstItemId2, instance.data.emergencyOrderMstItemId2);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.emergencyOrderNeedNum1, instance.data.emergencyOrderNeedNum1);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.emergencyOrderNeedNum2, instance.data.emergencyOrderNeedNum2);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.emergencyOrderAnimalId, instance.data.emergencyOrderAnimalId);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.emergencyOrderUserId, instance.data.emergencyOrderUserId);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.colorhammerPoint, instance.data.colorhammerPoint);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.rouletteVideoTimer, (int)instance.data.rouletteVideoTimer);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.rouletteVideoShorter, instance.data.rouletteVideoShorter);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.challengeStageId, instance.data.challengeStageId);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.challengeStageTimer, (int)instance.data.challengeStageTimer);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.favoriteDiamond, (int)instance.data.favoriteDiamond);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.fortuneTellingType, instance.data.fortuneTellingType);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.fortuneTellingTime, (int)instance.data.fortuneTellingTime);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.fortuneTellingCoolTime, (int)instance.data.fortuneTellingCoolTime);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.alwaysOpenNews, instance.data.alwaysOpenNews);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.fortuneTellingFlag, instance.data.fortuneTellingFlag);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.newMarketFlag, instance.data.newMarketFlag);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.fortuneTellingCoolMaxTime, (int)instance.data.fortuneTellingCoolMaxTime);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.babyId, instance.data.babyId);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.babyCount, instance.data.babyCount);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.babyCareCount, instance.data.babyCareCount);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.babyCoolTime, (int)instance.data.babyCoolTime);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.babyCareFinish, instance.data.babyCareFinish == true ? 1 : 0);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.babyEatTime, (int)instance.data.babyEatTime);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.babySeedNum, instance.data.babySeedNum);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.missionId1, instance.data.missionId1);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.missionCount1, instance.data.missionCount1);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.missionId2, instance.data.missionId2);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.missionCount2, instance.data.missionCount2);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.missionId3, instance.data.missionId3);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.missionCount3, instance.data.missionCount3);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.missionAchieveReceive, instance.data.missionAchieveReceive);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.missionStartLevel, instance.data.missionStartLevel);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.catCapacityMission, instance.data.catCapacityMission);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.isStartMission, instance.data.isStartMission == true ? 1 : 0);
        InsertAndUpdateInt(ref saveDataIntList, (int)SaveDataIntType.newestShopFlag, instance.data.newestShopFlag);

        // String rows are keyed by SaveDataStrType. Non-string values such as play time and the
        // various timers are written as their ToString text, so the loader has to parse them back
        // from that text.
        InsertAndUpdateStr(ref saveDataStrList, (int)SaveDataStrType.DeviceId, instance.data.deviceId);
        InsertAndUpdateStr(ref saveDataStrList, (int)SaveDataStrType.UserName, instance.data.userName);
        InsertAndUpdateStr(ref saveDataStrList, (int)SaveDataStrType.PlayTime, instance.data.playTime.ToString());
        InsertAndUpdateStr(ref saveDataStrList, (int)SaveDataStrType.AddChanceTimer, instance.data.addChanceTimer.ToString());
        // SaveTicks comes from the local clock at the moment of saving, in DateTime ticks
        // (100-nanosecond units), not from any field in data.
        InsertAndUpdateStr(ref saveDataStrList, (int)SaveDataStrType.SaveTicks, DateTime.Now.Ticks.ToString());
        // The Registered row takes its value from the resisteredId field.
        InsertAndUpdateStr(ref saveDataStrList, (int)SaveDataStrType.Registered, instance.data.resisteredId);
        InsertAndUpdateStr(ref saveDataStrList, (int)SaveDataStrType.trainingStaminaTimer, instance.data.trainingStaminaTimer.ToString());
        InsertAndUpdateStr(ref saveDataStrList, (int)SaveDataStrType.DustTimer, instance.data.dustTimer.ToString());
        // This call sits among the string writes, just before the CollectionNum row. Any change it
        // makes to instance.data is therefore already in place when collectionNum is written on
        // the next line.
        SaveCollectionNumList();
        InsertAndUpdateStr(ref saveDataStrList, (int)SaveDataStrType.CollectionNum, instance.data.collectionNum);
        InsertAndUpdateStr(ref saveDataStrList, (int)SaveDataStrType.HeadDress, instance.data.headDress);
        InsertAndUpdateStr(ref saveDataStrList, (int)SaveDataStrType.ClothesDress, instance.data.clothesDress);
        InsertAndUpdateStr(ref saveDataStrList, (int)SaveDataStrType.FaceDress, instance.data.faceDress);
        InsertAndUpdateStr(ref saveDataStrList, (int)SaveDataStrType.StageFreeTimer, instance.data.stageFreeTimer.ToString());
        InsertAndUpdateStr(ref saveDataStrList, (int)SaveDataStrType.StrokeFreeTimer, instance.data.strokeFreeTimer.ToString());
        InsertAndUpdateStr(ref saveDataStrList, (int)SaveDataStrType.CollectionGachaTimer, instance.data.collectionGachaTimer.ToString());
        InsertAndUpdateStr(ref saveDataStrList, (int)SaveDataStrType.CityFood, instance.data.cityFood);
        InsertAndUpdateStr(ref saveDataStrList, (int)SaveDataStrType.CityRecipe, instance.data.cityRecipe);
        InsertAndUpdateStr(ref saveDataStrList, (int)SaveDataStrType.Comment, instance.data.comment);
        InsertAndUpdateStr(ref saveDataStrList, (int)SaveDataStrType.ExtensionFloor, instance.data.extensionFloor);
        InsertAndUpdateStr(ref saveDataStrList, (int)SaveDataStrType.CityExpand, instance.data.cityExpand);
        InsertAndUpdateStr(ref saveDataStrList, (int)SaveDataStrType.EmergencyUserName, instance.data.emergencyUserName);
        InsertAndUpdateStr(ref saveDataStrList, (int)SaveDataStrType.CityMenu, instance.data.cityMenu);
        InsertAndUpdateStr(ref saveDataStrList, (int)SaveDataStrType.CityCookExp, instance.data.cityCookExp);
        // The five collection strings are written exactly as they sit in data. Save does not
        // re-join the in-memory collection lists, so these rows only carry changes that have
        // already gone through SaveCollectionCityList.
        InsertAndUpdateStr(ref saveDataStrList, (int)SaveDataStrType.CollectionFood, instance.data.collectionFood);
        InsertAndUpdateStr(ref saveDataStrList, (int)SaveDataStrType.CollectionFoodRank, instance.data.collectionFoodRank);
        InsertAndUpdateStr(ref saveDataStrList, (int)SaveDataStrType.CollectionRestaurantRank, instance.data.collectionRestaurantRank);
        InsertAndUpdateStr(ref saveDataStrList, (int)SaveDataStrType.CollectionLoveRank, instance.data.collectionLoveRank);
        InsertAndUpdateStr(ref saveDataStrList, (int)SaveDataStrType.CollectionCookingRank, instance.data.collectionCookingRank);
        InsertAndUpdateStr(ref saveDataStrList, (int)SaveDataStrType.LoginTime, instance.data.loginTime.ToString());
        InsertAndUpdateStr(ref saveDataStrList, (int)SaveDataStrType.CityDecorationSeed, instance.data.cityDecorationSeed);
        InsertAndUpdateStr(ref saveDataStrList, (int)SaveDataStrType.CityMission, instance.data.cityMission);

        // Closes the transaction opened above, so all int and string rows are committed together.
        oRMAccess.dbManager.Commit();
    }

    /// <summary>
    /// データベース更新
    /// </summary>
    public void Commit()
    {
        // Forwards to a static Commit on ObveZa.Basic.Data.Serialize. It is separate from the
        // dbManager transaction that Save opens and commits on its own.
        ObveZa.Basic.Data.Serialize.Commit();
    }

    /// <summary>
    /// ★のスコアを記録
    /// </summary>
    public void ScoreSave(int score)
    {
        // Passes the score straight to the accessor. oRMAccess must already be assigned, because
        // this method has no null check of its own.
        oRMAccess.UpdateDataScore(score);
    }

    /// <summary>
    /// スコアを呼ぶ
    /// </summary>
    public List<Tbl_Score> GetScore()
    {
        // Returns whatever list the accessor produces, with no filtering or sorting here.
        return oRMAccess.GetDataScore();
    }

    /// <summary>
    /// ok押したダイアログIDリストを保存する
    /// </summary>
    public void SaveDialogOkIdList(int index, bool flag)
    {
        // The dialog index is appended to the key prefix, so each dialog has its own preference
        // entry.
        if (!PlayerPrefs.HasKey(dialogOkIdListKey + index))
        {
            PlayerPrefs.SetInt(dialogOkIdListKey + index, 0);// setになかったら、一旦0で保存
        }
        // Stores 1 when flag is true and 0 when it is false, replacing any earlier value.
        PlayerPrefs.SetInt(dialogOkIdListKey + index, flag == false ? 0 : 1);
    }

    /// <summary>
    /// ok押したダイアログIDリストを読む
    /// </summary>
    public bool GetDialogOkIdList(int index)
    {
        // Reading also writes: a missing key is created with 0. After the first read the entry
        // therefore exists even if the dialog was never answered.
        if (!PlayerPrefs.HasKey(dialogOkIdListKey + index))
        {
            PlayerPrefs.SetInt(dialogOkIdListKey + index, 0);// setになかったら、一旦0で保存
        }

        // Any stored value of 1 or more counts as OK pressed; 0 or a negative value reads as
        // false.
        return PlayerPrefs.GetInt(dialogOkIdListKey + index) < 1 ? false : true;
    }

    /// <summary>
    /// No押したダイアログIDリストを保存する
    /// </summary>
    public void SaveDialogNoIdList(int index)
    {
        // Adds one to the stored No count, reading it through GetDialogNo so that a missing entry
        // starts from 0. For example, three earlier refusals stored as 3 become 4.
        PlayerPrefs.SetInt(dialogNoIdListKey + index, GetDialogNo(index) + 1);
    }

    /// <summary>
    /// No押したダイアログの回数リストを読む
    /// </summary>
    public bool GetDialogNoIdList(int index)
    {
        // Returns true once the No count has reached 5. Counts from 0 to 4 give false, and a
        // missing entry reads as 0.
        return (PlayerPrefs.GetInt(dialogNoIdListKey + index, 0) >= 5) == true ? true : false;
    }

    /// <summary>
    /// No押したダイアログの回数を読む
    /// </summary>
    public int GetDialogNo(int index)
    {
        // A missing entry returns the default 0 and, unlike the OK reader above, writes nothing.
        return PlayerPrefs.GetInt(dialogNoIdListKey + index, 0);
    }

    /// <summary>
    /// 現在あるアイテムリストを取得
    /// </summary>
    public List<Tbl_User_Item> GetRunOrderList()
    {
        // Fetches every user item in the Order category. Only items whose use_flag is 0 are kept
        // below.
        List<Tbl_User_Item> userItemList = instance.oRMAccess.GetDataItemList(ORMAccess.CategoryType.Order);
        List<Tbl_User_Item> userItemOrderList = new List<Tbl_User_Item>();
        // A null or empty source list produces an empty result, never null, so callers can loop
        // over it without a check.
        if (userItemList != null && userItemList.Count > 0)
        {
            for (int i = 0, count = userItemList.Count; i < count; i++)
            {
                if (userItemList[i].use_flag == 0)
                {
                    userItemOrderList.Add(userItemList[i]);
                }
            }
        }
        return userItemOrderList;
    }

    /// <summary>
    ///　モンスターリストから猫取得、識別毎のパラメータ変更されているものもあるから
    /// </summary>
    public Tbl_User_Item GetUserCatFromId(int catId, int identityNo)
    {
        // Searches the Cat category for the item whose item_id equals catId and whose state03
        // equals identityNo. Two entries with the same cat id are told apart by state03, and the
        // first match is returned.
        List<Tbl_User_Item> userItemList = instance.oRMAccess.GetDataItemList(ORMAccess.CategoryType.Cat);
        if (userItemList != null && userItemList.Count > 0)
        {
            for (int i = 0, count = userItemList.Count; i < count; i++)
            {
                if (userItemList[i].item_id == catId && userItemList[i].state03 == identityNo)
                {
                    return userItemList[i];
                }
            }
        }

        // Null is returned when the list is null or empty, or when no item matches both values;
        // callers have to handle it.
        return null;
    }

    /// <summary>
    ///　飲食店のオーダーリストインスタンス化済み
    /// </summary>
    public void LoadRestaurantOrder()
    {
        // Orders already in memory are written back in their own transaction before the list is
        // cleared, so edits made to them survive the reload.
        if (restaurantOrderList != null && restaurantOrderList.Count > 0)
        {
            // loadの前に今あるのを保存しておく
            SaveRestaurantOrderTransaction();
        }
        // Clearing drops the old order objects. They are rebuilt below from the database rows that
        // were just written.
        restaurantOrderList.Clear();
        // LoadRestaurantItem returns only items still in the ordered state, use_flag 0.
        List<RestaurantItem> itemList = LoadRestaurantItem();
        // Items are grouped into orders by groupId. For example, items with groupIds 3, 5 and 3
        // give two orders: group 3 holds the first and third items, and group 5 holds the second.
        // Within each group, items keep their stored order.
        for (int i = 0, count = itemList.Count; i < count; i++)
        {
            // 既存 RestaurantOrder から探して、なかったら新しい RestaurantOrder作る
            bool groupIdHitFlag = false;
            for (int j = 0, count2 = restaurantOrderList.Count; j < count2; j++)
            {
                if (itemList[i].groupId == restaurantOrderList[j].groupId)
                {
                    groupIdHitFlag = true;
                    restaurantOrderList[j].restaurantItemList.Add(itemList[i]);
                    break;
                }
            }
            if (!groupIdHitFlag)
            {
                // A groupId not seen yet starts a new order seeded with this one item. Later items
                // of the same group are appended to that order's restaurantItemList.
                restaurantOrderList.Add(new RestaurantOrder(new RestaurantItem[] { itemList[i] }));
            }
        }
        // 追加したものをインスタンス化させる
        for (int i = 0, count = restaurantOrderList.Count; i < count; i++)
        {
            // Initialize runs only after all grouping is finished, so each order already has its
            // complete item list when it is initialized.
            restaurantOrderList[i].Initialize();
        }
    }

    /// <summary>
    ///　飲食店のオーダーリスト保存、トランザクション
    /// </summary>
    public void SaveRestaurantOrderTransaction()
    {
        // SaveRestaurantOrder opens no transaction of its own. This wrapper writes all orders as
        // one committed unit.
        oRMAccess.dbManager.BeginTransaction();
        SaveRestaurantOrder();
        oRMAccess.dbManager.Commit();
    }

    /// <summary>
    ///　飲食店のオーダーリスト保存
    /// </summary>
    public void SaveRestaurantOrder()
    {
        // Each non-null order writes itself through its own SaveRestaurantOrder. Null entries are
        // skipped, not removed.
        for (int i = 0, count = restaurantOrderList.Count; i < count; i++)
        {
            if (restaurantOrderList[i] == null)
            {
                continue;
            }
            restaurantOrderList[i].SaveRestaurantOrder();
        }
    }

    /// <summary>
    ///　指定したのremove
    /// </summary>
    public void RemoveRestaurantOrder(int groupId)
    {
        // Walks the list backwards so that RemoveAt does not shift entries that have not been
        // visited yet. Every order with this groupId is removed, not just the first one.
        for (int i = restaurantOrderList.Count - 1; i >= 0; i--)
        {
            if (restaurantOrderList[i].groupId == groupId)
            {
                // Each matching order is saved before it leaves the list, so its final state
                // reaches the database.
                restaurantOrderList[i].SaveRestaurantOrder();
                restaurantOrderList.RemoveAt(i);
            }
        }
    }

    /// <summary>
    ///　指定したのremove
    /// </summary>
    public void RemoveRestaurantOrder(int buildingId, int buildingIdentity)
    {
        // Uses the same backward walk as the groupId overload but matches on both buildingId and
        // buildingIdentity. Every match is saved and then removed.
        for (int i = restaurantOrderList.Count - 1; i >= 0; i--)
        {
            if (restaurantOrderList[i].buildingId == buildingId &&
                restaurantOrderList[i].buildingIdentity == buildingIdentity)
            {
                restaurantOrderList[i].SaveRestaurantOrder();
                restaurantOrderList.RemoveAt(i);
            }
        }
    }

    /// <summary>
    ///　指定したのが無ければ追加
    /// </summary>
    public void AddRestaurantOrder(RestaurantOrder restaurantOrder)
    {
        // If the groupId is already present, nothing happens: the passed order is dropped, not
        // merged, and the existing one stays.
        for (int i = 0, count = restaurantOrderList.Count; i < count; i++)
        {
            if (restaurantOrderList[i].groupId == restaurantOrder.groupId)
            {
                return;
            }
        }
        // The new order is appended at the end and is not saved here. It is written the next time
        // the order list is saved.
        restaurantOrderList.Add(restaurantOrder);
    }

    /// <summary>
    ///　指定したレストランオーダー取得
    /// </summary>
    public RestaurantOrder GetRestaurantOrder(int buildingId, int identityNo)
    {
        // Returns the first non-null order for this building and identity pair, or null when there
        // is none.
        for (int i = 0, count = restaurantOrderList.Count; i < count; i++)
        {
            if (restaurantOrderList[i] == null)
            {
                continue;
            }
            if (restaurantOrderList[i].buildingId == buildingId &&
                restaurantOrderList[i].buildingIdentity == identityNo)
            {
                return restaurantOrderList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 飲食店オーダーリスト読み込み
    /// </summary>
    List<RestaurantItem> LoadRestaurantItem()
    {
        // Builds a fresh list from the Restaurant category on every call; nothing is cached
        // between calls.
        List<RestaurantItem> itemRestaurantList = new List<RestaurantItem>();
        List<Tbl_User_Item> itemList = instance.oRMAccess.GetDataItemList(ORMAccess.CategoryType.Restaurant);
        for (int i = 0, count = itemList.Count; i < count; i++)
        {
            if (itemList[i] == null)
            {
                continue;
            }
            // 頼まれてる
            if (itemList[i].use_flag == 0)
            {
                // Only use_flag 0 entries become RestaurantItem objects. The constructor receives
                // item_id, use_flag, state01 to state10 and then name, in that order, so this
                // argument order must stay in step with the constructor's parameters.
                itemRestaurantList.Add(new RestaurantItem(itemList[i].item_id, itemList[i].use_flag,
                    itemList[i].state01, itemList[i].state02, itemList[i].state03, itemList[i].state04,
                    itemList[i].state05, itemList[i].state06, itemList[i].state07, itemList[i].state08,
                    itemList[i].state09, itemList[i].state10, itemList[i].name));
            }
        }
        return itemRestaurantList;
    }

    /// <summary>
    /// コレクション登録 お店のランク
    /// </summary>
    public void AddCollectionCity(CollectionCategory mstCollectionCategory, int itemNo, int add, bool save = true)
    {
        // itemNo is 1-based, so item 3 maps to index 2. An index at or past the end of the list
        // makes the call do nothing; for example, item 6 on a five-entry list is ignored.
        itemNo--;
        List<int> itemCityList = GetCollectionCityList(mstCollectionCategory);
        if (itemCityList == null || itemCityList.Count <= itemNo)
        {
            return;
        }
        // The list returned above is the stored one, so this edit changes it in place. Results
        // below zero are clamped: a count of 1 with add -3 gives -2, which is stored as 0.
        itemCityList[itemNo] += add;
        if (itemCityList[itemNo] < 0)
        {
            itemCityList[itemNo] = 0;
        }

        // Re-joins the list into its data string. instance.Save() runs only when save is true;
        // with false, the change lives only in memory and in data until a later save.
        SaveCollectionCityList(mstCollectionCategory);
        if (save)
        {
            instance.Save();
        }
    }

    /// <summary>
    /// コレクション登録 お店のランク
    /// </summary>
    public void SetCollectionCity(CollectionCategory mstCollectionCategory, int itemNo, int num, bool save = true)
    {
        // Uses the same 1-based index and bounds rule as AddCollectionCity, but num replaces the
        // value instead of adding to it. A negative num is stored as 0.
        itemNo--;
        List<int> itemCityList = GetCollectionCityList(mstCollectionCategory);
        if (itemCityList == null || itemCityList.Count <= itemNo)
        {
            return;
        }
        itemCityList[itemNo] = num;
        if (itemCityList[itemNo] < 0)
        {
            itemCityList[itemNo] = 0;
        }

        SaveCollectionCityList(mstCollectionCategory);
        if (save)
        {
            instance.Save();
        }
    }

    /// <summary>
    /// コレクション登録 お店のランク
    /// </summary>
    public int GetCollectionCityNum(CollectionCategory mstCollectionCategory, int itemNo)
    {
        // Returns 0 both for an out-of-range item and for an item never collected, so callers
        // cannot tell the two cases apart.
        itemNo--;
        List<int> itemCityList = GetCollectionCityList(mstCollectionCategory);
        if (itemCityList == null || itemCityList.Count <= itemNo)
        {
            return 0;
        }
        return itemCityList[itemNo];
    }

    /// <summary>
    /// コレクション登録 お店のランク
    /// </summary>
    public void SetCollectionCity(CollectionCategory mstCollectionCategory, int itemNo)
    {
        // Changes no value. When the index is in range, it only re-joins the whole list into its
        // data string; an out-of-range item skips even that.
        itemNo--;
        List<int> itemCityList = GetCollectionCityList(mstCollectionCategory);
        if (itemCityList == null || itemCityList.Count <= itemNo)
        {
            return;
        }
        SaveCollectionCityList(mstCollectionCategory);
    }

    /// <summary>
    /// コレクション登録 お店のランク
    /// </summary>
    public List<int> GetCollectionCityList(CollectionCategory mstCollectionCategory)
    {
        // Returns the live field for the category, so callers that change the result change the
        // stored progress. A category not listed in the switch gets a new empty list that is not
        // kept anywhere.
        List<int> itemCityList = new List<int>();
        switch (mstCollectionCategory)
        {
            case CollectionCategory.food:        itemCityList = collectionFoodList; break;
            case CollectionCategory.foodRank:    itemCityList = collectionFoodRankList; break;
            case CollectionCategory.restaurantRank: itemCityList = collectionRestaurantRankList; break;
            case CollectionCategory.loveRank:    itemCityList = collectionLoveRankList; break;
            case CollectionCategory.cookingRank: itemCityList = collectionCookingRankList; break;
        }
        return itemCityList;
    }

    /// <summary>
    /// コレクション登録 お店のランク
    /// </summary>
    void SetCollectionCityList(CollectionCategory mstCollectionCategory, List<int> itemCityList)
    {
        // Replaces the field reference for the category, so the passed list becomes the stored one
        // and later edits through it show up here. Categories not listed are ignored.
        switch (mstCollectionCategory)
        {
            case CollectionCategory.food:        collectionFoodList = itemCityList; break;
            case CollectionCategory.foodRank:    collectionFoodRankList = itemCityList; break;
            case CollectionCategory.restaurantRank: collectionRestaurantRankList = itemCityList; break;
            case CollectionCategory.loveRank:    collectionLoveRankList = itemCityList; break;
            case CollectionCategory.cookingRank: collectionCookingRankList = itemCityList; break;
        }
    }

    /// <summary>
    /// コレクション登録 お店のランク保存
    /// </summary>
    public void SaveCollectionCityList(CollectionCategory mstCollectionCategory)
    {
        // An empty list leaves the data string untouched, so an older value survives instead of
        // being cleared.
        List<int> itemCityList = GetCollectionCityList(mstCollectionCategory);
        if (itemCityList.Count <= 0)
        {
            return;
        }
        // Values are joined with underscores and the trailing one is trimmed: [2, 0, 5] becomes
        // 2_0_5.
        string itemData = string.Empty;
        for (int i = 0, count = itemCityList.Count; i < count; i++)
        {
            itemData += itemCityList[i] + "_";
        }
        itemData = itemData.TrimEnd('_');
        // Only the string in data changes here. Nothing reaches the database until a save writes
        // the collection rows.
        switch (mstCollectionCategory)
        {
            case CollectionCategory.food:        data.collectionFood = itemData; break;
            case CollectionCategory.foodRank:    data.collectionFoodRank = itemData; break;
            case CollectionCategory.restaurantRank: data.collectionRestaurantRank = itemData; break;
            case CollectionCategory.loveRank:    data.collectionLoveRank = itemData; break;
            case CollectionCategory.cookingRank: data.collectionCookingRank = itemData; break;
        }
    }

    /// <summary>
    /// コレクション登録 お店のランク
    /// </summary>
    public void LoadCollectionCityList()
    {
        // Loads the five categories one after another. Each call replaces that category's list
        // with a newly built one.
        LoadCollectionCityList(CollectionCategory.food);
        LoadCollectionCityList(CollectionCategory.foodRank);
        LoadCollectionCityList(CollectionCategory.restaurantRank);
        LoadCollectionCityList(CollectionCategory.loveRank);
        LoadCollectionCityList(CollectionCategory.cookingRank);
    }

    /// <summary>
    /// コレクション登録 お店のランク
    /// </summary>
    public void LoadCollectionCityList(CollectionCategory mstCollectionCategory)
    {
        // A category not listed in the switch leaves itemData empty and so falls into the
        // zero-fill branch below.
        string itemData = string.Empty;
        switch (mstCollectionCategory)
        {
            case CollectionCategory.food:        itemData = data.collectionFood; break;
            case CollectionCategory.foodRank:    itemData = data.collectionFoodRank; break;
            case CollectionCategory.restaurantRank: itemData = data.collectionRestaurantRank; break;
            case CollectionCategory.loveRank:    itemData = data.collectionLoveRank; break;
            case CollectionCategory.cookingRank: itemData = data.collectionCookingRank; break;
        }

        List<int> itemCityList = new List<int>();
        // With no saved text, the list becomes zeros sized by GetCollectionListCount, for example
        // four zeros when that count is 4.
        if (string.IsNullOrEmpty(itemData))
        {
            for (int i = 0, count = GetCollectionListCount(mstCollectionCategory); i < count; i++)
            {
                itemCityList.Add(0);
            }
            SetCollectionCityList(mstCollectionCategory, itemCityList);
            return;
        }
        // int.Parse throws on any piece that is not a number, including the empty piece left by a
        // doubled or trailing underscore. The stored text must therefore be plain numbers joined
        // by single underscores.
        string[] itemDataArray = itemData.Split('_');
        for (int i = 0, count = itemDataArray.Length; i < count; i++)
        {
            itemCityList.Add(int.Parse(itemDataArray[i]));
        }

        // コレクション数が増えていたらリストを補充する
        for (int i = itemCityList.Count, count = GetCollectionListCount(mstCollectionCategory); i < count; i++)
        {
            // Pads with zeros up to the current count: saved text 4_1 with a count of 4 gives [4,
            // 1, 0, 0]. A list longer than the count is kept as it is, never shortened.
            itemCityList.Add(0);
        }
        SetCollectionCityList(mstCollectionCategory, itemCityList);
    }

    /// <summary>
    /// コレクション登録 お店のランク
    /// </summary>
    public void RestoreCollectionCityList(CollectionCategory mstCollectionCategory, string itemData)
    {
        // Works like the loader, but the text comes in as a parameter instead of being read from
        // data.
        List<int> itemCityList = new List<int>();
        if (string.IsNullOrEmpty(itemData))
        {
            for (int i = 0, count = GetCollectionListCount(mstCollectionCategory); i < count; i++)
            {
                itemCityList.Add(0);
            }
            SetCollectionCityList(mstCollectionCategory, itemCityList);
            // This early return skips the re-join at the end of the method. An empty input resets
            // the list to zeros while the data string keeps its previous value.
            return;
        }
        string[] itemDataArray = itemData.Split('_');
        for (int i = 0, count = itemDataArray.Length; i < count; i++)
        {
            itemCityList.Add(int.Parse(itemDataArray[i]));
        }

        // コレクション数が増えていたらリストを補充する
        for (int i = itemCityList.Count, count = GetCollectionListCount(mstCollectionCategory); i < count; i++)
        {
            itemCityList.Add(0);
        }
        SetCollectionCityList(mstCollectionCategory, itemCityList);
        // Unlike the loader, the parsed list is re-joined into data, so the padding becomes part
        // of the stored string: input 4_1 with a count of 4 leaves 4_1_0_0 in data.
        SaveCollectionCityList(mstCollectionCategory);
    }

    /// <summary>
    /// Returns true as soon as any entry is above zero. An empty list, or a list of all zeros,
    /// gives false.
    /// </summary>
    public bool CheckCollectionCityHaveOnce(CollectionCategory mstCollectionCategory)
    {
        List<int> itemCityList = GetCollectionCityList(mstCollectionCategory);
        if (itemCityList.Count <= 0)
        {
            return false;
        }
        for (int i = 0, count = itemCityList.Count; i < count; i++)
        {
            if (itemCityList[i] > 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 登録している数を返す
    /// </summary>
    public int CheckCollectionCityHaveTypeNum(CollectionCategory mstCollectionCategory)
    {
        // Counts the entries above zero, not their sum: [0, 3, 1] gives 2.
        List<int> itemCityList = GetCollectionCityList(mstCollectionCategory);
        int num = 0;
        if (itemCityList.Count <= 0)
        {
            return num;
        }
        for (int i = 0, count = itemCityList.Count; i < count; i++)
        {
            if (itemCityList[i] > 0)
            {
                num++;
            }
        }
        return num;
    }

    /// <summary>
    /// サーバー送信用のコレクションパラメータを記録
    /// </summary>
    public void SaveServerCollectionCityList(ref List<string> paramsRef)
    {
        // When no category has any positive entry, nothing is added, so an untouched collection
        // sends no parameters at all.
        if (CheckCollectionCityHaveOnce(CollectionCategory.food) == false &&
            CheckCollectionCityHaveOnce(CollectionCategory.foodRank) == false &&
            CheckCollectionCityHaveOnce(CollectionCategory.restaurantRank) == false &&
            CheckCollectionCityHaveOnce(CollectionCategory.loveRank) == false &&
            CheckCollectionCityHaveOnce(CollectionCategory.cookingRank) == false)
        {
            return;
        }

        // Missing text becomes an empty string. TrimEnd strips trailing underscores, which
        // SaveCollectionCityList already leaves off.
        string collectionFoodWork = !string.IsNullOrEmpty(data.collectionFood) ?
            data.collectionFood.TrimEnd('_') : string.Empty;

        string collectionFoodRankWork = !string.IsNullOrEmpty(data.collectionFoodRank) ?
            data.collectionFoodRank.TrimEnd('_') : string.Empty;

        string collectionRestaurantRankWork = !string.IsNullOrEmpty(data.collectionRestaurantRank) ?
            data.collectionRestaurantRank.TrimEnd('_') : string.Empty;

        string collectionLoveRankWork = !string.IsNullOrEmpty(data.collectionLoveRank) ?
            data.collectionLoveRank.TrimEnd('_') : string.Empty;

        string collectionCookingRankWork = !string.IsNullOrEmpty(data.collectionCookingRank) ?
            data.collectionCookingRank.TrimEnd('_') : string.Empty;

        // This null check comes after the strings are built, so a null list simply receives
        // nothing.
        if (paramsRef == null)
        {
            return;
        }

        // Each name is followed immediately by its value, adding ten entries in all. Names and
        // values must stay paired in this alternating order.
        paramsRef.Add("collectionFood"); paramsRef.Add(collectionFoodWork);
        paramsRef.Add("collectionFoodRank"); paramsRef.Add(collectionFoodRankWork);
        paramsRef.Add("collectionRestaurantRank"); paramsRef.Add(collectionRestaurantRankWork);
        paramsRef.Add("collectionLoveRank"); paramsRef.Add(collectionLoveRankWork);
        paramsRef.Add("collectionCookingRank"); paramsRef.Add(collectionCookingRankWork);
    }
}
