/*
 * Runs the mail feature: it sends the player's ingredient requests, lists other players' requests
 * and fills them under a server-given daily limit, shows items that arrived for the player's own
 * requests, and pays out thank-you letters. Every server call goes through JsonManager.Create with
 * a success callback and a failure lambda. Each call is guarded by a bool that is set before the
 * call and cleared in both paths, so a second tap cannot start a duplicate. Replies are stored in
 * the shared checkList, which Update reads every frame to drive the notice flag, the letter button
 * and the limit label. Static members carry a friend visit across scene loads, and the AutoOpen
 * flags let the next scene open a window once.
 */
using UnityEngine;
using System.Collections.Generic;
using Cross;
using URL = ObveZa.MonoBehaviour.WWW.Json.URL;

public class PostManager : MonoBehaviour
{
	[SerializeField]
	private MessageWindow postmanWindow;
	[SerializeField]
	private MessageWindow requestWindow;
	[SerializeField]
	private MessageWindow notEnoughLevelWindow;
	[SerializeField]
	private List<RequestItem> requestItemList = new List<RequestItem>();
	/// <summary>
	/// Slot being edited. Select sets it and Reset clears it; Request and RequestSuccess read it,
	/// and SetRequestItem assumes it is already set.
	/// </summary>
	private RequestItem currentRequestItem;

	[SerializeField]
	private GameObject materialBox;
	[SerializeField]
	private GameObject recipeBox;
	[SerializeField]
	private RequestBoxItem requestBoxItem;
	[SerializeField]
	private RequestBoxItem requestBoxRecipe;
	[SerializeField]
	private List<RequestBoxItem> requestBoxItemList = new List<RequestBoxItem>();
	[SerializeField]
	private List<RequestBoxItem> requestBoxRecipeList = new List<RequestBoxItem>();

	/// <summary>
	/// Form field keys sent with every server call; the server side must expect these exact names.
	/// </summary>
	private const string PostDeviceId = "deviceId";
	private const string PostMstId = "mstId";
	private const string PostSlotId = "slotId";

	/// <summary>
	/// Grid spacing for the picker: materials are laid out four per row, 110 apart both ways, and
	/// recipes in a single column 170 apart.
	/// </summary>
	private const float MaterialDistanceX = 110.0f;
	private const float MaterialDistanceY = 110.0f;
	private const float RecipeDistanceY = 170.0f;

	/// <summary>
	/// 6 × 60 × 60 = 21600, stored as a slot's float value after a successful request;
	/// OpenRequestGetItemWindow later writes 0.0f into the same slot.
	/// </summary>
	private const float RequestTime = 6.0f * 60.0f * 60.0f;

	/// <summary>
	/// Scratch vector reused by Create for each clone's position.
	/// </summary>
	private Vector3 pos;

	/// <summary>
	/// True while an InsertRequest call is in flight; it also blocks Select, so the slot cannot
	/// change before RequestSuccess uses it.
	/// </summary>
	private bool request;

	[SerializeField]
	private MessageWindow receiveRequestWindow;
	private const float ReceiveDiffPosY = 110.0f;
	[SerializeField]
	private MessageWindow receiveRequestOkWindow;
	[SerializeField]
	private MessageWindow receiveRequestNoItemWindow;
	[SerializeField]
	private MessageWindow receiveRequestNoRequestWindow;
	[SerializeField]
	private MessageWindow receiveRequestSuccessWindow;
	[SerializeField]
	private ReceiveItem receiveItemBase;
	private List<ReceiveItem> receiveItemList = new List<ReceiveItem>();
	private List<ReceiveData> receiveDataList = new List<ReceiveData>();
	[SerializeField]
	private UILabel receiveRequestOkTitle;
	[SerializeField]
	private UISprite receiveRequestItemIcon;
	[SerializeField]
	private UILabel receiveRequestItemNum;
	[SerializeField]
	private UILabel receiveRequestLimitLabel;
	[SerializeField]
	private UILabel receiveRequestErrorText;
	private ReceiveItem currentReceiveItem;
	/// <summary>
	/// Limit taken from the server list at the index equal to the slot count; a value of 0 or less
	/// switches the label to its other text.
	/// </summary>
	private int dailyLimit;

	private const string PostFruit = "fruit";
	private const string PostVegetables = "vegetables";
	private const string PostFood = "food";
	private const string PostRequestId = "requestId";

	private bool receiveRequest;
	private bool recieveOk;

	[SerializeField]
	private GameObject flagObject;
	[SerializeField]
	private GameObject letterButton;

	private const string PostIconId = "iconId";
	private const string PostUserId = "userId";

	[SerializeField]
	private MessageWindow requestGetItemWindow;
	const float RequestGetItemStartPosX = -240.0f;
	const float RequestGetItemDiffPosX = 160.0f;
	[SerializeField]
	private UIPanel requestGetItemPanel;
	[SerializeField]
	private UIScrollView requestGetItemScrollView;
	[SerializeField]
	private RequestGetItem requestGetItemBase;
	[SerializeField]
	private List<RequestGetItem> requestGetItemList = new List<RequestGetItem>();
	[SerializeField]
	private List<ReceiveData> requestGetItemDataList = new List<ReceiveData>();
	[SerializeField]
	private Animator postAnimator;

	/// <summary>
	/// Latest reply from CheckPost, CheckRequest or CheckLetter, each of which overwrites it.
	/// LoadReceiveRequestSuccess and ReceiveOKSuccess read a local of the same name and leave this
	/// field untouched.
	/// </summary>
	private CheckList checkList;
	private bool checkPost;
	private bool checkRequest;

	[SerializeField]
	private MessageWindow thankYouWindow;
	[SerializeField]
	private UIPanel thankYouScrollPanel;
	[SerializeField]
	private UIScrollView thankYouScrollView;
	[SerializeField]
	private UILabel dearText;
	const float LetterDiffPosY = 80.0f;
	[SerializeField]
	private LetterItem letterItemBase;
	[SerializeField]
	private List<LetterItem> letterItemList = new List<LetterItem>();
	[SerializeField]
	private UILabel coinNum;
	[SerializeField]
	private GameObject diamondObject;
	[SerializeField]
	private UILabel diamondNum;

