/*
 * Drives the cooking flow for a kitchen. Create picks a kitchen, either the one given or the first
 * idle one, and points the camera at it. It then fills a pooled, sorted list of recipe rows for
 * that kitchen's recipe category. Choosing a row calls SetCreateFood, which shows the dish and
 * opens the pet list, and SelectAnimal records the pet and opens the confirmation. CheckMaterial
 * or CreateByDiamond then lead to StartCreateFood, which hands the stored kitchen and pet to the
 * chosen row and closes every window. selectKitchen, selectAnimal, currentRecipeItem and
 * notEnoughTimeValue carry state between these calls, so they must run in that order.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// レシピ ウインドウ
/// </summary>
public class RecipeWindow : MonoBehaviour
{
    //猫の機嫌度が低い状態での料理時間に掛ける倍率
    public const int NotEnoughTimeRateCooking = 600;
    //猫の機嫌度が低い状態での食事時間に掛ける倍率
    public const int NotEnoughTimeRateEat = 300;
    public const int NotEnoughTimeRateClean = 120;
    /// <summary>
    /// Vertical gap between recipe rows. Row n sits n * 140 below the template row, so the third
    /// row (n = 2) is 280 lower.
    /// </summary>
    private const float distanceY = 140f;

    [SerializeField]
    private BuyDiamondWindow buyDiamondWindow;
    [SerializeField]
    private MessageWindow chargeMessageWindow;
    [SerializeField]
    private MessageWindow messageWindow;
    [SerializeField]
    private RecipeItem recipeItemBase;
    [SerializeField]
    private UISprite createFoodSprite;
    [SerializeField]
    private UILabel createFoodNameLabel;

    #region 不足時間
    /// <summary>
    /// Shortfall returned by the selected recipe row's CheckMaterial. A value of -1 means cooking
    /// cannot start at all.
    /// </summary>
    private int notEnoughTime;
    /// <summary>
    /// Gem price of that shortfall. CheckMaterial sets it and CreateByDiamond later charges it.
    /// </summary>
    private int notEnoughTimeValue;
    #endregion

    /// <summary>
    /// Pool of cloned recipe rows reused across Create calls. Only the rows filled by the latest
    /// call are left active.
    /// </summary>
    public List<RecipeItem> recipeItemList = new List<RecipeItem>();
    public MessageWindow confirmationMessageWindow;
    public RecipeItem currentRecipeItem;
    private List<CareSelectButton> careSelectButtonList = new List<CareSelectButton>();
    Vector3 pos;
    /// <summary>
    /// Kitchen the window is working for. Create sets it and StartCreateFood uses it.
    /// </summary>
    FurnitureManager selectKitchen;
    public UIScrollView uIScrollView;

    public UIScrollView animalScrollView;
    [SerializeField]
    private Camera fieldCamera;
    [SerializeField]
    private MessageWindow animalSelectWindow;
    [SerializeField]
    private CareSelectButton careSelectButtonBase;
    [SerializeField]
    private UIGrid scrollGrid;
    [SerializeField]
    private UISprite workHamsterSprite;
    [SerializeField]
    private UISprite babyIcon;
    /// <summary>
    /// Pet chosen in SelectAnimal, passed to the recipe row when cooking starts.
    /// </summary>
    Tbl_User_Item selectAnimal;

    //キッチンにカメラを動かす
    public void MoveCamera(int itemId)
    {
        List<FurnitureManager> kitchens = CreateFurniture.kitchenList;

        for (int i = 0, max = kitchens.Count; i < max; i++)
        {
            // Only a kitchen with createNo 0 qualifies. If none matches, neither the camera nor
            // the touched furniture changes.
            if (kitchens[i].mstBuilding.id == itemId && kitchens[i].buildingItem.createNo == 0)
            {
                if (fieldCamera != null)
                {
                    fieldCamera.transform.SetLocalPosition(kitchens[i].transform.localPosition);
                }
                // Marks this kitchen as the touched furniture, as if the player had tapped it.
                FurnitureManager.touchEventDownFurniture = kitchens[i];
                return;
            }
        }
    }

    //作る料理を選ぶウインドウを開く
    //料理するタグを設定済みの家具を持ってくる (チュートリアルで使用)
    public void Create(Tbl_User_Item userItem)
    {
        List<FurnitureManager> kitchens = CreateFurniture.kitchenList;

        for (int i = 0, max = kitchens.Count; i < max; i++)
        {
            // Only category 1 buildings whose building id equals the item's id count. The first
            // match is opened and any later ones are ignored.
            if (kitchens[i].mstBuilding.category == 1 &&
                kitchens[i].mstBuilding.id == userItem.item_id)
            {
                selectKitchen = kitchens[i];
                Create(selectKitchen);
                break;
            }
        }
    }

    /// <summary>
    /// With no furniture given, the first category 1 kitchen whose building item exists and has
    /// createNo 0 is used. If there is none, nothing opens.
    /// </summary>
    public void Create(FurnitureManager furnitureManager = null)
    {
        RecipeItem recipeItem = null;

        // The template is active while rows are cloned and is hidden again at the end of a
        // successful build.
        recipeItemBase.gameObject.SetActive(true);
        selectKitchen = furnitureManager;

        if (selectKitchen == null)
        {
            List<FurnitureManager> kitchens = CreateFurniture.kitchenList;

            for (int i = 0, max = kitchens.Count; i < max; i++)
            {
                if (kitchens[i].mstBuilding.category == 1 &&
                    kitchens[i].buildingItem != null &&
                    kitchens[i].buildingItem.createNo == 0)
                {
                    selectKitchen = kitchens[i];
                    break;
                }
            }
            if (selectKitchen == null)
            {
                return;
            }
        }

        if (fieldCamera != null)
        {
            fieldCamera.transform.SetLocalPosition(selectKitchen.transform.localPosition);
        }

        // Recipes are filtered by this kitchen's recipe_category. An empty result ends the call
        // without opening the window.
        int id = selectKitchen.mstBuilding.recipe_category;

        List<Mst_Recipe> recipe = SaveData.instance.mstRecipeList;

        List<Mst_Recipe> mstRecipe = new List<Mst_Recipe>();
        for (int i = 0, max = recipe.Count; i < max; i++)
        {
            if (recipe[i].category == id)
            {
                mstRecipe.Add(recipe[i]);
            }
        }

        if (mstRecipe.Count == 0)
        {
            return;
        }

        int recipeNum = 0;

        // Entry i of this list belongs to the recipe whose id is i + 1, so a list of 5 entries
        // covers ids 1 to 5.
        List<int> ItemCityList = SaveData.instance.GetItemCityList(ORMAccessMst.MstItemCategory.recipe);

        if (ItemCityList == null)
        {
            return;
        }

        for (int i = 0, max = ItemCityList.Count; i < max; i++)
        {
            for (int j = 0, jMax = mstRecipe.Count; j < jMax; j++)
            {
                // Matches by position, not by value: list index 0 pairs with recipe id 1.
                if (mstRecipe[j].id == i + 1)
                {
                    // A new row is cloned only when the pool is shorter than the number of rows
                    // needed so far. Otherwise the existing row at recipeNum is reused.
                    if (recipeItemList.Count < recipeNum + 1)
                    {
                        recipeItem = Instantiate(recipeItemBase);
                        recipeItem.transform.parent = recipeItemBase.transform.parent;
                        recipeItem.transform.localScale = recipeItemBase.transform.localScale;
                        recipeItem.transform.localEulerAngles = recipeItemBase.transform.localEulerAngles;
                        recipeItem.recipeWindow = this;
                        pos = recipeItemBase.transform.localPosition;
                        pos.y -= (recipeNum * distanceY);
                        recipeItem.transform.localPosition = pos;
                        recipeItem.gameObject.SetActive(true);
                        recipeItemList.Add(recipeItem);
                    }
                    else
                    {
                        recipeItem = recipeItemList[recipeNum];
                    }

                    // Init receives whether the list entry is exactly zero and whether it is
                    // negative.
                    recipeItemList[recipeNum].Init(mstRecipe[j],
                         ItemCityList[i] == 0, ItemCityList[i] < 0);
                    recipeItemList[recipeNum].gameObject.SetActive(true);
                    recipeNum++;
                    break;
                }
            }
        }

        // Rows with isRelease come first, and within each group the smaller recipe id comes first.
        // For example, released ids 7 and 3 end up as 3, 7.
        recipeItemList.Sort(0, recipeNum, Comparer<RecipeItem>.Create((a, b) =>
        {
            //解放済み
            if (a.isRelease && !b.isRelease)
            {
                return -1;
            }
            //未解放
            if (!a.isRelease && b.isRelease)
            {
                return 1;
            }
            //IDの大きい方
            if (a.recipe.id >= b.recipe.id)
            {
                if (a.recipe.id > b.recipe.id)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
            return -1;
        }
        ));

        // Sorting changes the list order, so positions are reassigned from the template downward
        // for the filled rows.
        for (int i = 0, max = recipeNum; i < max; i++)
        {
            pos = recipeItemBase.transform.localPosition;
            pos.y -= (i * distanceY);

            recipeItemList[i].transform.localPosition = pos;
        }

        // Hides the rows past the filled count, counting back from the end. With 5 pooled rows and
        // recipeNum 3, i runs from 1 to 2 and hides indices 4 and 3.
        for (int i = 1, max = recipeItemList.Count - recipeNum; i <= max; i++)
        {
            if (recipeItemList == null ||
                recipeItemList.Count - i < 0 ||
                recipeItemList.Count <= recipeItemList.Count - i ||
                recipeItemList[recipeItemList.Count - i] == null)
            { continue; }
            recipeItemList[recipeItemList.Count - i].gameObject.SetActive(false);
        }

        recipeItemBase.gameObject.SetActive(false);

        if (messageWindow != null)
        {
            // Setting openFlag is how this window is shown, and Close clears it.
            messageWindow.openFlag = true;
        }

        //料理するボタンのチュートリアル前処理
        CityTutorial.SetData(CityTutorial.Place.CookingHelp, false);
    }

    public void Close()
    {
        if (messageWindow != null)
        {
            messageWindow.openFlag = false;
        }
    }

    //レシピを選ぶと呼ばれる
    public void SetCreateFood(RecipeItem recipeItem)
    {
        // Stored even when null, so a null selection also clears the previous choice before
        // returning.
        currentRecipeItem = recipeItem;
        if (currentRecipeItem == null)
        {
            return;
        }

        if (createFoodSprite != null)
        {
            createFoodSprite.spriteName = currentRecipeItem.recipeItemSprite.spriteName;
        }
        if (createFoodNameLabel != null)
        {
            // Appends the localized string for key "684" to the recipe name.
            createFoodNameLabel.text = currentRecipeItem.recipeNameLabel.text + LocalizationCustom.Get("684");
        }

        SetAnimalInfo();
    }

    //料理が出来るか確認
    public void CheckMaterial()
    {
        if (currentRecipeItem == null || chargeMessageWindow == null)
        {
            return;
        }

        // The row reports the shortfall. Dividing by NotEnoughTimeRateCooking and rounding up
        // gives the gem price, e.g. 1300 / 600 = 2.17 becomes 3.
        notEnoughTime = currentRecipeItem.CheckMaterial();
        notEnoughTimeValue = Mathf.CeilToInt((float)notEnoughTime / NotEnoughTimeRateCooking);
        // エラーメッセージ（not enough Zeni/ Not enough Mohu）
        if (notEnoughTime == -1)
        {
            return;
        }

        // Any result other than -1 starts cooking straight away.
        StartCreateFood();
    }

    //お願いできる動物をリストに表示する
    private void SetAnimalInfo()
    {
        // Lists the pets returned by CageManager.GetCageCats(0), reusing pooled buttons the same
        // way as the recipe rows.
        List<Tbl_User_Item> cats = CageManager.GetCageCats(0);

        careSelectButtonBase.gameObject.SetActive(false);
        for (int i = 0, max = cats.Count; i < max; i++)
        {
            if (careSelectButtonList.Count <= i)
            {
                CareSelectButton careSelectButton = Instantiate(careSelectButtonBase);
                careSelectButton.transform.SetParent(careSelectButtonBase.transform.parent, false);
                careSelectButton.transform.SetLocalScale(1f);
                // Each new button reports its pet back through SelectAnimal.
                careSelectButton.clickAction = SelectAnimal;
                careSelectButtonList.Add(careSelectButton);
            }

            careSelectButtonList[i].SetInfo(cats[i], false);

            careSelectButtonList[i].gameObject.SetActive(true);
        }

        // Buttons left over from an earlier, longer list are hidden.
        for (int i = cats.Count, max = careSelectButtonList.Count; i < max; i++)
        {
            careSelectButtonList[i].gameObject.SetActive(false);
        }

        // Repositioned after the activation changes so the grid lays out the current set of
        // buttons.
        scrollGrid.Reposition();

        animalSelectWindow.closeTweenType = MessageWindow.TweenType.Slide_Down;
        animalSelectWindow.openFlag = true;

        //誰にお願いするかのチュートリアル前処理
        CityTutorial.SetData(CityTutorial.Place.SelectHamster, false);
    }

    //料理を作ってもらう子を選択する
    public void SelectAnimal(Tbl_User_Item catData)
    {
        selectAnimal = catData;
        // Sprite names follow "chara_" + item id + "_1", so item 12 uses "chara_12_1".
        workHamsterSprite.spriteName = "chara_" + catData.item_id + "_1";

        // Scale resets to 1 on every call so a previous pet's 0.7 does not carry over.
        float scale = 1f;
        if (babyIcon != null)
        {
            // state05 picks the badge. A value of 1 shows BabyRoom_Icon2 at full scale, 2 or more
            // shows BabyRoom_Icon and shrinks the pet to 0.7, and zero or below hides it.
            babyIcon.gameObject.SetActive(catData.state05 > 0);
            if (babyIcon.gameObject.activeSelf)
            {
                if (catData.state05 == 1)
                {
                    babyIcon.spriteName = "BabyRoom_Icon2";
                }
                else
                {
                    babyIcon.spriteName = "BabyRoom_Icon";
                    scale = 0.7f;
                }
            }
        }
        workHamsterSprite.transform.SetLocalScale(scale);

        if (confirmationMessageWindow != null)
        {
            confirmationMessageWindow.closeTweenType = MessageWindow.TweenType.Scale;
            confirmationMessageWindow.openFlag = true;
        }

        //料理を作るのチュートリアル前処理
        CityTutorial.SetData(CityTutorial.Place.StartCook, false);
    }

    //料理を作る
    public void StartCreateFood()
    {
        if (currentRecipeItem == null)
        {
            return;
        }

        // The row gets the kitchen chosen in Create and the pet chosen in SelectAnimal, so both
        // must already be set.
        currentRecipeItem.StartCreateFood(selectKitchen, selectAnimal);
        selectKitchen.StratCooking();

        if (messageWindow != null)
        {
            messageWindow.openFlag = false;
        }

        if (chargeMessageWindow != null)
        {
            // These three windows close with TweenType.None rather than the slide or scale tween
            // set when they opened.
            chargeMessageWindow.closeTweenType = MessageWindow.TweenType.None;
            chargeMessageWindow.openFlag = false;
        }

        if (animalSelectWindow != null)
        {
            animalSelectWindow.closeTweenType = MessageWindow.TweenType.None;
            animalSelectWindow.openFlag = false;
        }

        if (confirmationMessageWindow != null)
        {
            confirmationMessageWindow.closeTweenType = MessageWindow.TweenType.None;
            confirmationMessageWindow.openFlag = false;
        }

        //料理するボタンのチュートリアル前処理
        CityTutorial.SetData(CityTutorial.Place.SkipCook, false);
    }

    //料理をダイヤで作る
    public void CreateByDiamond()
    {
        if (buyDiamondWindow == null)
        {
            return;
        }

        // Charges the price computed by the last CheckMaterial, so that must have run for the
        // current recipe.
        int pay = this.notEnoughTimeValue;
        // CheckCurrency decides whether the balance covers pay. If it does not, nothing is charged
        // or started.
        if (buyDiamondWindow.CheckCurrency(true, BuyDiamondButton.CurrencyType.Diamond, pay))
        {
            // Gems are deducted before cooking starts and saved after it, so the saved state holds
            // both the payment and the started dish.
            SaveData.instance.data.diamondPoint -= this.notEnoughTimeValue;
            StartCreateFood();
            SaveData.instance.Save();
            MainManager.instance.PlaySound(MainManager.SoundType.UseDiamond);
        }
    }
}
