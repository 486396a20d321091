/*
 * Sorts master buildings and items into per-category lists, looks up master entries, and works out
 * the player's level from experience totals in userLevelList. Per-category item counts live in
 * List<int> fields, where each slot is an item's position within its category. Add and Set clamp
 * each slot to a per-category limit. SaveItemCityList writes a list as an underscore-joined string
 * into data, LoadItemCityList parses it back and pads it, and SaveServerItemCityList sends those
 * strings as name/value pairs. A negative slot marks an item as new and a positive one is an owned
 * count. Master lists must be loaded before LoadItemCityList, because padding lengths come from
 * GetMstItemListCount; buildingItemList tracks placed buildings until they are removed and saved.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;

public partial class SaveData : MonoBehaviour {

    /// <summary>
    /// Rebuilds the four category lists from buildingList. They are cleared first so repeated calls
    /// do not duplicate entries. Category codes 1, 2, 3 and 4 go to kitchen, table, obstacle and
    /// decoration, and any other code is dropped. When buildingList is null the sub-lists keep
    /// whatever they held before.
    /// </summary>
    public void LoadBuildingList()
    {
        if (this.buildingList != null)
        {
            this.kitchenList.Clear();
            this.tableList.Clear();
            this.decorationList.Clear();
            this.obstacleList.Clear();

            for (int i = 0, j = this.buildingList.Count; i < j; i++)
            {
                if (this.buildingList[i] == null)
                {
                    continue;
                }
                switch (buildingList[i].category)
                {
                    case 1:
                        this.kitchenList.Add(this.buildingList[i]);
                        break;
                    case 2:
                        this.tableList.Add(this.buildingList[i]);
                        break;
                    case 3:
                        this.obstacleList.Add(this.buildingList[i]);
                        break;
                    case 4:
                        this.decorationList.Add(this.buildingList[i]);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Linear search across every master building; the first entry with a matching id wins, and the
    /// result is null when the list is null, empty or has no match.
    /// </summary>
    public Mst_Building GetMstBuilding(int itemId)
    {
        List<Mst_Building> aBuildingList = this.buildingList;
        if (aBuildingList == null || aBuildingList.Count <= 0)
        {
            return null;
        }
        for (int i = 0, j = aBuildingList.Count; i < j; i++)
        {
            if (aBuildingList[i] == null || aBuildingList[i].id != itemId)
            {
                continue;
            }
            return aBuildingList[i];
        }
        return null;
    }

    /// <summary>
    /// Converts the shop window category with ChangeCategoryToBuildingCategory, then searches only
    /// that category's list through the overload below.
    /// </summary>
    public Mst_Building GetMstBuilding(BuyDiamondWindow.Category category, int itemId)
    {
        ORMAccessMst.BuildingCategory buildingCategory = ChangeCategoryToBuildingCategory(category);
        return GetMstBuilding(buildingCategory, itemId);
    }

    /// <summary>
    /// The max value means there is no category, so it returns null. Only the list from
    /// GetBuildingList is searched, so an id from a different category is not found here.
    /// </summary>
    public Mst_Building GetMstBuilding(ORMAccessMst.BuildingCategory buildingCategory, int itemId)
    {
        if (buildingCategory == ORMAccessMst.BuildingCategory.max)
        {
            return null;
        }
        List<Mst_Building> aBuildingList = this.GetBuildingList(buildingCategory);
        if (aBuildingList == null || aBuildingList.Count <= 0)
        {
            return null;
        }
        for (int i = 0, j = aBuildingList.Count; i < j; i++)
        {
            if (aBuildingList[i] == null || aBuildingList[i].id != itemId)
            {
                continue;
            }
            return aBuildingList[i];
        }
        return null;
    }

    public Mst_Building GetMstBuilding(int category, int type, int color)
    {
        List<Mst_Building> aBuildingList = this.buildingList;
        if (aBuildingList == null || aBuildingList.Count <= 0)
        {
            return null;
        }
        for (int i = 0, j = aBuildingList.Count; i < j; i++)
        {
            if (aBuildingList[i] == null || aBuildingList[i].category != category || aBuildingList[i].category != type || aBuildingList[i].category != color)
            {
                continue;
            }
            return aBuildingList[i];
        }
        return null;
    }

    /// <summary>
    /// Collects the entries of the category list whose category field equals type. It returns null,
    /// not an empty list, when buildingCategory is max or the list is empty, but an empty list when
    /// nothing matches, so callers must handle both.
    /// </summary>
    public List<Mst_Building> GetMstBuildingFromType(ORMAccessMst.BuildingCategory buildingCategory, int type)
    {
        if (buildingCategory == ORMAccessMst.BuildingCategory.max)
        {
            return null;
        }

        List<Mst_Building> aBuildingList = this.GetBuildingList(buildingCategory);
        if (aBuildingList == null || aBuildingList.Count <= 0)
        {
            return null;
        }
        List<Mst_Building> returnBuilding = new List<Mst_Building>();
        for (int i = 0, j = aBuildingList.Count; i < j; i++)
        {
            if (aBuildingList[i] == null || aBuildingList[i].category != type)
            {
                continue;
            }
            returnBuilding.Add(aBuildingList[i]);
        }
        return returnBuilding;
    }

    public int GetCreateTime(BuyDiamondWindow.Category category, int itemId)
    {
        Mst_Building mstItem = GetMstBuilding(category, itemId);
        return mstItem != null ? mstItem.category : 0;
    }

    /// <summary>
    /// Returns every building whose release_lv is at or below releaseLv; for example, releaseLv 5
    /// includes buildings released at levels 1 through 5. buildingList and its entries must be
    /// non-null here, because neither is checked.
    /// </summary>
    public List<Mst_Building> GetMstBuildingFromReleaseLv(int releaseLv)
    {
        List<Mst_Building> returnBuilding = new List<Mst_Building>();
        for (int i = 0, j = this.buildingList.Count; i < j; i++)
        {
            if (this.buildingList[i].release_lv <= releaseLv)
            {
                returnBuilding.Add(this.buildingList[i]);
            }
        }
        return returnBuilding;
    }

    /// <summary>
    /// Returns the first building whose recipe_category matches, or null.
    /// </summary>
    public Mst_Building GetMstBuildingFromRecipeCategory(int recipeCategory)
    {
        List<Mst_Building> aBuildingList = this.buildingList;
        if (aBuildingList == null || aBuildingList.Count <= 0)
        {
            return null;
        }
        for (int i = 0, j = aBuildingList.Count; i < j; i++)
        {
            if (aBuildingList[i] == null || aBuildingList[i].recipe_category != recipeCategory)
            {
                continue;
            }
            return aBuildingList[i];
        }
        return null;
    }

    /// <summary>
    /// Walks userLevelList from the last entry down, which assumes entries rise in exp. Each entry
    /// whose exp is above trainingExp is stored as nextLevel, so when the loop stops at the first
    /// entry at or below trainingExp, nextLevel holds the entry just above it. Example: exps 0, 100
    /// and 250 with trainingExp 120; k=2 sets next to the 250 level, then k=1 sets current to the
    /// 100 level and breaks. The cached this.level object is reused, so every caller shares it.
    /// </summary>
    public Level GetLevel()
    {
        if (this.level == null)
        {
            this.level = new Level();
        }
        for (int k = this.userLevelList.Count - 1; k >= 0; k--)
        {
            if (this.userLevelList[k] == null)
            {
                continue;
            }
            if (this.userLevelList[k].exp <= this.data.trainingExp)
            {
                this.level.currentLevel = this.userLevelList[k];
                break;
            }
            this.level.nextLevel = this.userLevelList[k];
        }
        return this.level;
    }

    /// <summary>
    /// Returns the id of the current level, or 1 when no level matched, for example when
    /// trainingExp is below every level's exp.
    /// </summary>
    public int GetCurrentLevelNum()
    {
        Level rLevel = GetLevel();
        if (rLevel != null && rLevel.currentLevel != null)
        {
            return rLevel.currentLevel.id;
        }
        return 1;
    }

    /// <summary>
    /// Does the same descending walk as GetLevel, but on cook_exp and into a fresh Level; entries
    /// with a negative cook_exp are skipped. When the match is the highest entry, nextLevel is set
    /// to that same entry, so next equal to current means the top level. Example: cook_exps 0, 50
    /// and 120; cookExp 200 makes current and next both the third entry, while cookExp 60 makes
    /// next the third entry and current the second.
    /// </summary>
    public Level GetLevelFromCookExp(int cookExp)
    {
        Level rLevel = new Level();
        for (int k = this.userLevelList.Count - 1; k >= 0; k--)
        {
            if (this.userLevelList[k] == null || this.userLevelList[k].cook_exp < 0)
            {
                continue;
            }
            if (this.userLevelList[k].cook_exp <= cookExp)
            {
                rLevel.currentLevel = this.userLevelList[k];
                if (rLevel.nextLevel == null)
                {
                    rLevel.nextLevel = this.userLevelList[k];
                }
                break;
            }
            rLevel.nextLevel = this.userLevelList[k];
        }
        return rLevel;
    }

    /// <summary>
    /// Scans upward and returns the id of the first level whose extended_lv exceeds
    /// currentExtension, or -1 when none does. Example: extended_lv values 0, 0, 1, 1, 2 with
    /// currentExtension 1 give the fifth entry's id.
    /// </summary>
    public int GetNextExtensionLevel(int currentExtension)
    {
        for (int k = 0, j = this.userLevelList.Count; k < j; k++)
        {
            if (this.userLevelList[k] == null)
            {
                continue;
            }
            if (this.userLevelList[k].extended_lv > currentExtension)
            {
                return this.userLevelList[k].id;
            }
        }
        return -1;
    }

    /// <summary>
    /// Writes the exp of the last non-null level into expMax and returns true; relying on order,
    /// that is the highest requirement. When there is no non-null entry it returns false and leaves
    /// expMax untouched.
    /// </summary>
    public bool GetExpMax(ref int expMax)
    {
        for (int k = this.userLevelList.Count - 1; k >= 0; k--)
        {
            if (this.userLevelList[k] == null)
            {
                continue;
            }
            expMax = this.userLevelList[k].exp;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the exp span between the current level and the next one, for example 250 - 100 =
    /// 150, and 0 when either level is missing.
    /// </summary>
    public int GetNextExp()
    {
        Level rLevel = GetLevel();
        if (rLevel != null && rLevel.currentLevel != null && rLevel.nextLevel != null)
        {
            return rLevel.nextLevel.exp - rLevel.currentLevel.exp;
        }
        return 0;
    }

    /// <summary>
    /// Finds a level by id, scanning from the end; null when absent.
    /// </summary>
    public Mst_User_Level GetMstUserLevelFromId(int id)
    {
        for (int k = this.userLevelList.Count - 1; k >= 0; k--)
        {
            if (this.userLevelList[k] == null)
            {
                continue;
            }
            if (id == this.userLevelList[k].id)
            {
                return this.userLevelList[k];
            }
        }
        return null;
    }

    /// <summary>
    /// Only the Table building category has an item category (food); every other type maps to None.
    /// </summary>
    public ORMAccessMst.MstItemCategory GetMstItemCategory(ORMAccess.CategoryType categoryType)
    {
        switch (categoryType)
        {
            case ORMAccess.CategoryType.Table:
                return ORMAccessMst.MstItemCategory.food;
            default:
                return ORMAccessMst.MstItemCategory.None;
        }
    }

    /// <summary>
    /// Only food and expand have backing lists. Any other category gets a new empty list, so items
    /// added to it are not kept.
    /// </summary>
    public List<Mst_Item> GetMstItemList(ORMAccessMst.MstItemCategory mstItemCategory)
    {
        switch (mstItemCategory)
        {
            case ORMAccessMst.MstItemCategory.food:
                return this.mstFoodList;
            case ORMAccessMst.MstItemCategory.expand:
                return this.mstPlantList;
            default:
                return new List<Mst_Item>();
        }
    }

    /// <summary>
    /// Gives the length each count list should have; LoadItemCityList and RestoreItemCityList pad
    /// to it. cookExp and cityMission have fixed lengths of 6 and 11, menu follows the current
    /// level's menu_num, and decorationSeed follows ShopItem.DecorationSeedList.
    /// </summary>
    public int GetMstItemListCount(ORMAccessMst.MstItemCategory mstItemCategory)
    {
        switch (mstItemCategory)
        {
            case ORMAccessMst.MstItemCategory.food:
                return this.mstFoodList == null ? 0 : this.mstFoodList.Count;
            case ORMAccessMst.MstItemCategory.recipe:
                return this.mstRecipeList == null ? 0 : this.mstRecipeList.Count;
            case ORMAccessMst.MstItemCategory.expand:
                return this.mstPlantList == null ? 0 : this.mstPlantList.Count;
            case ORMAccessMst.MstItemCategory.menu:
                Level rLevel = GetLevel();
                return rLevel == null ? 0 : rLevel.currentLevel.menu_num;
            case ORMAccessMst.MstItemCategory.cookExp:
                return 6;
            case ORMAccessMst.MstItemCategory.decorationSeed:
                return ShopItem.DecorationSeedList.Count;
            case ORMAccessMst.MstItemCategory.cityMission:
                return 11;

            default:
                return 0;
        }
    }
    /// <summary>
    /// Gives the clamp ceiling used by the Add and Set methods. Recipe is capped at 1, so its slots
    /// act as owned flags. Menu is capped at the number of recipes, and cookExp at the highest
    /// cook_exp of any level. Categories not listed get 0, so any positive value set for them is
    /// clamped down to 0.
    /// </summary>
    public int GetCityItemListUpperLimit(ORMAccessMst.MstItemCategory mstItemCategory)
    {
        switch (mstItemCategory)
        {
            case ORMAccessMst.MstItemCategory.expand:
            case ORMAccessMst.MstItemCategory.food:
            case ORMAccessMst.MstItemCategory.decorationSeed:
            case ORMAccessMst.MstItemCategory.cityMission:
                return 9999;

            case ORMAccessMst.MstItemCategory.recipe:
                return 1;
            case ORMAccessMst.MstItemCategory.menu:
                return this.mstRecipeList == null ? 0 : this.mstRecipeList.Count;
            case ORMAccessMst.MstItemCategory.cookExp:
                int expMax = 0;
                for (int k = 0, j = this.userLevelList.Count; k < j; k++)
                {
                    if (this.userLevelList[k] == null)
                    {
                        continue;
                    }
                    if (expMax < this.userLevelList[k].cook_exp)
                    {
                        expMax = this.userLevelList[k].cook_exp;
                    }
                }
                return expMax;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Rebuilds the food list (item category 2) and the plant list (item category 1) from
    /// mstItemList. The item-id methods below cast an item's stored category straight to
    /// MstItemCategory, so these codes and the enum values are used interchangeably.
    /// </summary>
    public void LoadMstItemList()
    {
        if (this.mstItemList != null)
        {
            this.mstFoodList.Clear();
            this.mstPlantList.Clear();
            for (int i = 0, j = mstItemList.Count; i < j; i++)
            {
                if (mstItemList[i] == null)
                {
                    continue;
                }
                switch (mstItemList[i].category)
                {
                    case 2:
                        this.mstFoodList.Add(mstItemList[i]);
                        break;
                    case 1:
                        this.mstPlantList.Add(mstItemList[i]);
                        break;
                }
            }
        }
    }
    /// <summary>
    /// itemNo is a 1-based position among the items of one category, in mstItemList order. Example:
    /// with item categories [c, x, c, c], itemNo 2 returns the element at index 2. mstItemList and
    /// its entries must be non-null, because they are not checked.
    /// </summary>
    public Mst_Item GetMstItem(ORMAccessMst.MstItemCategory mstItemCategory, int itemNo)
    {
        List<Mst_Item> mstItems = this.mstItemList;
        int categoryItemNo = 0;

        for (int i = 0, j = mstItems.Count; i < j; i++)
        {
            if (mstItems[i].category == (int)mstItemCategory)
            {
                if ((categoryItemNo + 1) == itemNo)
                {
                    return mstItems[i];
                }
                categoryItemNo++;
            }
        }
        return null;
    }

    /// <summary>
    /// Treats the id as a 1-based index into mstItemList, so id 1 returns element 0; this holds
    /// only if master ids are contiguous and sorted. An id below 1 or past the end returns null.
    /// </summary>
    public Mst_Item GetMstItem(int itemId)
    {
        itemId--;
        if (this.mstItemList == null || itemId < 0 || mstItemList.Count <= 0 || mstItemList.Count <= itemId)
        {
            return null;
        }
        return this.mstItemList[itemId];
    }

    /// <summary>
    /// Returns the localized name, or an empty string when no item has that id.
    /// </summary>
    public string GetMstItemName(int itemId)
    {
        Mst_Item mstItem = GetMstItem(itemId);
        if (mstItem == null)
        {
            return string.Empty;
        }
        return LocalizationCustom.Get(mstItem.name, LocalizationCustom.LocalizeType.Normal);
    }

    /// <summary>
    /// Same as the overload above, but finds the item by its position within a category.
    /// </summary>
    public string GetMstItemName(ORMAccessMst.MstItemCategory mstItemCategory, int itemNo)
    {
        Mst_Item mstItem = GetMstItem(mstItemCategory, itemNo);
        if (mstItem == null)
        {
            return string.Empty;
        }
        return LocalizationCustom.Get(mstItem.name, LocalizationCustom.LocalizeType.Normal);
    }
    /// <summary>
    /// Turns a category position into a master id, or 0 when the position is out of range; the sort
    /// helpers below use it to label slots.
    /// </summary>
    public int GetMstItemMstId(ORMAccessMst.MstItemCategory mstItemCategory, int itemNo)
    {
        Mst_Item mstItem = GetMstItem(mstItemCategory, itemNo);
        if (mstItem == null)
        {
            return 0;
        }
        return mstItem.id;
    }

    /// <summary>
    /// Food and expand counts are addressed by master item id, so for those categories itemNo is
    /// routed as an id. For other categories it is a 1-based slot, and a slot past the end returns
    /// with nothing changed. The sum is clamped to between 0 and the category limit; for example,
    /// recipe at 0 plus 3 becomes 1. Clamping to 0 also clears a negative new marker. The data
    /// string is always rewritten, but Save runs only when save is true, so callers can batch
    /// changes.
    /// </summary>
    public void AddItemCity(ORMAccessMst.MstItemCategory mstItemCategory, int itemNo, int add, bool save = true)
    {
        if (mstItemCategory == ORMAccessMst.MstItemCategory.expand || mstItemCategory == ORMAccessMst.MstItemCategory.food)
        {
            AddItemCityFromItemId(itemNo, add, save);
            return;
        }
        itemNo--;
        List<int> itemCityList = this.GetItemCityList(mstItemCategory);
        if (itemCityList == null || itemCityList.Count <= itemNo)
        {
            return;
        }
        itemCityList[itemNo] = itemCityList[itemNo] + add;

        int itemCityUpperLimit = GetCityItemListUpperLimit(mstItemCategory);
        if (itemCityList[itemNo] < 0)
        {
            itemCityList[itemNo] = 0;
        }
        else if (itemCityList[itemNo] > itemCityUpperLimit)
        {
            itemCityList[itemNo] = itemCityUpperLimit;
        }
        SaveItemCityList(mstItemCategory);
        if (save)
        {
            SaveData.instance.Save();
        }
    }

    /// <summary>
    /// Finds the item's category, then counts same-category items that come before it in
    /// mstItemList to get its slot. Example: category items with ids 4, 7 and 9 in that order;
    /// itemId 9 lands in slot 2. GetMstItem must find the id, because its category is read without
    /// a null check. The category string and Save still run when no slot is found.
    /// </summary>
    public void AddItemCityFromItemId(int itemId, int add, bool save = true)
    {
        Mst_Item mstItem = GetMstItem(itemId);

        int iCategory = mstItem.category;
        int categoryItemNo = 0;

        for (int i = 0, j = mstItemList.Count; i < j; i++)
        {
            if (mstItemList[i].category == iCategory)
            {
                if (mstItemList[i].id == itemId)
                {
                    List<int> itemCityList = this.GetItemCityList((ORMAccessMst.MstItemCategory)iCategory);
                    if (itemCityList == null || itemCityList.Count <= categoryItemNo)
                    {
                        break;
                    }
                    int itemCityUpperLimit = GetCityItemListUpperLimit((ORMAccessMst.MstItemCategory)iCategory);
                    itemCityList[categoryItemNo] = itemCityList[categoryItemNo] + add;

                    if (itemCityList[categoryItemNo] < 0)
                    {
                        itemCityList[categoryItemNo] = 0;
                    }
                    else if (itemCityList[categoryItemNo] > itemCityUpperLimit)
                    {
                        itemCityList[categoryItemNo] = itemCityUpperLimit;
                    }
                    break;
                }
                categoryItemNo++;
            }
        }
        SaveItemCityList((ORMAccessMst.MstItemCategory)iCategory);
        if (save)
        {
            SaveData.instance.Save();
        }
    }

    /// <summary>
    /// Marks a slot as new by setting it to -1, but only when it holds 0 or less; a slot that is
    /// already owned is left alone. This always persists immediately.
    /// </summary>
    public void AddItemCityNew(ORMAccessMst.MstItemCategory mstItemCategory, int itemNo)
    {
        itemNo--;
        List<int> itemCityList = this.GetItemCityList(mstItemCategory);
        if (itemCityList == null || itemCityList.Count <= itemNo)
        {
            return;
        }
        if (itemCityList[itemNo] > 0)
        {
            return;
        }
        itemCityList[itemNo] = -1;

        SaveItemCityList(mstItemCategory);
        SaveData.instance.Save();
    }

    /// <summary>
    /// Flips a new marker back to positive with Mathf.Abs, so a slot marked -1 by AddItemCityNew
    /// ends up as 1. Slots at 0 or above are left unchanged.
    /// </summary>
    public void ClearItemCityNew(ORMAccessMst.MstItemCategory mstItemCategory, int itemNo)
    {
        itemNo--;
        List<int> itemCityList = this.GetItemCityList(mstItemCategory);
        if (itemCityList == null || itemCityList.Count <= itemNo)
        {
            return;
        }
        if (itemCityList[itemNo] >= 0)
        {
            return;
        }
        itemCityList[itemNo] = Mathf.Abs(itemCityList[itemNo]);

        SaveItemCityList(mstItemCategory);
        SaveData.instance.Save();
    }

    /// <summary>
    /// Works like AddItemCity, but assigns num instead of adding it; the same routing by id,
    /// clamping and save rules apply.
    /// </summary>
    public void SetItemCity(ORMAccessMst.MstItemCategory mstItemCategory, int itemNo, int num, bool save = true)
    {
        if (mstItemCategory == ORMAccessMst.MstItemCategory.expand || mstItemCategory == ORMAccessMst.MstItemCategory.food)
        {
            SetItemCityFromItemId(itemNo, num, save);
            return;
        }
        itemNo--;
        List<int> itemCityList = this.GetItemCityList(mstItemCategory);
        if (itemCityList == null || itemCityList.Count <= itemNo)
        {
            return;
        }
        itemCityList[itemNo] = num;

        int itemCityUpperLimit = GetCityItemListUpperLimit(mstItemCategory);
        if (itemCityList[itemNo] < 0)
        {
            itemCityList[itemNo] = 0;
        }
        else if (itemCityList[itemNo] > itemCityUpperLimit)
        {
            itemCityList[itemNo] = itemCityUpperLimit;
        }
        SaveItemCityList(mstItemCategory);
        if (save)
        {
            SaveData.instance.Save();
        }
    }

    /// <summary>
    /// Resolves the slot the same way as AddItemCityFromItemId, then assigns num and clamps it to
    /// between 0 and the category limit.
    /// </summary>
    public void SetItemCityFromItemId(int itemId, int num, bool save = true)
    {
        Mst_Item mstItem = GetMstItem(itemId);

        int iCategory = mstItem.category;
        int categoryItemNo = 0;

        for (int i = 0, j = mstItemList.Count; i < j; i++)
        {
            if (mstItemList[i].category == iCategory)
            {
                if (mstItemList[i].id == itemId)
                {
                    List<int> itemCityList = this.GetItemCityList((ORMAccessMst.MstItemCategory)iCategory);
                    if (itemCityList == null || itemCityList.Count <= categoryItemNo)
                    {
                        break;
                    }
                    itemCityList[categoryItemNo] = num;

                    int itemCityUpperLimit = GetCityItemListUpperLimit((ORMAccessMst.MstItemCategory)iCategory);
                    if (itemCityList[categoryItemNo] < 0)
                    {
                        itemCityList[categoryItemNo] = 0;
                    }
                    else if (itemCityList[categoryItemNo] > itemCityUpperLimit)
                    {
                        itemCityList[categoryItemNo] = itemCityUpperLimit;
                    }
                    break;
                }
                categoryItemNo++;
            }
        }
        SaveItemCityList((ORMAccessMst.MstItemCategory)iCategory);
        if (save)
        {
            SaveData.instance.Save();
        }
    }

    /// <summary>
    /// Returns the raw slot value, which can be -1 for a new marker; an out-of-range slot reads as
    /// 0. Food and expand are looked up by master id.
    /// </summary>
    public int GetItemCityNum(ORMAccessMst.MstItemCategory mstItemCategory, int itemNo)
    {
        if (mstItemCategory == ORMAccessMst.MstItemCategory.expand || mstItemCategory == ORMAccessMst.MstItemCategory.food)
        {
            return GetItemCityNumFromItemId(itemNo);
        }
        itemNo--;
        List<int> itemCityList = this.GetItemCityList(mstItemCategory);
        if (itemCityList == null || itemCityList.Count <= itemNo)
        {
            return 0;
        }

        return itemCityList[itemNo];
    }

    /// <summary>
    /// Uses the same same-category walk to find the slot; it returns 0 when the id, slot or list is
    /// missing.
    /// </summary>
    public int GetItemCityNumFromItemId(int itemId)
    {
        Mst_Item mstItem = GetMstItem(itemId);

        int iCategory = mstItem.category;
        int categoryItemNo = 0;

        for (int i = 0, j = mstItemList.Count; i < j; i++)
        {
            if (mstItemList[i].category == iCategory)
            {
                if (mstItemList[i].id == itemId)
                {
                    List<int> itemCityList = this.GetItemCityList((ORMAccessMst.MstItemCategory)iCategory);
                    if (itemCityList == null || itemCityList.Count <= categoryItemNo)
                    {
                        return 0;
                    }
                    return itemCityList[categoryItemNo];
                }
                categoryItemNo++;
            }
        }

        return 0;
    }
     /// <summary>
     /// This two-argument overload changes no count. After the bounds check it only rewrites the
     /// category's data string, and it never calls Save.
     /// </summary>
     public void SetItemCity(ORMAccessMst.MstItemCategory mstItemCategory, int itemNo)
    {
        itemNo--;
        List<int> itemCityList = this.GetItemCityList(mstItemCategory);
        if (itemCityList == null ||itemCityList.Count <= itemNo)
        {
            return;
        }
        SaveItemCityList(mstItemCategory);
    }

    /// <summary>
    /// Returns the live field list, so the Add, Set and Clear methods change state in place. An
    /// unknown category gets a new empty list, and writes to it are lost. A field stays null until
    /// LoadItemCityList sets it, which is why callers check for null.
    /// </summary>
    public List<int> GetItemCityList(ORMAccessMst.MstItemCategory mstItemCategory)
    {
        List<int> itemCityList = new List<int>();
        switch (mstItemCategory)
        {
            case ORMAccessMst.MstItemCategory.food:
                itemCityList = this.foodList;
                break;
            case ORMAccessMst.MstItemCategory.recipe:
                itemCityList = this.recipeList;
                break;
            case ORMAccessMst.MstItemCategory.expand:
                itemCityList = this.expandList;
                break;
            case ORMAccessMst.MstItemCategory.menu:
                itemCityList = this.menuList;
                break;
            case ORMAccessMst.MstItemCategory.cookExp:
                itemCityList = this.cookExpList;
                break;
            case ORMAccessMst.MstItemCategory.decorationSeed:
                itemCityList = this.decorationSeedList;
                break;
            case ORMAccessMst.MstItemCategory.cityMission:
                itemCityList = this.cityMissionList;
                break;
        }

        return itemCityList;
    }

    /// <summary>
    /// Replaces the field reference for the category; unknown categories are ignored.
    /// </summary>
    private void SetItemCityList(ORMAccessMst.MstItemCategory mstItemCategory, List<int> itemCityList)
    {
        switch (mstItemCategory)
        {
            case ORMAccessMst.MstItemCategory.food:
                this.foodList = itemCityList;
                break;
            case ORMAccessMst.MstItemCategory.recipe:
                this.recipeList = itemCityList;
                break;
            case ORMAccessMst.MstItemCategory.expand:
                this.expandList = itemCityList;
                break;
            case ORMAccessMst.MstItemCategory.menu:
                this.menuList = itemCityList;
                break;
            case ORMAccessMst.MstItemCategory.cookExp:
                this.cookExpList = itemCityList;
                break;
            case ORMAccessMst.MstItemCategory.decorationSeed:
                this.decorationSeedList = itemCityList;
                break;
            case ORMAccessMst.MstItemCategory.cityMission:
                this.cityMissionList = itemCityList;
                break;
        }
    }

    /// <summary>
    /// Serializes, for example, [3, 0, -1] to "3_0_-1" by appending each value with a separator and
    /// then trimming the trailing one. An empty list returns early and leaves the existing data
    /// string unchanged. The list must be non-null, because its Count is read directly.
    /// </summary>
    public void SaveItemCityList(ORMAccessMst.MstItemCategory mstItemCategory)
    {
        List<int> itemCityList = GetItemCityList(mstItemCategory);
        if (itemCityList.Count <= 0)
        {
            return;
        }
        string itemCityString = string.Empty;
        for (int i = 0, j = itemCityList.Count; i < j; i++)
        {
            itemCityString += itemCityList[i] + "_";
        }
        itemCityString = itemCityString.TrimEnd('_');
        switch (mstItemCategory)
        {
            case ORMAccessMst.MstItemCategory.food:
                this.data.cityFood = itemCityString;
                break;
            case ORMAccessMst.MstItemCategory.recipe:
                this.data.cityRecipe = itemCityString;
                break;
            case ORMAccessMst.MstItemCategory.expand:
                this.data.cityExpand = itemCityString;
                break;
            case ORMAccessMst.MstItemCategory.menu:
                this.data.cityMenu = itemCityString;
                break;
            case ORMAccessMst.MstItemCategory.cookExp:
                this.data.cityCookExp = itemCityString;
                break;

            case ORMAccessMst.MstItemCategory.decorationSeed:
                this.data.cityDecorationSeed = itemCityString;
                break;
            case ORMAccessMst.MstItemCategory.cityMission:
                this.data.cityMission = itemCityString;
                break;
        }
    }

    /// <summary>
    /// Loads all seven categories, then marks six recipe slots as new. AddItemCityNew skips owned
    /// slots, so these calls never lower an owned count. Each call saves, so the save data is
    /// written once per listed recipe.
    /// </summary>
    public void LoadItemCityList()
    {
        LoadItemCityList(ORMAccessMst.MstItemCategory.food);
        LoadItemCityList(ORMAccessMst.MstItemCategory.recipe);
        LoadItemCityList(ORMAccessMst.MstItemCategory.expand);
        LoadItemCityList(ORMAccessMst.MstItemCategory.menu);
        LoadItemCityList(ORMAccessMst.MstItemCategory.cookExp);
        LoadItemCityList(ORMAccessMst.MstItemCategory.decorationSeed);
        LoadItemCityList(ORMAccessMst.MstItemCategory.cityMission);

        //始めから確認済みのレシピ
        this.AddItemCityNew(ORMAccessMst.MstItemCategory.recipe, 1);
        this.AddItemCityNew(ORMAccessMst.MstItemCategory.recipe, 3);
        this.AddItemCityNew(ORMAccessMst.MstItemCategory.recipe, 8);
        this.AddItemCityNew(ORMAccessMst.MstItemCategory.recipe, 12);
        this.AddItemCityNew(ORMAccessMst.MstItemCategory.recipe, 16);
        this.AddItemCityNew(ORMAccessMst.MstItemCategory.recipe, 17);
    }

    /// <summary>
    /// Picks the stored string for the category. When it is empty, the list becomes zeros at the
    /// master length. Otherwise it parses each token and pads with zeros up to the master length;
    /// for example, "2_0" with a length of 4 gives [2, 0, 0, 0]. A string longer than the master
    /// length is kept whole, and int.Parse throws on a non-numeric token. The data string itself is
    /// not rewritten here.
    /// </summary>
    public void LoadItemCityList(ORMAccessMst.MstItemCategory mstItemCategory)
    {
        string itemCityData = string.Empty;
        switch (mstItemCategory)
        {
            case ORMAccessMst.MstItemCategory.food:
                itemCityData = this.data.cityFood;
                break;
            case ORMAccessMst.MstItemCategory.recipe:
                itemCityData = this.data.cityRecipe;
                break;
            case ORMAccessMst.MstItemCategory.expand:
                itemCityData = this.data.cityExpand;
                break;
            case ORMAccessMst.MstItemCategory.menu:
                itemCityData = this.data.cityMenu;
                break;
            case ORMAccessMst.MstItemCategory.cookExp:
                itemCityData = this.data.cityCookExp;
                break;
            case ORMAccessMst.MstItemCategory.decorationSeed:
                itemCityData = this.data.cityDecorationSeed;
                break;
            case ORMAccessMst.MstItemCategory.cityMission:
                itemCityData = this.data.cityMission;
                break;
        }
        List<int> itemCityList = new List<int>();
        if (string.IsNullOrEmpty(itemCityData))
        {
            for (int i = 0, j = GetMstItemListCount(mstItemCategory); i < j; i++)
            {
                itemCityList.Add(0);
            }
            SetItemCityList(mstItemCategory, itemCityList);
            return;
        }
        string[] aItemCity = itemCityData.Split('_');
        for (int i = 0, j = aItemCity.Length; i < j; i++)
        {
            itemCityList.Add(int.Parse(aItemCity[i]));
        }
        for (int i = itemCityList.Count, j = GetMstItemListCount(mstItemCategory); i < j; i++)
        {
            itemCityList.Add(0);
        }
        SetItemCityList(mstItemCategory, itemCityList);
    }

    /// <summary>
    /// Parses an externally supplied string with the same pad rules as LoadItemCityList, then
    /// writes the result back into the data string through SaveItemCityList. On the empty path it
    /// returns before that write, so data keeps its old string.
    /// </summary>
    public void RestoreItemCityList(ORMAccessMst.MstItemCategory mstItemCategory, string itemData)
    {
        List<int> itemCityList = new List<int>();
        if (string.IsNullOrEmpty(itemData))
        {
            for (int i = 0, j = GetMstItemListCount(mstItemCategory); i < j; i++)
            {
                itemCityList.Add(0);
            }
            SetItemCityList(mstItemCategory, itemCityList);
            return;
        }
        string[] aItemCity = itemData.Split('_');
        for (int i = 0, j = aItemCity.Length; i < j; i++)
        {
            itemCityList.Add(int.Parse(aItemCity[i]));
        }
        for (int i = itemCityList.Count, j = GetMstItemListCount(mstItemCategory); i < j; i++)
        {
            itemCityList.Add(0);
        }
        SetItemCityList(mstItemCategory, itemCityList);
        SaveItemCityList(mstItemCategory);
    }

    /// <summary>
    /// True when any slot holds a positive count; zeros and -1 new markers do not count as owned.
    /// </summary>
    public bool CheckItemCityHaveOnce(ORMAccessMst.MstItemCategory mstItemCategory)
    {
        List<int> itemCityList = this.GetItemCityList(mstItemCategory);
        if (itemCityList.Count <= 0)
        {
            return false;
        }

        for (int i = 0, j = itemCityList.Count; i < j; i++)
        {
            if (itemCityList[i] > 0)
            {
                return true;
            }
        }

        return false;
    }

    //実際持ってる種類数を返す
    public int CheckItemCityHaveTypeNum(ORMAccessMst.MstItemCategory mstItemCategory)
    {
        // Counts the slots with a positive value, which is the number of distinct item kinds
        // owned; new markers and zeros are excluded.
        List<int> itemCityList = this.GetItemCityList(mstItemCategory);
        int returnNum = 0;
        if (itemCityList.Count <= 0)
        {
            return returnNum;
        }

        for (int i = 0, j = itemCityList.Count; i < j; i++)
        {
            if (itemCityList[i] > 0)
            {
                returnNum++;
            }
        }

        return returnNum;
    }

    /// <summary>
    /// Sends nothing when no category owns any item. Otherwise it appends fourteen entries that
    /// alternate key and value, in a fixed order. The values come from the data strings, so they
    /// reflect the last SaveItemCityList call, not unsaved list edits. A null paramsRef returns
    /// after the strings are built and adds nothing.
    /// </summary>
    public void SaveServerItemCityList(ref List<string> paramsRef)
    {
        if (!CheckItemCityHaveOnce(ORMAccessMst.MstItemCategory.expand) &&
            !CheckItemCityHaveOnce(ORMAccessMst.MstItemCategory.food) &&
            !CheckItemCityHaveOnce(ORMAccessMst.MstItemCategory.recipe) &&

            !CheckItemCityHaveOnce(ORMAccessMst.MstItemCategory.menu) &&
            !CheckItemCityHaveOnce(ORMAccessMst.MstItemCategory.cookExp) &&
            !CheckItemCityHaveOnce(ORMAccessMst.MstItemCategory.decorationSeed) &&
            !CheckItemCityHaveOnce(ORMAccessMst.MstItemCategory.cityMission))
        {
            return;
        }

        string cityExpandItemCity = (!string.IsNullOrEmpty(this.data.cityExpand) ? this.data.cityExpand.TrimEnd('_') : string.Empty);
        string cityFoodItemCity = (!string.IsNullOrEmpty(this.data.cityFood) ? this.data.cityFood.TrimEnd('_') : string.Empty);
        string cityRecipeItemCity = (!string.IsNullOrEmpty(this.data.cityRecipe) ? this.data.cityRecipe.TrimEnd('_') : string.Empty);
        string cityMenuItemCity = (!string.IsNullOrEmpty(this.data.cityMenu) ? this.data.cityMenu.TrimEnd('_') : string.Empty);
        string cityCookExpItemCity = (!string.IsNullOrEmpty(this.data.cityCookExp) ? this.data.cityCookExp.TrimEnd('_') : string.Empty);
        string cityDecorationSeed = (!string.IsNullOrEmpty(this.data.cityDecorationSeed) ? this.data.cityDecorationSeed.TrimEnd('_') : string.Empty);
        string cityMissionItemCity = (!string.IsNullOrEmpty(this.data.cityMission) ? this.data.cityMission.TrimEnd('_') : string.Empty);


        if (paramsRef == null)
        {
            return;
        }
        paramsRef.Add("cityExpand");
        paramsRef.Add(cityExpandItemCity);
        paramsRef.Add("cityFood");
        paramsRef.Add(cityFoodItemCity);
        paramsRef.Add("cityRecipe");
        paramsRef.Add(cityRecipeItemCity);
        paramsRef.Add("cityMenu");
        paramsRef.Add(cityMenuItemCity);
        paramsRef.Add("cityCookExp");
        paramsRef.Add(cityCookExpItemCity);
        paramsRef.Add("cityDecorationSeed");
        paramsRef.Add(cityDecorationSeed);
        paramsRef.Add("cityMission");
        paramsRef.Add(cityMissionItemCity);
    }

    /// <summary>
    /// Builds "id_count" pairs for owned slots, joined by commas and sorted by count, highest
    /// first. Example: slots [0, 5, 2] give "A_5,B_2", where A and B are the master ids of category
    /// items 2 and 3. List.Sort is not stable, so the order of equal counts is not fixed.
    /// </summary>
    public string GetItemCitywSortString(ORMAccessMst.MstItemCategory mstItemCategory)
    {
        List<int> itemCityList = this.GetItemCityList(mstItemCategory);
        List<ItemSort> sortList = new List<ItemSort>();
        string returnItemCity = string.Empty;
        if (itemCityList.Count <= 0)
        {
            return returnItemCity;
        }

        for (int i = 0, j = itemCityList.Count; i < j; i++)
        {
            if (itemCityList[i] > 0)
            {
                sortList.Add(new ItemSort(this.GetMstItemMstId(mstItemCategory, i + 1), itemCityList[i]));
            }
        }
        sortList.Sort((ItemSort a, ItemSort b) => { return b.num - a.num; });
        for (int i = 0, j = sortList.Count; i < j; i++)
        {
            if (sortList[i] == null)
            {
                continue;
            }
            if (i != 0)
            {
                returnItemCity += ",";
            }
            returnItemCity += sortList[i].index + "_" + sortList[i].num;
        }
        return returnItemCity;
    }

    /// <summary>
    /// Collects and sorts the same owned id/count pairs as GetItemCitywSortString, and returns the
    /// sorted list instead of a string.
    /// </summary>
    public List<ItemSort> GetItemCitySort(ORMAccessMst.MstItemCategory mstItemCategory)
    {
        List<int> itemCityList = this.GetItemCityList(mstItemCategory);
        List<ItemSort> sortList = new List<ItemSort>();
        string returnItemCity = string.Empty;
        if (itemCityList.Count <= 0)
        {
            return new List<ItemSort>();
        }

        for (int i = 0, j = itemCityList.Count; i < j; i++)
        {
            if (itemCityList[i] > 0)
            {
                sortList.Add(new ItemSort(this.GetMstItemMstId(mstItemCategory, i + 1), itemCityList[i]));
            }
        }
        sortList.Sort((ItemSort a, ItemSort b) => { return b.num - a.num; });
        for (int i = 0, j = sortList.Count; i < j; i++)
        {
            if (sortList[i] == null)
            {
                continue;
            }
            if (i != 0)
            {
                returnItemCity += ",";
            }
            returnItemCity += sortList[i].index + "_" + sortList[i].num;
        }
        return sortList;
    }

    public void LoadBuildingItem()
    {
        //建物を設置したまま落ちていた場合、緊急保存
        if (this.buildingItemList != null && buildingItemList.Count > 0)
        {
            // Entries left over from an earlier load are flushed through
            // SaveBuildingItemTransaction before the list is cleared, so they are persisted first.
            SaveBuildingItemTransaction();
        }

        this.buildingItemList.Clear();

        // Reloads kitchen, table, obstacle and decoration rows in that order, so buildingItemList
        // follows this category order.
        LoadBuildingItem(ORMAccess.CategoryType.Kitchen);
        LoadBuildingItem(ORMAccess.CategoryType.Table);
        LoadBuildingItem(ORMAccess.CategoryType.Obstacle);
        LoadBuildingItem(ORMAccess.CategoryType.Decoration);
    }

    /// <summary>
    /// Adds a BuildingItem only for rows whose use_flag is -6 or 0. The state fields are passed by
    /// position: state03 is identityNo, state07 restTime, state09 createNo, state10 animalId and
    /// state06 animalIdentityNo, matching the constructor order used by AddBuildingItem.
    /// </summary>
    public void LoadBuildingItem(ORMAccess.CategoryType categoryType)
    {
        List<Tbl_User_Item> userItems = SaveData.instance.oRMAccess.GetDataItemList(categoryType);
        for (int i = 0, j = userItems.Count; i < j; i++)
        {
            if (userItems[i] == null)
            {
                continue;
            }
            if (userItems[i].use_flag == -6 || userItems[i].use_flag == 0)
            {
                this.buildingItemList.Add(new BuildingItem(categoryType, userItems[i].item_id, userItems[i].state03, userItems[i].state07, userItems[i].state09, userItems[i].state10, userItems[i].state06));
            }
        }
    }

    /// <summary>
    /// An entry is identified by its category, itemNo and identityNo. A duplicate is ignored
    /// without updating the time or animal fields of the existing entry.
    /// </summary>
    public void AddBuildingItem(ORMAccess.CategoryType categoryType, int itemNo, int identityNo, int restTime, int createNo, int animalId, int animalIdentityNo)
    {
        for (int i = this.buildingItemList.Count - 1; i >= 0; i--)
        {
            if (this.buildingItemList[i] == null)
            {
                continue;
            }
            if (this.buildingItemList[i].categoryType == categoryType && this.buildingItemList[i].itemNo == itemNo && this.buildingItemList[i].identityNo == identityNo)
            {
                return;
            }
        }
        this.buildingItemList.Add(new BuildingItem(categoryType, itemNo, identityNo, restTime, createNo, animalId, animalIdentityNo));
    }

    /// <summary>
    /// Saves the matching entry through SaveBuildingItem before removing it from the list. Only the
    /// first match from the end is removed, and nothing happens when no entry matches.
    /// </summary>
    public void RemoveBuildingItem(ORMAccess.CategoryType categoryType, int itemNo, int identityNo)
    {
        for (int i = this.buildingItemList.Count - 1; i >= 0; i--)
        {
            if (this.buildingItemList[i] == null)
            {
                continue;
            }
            if (this.buildingItemList[i].categoryType == categoryType && this.buildingItemList[i].itemNo == itemNo && this.buildingItemList[i].identityNo == identityNo)
            {
                this.buildingItemList[i].SaveBuildingItem();
                this.buildingItemList.RemoveAt(i);
                return;
            }
        }
    }
}