	private const string PostSlotCount = "slotCount";

	private bool checkLetter;

	/// <summary>
	/// Static guard for SetIconId. Start resets it, so a new PostManager allows a new call even
	/// while an older one is pending.
	/// </summary>
	private static bool setIconId;

	/// <summary>
	/// Player level needed to open the post. It gates Click and forces the notice flag off.
	/// </summary>
	private int needLevel
	{
		get
		{
			return 3;
		}
	}

	/// <summary>
	/// Does nothing in visit mode or before tutorial step 21. A pending AutoOpen is consumed
	/// exactly once and opens the post. Otherwise Start only polls CheckPost so the flag can
	/// appear.
	/// </summary>
	private void Start()
	{
		setIconId = false;

		if(VisitMode)
		{
			return;
		}

		if(SaveData.instance.data.tutorial < 21)
		{
			return;
		}

		if(AutoOpen)
		{
			AutoOpen = false;
			Click();
		}
		else
		{
			CheckPost();
		}
	}

	/// <summary>
	/// Both calls run every frame; UpdateReceiveRequest returns at once unless its window is
	/// visible.
	/// </summary>
	private void Update()
	{
		UpdateFlagObject();
		UpdateReceiveRequest();
	}

	/// <summary>
	/// Same gates as Start, then a level check. CheckRequest is asynchronous, so its reply can open
	/// the received-items window over the postman window after it has opened.
	/// </summary>
	public void Click()
	{
		if(VisitMode)
		{
			return;
		}
		if(SaveData.instance.data.tutorial < 21)
		{
			return;
		}

		if(SaveData.instance.GetCurrentLevelNum() < needLevel)
		{
			notEnoughLevelWindow.openFlag = true;
			return;
		}

		CheckRequest();
		postmanWindow.openFlag = true;
		CityTutorial.OpenPaperTutorialStatic(CityTutorial.PaperTutorialType.Post);

		SetIconId();
	}

	/// <summary>
	/// Each slot's Init gets the value returned by the previous slot's Init, so what one slot
	/// reports affects the next. Reset then clears any selection left from the last visit.
	/// </summary>
	public void OpenRequestWindow()
	{
		bool init = false;
		for(int i = 0, max = requestItemList.Count; i < max; i++)
		{
			if(requestItemList[i] == null) continue;
			init = requestItemList[i].Init(this, i, init);
		}

		requestWindow.openFlag = true;
		Reset();
	}

	/// <summary>
	/// Rebuilds the picker from scratch each time: old clones are destroyed before Create adds new
	/// ones. itemCount starts at 0, so the grid fills from the template's position.
	/// </summary>
	public void Select(RequestItem requestItem)
	{
		if(request) return;

		currentRequestItem = requestItem;
		SelectCheck();
		materialBox.SetActive(true);
		recipeBox.SetActive(false);

		for(int i = 0, max = requestBoxItemList.Count; i < max; i++)
		{
			if(requestBoxItemList[i] == null) continue;
			Destroy(requestBoxItemList[i].gameObject);
		}
		requestBoxItemList.Clear();

		int itemCount = 0;
		Create(requestBoxItemList, requestBoxItem, ORMAccessMst.MstItemCategory.recipe, true, ref itemCount);
	}

	private void SelectCheck()
	{
		for(int i = 0, max = requestItemList.Count; i < max; i++)
		{
			if(requestItemList[i] == null) continue;
			requestItemList[i].SelectCheck(currentRequestItem);
		}
	}

	/// <summary>
	/// Entry i of the owned-item list stands for master id i + 1, and zero entries are skipped.
	/// itemCount is passed by reference so numbering can continue across calls. In the material
	/// grid, item 5 lands at column 5 % 4 = 1 and row 5 / 4 = 1, so it moves +110 in x and −110 in
	/// y. In the column layout, item 2 moves −340 in y.
	/// </summary>
	private void Create(List<RequestBoxItem> requestBoxItemList, RequestBoxItem requestBoxItem, ORMAccessMst.MstItemCategory category, bool material, ref int itemCount)
	{
		List<int> dataList = SaveData.instance.GetItemCityList(category);
		RequestBoxItem itemBase = null;
		Mst_Item mstItem = null;
		for(int i = 0, max = dataList.Count; i < max; i++)
		{
			if(dataList[i] == 0) continue;
			// The recipe category is looked up in the master table under bakery; other categories
			// use themselves.
			mstItem = SaveData.instance.GetMstItem(category != ORMAccessMst.MstItemCategory.recipe ? category : ORMAccessMst.MstItemCategory.food, i + 1);
			if(mstItem == null) continue;

			itemBase = Instantiate(requestBoxItem) as RequestBoxItem;
			// Clones take the template's parent, scale and rotation; the template itself is hidden
			// at the end.
			itemBase.transform.parent = requestBoxItem.transform.parent;
			itemBase.transform.localScale = requestBoxItem.transform.localScale;
			itemBase.transform.localEulerAngles = requestBoxItem.transform.localEulerAngles;
			pos = requestBoxItem.transform.localPosition;
			if(material)
			{
				pos.x += (itemCount % 4) * MaterialDistanceX;
				pos.y -= (itemCount / 4) * MaterialDistanceY;
			}
			else
			{
				pos.y -= (itemCount) * RecipeDistanceY;
			}
			itemBase.transform.localPosition = pos;
			itemBase.Init(this, mstItem, material);
			itemBase.gameObject.SetActive(true);
			requestBoxItemList.Add(itemBase);

			itemCount++;
		}
		requestBoxItem.gameObject.SetActive(false);
	}

