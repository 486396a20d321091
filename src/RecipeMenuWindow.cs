/*
 * Drives the menu screen, which has a list of menu slots, cooking level gauges, and a second
 * window listing owned recipes to put in the clicked slot. Clicking a slot runs OpenRecipe, which
 * remembers that slot. Clicking a recipe runs ClickRecipe, which writes the menu through SaveData,
 * rebuilds the slot list and closes the recipe window. Both lists pool their cells: a template is
 * cloned only when more cells are needed, extra cells are hidden, and the template is shown only
 * while cloning.
 */
using UnityEngine;
using System.Collections.Generic;

public class RecipeMenuWindow : MonoBehaviour {
	[SerializeField]
	private MessageWindow listWindow;

	[SerializeField]
	private RecipeMenuItem menuListItemBase;

	[SerializeField]
	private UIGrid menuListGrid;

	[SerializeField]
	private UISprite[] cookExpGauges;

	[SerializeField]
	private UILabel[] cookExpLabels;

	[SerializeField]
	private MessageWindow recipeWindow;

	[SerializeField]
	private RecipeMenuItem recipeListItemBase;

	[SerializeField]
	private UIGrid recipeListGrid;

	private RecipeMenuItem currentMenuItem;

	private List<RecipeMenuItem> menuListItemList = new List<RecipeMenuItem> ();
	private List<RecipeMenuItem> recipeListItemList = new List<RecipeMenuItem> ();

	public void Open ()
	{
		CreateMenuItem ();
		CityTutorial.OpenPaperTutorialStatic (CityTutorial.PaperTutorialType.Menu);
		listWindow.openFlag = true;
	}

	private void CreateMenuItem ()
	{
		List<int> itemCityList = SaveData.instance.GetItemCityList (ORMAccessMst.MstItemCategory.menu);
    SaveData.Level nowLevel = SaveData.instance.GetLevel();
    // Pads the saved menu with 0 entries up to the current level's slot count, so slots that are
    // unlocked but not yet filled still get a cell.
    if(nowLevel != null)
    {
      if(nowLevel.currentLevel.menu_num > itemCityList.Count)
      {
        while(nowLevel.currentLevel.menu_num > itemCityList.Count)
        {
          itemCityList.Add(0);
        }
      }
    }


		menuListItemBase.gameObject.SetActive (true);
		for (int i = 0, count = itemCityList.Count; i < count; i++) {
			if (menuListItemList.Count <= i) {
				RecipeMenuItem menuItem = GameObject.Instantiate (menuListItemBase);
				menuItem.transform.SetParent (menuListItemBase.transform.parent, false);
				// Cells built here open the recipe picker, while the same class in the picker
				// calls ClickRecipe instead.
				menuItem.clickAction = OpenRecipe;
				menuListItemList.Add (menuItem);
			}
			menuListItemList [i].Initialize (SaveData.instance.GetRecipeFromId (itemCityList [i]));
			menuListItemList [i].gameObject.SetActive (true);
		}
		for (int i = itemCityList.Count, count = menuListItemList.Count; i < count; i++) {
			menuListItemList [i].gameObject.SetActive (false);
		}
		menuListItemBase.gameObject.SetActive (false);

		menuListGrid.Reposition ();

		SetCookLevel ();
	}

	private void SetCookLevel ()
	{
		// Each cook exp entry drives the gauge and the label at the same index, so both arrays
		// need at least as many entries. For example, 30 exp with a next-level need of 100 fills
		// 0.3 and reads "Lv.n  30/100", where n is the current level id.
		List<int> itemCityList = SaveData.instance.GetItemCityList (ORMAccessMst.MstItemCategory.cookExp);
		for (int i = 0, count = itemCityList.Count; i < count; i++) {
			SaveData.Level level = SaveData.instance.GetLevelFromCookExp (itemCityList [i]);
			cookExpGauges [i].fillAmount = (float)itemCityList [i] / (float)level.nextLevel.cook_exp;
			cookExpLabels [i].text = "Lv." + level.currentLevel.id + "  " + itemCityList [i] + "/" + level.nextLevel.cook_exp;
		}
	}

