/*
 * Drives one stage button on the stage-select map. Init first fills the digit sprites and picks
 * the icon image (cat, event reward, special or numbered frame). It then sets lock and clear state
 * from the world's star list, shows up to three stars, and in normal mode pins stages 1 and 2 of
 * each 400-stage block to fixed spots. The order matters: InitLock reads catFlag and openFlag set
 * by InitStageIndex, and InitStar reads unlockFlag set by InitLock. A tap on an unlocked icon
 * reaches LoadStage through the TouchMessage wired in InitLock, and SetStageData pushes stageIndex
 * into WorldManager.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ステージアイコンの見た目と、遷移の制御
/// </summary>
public class StageIcon : MonoBehaviour
{
	public StageSelectManager stageSelectManager;
	public StageMapManager stageMapManager;
	public UIDragCamera dragCamera;
	/// <summary>
	/// 1-based stage number; it drives the digits, the star list lookups (entry stageIndex - 1) and
	/// the cat and reward matching.
	/// </summary>
	public int stageIndex;
	public int imageIndex;
	/// <summary>
	/// num1 holds the ones digit and is the rightmost sprite; num2, num3 and num4 hold tens,
	/// hundreds and thousands, and num4 is null-checked at every use.
	/// </summary>
	public UISprite num1;
	public UISprite num2;
	public UISprite num3;
	public UISprite num4;
	public UISprite sprite;
	public bool catFlag = false;
	public int catNo = 1;
	/// <summary>
	/// Set by InitStageIndex for cat stages; while false on a cat stage, InitLock paints the icon
	/// black, except on stage 1.
	/// </summary>
	public bool openFlag = false;
	public bool treasureFlag = false;
	public string descriptionText;
	public BuyDiamondWindow.Category treasureCategory;
	public int treasureId;
	public int treasureNum;

	public UISprite lockIcon;
	private bool clearFlag = false;
	/// <summary>
	/// True for stage 1 or when the previous stage has at least one star; the star display and the
	/// tap wiring both follow it.
	/// </summary>
	public bool unlockFlag {get; private set;}
	public UISprite star1;
	public UISprite star2;
	public UISprite star3;
	public int starTotal {get; private set;}

	/// <summary>
	/// Localization key taken from the cat master or the event reward; when empty,
	/// GetDescriptionText falls back to descriptionText.
	/// </summary>
	private string descriptionTextId = string.Empty;

	/// <summary>
	/// Normal-mode positions for stages 1 and 2 themselves; the two below serve 401, 402, 801 and
	/// so on (see InitStageOneIcon).
	/// </summary>
	private Vector3 StageOnePositionDefault = new Vector3(-49.0f, -401f, 0f);
	private Vector3 StageTwoPositionDefault = new Vector3(88.0f, -357f, 0f);
	private Vector3 StageOnePosition = new Vector3(227.0f, -519.0f, 0f);
	private Vector3 StageTwoPosition = new Vector3(116.0f, -414.0f, 0f);

	private void Start()
	{
		
	}

	public void Init()
	{
		InitStageIndex();
		InitLock();
		InitStar();
		InitStageOneIcon();
	}

	/// <summary>
	/// Refreshes only the digits and icon image; lock, stars and position from the last Init stay
	/// as they were.
	/// </summary>
	public void ResetIcon()
	{
		InitStageIndex();
	}

	private void LoadStage()
	{
		// The static ReadyActive flag lets only one ready window open across all icons; it is set
		// before OpenReadyWindow, so any later tap returns here while it stays set.
		if (StageSelectManager.ReadyActive == true)
		{
			return;
		}
		StageSelectManager.ReadyActive = true;
		stageSelectManager.OpenReadyWindow(this, null);
	}

	public void SetStageData()
	{
		WorldManager.SetStageNumber(stageIndex);
		// Example: stage 12 gives "StageSelect_" + stage name + "_12".
		stageSelectManager.playAnalyticsButton.label = "StageSelect_" + WorldManager.GetStageName() + "_" + stageIndex;
		stageMapManager.MoveCatIconPoint(transform.localPosition);
	}

	private void Num4SetActive(bool active)
	{
		if (num4 != null)
		{
			num4.gameObject.SetActive(active);
		}
	}

	/// <summary>
	/// Besides the digits, this resets catFlag and openFlag and picks the icon sprite for the world
	/// mode; InitLock relies on those flags, so this has to run first.
	/// </summary>
	private void InitStageIndex()
	{
		//ステージ数 > 表示ステージ数なら非表示にする
		if (stageIndex > WorldManager.GetStageTotal())
		{
			gameObject.SetActive(false);
			return;
		}
		gameObject.SetActive(true);

		// Digits are centered on x = 0, 24 units apart; e.g. 47 puts num2 at -12 and num1 at 12,
		// and three digits sit at -24, 0, 24.
		if (stageIndex < 10)
		{
			Num4SetActive(false);
			num3.gameObject.SetActive(false);
			num2.gameObject.SetActive(false);
			num1.gameObject.SetActive(true);

			// y and z are read from num1 before num1 moves, so every digit keeps num1's current
			// height and depth.
			num1.transform.localPosition = new Vector3(0f, num1.transform.localPosition.y, num1.transform.localPosition.z);
		}
		else if (stageIndex < 100)
		{
			Num4SetActive(false);
			num3.gameObject.SetActive(false);
			num2.gameObject.SetActive(true);
			num1.gameObject.SetActive(true);

			num2.transform.localPosition = new Vector3(-12f, num1.transform.localPosition.y, num1.transform.localPosition.z);
			num1.transform.localPosition = new Vector3(12f, num1.transform.localPosition.y, num1.transform.localPosition.z);
		}
		else if (stageIndex < 1000)
		{
			Num4SetActive(false);
			num3.gameObject.SetActive(true);
			num2.gameObject.SetActive(true);
			num1.gameObject.SetActive(true);

			num3.transform.localPosition = new Vector3(-24f, num1.transform.localPosition.y, num1.transform.localPosition.z);
			num2.transform.localPosition = new Vector3(0f, num1.transform.localPosition.y, num1.transform.localPosition.z);
			num1.transform.localPosition = new Vector3(24f, num1.transform.localPosition.y, num1.transform.localPosition.z);
		}
		else
		{
			Num4SetActive(true);
			num3.gameObject.SetActive(true);
			num2.gameObject.SetActive(true);
			num1.gameObject.SetActive(true);
			if (num4 != null)
			{
				num4.transform.localPosition = new Vector3(-36f, num1.transform.localPosition.y, num1.transform.localPosition.z);
			}
			num3.transform.localPosition = new Vector3(-12f, num1.transform.localPosition.y, num1.transform.localPosition.z);
			num2.transform.localPosition = new Vector3(12f, num1.transform.localPosition.y, num1.transform.localPosition.z);
			num1.transform.localPosition = new Vector3(36f, num1.transform.localPosition.y, num1.transform.localPosition.z);
		}

		// Peels digits from the right: 47 sets num1 to "num_7", then num2 to "num_4", then stops
		// at 0; sprites of unused higher digits keep old names but are hidden above.
		int remainingDigits = stageIndex;
		if (remainingDigits > 0)
		{
			num1.spriteName = "num_" + (remainingDigits % 10);
			remainingDigits /= 10;
		}
		if (remainingDigits > 0)
		{
			num2.spriteName = "num_" + (remainingDigits % 10);
			remainingDigits /= 10;
		}
		if (remainingDigits > 0)
		{
			num3.spriteName = "num_" + (remainingDigits % 10);
			remainingDigits /= 10;
		}
		if (num4 != null && remainingDigits > 0)
		{
			num4.spriteName = "num_" + (remainingDigits % 10);
			remainingDigits /= 10;
		}

		//--通常ステージのとき
		catFlag = false;
		// Both flags are cleared on every call, so a second call starts with no cat state.
		openFlag = false;
		if (WorldManager.worldMode == WorldManager.Mode.Normal)
		{
			//ネコ出現ステージが表示されているか
			if (MainManager.instance.catFlag == true)
			{
				catNo = 1;
				// The first master cat whose stage_no equals stageIndex wins; openFlag turns true
				// only if the player's record for that cat has state04 of 0 or 100 and above.
				for (int i = 0, max = SaveData.instance.mst_catList.Count; i < max; ++i)
				{
					if (SaveData.instance.mst_catList[i] == null)
					{
						continue;
					}
					if (SaveData.instance.mst_catList[i].stage_no == stageIndex)
					{
						catFlag = true;
						catNo = SaveData.instance.mst_catList[i].image_id;
						descriptionTextId = SaveData.instance.mst_catList[i].description;
						for (int j = 0, userCatCount = SaveData.instance.tbl_user_catList.Count; j < userCatCount; j++)
						{
							if (SaveData.instance.tbl_user_catList[j] == null)
							{
								continue;
							}
							if (SaveData.instance.tbl_user_catList[j].item_id == SaveData.instance.mst_catList[i].image_id)
							{
								//state 0:未開放,1:購入可.2:開放済,99:購入不能のどれか
								if (SaveData.instance.tbl_user_catList[j].state04 == 0 || SaveData.instance.tbl_user_catList[j].state04 >= 100)
								{
									openFlag = true;
									break;
								}
							}
						}
						break;
					}
				}
			}

			//ネコステージの時は猫画像表示
			if (catFlag == true)
			{
				// Cat art is set to z = 100 and squared to its own height, so a 120-high sprite
				// becomes 120 by 120.
				BuyDiamondWindow.SetSpriteName(sprite, BuyDiamondWindow.Category.Cat, catNo, false);
				sprite.transform.localPosition = new Vector3(sprite.transform.localPosition.x, sprite.transform.localPosition.y, 100f);
				sprite.SetDimensions((int)sprite.height, (int)sprite.height);
			}
			//異次元ステージの場合はナゾのアイコン
			else if (stageIndex == 35 || stageIndex == 60 || stageIndex > 60 && ((stageIndex - 60) % 15) == 0)
			{
				sprite.atlas = MainManager.instance.catAtlasList.normalSprite.atlas;
				sprite.spriteName = "frame_6_stage_lock";
				sprite.MakePixelPerfect();
			}
			//通常のアイコン設定
			else
			{
				sprite.atlas = MainManager.instance.catAtlasList.normalSprite.atlas;
				sprite.spriteName = "frame_6_" + imageIndex;
				// Plain frames are forced to 110 by 120 rather than their native sprite size.
				sprite.SetDimensions(110, 120);
			}
		}
		//--イベントステージのとき
		else if (StageData.OldMapEventFlag == true)
		{
			catNo = 1;
			// With no reward data the method returns here and the sprite keeps its previous image.
			if (EventRankingManager.eventReward == null || EventRankingManager.eventReward.EventRewardBeanList == null)
			{
				return;
			}
			for (int i = 0, max = EventRankingManager.eventReward.EventRewardBeanList.Length; i < max; ++i)
			{
				if (EventRankingManager.eventReward.EventRewardBeanList[i] == null)
				{
					continue;
				}
				// A reward whose ptNeededEnd equals stageIndex is shown on this icon; only the
				// first match is used.
				if (EventRankingManager.eventReward.EventRewardBeanList[i].ptNeededEnd == stageIndex)
				{
					treasureCategory = (BuyDiamondWindow.Category)EventRankingManager.eventReward.EventRewardBeanList[i].presentCatId;
					treasureId = EventRankingManager.eventReward.EventRewardBeanList[i].presentId;
					treasureNum = EventRankingManager.eventReward.EventRewardBeanList[i].presentVolume;
					treasureFlag = true;
					BuyDiamondWindow.SetSpriteName(sprite, treasureCategory, EventRankingManager.eventReward.EventRewardBeanList[i].presentId, false);
					sprite.SetDimensions((int)sprite.height, (int)sprite.height);
					if (treasureCategory == BuyDiamondWindow.Category.Cat)
					{
						sprite.transform.localPosition = new Vector3(sprite.transform.localPosition.x, sprite.transform.localPosition.y, 100f);
					}
					//ネコステージの場合ネコの時
					if (treasureCategory == BuyDiamondWindow.Category.Cat)
					{
						catFlag = true;
						catNo = EventRankingManager.eventReward.EventRewardBeanList[i].presentId;
						// Event cat stages use the fixed key "396", and openFlag is set if the
						// player owns the cat at all, whatever its state04.
						descriptionTextId = "396";
						//所持しているネコか
						for (int j = 0, userCatCount = SaveData.instance.tbl_user_catList.Count; j < userCatCount; j++)
						{
							if (SaveData.instance.tbl_user_catList[j] == null)
							{
								continue;
							}
							if (SaveData.instance.tbl_user_catList[j].item_id == catNo)
							{
								openFlag = true;
								break;
							}
						}
					}

					break;
				}
			}
		}
		//--難しいステージのととき
		else if (WorldManager.worldMode == WorldManager.Mode.Difficult)
		{
			//ネコ出現ステージが表示されているか
			if (MainManager.instance.catFlag == true)
			{
				catNo = 1;
				for (int i = 0, max = SaveData.instance.mst_catList.Count; i < max; i++)
				{
					if (SaveData.instance.mst_catList[i] == null)
					{
						continue;
					}
					// Difficult stages match master entries by stage_no minus 2000, so stage_no
					// 2015 belongs to icon 15.
					if (SaveData.instance.mst_catList[i].stage_no - 2000 == stageIndex)
					{
						catFlag = true;
						catNo = SaveData.instance.mst_catList[i].image_id;
						descriptionTextId = SaveData.instance.mst_catList[i].description;
						for (int j = 0, userCatCount = SaveData.instance.tbl_user_catList.Count; j < userCatCount; j++)
						{
							if (SaveData.instance.tbl_user_catList[j] == null)
							{
								continue;
							}
							if (SaveData.instance.tbl_user_catList[j].item_id == SaveData.instance.mst_catList[i].image_id)
							{
								//state 0:未開放,1:購入可.2:開放済,99:購入不能のどれか
								if (SaveData.instance.tbl_user_catList[j].state04 == 0 || SaveData.instance.tbl_user_catList[j].state04 >= 100)
								{
									openFlag = true;
									break;
								}
							}
						}
						break;
					}
				}
			}

			//ネコステージの場合ネコの時
			if (catFlag == true)
			{
				BuyDiamondWindow.SetSpriteName(sprite, BuyDiamondWindow.Category.Cat, catNo, false);
				// Unlike the normal branch this adds 100 to z instead of setting it, so the result
				// depends on the sprite's current depth.
				sprite.transform.localPosition += Vector3.forward * 100;
				sprite.SetDimensions((int)sprite.height, (int)sprite.height);
			}
		}
	}

	private void InitLock()
	{
		// Entry k of the star list holds the stars of stage k + 1; indices outside the list leave
		// the flags at their defaults.
		List<int> clearStageList = WorldManager.GetStageStars();
		int stageStarsCount = WorldManager.GetStageStarsCount();

		sprite.color = Color.white;

		//ロックチェック
		unlockFlag = false;
		// Stage 1 is always open; for stage 5 the unlock comes from clearStageList[3], the stars
		// of stage 4.
		unlockFlag = unlockFlag || stageIndex == 1;
		if ((stageIndex - 1 - 1) >= 0 && (stageIndex - 1 - 1) < stageStarsCount) { //1つ前のステージをクリアしているか
			unlockFlag = clearStageList[stageIndex - 1 - 1] > 0;
		}

		//クリアチェック
		clearFlag = false;
		if ((stageIndex - 1) >= 0 && (stageIndex - 1) < stageStarsCount) { //クリアしているか
			clearFlag = clearStageList[stageIndex - 1] > 0;
		}

		if (unlockFlag)
		{
			lockIcon.gameObject.SetActive(false);
			//ロックが開いていたら押せるようにする
			TouchMessage touchMessage = GetComponent<TouchMessage>();
			if (touchMessage != null)
			{
				touchMessage.onClickFlag = true;
				if (touchMessage.sendObjects.Count <= 0)
				{
					touchMessage.sendObjects.Add(new TouchMessage.SendObject());
				}
				touchMessage.sendObjects[0].sendObject = gameObject;
				touchMessage.sendObjects[0].methodName = "LoadStage";
			}
		}
		else
		{
			// Locked icons get a black sprite, hidden digits (overriding what InitStageIndex
			// turned on) and taps switched off.
			lockIcon.gameObject.SetActive(true);
			//鍵がかかっていたら色を黒にする
			sprite.color = Color.black;
			//鍵がかかっていたら文字を全て消す
			num1.gameObject.SetActive(false);
			num2.gameObject.SetActive(false);
			num3.gameObject.SetActive(false);
			if (num4 != null)
			{
				num4.gameObject.SetActive(false);
			}
			TouchMessage touchMessage = GetComponent<TouchMessage>();
			if (touchMessage != null)
			{
				touchMessage.onClickFlag = false;
			}
		}

		//未開放の猫ステージは真っ黒にする
		if (catFlag == true && openFlag == false && stageIndex != 1){
			// A cat stage whose cat is not open is blacked out even when unlocked.
			sprite.color = Color.black;
		}

	}

	private void InitStar()
	{
		List<int> clearStageList = WorldManager.GetStageStars();
		int stageStarsCount = WorldManager.GetStageStarsCount();

		starTotal = 0;
		// starTotal is the raw entry for this stage; e.g. 2 gives star1 and star2 "star_1" and
		// star3 "star_2".
		if (stageIndex - 1 < stageStarsCount)
		{
			starTotal = clearStageList[stageIndex - 1];
		}
		if (unlockFlag)
		{
			//星の色
			star1.spriteName = (starTotal < 1) ? "star_2" : "star_1";
			star2.spriteName = (starTotal < 2) ? "star_2" : "star_1";
			star3.spriteName = (starTotal < 3) ? "star_2" : "star_1";
		}
		//星が開いていなかったら非表示
		star1.gameObject.SetActive(unlockFlag);
		star2.gameObject.SetActive(unlockFlag);
		star3.gameObject.SetActive(unlockFlag);
	}

	public string GetDescriptionText()
	{
		// A set key takes priority and overwrites descriptionText with the localized text;
		// otherwise the serialized descriptionText is returned as is.
		if (string.IsNullOrEmpty(descriptionTextId) == false)
		{
			descriptionText = LocalizationCustom.Get(descriptionTextId, LocalizationCustom.LocalizeType.Normal);
		}
		return descriptionText;
	}

	private void InitStageOneIcon()
	{
		// Only normal mode is repositioned; stage 401 gives 401 % 400 == 1 and takes
		// StageOnePosition, while stage 1 itself uses the Default pair.
		if (WorldManager.worldMode != WorldManager.Mode.Normal)
		{
			return;
		}
		if (this.stageIndex == 1)
		{
			base.transform.localPosition = this.StageOnePositionDefault;
		}
		else if (this.stageIndex == 2)
		{
			base.transform.localPosition = this.StageTwoPositionDefault;
		}
		else if (this.stageIndex % 400 == 1)
		{
			base.transform.localPosition = this.StageOnePosition;
		}
		else if (this.stageIndex % 400 == 2)
		{
			base.transform.localPosition = this.StageTwoPosition;
		}
	}
}