	/// <summary>
	/// Writes the chosen id both to save data and to the slot's display, so the two stay in step.
	/// </summary>
	public void SetRequestItem(Mst_Item mstItem)
	{
		SaveData.instance.SetRequestItemData(currentRequestItem.index, mstItem.id);
		currentRequestItem.SetItem(mstItem.id);
	}

	/// <summary>
	/// Sends nothing unless a slot is chosen, has a positive master id and shows its sprite. The
	/// failure lambda only clears the guard, leaving the slot as it was.
	/// </summary>
	public void Request()
	{
		if(request || currentRequestItem == null || currentRequestItem.GetMstId() <= 0 || !currentRequestItem.GetSpriteActive()) return;

		request = true;
		JsonOperation jo = JsonManager.Create
			(
				URL.InsertRequest,
				new System.Action<JsonOperation>(RequestSuccess),
				(JsonOperation r) =>
				{
					request = false;
				},
				null,
				PostDeviceId, Global.deviceId,
				PostMstId, currentRequestItem.GetMstId(),
				PostSlotId, currentRequestItem.GetSlotId()
			);

		jo.Start();
	}

	/// <summary>
	/// Saves the six-hour value into the chosen slot before Reset clears currentRequestItem.
	/// Reversing the order would dereference null.
	/// </summary>
	private void RequestSuccess(JsonOperation jo)
	{
		request = false;

		SaveData.instance.SetRequestItemData(currentRequestItem.index, RequestTime);

		DailyMissionManager.AddMissionProgress(DailyMissionManager.MissionType.PostRequest, 1);
		CityMissionManager.AddMissionProgress(CityMissionManager.MissionType.RequestPost, 1);

		Reset();
	}

	/// <summary>
	/// Clears the selection, refreshes every slot's highlight against null and hides both pickers.
	/// </summary>
	public void Reset()
	{
		currentRequestItem = null;
		SelectCheck();
		materialBox.SetActive(false);
		recipeBox.SetActive(false);
	}

	/// <summary>
	/// Sends the owned-item strings and the slot count, so the server can return requests this
	/// player can fill and the matching daily-limit list.
	/// </summary>
	private void OpenReceiveRequestWindow()
	{
		if(receiveRequest) return;

		receiveRequest = true;
		JsonOperation jo = JsonManager.Create
			(
				URL.GetRequestList,
				new System.Action<JsonOperation>(LoadReceiveRequestSuccess),
				(JsonOperation r) =>
				{
					receiveRequest = false;
				},
				null,
				PostDeviceId, Global.deviceId,
				PostFruit, SaveData.instance.GetItemCitywSortString(ORMAccessMst.MstItemCategory.food),
				PostVegetables, SaveData.instance.GetItemCitywSortString(ORMAccessMst.MstItemCategory.food),
				PostFood, SaveData.instance.GetItemCitywSortString(ORMAccessMst.MstItemCategory.food),
				PostSlotCount, RequestItem.GetSlotCount().ToString()
			);

		jo.Start();
	}

	/// <summary>
	/// Rows are stacked 110 apart, so row 3 sits 330 below the template. A null entry is skipped
	/// but still advances i, which leaves a gap. The window opens even when the list is empty or
	/// the reply is null.
	/// </summary>
	private void LoadReceiveRequestSuccess(JsonOperation jo)
	{
		receiveRequest = false;
		CheckList checkList = jo.GetJson<CheckList>();

		// 一度リセット
		for(int i = 0, max = receiveItemList.Count; i < max; i++)
		{
			if(receiveItemList[i] == null) continue;
			Destroy(receiveItemList[i].gameObject);
		}
		receiveItemList.Clear();

		if(checkList != null && checkList.request != null && checkList.request.Count > 0)
		{
			ReceiveItem receiveItem = null;

			for(int i = 0, max = checkList.request.Count; i < max; i++)
			{
				if(checkList.request[i] == null) continue;
				checkList.request[i].Convert();

				receiveItem = Instantiate(receiveItemBase) as ReceiveItem;
				receiveItem.transform.parent = receiveItemBase.transform.parent;
				receiveItem.transform.localPosition = receiveItemBase.transform.localPosition + Vector3.down * i * ReceiveDiffPosY;
				receiveItem.transform.localScale = receiveItemBase.transform.localScale;
				receiveItem.transform.localEulerAngles = receiveItemBase.transform.localEulerAngles;
				receiveItem.Init(this, checkList.request[i]);
				receiveItem.gameObject.SetActive(true);
				receiveItemList.Add(receiveItem);
			}
		}

		receiveItemBase.gameObject.SetActive(false);
		receiveRequestWindow.openFlag = true;

		if(checkList != null)
		{
			SetDailyLimit(checkList.dailyLimit);
			UpdateReceiveRequest();
		}
	}

	/// <summary>
	/// Example: with slot count 2 and list [5, 8, 10], dailyLimit becomes 10. A list too short
	/// keeps the previous value.
	/// </summary>
	private void SetDailyLimit(List<int> limitList)
	{
		int slotCount = RequestItem.GetSlotCount();

		if(limitList != null && limitList.Count > slotCount)
		{
			dailyLimit = limitList[slotCount];
		}
	}

	private void UpdateReceiveRequest()
	{
		if(!receiveRequestWindow.GetWindowActiveInHierarchy())
		{
			return;
		}

		// Only the Japanese text appends a second localized piece after the number.
		if(dailyLimit > 0)
		{
			if(LocalizationCustom.GetLanguage(LocalizationCustom.LocalizeType.Normal) == "Japanese")
			{
				receiveRequestLimitLabel.text = LocalizationCustom.Get("800", LocalizationCustom.LocalizeType.Normal) + dailyLimit + LocalizationCustom.Get("772", LocalizationCustom.LocalizeType.Normal);
			}
			else
			{
				receiveRequestLimitLabel.text = LocalizationCustom.Get("800", LocalizationCustom.LocalizeType.Normal) + dailyLimit;
			}
		}
		else
		{
			receiveRequestLimitLabel.text = LocalizationCustom.Get("803", LocalizationCustom.LocalizeType.Normal);
		}

		// Visibility follows the shared field, not the reply just read, so the label stays hidden
		// until a CheckPost, CheckRequest or CheckLetter reply has arrived.
		receiveRequestLimitLabel.gameObject.SetActive(checkList != null);
	}

