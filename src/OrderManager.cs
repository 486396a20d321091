/*
 * Runs the cat order board. It keeps active order rows (category Order, use_flag 0) only when
 * their cat, held in state02, is in cage 0, and groups those rows by item_id. Init fills each
 * OrderItem slot with one group, and CreateNewOrder builds and stores a new group when a slot has
 * none. OpenAnimalOrder stores the chosen group in currentTblOrder and currentOrderItem, which the
 * timed refresh, GetReward, ChargeComplete and the receive animation then use. The static
 * OrderAddProgress and CheckAddProgress let other game code push progress (state06) toward each
 * line's target (state05).
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using System;

public class OrderManager : MonoBehaviour
{
	/// <summary>
	/// Per-type multiplier for a new order line's target count. CreateNewOrder reads it through
	/// rateArray.
	/// </summary>
	private class OrderRate
	{
		public const int careRate = 1;
		public const int funitureRate = 1;
		public const int puzzleRate = 1;
		public const int plantRate = 2;
		public const int cookingRate = 1;

		/// <summary>
		/// Indexed by (int)OrderType - 1, so the entries must stay in enum order from Care to
		/// Cooking.
		/// </summary>
		public static readonly int[] rateArray = new int[]{
			careRate,
			funitureRate,
			puzzleRate,
			plantRate,
			cookingRate
		};
	}

	// ------------

	public enum OrderType
	{
		/// <summary>
		/// Stored in state03 of each order row. OrderAddProgress never marks a None line as
		/// finished.
		/// </summary>
		None = 0,
		Care = 1,
		Funiture = 2,
		Puzzle = 3,
		Plant = 4,
		Cooking = 5,
	}

	// ------------

	private const float OffsetReward = 90f;
	/// <summary>
	/// Horizontal spacing between reward icons. Row 0 of the reward lists uses OffsetReward, and
	/// every other row uses this wider value.
	/// </summary>
	private const float OffsetRewardGet = 120f;
	/// <summary>
	/// Seconds between the timed checks of the animal order lines in UpdateAnimalOrderWindow.
	/// </summary>
	private const float UpdateTime = 0.5f;
	/// <summary>
	/// Item ids found in reward strings of the form "id_count", such as "1000_10".
	/// </summary>
	private const int Coin = 1000;
	private const int Diamond = 1001;
	/// <summary>
	/// Used in two ways: CreateNewOrder uses it as the chance out of 100 that a diamond is added,
	/// and GetRewardAndSave passes it to AddDataState when it grants the state09 reward.
	/// </summary>
	private const int CatFoodRate = 6;

	////////

	[SerializeField]
	private MessageWindow orderWindow;
	[SerializeField]
	private CityLevelUpManager cityLevelUpManager;
	[SerializeField]
	private SpriteRenderer[] bedSpriteRenderers;

	[SerializeField]
	private MessageWindow animalOrderWindow;
	[SerializeField]
	private MessageWindow receiveWindow;
	[SerializeField]
	private UILabel orderName;
	[SerializeField]
	private UISprite animalSprite;
	[SerializeField]
	private UILabel animalMessage;
	[SerializeField]
	private UISprite receiveButtonSprite;
	[SerializeField]
	private BoxCollider receiveButtonCollider;

	[SerializeField]
	private MessageWindow goMessageWindow;
	[SerializeField]
	private MessageWindow chargeMessageWindow;
	[SerializeField]
	private MessageWindow confirmationWindow;
	[SerializeField]
	private BuyDiamondWindow buyDiamondWindow;
	[SerializeField]
	private GameObject chargeButton;
	[SerializeField]
	private UILabel chargeButtonText;
	[SerializeField]
	private UILabel chargeButtonText2;
	[SerializeField]
	private UILabel chargeText;

	/// <summary>
	/// Order board slots. Init shows at most one slot per cage-0 cat, and at most this list's
	/// length.
	/// </summary>
	[SerializeField]
	private List<OrderItem> orderItemList = new List<OrderItem>();

	/// <summary>
	/// The reward lists are parallel and indexed by row. OpenAnimalOrder loops over expSprite.Count
	/// and indexes the other seven lists, so each must be at least that long.
	/// </summary>
	[SerializeField]
	private List<UISprite> expSprite = new List<UISprite>();
	[SerializeField]
	private List<UISprite> rewarditemSprite1 = new List<UISprite>();
	[SerializeField]
	private List<UISprite> rewarditemSprite2 = new List<UISprite>();
	[SerializeField]
	private List<UISprite> loveSprite = new List<UISprite>();
	[SerializeField]
	private List<UILabel> expNum = new List<UILabel>();
	[SerializeField]
	private List<UILabel> rewarditemNum1 = new List<UILabel>();
	[SerializeField]
	private List<UILabel> rewarditemNum2 = new List<UILabel>();
	[SerializeField]
	private List<UILabel> loveNum = new List<UILabel>();

	/// <summary>
	/// Entry i shows line i of the open group, or null when the group has fewer lines.
	/// </summary>
	[SerializeField]
	private List<AnimalOrderItem> animalOrderItemList = new List<AnimalOrderItem>();

	/// <summary>
	/// Set by ClickGo and read by ChargeComplete and ClickCreateGo.
	/// </summary>
	private AnimalOrderItem currentAnimalOrderItem = null;
	/// <summary>
	/// Rows of the group in the animal order window. GetReward, the timed refresh and
	/// ChargeComplete read it.
	/// </summary>
	private List<Tbl_User_Item> currentTblOrder = null;
	private OrderItem currentOrderItem = null;

	/// <summary>
	/// Builds up frame time until UpdateTime has passed.
	/// </summary>
	private float updateTimer = 0f;
	/// <summary>
	/// Set by CloseReceiveWindow. It stays on until the receive window is no longer active, so the
	/// slot animation starts only after the window has closed.
	/// </summary>
	private bool receiveAnimation = false;

	public UISprite createGoSprite;
	public UILabel createGoLabel;
	/// <summary>
	/// Diamond price set by ClickGo: 100 for Plant and Cooking lines, 0 for the others.
	/// ChargeComplete deducts it.
	/// </summary>
	private int diamondNum;

	////////

	void Start ()
	{
		// Does nothing in visit mode, or while the saved tutorial value is below 21.
		if (PostManager.VisitMode || SaveData.instance.data.tutorial < 21) {
			return;
		}

		// Applies puzzle progress first, so NoticeCheck sees finished puzzle lines.
		CheckFinishPuzzle ();

		if (NoticeCheck ()) {
			Open ();
		}
	}

	/// <summary>
	/// Returns true, and sets the Order badge, when any active group of a caged cat passes
	/// AnimalOrderItem.CheckCompleteButNotSee. Otherwise it clears the badge.
	/// </summary>
	public bool NoticeCheck ()
	{
		List<Tbl_User_Item> orderList = SaveData.instance.oRMAccess.GetDataItemList (ORMAccess.CategoryType.Order);
		List<Tbl_User_Item> cageList = CageManager.GetCageCats (0);

		// Walks backward so RemoveAt does not skip the next row.
		for (int i = orderList.Count - 1; i >= 0; i--) {
			if (orderList [i].use_flag != 0) {
				orderList.RemoveAt (i);
				continue;
			}

			bool b = false;
			for (int j = 0, jmax = cageList.Count; j < jmax; j++) {
				if (orderList [i].state02 == cageList [j].item_id) {
					b = true;
					break;
				}
			}

			if (!b) {
				orderList.RemoveAt (i);
			}
		}

		List<int> groupIdList = new List<int> ();
		for (int i = 0, imax = orderList.Count; i < imax; i++) {
			if (orderList [i].use_flag == 0 && groupIdList.IndexOf (orderList [i].item_id) < 0) {
				groupIdList.Add (orderList [i].item_id);
			}
		}

		bool notice = false;
		// Gathers the rows of one group at a time and stops at the first group that qualifies.
		for (int j = 0, jmax = groupIdList.Count; j < jmax; j++) {
			List<Tbl_User_Item> checkOrder = new List<Tbl_User_Item> ();
			for (int i = 0, imax = orderList.Count; i < imax; i++) {
				if (groupIdList [j] == orderList [i].item_id) {
					checkOrder.Add (orderList [i]);
				}
			}

			if (AnimalOrderItem.CheckCompleteButNotSee (checkOrder)) {
				notice = true;
				break;
			}
		}

		UINotice.SetNotice (UINoticeType.Order, notice ? 1 : 0);

		return notice;
	}

	/// <summary>
	/// Cancels building moves and floor or interior selection before it shows the board.
	/// </summary>
	public void Open ()
	{
		SelectBuilding.BuindlingMoveCancelCode ();
		ExtensionManager.SelectInterior = false;
		ExtensionManager.IsRemoveFloorInterior = false;
		AlbumManager.IsSelectingFloor = false;
		if (ExtensionManager.Instance != null)
			ExtensionManager.Instance.SetFloorArrow (false);

		CheckFinishPuzzle ();
		// Passing null rebuilds every slot.
		Init (null);
		orderWindow.openFlag = true;

		// Opens the first slot whose notice sprite is active, if there is one.
		AutoOpen ();
	}

	private void AutoOpen ()
	{
		for (int i = 0, imax = orderItemList.Count; i < imax; i++) {
			if (orderItemList [i] == null || orderItemList [i].noticeSprite == null) {
				continue;
			}

			if (orderItemList [i].noticeSprite.gameObject.activeSelf) {
				orderItemList [i].ClickOrder ();
				break;
			}
		}
	}

	/// <summary>
	/// With change null, hides every slot and refills it. With a slot passed in, only that slot is
	/// given a group that no slot shows yet.
	/// </summary>
	public void Init (OrderItem change)
	{
		if (orderItemList == null || orderItemList.Count <= 0) {
			return;
		}

		List<Tbl_User_Item> orderList = SaveData.instance.oRMAccess.GetDataItemList (ORMAccess.CategoryType.Order);
		if (orderList == null) {
			return;
		}

		List<Tbl_User_Item> cageList = CageManager.GetCageCats (0);

		// The maximum group id is taken before used rows are removed, so new group ids never reuse
		// the id of a finished group.
		int maxGroupId = 0;
		for (int i = orderList.Count - 1; i >= 0; i--) {
			if (maxGroupId < orderList [i].item_id) {
				maxGroupId = orderList [i].item_id;
			}

			if (orderList [i].use_flag != 0) {
				orderList.RemoveAt (i);
				continue;
			}

			bool b = false;
			for (int j = 0, jmax = cageList.Count; j < jmax; j++) {
				if (orderList [i].state02 == cageList [j].item_id) {
					b = true;
					break;
				}
			}

			if (!b) {
				orderList.RemoveAt (i);
			}
		}

		// Puts finished groups first, which makes them take the first slots.
		orderList = SortList (orderList);

		List<int> groupIdList = new List<int> ();
		for (int i = 0, imax = orderList.Count; i < imax; i++) {
			if (groupIdList.IndexOf (orderList [i].item_id) < 0) {
				groupIdList.Add (orderList [i].item_id);
			}
		}

		if (change == null) {
			for (int i = 0, imax = orderItemList.Count; i < imax; i++) {
				if (orderItemList [i] == null) {
					continue;
				}

				orderItemList [i].gameObject.SetActive (false);
				orderItemList [i].orderManager = this;
			}
		}

		// One slot per caged cat, at least 1, capped by the slot count. For example, 3 cats and 5
		// slots give 3; 0 cats give 1; 7 cats and 5 slots give 5.
		int total = cageList.Count <= 0 ? 1 : cageList.Count;
		if (total > orderItemList.Count) {
			total = orderItemList.Count;
		}

		for (int i = 0, imax = total; i < imax; i++) {
			// maxGroupId is passed by ref because each new group created here raises it, so the
			// next slot's new group gets a fresh id.
			CheckOrder (orderList, groupIdList, change, i, ref maxGroupId);
    }

		NoticeCheck ();
	}

	/// <summary>
	/// Stable partition. Groups in which every row has state06 &gt;= state05 move to the front. For
	/// example, [B1, A1, B2, A2] with only group A finished becomes [A1, A2, B1, B2].
	/// </summary>
	private List<Tbl_User_Item> SortList(List<Tbl_User_Item> orderList)
	{
		List<int> groupIdList = new List<int> ();
		for (int i = 0, imax = orderList.Count; i < imax; i++) {
			if (groupIdList.IndexOf (orderList [i].item_id) < 0) {
				groupIdList.Add (orderList [i].item_id);
			}
		}

		List<int> todayOrderIdList = new List<int> ();
		for (int i = 0, imax = groupIdList.Count; i < imax; i++) {
			bool isTodayOrder = true;

			for (int j = 0, jmax = orderList.Count; j < jmax; j++) {
				if (groupIdList[i] == orderList [j].item_id) {
					isTodayOrder = isTodayOrder && !(orderList [j].state06 < orderList [j].state05);
					if (!isTodayOrder) break;
				}
			}

			if (isTodayOrder) {
				todayOrderIdList.Add (groupIdList [i]);
			}
		}

		List<Tbl_User_Item> sortOrderList = new List<Tbl_User_Item> ();
		int todayOrderCount = 0;
		for (int i = 0, imax = orderList.Count; i < imax; i++) {
			if (todayOrderIdList.IndexOf (orderList [i].item_id) >= 0) {
				// Inserting at the running count keeps the original order inside the front part.
				sortOrderList.Insert (todayOrderCount, orderList [i]);
				todayOrderCount++;
			} else {
				sortOrderList.Add (orderList [i]);
			}
		}

		return sortOrderList;
	}

	/// <summary>
	/// itemCount is the slot index. The slot takes the itemCount-th group. If there is no such
	/// group, groupId stays 0, and a new order is created when no rows match it.
	/// </summary>
	private void CheckOrder (List<Tbl_User_Item> orderList, List<int> groupIdList, OrderItem change, int itemCount, ref int maxGroupId)
	{
    List<Tbl_User_Item> checkTbl = new List<Tbl_User_Item> ();
		int groupId = 0;

		if (groupIdList != null && groupIdList.Count > itemCount) {
			groupId = groupIdList [itemCount];
		}

		for (int i = 0, imax = orderList.Count; i < imax; i++) {
			if (orderList [i].item_id == groupId) {
				checkTbl.Add (orderList [i]);
			}
		}

		if (checkTbl == null || checkTbl.Count == 0) {
			checkTbl = CreateNewOrder (ref maxGroupId);
		}

		if (change == null) {
			if (orderItemList.Count > itemCount && orderItemList [itemCount] != null) {
				orderItemList [itemCount].gameObject.SetActive (true);
				orderItemList [itemCount].Init (checkTbl);
			}
		} else {
      // In change mode, nothing is assigned if any slot, or the changed slot itself, already shows
      // this group. This keeps a group from appearing in two slots.
      bool same = false;
			for (int i = 0, imax = orderItemList.Count; i < imax; i++) {
				if (orderItemList [i] == null || orderItemList [i].orderList == null) {
					continue;
				}

				// Compares by the first row's item_id, so each non-null orderList here is assumed
				// to be non-empty.
				if (orderItemList [i].orderList [0].item_id == checkTbl [0].item_id) {
					same = true;
					break;
				}
			}

			if (change.orderList [0].item_id == checkTbl [0].item_id || same)
				return;

			change.gameObject.SetActive (true);
			change.Init (checkTbl);
		}
	}

	/// <summary>
	/// Runs every frame. The window refresh throttles itself with updateTimer.
	/// </summary>
	private void Update ()
	{
		UpdateAnimalOrderWindow (false);
		UpdateReceiveAnimation ();
	}

	public void SetAllOrderItemTutorial ()
	{
		for (int i = 0, imax = orderItemList.Count; i < imax; i++) {
			if (orderItemList [i] == null || orderItemList [i].orderList == null || orderItemList [i].orderList.Count == 0) {
				continue;
			}

			// Applies GetTutorialOrder to each filled slot's group id, then refreshes that slot's
			// button.
			SaveData.instance.GetTutorialOrder (ORMAccess.CategoryType.Order, orderItemList [i].orderList [0].item_id);
			orderItemList [i].UpdateButton (true);
		}
	}

	////////

	public void OpenAnimalOrder (List<Tbl_User_Item> tblOrderList, OrderItem orderItem)
	{
		currentTblOrder = tblOrderList;
		currentOrderItem = orderItem;

		// Row 0's state02 is the cat id. Its custom name is shown if one is set; otherwise the
		// master name is localized.
		Mst_Cat mstCat = SaveData.instance.SearchCat (tblOrderList [0].state02);
		Tbl_User_Item tblCat = SaveData.instance.oRMAccess.GetDataItemOne (ORMAccess.CategoryType.Cat, tblOrderList [0].state02, 0);
    string name;
    if (mstCat != null) {
      name = tblCat.name;
      if (string.IsNullOrEmpty (name)) {
        name = LocalizationCustom.Get (mstCat.name, LocalizationCustom.LocalizeType.Normal);
      }
      orderName.text = name + LocalizationCustom.Get ("672", LocalizationCustom.LocalizeType.Normal);
    } else {
      orderName.text = LocalizationCustom.Get ("681", LocalizationCustom.LocalizeType.Normal);
    }
    
		animalSprite.spriteName = "chara_" + tblOrderList [0].state02 + "_1";
		animalMessage.text = LocalizationCustom.Get ("o" + tblOrderList [0].state04.ToString (), LocalizationCustom.LocalizeType.Normal);

		// Row 0 uses the narrower OffsetReward spacing, and every other row uses OffsetRewardGet.
		for (int i = 0, imax = expSprite.Count; i < imax; i++) {
			SetReward (tblOrderList, expSprite [i], expNum [i], loveSprite [i], loveNum [i], rewarditemSprite1 [i], rewarditemNum1 [i], rewarditemSprite2 [i], rewarditemNum2 [i], i != 0 ? OffsetRewardGet : OffsetReward);
		}

		// Lowers the cat and bed sorting orders to 0 while the window is open.
		SetAnimalSortingOrder (false);
		animalOrderWindow.closeTweenType = MessageWindow.TweenType.Slide_Down;
		animalOrderWindow.openFlag = true;

		for (int i = 0, imax = animalOrderItemList.Count; i < imax; i++) {
			if (animalOrderItemList [i] == null) {
				continue;
			}

			// A line's progress is its state06; slots past the group's length get 0 and a null
			// row.
			int data = 0;
			if (tblOrderList.Count > i) {
				data = tblOrderList [i].state06;
			}

			animalOrderItemList [i].orderManager = this;
			animalOrderItemList [i].Init (i, tblOrderList.Count <= i ? null : tblOrderList [i], data);
		}

		// Forces an immediate refresh instead of waiting for the timer.
		UpdateAnimalOrderWindow (true);
	}

	private void SetReward (List<Tbl_User_Item> tblOrderList, UISprite expSprite, UILabel expNum, UISprite loveSprite, UILabel loveNum, UISprite rewarditemSprite1, UILabel rewarditemNum1, UISprite rewarditemSprite2, UILabel rewarditemNum2, float offset)
	{
		// The reward string is created the first time only and saved on every row of the group.
		// Coin x10 is always included. About 5 in 100 rolls also add diamond x1 and leave porot at
		// 0; otherwise porot is 1.
		if (string.IsNullOrEmpty (tblOrderList [0].name)) {
			SaveData.Level level = SaveData.instance.GetLevel ();
			string rewardItem = "1000_10";

			int porot = 0;
			if (UnityEngine.Random.Range (0, 100) < 5) {
				rewardItem += ",1001_1";
			} else {
				porot = 1;
      }
      
			for (int j = 0, jmax = tblOrderList.Count; j < jmax; j++) {
				tblOrderList [j].name = rewardItem;
				tblOrderList [j].state09 = porot;
				SaveData.instance.oRMAccess.UpdateOrderData (tblOrderList [j]);
			}
		}

		// Experience comes from state07 and the love reward from state09. Each is shown only when
		// it is above zero.
		bool exp = tblOrderList [0].state07 > 0;
		bool love = tblOrderList [0].state09 > 0;

		int[] itemId = new int[2];
		int[] itemNum = new int[2];
		// Each comma-separated entry is "id_count" and fills the itemId and itemNum slots in
		// order. For example, "1000_10,1001_1" gives ids 1000 and 1001 with counts 10 and 1. A
		// failed parse leaves 0, which hides that item.
		string[] rewardStr = tblOrderList [0].name.Split (',');
    for (int i = 0, imax = rewardStr.Length; i < imax; i++) {
			string[] splitStr = rewardStr [i].Split ('_');
			int.TryParse (splitStr [0], out itemId [i]);
			int.TryParse (splitStr [1], out itemNum [i]);
		}

		bool item1 = itemId [0] > 0 && itemNum [0] > 0;
		bool item2 = itemId [1] > 0 && itemNum [1] > 0;

		expSprite.gameObject.SetActive (exp);
		rewarditemSprite1.gameObject.SetActive (item1);
		rewarditemSprite2.gameObject.SetActive (item2);
		loveSprite.gameObject.SetActive (love);

		// Counts the visible reward types first so they can be laid out centered, in the order
		// exp, love, item1, item2.
		int loopCount = 0;
		int rewardTypeCount = 0;
		if (exp) rewardTypeCount++;
		if (item1) rewardTypeCount++;
		if (item2) rewardTypeCount++;
		if (love) rewardTypeCount++;

		if (exp) {
			expNum.text = "x" + tblOrderList [0].state07;
			expSprite.transform.localPosition = GetRewardPos (rewardTypeCount, loopCount, offset);
			loopCount++;
		}

		if (love) {
			loveNum.text = "x" + tblOrderList [0].state09;
			loveSprite.transform.localPosition = GetRewardPos (rewardTypeCount, loopCount, offset);
			loopCount++;
		}

		if (item1) {
			rewarditemSprite1.spriteName = GetRewardSprite (itemId [0]);
			rewarditemNum1.text = "x" + itemNum [0];
			rewarditemSprite1.transform.localPosition = GetRewardPos (rewardTypeCount, loopCount, offset);
			loopCount++;
		}

		if (item2) {
			rewarditemSprite2.spriteName = GetRewardSprite (itemId [1]);
			rewarditemNum2.text = "x" + itemNum [1];
			rewarditemSprite2.transform.localPosition = GetRewardPos (rewardTypeCount, loopCount, offset);
			loopCount++;
		}
	}

	/// <summary>
	/// Returns the x offset for icon index out of n, centered on 0 and spaced by offset. With n=3
	/// and offset 90, Vector3.left gives x = -90, 0 and 90.
	/// </summary>
	private Vector3 GetRewardPos (int rewardTypeNum, int index, float offset)
	{
		return ((rewardTypeNum - 1f) * (offset * 0.5f) - index * offset) * Vector3.left;
	}

	private void UpdateAnimalOrderWindow (bool force)
	{
		if (animalOrderWindow == null || !animalOrderWindow.gameObject.activeSelf || currentTblOrder == null) {
			return;
		}

		if (receiveButtonSprite != null && receiveButtonCollider != null) {
			// The timer only advances when the receive button references are set.
			updateTimer += Time.deltaTime;
			if (updateTimer >= UpdateTime || force) {
				updateTimer = 0f;

				bool allGetCheck = true;
				for (int i = 0, imax = animalOrderItemList.Count; i < imax; i++) {
					// Lines past the group's length are skipped, so they do not block the receive
					// button.
					if (animalOrderItemList [i] == null || currentTblOrder.Count <= i) {
						continue;
					}

					int data = 0;
					if (currentTblOrder.Count > i) {
						data = currentTblOrder [i].state06;
					}

					// UpdateCondition reports whether that line is satisfied. Any false disables
					// the receive button and shows the other sprite.
					if (!animalOrderItemList [i].UpdateCondition (i, currentTblOrder.Count <= i ? null : currentTblOrder [i], data)) {
						allGetCheck = false;
					}
				}

				receiveButtonSprite.spriteName = allGetCheck ? "bt_1" : "bt_3";
				receiveButtonCollider.enabled = allGetCheck;
			}
		}
	}

	/// <summary>
	/// Grants experience, the state09 value to the requesting cat through AddDataState, and up to
	/// two parsed items, then saves once.
	/// </summary>
	private void GetRewardAndSave (List<Tbl_User_Item> tblOrderList)
	{
		if (tblOrderList == null || tblOrderList.Count == 0) {
			return;
		}

		if (tblOrderList [0].state07 > 0 && cityLevelUpManager != null) {
			cityLevelUpManager.AddExp (tblOrderList [0].state07, 0.4f);
		}

		if (tblOrderList [0].state09 > 0) {
			SaveData.instance.oRMAccess.AddDataState (ORMAccess.CategoryType.Cat, tblOrderList [0].state02, 0, CatFoodRate, tblOrderList [0].state09);
		}

		int[] itemId = new int[2];
		int[] itemNum = new int[2];
		string[] rewardStr = tblOrderList [0].name.Split (',');
		for (int i = 0, imax = rewardStr.Length; i < imax; i++) {
			string[] splitStr = rewardStr [i].Split ('_');
			int.TryParse (splitStr [0], out itemId [i]);
			int.TryParse (splitStr [1], out itemNum [i]);
		}

		// Unknown ids and non-positive counts are ignored in GetRewardItem.
		GetRewardItem (itemId [0], itemNum [0]);
		GetRewardItem (itemId [1], itemNum [1]);

		SaveData.instance.Save ();
	}

	private string GetRewardSprite (int itemId)
	{
		// Every id other than Coin shows the diamond sprite.
		switch (itemId) {
		case Coin:
			return "coin";
		default:
			return "diamond";
		}
	}

	private void GetRewardItem (int itemId, int itemNum)
	{
		if (itemNum <= 0) {
			return;
		}

		switch (itemId) {
		case Coin:
			SaveData.instance.data.coinNum += itemNum;
			break;
		case Diamond:
			SaveData.instance.data.diamondPoint += itemNum;
			break;
		}
	}

	public void SetAnimalSortingOrder ()
	{
		SetAnimalSortingOrder (true);
	}

	/// <summary>
	/// With on set, slot cats draw at 1000 and beds at 999, so cats appear above beds. With on
	/// cleared, both go back to 0.
	/// </summary>
	public void SetAnimalSortingOrder (bool on)
	{
		for (int i = 0, imax = orderItemList.Count; i < imax; i++) {
			if (orderItemList [i] == null) {
				continue;
			}

			orderItemList [i].catManager.catSprite.sortingOrder = on ? 1000 : 0;
		}

		for (int i = 0, imax = bedSpriteRenderers.Length; i < imax; i++) {
			bedSpriteRenderers [i].sortingOrder = on ? 999 : 0;
		}
	}

	/// <summary>
	/// Needs a group opened by OpenAnimalOrder. It grants the rewards and then marks the group
	/// used.
	/// </summary>
	public void GetReward ()
	{
		if (receiveWindow == null || currentTblOrder == null) {
			return;
		}

		receiveWindow.openFlag = true;
		GetRewardAndSave (currentTblOrder);

		// The used mark is the highest use_flag so far plus 1, so finished groups get rising
		// numbers (max 4 gives 5). CreateNewOrder sorts by this number.
		int orderIndex = 0;
		List<Tbl_User_Item> orderList = SaveData.instance.oRMAccess.GetDataItemList (ORMAccess.CategoryType.Order);

		for (int i = 0, imax = orderList.Count; i < imax; i++) {
			if (orderIndex < orderList [i].use_flag) {
				orderIndex = orderList [i].use_flag;
			}
		}

		SaveData.instance.oRMAccess.UpdateDataUseFlag (ORMAccess.CategoryType.Order, currentTblOrder [0].item_id, orderIndex + 1);
		MainManager.instance.PlaySound (MainManager.SoundType.OrderRewardReceive);
	}

	public void CloseReceiveWindow ()
	{
		if (receiveWindow == null) {
			return;
		}
		
		animalOrderWindow.openFlag = false;
		receiveWindow.openFlag = false;

		// UpdateReceiveAnimation waits for this flag before it starts the animation.
		receiveAnimation = true;
	}

	private void UpdateReceiveAnimation ()
	{
		if (receiveAnimation) {
			if (!receiveWindow.gameObject.activeInHierarchy) {
				receiveAnimation = false;
				StartReceiveAnimation ();
			}
		}
	}

	public void StartReceiveAnimation ()
	{
		// Needs currentOrderItem, which OpenAnimalOrder sets.
		currentOrderItem.StartAnimation ();
	}

	public void EndReceiveAnimation ()
	{
		if (currentOrderItem != null) {
			// Clicks the slot again once its animation ends.
			currentOrderItem.ClickOrder ();
		}
	}

	/// <summary>
	/// Pushes progress to every active line whose cat is in cage 0. If mstId is not -1, only lines
	/// with that group id are updated.
	/// </summary>
	public static void OrderAddProgress (OrderType orderType, int itemId, int add, bool max = false, int runCatId = -1, int mstId = -1)
	{
		List<Tbl_User_Item> orderList = SaveData.instance.oRMAccess.GetDataItemList (ORMAccess.CategoryType.Order);
		List<Tbl_User_Item> cageList = CageManager.GetCageCats (0);

		for (int i = 0, imax = orderList.Count; i < imax; i++) {
			if (orderList [i] == null) {
				continue;
			}

			Tbl_User_Item tblUserItem = orderList [i];
			if (tblUserItem.use_flag != 0) {
				continue;
			}

			if (mstId != -1 && mstId != tblUserItem.item_id) {
				continue;
			}

			bool cat = false;
			for (int j = 0, jmax = cageList.Count; j < jmax; j++) {
				if (cageList [j].item_id == tblUserItem.state02) {
					cat = true;
					break;
				}
			}

			if (!cat) {
				continue;
			}

			bool change = false;

			int state06 = tblUserItem.state06;
			// Works on a copy of state06 and writes it back only when CheckAddProgress reports a
			// change.
			if (CheckAddProgress(orderType, (OrderType)tblUserItem.state03, tblUserItem.state04, tblUserItem.state05, itemId, add, tblUserItem.state02, runCatId, max, ref state06)) {
				tblUserItem.state06 = state06;
				change = true;
			}

			if (change) {
				// A changed line that reaches its target (and is not None) gets state08 set to -1
				// before it is saved.
				if (tblUserItem.state06 >= tblUserItem.state05 && tblUserItem.state03 != (int)OrderType.None && tblUserItem.state05 <= tblUserItem.state06) {
					tblUserItem.state08 = -1;
				}

				SaveData.instance.oRMAccess.UpdateOrderData (tblUserItem);

				// Sets the Order badge when every row of the same group passes
				// AnimalOrderItem.Check. This method never clears the badge.
				bool allGetCheck = true;
				for (int j = 0, jmax = orderList.Count; j < jmax; j++) {
					if (orderList [j].item_id == tblUserItem.item_id) {
						allGetCheck = allGetCheck && (AnimalOrderItem.Check (orderList [j].state03, orderList [j].state05, orderList [j].state06));
					}
				}

				if (allGetCheck) {
					UINotice.SetNotice (UINoticeType.Order, 1);
				}
			}
		}
	}

	/// <summary>
	/// Rejects the change when the type differs, the line is already full, a specific item (not -1)
	/// is needed and does not match, or a Care line belongs to a cat other than runCatId. Otherwise
	/// it adds to the progress, capped at the target. With a target of 5, data 3 and add 4, data
	/// becomes 5. Returns true only if data changed.
	/// </summary>
	private static bool CheckAddProgress (OrderType orderType, OrderType orderTypeData, int needItemId, int needItemNum, int itemId, int add, int requestCatId, int runCatId, bool max, ref int data)
	{
		if (orderType != orderTypeData || data >= needItemNum || (needItemId != -1 && needItemId != itemId || orderType == OrderType.Care && requestCatId != runCatId)) {
			return false;
		}

		int before = data;

		if (max) {
			data = needItemNum;
		} else {
			data += add;
			if (data > needItemNum) {
				data = needItemNum;
			}
		}

		return before != data;
	}

	/// <summary>
	/// index selects the line in currentTblOrder. Only Plant and Cooking lines keep the 100-diamond
	/// price, so only they show the charge button.
	/// </summary>
	public void ClickGo (int index, AnimalOrderItem animalOrderItem)
	{
		OrderType listType = OrderType.None;
		int mstId = 0;

		goMessageWindow.closeTweenType = MessageWindow.TweenType.Scale;
		goMessageWindow.openFlag = true;
		currentAnimalOrderItem = animalOrderItem;
		diamondNum = 100;

		listType = (OrderType)currentTblOrder [index].state03;
		mstId = currentTblOrder [index].state04;

		string itemName = string.Empty;
		string message = string.Empty;

		Mst_Item mstList = null;
		switch (listType) {
		case OrderType.Care:
			itemName = LocalizationCustom.Get ("bt0_" + mstId.ToString (), LocalizationCustom.LocalizeType.Normal) + LocalizationCustom.Get ("or2", LocalizationCustom.LocalizeType.Normal);
			diamondNum = 0;

			createGoSprite.spriteName = "pict_order_2";
			break;
		case OrderType.Funiture:
			itemName = LocalizationCustom.Get ("or3", LocalizationCustom.LocalizeType.Normal);
			diamondNum = 0;

			createGoSprite.spriteName = "pict_order_4";
			break;
		case OrderType.Puzzle:
			itemName = LocalizationCustom.Get ("or4", LocalizationCustom.LocalizeType.Normal);
			diamondNum = 0;

			createGoSprite.spriteName = "pict_order_5";
			break;
		case OrderType.Plant:
			message = SaveData.instance.GetMstItemName (mstId);
			itemName = message + LocalizationCustom.Get ("or1", LocalizationCustom.LocalizeType.Normal);

			mstList = SaveData.instance.GetMstItem (mstId);
			break;
		case OrderType.Cooking:
			message = SaveData.instance.GetMstItemName (mstId);
			itemName = message + LocalizationCustom.Get ("or1", LocalizationCustom.LocalizeType.Normal);

			mstList = SaveData.instance.GetMstItem (mstId);
			break;
		}

		createGoLabel.text = itemName;
		if (diamondNum > 0) {
			chargeButtonText.text =  diamondNum.ToString ();
			chargeButtonText2.text =  diamondNum.ToString ();
			chargeButton.SetActive (true);
		} else {
			chargeButton.SetActive (false);
		}
	}

	public void ChargeComplete ()
	{
		if (currentAnimalOrderItem == null || buyDiamondWindow == null) {
			return;
		}

		// Runs only when CheckCurrency accepts the price. It then deducts the price, completes the
		// line and saves.
		if (buyDiamondWindow.CheckCurrency (true, BuyDiamondButton.CurrencyType.Diamond, diamondNum)) {
			SaveData.instance.data.diamondPoint -= diamondNum;
			currentAnimalOrderItem.Complete ();
			SaveData.instance.Save ();

			// 注文の内容が変わったので更新
			List<Tbl_User_Item> orderList = SaveData.instance.oRMAccess.GetDataItemList (ORMAccess.CategoryType.Order);
			if (orderList == null) {
				return;
			}
			// Reloads the group's rows from storage by currentOrderItem.groupId and reopens the
			// window, so the progress shown matches the saved data.
			for (int i = orderList.Count - 1; i >= 0; i--) {
				if (orderList [i].item_id != currentOrderItem.groupId) {
					orderList.RemoveAt (i);
				}
			}
			currentTblOrder = orderList;

			OpenAnimalOrder (currentTblOrder, currentOrderItem);
			goMessageWindow.openFlag = false;
			chargeMessageWindow.openFlag = false;
			confirmationWindow.openFlag = false;

			MainManager.instance.PlaySound (MainManager.SoundType.UseDiamond);
			MainManager.instance.PlaySound (MainManager.SoundType.OrderStamp2, true);
		}
	}

	public void ClickCreateGo ()
	{
		if (currentAnimalOrderItem == null) {
			return;
		}

		currentAnimalOrderItem.ClickCreateGo ();
	}

	/// <summary>
	/// Closes the board windows with their close tween set to None.
	/// </summary>
	public void CloseAllWindow ()
	{
		if (orderWindow != null) {
			orderWindow.openFlag = false;
		}
		if (animalOrderWindow != null) {
			animalOrderWindow.closeTweenType = MessageWindow.TweenType.None;
			animalOrderWindow.openFlag = false;
		}
		if (goMessageWindow != null) {
			goMessageWindow.closeTweenType = MessageWindow.TweenType.None;
			goMessageWindow.openFlag = false;
		}
	}

	////////

	private List<Tbl_User_Item> CreateNewOrder (ref int maxGroupId) {
		SaveData.Level level = SaveData.instance.GetLevel ();

		List<Tbl_User_Item> orderList = SaveData.instance.oRMAccess.GetDataItemList (ORMAccess.CategoryType.Order);

		List<Tbl_User_Item> excerptList = new List<Tbl_User_Item> ();
		// Moves active rows into excerptList, so orderList keeps only finished rows.
		for (int i = orderList.Count - 1; i >= 0; i--) {
			if (orderList [i].use_flag == 0) {
				excerptList.Add (orderList[i]);
				orderList.RemoveAt (i);
			}
		}

		List<Tbl_User_Item> cageList = CageManager.GetCageCats (0);
		// Removes cage cats that already have an active order.
		for (int i = cageList.Count - 1; i >= 0; i--) {
			for (int j = excerptList.Count - 1; j >= 0; j--) {
				if (excerptList [j].state02 == cageList [i].item_id) {
					cageList.RemoveAt (i);
					break;
				}
			}
		}

		// While more than one candidate remains, removes cats of finished groups, most recent
		// (highest use_flag) first. With candidates A, B and C, where A finished at 5 and B at 3,
		// A and then B are removed, which leaves C.
		if (cageList.Count > 1) {
			orderList.Sort (delegate(Tbl_User_Item a, Tbl_User_Item b) {
				return a.use_flag > b.use_flag ? -1 : (a.use_flag < b.use_flag ? 1 : 0);
			});
			for (int i = 0, imax = orderList.Count; i < imax; i++) {
				if (cageList.Count <= 1) break;

				for (int j = cageList.Count - 1; j >= 0; j--) {
					if (orderList [i].state02 == cageList [j].item_id) {
						cageList.RemoveAt (j);
						break;
					}
				}
			}
		}
		// Falls back to cat id 1 when no candidate remains.
		int index = 1;
		if (cageList.Count > 0) {
			index = cageList [0].item_id;
		}

		int nextLevelExp = 0;
		int currentLevelExp = 0;
		// When there is no next level, the experience span is taken from the current level and its
		// master entry instead.
		if (level.nextLevel == null) {
			Mst_User_Level mstLevel = SaveData.instance.GetMstUserLevelFromId (level.currentLevel.id);
			nextLevelExp = level.currentLevel.exp;
			currentLevelExp = mstLevel.exp;
		} else {
			currentLevelExp = level.currentLevel.exp;
			nextLevelExp = level.nextLevel.exp;
		}

		// Experience reward is a share of the level span: (9 - id/7)/100. For level 14 this is
		// 0.07, so a span of 1000 gives 70.
		float rate = (9f - level.currentLevel.id / 7f) / 100f;
		int addExp = Mathf.CeilToInt ((nextLevelExp - currentLevelExp) * rate);

		int floorCount = SaveData.instance.GetExtensionFloorCount (false);
		if (floorCount > 4) {
			floorCount = 4;
		}

		// Divided by the floor count, capped at 4. For example, 70 over 3 floors gives ceil(23.3)
		// = 24.
		addExp = Mathf.CeilToInt ((float)addExp / floorCount);

		string rewardItem = "1000_10";
		int porot = 0;
		bool catFood = false;
		// Same reward string as SetReward, but the diamond chance here is CatFoodRate out of 100,
		// and the roll is also recorded in the catFood flag.
		if (UnityEngine.Random.Range (0, 100) < CatFoodRate) {
			rewardItem += ",1001_1";
			catFood = true;
		} else {
			porot = 1;
		}

		List<Tbl_User_Item> newOrderList = new List<Tbl_User_Item> ();
		int maxGroupId_ = maxGroupId + 1;
		int addCount = 0;

		// The first line is always a Care order. WeightString("1_1") always returns 1, so the
		// multiplier equals the OrderRate entry.
		newOrderList.Add (new Tbl_User_Item (ORMAccess.CategoryType.Order.Int32 (), maxGroupId_, 0, addCount, index, (int)OrderType.Care, GetCareId (), WeightString ("1_1") * OrderRate.rateArray [0], 0, addExp, 0, porot, catFood ? 1 : 0, rewardItem));
		addCount++;

		// Adds at most one extra line per category-weight string of the current level.
		for (int i = 0, imax = level.currentLevel.cates.Length; i < imax; i++) {
			Tbl_User_Item tblOrder = null;
			while (true) {
				// A roll of 0 means no line for this category.
				int order = WeightString (level.currentLevel.cates [i]);
        if (order == 0) {
          break;
        }

        // Puzzle (3) is kept only while fewer stages have stars than the stage total. Otherwise
        // the roll is repeated until another type comes up.
        if (order == 3) {
          int stageTotal = WorldManager.GetStageTotal ();
          while (order == 3) {
            if (SaveData.instance.data.stageStars.Count < stageTotal) {
              break;
            }
            order = WeightString (level.currentLevel.cates [i]);
          }

          // スペシャルステージ出揃い対応
          if (order == 0) {
            break;
          }
        }

				// -1 stays for Funiture and Puzzle lines, and CheckAddProgress treats -1 as
				// accepting any item.
				int orderData = -1;

				switch ((OrderType)order) {
				case OrderType.Care:
  				orderData = GetCareId ();
					break;
				case OrderType.Plant:
					orderData = GetPlantId ();
					break;
				case OrderType.Cooking:
					orderData = GetCookingId ();
					break;
				}

				// 同じオーダーは出さないようにする
				bool same = false;
				// A roll that repeats an existing type and target is discarded, and the while loop
				// rolls again.
				for (int j = 0, jmax = newOrderList.Count; j < jmax; j++) {
					if (newOrderList[j].state03 == order && newOrderList [j].state04 == orderData) {
						same = true;
						break;
					}
				}
				if (!same) {
					// rateArray[order - 1] relies on order being an enum value from 1 to 5.
					tblOrder = new Tbl_User_Item(ORMAccess.CategoryType.Order.Int32(), maxGroupId_, 0, addCount, index, order, orderData, WeightString("1_1") * OrderRate.rateArray[order - 1], 0, addExp, 0, porot, catFood ? 1 : 0, rewardItem);
					break;
				}
			}

			if (tblOrder != null) {
				newOrderList.Add (tblOrder);
				addCount++;
			}
		}

		SaveData.instance.oRMAccess.InsertItemList (newOrderList);

		maxGroupId = maxGroupId_;

		return newOrderList;
	}

	/// <summary>
	/// Parses "id_weight,..." and returns an id with probability weight/total. For "2_1,4_3", a
	/// roll of 0 returns 2 and rolls of 1 to 3 return 4. When no entry matches, for example when
	/// all weights are 0, it returns 1.
	/// </summary>
	private int WeightString (string str) {
		string[] spritStr = str.Split (',');

		int[] idList = new int[spritStr.Length];
		int[] rateList = new int[spritStr.Length];

		for (int i = 0, imax = spritStr.Length; i < imax; i++) {
			string[] splitStr = spritStr [i].Split ('_');
			int.TryParse (splitStr [0], out idList [i]);
			int.TryParse (splitStr [1], out rateList [i]);
		}

		int rate = 0;
		for (int i = 0, imax = rateList.Length; i < imax; i++) {
			rate += rateList [i];
		}

		int rand = UnityEngine.Random.Range (0, rate);

		int currentRate = 0;
		for (int i = 0, imax = rateList.Length; i < imax; i++) {
			currentRate += rateList [i];
			if (rand < currentRate) {
				return idList [i];
			}
		}

		return 1;
	}

	private int GetCareId ()
	{
		int careId = 0;

		// The tutorial always uses care id 1; otherwise the category of a random kitchen building
		// is used.
		if (CityTutorial.Tutorial) {
			careId = 1;
		} else {
			List<Mst_Building> mstBuildingList = SaveData.instance.GetBuildingList (ORMAccessMst.BuildingCategory.kitchen);
			careId = mstBuildingList [UnityEngine.Random.Range (0, mstBuildingList.Count)].category;
		}

		return careId;
	}

	private int GetPlantId ()
	{
		SaveData.Level level = SaveData.instance.GetLevel ();

		List<Mst_Building> mstBuildingList = SaveData.instance.GetBuildingList (ORMAccessMst.BuildingCategory.table);
		List<Mst_Building> searchBuildingList = new List<Mst_Building> ();
		for (int i = 0, imax = mstBuildingList.Count; i < imax; i++) {
			// Only table buildings released at or below the current level id and with category 2
			// are candidates.
			if (mstBuildingList [i].release_lv <= level.currentLevel.id && mstBuildingList [i].category == 2) {
				searchBuildingList.Add (mstBuildingList [i]);
			}
		}

		List<Mst_Item> mstItemList = SaveData.instance.GetMstItemList (ORMAccessMst.MstItemCategory.expand);
		List<Mst_Item> searchItemList = new List<Mst_Item> ();
		// Picks a random candidate building, then a random expand item whose id equals that
		// building's category.
		int category = searchBuildingList [UnityEngine.Random.Range (0, searchBuildingList.Count)].category;
		for (int i = 0, imax = mstItemList.Count; i < imax; i++) {
			if (mstItemList [i].id == category) {
				searchItemList.Add (mstItemList [i]);
			}
		}

		return searchItemList [UnityEngine.Random.Range (0, searchItemList.Count)].id;
	}

	private int GetCookingId ()
	{
		List<int> recipeList = SaveData.instance.recipeList;
		List<int> searchList = new List<int> ();
		
		// A nonzero entry at index i makes recipe id i+1 a candidate.
		for (int i = 0, imax = recipeList.Count; i < imax; i++) {
			if (recipeList [i] != 0) {
				searchList.Add (i + 1);
			}
		}

		int recipeId = searchList [UnityEngine.Random.Range (0, searchList.Count)];
		List<Mst_Recipe> mstRecipeList = SaveData.instance.mstRecipeList;

		for (int i = 0, imax = mstRecipeList.Count; i < imax; i++) {
			if (mstRecipeList [i].id == recipeId) {
				return mstRecipeList [i].item_id;
			}
		}

		// Falls back to the first recipe's item when the picked id has no master entry.
		return mstRecipeList [0].item_id;
	}

	private void CheckFinishPuzzle ()
	{
		if (SaveData.instance == null || SaveData.instance.data == null || SaveData.instance.data.stageStars == null) {
			return;
		}

		int stageTotal = WorldManager.GetStageTotal ();
		// When every stage has a star entry, adds 10 to all active Puzzle lines. Their -1 item
		// target accepts item 0.
		if (SaveData.instance.data.stageStars.Count >= stageTotal) {
			OrderAddProgress (OrderType.Puzzle, 0, 10, false, -1, -1);
		}
	}
}
