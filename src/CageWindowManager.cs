/*
 * Routes open requests from the cage scene to its windows and managers, which are assigned in the
 * inspector. Awake publishes the component through the static Instance so static entry points can
 * reach it, and those entry points return silently when Instance or their target is missing. Start
 * sets the cage music and, in visit mode, deactivates listed objects. The parameterless shop and
 * box openers first clear building, interior and floor selection, and they refuse to open while a
 * stationary move carries the other kind of item.
 */
using UnityEngine;
using System.Collections.Generic;

public class CageWindowManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; until then, or with no component in the scene, every static opener below is a
	/// no-op.
	/// </summary>
	public static CageWindowManager Instance;

	public ShopWindow shopWindow;
	public BoxWindow boxWindow;
	public RecipeWindow recipeWindow;
	public MessageWindow coinShopWindow;
	public MessageWindow diamondShopWindow;
	public AnimalSelectWindow animalSelectWindow;
	public MessageWindow noLifeWindow;
	public BuyCheckWindow buyCheckWindow;
	public CityLevelUpManager cityLevelUpManager;
	public ShorterWorkingWindow shorterWorkingWindow;
	public ReviewWindow reviewWindow;
	public OrderManager orderManager;
	public CareSelectWindow careSelectWindow;
	public CatInfoWindow catInfoWindow;
	[SerializeField] private EmergencyOrderManager emergencyOrderManager;

	/// <summary>
	/// Objects deactivated at Start when visiting; null entries are skipped rather than throwing.
	/// </summary>
	[SerializeField] private List<GameObject> visitHideList = new List<GameObject>();

	public void Awake()
	{
		Instance = this;
	}

	public void Start()
	{
		MainManager.instance.SetBGM(MainManager.BgmType.BgmCage);

		if(PostManager.VisitMode) {
			for(int i = 0, j = visitHideList.Count; i < j; i++) {
				if(visitHideList[i] == null) continue;
				visitHideList[i].SetActive(false);
			}
		}
	}

	public void OpenShopWindow()
	{
		// A move in progress that holds a box item blocks the shop; OpenBoxWindow has the mirror
		// check for a shop item.
		if(StationaryMove.NowStationaryMove != null && StationaryMove.NowStationaryMove.boxItem != null) return;

		// Cancels any building move and clears interior, floor-removal and album floor selection,
		// plus the floor arrow, before the window opens.
		SelectBuilding.BuindlingMoveCancelCode();
		ExtensionManager.SelectInterior = false;
		ExtensionManager.IsRemoveFloorInterior = false;
		AlbumManager.IsSelectingFloor = false;
		if(ExtensionManager.Instance != null) ExtensionManager.Instance.SetFloorArrow(false);

		if(shopWindow != null) {
			// Item names are refreshed before the open flag is set.
			shopWindow.SetItemName();
			OpenMessageWindow(shopWindow.messageWindow);
		}
	}

	public void OpenBoxWindow()
	{
		if(StationaryMove.NowStationaryMove != null && StationaryMove.NowStationaryMove.shopItem != null) return;

		SelectBuilding.BuindlingMoveCancelCode();
		ExtensionManager.SelectInterior = false;
		ExtensionManager.IsRemoveFloorInterior = false;
		AlbumManager.IsSelectingFloor = false;
		if(ExtensionManager.Instance != null) ExtensionManager.Instance.SetFloorArrow(false);

		boxWindow.Create();
	}

	public void OpenCoinShopWindow()
	{
		OpenMessageWindow(coinShopWindow);
	}

	public void OpenDiamondShopWindow()
	{
		OpenMessageWindow(diamondShopWindow);
	}

	/// <summary>
	/// Opening only raises openFlag, and the window acts on it itself; a null window is ignored, so
	/// an unassigned coin, diamond or no-life window makes its button do nothing.
	/// </summary>
	public void OpenMessageWindow(MessageWindow messageWindow)
	{
		if(messageWindow == null) return;

		messageWindow.openFlag = true;
	}

	public void OpenNoLifeWindow()
	{
		OpenMessageWindow(noLifeWindow);
	}

	public void OpenOrderManager()
	{
		if(orderManager == null) return;

		// Unlike the shop and box openers, orders are blocked while either kind of item is being
		// moved.
		if(StationaryMove.NowStationaryMove != null) {
			if(StationaryMove.NowStationaryMove.boxItem != null || StationaryMove.NowStationaryMove.shopItem != null) return;
		}

		orderManager.Open();
	}

	public static void OpenReviewWindow(string url, string messageText, bool harvest)
	{
		if(Instance == null || Instance.reviewWindow == null) return;

		Instance.reviewWindow.OpenReviewWindow(url, messageText, harvest);
	}

	public static void OpenRecipeWindow(Tbl_User_Item userItem)
	{
		if(Instance == null || Instance.recipeWindow == null) return;

		Instance.recipeWindow.Create(userItem);
	}

	public static void MoveRecipeCamera(int itemId)
	{
		if(Instance == null || Instance.recipeWindow == null) return;

		Instance.recipeWindow.MoveCamera(itemId);
	}

	public static void OpenAnimalSelectWindow()
	{
		if(Instance == null || Instance.animalSelectWindow == null) return;

		Instance.animalSelectWindow.Open();
	}

	public void OpenAnimalSelectWindowWithSelectFavorite()
	{
		// Also does nothing during the city tutorial.
		if(Instance == null || Instance.animalSelectWindow == null || CityTutorial.Tutorial) return;

		OpenAnimalSelectWindow();
		// Set after Open, so auto-close and favorite-select mode apply to the window just opened.
		Instance.animalSelectWindow.autoClose = true;
		Instance.animalSelectWindow.ChangeSelectFavoriteMode(true);
	}

	/// <summary>
	/// Static overload: jumps to a category tab without the selection resets done by the instance
	/// overload.
	/// </summary>
	public static void OpenShopWindow(BuyDiamondWindow.Category category)
	{
		if(Instance == null || Instance.shopWindow == null) return;

		Instance.shopWindow.SetTabOpenCity(category);
	}

	public static void OpenBoxWindow(BuyDiamondWindow.Category category, int itemId)
	{
		if(Instance == null || Instance.boxWindow == null) return;

		Instance.boxWindow.SetTab(category, itemId);
	}

	public static void OpenCareSelectWindow(int type)
	{
		if(Instance == null || Instance.careSelectWindow == null) return;

		Instance.careSelectWindow.Open(type);
	}

	public static void MoveCareObject(int type)
	{
		if(Instance == null || Instance.careSelectWindow == null) return;

		Instance.careSelectWindow.MoveCamera(type);
	}

	public static void OpenEmergencyOrderManager()
	{
		if(Instance == null || Instance.emergencyOrderManager == null) return;

		Instance.emergencyOrderManager.OpenEmergencyOrder();
	}

	public static void OpenCatInfoWindow(int catNo, int identityNo)
	{
		if(Instance == null || Instance.catInfoWindow == null) return;

		Instance.catInfoWindow.Open(catNo, identityNo);
	}

	public void ClickShowroomButton() {
		ShowroomManager.VisitShowroom();
	}
}