	private void OpenRecipe (RecipeMenuItem recipeMenuItem)
	{
		currentMenuItem = recipeMenuItem;
		List<int> recipeCityList = SaveData.instance.GetItemCityList (ORMAccessMst.MstItemCategory.recipe);
		List<int> menuCityList = SaveData.instance.GetItemCityList (ORMAccessMst.MstItemCategory.menu);

		int listNum = 0;

		recipeListItemBase.gameObject.SetActive (true);
		// A remove option is offered only when the clicked slot holds a recipe and at least two
		// slots are filled, so the menu cannot be emptied through this list.
		if (currentMenuItem.mstRecipe != null) {
			bool isDelete = false;
			int setNum = 0;
			for (int i = 0, count = menuCityList.Count; i < count; i++) {
				if (menuCityList [i] > 0) {
					setNum++;
					if (setNum >= 2) {
						isDelete = true;
						break;
					}
				}
			}
			if (isDelete) {
				if (recipeListItemList.Count <= listNum) {
					RecipeMenuItem recipeItem = GameObject.Instantiate (recipeListItemBase);
					recipeItem.transform.SetParent (recipeListItemBase.transform.parent, false);
					recipeItem.clickAction = ClickRecipe;
					recipeListItemList.Add (recipeItem);
				}
				// listNum is still 0 here, so the remove option always takes the first cell.
				recipeListItemList [0].Initialize (null);
				recipeListItemList [0].gameObject.SetActive (true);
				listNum++;
			}
		}
		
		// Recipe ownership is indexed by position: a nonzero entry at index i means recipe id i+1
		// is listed.
		for (int i = 0, count = recipeCityList.Count; i < count; i++) {
			if (recipeCityList [i] == 0) {
				continue;
			}
			
			if (recipeListItemList.Count <= listNum) {
				RecipeMenuItem recipeItem = GameObject.Instantiate (recipeListItemBase);
				recipeItem.transform.SetParent (recipeListItemBase.transform.parent, false);
				recipeItem.clickAction = ClickRecipe;
				recipeListItemList.Add (recipeItem);
			}
			
			// Recipes that are already on the menu are marked as selected.
			bool select = false;
			for (int k = 0, countK = menuCityList.Count; k < countK; k++) {
				if (menuCityList [k] == i + 1) {
					select = true;
					break;
				}
			}
			recipeListItemList [listNum].Initialize (SaveData.instance.GetRecipeFromId (i + 1), select);
			recipeListItemList [listNum].gameObject.SetActive (true);
			listNum++;
		}
		for (int i = listNum, count = recipeListItemList.Count; i < count; i++) {
			recipeListItemList [i].gameObject.SetActive (false);
		}
		recipeListItemBase.gameObject.SetActive (false);
		
		recipeListGrid.Reposition ();
		
		recipeWindow.openFlag = true;
	}

	private void ClickRecipe (RecipeMenuItem recipeMenuItem)
	{
		List<int> menuCityList = SaveData.instance.GetItemCityList (ORMAccessMst.MstItemCategory.menu);

		bool set = true;
		// Choosing a recipe that is already on the menu for an empty slot does nothing except
		// close the window.
		if (currentMenuItem.mstRecipe == null) {
			for (int i = 0, count = menuCityList.Count; i < count; i++) {
				if (menuCityList [i] == recipeMenuItem.mstRecipe.id) {
					set = false;
					break;
				}
			}
		}
		if (set) {
			if (recipeMenuItem.mstRecipe != null) {
				for (int i = 0, count = menuCityList.Count; i < count; i++) {
					// Targets the first slot that is empty or holds the clicked slot's recipe. If
					// that slot holds a recipe and the chosen recipe sits in another slot, that
					// other slot gets the old recipe, so the two swap.
					if (menuCityList [i] == 0 || (currentMenuItem.mstRecipe != null && menuCityList [i] == currentMenuItem.mstRecipe.id)) {
						SaveData.instance.LoadItemCityList (ORMAccessMst.MstItemCategory.menu);
						if (menuCityList [i] > 0) {
							for (int j = 0, countK = menuCityList.Count; j < countK; j++) {
								if (menuCityList [j] == recipeMenuItem.mstRecipe.id) {
									// SetItemCity takes 1-based slot numbers, hence j + 1.
									SaveData.instance.SetItemCity (ORMAccessMst.MstItemCategory.menu, j + 1, currentMenuItem.mstRecipe.id, true);
									break;
								}
							}
						}
						
						SaveData.instance.SetItemCity (ORMAccessMst.MstItemCategory.menu, i + 1, recipeMenuItem.mstRecipe.id, true);
						break;
					}
				}
			} else {
				// Removal shifts every later slot forward by one and clears the last. For example,
				// menu [3,5,7] with 5 removed becomes [3,7,0].
				for (int i = 0, count = menuCityList.Count; i < count; i++) {
					if (currentMenuItem.mstRecipe != null && menuCityList [i] == currentMenuItem.mstRecipe.id) {
						SaveData.instance.LoadItemCityList (ORMAccessMst.MstItemCategory.menu);
						for (int j = i, countK = menuCityList.Count; j < countK; j++) {
							SaveData.instance.SetItemCity (ORMAccessMst.MstItemCategory.menu, j + 1, menuCityList.Count <= j + 1 ? 0 : menuCityList [j + 1], true);
						}
						break;
					}
				}
			}

			// Rebuilds the slot cells so the saved changes show.
			CreateMenuItem ();
		}

		// The picker closes on every click, including clicks that change nothing.
		recipeWindow.openFlag = false;
	}
}