	/// <summary>
	/// itemNum of 0 or less only opens the no-item window and leaves currentReceiveItem unchanged.
	/// itemName is used directly as the sprite name.
	/// </summary>
	public void CheckReceiveRequest(ReceiveItem receiveItem, string userName, string itemName, int itemNum)
	{
		if(itemNum <= 0)
		{
			receiveRequestNoItemWindow.openFlag = true;
			return;
		}

		currentReceiveItem = receiveItem;

		receiveRequestOkTitle.text = LocalizationCustom.Get("775", LocalizationCustom.LocalizeType.Normal) + userName + LocalizationCustom.Get("776", LocalizationCustom.LocalizeType.Normal);
		receiveRequestItemIcon.spriteName = itemName;
		receiveRequestItemNum.text = itemNum.ToString();

		receiveRequestOkWindow.openFlag = true;
	}

	/// <summary>
	/// Needs a row chosen by CheckReceiveRequest. It sends that row's request id and the slot
	/// count; the reply brings the new limit list.
	/// </summary>
	public void ReceiveOK()
	{
		if(recieveOk || currentReceiveItem == null) return;

		recieveOk = true;
		JsonOperation jo = JsonManager.Create
			(
				URL.ExecuteRequest,
				new System.Action<JsonOperation>(ReceiveOKSuccess),
				(JsonOperation r) =>
				{
					recieveOk = false;
				},
				null,
				PostDeviceId, Global.deviceId,
				PostRequestId, currentReceiveItem.GetRequestId().ToString(),
				PostSlotCount, RequestItem.GetSlotCount().ToString()
			);

		jo.Start();
	}

	private void ReceiveOKSuccess(JsonOperation jo)
	{
		recieveOk = false;
		CheckList checkList = jo.GetJson<CheckList>();
		if(checkList == null) return;

		// Result 0 and result 2 share one error window with different text, and result 1 marks the
		// row as filled. Any other result opens nothing but still refreshes the limit.
		if(checkList.result == 0 || checkList.result == 2)
		{
			receiveRequestErrorText.text = checkList.result == 0 ? LocalizationCustom.Get("793", LocalizationCustom.LocalizeType.Normal) : LocalizationCustom.Get("801", LocalizationCustom.LocalizeType.Normal);
			receiveRequestNoRequestWindow.openFlag = true;
		}
		else if(checkList.result == 1)
		{
			currentReceiveItem.ReceiveSuccess();
			receiveRequestSuccessWindow.openFlag = true;
		}

		if(checkList != null)
		{
			SetDailyLimit(checkList.dailyLimit);
			UpdateReceiveRequest();
		}
	}

	/// <summary>
	/// Removes the filled row and moves every remaining row to its index. For example, after
	/// removing row 1 of 3, the former row 2 becomes index 1 and moves up to −110. The i-- and
	/// max-- keep the loop within the shortened list. The other rows refresh their counts.
	/// </summary>
	public void CloseReceiveRequest()
	{
		receiveRequestSuccessWindow.openFlag = false;
		receiveRequestOkWindow.openFlag = false;
		receiveRequestNoRequestWindow.openFlag = false;

		for(int i = 0, max = receiveItemList.Count; i < max; i++)
		{
			if(receiveItemList[i] == null) continue;
			if(receiveItemList[i] == currentReceiveItem)
			{
				Destroy(receiveItemList[i].gameObject);
				receiveItemList.RemoveAt(i);
				i--;

				max--;
			}
			else
			{
				receiveItemList[i].transform.localPosition = receiveItemBase.transform.localPosition + Vector3.down * i * ReceiveDiffPosY;
				receiveItemList[i].SetItemNum();
			}
		}

		currentReceiveItem = null;
	}

	/// <summary>
	/// Runs only from Start, to fill checkList for the notice flag without opening any window.
	/// </summary>
	private void CheckPost()
	{
		if(checkPost) return;
		checkPost = true;

		JsonOperation jo = JsonManager.Create
			(
				URL.CheckPost,
				new System.Action<JsonOperation>(CheckPostSuccess),
				(JsonOperation r) =>
				{
					checkPost = false;
				},
				null,
				PostDeviceId, Global.deviceId
			);

		jo.Start();
	}

	private void CheckPostSuccess(JsonOperation jo)
	{
		checkPost = false;

		checkList = jo.GetJson<CheckList>();
	}

	/// <summary>
	/// Shows the flag when requests or letters are waiting. It is forced on while the post paper
	/// tutorial has not been seen, and forced off below the required level. The letter button
	/// depends on letters alone.
	/// </summary>
	private void UpdateFlagObject()
	{
		bool flag = (checkList != null && ((checkList.request != null && checkList.request.Count > 0) || (checkList.letter != null && checkList.letter.Count > 0)));
		if(!CityTutorial.GetPaperFlag(CityTutorial.PaperTutorialType.Post)) flag = true;
		if(needLevel > SaveData.instance.GetCurrentLevelNum()) flag = false;
		flagObject.SetActive(flag);

		bool flagLetter = (checkList != null && (checkList.letter != null && checkList.letter.Count > 0));
		letterButton.SetActive(flagLetter);
	}

	private void CheckRequest()
	{
		if(checkRequest) return;
		checkRequest = true;

		JsonOperation jo = JsonManager.Create
			(
				URL.CheckRequest,
				new System.Action<JsonOperation>(CheckRequestSuccess),
				(JsonOperation r) =>
				{
					checkRequest = false;
				},
				null,
				PostDeviceId, Global.deviceId
			);

		jo.Start();
	}

