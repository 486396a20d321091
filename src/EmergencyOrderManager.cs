/*
 * Runs a timed "emergency order": a visiting user's animal asks for one or two food items and pays
 * coins for them. Start and GetOtherUserData fetch a visitor candidate from the server into the
 * emergencyUser fields. Once the level, timer, table and tutorial conditions hold, Update calls
 * SetEmergencyOrder, which copies that candidate and randomly chosen items and amounts into
 * SaveData and spawns the visitor cat. Check verifies stock and posts the finish request, and
 * SuccessFinishVisitor deducts the items, pays coins, resets the order and fetches the next
 * candidate. Both requests check and set isConnect, so a new request is not started while one is
 * pending.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ObveZa.MonoBehaviour.WWW.Json;

public class EmergencyOrderManager : MonoBehaviour
{
	private const string EmergencyDeviceId = "deviceId";
	private const string EmergencyVisitorId = "visitorId";
	private const int StartLevel = 3;
	private const int NumMin = 1;
	public const float InTime = 1080.0f;
	private const float OutTime = 3600.0f;
	/// <summary>
	/// PlayerPrefs key holding 1 once the player has opened the current order and 0 after a new
	/// order is created; IsCheck mirrors it.
	/// </summary>
	private const string CheckKey = "EmergencyOrderManager.VisitorCheckKey";

	public static bool IsCheck;

	[SerializeField]
	private MessageWindow messageWindow = null;
	[SerializeField]
	private MessageWindow successWindow = null;
	[SerializeField]
	private MessageWindow failureWindow = null;
	[SerializeField]
	private GameObject emergencyButton = null;
	[SerializeField]
	private UISprite emergencyButtonImage = null;
	[SerializeField]
	private UILabel restTimeButtonLabel = null;
	[SerializeField]
	private UISprite emergencyAnimalImage = null;
	[SerializeField]
	private UILabel emergencyUserNameLabel = null;
	[SerializeField]
	private UIGrid needItemGrid = null;
	[SerializeField]
	private UILabel restTimeLabel = null;
	[SerializeField]
	private CageManager cageManager = null;

	[SerializeField]
	private List<UISprite> needSpriteList = new List<UISprite>();
	[SerializeField]
	private List<UILabel> needNumList = new List<UILabel>();
	[SerializeField]
	private List<UILabel> haveNumList = new List<UILabel>();
	[SerializeField]
	private List<UILabel> coinNumLabelList = new List<UILabel>();

	/// <summary>
	/// Candidate visitor filled by SuccessGetVisitor and consumed by SetEmergencyOrder; zero means
	/// no candidate has arrived yet.
	/// </summary>
	private int emergencyUserId;
	private int emergencyAnimalId;
	private string emergencyUserName = string.Empty;
	/// <summary>
	/// True while a GetVisitor or FinishVisitor request is pending; both success handlers and both
	/// error callbacks clear it.
	/// </summary>
	private bool isConnect;
	/// <summary>
	/// When false, UpdateRestTime no longer closes the windows on timeout, so the success window
	/// stays open after the order has been reset.
	/// </summary>
	private bool autoClose = true;

	void Start()
	{
		IsCheck = (PlayerPrefs.GetInt(CheckKey, 0) == 1);
		GetOtherUserData();
	}

	private void GetOtherUserData()
	{
		// A pending request or an active saved order skips the fetch; for a saved order, the
		// visitor cat is re-created from SaveData instead.
		if (isConnect ||
			SaveData.instance.data.emergencyOrderUserId > 0)
		{
			cageManager.CreateVisitorCat(SaveData.instance.data.emergencyOrderAnimalId, SaveData.instance.data.emergencyUserName);
			return;
		}

		isConnect = true;

		// The error callback clears isConnect so that a later call can retry.
		JsonOperation operation = JsonManager.Create(
			URL.GetVisitor,
			SuccessGetVisitor,
			(JsonOperation r) => { isConnect = false; },
			(Action<JsonOperation>)null,
			new string[] { EmergencyDeviceId, Global.deviceId });
		operation.Start();
	}

	private void SuccessGetVisitor(JsonOperation jo)
	{
		isConnect = false;

		FriendManager.FriendInfoJson json = jo.GetJson<FriendManager.FriendInfoJson>();
		// A missing or empty list leaves the candidate fields unchanged, so SetEmergencyOrder
		// keeps returning false until a later fetch succeeds.
		if (json == null ||
			json.friendInfo == null ||
			json.friendInfo.Count == 0) return;

		// Only the first entry is used.
		emergencyUserId = json.friendInfo[0].friendId;
		emergencyAnimalId = json.friendInfo[0].iconId;
		emergencyUserName = json.friendInfo[0].GetFriendName();
	}

	private void ResetOtherUserData()
	{
		emergencyUserId = 0;
		emergencyAnimalId = 0;
		emergencyUserName = string.Empty;
	}

	public void OpenEmergencyOrder()
	{
		// Marks the order as seen and persists the flag so that it survives restarts.
		PlayerPrefs.SetInt(CheckKey, 1);
		PlayerPrefs.Save();
		IsCheck = true;

		messageWindow.openFlag = true;
		// Re-enables closing on timeout, undoing the setting made after a success.
		autoClose = true;

		SetItemSprite(SaveData.instance.data.emergencyOrderMstItemId1, needSpriteList[0]);
		SetItemSprite(SaveData.instance.data.emergencyOrderMstItemId2, needSpriteList[1]);
		// Reposition runs after SetItemSprite because a missing item hides its sprite, and the
		// grid then lays out only the visible ones.
		needItemGrid.Reposition();

		needNumList[0].text = "x" + SaveData.instance.data.emergencyOrderNeedNum1;
		needNumList[1].text = "x" + SaveData.instance.data.emergencyOrderNeedNum2;

		SetHaveNum(SaveData.instance.data.emergencyOrderMstItemId1, haveNumList[0]);
		SetHaveNum(SaveData.instance.data.emergencyOrderMstItemId2, haveNumList[1]);

		int coinNum = GetCoinNum();

		for (int i = 0, iMax = coinNumLabelList.Count; i < iMax; i ++)
		{
			if (coinNumLabelList[i] == null) continue;

			coinNumLabelList[i].text = "x" + coinNum;
		}
	}

	public void CloseEmergencyOrder()
	{
		messageWindow.openFlag = false;
		successWindow.openFlag = false;
		failureWindow.openFlag = false;
	}

	void Update()
	{
		if (PostManager.VisitMode) return;

		// Orders appear only from level 3, after the in-timer has run down to zero, with at least
		// one table placed and the Friend paper tutorial flag set.
		bool active = (SaveData.instance.GetCurrentLevelNum() >= StartLevel &&
			SaveData.instance.data.emergencyOrderInTimer <= 0.0f &&
			CreateFurniture.TableNum > 0 &&
			CityTutorial.GetPaperFlag(CityTutorial.PaperTutorialType.Friend));

		// With no saved animal, the order is created here. This is retried every frame and fails
		// while no visitor candidate has arrived or no food is in stock.
		if (active &&
			SaveData.instance.data.emergencyOrderAnimalId <= 0)
		{
			active = SetEmergencyOrder();
		}

		if (active)
		{
			// For example, animal 12 gives "chara_12_1", which is used for both the window and the
			// button.
			string spriteName = "chara_" + SaveData.instance.data.emergencyOrderAnimalId + "_1";
			emergencyAnimalImage.spriteName = spriteName;
			emergencyButtonImage.spriteName = spriteName;

			// An empty saved name falls back to a placeholder chosen by the Button language
			// setting.
			if (string.IsNullOrEmpty(SaveData.instance.data.emergencyUserName))
			{
				emergencyUserNameLabel.text = LocalizationCustom.Japanese(LocalizationCustom.LocalizeType.Button)
					? "ななし"
						: "No Name";
			}
			else
			{
				emergencyUserNameLabel.text = SaveData.instance.data.emergencyUserName;
			}
		}

		UpdateRestTime();

		// While inactive, the button is hidden and the visitor cat is removed every frame.
		emergencyButton.SetActive(active);

		if (!active)
		{
			cageManager.DeleteVisitorCat();
		}
	}

	private void UpdateRestTime()
	{
		// Update calls this before SetActive, so this check sees the button state from the
		// previous frame.
		if (!emergencyButton.activeInHierarchy) return;

		TimeSpan span = TimeSpan.FromSeconds(SaveData.instance.data.emergencyOrderOutTimer);

		// Once the out timer reaches zero, the windows close unless a success has just turned
		// autoClose off.
		if (span.Ticks <= 0)
		{
			if (autoClose)
			{
				CloseEmergencyOrder();
			}
			return;
		}

		string restTime = string.Empty;

		// Days appear only for spans over 86400 seconds; shorter spans are shown as clock time, so
		// the initial 3600 seconds reads "01:00:00".
		if (span.Days > 0)
		{
			restTime = span.Days + LocalizationCustom.Get("143", LocalizationCustom.LocalizeType.Normal);
		}
		else
		{
			// Adding the span to DateTime tick zero lets the standard HH:mm:ss format render it.
			restTime = new DateTime(0L).Add(span).ToString("HH:mm:ss");
		}

		restTimeLabel.text = LocalizationCustom.Get("780", LocalizationCustom.LocalizeType.Normal) + restTime + LocalizationCustom.Get("781", LocalizationCustom.LocalizeType.Normal);
		restTimeButtonLabel.text = restTime;
	}

	public void Check()
	{
		// Both slots must be in stock; CheckNum treats item id 0 as an empty slot that always
		// passes.
		if (CheckNum(SaveData.instance.data.emergencyOrderMstItemId1, SaveData.instance.data.emergencyOrderNeedNum1) &&
			CheckNum(SaveData.instance.data.emergencyOrderMstItemId2, SaveData.instance.data.emergencyOrderNeedNum2))
		{
			// While a request is pending, repeated taps are ignored.
			if (isConnect) return;

			isConnect = true;

			JsonOperation operation = JsonManager.Create(
				URL.FinishVisitor,
				SuccessFinishVisitor,
				(JsonOperation r) => { isConnect = false; },
				(Action<JsonOperation>)null,
				new string[] { EmergencyDeviceId, Global.deviceId, EmergencyVisitorId, SaveData.instance.data.emergencyOrderUserId.ToString() });
			operation.Start();
		}
		else
		{
			failureWindow.openFlag = true;
		}
	}

	private void SuccessFinishVisitor(JsonOperation jo)
	{
		isConnect = false;

		successWindow.openFlag = true;
		autoClose = false;

		cageManager.DeleteVisitorCat();

		// Items are deducted and coins computed before the reset, while the ids and needed amounts
		// are still in SaveData.
		MinusItem();

		int coinNum = GetCoinNum();
		SaveData.instance.data.coinNum += coinNum;

		// These values are copied before EmergencyOrderReset so that the report at the end
		// describes the finished order.
		int mstItemId1 = SaveData.instance.data.emergencyOrderMstItemId1;
		int mstItemId2 = SaveData.instance.data.emergencyOrderMstItemId2;
		int needNum1 = SaveData.instance.data.emergencyOrderNeedNum1;
		int needNum2 = SaveData.instance.data.emergencyOrderNeedNum2;

		SaveData.instance.EmergencyOrderReset();
		SaveData.instance.data.chancePoint ++;

		// Clears the used candidate, then asks GetOtherUserData for another one, subject to its
		// guard.
		ResetOtherUserData();
		GetOtherUserData();

		SaveData.instance.Save();

		// Reports the item ids, amounts, coins earned and the new coin total through
		// BuyDiamondWindow.SendUserItemsData.
		BuyDiamondWindow.SendUserItemsData(95, 0,
			mstItemId1,
			mstItemId2,
			needNum1,
			needNum2,
			coinNum, 0, SaveData.instance.data.coinNum);
	}

	private bool SetEmergencyOrder()
	{
		// Without a candidate, no order is created.
		if (emergencyUserId == 0) return false;

		List<SaveData.ItemSort> itemList = new List<SaveData.ItemSort>();
		itemList.AddRange(SaveData.instance.GetItemCitySort(ORMAccessMst.MstItemCategory.food));
		// Sorts food by owned quantity, largest first, so the request draws on the items the
		// player has most of.
		itemList.Sort((SaveData.ItemSort x, SaveData.ItemSort y) => y.num - x.num);

		int count = 0;
		// Random.Range with int bounds excludes the upper bound, so maxCount is 1 or 2.
		int maxCount = UnityEngine.Random.Range(0, 2) + 1;

		for (int i = 0, iMax = itemList.Count; i < iMax; i ++)
		{
			if (itemList[i] == null) continue;

			if (itemList[i].num >= NumMin)
			{
				int needNum = GetNum(itemList[i].num);
				if (needNum <= 0) continue;

				// The first qualifying item fills slot 1 and the second fills slot 2.
				if (count == 0)
				{
					SaveData.instance.data.emergencyOrderMstItemId1 = itemList[i].index;
					SaveData.instance.data.emergencyOrderNeedNum1 = needNum;
				}
				else
				{
					SaveData.instance.data.emergencyOrderMstItemId2 = itemList[i].index;
					SaveData.instance.data.emergencyOrderNeedNum2 = needNum;
				}

				count ++;

				if (count >= maxCount) break;
			}
		}

		// If no food qualifies, the order fields are not written and false is returned.
		if (count >= 1)
		{
			// A candidate with icon id 0 falls back to animal 1.
			if (emergencyAnimalId == 0)
			{
				emergencyAnimalId = 1;
			}

			SaveData.instance.data.emergencyOrderAnimalId = emergencyAnimalId;
			// Starts the 3600-second countdown that UpdateRestTime displays.
			SaveData.instance.data.emergencyOrderOutTimer = OutTime;
			SaveData.instance.data.emergencyOrderUserId = emergencyUserId;
			SaveData.instance.data.emergencyUserName = emergencyUserName;

			// A new order clears the opened flag so that it counts as unseen.
			PlayerPrefs.SetInt(CheckKey, 0);
			PlayerPrefs.Save();
			IsCheck = false;

			cageManager.CreateVisitorCat(SaveData.instance.data.emergencyOrderAnimalId, SaveData.instance.data.emergencyUserName);
			return true;
		}

		return false;
	}

	private int GetNum(int num)
	{
		// Asks for 15% to 25% of num, rounded up; for num 40 this gives a value from 6 to 10.
		return Mathf.CeilToInt(num * (0.15f + UnityEngine.Random.value * 0.1f));
	}

	private void SetItemSprite(int mstId, UISprite sprite)
	{
		Mst_Item mstItem = SaveData.instance.GetMstItem(mstId);

		if (mstItem != null)
		{
			sprite.gameObject.SetActive(true);
			sprite.spriteName = "item_" + mstItem.id;
		}
		else
		{
			sprite.gameObject.SetActive(false);
		}
	}

	private void SetHaveNum(int mstId, UILabel label)
	{
		Mst_Item mstItem = SaveData.instance.GetMstItem(mstId);

		// If the master item is missing, the label keeps its previous text.
		if (mstItem != null)
		{
			label.text = SaveData.instance.GetItemCityNum((ORMAccessMst.MstItemCategory)mstItem.category, mstItem.id).ToString();
		}
	}

	private bool CheckNum(int mstId, int needNum)
	{
		if (mstId == 0) return true;

		Mst_Item mstItem = SaveData.instance.GetMstItem(mstId);

		return (mstItem != null &&
			SaveData.instance.GetItemCityNum((ORMAccessMst.MstItemCategory)mstItem.category, mstItem.id) >= needNum);
	}

	private void MinusItem()
	{
		MinusItem(SaveData.instance.data.emergencyOrderMstItemId1, SaveData.instance.data.emergencyOrderNeedNum1);
		MinusItem(SaveData.instance.data.emergencyOrderMstItemId2, SaveData.instance.data.emergencyOrderNeedNum2);
	}

	private void MinusItem(int mstId, int needNum)
	{
		Mst_Item mstItem = SaveData.instance.GetMstItem(mstId);

		if (mstItem != null)
		{
			// Adds a negative amount so that the needed items are removed.
			SaveData.instance.AddItemCity((ORMAccessMst.MstItemCategory)mstItem.category, mstItem.id, -needNum, false);
		}
	}

	private int GetCoinNum()
	{
		// Sums the per-unit coin value times the amount for each slot; for example, item 30 at x8
		// gives 5 × 8 = 40, and an empty slot adds 0.
		return GetCoinNum(SaveData.instance.data.emergencyOrderMstItemId1) * SaveData.instance.data.emergencyOrderNeedNum1 +
			GetCoinNum(SaveData.instance.data.emergencyOrderMstItemId2) * SaveData.instance.data.emergencyOrderNeedNum2;
	}

	private int GetCoinNum(int mstId)
	{
		Mst_Item mstItem = SaveData.instance.GetMstItem(mstId);

		if (mstItem != null)
		{
			// The per-unit value is the item id divided by six and rounded, so id 30 gives 5.
			return Mathf.RoundToInt(mstItem.id * (1.0f / 6.0f));
		}

		return 0;
	}

	public void Visit()
	{
		// Opens the visiting user's town through PostManager.
		PostManager.VisitFromUserId(SaveData.instance.data.emergencyOrderUserId);
	}
}
