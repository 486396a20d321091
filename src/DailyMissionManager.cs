/*
 * Runs a daily set of three missions drawn from the mission table and tracks their progress in
 * SaveData. Rewards are granted once per day for reaching one, two or three cleared missions.
 * AddMissionProgress, GetClearCount and Initialize call CheckDate first. On a new local day, it
 * redraws the slots from missions the player can currently do and resets the received-reward bits
 * before anything is read or added. Open and Initialize rebuild pooled rows from the saved slots.
 * GetReward sets bits, grants items, logs, saves and refreshes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// デイリーミッション
/// 毎日ミッションの種類から3つを選び、プレイで進捗を加算し、クリアしたミッション数に応じた報酬を1回ずつ受け取れる
/// 保存は SaveData の missionId1～3（種類）、missionCount1～3（進捗）、missionAchieveReceive（受取済み報酬のビット）
/// </summary>
public class DailyMissionManager : MonoBehaviour
{
	/// <summary>
	/// ミッション種別（1～6は料理カテゴリ Mst_Recipe.CookingCategory）
	/// </summary>
	public enum MissionType
	{
		None = 0,
		/// <summary>
		/// Values 1 to 6 are passed directly as cooking category numbers, so they must keep
		/// matching the recipe categories.
		/// </summary>
		Cooking1 = 1,		//料理カテゴリ1を作る
		Cooking2 = 2,		//料理カテゴリ2を作る
		Cooking3 = 3,		//料理カテゴリ3を作る
		Cooking4 = 4,		//料理カテゴリ4を作る
		Cooking5 = 5,		//料理カテゴリ5を作る
		Cooking6 = 6,		//料理カテゴリ6を作る
		BabyRoomFood,		//ベビールームでごはんをあげる
		UseCoin,			//コインを使う
		GetExp,				//経験値を得る
		PostRequest,		//おねがいを送る
		RestaurantOrder,	//レストランの注文を届ける
		SendStamp,			//スタンプを送る
		FortuneTelling,		//占いをする
		/// <summary>
		/// Max serves only as the upper bound for the range check in AddMissionProgress.
		/// </summary>
		Max
	}

	/// <summary>
	/// ミッション情報
	/// </summary>
	public class Mission
	{
		/// <summary>
		/// 種別
		/// </summary>
		public MissionType missionType;
		/// <summary>
		/// 必要回数
		/// </summary>
		public int needCount;

		public Mission(MissionType missionType, int needCount)
		{
			this.missionType = missionType;
			this.needCount = needCount;
		}
	}

	/// <summary>
	/// 報酬情報
	/// </summary>
	public class MissionReward
	{
		/// <summary>
		/// ID（必要なクリアミッション数）
		/// </summary>
		public int id;
		/// <summary>
		/// 報酬カテゴリ
		/// </summary>
		public BuyDiamondWindow.Category rewardCategory;
		/// <summary>
		/// 報酬項目No
		/// </summary>
		public int rewardId;
		/// <summary>
		/// 報酬個数
		/// </summary>
		public int rewardVolume;

		public MissionReward(int id, BuyDiamondWindow.Category rewardCategory, int rewardId, int rewardVolume)
		{
			this.id = id;
			this.rewardCategory = rewardCategory;
			this.rewardId = rewardId;
			this.rewardVolume = rewardVolume;
		}
	}

	/// <summary>
	/// 1日のミッション数
	/// </summary>
	public const int MissionNum = 3;

	/// <summary>
	/// 開放チュートリアル番号（街ミッションと同じ、チュートリアル完了後）
	/// </summary>
	private const int OpenTutorial = 21;

	/// <summary>
	/// ミッションの日付の保存キー
	/// </summary>
	private const string MissionDateKey = "DailyMissionDate";

	/// <summary>
	/// ミッションリスト
	/// </summary>
	public static readonly List<Mission> MissionList = new List<Mission>()
	{
		new Mission(MissionType.Cooking1, 3),
		new Mission(MissionType.Cooking2, 3),
		new Mission(MissionType.Cooking3, 3),
		new Mission(MissionType.Cooking4, 3),
		new Mission(MissionType.Cooking5, 3),
		new Mission(MissionType.Cooking6, 3),
		new Mission(MissionType.BabyRoomFood, 3),
		new Mission(MissionType.UseCoin, 1000),
		new Mission(MissionType.GetExp, 100),
		new Mission(MissionType.PostRequest, 1),
		new Mission(MissionType.RestaurantOrder, 3),
		new Mission(MissionType.SendStamp, 1),
		new Mission(MissionType.FortuneTelling, 1),
	};

	/// <summary>
	/// 報酬リスト（クリアしたミッション数ごと）
	/// </summary>
	public static readonly List<MissionReward> MissionRewardList = new List<MissionReward>()
	{
		new MissionReward(1, BuyDiamondWindow.Category.Coin, 10, 300),
		new MissionReward(2, BuyDiamondWindow.Category.LifeUp, 2, 1),
		new MissionReward(3, BuyDiamondWindow.Category.Diamond, 7, 3),
	};

	/// <summary>
	/// 種別からデータを取得
	/// </summary>
	public static Mission GetMission(MissionType missionType)
	{
		// Linear search returning the first entry of the type; None, Max and the 0 written into
		// empty slots have no entry and give null.
		for (int i = 0, iMax = MissionList.Count; i < iMax; ++i)
		{
			if (MissionList[i].missionType == missionType)
			{
				return MissionList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// 指定ミッションに進捗を加算
	/// </summary>
	/// <param name="missionType">種別</param>
	/// <param name="count">加算数</param>
	public static void AddMissionProgress(MissionType missionType, int count)
	{
		if (SaveData.instance == null || SaveData.instance.data == null)
		{
			return;
		}

		// チュートリアル完了前
		if (SaveData.instance.data.tutorial < OpenTutorial)
		{
			return;
		}

		// Rejects None, Max, out-of-range values and non-positive counts before touching the date
		// or the save data.
		if (missionType <= MissionType.None || missionType >= MissionType.Max || count <= 0)
		{
			return;
		}

		// Must run before the slots are read, so progress lands on today's missions and not
		// yesterday's.
		CheckDate();

		int[] ids = SaveData.instance.data.missionIds;
		int[] counts = SaveData.instance.data.missionCounts;
		for (int i = 0; i < MissionNum; i++)
		{
			// Chosen types are unique within a day, but every slot is still checked.
			if (ids[i] != (int)missionType)
			{
				continue;
			}
			Mission mission = GetMission(missionType);
			if (mission == null || counts[i] >= mission.needCount)
			{
				continue;
			}
			// Clamped to the required count: UseCoin needs 1000, so 800 plus 500 stores 1000 and
			// triggers the save below.
			int nowCount = Math.Min(counts[i] + count, mission.needCount);
			SetMission(i, ids[i], nowCount);

			// 達成したら保存
			if (nowCount >= mission.needCount)
			{
				// Partial progress is written to the data but saved here only when a mission
				// completes.
				SaveData.instance.Save();
			}
		}
	}

	/// <summary>
	/// クリアしたミッション数
	/// </summary>
	public static int GetClearCount()
	{
		// Requires SaveData to be loaded; CheckDate may redraw and zero the slots before counting.
		CheckDate();

		int clear = 0;
		int[] ids = SaveData.instance.data.missionIds;
		int[] counts = SaveData.instance.data.missionCounts;
		for (int i = 0; i < MissionNum; i++)
		{
			// Empty slots hold 0, which GetMission maps to null, so they never count as cleared.
			Mission mission = GetMission((MissionType)ids[i]);
			if (mission != null && counts[i] >= mission.needCount)
			{
				clear++;
			}
		}
		return clear;
	}

	/// <summary>
	/// 報酬を受け取り済みか
	/// </summary>
	public static bool CheckReceive(MissionReward reward)
	{
		// Reward id n uses bit n-1, so ids 1, 2 and 3 test masks 1, 2 and 4, and a reward id must
		// be at least 1.
		int bit = 1 << (reward.id - 1);
		return (SaveData.instance.data.missionAchieveReceive & bit) == bit;
	}

	/// <summary>
	/// 日付が変わっていたら今日のミッションを選び直す
	/// </summary>
	private static void CheckDate()
	{
		string today = DateTime.Now.ToString("yyyyMMdd");
		// Also redraws when slot 1 is empty, so a day that found nothing eligible retries on every
		// call until something becomes available.
		if (PlayerPrefs.GetString(MissionDateKey, string.Empty) == today && SaveData.instance.data.missionId1 > 0)
		{
			return;
		}
		// The day string is stored as yyyyMMdd from local time, so changing the device clock or
		// time zone can trigger a redraw.
		PlayerPrefs.SetString(MissionDateKey, today);

		// 今できるミッションから重複無しで選ぶ
		List<Mission> pool = new List<Mission>();
		for (int i = 0, iMax = MissionList.Count; i < iMax; ++i)
		{
			if (CheckEnable(MissionList[i].missionType))
			{
				pool.Add(MissionList[i]);
			}
		}
		for (int i = 0; i < MissionNum; i++)
		{
			int id = 0;
			if (pool.Count > 0)
			{
				// Drawing without replacement keeps the three missions distinct. With fewer than
				// three eligible, the remaining slots get 0 and stay empty.
				int index = UnityEngine.Random.Range(0, pool.Count);
				id = (int)pool[index].missionType;
				pool.RemoveAt(index);
			}
			SetMission(i, id, 0);
		}
		// A new set also clears all received-reward bits, so each reward can be taken once per
		// day.
		SaveData.instance.data.missionAchieveReceive = 0;
		SaveData.instance.Save();
	}

	/// <summary>
	/// 今進められるミッションか
	/// </summary>
	private static bool CheckEnable(MissionType missionType)
	{
		switch (missionType)
		{
			case MissionType.BabyRoomFood:
				return BabyroomManager.CheckLevel;
			case MissionType.PostRequest:
			case MissionType.SendStamp:
				// おねがいもスタンプもフレンド機能のレベルから
				return FriendManager.CheckFriendLevel();
			case MissionType.Cooking1:
			case MissionType.Cooking2:
			case MissionType.Cooking3:
			case MissionType.Cooking4:
			case MissionType.Cooking5:
			case MissionType.Cooking6:
				// そのカテゴリの厨房を持っていて、解放済みのレシピがある（NeedLevel はカテゴリ内の料理レベルで街のレベルではない）
				if (!CheckKitchen((int)missionType))
				{
					return false;
				}
				List<Mst_Recipe> recipeList = SaveData.instance.GetRecipeFromCookingCategory((int)missionType);
				for (int i = 0, iMax = recipeList.Count; i < iMax; ++i)
				{
					if (recipeList[i] != null && SaveData.instance.GetItemCityNum(ORMAccessMst.MstItemCategory.recipe, recipeList[i].id) != 0)
					{
						return true;
					}
				}
				return false;
			default:
				// Coin use, experience, restaurant orders and fortune telling are always eligible.
				return true;
		}
	}

	/// <summary>
	/// その料理カテゴリの厨房を持っているか（手放したものは除く）
	/// </summary>
	private static bool CheckKitchen(int recipeCategory)
	{
		List<Tbl_User_Item> kitchens = SaveData.instance.oRMAccess.GetDataItemList(ORMAccess.CategoryType.Kitchen);
		for (int i = 0, iMax = kitchens.Count; i < iMax; ++i)
		{
			Mst_Building building = SaveData.instance.GetMstBuilding(ORMAccessMst.BuildingCategory.kitchen, kitchens[i].item_id);
			// Kitchens flagged as sold are ignored even when their building matches the category.
			if (building != null && building.recipe_category == recipeCategory && kitchens[i].use_flag != (int)ORMAccess.UseFlagType.Sell)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// ミッション枠に書き込む
	/// </summary>
	private static void SetMission(int index, int id, int count)
	{
		// An index outside 0 to 2 writes nothing.
		switch (index)
		{
			case 0:
				SaveData.instance.data.missionId1 = id;
				SaveData.instance.data.missionCount1 = count;
				break;
			case 1:
				SaveData.instance.data.missionId2 = id;
				SaveData.instance.data.missionCount2 = count;
				break;
			case 2:
				SaveData.instance.data.missionId3 = id;
				SaveData.instance.data.missionCount3 = count;
				break;
		}
	}

	/// <summary>
	/// ミッション一覧ウィンドウ
	/// </summary>
	[SerializeField]
	private MessageWindow listWindow;

	/// <summary>
	/// ミッション項目の原本
	/// </summary>
	[SerializeField]
	private DailyMissionItem missionItemBase;

	/// <summary>
	/// ミッション項目の並び
	/// </summary>
	[SerializeField]
	private UIGrid missionGrid;

	/// <summary>
	/// 報酬項目の原本
	/// </summary>
	[SerializeField]
	private DailyMissionRewardItem rewardItemBase;

	/// <summary>
	/// 報酬項目の並び
	/// </summary>
	[SerializeField]
	private UIGrid rewardGrid;

	/// <summary>
	/// 受け取るボタン
	/// </summary>
	[SerializeField]
	private GameObject rewardButton;

	/// <summary>
	/// 報酬受取ウインドウ
	/// </summary>
	[SerializeField]
	private MessageWindow rewardWindow;

	/// <summary>
	/// 報酬受取ウインドウのスプライト
	/// </summary>
	[SerializeField]
	private UISprite rewardSprite;

	/// <summary>
	/// 報酬受取ウインドウの個数
	/// </summary>
	[SerializeField]
	private UILabel rewardLabel;

	/// <summary>
	/// Row objects are cloned once and reused on every Initialize, so these lists only grow.
	/// </summary>
	private List<DailyMissionItem> missionItemList = new List<DailyMissionItem>();
	private List<DailyMissionRewardItem> rewardItemList = new List<DailyMissionRewardItem>();

	/// <summary>
	/// ウィンドウを開く
	/// </summary>
	public void Open()
	{
		// 開放前は無効
		if (SaveData.instance.data.tutorial < OpenTutorial)
		{
			// Uses the same tutorial threshold as AddMissionProgress, so the window and progress
			// tracking open together.
			return;
		}

		Initialize();

		if (listWindow != null)
		{
			listWindow.openFlag = true;
		}
	}

	/// <summary>
	/// 一覧の表示
	/// </summary>
	private void Initialize()
	{
		CheckDate();

		// ミッション
		int[] ids = SaveData.instance.data.missionIds;
		int[] counts = SaveData.instance.data.missionCounts;
		if (missionItemBase != null)
		{
			// The template is shown only while rows are cloned and filled. It is hidden again at
			// the end, so it never appears as a row itself.
			missionItemBase.gameObject.SetActive(true);
			int row = 0;
			for (int i = 0; i < MissionNum; i++)
			{
				Mission mission = GetMission((MissionType)ids[i]);
				if (mission == null)
				{
					// Empty slots are skipped, so rows are packed: with slot 2 empty, slot 3 fills
					// row 2 and row 3 is hidden.
					continue;
				}
				if (missionItemList.Count <= row)
				{
					DailyMissionItem item = Instantiate(missionItemBase) as DailyMissionItem;
					item.transform.SetParent(missionItemBase.transform.parent, false);
					missionItemList.Add(item);
				}
				missionItemList[row].Initialize(ids[i], counts[i], mission.needCount);
				missionItemList[row].gameObject.SetActive(true);
				row++;
			}
			// Rows left over from an earlier, larger set are hidden rather than destroyed.
			for (int i = row, iMax = missionItemList.Count; i < iMax; i++)
			{
				missionItemList[i].gameObject.SetActive(false);
			}
			missionItemBase.gameObject.SetActive(false);
			if (missionGrid != null)
			{
				missionGrid.Reposition();
			}
		}

		// 報酬
		int clear = GetClearCount();
		bool canReceive = false;
		if (rewardItemBase != null)
		{
			rewardItemBase.gameObject.SetActive(true);
			for (int i = 0, iMax = MissionRewardList.Count; i < iMax; i++)
			{
				if (rewardItemList.Count <= i)
				{
					DailyMissionRewardItem item = Instantiate(rewardItemBase) as DailyMissionRewardItem;
					item.transform.SetParent(rewardItemBase.transform.parent, false);
					rewardItemList.Add(item);
				}
				rewardItemList[i].Initialize(MissionRewardList[i], CheckReceive(MissionRewardList[i]));
				rewardItemList[i].gameObject.SetActive(true);
			}
			rewardItemBase.gameObject.SetActive(false);
			if (rewardGrid != null)
			{
				rewardGrid.Reposition();
			}
		}
		for (int i = 0, iMax = MissionRewardList.Count; i < iMax; i++)
		{
			// The button shows when any reward's required count is reached and its bit is unset,
			// for example clear 2 with only reward 1 taken.
			if (MissionRewardList[i].id <= clear && !CheckReceive(MissionRewardList[i]))
			{
				canReceive = true;
			}
		}
		if (rewardButton != null)
		{
			rewardButton.SetActive(canReceive);
		}
	}

	/// <summary>
	/// クリア数に達した未受取の報酬を受け取る
	/// </summary>
	public void GetReward()
	{
		int clear = GetClearCount();
		MissionReward lastReward = null;
		for (int i = 0, iMax = MissionRewardList.Count; i < iMax; i++)
		{
			MissionReward reward = MissionRewardList[i];
			// Every reward whose count is reached and that has not yet been taken is granted in
			// this one call.
			if (reward.id > clear || CheckReceive(reward))
			{
				continue;
			}

			// 受取フラグ（先に立てて二重受取を防ぐ）
			SaveData.instance.data.missionAchieveReceive |= 1 << (reward.id - 1);

			// 報酬付与
			BuyDiamondWindow.GetItem(reward.rewardCategory, reward.rewardId, reward.rewardVolume, 0, false);

			// ログ登録
			BuyDiamondWindow.SendUserItemsData((int)BuyDiamondWindow.Category.DailyMission, reward.id, clear,
				SaveData.instance.GetCurrentLevelNum(), 0, 0, 0,
				SaveData.instance.data.coinNum, SaveData.instance.data.diamondPoint);

			// Only the last reward granted is kept for the popup. With clear 2 and nothing taken,
			// rewards 1 and 2 are granted, the bits become 3, and the window shows reward 2 as x1.
			lastReward = reward;
		}

		if (lastReward == null)
		{
			// Nothing eligible means no save, no refresh and no popup.
			return;
		}
		// One save after the loop writes every bit set above.
		SaveData.instance.Save();

		// Refreshes the list so taken rewards and the button state update before the popup opens.
		Initialize();

		// 報酬受取表示
		if (rewardWindow != null)
		{
			if (rewardSprite != null)
			{
				BuyDiamondWindow.SetSpriteName(rewardSprite, lastReward.rewardCategory, lastReward.rewardId);
			}
			if (rewardLabel != null)
			{
				rewardLabel.text = "x" + lastReward.rewardVolume;
			}
			rewardWindow.openFlag = true;
		}
	}
}