	/// <summary>
	/// Replaces the shared checkList, then shows any items that arrived for this player's requests.
	/// </summary>
	private void CheckRequestSuccess(JsonOperation jo)
	{
		checkRequest = false;

		checkList = jo.GetJson<CheckList>();

		OpenRequestGetItemWindow();
	}

	/// <summary>
	/// One or two items are centered. With max 1, x = 0; with max 2, x = −80 and the second item
	/// sits at −80 + 160 = 80. With three or more, x starts at the template's position and
	/// scrolling is enabled.
	/// </summary>
	public void OpenRequestGetItemWindow()
	{
		if(checkList != null && checkList.request != null && checkList.request.Count > 0)
		{
			for(int i = 0, max = requestGetItemList.Count; i < max; i++)
			{
				if(requestGetItemList[i] == null) continue;
				Destroy(requestGetItemList[i].gameObject);
			}
			requestGetItemList.Clear();

			requestGetItemPanel.transform.localPosition = Vector3.zero;
			requestGetItemPanel.clipOffset = Vector2.zero;
			requestGetItemScrollView.enabled = (checkList.request.Count > 2);

			RequestGetItem requestGetItem = null;
			Vector3 pos;
			for(int i = 0, max = checkList.request.Count; i < max; i++)
			{
				if(checkList.request[i] == null) continue;
				checkList.request[i].Convert();
				requestGetItem = Instantiate(requestGetItemBase) as RequestGetItem;
				requestGetItem.transform.parent = requestGetItemBase.transform.parent;
				requestGetItem.transform.localScale = requestGetItemBase.transform.localScale;
				requestGetItem.transform.localEulerAngles = requestGetItemBase.transform.localEulerAngles;
				pos = requestGetItemBase.transform.localPosition;
				if(max <= 2)
				{
					pos.x = (-80.0f) * (max - 1);
				}
				requestGetItem.transform.localPosition = pos + Vector3.right * i * RequestGetItemDiffPosX;
				requestGetItem.Init(checkList.request[i]);
				requestGetItem.gameObject.SetActive(true);
				requestGetItemList.Add(requestGetItem);

				// slotId is 1-based, so slot index slotId − 1 is freed: its item id and its timer
				// are both set to zero.
				SaveData.instance.SetRequestItemData(checkList.request[i].slotId - 1, 0);
				SaveData.instance.SetRequestItemData(checkList.request[i].slotId - 1, 0.0f);
			}

			requestGetItemBase.gameObject.SetActive(false);
			requestGetItemWindow.openFlag = true;

			// After saving, the request list is emptied so the flag clears and a second call shows
			// nothing again.
			SaveData.instance.Save();
			SaveData.instance.SaveRequestItemDataTransaction();
			checkList.request = new List<ReceiveData>();
		}
	}

	private void OpenThankYouWindow()
	{
		if(checkLetter) return;
		checkLetter = true;

		JsonOperation jo = JsonManager.Create
			(
				URL.CheckLetter,
				new System.Action<JsonOperation>(CheckLetterSuccess),
				(JsonOperation r) =>
				{
					checkLetter = false;
				},
				null,
				PostDeviceId, Global.deviceId
			);

		jo.Start();
	}

	/// <summary>
	/// Coins and diamonds are summed over every letter, but only the first letter from each userId
	/// gets a row. A row whose GetUserId returns −1 never matches. index counts only the rows
	/// created, so rows have no gaps.
	/// </summary>
	private void CheckLetterSuccess(JsonOperation jo)
	{
		checkLetter = false;

		checkList = jo.GetJson<CheckList>();

		if(checkList != null && checkList.letter != null && checkList.letter.Count > 0)
		{
			dearText.text = LocalizationCustom.Get("767", LocalizationCustom.LocalizeType.Normal) + SaveData.instance.data.userName + LocalizationCustom.Get("768", LocalizationCustom.LocalizeType.Normal);

			thankYouScrollPanel.transform.localPosition = Vector3.zero;
			thankYouScrollPanel.clipOffset = Vector2.zero;
			thankYouScrollView.enabled = (checkList.letter.Count > 2);

			int coin = 0;
			int diamond = 0;

			for(int i = 0, max = letterItemList.Count; i < max; i++)
			{
				if(letterItemList[i] == null) continue;
				Destroy(letterItemList[i].gameObject);
			}
			letterItemList.Clear();

			LetterItem letterItem = null;
			int index = 0;
			for(int i = 0, max = checkList.letter.Count; i < max; i++)
			{
				if(checkList.letter[i] == null) continue;
				checkList.letter[i].Convert();

				coin += checkList.letter[i].GetCoinNum();
				diamond += checkList.letter[i].diamond;

				bool flag = false;
				for(int j = 0, max2 = letterItemList.Count; j < max2; j++)
				{
					if(letterItemList[j] == null) continue;
					int userId = letterItemList[j].GetUserId();
					if(userId != -1 && userId == checkList.letter[i].userId)
					{
						flag = true;
						break;
					}
				}

				if(flag)
				{
					continue;
				}

				letterItem = Instantiate(letterItemBase) as LetterItem;
				letterItem.transform.parent = letterItemBase.transform.parent;
				letterItem.transform.localPosition = letterItemBase.transform.localPosition + Vector3.down * index * LetterDiffPosY;
				letterItem.transform.localScale = letterItemBase.transform.localScale;
				letterItem.transform.localEulerAngles = letterItemBase.transform.localEulerAngles;
				letterItem.Init(this, checkList.letter[i]);
				letterItem.gameObject.SetActive(true);
				letterItemList.Add(letterItem);
				index++;
			}

			letterItemBase.gameObject.SetActive(false);
			coinNum.text = "x" + coin.ToString();
			SaveData.instance.data.coinNum += coin;
			bool flagDiamond = (diamond > 0);
			diamondObject.SetActive(flagDiamond);
			if(flagDiamond)
			{
				diamondNum.text = "x" + diamond.ToString();
				// Diamonds are added to save data here, as the coins are above; the list is emptied
				// after saving so the letters are not paid twice.
				SaveData.instance.data.diamondPoint += diamond;
			}

			thankYouWindow.openFlag = true;

			SaveData.instance.Save();
			checkList.letter = new List<ReceiveData>();
		}
	}

