/*
 * Rebuilds the in-memory save state from the local database and writes single values back to it.
 * Load reads the integer table and then the string table row by row, routing each row's Id through
 * an enum switch onto a fresh Data object. It then installs that object on instance, sets
 * Global.deviceId, and pulls master tables and city, item and collection state in a fixed order.
 * StageSave and the two InsertAndUpdate helpers write through the same oRMAccess handle; the
 * helpers compare a target Id against a caller-owned list of existing rows to choose between
 * update and insert, shrinking that list as ids are matched.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class SaveData : MonoBehaviour {

	/// <summary>
	/// Rows whose Id matches no case are skipped, and a field with no row keeps the value a new
	/// Data starts with. If an Id appears twice, the later row wins, because each case simply
	/// overwrites its field.
	/// </summary>
	private void Load()
	{
		// This is the only guard in the method; when it fails nothing below runs, so
		// instance.data, Global.deviceId and every master list keep their previous values.
		if(oRMAccess == null || oRMAccess.dbManager == null)
		{
			return;
		}

		// A fresh object is filled instead of instance.data, so values from earlier state never
		// mix into this load; it is published only after both tables have been read.
		Data data = new Data();

		// Only Id and Data of each returned row are used; an empty list leaves every integer field
		// at its starting value.
		List<Tbl_Data_Int> DataIntList = oRMAccess.GetDataInt();

		tbl_data_int_index index = 0;

		for(int i = 0; i < DataIntList.Count; i++)
		{
			// The stored Id is cast straight to the enum, so each enum member's value must stay
			// equal to the Id already written in the table; renumbering a member sends existing
			// rows to the wrong field or to no case at all.
			index = (tbl_data_int_index)DataIntList[i].Id;
			switch(index)
			{

			case tbl_data_int_index.user_id:		// ユーザーID
				data.user_id = DataIntList[i].Data;
				break;

			case tbl_data_int_index.loginTotal:	// ログイン日数
				data.loginTotal = DataIntList[i].Data;
				break;

			case tbl_data_int_index.chancePoint:	// チャンス数
				data.chancePoint = DataIntList[i].Data;
				break;

			case tbl_data_int_index.continuePoint:	// コンティニュー数
				data.continuePoint = DataIntList[i].Data;
				break;

			case tbl_data_int_index.endressScore:	// 無限モードのスコア
				data.endressScore = DataIntList[i].Data;
				break;

			case tbl_data_int_index.hammerPoint:	// ハンマー数
				data.hammerPoint = DataIntList[i].Data;
				break;

			case tbl_data_int_index.rainbowPoint:	// レインボー数
				data.rainbowPoint = DataIntList[i].Data;
				break;

			case tbl_data_int_index.continueLoginTotal:	// 連続ログイン日数
				data.continueLoginTotal = DataIntList[i].Data;
				break;

			case tbl_data_int_index.totalLoginDay:	// 累計ログイン日数
				data.totalLoginDay = DataIntList[i].Data;
				break;

			case tbl_data_int_index.muteFlag:	// ミュートフラグ
				// Inverted encoding: a stored 0 reads as true and any other value as false, so 0
				// gives muteFlag true and 1 gives false. notificationFlag, muteSEFlag and
				// trainingNotificationFlag use this same mapping.
				data.muteFlag =( DataIntList[i].Data == 0)? true :false;
				break;

			case tbl_data_int_index.notificationFlag:	// 通知
				data.notificationFlag = ( DataIntList[i].Data == 0)? true :false;
				break;

			case tbl_data_int_index.addchance:	// 回復 -1:回復不能
				data.addChance = DataIntList[i].Data;
				break;

			case tbl_data_int_index.diamondPoint:	// ダイヤ数
				data.diamondPoint = DataIntList[i].Data;
				break;

			case tbl_data_int_index.slowPoint:	// 減速玉数
				data.slowPoint = DataIntList[i].Data;
				break;

			case tbl_data_int_index.bombPoint:	// 爆弾数
				data.bombPoint = DataIntList[i].Data;
				break;

			case tbl_data_int_index.crossPoint:	// クロス数
				data.crossPoint = DataIntList[i].Data;
				break;

			case tbl_data_int_index.catCapacityCurrent:	// 猫キャパシティー
				data.catCapacityCurrent = DataIntList[i].Data;
				break;

			case tbl_data_int_index.level:	// ユーザレベル
				data.level = DataIntList[i].Data;
				break;

			case tbl_data_int_index.playLockStage:	// リトライロック状態のステージ
				data.playLockStage = DataIntList[i].Data;
				break;

			case tbl_data_int_index.playLockTimer:	// リトライロック時間
				data.playLockTimer = DataIntList[i].Data;
				break;

			case tbl_data_int_index.incentiveParam:	// インセンティブパラメータ
				data.incentiveParam = DataIntList[i].Data;
				break;

			case tbl_data_int_index.adCmDiamondFirst:
				data.adCmDiamondFirst = DataIntList[i].Data;
				break;

			case tbl_data_int_index.continueLoginTotalCat:	// 連続ログイン日数（猫）
				data.continueLoginTotalCat = DataIntList[i].Data;
				break;

			case tbl_data_int_index.totalLoginDayCat:	// 累計ログイン日数（猫）
				data.totalLoginDayCat = DataIntList[i].Data;
				break;

			case tbl_data_int_index.strokeAchieveId:	// 実績ID（宣言チャレンジ）
				data.strokeAchieveId = DataIntList[i].Data;
				break;

			case tbl_data_int_index.eatAchieveId:	// 実績ID（お腹）
				data.eatAchieveId = DataIntList[i].Data;
				break;

			case tbl_data_int_index.loginDayAchieveId:	// 実績ID（ログイン積み上げ）
				data.loginDayAchieveId = DataIntList[i].Data;
				break;

			case tbl_data_int_index.catNumAchieveId:	// 実績ID（所持猫）
				data.catNumAchieveId = DataIntList[i].Data;
				break;

			case tbl_data_int_index.stageNumAchieveId:	// 実績ID（クリアステージ数）
				data.stageNumAchieveId = DataIntList[i].Data;
				break;

			case tbl_data_int_index.stageClearAchieveId:	// 実績ID（ステージクリア）
				data.stageClearAchieveId = DataIntList[i].Data;
				break;

			case tbl_data_int_index.stageGameOverAchieveId:	// 実績ID（ステージ失敗）
				data.stageGameOverAchieveId = DataIntList[i].Data;
				break;

			case tbl_data_int_index.itemUseAchieveId:	// 実績ID（アイテム使用）
				data.itemUseAchieveId = DataIntList[i].Data;
				break;

			case tbl_data_int_index.levelAchieveId:	// 実績ID（レベル）
				data.levelAchieveId = DataIntList[i].Data;
				break;

			case tbl_data_int_index.playTimeAchieveId:		// 実績ID（プレイ時間）
				data.playTimeAchieveId = DataIntList[i].Data;
				break;

			case tbl_data_int_index.stageClearTotal:	// ステージクリア数
				data.stageClearTotal = DataIntList[i].Data;
				break;

			case tbl_data_int_index.stageGameOverTotal:	// ステージ失敗数
				data.stageGameOverTotal = DataIntList[i].Data;
				break;

			case tbl_data_int_index.itemUseTotal:	// アイテム使用数
				data.itemUseTotal = DataIntList[i].Data;
				break;

			case tbl_data_int_index.babyCatCapacityCurrent:	// ベビー猫キャパシティー
				data.babyCatCapacityCurrent = DataIntList[i].Data;
				break;

			case tbl_data_int_index.tapJoyPoints:	// Tapjoyポイント
				data.tapJoyPoints = DataIntList[i].Data;
				break;

			case tbl_data_int_index.eventId:	// イベントID
				data.eventId = DataIntList[i].Data;
				break;

			case tbl_data_int_index.itemPack:	// アイテムパック
				data.itemPack = DataIntList[i].Data;
				break;

			case tbl_data_int_index.eventContinueTicket:	// イベント続きから遊べるアイテム回数 エンドレスの続きから遊べるとみなす
				data.eventContinueTicket = DataIntList[i].Data;
				break;

			case tbl_data_int_index.eventScore:	// イベントのスコア
				data.eventScore = DataIntList[i].Data;
				break;

			case tbl_data_int_index.muteSEFlag:	// SEミュートフラグ
				data.muteSEFlag =( DataIntList[i].Data == 0)? true :false;
				break;

			case tbl_data_int_index.weeklyEventScore:	// 週間イベントのスコア
				data.weeklyEventScore = DataIntList[i].Data;
				break;

			case tbl_data_int_index.weeklyEventId:	// 週間イベントのイベントID
				data.weeklyEventId = DataIntList[i].Data;
				break;

			case tbl_data_int_index.badgeNum:	// バッジ数
				data.badgeNum = DataIntList[i].Data;
				break;

			case tbl_data_int_index.badgeAchieveId:	// 実績ID（バッジ）
				data.badgeAchieveId = DataIntList[i].Data;
				break;

			case tbl_data_int_index.newUser:	// 新規ユーザー（0が新規）
				data.newUser = DataIntList[i].Data;
				break;

			case tbl_data_int_index.loveAchieveId:	// 実績ID（LOVE）
				data.loveAchieveId = DataIntList[i].Data;
				break;

			case tbl_data_int_index.strokeNum:	// 宣言数
				data.strokeNum = DataIntList[i].Data;
				break;

			case tbl_data_int_index.babyNotificationFlag:	// 子猫応援システム通知音off(false)
				// Unlike the mute and notification flags, this group reads nonzero as true and 0
				// as false; pushNotificationFlag, oldHamsterLoadFlag, cageStartFlag,
				// inviteCodeFlag, babyCareFinish and isStartMission follow it too. Check which
				// group a flag belongs to before changing how it is stored, or it reads back
				// inverted.
				data.babyNotificationFlag =( DataIntList[i].Data != 0)? true :false;
				break;

			case tbl_data_int_index.pushNotificationFlag:	// プッシュ通知off(false)
				data.pushNotificationFlag =( DataIntList[i].Data != 0)? true :false;
				break;

			case tbl_data_int_index.friendStrokeGetNum:	// フレンド招待の取得宣言数
				data.friendStrokeGetNum = DataIntList[i].Data;
				break;

			case tbl_data_int_index.adUser:	// 広告ユーザー
				data.adUser = DataIntList[i].Data;
				break;

			case tbl_data_int_index.unityAdsDaily:	// UnityAdsの広告を一日に見た回数
				data.unityAdsDaily = DataIntList[i].Data;
				break;

			case tbl_data_int_index.movePlus:	// プラム枚数
				data.movePlus = DataIntList[i].Data;
				break;

			case tbl_data_int_index.facebookInviteNum:	// フェイスブック招待件数
				data.facebookInviteNum = DataIntList[i].Data;
				break;

			case tbl_data_int_index.coinNum:	// コイン
				data.coinNum = DataIntList[i].Data;
				break;

			case tbl_data_int_index.shuffleNum:	// シャッフルアイテム使用数
				data.shuffleNum = DataIntList[i].Data;
				break;

			case tbl_data_int_index.unlockStroke:	// 解放されている宣言の数（宣言したら一つ開く）
				data.unlockStroke = DataIntList[i].Data;
				break;

			case tbl_data_int_index.unityAdsHeartNum:	// UnityAds ハートを1日に見た回数
				data.unityAdsHeartNum = DataIntList[i].Data;
				break;

			case tbl_data_int_index.trainingExp:	// トレーニング 修行経験値（エンドレスの体力2倍に使います）
				data.trainingExp = DataIntList[i].Data;
				break;

			case tbl_data_int_index.dustNum:	// 埃の数
				data.dustNum = DataIntList[i].Data;
				break;

			case tbl_data_int_index.oldHamsterLoadFlag:
				data.oldHamsterLoadFlag =( DataIntList[i].Data != 0)? true :false;
				break;

			case tbl_data_int_index.staminaTime:	// スタミナ時間
				data.staminaTime = DataIntList[i].Data;
				break;

			case tbl_data_int_index.cageStartFlag:	// びっくり箱でもらえる（猫）使用してるか
				data.cageStartFlag =( DataIntList[i].Data != 0)? true :false;
				break;

			case tbl_data_int_index.trainingNotificationFlag:	// トレーニング 修行終了通知（ローカルプッシュ）
				data.trainingNotificationFlag =( DataIntList[i].Data == 0)? true :false;
				break;

			case tbl_data_int_index.inviteCodeFlag:	// 招待コードを使ったか
				data.inviteCodeFlag =( DataIntList[i].Data != 0)? true :false;
				break;

			case tbl_data_int_index.bornPercent:	// ペアリングを行ったことでの確率変動
				data.bornPercent = DataIntList[i].Data;
				break;

			case tbl_data_int_index.couplingTime:	// 1秒チェンジができるようになる残り時間
				data.couplingTime = DataIntList[i].Data;
				break;

			case tbl_data_int_index.wheelGameReStartOne:	// wheelゲームリスタートアイテム 1つ目の所持数
				data.wheelGameReStartOne = DataIntList[i].Data;
				break;

			case tbl_data_int_index.wheelGameSlow:	// wheelゲームスローアイテム
				data.wheelGameSlow = DataIntList[i].Data;
				break;

			case tbl_data_int_index.gachaFree:	// ガチャの無料回数
				data.gachaFree = DataIntList[i].Data;
				break;

			case tbl_data_int_index.dressCapacity:	// 着せ替えアイテム所持上限
				data.dressCapacity = DataIntList[i].Data;
				break;

			case tbl_data_int_index.raceDaily:	// 一日にレーダーを使ったか（トレーニング）
				data.raceDaily = DataIntList[i].Data;
				break;

			case tbl_data_int_index.isPurchase:	// 課金ユーザーか
				data.isPurchase = DataIntList[i].Data;
				break;

			case tbl_data_int_index.battleEventScore:	// バトルイベントで保存する値
				data.battleEventScore = DataIntList[i].Data;
				break;

			case tbl_data_int_index.battleEventId:	// バトルイベントID
				data.battleEventId = DataIntList[i].Data;
				break;

			case tbl_data_int_index.collectionGachaTicket:	// コレクションガチャ券
				data.collectionGachaTicket = DataIntList[i].Data;
				break;

			case tbl_data_int_index.dressGachaTicket:	// 着せ替えガチャ券
				data.dressGachaTicket = DataIntList[i].Data;
				break;

			case tbl_data_int_index.unityAdsStaminaDaily:	// スタミナ回復動画一日の視聴回数
				data.unityAdsStaminaDaily = DataIntList[i].Data;
				break;

			case tbl_data_int_index.unityAdsStaminaNum:
				data.unityAdsStaminaNum = DataIntList[i].Data;
				break;

			case tbl_data_int_index.unityAdsDiseaseDaily:	// 病気回復動画一日の視聴回数
				data.unityAdsDiseaseDaily = DataIntList[i].Data;
				break;

			case tbl_data_int_index.unityAdsDiseaseNum:
				data.unityAdsDiseaseNum = DataIntList[i].Data;
				break;

			case tbl_data_int_index.couplingFree:			// ペアリング無料回数
				data.couplingFree = DataIntList[i].Data;
				break;

			case tbl_data_int_index.guildEventScore:	// ギルドイベント保存するスコア
				data.guildEventScore = DataIntList[i].Data;
				break;

			case tbl_data_int_index.guildEventId:	// ギルドイベントのイベントID
				data.guildEventId = DataIntList[i].Data;
				break;

			case tbl_data_int_index.starNum:		// レアスターの数
				data.starNum = DataIntList[i].Data;
				break;

			case tbl_data_int_index.catCapacityBuy:		// 猫キャパシティカスタマイズ
				data.catCapacityBuy = DataIntList[i].Data;
				break;

			case tbl_data_int_index.extension:		// びっくりシルバー延長フラグ
				data.extension = DataIntList[i].Data;
				break;

			case tbl_data_int_index.plusContinue:		// プラスコンティニュー
				data.plusContinue = DataIntList[i].Data;
				break;

			case tbl_data_int_index.plusContinueOldStage:		// プラスコンティニューで使ったステージ
				data.plusContinueOldStage = DataIntList[i].Data;
				break;

			case tbl_data_int_index.tutorial:		// チュートリアル
				data.tutorial = DataIntList[i].Data;
				break;

			case tbl_data_int_index.paper:
				data.paper = DataIntList[i].Data;
				break;

			case tbl_data_int_index.lifeVideoTimer:		// ライフ回復を見て待つ時間
				data.lifeVideoTimer = DataIntList[i].Data;
				break;

			case tbl_data_int_index.harvestCount:		// 収穫できるカウントが見れてるか
				data.harvestCount = DataIntList[i].Data;
				break;

			case tbl_data_int_index.harvestNotification:		// ユーザー通知の通知回数（1超えたら通知しない）
				data.harvestNotification = DataIntList[i].Data;
				break;

			case tbl_data_int_index.supportNum:		// しまモノ数
				data.supportNum = DataIntList[i].Data;
				break;

			case tbl_data_int_index.dailySupportNum:		// 本日のしまモノ数
				data.dailySupportNum = DataIntList[i].Data;
				break;

			case tbl_data_int_index.requestTimer:
				data.requestTimer = DataIntList[i].Data;
				break;

			case tbl_data_int_index.favoriteAnimalId:		// 好きな動物
				data.favoriteAnimalId = DataIntList[i].Data;
				break;

			case tbl_data_int_index.emergencyOrderInTimer:
				data.emergencyOrderInTimer = DataIntList[i].Data;
				break;

			case tbl_data_int_index.emergencyOrderOutTimer:
				data.emergencyOrderOutTimer = DataIntList[i].Data;
				break;

			case tbl_data_int_index.emergencyOrderMstItemId1:		// 救助要請のアイテムID１
				data.emergencyOrderMstItemId1 = DataIntList[i].Data;
				break;

			case tbl_data_int_index.emergencyOrderMstItemId2:		// 救助要請のアイテムID2
				data.emergencyOrderMstItemId2 = DataIntList[i].Data;
				break;

			case tbl_data_int_index.emergencyOrderNeedNum1:		// 救助要請のアイテム数１
				data.emergencyOrderNeedNum1 = DataIntList[i].Data;
				break;

			case tbl_data_int_index.emergencyOrderNeedNum2:		// 救助要請のアイテム数2
				data.emergencyOrderNeedNum2 = DataIntList[i].Data;
				break;

			case tbl_data_int_index.emergencyOrderAnimalId:		// 救助要請のユーザ動物ID
				data.emergencyOrderAnimalId = DataIntList[i].Data;
				break;

			case tbl_data_int_index.emergencyOrderUserId:		// 救助要請のユーザーID
				data.emergencyOrderUserId = DataIntList[i].Data;
				break;

			case tbl_data_int_index.colorhammerPoint:		// 自販機で購入したハンマーの数
				data.colorhammerPoint = DataIntList[i].Data;
				break;

			case tbl_data_int_index.rouletteVideoTimer:		// ルーレットの動画を見れる残り時間
				data.rouletteVideoTimer = DataIntList[i].Data;
				break;

			case tbl_data_int_index.rouletteVideoShorter:		// 残り時間を短くした回数
				data.rouletteVideoShorter = DataIntList[i].Data;
				break;

			case tbl_data_int_index.challengeStageId:		// せんとうチャレンジステージID
				data.challengeStageId = DataIntList[i].Data;
				break;

			case tbl_data_int_index.challengeStageTimer:	// せんとうチャレンジ時間
				data.challengeStageTimer = DataIntList[i].Data;
				break;

			case tbl_data_int_index.favoriteDiamond:	// 好きなダイヤ
				data.favoriteDiamond = DataIntList[i].Data;
				break;

			case tbl_data_int_index.fortuneTellingType:		// 占いの種類
				data.fortuneTellingType = DataIntList[i].Data;
				break;

			case tbl_data_int_index.fortuneTellingTime:	// 占いの残り時間
				data.fortuneTellingTime = DataIntList[i].Data;
				break;

			case tbl_data_int_index.fortuneTellingCoolTime:	// おみくじクールタイム
				data.fortuneTellingCoolTime = DataIntList[i].Data;
				break;

			case tbl_data_int_index.alwaysOpenNews:		// いつでもお知らせが開くか
				data.alwaysOpenNews = DataIntList[i].Data;
				break;

			case tbl_data_int_index.fortuneTellingFlag:		// 占いが利用できるか
				data.fortuneTellingFlag = DataIntList[i].Data;
				break;

			case tbl_data_int_index.newMarketFlag:		// お知らせに未読があるか
				data.newMarketFlag = DataIntList[i].Data;
				break;

			case tbl_data_int_index.fortuneTellingCoolMaxTime:		// 占いのクールタイム
				data.fortuneTellingCoolMaxTime = DataIntList[i].Data;
				break;

			case tbl_data_int_index.babyId:		// 子猫ID
				data.babyId = DataIntList[i].Data;
				break;

			case tbl_data_int_index.babyCount:		// 子猫と遊べる残り時間
				data.babyCount = DataIntList[i].Data;
				break;

			case tbl_data_int_index.babyCareCount:		// 子猫の遊んだ回数
				data.babyCareCount = DataIntList[i].Data;
				break;

			case tbl_data_int_index.babyCoolTime:		// 子猫動き出すまでの時間
				data.babyCoolTime = DataIntList[i].Data;
				break;

			case tbl_data_int_index.babyCareFinish:		// 子猫の面倒を終えたか
				data.babyCareFinish =( DataIntList[i].Data != 0)? true :false;
				break;

			case tbl_data_int_index.babyEatTime:		// 子猫の餌の消費時間
				data.babyEatTime = DataIntList[i].Data;
				break;

			case tbl_data_int_index.babySeedNum:		// 子猫の餌の所持数
				data.babySeedNum = DataIntList[i].Data;
				break;

			case tbl_data_int_index.missionId1:		// つかうのゲットミッションID
				data.missionId1 = DataIntList[i].Data;
				break;

			case tbl_data_int_index.missionCount1:		// つかうのゲットミッションカウント
				data.missionCount1 = DataIntList[i].Data;
				break;

			case tbl_data_int_index.missionId2:		// つかうのげっとミッションID
				data.missionId2 = DataIntList[i].Data;
				break;

			case tbl_data_int_index.missionCount2:		// つかうのゲットミッションカウント
				data.missionCount2 = DataIntList[i].Data;
				break;

			case tbl_data_int_index.missionId3:		// いつ出るかわからないゲットミッションID
				data.missionId3 = DataIntList[i].Data;
				break;

			case tbl_data_int_index.missionCount3:		// いつ出るかわからないゲットミッションカウント
				data.missionCount3 = DataIntList[i].Data;
				break;

			case tbl_data_int_index.missionAchieveReceive:		// ミッションの達成報酬を受け取ったか
				data.missionAchieveReceive = DataIntList[i].Data;
				break;

			case tbl_data_int_index.missionStartLevel:		// ミッションが開始できるレベル
				data.missionStartLevel = DataIntList[i].Data;
				break;

			case tbl_data_int_index.catCapacityMission:		// バナーミッションによって増加した猫の最大数
				data.catCapacityMission = DataIntList[i].Data;
				break;

			case tbl_data_int_index.isStartMission:		// トレーニングに初めて行けたか
				data.isStartMission =( DataIntList[i].Data != 0)? true :false;
				break;

			case tbl_data_int_index.newestShopFlag:		// 新商品がでた時に通知を表示する
				data.newestShopFlag = DataIntList[i].Data;
				break;
			}
		}

		// String rows use the same Id-to-enum dispatch; most values are kept as text, and only
		// play time, timers and timestamps are parsed into numbers.
		List<Tbl_Data_Str> DataStrList = oRMAccess.GetDataStr();

		tbl_data_str_index indexStr = 0;

		for(int i = 0; i < DataStrList.Count; i++)
		{
			indexStr = (tbl_data_str_index)DataStrList[i].Id;
			switch(indexStr)
			{

			case tbl_data_str_index.deviceId:		// デバイスID
				data.deviceId = DataStrList[i].Data;
				break;

			case tbl_data_str_index.userName:		// ユーザー名
				data.userName = DataStrList[i].Data;
				break;

			case tbl_data_str_index.playTime:	// プレイ時間
				// double.Parse uses the current culture and throws on null, empty or malformed
				// text. An exception here or in any later Parse ends Load before instance.data is
				// replaced, leaving the previous state in place and skipping everything below.
				data.playTime = double.Parse(DataStrList[i].Data);
				break;

			case tbl_data_str_index.addChanceTimer:	// 時間回復時間
				// The timers are stored as text and parsed to float with the current culture, so
				// text written under a culture with a different decimal separator can fail to
				// parse or yield a different number.
				data.addChanceTimer = float.Parse(DataStrList[i].Data);
				break;

			case tbl_data_str_index.logoutTime:	// ログアウト時間
				// logoutTime and loginTime are parsed as 64-bit integers; text outside the long
				// range throws OverflowException and ends the load.
				data.logoutTime = long.Parse(DataStrList[i].Data);
				break;

			case tbl_data_str_index.resisteredId:	// サーバー登録済みか
				data.resisteredId = DataStrList[i].Data;
				break;

			case tbl_data_str_index.trainingStaminaTimer:	// スタミナを初めて0にする時間
				data.trainingStaminaTimer = float.Parse(DataStrList[i].Data);
				break;

			case tbl_data_str_index.dustTimer:	// ホコリタイマー
				data.dustTimer = float.Parse(DataStrList[i].Data);
				break;

			case tbl_data_str_index.collectionNum:	// 猫の獲得状態
				// Collection, dress and city fields are copied as raw strings with no checks here;
				// their format only matters to the code that later reads them from Data.
				data.collectionNum = DataStrList[i].Data;
				break;

			case tbl_data_str_index.headDress:		// 着せ替えアイテム
				data.headDress = DataStrList[i].Data;
				break;

			case tbl_data_str_index.clothesDress:	// 着せ替えアイテム
				data.clothesDress = DataStrList[i].Data;
				break;

			case tbl_data_str_index.faceDress:	// 着せ替えアイテム
				data.faceDress = DataStrList[i].Data;
				break;

			case tbl_data_str_index.stageFreeTimer:	// ステージ続きから無料使用時間
				data.stageFreeTimer = float.Parse(DataStrList[i].Data);
				break;

			case tbl_data_str_index.strokeFreeTimer:	// ストローク続きから無料使用時間
				data.strokeFreeTimer = float.Parse(DataStrList[i].Data);
				break;

			case tbl_data_str_index.collectionGachaTimer:	// ガチャ無料使用時間
				data.collectionGachaTimer = float.Parse(DataStrList[i].Data);
				break;

			case tbl_data_str_index.cityFood:	// 朝食対象の猫
				data.cityFood = DataStrList[i].Data;
				break;

			case tbl_data_str_index.cityRecipe:	// レシピ進捗
				data.cityRecipe = DataStrList[i].Data;
				break;

			case tbl_data_str_index.comment:	// コメント表示
				data.comment = DataStrList[i].Data;
				break;

			case tbl_data_str_index.extensionFloor:	// 拡張床
				data.extensionFloor = DataStrList[i].Data;
				break;

			case tbl_data_str_index.cityExpand:	// 拡大縮小
				data.cityExpand = DataStrList[i].Data;
				break;

			case tbl_data_str_index.emergencyUserName:	// 救助要請したユーザーネーム
				data.emergencyUserName = DataStrList[i].Data;
				break;

			case tbl_data_str_index.cityMenu:	// 献立
				data.cityMenu = DataStrList[i].Data;
				break;

			case tbl_data_str_index.cityCookExp:	// 料理経験値
				data.cityCookExp = DataStrList[i].Data;
				break;

			case tbl_data_str_index.collectionFood:	// 料理状態
				data.collectionFood = DataStrList[i].Data;
				break;

			case tbl_data_str_index.collectionFoodRank:	// 料理ランク
				data.collectionFoodRank = DataStrList[i].Data;
				break;

			case tbl_data_str_index.collectionRestaurantRank:	// レストランランク
				data.collectionRestaurantRank = DataStrList[i].Data;
				break;

			case tbl_data_str_index.collectionLoveRank:	// 愛情ランク
				data.collectionLoveRank = DataStrList[i].Data;
				break;

			case tbl_data_str_index.collectionCookingRank:	// 料理ランク
				data.collectionCookingRank = DataStrList[i].Data;
				break;

			case tbl_data_str_index.loginTime:	// 前日付ログインした
				data.loginTime = long.Parse(DataStrList[i].Data);
				break;

			case tbl_data_str_index.cityDecorationSeed:	// 猫以外の装飾系
				data.cityDecorationSeed = DataStrList[i].Data;
				break;

			case tbl_data_str_index.cityMission:	// ミッション
				data.cityMission = DataStrList[i].Data;
				break;
			}
		}

		if(data != null)
		{
			// Publishing happens only after both tables are read, so code that runs after this
			// point sees every field from this load together.
			instance.data = data;
		}

		// These calls come after instance.data is replaced, so any use they make of it sees this
		// load's values.
		WorldManager.LoadStageData();

		// ストーリーでなくなる場合を考慮しデビッグ用に猫を登録する
		WorldManager.InitDebugDevice();

		//=== 一時データ対応 === 2015/10/22 ===
		if(instance.data.deviceId != null && instance.data.deviceId.Length > 0)
		{
			// A non-empty saved device ID becomes the global ID first; a null or empty one leaves
			// Global.deviceId as it was.
			Global.deviceId = instance.data.deviceId;
		}

		if(oRMAccessDeviceId != null && oRMAccessDeviceId.dbManager != null)
		{
			// The separate device-ID database is read second and wins whenever it returns a
			// non-empty ID. For example, a saved "A" and a stored "B" end with Global.deviceId
			// "B", while a saved "A" and an empty result keep "A".
			string deviceId = oRMAccessDeviceId.GetDeviceId();
			if(!string.IsNullOrEmpty(deviceId))
			{
				Global.deviceId = deviceId;
			}
		}

		// The recipe and building lists are assigned before the Load helpers below run, and
		// mstItemList before LoadMstItemList, so a helper that reads these fields sees this load's
		// lists rather than older ones.
		mstRecipeList = oRMAccessMst.GetMstRecipeAll(); // レシピ情報
		buildingList = oRMAccessMst.GetMstBuildingAll(); // 設置物情報

		LoadBuildingList(); // 街情報
		LoadBuildingItem(); // 街建物情報
		LoadRestaurantOrder(); // レストランオーダー情報読み込み
		userLevelList = oRMAccessMst.GetMstUserLevelAll(); // ユーザレベル情報

		mstItemList = oRMAccessMst.GetMstItemAll(); // アイテム一覧
		LoadMstItemList(); // アイテム一覧

		LoadItemCityList(); // アイテム情報読み込み
		LoadCollectionCityList(); // コレクション情報読み込み
		LoadSaleRestTime(); // 販売所残り時間読み込み
		LoadRequestItemData(); // お願い用アイテム情報読み込み

		mstStageItemList = oRMAccessMst.GetMstStageItemAll(); // ステージアイテム
	}

	/// <summary>
	/// Writes one stage value and does nothing when the handle or its dbManager is missing, giving
	/// the caller no sign that the write was skipped.
	/// </summary>
	public void StageSave(int gameMode, int stage , int data) // ステージデータ保存
	{
		if (oRMAccess != null && oRMAccess.dbManager != null)
		{
			oRMAccess.UpdateStage(gameMode,stage,data);
		}
	}

	/// <summary>
	/// Chooses between update and insert for one integer setting by scanning dataIntList, the rows
	/// already in the table, which must be in ascending Id order. A null or empty list means no
	/// rows exist, so the value is inserted directly.
	/// </summary>
	private void InsertAndUpdateInt(ref List<Tbl_Data_Int> dataIntList, int itemId, int data) {
		if(dataIntList == null || dataIntList.Count <= 0) {
			oRMAccess.InsertDataInt2(itemId, data);
			return;
		}

		// Caching max is sound only because the loop returns right after RemoveAt and never reads
		// past the shortened list.
		for(int index = 0, max = dataIntList.Count; index < max; index++){
			// Null entries are stepped over rather than ending the scan.
			if(dataIntList[index] == null) continue;
			if(dataIntList[index].Id == itemId) {
				// A match updates the row and removes it from the caller's list, so later calls
				// for other ids scan fewer entries; for example, Ids [1,2,5] with itemId 2 update
				// row 2 and leave [1,5].
				oRMAccess.UpdateDataInt2(itemId, data);
				dataIntList.RemoveAt(index);
				return;
			}
			else if(dataIntList[index].Id > itemId) {
				oRMAccess.InsertDataInt2(itemId, data);
				return;
			}
		}
	}

	/// <summary>
	/// Same decision as InsertAndUpdateInt, but for the string table: the same ascending-order
	/// requirement applies, and matched rows are removed from the caller's list in the same way.
	/// </summary>
	private void InsertAndUpdateStr(ref List<Tbl_Data_Str> dataStrList, int itemId, string data) {
		if(dataStrList == null || dataStrList.Count <= 0) {
			oRMAccess.InsertDataStr2(itemId, data);
			return;
		}

		for(int index = 0, max = dataStrList.Count; index < max; index++){
			if(dataStrList[index] == null) continue;
			if(dataStrList[index].Id == itemId) {
				oRMAccess.UpdateDataStr2(itemId, data);
				dataStrList.RemoveAt(index);
				return;
			}
			else if(dataStrList[index].Id > itemId) {
				oRMAccess.InsertDataStr2(itemId, data);
				return;
			}
		}
	}

	/// <summary>
	/// Parameterless entry point that forwards to the bool overload, always passing true.
	/// </summary>
	public void Save() // セーブ
	{
		Save(true);
	}
}
