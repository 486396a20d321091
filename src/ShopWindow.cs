/*
 * Builds and refreshes the shop's item lists for the selected category and drives the purchase
 * confirmation and new-item catalog windows. ShopItem views are pooled: clones of a template are
 * made only when a pool runs short, then reused and shown or hidden on each rebuild. OnEnable
 * first works out which categories hold the newest releases and stores those buildings in
 * newReleaseList. It then calls CreateShopitemList, which fills the grid and marks those buildings
 * as new. OpenConfirmationWindow reads currentShopItem, which must be set beforehand, and it
 * writes the static seedFlag that other code can read.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ShopWindow : MonoBehaviour
{
	/// <summary>
	/// Suffix that marks a tab sprite as selected; CreateShopitemList strips it from every tab and
	/// appends it only to the tab whose category equals baseCategory.
	/// </summary>
	private const string TabOnName = "_on";
	private const float itemDistanceX = 226;
	private const float itemDistanceY = 220;
	private const float recipeItemDistanceY = 170;
	private const float possessionDistanceX = 90;
	private const float tabDistanceX = 104;
	/// <summary>
	/// Column spacing for the new-item catalog, which lays items out three per row, so the third
	/// column sits 280 units right of the template.
	/// </summary>
	private const float NewShopDiffPosX = 140f;
	private const float NewShopDiffPosY = 140f;
	/// <summary>
	/// Compared with the value stored in PlayerPrefs; raising it makes the new-item notice appear
	/// once more, after which the stored value catches up.
	/// </summary>
	private const int newItemVersion = 15;
	/// <summary>
	/// Negative, so each catalog title sits 120 units below the last item row, and a group's first
	/// row sits 120 units below its title.
	/// </summary>
	private const float ShopTitleDiffPosY = -120f;
	public MessageWindow messageWindow;
	public ShopItem shopItemBase;
	public ShopItem recipeItemBase;
	public PossessionItem possessionItemBase;
	public TabItem tabItemBase;
	public GameObject tabItemObject;
	public UIPanel draggablePanel;
	public UIScrollView uIScrollView;
	public UIPanel tabDraggablePanel;
	public UIScrollView tabScrollView;
	public MessageWindow buySuccessWindow;

	/// <summary>
	/// Decides which building list CreateShopitemList loads and which tab sprite receives the
	/// selected suffix.
	/// </summary>
	public BuyDiamondWindow.Category baseCategory = BuyDiamondWindow.Category.None;
	public int selectTab = -1;
	public UILabel haveItemLabel;
	public UISprite haveItemSprite;

	public List<ShopItem> shopItemList = new List<ShopItem> ();
	public List<ShopItem> recipeItemList = new List<ShopItem> ();
	public List<TabItem> tabItemList = new List<TabItem>();

	[SerializeField]
	private UIGrid itemGrid;
	public bool recipeFlag;
	public bool buildingFlag;
	public bool nonTab;
	/// <summary>
	/// Set after the first build, so Start and SetTabOpen can skip a rebuild; OnEnable runs before
	/// Start and so normally sets it first.
	/// </summary>
	private bool create = false;
	[SerializeField]
	private GameObject typeObject;
	[SerializeField]
	private TypeTabItem typeTabItemBase;
	private List<TypeTabItem> typeTabItemList = new List<TypeTabItem>();
	[SerializeField]
	private UIPanel typeTabDraggablePanel;
	[SerializeField]
	private UIGrid typeTabGrid;
	[SerializeField]
	private GameObject limitObject;
	[SerializeField]
	private GameObject createdMenuObject;
	[SerializeField]
	private UIGrid createdMenuGrid;
	[SerializeField]
	private UISprite createdMenuItemBase;
	private List<UISprite> createdMenuItemList = new List<UISprite>();
	[SerializeField]
	private GameObject seedHelpObject;
	[SerializeField]
	private GameObject[] tabNotices;

	/// <summary>
	/// Holds only the buildings from the highest release level found in OnEnable;
	/// CreateShopitemList matches entries by reference to flag items as new.
	/// </summary>
	private List<Mst_Building> newReleaseList;

	private Vector3 pos;
	private bool initTabScrollView = false;
	private Vector2 tabPanelClipOffsetDefault;
	private Vector3 tabPanelPosDefault;
	private BuyDiamondWindow.Category tabOpenCategory = BuyDiamondWindow.Category.None;

	//アイテム選択確認
	[SerializeField]
	private FeelingCheckWindow feelingCheckWindow;
	public MessageWindow confirmationWindow;
	[SerializeField]
	private UISprite buyItemIcon;
	[SerializeField]
	private UILabel buyItemName;
	[SerializeField]
	private UILabel volumeLabel;
	[HideInInspector]
	public ShopItem currentShopItem = null;
	[SerializeField]
	private GameObject putOnFunction;
	[SerializeField]
	private GameObject soundFunction;
	[SerializeField]
	private GameObject tutorialFinger;

	/// <summary>
	/// Static, so it is shared by every instance; Start clears it and OpenConfirmationWindow
	/// overwrites it with the item being confirmed.
	/// </summary>
	public static bool seedFlag = false;

	//在庫数上限表示
	public MessageWindow limitWindow;
	[SerializeField]
	private UILabel kitchenLimitLabel;
	[SerializeField]
	private UILabel tableLimitLabel;

	//新商品ウィンドウ
	public MessageWindow newItemWindow;
	[SerializeField]
	private ShopItem newShopItemBase;
	[SerializeField]
	private GameObject newItemNotice;
	[SerializeField]
	private ShopTitleItem shopTitleItemBase;

	private List<ShopItem> newShopItemList = new List<ShopItem>();
	private List<ShopTitleItem> shopTitleItemList = new List<ShopTitleItem>();

	[SerializeField]
	private ShopNewCatalogDialog shopNewCatalogDialog;

	void Awake()
	{
	}

	// Use this for initialization
	void Start ()
	{
		seedFlag = false;
		if (!create) {
			CreateShopitemList();
		}
	}

	void OnEnable()
	{
		if (UINotice.GetNotice(UINoticeType.Shop) > 0)
		{
			UINotice.SetNotice(UINoticeType.Shop, false);
			// Drops every entry below the highest release_lv. For example, levels 3, 5 and 5 leave
			// the two level-5 buildings.
			this.newReleaseList = SaveData.instance.GetMstBuildingFromReleaseLv(SaveData.instance.GetCurrentLevelNum());
			int relaseNum = 0;
			for (int i = 0, max = this.newReleaseList.Count; i < max; ++i)
			{
				if (relaseNum < this.newReleaseList[i].release_lv)
				{
					relaseNum = this.newReleaseList[i].release_lv;
				}
			}
			for (int i = this.newReleaseList.Count - 1; i >= 0; --i)
			{
				if (relaseNum > this.newReleaseList[i].release_lv)
				{
					this.newReleaseList.RemoveAt(i);
				}
			}
			// Collects distinct categories so that each notice is switched on once.
			var noticeTabKeys = new List<int>();
			for (int i = 0, max = this.newReleaseList.Count; i < max; ++i)
			{
				if(noticeTabKeys.IndexOf(this.newReleaseList[i].category) < 0)
				{
					noticeTabKeys.Add(this.newReleaseList[i].category);
				}
			}
			for (int i = 0, max = tabNotices.Length; i < max; ++i)
			{
				tabNotices[i].SetActive(false);
			}
			for (int i = 0, max = noticeTabKeys.Count; i < max; ++i)
			{
				// Categories 1 and 2 share the second notice, and any category outside 0 to 4
				// lights none; tabNotices needs four entries for this mapping.
				switch (noticeTabKeys[i])
				{
				case 0:
					tabNotices[0].SetActive(true);
					break;
				case 1:
				case 2:
					tabNotices[1].SetActive(true);
					break;
				case 3:
					tabNotices[2].SetActive(true);
					break;
				case 4:
					tabNotices[3].SetActive(true);
					break;
				}
			}
		}
		else
		{
			// With no shop notice pending, every notice is hidden and the release list is emptied,
			// so the next build marks nothing as new.
			for (int i = 0, max = tabNotices.Length; i < max; ++i)
			{
				tabNotices[i].SetActive(false);
			}
			if(this.newReleaseList != null)
			{
				this.newReleaseList.Clear();
			}
		}

		// The notice shows only on the first enable after newItemVersion rises, because the new
		// version is saved right away.
		if (PlayerPrefs.GetInt("ShopWindow.NewItemVersion", 0) < newItemVersion)
		{
			PlayerPrefs.SetInt("ShopWindow.NewItemVersion", newItemVersion);
			PlayerPrefs.Save();
			newItemNotice.SetActive(true);
		}
		else
		{
			newItemNotice.SetActive(false);
		}

		CreateShopitemList();

		if (haveItemLabel != null)
		{
			haveItemLabel.text = LocalizationCustom.Get("365", LocalizationCustom.LocalizeType.Normal);
		}

		if (haveItemSprite != null)
		{
			haveItemSprite.spriteName = LocalizationCustom.Japanese(LocalizationCustom.LocalizeType.Normal) ? "tx_item_jp" : "tx_item";
		}
	}

	/// <summary>
	/// Limit labels are refreshed every frame, not just after a rebuild.
	/// </summary>
	void Update()
	{
		UpdateLimit();
	}

	public void CreateShopitemList()
	{
		CreateShopitemList(false);
	}

	/// <summary>
	/// Rebuilds the visible list for baseCategory. Pass changeType true to keep the category
	/// panel's scroll position; otherwise it is reset.
	/// </summary>
	public void CreateShopitemList(bool changeType)
	{
		InitTabScrollView();
		ShopItem shopItem = null;
		ShopItem listBase = !recipeFlag ? shopItemBase : recipeItemBase;
		// The template is activated while it is cloned, so the clones start active; it is hidden
		// again once the list is built.
		listBase.gameObject.SetActive(true);
		if (possessionItemBase != null)
		{
			possessionItemBase.gameObject.SetActive(true);
		}
		if (tabItemBase != null)
		{
			tabItemBase.gameObject.SetActive(true);
		}
		BuyDiamondButton.ItemType type = BuyDiamondWindow.GetItemType(baseCategory);

		List<ShopItem> itemList = !recipeFlag ? shopItemList : recipeItemList;
		// The pool that does not match recipeFlag is hidden completely at the end of the build.
		List<ShopItem> hideList = recipeFlag ? shopItemList : recipeItemList;
		
		List<Mst_Building> buildingDataList = SaveData.instance.GetBuildingList(baseCategory);
		if (!changeType)
		{
			ResetCategoryPanel();
		}

		int index = 0;
		// Decoration reserves slot 0 for the seed entry, so buildings start at index 1.
		if (baseCategory == BuyDiamondWindow.Category.Decoration)
		{
			if (itemList.Count <= index)
			{
				shopItem = Instantiate(listBase) as ShopItem;
				shopItem.transform.SetParent(listBase.transform.parent, false);
				shopItem.transform.localScale = listBase.transform.localScale;
				shopItem.transform.localEulerAngles = listBase.transform.localEulerAngles;
				itemList.Add(shopItem);
			}
			else
			{
				shopItem = itemList[index];
			}
			shopItem.InitSeed();
			shopItem.gameObject.SetActive(true);
			index++;
		}

		for (int i = 0, max = buildingDataList.Count; i < max; i++)
		{
			// Outside recipe and debug mode, a building with money_type 4 or more, or a negative
			// release_lv, is shown only when acquired is nonzero and an identity number exists for
			// it.
			if (!recipeFlag && !MainManager.IsDebug && ((buildingDataList[i].money_type >= 4 || buildingDataList[i].release_lv < 0) && (buildingDataList[i].acquired == 0 || MainManager.instance.GetIdentityNo(ORMAccess.ConvertToCategoryType(baseCategory), buildingDataList[i].id) == 0)))
			{
				continue;
			}

			// Duplicates are checked only when a new clone is needed; a building whose id already
			// appears in the pool is skipped and index does not advance.
			if (itemList.Count < (index + 1))
			{
				// 作ったり、レシピだったりでダダ被りしているのは弾く
				bool overlap = false;
				for (int j = 0, max_j = itemList.Count; j < max_j; j++)
				{
					if (itemList[j] == null)
					{
						continue;
					}
					if (itemList[j].cityItemId == buildingDataList[i].id)
					{
						overlap = true;
						break;
					}
				}
				if (overlap)
				{
					continue;
				}

				shopItem = Instantiate(listBase) as ShopItem;
				shopItem.transform.SetParent(listBase.transform.parent, false);
				shopItem.transform.localScale = listBase.transform.localScale;
				shopItem.transform.localEulerAngles = listBase.transform.localEulerAngles;
				itemList.Add(shopItem);
			}
			else
			{
				shopItem = itemList[index];
			}

			// Reference comparison, so a building counts as new only when it is the same master
			// object that OnEnable stored.
			bool isNew = false;
			if (this.newReleaseList != null && this.newReleaseList.Count > 0)
			{
				for (int j = 0, jmax = this.newReleaseList.Count; j < jmax; ++j)
				{
					if (this.newReleaseList[j] == buildingDataList[i])
					{
						isNew = true;
						break;
					}
				}
			}
			shopItem.Init(buildingDataList[i], isNew);
			shopItem.gameObject.SetActive(true);
			index++;
		}
		// Pool entries past the last filled index stay in the list but are hidden for reuse.
		for (int i = index, max = itemList.Count; i < max; i++)
		{
			if (itemList == null || 
				itemList.Count <= i || 
				itemList[i] == null)
			{
				continue;
			}
			itemList[i].gameObject.SetActive(false);
		}
		if (hideList != null)
		{
			for (int i = 0, max = hideList.Count; i < max; i++)
			{
				if (hideList[i] == null)
				{
					continue;
				}
				hideList[i].gameObject.SetActive(false);
			}
		}
		listBase.gameObject.SetActive(false);
		if (possessionItemBase != null)
		{
			possessionItemBase.gameObject.SetActive(false);
		}
		if (tabItemBase != null)
		{
			tabItemBase.gameObject.SetActive(false);
		}

		create = true;

		string spriteName = string.Empty;
		// For example, "x_on" becomes "x" and gains "_on" again only on the tab matching
		// baseCategory, so exactly the current tab looks selected.
		for(int i = 0, max = tabItemList.Count; i < max; i ++)
		{
			if (tabItemList[i] == null)
			{
				continue;
			}
			spriteName = tabItemList[i].tabSprite.spriteName;
			spriteName = spriteName.Replace(TabOnName, string.Empty);
			if (tabItemList[i].category == baseCategory)
			{
				spriteName += TabOnName;
			}
			tabItemList[i].tabSprite.spriteName = spriteName;

		}

		// Repositions after all activation changes, so hidden entries leave no gaps.
		itemGrid.Reposition();

		UpdateLimit();

		CityTutorial.SetData(CityTutorial.Place.BuyTable, false);
		if (!CityTutorial.Tutorial)
		{
			CityTutorial.OpenPaperTutorialStatic(CityTutorial.PaperTutorialType.Shop);
		}
	}

	private void CreateBuilding ()
	{

	}

	/// <summary>
	/// Covers both pools, including hidden entries, so reused items already carry current names.
	/// </summary>
	public void SetItemName()
	{
		List<ShopItem> lists = new List<ShopItem>();
		lists.AddRange(recipeItemList);
		lists.AddRange(shopItemList);

		for (int i = 0, max = lists.Count; i < max; i++)
		{
			if (lists[i] == null)
			{
				continue;
			}
			lists[i].SetItemName();
		}
	}

	private void OpenBuySuccessWindow()
	{
		if (buySuccessWindow == null)
		{
			return;
		}

		buySuccessWindow.text = LocalizationCustom.Get ("386", LocalizationCustom.LocalizeType.Normal);
		buySuccessWindow.Open();
	}

	/// <summary>
	/// When buying a cat, sets the select-window flag and reloads the active scene so the flag
	/// takes effect there.
	/// </summary>
	private void CheckBuyCat() 
	{
		if (baseCategory == BuyDiamondWindow.Category.Cat)
		{
			CatSelectWindow.CatSelectOpenFlag = true;
			SceneManager2.instance.Load(SceneManager.GetActiveScene().name);
		}
	}

	/// <summary>
	/// Captures the tab panel's default clip offset and position once, on the first build.
	/// </summary>
	private void InitTabScrollView()
	{
		if (this.initTabScrollView) return;
		this.initTabScrollView = true;
		if(this.tabDraggablePanel != null)
		{
			this.tabPanelClipOffsetDefault = this.tabDraggablePanel.clipOffset;
			this.tabPanelPosDefault = this.tabDraggablePanel.transform.localPosition;
		}
	}

	public void SetTabOpen()
	{
		SetTabOpen(tabOpenCategory, true);
	}

	/// <summary>
	/// When nothing has been built yet, this builds once with the old category and then again with
	/// the requested one; shopOpen is not read.
	/// </summary>
	public void SetTabOpen(BuyDiamondWindow.Category category, bool shopOpen)
	{
		if (!create) {
			CreateShopitemList ();
		}
		this.baseCategory = category;
		this.CreateShopitemList ();
		if (this.messageWindow != null) {
			this.messageWindow.Open ();
		}
	}

	/// <summary>
	/// Behaves as a click on the first tab with a matching category, then opens the window; nothing
	/// happens if no tab matches.
	/// </summary>
	public void SetTabOpenCity(BuyDiamondWindow.Category category)
	{
		for (int i = 0, max = tabItemList.Count; i < max; i++)
		{
			if (tabItemList[i] == null)
			{
				continue;
			}
			if (tabItemList[i].category == category)
			{
				tabItemList[i].OnClick();
				if (this.messageWindow != null)
				{
					this.messageWindow.Open();
				}
				break;
			}
		}
	}

	/// <summary>
	/// Sets fixed vertical clip offset and position values and keeps the other axes unchanged.
	/// </summary>
	public void PanelReset()
	{
		Vector2 clipPos = draggablePanel.clipOffset;
		clipPos.y = -210f;
		draggablePanel.clipOffset = clipPos;

		Vector3 panelPos = draggablePanel.transform.localPosition;
		panelPos.y = 95f;
		draggablePanel.transform.localPosition = panelPos;
	}

	/// <summary>
	/// Sets the clip offset and the position along x to values of opposite sign.
	/// </summary>
	public void ResetCategoryPanel()
	{
		Vector2 clipPos = typeTabDraggablePanel.clipOffset;
		clipPos.x = 190f;
		typeTabDraggablePanel.clipOffset = clipPos;
		
		Vector3 panelPos = typeTabDraggablePanel.transform.localPosition;
		panelPos.x = -190f;
		typeTabDraggablePanel.transform.localPosition = panelPos;
	}

	/// <summary>
	/// When seedFlag is false, currentShopItem and its building must already be set, because both
	/// are dereferenced here.
	/// </summary>
	public void OpenConfirmationWindow(UISprite itemSprite, string itemName, bool recipeFlag, bool placeLimit, bool seedFlag)
	{
		if (confirmationWindow == null)
		{
			return;
		}

		confirmationWindow.closeTweenType = MessageWindow.TweenType.Scale;
		confirmationWindow.openFlag = true;

		//アイテム情報の設定
		if (buyItemIcon != null)
		{
			buyItemIcon.atlas = itemSprite.atlas;
			buyItemIcon.spriteName = itemSprite.spriteName;
		}

		// The parameter hides the static field, so the field is qualified by class name to store
		// the value.
		ShopWindow.seedFlag = seedFlag;
		if (!seedFlag)
		{
			ORMAccess.CategoryType type = ORMAccess.CategoryType.Kitchen;
			// Maps the master category number to a table type; unmatched values fall back to
			// Kitchen.
			switch (currentShopItem.building.category)
			{
			case 1:
				type = ORMAccess.CategoryType.Kitchen;
				break;
			case 2:
				type = ORMAccess.CategoryType.Table;
				break;
			case 4:
				type = ORMAccess.CategoryType.Decoration;
				break;
			case 3:
				type = ORMAccess.CategoryType.Obstacle;
				break;
			default:
				break;
			}
			List<Tbl_User_Item> table_Masters = SaveData.instance.oRMAccess.GetDataItemList(type, currentShopItem.building.id);
			int nowCount = 0;
			volumeLabel.transform.parent.gameObject.SetActive(true);
			if (table_Masters != null && table_Masters.Count > 0)
			{
				for (int i = table_Masters.Count - 1; i >= 0; --i)
				{
					// Entries with use_flag -6 leave the total before counting. For example, five
					// entries with one -6 and two use_flag 0 give "2/4".
					if (table_Masters[i].use_flag == -6)
					{
						table_Masters.RemoveAt(i);
					}
				}

				for (int i = 0, max = table_Masters.Count; i < max; i++)
				{
					if (table_Masters[i].use_flag == 0)
					{
						nowCount++;
					}
				}
				volumeLabel.text = (table_Masters.Count - nowCount).ToString() + "/" + table_Masters.Count;
			}
			else
			{
				volumeLabel.text = "0/0";
			}
			// Kitchen items list the recipes they can make, with icons drawn from a pool in the
			// same way as shop items.
			if (type == ORMAccess.CategoryType.Kitchen)
			{
				createdMenuObject.gameObject.SetActive(true);
				
				int cate = currentShopItem.building.recipe_category;
				List<Mst_Recipe> recipeList = SaveData.instance.GetRecipeFromCategory(cate);
				createdMenuItemBase.gameObject.SetActive(true);

				for (int i = 0, max = recipeList.Count; i < max; i++)
				{
					if (createdMenuItemList.Count <= i)
					{
						UISprite createdMenuItem = Instantiate(createdMenuItemBase) as UISprite;
						createdMenuItem.transform.SetParent(createdMenuItemBase.transform.parent, false);
						createdMenuItemList.Add(createdMenuItem);
					}
					createdMenuItemList[i].spriteName = "item_" + recipeList[i].item_id.ToString();
					createdMenuItemList[i].gameObject.SetActive(true);
				}

				for (int i = recipeList.Count, max = createdMenuItemList.Count; i < max; i++)
				{
					createdMenuItemList[i].gameObject.SetActive(false);
				}
				createdMenuItemBase.gameObject.SetActive(false);
				createdMenuGrid.Reposition();
			}else{
				createdMenuObject.SetActive(false);	
			}

			// Optional feature markers follow building fields: bottom equal to 1 and a positive
			// sound_id.
			putOnFunction.gameObject.SetActive(currentShopItem.building.bottom == 1);
			soundFunction.gameObject.SetActive(currentShopItem.building.sound_id > 0);
			seedHelpObject.SetActive(false);
		}
		else
		{
			createdMenuObject.SetActive(false);	
			volumeLabel.transform.parent.gameObject.SetActive(false);
			putOnFunction.SetActive(false);
			soundFunction.SetActive(false);
			seedHelpObject.SetActive(true);
		}

		if (limitObject != null)
		{
			limitObject.SetActive(placeLimit);
		}

		tutorialFinger.SetActive(CityTutorial.Tutorial);

		if (buyItemName != null)
		{
			// Recipe and non-recipe purchases wrap the name in different localized prefix and
			// suffix strings.
			if (recipeFlag)
			{
				buyItemName.text = LocalizationCustom.Get("700", LocalizationCustom.LocalizeType.Normal) + itemName + LocalizationCustom.Get("701", LocalizationCustom.LocalizeType.Normal);
			}
			else
			{
				buyItemName.text = LocalizationCustom.Get("699", LocalizationCustom.LocalizeType.Normal) + itemName + LocalizationCustom.Get("732", LocalizationCustom.LocalizeType.Normal);
			}
		}
	}

	/// <summary>
	/// Does nothing without a selected item; it marks the put-table tutorial step and then hands
	/// pricing and buying to the item.
	/// </summary>
	public void SetPriceAndBuy()
	{
		if (currentShopItem == null)
		{
			return;
		}

		//ここで値段を抽選してから買う処理に移る
		//チュートリアル中などはSetPriceAndBuyを呼ばない
		CityTutorial.SetData(CityTutorial.Place.PutTable, false);

		currentShopItem.SetPriceAndBuy(true, false);
	}

	private void UpdateLimit()
	{
		CreateFurniture.SetLimitLabel (kitchenLimitLabel, tableLimitLabel);
	}

	/// <summary>
	/// Shows every building with a positive new_flag, a money_type other than 2 and a non-negative
	/// release_lv, grouped under one title per new_flag.
	/// </summary>
	public void OpenNewItemWindow()
	{
		var buildingMst = SaveData.instance.buildingList;
		List<Mst_Building> list = new List<Mst_Building>();
		for (int i = 0, max = buildingMst.Count; i < max; ++i)
		{
			if (buildingMst[i].new_flag > 0 
				&& buildingMst[i].money_type != 2 
				&& buildingMst[i].release_lv >= 0)
			{
				list.Add(buildingMst[i]);
			}
		}
		// Orders by new_flag descending, then id ascending. For example, (2, id 9), (3, id 5) and
		// (2, id 4) sort to (3,5), (2,4), (2,9).
		list.Sort((a, b) =>
		          { return a.new_flag == b.new_flag ? (a.id == b.id ? 0 : (a.id < b.id ? -1 : 1)) : (a.new_flag < b.new_flag ? 1 : -1); }
		);

		this.newShopItemBase.gameObject.SetActive(true);
		ShopItem shopItem = null;
		Vector3 pos;
		List<int> newFlagList = new List<int>();

		int flagIndex = 0;
		int itemIndex = 0;
		float lastPosY = 0.0f;
		float titlePosY = 0.0f;

		for (int i = 0, max = list.Count; i < max; ++i)
		{
			if (list[i] == null) continue;
			// Each first appearance of a new_flag starts a group: a title placed 120 units below
			// the previous group's last row (the first title uses the template position), and
			// itemIndex reset to 0.
			if (!newFlagList.Contains(list[i].new_flag))
			{
				newFlagList.Add(list[i].new_flag);

				// テキストセット
				ShopTitleItem shopTitle = null;
				if (this.shopTitleItemList.Count <= flagIndex)
				{
					shopTitle = Instantiate(this.shopTitleItemBase) as ShopTitleItem;
					shopTitle.transform.SetParent(this.shopTitleItemBase.transform.parent, false);
					shopTitle.transform.SetLocalPosition(this.shopTitleItemBase.transform.localPosition);
					shopTitle.transform.SetLocalScale(1.0f);
					shopTitleItemList.Add(shopTitle);
				}
				else
				{
					shopTitle = this.shopTitleItemList[flagIndex];
					shopTitle.transform.SetLocalPosition(this.shopTitleItemBase.transform.localPosition);
				}

				shopTitle.gameObject.SetActive(true);

				if (flagIndex > 0)
				{
					shopTitle.transform.SetLocalPositionY(lastPosY + ShopTitleDiffPosY);
				}

				shopTitle.Initialize(list[i].new_flag);
				titlePosY = shopTitle.transform.localPosition.y;
				++flagIndex;
				itemIndex = 0;
			}

			// Slots follow list position i, so a null entry leaves its slot unchanged.
			if (this.newShopItemList.Count <= i)
			{
				shopItem = Instantiate(this.newShopItemBase) as ShopItem;
				shopItem.transform.parent = this.newShopItemBase.transform.parent;
				shopItem.transform.localScale = this.newShopItemBase.transform.localScale;
				shopItem.transform.localEulerAngles = this.newShopItemBase.transform.localEulerAngles;
				this.newShopItemList.Add(shopItem);
			}
			else
			{
				shopItem = this.newShopItemList[i];
			}


			pos = this.newShopItemBase.transform.localPosition;
			// Column is itemIndex % 3 and row is itemIndex / 3. For example, itemIndex 4 sits 140
			// units right and 260 units below its title.
			pos.x += (itemIndex % 3) * NewShopDiffPosX;
			pos.y = titlePosY + ShopTitleDiffPosY;
			pos.y -= (itemIndex / 3) * NewShopDiffPosY;
			pos.z = 0.0f;
			lastPosY = pos.y;
			shopItem.transform.localPosition = pos;
			shopItem.Init(list[i], false);
			shopItem.gameObject.SetActive(true);
			++itemIndex;
		}
		// Hides pooled items and titles beyond what this opening used.
		for (int i = list.Count, max = this.newShopItemList.Count; i < max; ++i)
		{
			this.newShopItemList[i].gameObject.SetActive(false);
		}
		for (int i = flagIndex, max = this.shopTitleItemList.Count; i < max; ++i)
		{
			this.shopTitleItemList[i].gameObject.SetActive(false);
		}
		this.newShopItemBase.gameObject.SetActive(false);
		newItemWindow.closeTweenType = MessageWindow.TweenType.Slide_Down;
		newItemWindow.openTweenType = MessageWindow.TweenType.Slide_Down;
		newItemWindow.openFlag = true;
		// The main grid stays hidden while the catalog is open; CloseNewItemWindow shows it again.
		itemGrid.gameObject.SetActive(false);

		if (newFlagList.Count > 0)
		{
			newFlagList.Sort((a, b) =>
			                 { return a == b ? 0 : (a < b ? 1 : -1); }
			);
			// The catalog dialog opens on its own only when the newest flag exceeds the saved one,
			// which is then stored so it opens once.
			if (SaveData.instance.data.newestShopFlag < newFlagList[0])
			{
				this.shopNewCatalogDialog.Set(newFlagList[0]);
				SaveData.instance.data.newestShopFlag = newFlagList[0];
			}
		}
	}

	public void CloseNewItemWindow()
	{
		newItemWindow.openFlag = false;
		itemGrid.gameObject.SetActive(true);
	}

	/// <summary>
	/// Opens the catalog dialog for the group whose title button was pressed.
	/// </summary>
	public void ClickTitleButton(int newFlag)
	{
		this.shopNewCatalogDialog.Set(newFlag);
	}
}