	/// <summary>
	/// Static so it can run without an instance; the guard is cleared on both success and failure.
	/// It sends the favorite animal id as the icon.
	/// </summary>
	public static void SetIconId()
	{
		if(setIconId) return;
		setIconId = true;

		JsonOperation jo = JsonManager.Create
			(
				URL.SetIconId,
				(JsonOperation r) =>
				{
					setIconId = false;
				},
				(JsonOperation r) =>
				{
					setIconId = false;
				},
				null,
				PostDeviceId, Global.deviceId,
				PostIconId, SaveData.instance.data.favoriteAnimalId.ToString()
			);

		jo.Start();
	}

	/// <summary>
	/// Marks the post for auto-open and visits the user id set in the inspector.
	/// </summary>
	public void DebugVisit()
	{
		SetAutoOpen(WindowType.Post);
		VisitFromUserId(debugVistUserId);
	}

	/// <summary>
	/// Ignores ids of 0 or less and overlapping calls. StrokeAnimal receives the previous UserId
	/// before it is replaced, and SameUser records whether the same town is being revisited. UserId
	/// changes before the reply arrives, so after a failed call it already holds the new id.
	/// </summary>
	public static void VisitFromUserId(int userId)
	{
		if(userId <= 0) return;
		if(VisitOperation)
		{
			return;
		}
		VisitOperation = true;

		FriendManager.StrokeAnimal(UserId);
		SameUser = (UserId == userId);
		UserId = userId;

		JsonOperation jo = JsonManager.Create
			(
				URL.FGetCityData,
				new System.Action<JsonOperation>(VisitSuccess),
				(JsonOperation r) =>
				{
					VisitOperation = false;
				},
				null,
				PostDeviceId, Global.deviceId,
				PostUserId, userId.ToString()
			);

		jo.Start();
	}

	private static bool VisitOperation;

	/// <summary>
	/// A null reply stops here: VisitMode stays as it was and no scene loads. Restaurant orders are
	/// built and every static is set before the scene loads, so the new scene's Start sees
	/// VisitMode.
	/// </summary>
	private static void VisitSuccess(JsonOperation jo)
	{
		VisitOperation = false;

		FriendCityData = jo.GetJson<CityData>();
		if(FriendCityData == null)
		{
			return;
		}

		FriendCityData.CreateRestaurantOrder();

		FriendExtension = FriendCityData.extension;
		FriendExtensionFloor = FriendCityData.extensionFloor;
		FriendComment = FriendCityData.userComment;
		IsFriend = FriendCityData.isFriend == 1;
		StrokeMax = FriendCityData.strokeMax;
		VoteRewardNum = FriendCityData.voteRewardNum;
		SendStampRewardNum = FriendCityData.sendStampRewardNum;

		VisitMode = true;
		VoteMode = false;

		// Revisiting the same user gets no strokes.
		if(SameUser) StrokeMax = 0;
		SceneManager2.instance.Load("Cage");

		// アクセス通達
		BuyDiamondWindow.SendUserItemsData(92, 0, 0, UserId);

		FriendManager.VisitFriend(UserId);
	}

	/// <summary>
	/// Static visit state that outlives the scene change; Start and Click both return early while
	/// VisitMode is true.
	/// </summary>
	public static bool VisitMode;
	public static CityData FriendCityData;
	public static int FriendExtension;
	public static string FriendExtensionFloor = string.Empty;
	public static string FriendComment = string.Empty;
	public static bool IsFriend;
	public static int UserId;
	public static int StrokeMax;
	public static int VoteRewardNum;
	public static int SendStampRewardNum;
	public static bool VoteMode;

	[SerializeField]
	private int debugVistUserId;

	/// <summary>
	/// Shape of a friend's town as the server sends it. restaurantOrderList is private:
	/// CreateRestaurantOrder fills it and GetRestaurantOrder reads it.
	/// </summary>
	[System.Serializable]
	public class CityData
	{
		public List<FurnitureData> kitchen;
		public List<FurnitureData> table;
		public List<FurnitureData> obstacle;
		public List<FurnitureData> decoration;
		public List<AnimalData> catExtra;
		public List<RestaurantData> restaurant;
		public int extension;
		private List<SaveData.RestaurantOrder> restaurantOrderList = new List<SaveData.RestaurantOrder>();
		public string userName;
		public string userComment;

		public string extensionFloor;
		public string obstacle2;

		public int isFriend;
		public int strokeMax;
		public int voteRewardNum;

		public int result;

		public int sendStampRewardNum;

		/// <summary>
		/// For obstacles, a non-empty obstacle2 string takes priority over the obstacle list; with
		/// neither, the result is empty. Categories without a case return an empty list.
		/// </summary>
		public List<Tbl_User_Item> GetUserItemList(ORMAccess.CategoryType categoryType)
		{
			List<Tbl_User_Item> list = new List<Tbl_User_Item>();

			switch(categoryType)
			{
				case ORMAccess.CategoryType.Obstacle:
					if(!string.IsNullOrEmpty(obstacle2))
					{
						list.AddRange(ConvertObstacle(obstacle2));
						break;
					}
					if(obstacle != null)
					{
						list.AddRange(ConvertFurniture(obstacle));
						break;
					}
					else break;
				case ORMAccess.CategoryType.Decoration:
					list.AddRange(ConvertFurniture(decoration));
					break;
				case ORMAccess.CategoryType.Kitchen:
					list.AddRange(ConvertFurniture(kitchen));
					break;
				case ORMAccess.CategoryType.Table:
					list.AddRange(ConvertFurniture(table));
					break;
				case ORMAccess.CategoryType.Cat:
					list.AddRange(ConvertAnimal(catExtra));
					break;
				default:
					break;
			}

			return list;
		}

		/// <summary>
		/// Works in three passes: convert to table rows, wrap each row as a RestaurantItem, then
		/// group by groupId in order of first appearance. Example: groupIds 7, 3, 7 give two
		/// orders, [item0, item2] for 7 and [item1] for 3. Each order is initialized only after all
		/// of its items are in.
		/// </summary>
		public void CreateRestaurantOrder()
		{
			if(restaurant == null) return;

			// RestaurantDataをtblUserItemListに変換
			List<Tbl_User_Item> tblUserItemList = new List<Tbl_User_Item>();

			for(int i = 0, max = restaurant.Count; i < max; i++)
			{
				if(restaurant[i] == null) continue;
				tblUserItemList.Add(restaurant[i].Convert());
			}

			// tbl_user_itemListからrestaurantItemListに変換
			List<SaveData.RestaurantItem> restaurantItemList = new List<SaveData.RestaurantItem>();
			for(int i = 0, max = tblUserItemList.Count; i < max; i++)
			{
				if(tblUserItemList[i] == null) continue;
				restaurantItemList.Add(
					new SaveData.RestaurantItem(
						tblUserItemList[i].item_id, tblUserItemList[i].use_flag, tblUserItemList[i].state01, tblUserItemList[i].state02, tblUserItemList[i].state03, tblUserItemList[i].state04, tblUserItemList[i].state05
						, tblUserItemList[i].state06, tblUserItemList[i].state07, tblUserItemList[i].state08, tblUserItemList[i].state09, tblUserItemList[i].state10
						, tblUserItemList[i].name
						)
				);
			}

			// restaurantItemListを整理してrestaurantOrderListに入れていく
			restaurantOrderList.Clear();
			for(int i = 0, max = restaurantItemList.Count; i < max; i++)
			{
				bool flag = false;
				for(int j = 0, max2 = restaurantOrderList.Count; j < max2; j++)
				{
					if(restaurantItemList[i].groupId == restaurantOrderList[j].groupId)
					{
						flag = true;
						restaurantOrderList[j].restaurantItemList.Add(restaurantItemList[i]);
						break;
					}
				}

				if(!flag)
				{
					restaurantOrderList.Add(new SaveData.RestaurantOrder(new SaveData.RestaurantItem[] { restaurantItemList[i] }));
				}
			}

			// restaurantOrderListを初期化

			for(int i = 0, max = restaurantOrderList.Count; i < max; i++)
			{
				restaurantOrderList[i].Initialize();
			}
		}

		/// <summary>
		/// Returns the first order matching both ids. It returns null when none match or before
		/// CreateRestaurantOrder has run.
		/// </summary>
		public SaveData.RestaurantOrder GetRestaurantOrder(int buildingId, int identityNo)
		{
			// buildingIdとidentityNoが合致するものがあれば返す。
			for(int i = 0, max = restaurantOrderList.Count; i < max; i++)
			{
				if(restaurantOrderList[i] == null) continue;
				if(restaurantOrderList[i].buildingId == buildingId && restaurantOrderList[i].buildingIdentity == identityNo)
				{
					return restaurantOrderList[i];
				}
			}

			return null;
		}

		/// <summary>
		/// A null list gives an empty result. x, y and identityNo map to state01, state02 and
		/// state03.
		/// </summary>
		public List<Tbl_User_Item> ConvertFurniture(List<FurnitureData> fDataList)
		{
			if(fDataList == null) return new List<Tbl_User_Item>();
			List<Tbl_User_Item> tblUserItemList = new List<Tbl_User_Item>();
			for(int i = 0, max = fDataList.Count; i < max; i++)
			{
				if(fDataList[i] == null) continue;
				tblUserItemList.Add(fDataList[i].Convert());
			}
			return tblUserItemList;
		}

		public List<Tbl_User_Item> ConvertAnimal(List<AnimalData> aDataList)
		{
			if(aDataList == null) return new List<Tbl_User_Item>();
			List<Tbl_User_Item> tblUserItemList = new List<Tbl_User_Item>();
			for(int i = 0, max = aDataList.Count; i < max; i++)
			{
				if(aDataList[i] == null) continue;
				tblUserItemList.Add(aDataList[i].Convert());
			}
			return tblUserItemList;
		}

		/// <summary>
		/// Parses the string into two lists; only the cage list is converted, and each entry is
		/// tagged Cage1.
		/// </summary>
		public List<Tbl_User_Item> ConvertObstacle(string obstacle)
		{
			List<Tbl_User_Item> tblUserItemList = new List<Tbl_User_Item>();

			List<SaveData.ObstacleData> cageObstacleDataList;
			List<SaveData.ObstacleData> otherObstacleDataList;
			SaveData.GetObstacleDataList(obstacle, out otherObstacleDataList, out cageObstacleDataList);

			tblUserItemList.AddRange(ConvertObstacle(cageObstacleDataList, ORMAccess.UseFlagType.Cage1));

			return tblUserItemList;
		}

		/// <summary>
		/// Positions are truncated to int, and the r flag becomes 1 or 0 in state08's position.
		/// </summary>
		private List<Tbl_User_Item> ConvertObstacle(List<SaveData.ObstacleData> obstacleData, ORMAccess.UseFlagType useFlag)
		{
			List<Tbl_User_Item> tblUserItemList = new List<Tbl_User_Item>();

			for(int i = 0, max = obstacleData.Count; i < max; i++)
			{
				if(obstacleData[i] == null) continue;
				tblUserItemList.Add(
					new Tbl_User_Item(
					4, obstacleData[i].itemNo, (int)useFlag, (int)obstacleData[i].pos.x, (int)obstacleData[i].pos.y, obstacleData[i].identityNo, 0, 0, 0, 0, (obstacleData[i].r ? 1 : 0), 0, 0, string.Empty
					)
				);
			}

			return tblUserItemList;
		}

		/// <summary>
		/// An empty or null name falls back to a fixed name, chosen by the Button localization
		/// language.
		/// </summary>
		public string GetUserName()
		{
			if(string.IsNullOrEmpty(userName))
			{
				return (LocalizationCustom.Japanese(LocalizationCustom.LocalizeType.Button)) ? "ななし" : "No Name";
			}
			return userName;

		}

		/// <summary>
		/// An empty comment is replaced by localized text.
		/// </summary>
		public string GetUserComment()
		{
			if(string.IsNullOrEmpty(userComment))
			{
				return LocalizationCustom.Get("799", LocalizationCustom.LocalizeType.Normal);
			}

			return userComment;
		}
	}

	/// <summary>
	/// One entry type shared by requests and letters: requests read mstId, slotId and requestId,
	/// and letters read coin, diamond and userId.
	/// </summary>
	[System.Serializable]
	public class ReceiveData
	{
		public int requestId;
		public int mstId;
		public ORMAccessMst.MstItemCategory category;
		public int slotId;

		public int diamond;
		public int coin;

		public int userId;
		public string userName;
		public int iconId = 1;

		/// <summary>
		/// Takes the category from the master item; if no master item is found, the value from the
		/// reply stays.
		/// </summary>
		public void Convert()
		{
			Mst_Item mstItem = SaveData.instance.GetMstItem(mstId);
			if(mstItem != null)
			{
				category = (ORMAccessMst.MstItemCategory)mstItem.category;
			}
		}

		public int GetCoinNum()
		{
			return coin;
		}

		public string GetUserName()
		{
			if(string.IsNullOrEmpty(userName))
			{
				return (LocalizationCustom.Japanese(LocalizationCustom.LocalizeType.Button)) ? "ななし" : "No Name";
			}
			return userName;
		}
	}

	/// <summary>
	/// Reply shape for every post call. dailyLimit is read at the index equal to the current slot
	/// count.
	/// </summary>
	[System.Serializable]
	public class CheckList
	{
		public List<ReceiveData> request;
		public List<ReceiveData> letter;
		public int result;
		public List<int> dailyLimit;
	}

	[System.Serializable]
	public class FurnitureData
	{
		public int itemId;
		public int identityNo;
		public int x;
		public int y;
		public int r;
		public int maxTime;
		public int nowTime;
		public int state09;
		public int state10;

		/// <summary>
		/// identityNo goes to state03 and r to state08; maxTime and nowTime fill state06 and
		/// state07.
		/// </summary>
		public Tbl_User_Item Convert()
		{
			Tbl_User_Item tblUserItem = new Tbl_User_Item();
			tblUserItem.item_id = itemId;
			tblUserItem.state03 = identityNo;
			tblUserItem.state01 = x;
			tblUserItem.state02 = y;
			tblUserItem.state08 = r;
			tblUserItem.state06 = maxTime;
			tblUserItem.state07 = nowTime;
			tblUserItem.state09 = state09;
			tblUserItem.state10 = state10;

			return tblUserItem;
		}
	}

	[System.Serializable]
	public class AnimalData
	{
		public int catNo;
		public string name;
		public int status01;
		public int status02;
		public int status03;
		public int status04;
		public int status05;
		public int status06;
		public int status07;
		public int status08;

		/// <summary>
		/// catNo becomes item_id, and status01 through status08 map one-to-one onto state01 through
		/// state08.
		/// </summary>
		public Tbl_User_Item Convert()
		{
			Tbl_User_Item tblUserItem = new Tbl_User_Item();
			tblUserItem.item_id = catNo;
			tblUserItem.state01 = status01;
			tblUserItem.state02 = status02;
			tblUserItem.state03 = status03;
			tblUserItem.state04 = status04;
			tblUserItem.state05 = status05;
			tblUserItem.state06 = status06;
			tblUserItem.state07 = status07;
			tblUserItem.state08 = status08;

			return tblUserItem;
		}
	}

	[System.Serializable]
	public class RestaurantData
	{
		public int itemId;
		public int identityNo;
		public string name;
		public int state01;
		public int state02;
		public int state04;
		public int state05;
		public int state06;
		public int state07;
		public int state08;
		public int state09;
		public int state10;

		/// <summary>
		/// Tags the row with the Restaurant category. identityNo fills state03, which this type has
		/// no field of its own for.
		/// </summary>
		public Tbl_User_Item Convert()
		{
			Tbl_User_Item tblUserItem = new Tbl_User_Item();
			tblUserItem.category_id = (int)ORMAccess.CategoryType.Restaurant;
			tblUserItem.item_id = itemId;
			tblUserItem.name = name;
			tblUserItem.state01 = state01;
			tblUserItem.state02 = state02;
			tblUserItem.state03 = identityNo;
			tblUserItem.state04 = state04;
			tblUserItem.state05 = state05;
			tblUserItem.state06 = state06;
			tblUserItem.state07 = state07;
			tblUserItem.state08 = state08;
			tblUserItem.state09 = state09;
			tblUserItem.state10 = state10;

			return tblUserItem;
		}
	}

	/// <summary>
	/// True when the visited user equals the previous UserId; VisitSuccess then sets StrokeMax to
	/// 0.
	/// </summary>
	public static bool SameUser;

	public enum WindowType
	{
		Post,
		Friend,
		Ranking,
	}

	/// <summary>
	/// True if any of the three managers has a pending auto-open.
	/// </summary>
	public static bool GetAutoOpen()
	{
		return AutoOpen || FriendManager.AutoOpen || RankingManager.AutoOpen;
	}

	/// <summary>
	/// Sets exactly one of the three flags and clears the other two, so only one window opens.
	/// </summary>
	public static void SetAutoOpen(WindowType windowType)
	{
		AutoOpen = windowType == WindowType.Post;
		FriendManager.AutoOpen = windowType == WindowType.Friend;
		RankingManager.AutoOpen = windowType == WindowType.Ranking;
	}

	/// <summary>
	/// Consumed and cleared by Start outside visit mode once tutorial step 21 is reached.
	/// </summary>
	public static bool AutoOpen;
}
