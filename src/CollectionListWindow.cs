/*
 * Ranks a player's collection progress and grants each rank's reward once, across four kinds of
 * entry: single foods, kitchen buildings, cats' love values and cooking categories. A counter kept
 * in SaveData is matched against the thresholds in CollectionRankList by GetRank to give a rank
 * from 0 to 3. A second stored value records the rank already claimed. When the computed rank is
 * higher, a notice flag lights; opening the entry's detail window then pays the missing rank
 * rewards from CollectionRewardList, raises the stored rank and refreshes the flags. Recipes are
 * split by NeedLevel: up to 12 belong to the restaurant side, 13 to 18 to the cooking-category
 * side, and higher ones to neither.
 */
using System.Collections.Generic;
using UnityEngine;

public class CollectionListWindow : MonoBehaviour {

    /// <summary>
    /// Top rank an entry can reach. The rank labels use it as the per-entry maximum, and the detail
    /// windows treat any rank at or above it as complete.
    /// </summary>
    public const int MaxRank = 3;
    public const int FoodCategory = 1;
    public const int RestaurantCategory = 2;
    public const int LoveCategory = 3;
    public const int CookingCategory = 4;
    /// <summary>
    /// Upper NeedLevel bound, inclusive, for recipes counted in the food and restaurant
    /// collections. A recipe at level 12 is counted there; one at 13 falls into the
    /// cooking-category band instead.
    /// </summary>
    public const int RestaurantRecipeLevelLimit = 12;
	/// <summary>
	/// Upper NeedLevel bound, inclusive, for the cooking-category band, which starts just above
	/// RestaurantRecipeLevelLimit. It gives levels 13 to 18; recipes above 18 are counted in no
	/// collection at all, though AddFood still stores their counts.
	/// </summary>
	public const int CategoryRecipeLevelLimit = 18;

    /// <summary>
    /// Set in Start, so the static AddFoodCollect and AddLoveCollect do nothing until this window
    /// has started once. Only one instance is tracked; a later Start overwrites it.
    /// </summary>
    static CollectionListWindow Instance = null;
    /// <summary>
    /// Notice marker on the entry button. It is shown whenever any of the three section flags below
    /// is active, and every flag update recomputes it.
    /// </summary>
    [SerializeField]
	GameObject buttonFlag = null;
    [SerializeField]
    MessageWindow categoryWindow = null;
    /// <summary>
    /// restaurantFoodFlag, loveFlag and categoryFoodFlag are the three section notices. Their
    /// activeSelf state is also read back as a value by the update methods and by the buttonFlag
    /// expression, so they are logic state as well as display.
    /// </summary>
    [SerializeField]
    GameObject restaurantFoodFlag = null;
    [SerializeField]
    GameObject loveFlag = null;
    [SerializeField]
    GameObject categoryFoodFlag = null;

    [SerializeField]
    MessageWindow rewardWindow = null;
    [SerializeField]
    UIGrid rewardGrid = null;
    [SerializeField]
    GameObject buildingObject = null;
    [SerializeField]
    CollectionRewardItem collectionRewardItemBase = null;
    [SerializeField]
    UIPanel rewardScrollPanel = null;
    /// <summary>
    /// Scroll position and clip offset of the reward panel as captured in Start. The reward popups
    /// restore both so that a new reward list opens scrolled back to its start rather than where
    /// the last one was left.
    /// </summary>
    Vector2 panelClipOffsetDefault = Vector2.zero;
    Vector3 panelPosDefault = Vector3.zero;
    /// <summary>
    /// Pool of reward rows cloned from collectionRewardItemBase. All reward popups share it; rows
    /// beyond the current reward count are hidden, not destroyed, and reused next time.
    /// </summary>
    List<CollectionRewardItem> collectionRewardItemList = new List<CollectionRewardItem>();

    [SerializeField]
    MessageWindow listWindow = null;
    [SerializeField]
    UILabel foodLabel = null;
    [SerializeField]
    UILabel restaurantLabel = null;
    [SerializeField]
    UILabel rankLabel = null;
    [SerializeField]
	CollectionListItem collectionListItemBase = null;
	[SerializeField]
	UIGrid scrollGrid = null;
    /// <summary>
    /// Pool of restaurant rows for the food list window. It grows to the number of kitchen
    /// buildings and is reused on every OpenFoodList call.
    /// </summary>
    List<CollectionListItem> collectionListItemList = new List<CollectionListItem>();

	[SerializeField]
	MessageWindow restaurantDetailWindow = null;
    [SerializeField]
    UISprite restaurantSprite = null;
    [SerializeField]
    UISprite restaurantRewardSprite = null;
    [SerializeField]
    UILabel restaurantRewardLabel = null;
    [SerializeField]
    UILabel restaurantNameLabel = null;
    [SerializeField]
    GameObject restaurantDesLabel = null;
	/// <summary>
	/// Star sprites for the restaurant detail window. Star i shows "star_1" when i is below the
	/// current rank, else "star_2"; rank 2 with three stars gives filled, filled, empty.
	/// </summary>
	[SerializeField]
    UISprite[] restaurantDetailStars;
    [SerializeField]
    CollectionListItem foodCollectionItemBase = null;
    [SerializeField]
    UIGrid foodCollectionGrid = null;
    List<CollectionListItem> foodCollectionItemList = new List<CollectionListItem>();
    [SerializeField]
    GameObject restaurantCompleteObject = null;
    /// <summary>
    /// Rank of the restaurant whose detail window was last opened. OpenRestaurantDetailComplete
    /// reads it to decide whether to show the complete marker.
    /// </summary>
    int restaurantCurrentRank = 0;

    [SerializeField]
    MessageWindow foodDetailWindow = null;
    [SerializeField]
    UISprite foodSprite = null;
    [SerializeField]
    UILabel foodNameLabel = null;
    [SerializeField]
    UILabel foodCurrentLabel = null;
    [SerializeField]
    UILabel foodNextLabel = null;
    [SerializeField]
    UILabel foodDesLabel = null;
    [SerializeField]
    GameObject foodCompleteObject = null;
    [SerializeField]
    GameObject foodUnfinishObject = null;
    /// <summary>
    /// Rank of the food last shown in the food detail window, read by OpenFoodDetailComplete.
    /// </summary>
    int currentFoodRank = 0;

    [SerializeField]
    MessageWindow loveListWindow = null;
    [SerializeField]
    UILabel animalNumLabel = null;
    [SerializeField]
    UILabel loveRankLabel = null;
    [SerializeField]
    CollectionListItem loveCollectionListItemBase = null;
    [SerializeField]
    UIGrid loveScrollGrid = null;
    List<CollectionListItem> loveCollectionListItemList = new List<CollectionListItem>();

    [SerializeField]
    MessageWindow loveDetailWindow = null;
    [SerializeField]
    UILabel animalNameLabel = null;
	[SerializeField]
    UISprite animalSprite = null;
    [SerializeField]
    UISprite rewardSprite = null;
    [SerializeField]
    UILabel rewardLabel = null;
    [SerializeField]
    UILabel currentLoveLabel = null;
	[SerializeField]
    UISprite currentLoveSprite = null;
	[SerializeField]
    UILabel nextLoveLabel = null;
    [SerializeField]
    GameObject rewardDesLabel = null;
    [SerializeField]
    UISprite[] loveRankStars;
    [SerializeField]
    GameObject loveCompleteObject = null;
    [SerializeField]
    GameObject loveUnfinishObject = null;
    /// <summary>
    /// Rank computed for the cat last shown in the love detail window, read by
    /// OpenLoveDetailComplete.
    /// </summary>
    int loveCurrentRank = 0;

    [SerializeField]
    MessageWindow cookingListWindow = null;
    [SerializeField]
    UILabel cookingRankLabel = null;
    /// <summary>
    /// One label per cooking category, in category order. OpenCookingList indexes its six-slot
    /// count arrays with the label index, so there must be no more than six labels.
    /// </summary>
    [SerializeField]
    UILabel[] cookingCategoryLabels;
    [SerializeField]
    CollectionListItem cookingCollectionListItemBase = null;
    [SerializeField]
    UIGrid cookingScrollGrid = null;
    List<CollectionListItem> cookingCollectionListItemList = new List<CollectionListItem>();

    [SerializeField]
    MessageWindow cookingDetailWindow = null;
    [SerializeField]
    UISprite cookingSprite = null;
    [SerializeField]
    UISprite cookingRewardSprite = null;
    [SerializeField]
    UILabel cookingRewardLabel = null;
    [SerializeField]
    UILabel cookingNameLabel = null;
    [SerializeField]
    GameObject cookingDesLabel = null;
    [SerializeField]
    UISprite[] cookingDetailStars;
    [SerializeField]
    CollectionListItem cookingCollectionItemBase = null;
    [SerializeField]
    UIGrid cookingCollectionGrid = null;
    List<CollectionListItem> cookingCollectionItemList = new List<CollectionListItem>();
    [SerializeField]
    GameObject cookingCompleteObject = null;
    /// <summary>
    /// Rank of the cooking category last shown in its detail window, read by
    /// OpenCookingDetailComplete.
    /// </summary>
    int cookingCurrentRank = 0;

    /// <summary>
    /// The panel defaults must be captured here, before any reward popup scrolls the panel, because
    /// the popups restore exactly these values.
    /// </summary>
    void Start () {
        Instance = this;
        panelClipOffsetDefault = rewardScrollPanel.clipOffset;
        panelPosDefault = rewardScrollPanel.transform.localPosition;
        UpdateFlag();
	}

	/// <summary>
	/// Runs all three section checks. Each one rewrites buttonFlag from the current state of the
	/// three flags. The first two therefore see a flag that may not yet be recomputed, but the last
	/// call settles buttonFlag using all three fresh values.
	/// </summary>
	public void UpdateFlag () {
        UpdateRestaurantFoodFlag();
        UpdateLoveFlag();
        UpdateCategoryFoodFlag();
    }

    /// <summary>
    /// Lights restaurantFoodFlag when any level 12-or-lower food, or any kitchen building, has a
    /// computed rank above its claimed rank. The food pass runs first; the building pass runs only
    /// if no food is pending, since one pending entry is enough to show the flag.
    /// </summary>
    void UpdateRestaurantFoodFlag() {
        bool flag = false;
        CollectionRank rank = null;
        List<Mst_Recipe> mstRecipeList = SaveData.instance.mstRecipeList;
        flag = false;
        for (int i = 0, count = mstRecipeList.Count; i < count; i++) {
            // Skips null master rows and recipes outside the restaurant band, so higher-level
            // recipes never light this flag.
            if (mstRecipeList[i] == null || mstRecipeList[i].NeedLevel > RestaurantRecipeLevelLimit) {
                continue;
            }
            rank = GetCollectionRank(FoodCategory, mstRecipeList[i].id);
            int currentNum = SaveData.instance.GetCollectionCityNum(SaveData.CollectionCategory.food, mstRecipeList[i].id);
            int currentRank = SaveData.instance.GetCollectionCityNum(SaveData.CollectionCategory.foodRank, mstRecipeList[i].id);
            // The computed rank comes from the food's collected count. For thresholds 40/125/250
            // and a count of 130, the rank is 2; a claimed foodRank of 1 would then light the
            // flag. A food with no table entry gets rank 0 and never counts as pending.
            int nowRank = GetRank(rank, currentNum);
            if (currentRank < nowRank) {
                flag = true;
                break;
            }
        }

        restaurantFoodFlag.SetActive(flag);

        // 三ツ星フードチェック
        if (!restaurantFoodFlag.activeSelf) {
            flag = false;
            // Building pass. For each kitchen building, it counts the in-band recipes of that
            // building's recipe category that reach rank 3. It then ranks that count against the
            // building's own thresholds.
            List<Mst_Building> buildingList = SaveData.instance.GetBuildingList(ORMAccessMst.BuildingCategory.kitchen);
            for (int i = 0, count = buildingList.Count; i < count; i++) {
                // 厨房建物がなかったら抜ける
                if (buildingList[i] == null) {
                    continue;
                }
                // This reuses mstRecipeList for the building's recipe category, so from here on
                // the list no longer holds the full master list.
                mstRecipeList = SaveData.instance.GetRecipeFromCategory(buildingList[i].recipe_category);
                // 三ツ星フードのカウント
                int threeStarFoodCount = 0;
                for (int j = 0, count2 = mstRecipeList.Count; j < count2; j++) {
                    if (mstRecipeList[j] == null || mstRecipeList[j].NeedLevel > RestaurantRecipeLevelLimit) {
                        continue;
                    }
                    rank = GetCollectionRank(FoodCategory, mstRecipeList[j].id);
                    int currentNum = SaveData.instance.GetCollectionCityNum(SaveData.CollectionCategory.food, mstRecipeList[j].id);
                    int nowRank = GetRank(rank, currentNum);
                    // Only foods at the top rank add to the building's count; rank 1 or 2 foods
                    // contribute nothing.
                    if (nowRank == CollectionListWindow.MaxRank) {
                        threeStarFoodCount++;
                    }
                }
                // レストランランクチェック
                rank = GetCollectionRank(RestaurantCategory, i + 1);
                // The restaurant's item id is its position in the kitchen building list plus one,
                // the same numbering OpenFoodList and OpenRestaurantDetail use. A null building
                // still uses up an index.
                int currentRank = SaveData.instance.GetCollectionCityNum(SaveData.CollectionCategory.restaurantRank, i + 1);
                // With the table's restaurant thresholds of 2/4/6, five three-star foods give rank
                // 2. If the stored restaurantRank is 1, the flag lights and the loop stops.
                int nowRank2 = GetRank(rank, threeStarFoodCount);
                if (currentRank < nowRank2) {
                    flag = true;
                    break;
                }
            }

            restaurantFoodFlag.SetActive(flag || restaurantFoodFlag.activeSelf);
        }

        // Recomputed after this section's flag changes, so the button marker reflects the new
        // restaurant state at once.
        buttonFlag.SetActive(restaurantFoodFlag.activeSelf || loveFlag.activeSelf || categoryFoodFlag.activeSelf);
	}

    /// <summary>
    /// Lights loveFlag when any cat's best love value reaches a rank above the claimed loveRank for
    /// that cat id. The love values come from the user's Cat item records, not from the collection
    /// counters in SaveData.
    /// </summary>
    void UpdateLoveFlag() {
        bool flag = false;
        CollectionRank rank = null;
        List<Tbl_User_Item> usList = SaveData.instance.oRMAccess.GetDataItemList(ORMAccess.CategoryType.Cat);
        List<int> tblIdList = new List<int>();
        // Collects each distinct item_id once. A cat id can appear in several records, and each id
        // should be checked only once.
        for (int i = 0, count = usList.Count; i < count; i++) {
            if (!tblIdList.Contains(usList[i].item_id)) {
                tblIdList.Add(usList[i].item_id);
            }
        }
        flag = false;
        for (int i = 0, count = tblIdList.Count; i < count; i++) {
            int maxlove = 0;
            // Takes the highest state06 value among all records sharing this id. For records
            // holding 20 and 60, the value used is 60.
            for (int j = 0, count2 = usList.Count; j < count2; j++) {
                if (usList[j] == null || usList[j].item_id != tblIdList[i]) {
                    continue;
                }
                if (maxlove < usList[j].state06) {
                    maxlove = usList[j].state06;
                }
            }

            rank = GetCollectionRank(LoveCategory, tblIdList[i]);
            int currentRank = SaveData.instance.GetCollectionCityNum(SaveData.CollectionCategory.loveRank, tblIdList[i]);
            // With the love thresholds 15/50/100, a best value of 60 gives rank 2. A stored
            // loveRank of 1 or 0 lights the flag.
            int nowRank = GetRank(rank, maxlove);
            if (currentRank < nowRank) {
                flag = true;
                break;
            }
        }

        loveFlag.SetActive(flag);

        // The button marker is refreshed from all three section flags after the love flag changes.
        buttonFlag.SetActive(restaurantFoodFlag.activeSelf || loveFlag.activeSelf || categoryFoodFlag.activeSelf);
    }

    /// <summary>
    /// Same two-pass check as UpdateRestaurantFoodFlag, but for the 13-to-18 recipe band. The
    /// second pass walks the six cooking categories instead of kitchen buildings and compares
    /// against cookingRank instead of restaurantRank.
    /// </summary>
    void UpdateCategoryFoodFlag() {
        bool flag = false;
        CollectionRank rank = null;
        List<Mst_Recipe> mstRecipeList = SaveData.instance.mstRecipeList;
        flag = false;
        for (int i = 0, count = mstRecipeList.Count; i < count; i++) {
            // Keeps only recipes with NeedLevel from 13 to 18 inclusive. Level 12 and below
            // belongs to the restaurant side; above 18 is ignored.
            if (mstRecipeList[i] == null || mstRecipeList[i].NeedLevel <= RestaurantRecipeLevelLimit || mstRecipeList[i].NeedLevel > CategoryRecipeLevelLimit) {
                continue;
            }
            rank = GetCollectionRank(FoodCategory, mstRecipeList[i].id);
            int currentNum = SaveData.instance.GetCollectionCityNum(SaveData.CollectionCategory.food, mstRecipeList[i].id);
            int currentRank = SaveData.instance.GetCollectionCityNum(SaveData.CollectionCategory.foodRank, mstRecipeList[i].id);
            int nowRank = GetRank(rank, currentNum);
            if (currentRank < nowRank) {
                flag = true;
                break;
            }
        }

        categoryFoodFlag.SetActive(flag);

        // 三ツ星フードチェック
        if (!categoryFoodFlag.activeSelf) {
            flag = false;
            // The category ids run from 1 to 6 and are fixed here rather than read from a list.
            // OpenCookingList and the CookingCategory rows of CollectionRankList use the same six
            // ids.
            for (int i = 0, count = 6; i < count; i++) {
                mstRecipeList = SaveData.instance.GetRecipeFromCookingCategory(i + 1);
                // 三ツ星フードのカウント
                int threeStarFoodCount = 0;
                for (int j = 0, count2 = mstRecipeList.Count; j < count2; j++) {
                    if (mstRecipeList[j] == null || mstRecipeList[j].NeedLevel <= RestaurantRecipeLevelLimit || mstRecipeList[j].NeedLevel > CategoryRecipeLevelLimit) {
                        continue;
                    }
                    rank = GetCollectionRank(FoodCategory, mstRecipeList[j].id);
                    int currentNum = SaveData.instance.GetCollectionCityNum(SaveData.CollectionCategory.food, mstRecipeList[j].id);
                    int nowRank = GetRank(rank, currentNum);
                    if (nowRank == CollectionListWindow.MaxRank) {
                        threeStarFoodCount++;
                    }
                }
                // カテゴリランクチェック
                rank = GetCollectionRank(CookingCategory, i + 1);
                // The cooking category id is used directly as the item id for both the rank table
                // lookup and the stored cookingRank.
                int currentRank = SaveData.instance.GetCollectionCityNum(SaveData.CollectionCategory.cookingRank, i + 1);
                // With thresholds 2/4/6, three three-star foods in a category give rank 1. The
                // flag lights if the stored cookingRank is still 0.
                int nowRank2 = GetRank(rank, threeStarFoodCount);
                if (currentRank < nowRank2) {
                    flag = true;
                    break;
                }
            }

            categoryFoodFlag.SetActive(flag || categoryFoodFlag.activeSelf);
        }

        // Last of the three updates in UpdateFlag, so this assignment decides buttonFlag after a
        // full refresh.
        buttonFlag.SetActive(restaurantFoodFlag.activeSelf || loveFlag.activeSelf || categoryFoodFlag.activeSelf);
    }

    /// <summary>
    /// Linear search for the first row matching both category and item id. Returns null when none
    /// matches; GetRank, GetNextNeed and GetLastNeed treat null as rank 0 or nothing needed. The
    /// love rows sit in two separate blocks of the table, but the full scan still finds them.
    /// </summary>
    public static CollectionRank GetCollectionRank(int category, int itemId) {
        for (int i = 0, count = CollectionRankList.Count; i < count; i++) {
            if (CollectionRankList[i].category == category && CollectionRankList[i].itemId == itemId) {
                return CollectionRankList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Checks thresholds from highest to lowest and returns the first one reached. With 40/125/250:
    /// a count of 39 gives 0, 40 gives 1, 249 gives 2, and 300 gives 3. A null row gives 0.
    /// </summary>
    public static int GetRank(CollectionRank collectionRank, int currentNum) {
        if (collectionRank == null) {
            return 0;
        }
        if (collectionRank.rank3Volume <= currentNum) {
            return 3;
        }
        if (collectionRank.rank2Volume <= currentNum) {
            return 2;
        }
        if (collectionRank.rank1Volume <= currentNum) {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Amount still missing for the next rank. With 40/125/250 and a count of 50, the result is 125
    /// − 50 = 75. At or above 250 it is 0, and a null row also gives 0.
    /// </summary>
    public static int GetNextNeed(CollectionRank collectionRank, int currentNum) {
        if (collectionRank == null) {
            return 0;
        }
        if (collectionRank.rank3Volume <= currentNum) {
            return 0;
        }
        if (collectionRank.rank2Volume <= currentNum) {
            return collectionRank.rank3Volume - currentNum;
        }
        if (collectionRank.rank1Volume <= currentNum) {
            return collectionRank.rank2Volume - currentNum;
        }
        return collectionRank.rank1Volume - currentNum;
    }

    /// <summary>
    /// Amount still missing for the top rank, whatever the current rank. With 40/125/250 and a
    /// count of 50, the result is 200. It is 0 once 250 is reached or when the row is null.
    /// </summary>
    public static int GetLastNeed(CollectionRank collectionRank, int currentNum) {
        if (collectionRank == null) {
            return 0;
        }
        if (collectionRank.rank3Volume <= currentNum) {
            return 0;
        }
        return collectionRank.rank3Volume - currentNum;
    }

    /// <summary>
    /// Linear search by rewardId over CollectionRewardList. Returns null when the id is absent.
    /// Callers in this class index the result straight away, so every rewardId in
    /// CollectionRankList needs a matching row here.
    /// </summary>
    public static CollectionReward GetCollectionReward(int rewardId) {
        for (int i = 0, count = CollectionRewardList.Count; i < count; i++) {
            if (CollectionRewardList[i].rewardId == rewardId) {
                return CollectionRewardList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Opens the top-level category window and asks the tutorial system for the collection tutorial
    /// page.
    /// </summary>
    public void Open() {
        categoryWindow.openFlag = true;
        CityTutorial.OpenPaperTutorialStatic(CityTutorial.PaperTutorialType.Collection);
    }

	/// <summary>
	/// Fills the restaurant list and its summary labels. It builds one row per kitchen building
	/// with item ids 1, 2, … by position. It then totals food progress over all recipes of level 12
	/// or lower. The "open" count is the number of rows whose Initialize returned true.
	/// </summary>
	public void OpenFoodList() {
        List<Mst_Building> mstBuildingList = SaveData.instance.GetBuildingList(ORMAccessMst.BuildingCategory.kitchen);
        int count = 0;
		// The template is active only while rows are cloned from it. It is hidden again before the
		// grid is repositioned, so only the clone rows are visible.
		collectionListItemBase.gameObject.SetActive(true);
        for (int i = 0, count2 = mstBuildingList.Count; i < count2; i++) {
            // The pool grows on demand. Row i is cloned only when no row i exists yet, and later
            // calls reuse it.
            if (collectionListItemList.Count <= i) {
                CollectionListItem collectionListItem = Instantiate(collectionListItemBase);
                collectionListItem.transform.SetParent(collectionListItemBase.transform.parent, false);
                collectionListItemList.Add(collectionListItem);
			}
            // Initialize's return value decides whether this restaurant counts toward the
            // numerator of restaurantLabel.
            if (collectionListItemList[i].Initialize(RestaurantCategory, i + 1)) {
                count++;
			}
            collectionListItemList[i].gameObject.SetActive(true);
		}
        // Hides pooled rows left over from a call that had more buildings.
        for (int i = mstBuildingList.Count, count2 = collectionListItemList.Count; i < count2; i++) {
            collectionListItemList[i].gameObject.SetActive(false);
        }
		collectionListItemBase.gameObject.SetActive(false);
		scrollGrid.Reposition();
        // Shown as opened over total. For example, 4 of 12 kitchen buildings initialized as open
        // gives "4/12".
        restaurantLabel.text = count.ToString() + "/" + mstBuildingList.Count.ToString();

        int rank = 0;
        count = 0;
		List<Mst_Recipe> mstRecipeList = SaveData.instance.mstRecipeList;
        int maxCount = 0;
        // This list is indexed with the same index as mstRecipeList below, so the two lists must
        // line up entry for entry. A zero entry makes that recipe count toward the total but not
        // toward the opened count or the rank sum.
        List<int> missingItemCityList = SaveData.instance.GetItemCityList(ORMAccessMst.MstItemCategory.recipe);
        for (int i = 0, count2 = mstRecipeList.Count; i < count2; i++) {
            if (mstRecipeList[i] == null || mstRecipeList[i].NeedLevel > RestaurantRecipeLevelLimit) {
				continue;
			}
            maxCount++;
            // The recipe still counts in maxCount before this skip, so the denominator covers
            // every in-band recipe.
            if (missingItemCityList[i] == 0) {
                continue;
            }
            CollectionRank collectionRank = GetCollectionRank(FoodCategory, mstRecipeList[i].id);
            int currentNum = SaveData.instance.GetCollectionCityNum(SaveData.CollectionCategory.food, mstRecipeList[i].id);
            int currentRank = SaveData.instance.GetCollectionCityNum(SaveData.CollectionCategory.foodRank, mstRecipeList[i].id);
            int nowRank = GetRank(collectionRank, currentNum);
            rank += nowRank;
            count++;
        }
        foodLabel.text = count.ToString() + "/" + maxCount.ToString();
        // Sum of ranks over the maximum possible. For example, 20 in-band recipes with ranks
        // summing to 7 give "7/60", since each recipe can reach at most 3.
        rankLabel.text = rank.ToString() + "/" + (maxCount * CollectionListWindow.MaxRank).ToString();
        listWindow.openFlag = true;
    }

    /// <summary>
    /// Fills and opens the detail window for one restaurant row. Any pending reward is paid first,
    /// because OpenFoodReward re-initializes the row. The rank, stars and food list shown below
    /// then reflect the newly claimed state.
    /// </summary>
    void OpenRestaurantDetail(CollectionListItem collectionListItem) {
        // リワードが存在したら表示
        if (collectionListItem.isReward) {
            OpenFoodReward(collectionListItem);
        }
        // Row item ids are 1-based positions in the kitchen building list, so id 1 maps to index
        // 0. The list must be in the same order as in OpenFoodList.
        Mst_Building mstBuilding = SaveData.instance.GetBuildingList(ORMAccessMst.BuildingCategory.kitchen)[collectionListItem.itemId - 1];
        restaurantSprite.spriteName = "building_" + mstBuilding.id.ToString();
        restaurantNameLabel.text = LocalizationCustom.Get(mstBuilding.name, LocalizationCustom.LocalizeType.Normal);
		// Read after any reward claim above, so the stars and the complete marker use the
		// refreshed rank.
		restaurantCurrentRank = collectionListItem.rank;
		restaurantDesLabel.SetActive(restaurantCurrentRank < CollectionListWindow.MaxRank);
        CollectionReward collectionReward = GetCollectionReward(collectionListItem.collectionRank.rewardId);
        // Shows the last slot of the reward set, the rank 3 reward. This works because the rewards
        // property always returns three entries.
        CollectionReward.Reward reward = collectionReward.rewards[collectionReward.rewards.Length - 1];
        BuyDiamondWindow.SetSpriteName(restaurantRewardSprite, reward.rankCategory, reward.rankItem, false);
        Mst_Building mstBuilding2 = SaveData.instance.GetMstBuilding(reward.rankCategory, reward.rankItem);
        // The label is changed only when the reward maps to a building row. Otherwise it keeps
        // whatever text it held before.
        if (mstBuilding2 != null) {
            restaurantRewardLabel.text = LocalizationCustom.Get(mstBuilding2.name, LocalizationCustom.LocalizeType.Normal);
        }
        for (int i = 0, count = restaurantDetailStars.Length; i < count; i++) {
            // Fills as many stars as the rank. For example, rank 1 with three stars gives star_1,
            // star_2, star_2.
            restaurantDetailStars[i].spriteName = i < restaurantCurrentRank ? "star_1" : "star_2";
        }
        foodCollectionItemBase.gameObject.SetActive(true);
        List<Mst_Recipe> mstRecipeList = SaveData.instance.GetRecipeFromCategory(mstBuilding.recipe_category);
        int count2 = 0;
        // Lists only the building's recipes of level 12 or lower. count2 counts the rows actually
        // filled, so skipped recipes leave no gaps in the pool.
        for (int i = 0, count3 = mstRecipeList.Count; i < count3; i++) {
            if (mstRecipeList[i] == null || mstRecipeList[i].NeedLevel > RestaurantRecipeLevelLimit) {
                continue;
            }
            if (foodCollectionItemList.Count <= count2) {
                CollectionListItem collectionListItem2 = Instantiate(foodCollectionItemBase);
                collectionListItem2.transform.SetParent(foodCollectionItemBase.transform.parent, false);
                foodCollectionItemList.Add(collectionListItem2);
            }
            foodCollectionItemList[count2].Initialize(FoodCategory, mstRecipeList[i].id);
            foodCollectionItemList[count2].gameObject.SetActive(true);
            count2++;
        }
        for (int i = count2, count3 = foodCollectionItemList.Count; i < count3; i++) {
            foodCollectionItemList[i].gameObject.SetActive(false);
        }
		foodCollectionItemBase.gameObject.SetActive(false);
        foodCollectionGrid.Reposition();
        // The complete marker starts hidden each time the window opens. Only
        // OpenRestaurantDetailComplete turns it on.
        restaurantCompleteObject.SetActive(false);
        restaurantDetailWindow.openFlag = true;
    }

    /// <summary>
    /// Shows the complete marker when the restaurant last opened in the detail window is at rank 3
    /// or above.
    /// </summary>
    public void OpenRestaurantDetailComplete() {
		restaurantCompleteObject.SetActive(restaurantCurrentRank >= CollectionListWindow.MaxRank);
    }

    /// <summary>
    /// Fills the food detail window from the row's recipe, counter and rank table entry. Unlike the
    /// restaurant, love and cooking rows, it claims no reward here. Food rank rewards are paid
    /// through the restaurant and cooking-category reward paths.
    /// </summary>
    void OpenFoodDetail(CollectionListItem collectionListItem) {
        Mst_Recipe mstRecipe = SaveData.instance.GetRecipeFromId(collectionListItem.itemId);
        foodSprite.spriteName = "item_" + mstRecipe.item_id.ToString();
        foodNameLabel.text = LocalizationCustom.Get(mstRecipe.name, LocalizationCustom.LocalizeType.Normal);
        // The description's localization key is "fd" followed by the recipe id.
        foodDesLabel.text = LocalizationCustom.Get("fd" + mstRecipe.id.ToString(), LocalizationCustom.LocalizeType.Normal);
        foodCurrentLabel.text = collectionListItem.currentNum.ToString();
        // For a count of 130 against 40/125/250, the label shows 120. At rank 3 it shows 0.
        int nextNeed = GetNextNeed(collectionListItem.collectionRank, collectionListItem.currentNum);
        foodNextLabel.text = nextNeed.ToString();
        currentFoodRank = collectionListItem.rank;
        foodCompleteObject.SetActive(false);
        // The unfinished marker shows below rank 3. The complete marker stays hidden until
        // OpenFoodDetailComplete runs.
        foodUnfinishObject.SetActive(currentFoodRank < CollectionListWindow.MaxRank);
        foodDetailWindow.openFlag = true;
    }

    /// <summary>
    /// Shows the complete marker when the food last shown is at rank 3 or above.
    /// </summary>
    public void OpenFoodDetailComplete() {
        foodCompleteObject.SetActive(currentFoodRank >= CollectionListWindow.MaxRank);
    }

    /// <summary>
    /// Claims every pending reward tied to one restaurant: first the restaurant's own ranks, then
    /// those of each of its level 12-or-lower foods. For each one, it raises the stored rank by the
    /// number of ranks claimed so the same ranks are never paid twice. It then grants and lists the
    /// rewards, re-initializes the row and refreshes the restaurant flag.
    /// </summary>
    void OpenFoodReward(CollectionListItem collectionListItem) {
        int rank = collectionListItem.rank;
        int currentRank = SaveData.instance.GetCollectionCityNum(SaveData.CollectionCategory.restaurantRank, collectionListItem.itemId);
        List<CollectionReward.Reward> rewardList = new List<CollectionReward.Reward>();
        // Uses the rank cached on the row. With a stored rank of 1 and a row rank of 3,
        // GetRewardList returns slots 1 and 2, which are the rank 2 and rank 3 rewards. Then 2 is
        // added to the stored rank.
        if (rank > currentRank) {
            rewardList.AddRange(GetRewardList(collectionListItem.collectionRank.rewardId, currentRank, rank));
            SaveData.instance.AddCollectionCity(SaveData.CollectionCategory.restaurantRank, collectionListItem.itemId, rank - currentRank, false);
        }

        // Uses the same 1-based position mapping as OpenRestaurantDetail to find the building and
        // its recipe category.
        Mst_Building mstBuilding = SaveData.instance.GetBuildingList(ORMAccessMst.BuildingCategory.kitchen)[collectionListItem.itemId - 1];
        List<Mst_Recipe> mstRecipeList = SaveData.instance.GetRecipeFromCategory(mstBuilding.recipe_category);
        for (int i = 0, count = mstRecipeList.Count; i < count; i++) {
            if (mstRecipeList[i] == null || mstRecipeList[i].NeedLevel > CollectionListWindow.RestaurantRecipeLevelLimit) {
                continue;
            }
            CollectionRank collectionRank = GetCollectionRank(CollectionListWindow.FoodCategory, mstRecipeList[i].id);
            int foodNum = SaveData.instance.GetCollectionCityNum(SaveData.CollectionCategory.food, mstRecipeList[i].id);
            int newRank = GetRank(collectionRank, foodNum);
            int currentFoodRank = SaveData.instance.GetCollectionCityNum(SaveData.CollectionCategory.foodRank, mstRecipeList[i].id);
            // A food with no table entry gets rank 0, so the branch is entered only when the food
            // has a rank row. collectionRank is then non-null when it is dereferenced.
            if (newRank > currentFoodRank) {
                rewardList.AddRange(GetRewardList(collectionRank.rewardId, currentFoodRank, newRank));
                SaveData.instance.AddCollectionCity(SaveData.CollectionCategory.foodRank, mstRecipeList[i].id, newRank - currentFoodRank, false);
            }
        }

        // When nothing was claimed, no popup opens. The row is still re-initialized and the flag
        // refreshed below.
        if (rewardList.Count > 0) {
            collectionRewardItemBase.gameObject.SetActive(true);
            for (int i = 0, count = rewardList.Count; i < count; i++) {
                if (collectionRewardItemList.Count <= i) {
                    CollectionRewardItem rewardItem = Instantiate(collectionRewardItemBase);
                    rewardItem.transform.SetParent(collectionRewardItemBase.transform.parent, false);
                    collectionRewardItemList.Add(rewardItem);
                }
                collectionRewardItemList[i].Initialize(rewardList[i]);
                collectionRewardItemList[i].gameObject.SetActive(true);
                // Each listed reward is also granted here, one grant per entry. A reward set
                // appearing twice in the list is granted twice.
                BuyDiamondWindow.GetItem(rewardList[i].rankCategory, rewardList[i].rankItem, rewardList[i].rankVolume, 0, false);
            }

            for (int i = rewardList.Count, count2 = collectionRewardItemList.Count; i < count2; i++) {
                collectionRewardItemList[i].gameObject.SetActive(false);
            }
            collectionRewardItemBase.gameObject.SetActive(false);
            rewardGrid.Reposition();
            // Restores the panel position and clip offset captured in Start, so a long reward list
            // opens scrolled to its start.
            rewardScrollPanel.transform.localPosition = panelPosDefault;
            rewardScrollPanel.clipOffset = panelClipOffsetDefault;
            rewardWindow.openFlag = true;
        }
        // Re-initializing with the row's own category and id makes it pick up the stored ranks
        // that were just raised.
        collectionListItem.Initialize(collectionListItem.category, collectionListItem.itemId);
        UpdateRestaurantFoodFlag();
    }

    /// <summary>
    /// Returns the reward slots for ranks curRank+1 through nowRank. Slot i is the reward for rank
    /// i+1. It skips slots whose category is None. For example, rewardId 44 from 0 to 3 returns
    /// only the table slot, because its first two slots are None.
    /// </summary>
    List<CollectionReward.Reward> GetRewardList(int rewardId, int curRank, int nowRank) {
        List<CollectionReward.Reward> rankList = new List<CollectionReward.Reward>();
        CollectionReward collectionReward = GetCollectionReward(rewardId);
        // For curRank 0 and nowRank 2, this reads slots 0 and 1. When nowRank is not above
        // curRank, the list is empty.
        for (int i = curRank, count = nowRank; i < count; i++) {
            CollectionReward.Reward reward = collectionReward.rewards[i];
            // Slots with no category are dropped here, so they are neither shown nor granted.
            if (reward.rankCategory == BuyDiamondWindow.Category.None) {
                continue;
            }
            rankList.Add(reward);
        }
        return rankList;
    }

    /// <summary>
    /// Builds one row per cat id from 1 to CatManager.CatMax. It then shows how many rows
    /// initialized as open and the sum of their ranks. Rows that return false add nothing to either
    /// count.
    /// </summary>
    public void OpenLoveList() {
        int openCount = 0;
        int rank = 0;
        loveCollectionListItemBase.gameObject.SetActive(true);
        for (int i = 0, count = CatManager.CatMax; i < count; i++) {
            if (loveCollectionListItemList.Count <= i) {
                CollectionListItem collectionListItem = Instantiate(loveCollectionListItemBase);
                collectionListItem.transform.SetParent(loveCollectionListItemBase.transform.parent, false);
                loveCollectionListItemList.Add(collectionListItem);
            }
            // Only rows whose Initialize returns true add to openCount and to the rank sum.
            if (loveCollectionListItemList[i].Initialize(LoveCategory, i + 1)) {
                openCount++;
                rank += loveCollectionListItemList[i].rank;
            }
            loveCollectionListItemList[i].gameObject.SetActive(true);
        }
        for (int i = CatManager.CatMax, count = loveCollectionListItemList.Count; i < count; i++) {
            loveCollectionListItemList[i].gameObject.SetActive(false);
        }
        loveCollectionListItemBase.gameObject.SetActive(false);
        loveScrollGrid.Reposition();

        animalNumLabel.text = openCount.ToString() + "/" + CatManager.CatMax.ToString();
        // For 50 cats with 10 open and ranks summing to 14, the labels read "10/50" and "14/150".
        loveRankLabel.text = rank.ToString() + "/" + (CatManager.CatMax * CollectionListWindow.MaxRank).ToString();
        loveListWindow.openFlag = true;
    }

    /// <summary>
    /// Routes a tapped row to the detail window for its category. A null row is ignored, and a
    /// category matching none of the four constants opens nothing.
    /// </summary>
    public void OpenDetail(CollectionListItem collectionListItem) {
        if (collectionListItem == null) {
            return;
        }
        if (collectionListItem.category == LoveCategory) {
            OpenLoveDetail(collectionListItem);
        }
        else if (collectionListItem.category == RestaurantCategory) {
            OpenRestaurantDetail(collectionListItem);
        } else if (collectionListItem.category == FoodCategory) {
            OpenFoodDetail(collectionListItem);
        } else if (collectionListItem.category == CookingCategory) {
            OpenCookingDetail(collectionListItem);
		}
    }

    /// <summary>
    /// Fills and opens the love detail for one cat. It pays pending love rewards first, so num, the
    /// rank and the stars shown use the re-initialized row values. The rank is recomputed from the
    /// rank table and the row's currentNum rather than read from the row's rank field.
    /// </summary>
    void OpenLoveDetail(CollectionListItem collectionListItem) {
        // リワードが存在したら表示
        if (collectionListItem.isReward) {
            OpenLoveReward(collectionListItem);
        }
        int num = collectionListItem.currentNum;
        animalSprite.spriteName = CatManager.GetImageNameNGUI(collectionListItem.itemId);
        // Looked up by LoveCategory and the cat id. A cat without a table row gets rank 0 and a
        // next need of 0.
        CollectionRank collectionRank1 = GetCollectionRank(LoveCategory, collectionListItem.itemId);
        loveCurrentRank = GetRank(collectionRank1, num);
        // Computed from the unclamped value, before num is capped at 100 below.
        int nextNeed = GetNextNeed(collectionRank1, num);

        CollectionReward collectionReward = GetCollectionReward(collectionListItem.collectionRank.rewardId);
        CollectionReward.Reward reward = collectionReward.rewards[collectionReward.rewards.Length - 1];
        BuyDiamondWindow.SetSpriteName(rewardSprite, reward.rankCategory, reward.rankItem, false);
        Mst_Building mstBuilding = SaveData.instance.GetMstBuilding(reward.rankCategory, reward.rankItem);
        if (mstBuilding != null) {
            rewardLabel.text = LocalizationCustom.Get(mstBuilding.name, LocalizationCustom.LocalizeType.Normal);
        }
        animalNameLabel.text = SaveData.instance.GetCatName(collectionListItem.itemId);
        // The cap affects only the displayed percentage and the fill bar. A value of 130 shows
        // "100%" with a full bar; 60 shows "60%" and a fill of 0.6.
        if (num > 100) {
			num = 100;
		}
        currentLoveLabel.text = num.ToString() + "%";
        currentLoveSprite.fillAmount = (float)num / 100f;
        nextLoveLabel.text = nextNeed.ToString();
        for (int i = 0, count = loveRankStars.Length; i < count; i++) {
            loveRankStars[i].spriteName = i < loveCurrentRank ? "star_1" : "star_2";
        }
        loveCompleteObject.SetActive(false);
        loveUnfinishObject.SetActive(loveCurrentRank < CollectionListWindow.MaxRank);
        // The reward hint is hidden once the cat reaches rank 3, the same condition that hides the
        // unfinished marker.
        rewardDesLabel.SetActive(loveCurrentRank < CollectionListWindow.MaxRank);
        loveDetailWindow.openFlag = true;
    }

    /// <summary>
    /// Shows the complete marker when the cat last shown is at rank 3 or above.
    /// </summary>
    public void OpenLoveDetailComplete() {
        loveCompleteObject.SetActive(loveCurrentRank >= CollectionListWindow.MaxRank);
    }

    /// <summary>
    /// Claims the ranks a cat has reached beyond its stored loveRank. It lists and grants every
    /// non-None slot between the two, adds the difference to the stored rank, re-initializes the
    /// row and refreshes the love flag. It returns early when nothing new was reached.
    /// </summary>
    void OpenLoveReward(CollectionListItem collectionListItem) {
        int rank = GetRank(collectionListItem.collectionRank, collectionListItem.currentNum);
        int currentRank = SaveData.instance.GetCollectionCityNum(SaveData.CollectionCategory.loveRank, collectionListItem.itemId);
        // Nothing happens when the computed rank is not above the stored one, or when it is 0, for
        // example a cat with no rank row.
        if (rank <= currentRank || rank == 0) {
            return;
        }
        CollectionReward collectionReward = GetCollectionReward(collectionListItem.collectionRank.rewardId);
        int count = 0;
        collectionRewardItemBase.gameObject.SetActive(true);
        // The slot index starts at the stored rank. Stored 0 and rank 2 read slots 0 and 1, the
        // rank 1 and rank 2 rewards. count tracks only the rows actually filled.
        for (int i = currentRank, count2 = rank; i < count2; i++) {
            CollectionReward.Reward reward = collectionReward.rewards[i];
            if (reward.rankCategory == BuyDiamondWindow.Category.None) {
                continue;
            }
            if (collectionRewardItemList.Count <= count) {
                CollectionRewardItem rewardItem = Instantiate(collectionRewardItemBase);
                rewardItem.transform.SetParent(collectionRewardItemBase.transform.parent, false);
                collectionRewardItemList.Add(rewardItem);
            }
            collectionRewardItemList[count].Initialize(reward);
            collectionRewardItemList[count].gameObject.SetActive(true);
            BuyDiamondWindow.GetItem(reward.rankCategory, reward.rankItem, reward.rankVolume, 0, false);
            count++;
        }

        for (int i = count, count2 = collectionRewardItemList.Count; i < count2; i++) {
            collectionRewardItemList[i].gameObject.SetActive(false);
        }
        collectionRewardItemBase.gameObject.SetActive(false);
        rewardGrid.Reposition();
        // The stored rank is raised even when every slot in range was None and nothing was
        // granted.
        SaveData.instance.AddCollectionCity(SaveData.CollectionCategory.loveRank, collectionListItem.itemId, rank - currentRank, false);
        collectionListItem.Initialize(collectionListItem.category, collectionListItem.itemId);
        UpdateLoveFlag();
        // With rewardId 68, going from 0 to 2 grants nothing because both slots are None. The
        // stored rank still becomes 2, but the popup stays closed.
        if (count > 0) {
            rewardWindow.openFlag = true;
            rewardScrollPanel.transform.localPosition = panelPosDefault;
            rewardScrollPanel.clipOffset = panelClipOffsetDefault;
        }
    }

    /// <summary>
    /// Builds the six cooking-category rows, then totals the 13-to-18 recipe band overall and per
    /// category. The rank label uses the overall totals; each category label shows that category's
    /// opened and total counts.
    /// </summary>
    public void OpenCookingList() {
        int openCount = 0;
        cookingCollectionListItemBase.gameObject.SetActive(true);
        // Item ids run from 1 to 6, matching the category ids used by UpdateCategoryFoodFlag and
        // the rank table.
        for (int i = 0, count = 6; i < count; i++) {
            if (cookingCollectionListItemList.Count <= i) {
                CollectionListItem collectionListItem = Instantiate(cookingCollectionListItemBase);
                collectionListItem.transform.SetParent(cookingCollectionListItemBase.transform.parent, false);
                cookingCollectionListItemList.Add(collectionListItem);
            }
            if (cookingCollectionListItemList[i].Initialize(CookingCategory, i + 1)) {
                openCount++;
            }
            cookingCollectionListItemList[i].gameObject.SetActive(true);
        }
        for (int i = 6, count = cookingCollectionListItemList.Count; i < count; i++) {
            cookingCollectionListItemList[i].gameObject.SetActive(false);
        }
        cookingCollectionListItemBase.gameObject.SetActive(false);
        cookingScrollGrid.Reposition();

        int rank = 0;
        openCount = 0;
        List<Mst_Recipe> mstRecipeList = SaveData.instance.mstRecipeList;
        int maxCount = 0;
        // Per-category tallies with six slots. A recipe's CookingCategory must lie in 1 to 6, or
        // the index below goes out of range.
        var maxCountList = new int[6];
        var openCountList = new int[6];
        List<int> missingItemCityList = SaveData.instance.GetItemCityList(ORMAccessMst.MstItemCategory.recipe);
        for (int i = 0, count = mstRecipeList.Count; i < count; i++) {
            if (mstRecipeList[i] == null || mstRecipeList[i].NeedLevel <= RestaurantRecipeLevelLimit || mstRecipeList[i].NeedLevel > CategoryRecipeLevelLimit) {
                continue;
            }
            maxCount++;
            // Totals are counted before the missing-list check, so each category's denominator
            // covers all of its in-band recipes.
            maxCountList[mstRecipeList[i].CookingCategory - 1]++;
            if (missingItemCityList[i] == 0) {
                continue;
            }
            CollectionRank collectionRank = GetCollectionRank(FoodCategory, mstRecipeList[i].id);
            int currentNum = SaveData.instance.GetCollectionCityNum(SaveData.CollectionCategory.food, mstRecipeList[i].id);
            int currentRank = SaveData.instance.GetCollectionCityNum(SaveData.CollectionCategory.foodRank, mstRecipeList[i].id);
            int nowRank = GetRank(collectionRank, currentNum);
            rank += nowRank;
            openCount++;
            openCountList[mstRecipeList[i].CookingCategory - 1]++;
        }

        cookingRankLabel.text = rank.ToString() + "/" + (maxCount * CollectionListWindow.MaxRank).ToString();
        // For a category with 8 in-band recipes of which 3 pass the check, its label reads "3/8".
        for (int i = 0, count = cookingCategoryLabels.Length; i < count; i++) {
			cookingCategoryLabels[i].text = openCountList[i].ToString() + "/" + maxCountList[i].ToString();
		}
        cookingListWindow.openFlag = true;
    }
	
	/// <summary>
	/// Same flow as OpenRestaurantDetail, but for one cooking category. It pays pending rewards
	/// first, then shows the category's sprite, name, rank 3 reward and stars, and its 13-to-18
	/// recipes as food rows.
	/// </summary>
	void OpenCookingDetail(CollectionListItem collectionListItem) {
        // リワードが存在したら表示
        if (collectionListItem.isReward) {
            OpenCookinReward(collectionListItem);
        }
        // Sprite name and localization key are built from the category id: "food_type_" and "fc"
        // followed by the id.
        cookingSprite.spriteName = "food_type_" + collectionListItem.itemId.ToString();
		cookingNameLabel.text = LocalizationCustom.Get("fc" + collectionListItem.itemId.ToString(), LocalizationCustom.LocalizeType.Normal);
		cookingCurrentRank = collectionListItem.rank;
		cookingDesLabel.SetActive(cookingCurrentRank < CollectionListWindow.MaxRank);
		CollectionReward collectionReward = GetCollectionReward(collectionListItem.collectionRank.rewardId);
        CollectionReward.Reward reward = collectionReward.rewards[collectionReward.rewards.Length - 1];
        BuyDiamondWindow.SetSpriteName(cookingRewardSprite, reward.rankCategory, reward.rankItem, false);
        Mst_Building mstBuilding = SaveData.instance.GetMstBuilding(reward.rankCategory, reward.rankItem);
        if (mstBuilding != null) {
            cookingRewardLabel.text = LocalizationCustom.Get(mstBuilding.name, LocalizationCustom.LocalizeType.Normal);
        }
        for (int i = 0, count = cookingDetailStars.Length; i < count; i++) {
            cookingDetailStars[i].spriteName = i < cookingCurrentRank ? "star_1" : "star_2";
        }
        cookingCollectionItemBase.gameObject.SetActive(true);
        // Lists the category's recipes of levels 13 to 18 only. The rows use FoodCategory, so
        // tapping one opens the food detail.
        List<Mst_Recipe> mstRecipeList = SaveData.instance.GetRecipeFromCookingCategory(collectionListItem.itemId);
        int count2 = 0;
        for (int i = 0, count3 = mstRecipeList.Count; i < count3; i++) {
            if (mstRecipeList[i] == null || mstRecipeList[i].NeedLevel <= RestaurantRecipeLevelLimit || mstRecipeList[i].NeedLevel > CategoryRecipeLevelLimit) {
                continue;
            }
            if (cookingCollectionItemList.Count <= count2) {
                CollectionListItem collectionListItem2 = Instantiate(cookingCollectionItemBase);
                collectionListItem2.transform.SetParent(cookingCollectionItemBase.transform.parent, false);
                cookingCollectionItemList.Add(collectionListItem2);
            }
            cookingCollectionItemList[count2].Initialize(FoodCategory, mstRecipeList[i].id);
            cookingCollectionItemList[count2].gameObject.SetActive(true);
            count2++;
        }
        for (int i = count2, count3 = cookingCollectionItemList.Count; i < count3; i++) {
            cookingCollectionItemList[i].gameObject.SetActive(false);
        }
        cookingCollectionItemBase.gameObject.SetActive(false);
        cookingCollectionGrid.Reposition();
        cookingCompleteObject.SetActive(false);
        cookingDetailWindow.openFlag = true;
    }

    /// <summary>
    /// Shows the complete marker when the cooking category last opened is at rank 3 or above.
    /// </summary>
    public void OpenCookingDetailComplete() {
        cookingCompleteObject.SetActive(cookingCurrentRank >= CollectionListWindow.MaxRank);
    }

    /// <summary>
    /// Counterpart of OpenFoodReward for a cooking category. It claims the category's own ranks
    /// against cookingRank and the foodRank of each of its 13-to-18 recipes. It then grants and
    /// lists the rewards, re-initializes the row and refreshes the cooking flag.
    /// </summary>
    void OpenCookinReward(CollectionListItem collectionListItem) {
        int rank = collectionListItem.rank;
        int currentRank = SaveData.instance.GetCollectionCityNum(SaveData.CollectionCategory.cookingRank, collectionListItem.itemId);
        List<CollectionReward.Reward> rewardList = new List<CollectionReward.Reward>();
        // Stored cookingRank 0 with a row rank of 2 claims slots 0 and 1, then adds 2 to the
        // stored rank.
        if (rank > currentRank) {
            rewardList.AddRange(GetRewardList(collectionListItem.collectionRank.rewardId, currentRank, rank));
            SaveData.instance.AddCollectionCity(SaveData.CollectionCategory.cookingRank, collectionListItem.itemId, rank - currentRank, false);
        }

        // The recipes come from the cooking category rather than a building, and the band filter
        // is 13 to 18 instead of 12 or lower.
        List<Mst_Recipe> mstRecipeList = SaveData.instance.GetRecipeFromCookingCategory(collectionListItem.itemId);
        for (int i = 0, count = mstRecipeList.Count; i < count; i++) {
            if (mstRecipeList[i] == null || mstRecipeList[i].NeedLevel <= RestaurantRecipeLevelLimit || mstRecipeList[i].NeedLevel > CategoryRecipeLevelLimit) {
                continue;
            }
            CollectionRank collectionRank = GetCollectionRank(CollectionListWindow.FoodCategory, mstRecipeList[i].id);
            int foodNum = SaveData.instance.GetCollectionCityNum(SaveData.CollectionCategory.food, mstRecipeList[i].id);
            int newRank = GetRank(collectionRank, foodNum);
            int currentFoodRank = SaveData.instance.GetCollectionCityNum(SaveData.CollectionCategory.foodRank, mstRecipeList[i].id);
            if (newRank > currentFoodRank) {
                rewardList.AddRange(GetRewardList(collectionRank.rewardId, currentFoodRank, newRank));
                SaveData.instance.AddCollectionCity(SaveData.CollectionCategory.foodRank, mstRecipeList[i].id, newRank - currentFoodRank, false);
            }
        }

        if (rewardList.Count > 0) {
            collectionRewardItemBase.gameObject.SetActive(true);
            for (int i = 0, count = rewardList.Count; i < count; i++) {
                if (collectionRewardItemList.Count <= i) {
                    CollectionRewardItem rewardItem = Instantiate(collectionRewardItemBase);
                    rewardItem.transform.SetParent(collectionRewardItemBase.transform.parent, false);
                    collectionRewardItemList.Add(rewardItem);
                }
                collectionRewardItemList[i].Initialize(rewardList[i]);
                collectionRewardItemList[i].gameObject.SetActive(true);
                BuyDiamondWindow.GetItem(rewardList[i].rankCategory, rewardList[i].rankItem, rewardList[i].rankVolume, 0, false);
            }

            for (int i = rewardList.Count, count2 = collectionRewardItemList.Count; i < count2; i++) {
                collectionRewardItemList[i].gameObject.SetActive(false);
            }
            collectionRewardItemBase.gameObject.SetActive(false);
            rewardGrid.Reposition();
            rewardScrollPanel.transform.localPosition = panelPosDefault;
            rewardScrollPanel.clipOffset = panelClipOffsetDefault;
            rewardWindow.openFlag = true;
        }
        collectionListItem.Initialize(collectionListItem.category, collectionListItem.itemId);
        UpdateCategoryFoodFlag();
    }

    /// <summary>
    /// Static entry point for reporting food made elsewhere. It is ignored before Start has set
    /// Instance, and also for a null recipe.
    /// </summary>
    public static void AddFoodCollect(Mst_Recipe recipe, int addNum) {
        if (Instance != null && recipe != null) {
            Instance.AddFood(recipe, addNum);
        }
    }

    /// <summary>
    /// Adds addNum to the food's stored counter, then refreshes only the flag for the recipe's
    /// band. NeedLevel 10 refreshes the restaurant flag, 15 refreshes the cooking flag, and 20
    /// stores the count but refreshes neither.
    /// </summary>
    public void AddFood(Mst_Recipe recipe, int addNum) {
        if (recipe == null) {
            return;
        }
		SaveData.instance.AddCollectionCity(SaveData.CollectionCategory.food, recipe.id, addNum, false);
        // The else-if repeats the lower bound check; a level of 12 or lower never reaches it.
        if (recipe.NeedLevel <= RestaurantRecipeLevelLimit) {
            UpdateRestaurantFoodFlag();
        }
        else if (recipe.NeedLevel > RestaurantRecipeLevelLimit && recipe.NeedLevel <= CategoryRecipeLevelLimit) {
            UpdateCategoryFoodFlag();
        }
    }

    /// <summary>
    /// Static entry point for love changes. It is ignored until Start has set Instance.
    /// </summary>
    public static void AddLoveCollect() {
        if (Instance != null) {
            Instance.AddLove();
        }
    }

    /// <summary>
    /// No counter is stored here, because love values are read from the user's Cat item records;
    /// this only re-checks the love flag.
    /// </summary>
    public void AddLove() {
        UpdateLoveFlag();
    }
	
	/// <summary>
	/// One rank table row: the category constant and item id it applies to, the rewardId into
	/// CollectionRewardList, and the three ascending thresholds GetRank compares against.
	/// </summary>
	public class CollectionRank {
        public int category = 0;
        public int itemId = 0;
		public int rewardId = 0;
		public int rank1Volume = 0;
        public int rank2Volume = 0;
        public int rank3Volume = 0;
        public CollectionRank() {}
        public CollectionRank(int category, int itemId, int rewardId, int rank1Volume, int rank2Volume, int rank3Volume) {
            this.category = category;
            this.itemId = itemId;
            this.rewardId = rewardId;
            this.rank1Volume = rank1Volume;
            this.rank2Volume = rank2Volume;
            this.rank3Volume = rank3Volume;
        }
    }

	/// <summary>
	/// Reward set for one rewardId, with one category, item and volume per rank. A None category
	/// marks a slot that is skipped when rewards are paid.
	/// </summary>
	public class CollectionReward {
        public int rewardId = 0;
        public BuyDiamondWindow.Category rank1Category = BuyDiamondWindow.Category.None;
        public int rank1Item = 0;
        public int rank1Volume = 0;
        public BuyDiamondWindow.Category rank2Category = BuyDiamondWindow.Category.None;
        public int rank2Item = 0;
        public int rank2Volume = 0;
        public BuyDiamondWindow.Category rank3Category = BuyDiamondWindow.Category.None;
        public int rank3Item = 0;
        public int rank3Volume = 0;
        public CollectionReward() {}
        public CollectionReward(int rewardId, 
                         BuyDiamondWindow.Category rank1Category, int rank1Item, int rank1Volume,
                         BuyDiamondWindow.Category rank2Category, int rank2Item, int rank2Volume,
                         BuyDiamondWindow.Category rank3Category, int rank3Item, int rank3Volume) {
            this.rewardId = rewardId;
            this.rank1Category = rank1Category;
            this.rank1Item = rank1Item;
            this.rank1Volume = rank1Volume;
            this.rank2Category = rank2Category;
            this.rank2Item = rank2Item;
            this.rank2Volume = rank2Volume;
            this.rank3Category = rank3Category;
            this.rank3Item = rank3Item;
            this.rank3Volume = rank3Volume;
        }

        /// <summary>
        /// Builds a new three-element array on each access. Index 0 is the rank 1 slot, so callers
        /// can index it with a stored rank and read the last element as the rank 3 reward.
        /// </summary>
        public Reward[] rewards {
            get {
                return new Reward[] {
                    new Reward(rank1Category, rank1Item, rank1Volume),
                    new Reward(rank2Category, rank2Item, rank2Volume),
                    new Reward(rank3Category, rank3Item, rank3Volume)
                };
            }
        }
        /// <summary>
        /// One payable slot, passed as category, item and volume to BuyDiamondWindow when granted
        /// and to the reward row for display.
        /// </summary>
        public class Reward {
            public BuyDiamondWindow.Category rankCategory = BuyDiamondWindow.Category.None;
            public int rankItem = 0;
            public int rankVolume = 0;
            public Reward(BuyDiamondWindow.Category rankCategory, int rankItem, int rankVolume) {
                this.rankCategory = rankCategory;
                this.rankItem = rankItem;
                this.rankVolume = rankVolume;
            }
        }
    }

    /// <summary>
    /// Searched linearly by GetCollectionRank, so when a category and item id pair appears twice,
    /// the first row wins. Food rows are ranked against collected counts, restaurant and cooking
    /// rows against counts of three-star foods, and love rows against the cat's best love value.
    /// </summary>
    public static readonly List<CollectionRank> CollectionRankList = new List<CollectionRank> {
        // 超簡単食コレクション
        new CollectionRank(FoodCategory, 1, 1, 50, 150, 300),
        new CollectionRank(FoodCategory, 2, 1, 40, 125, 250),
        new CollectionRank(FoodCategory, 3, 1, 50, 150, 300),
        new CollectionRank(FoodCategory, 4, 1, 40, 125, 250),
        new CollectionRank(FoodCategory, 5, 1, 40, 125, 250),
        new CollectionRank(FoodCategory, 6, 1, 40, 125, 250),
        new CollectionRank(FoodCategory, 7, 1, 50, 150, 300),
        new CollectionRank(FoodCategory, 8, 1, 50, 150, 300),
        new CollectionRank(FoodCategory, 9, 1, 40, 125, 250),
        new CollectionRank(FoodCategory, 10, 1, 50, 150, 300),
        new CollectionRank(FoodCategory, 11, 1, 40, 125, 250),
        new CollectionRank(FoodCategory, 12, 1, 50, 150, 300),
        new CollectionRank(FoodCategory, 13, 1, 40, 125, 250),
        new CollectionRank(FoodCategory, 14, 1, 40, 125, 250),
        new CollectionRank(FoodCategory, 15, 1, 50, 150, 300),
        new CollectionRank(FoodCategory, 16, 1, 50, 150, 300),
        new CollectionRank(FoodCategory, 17, 1, 50, 150, 300),
        new CollectionRank(FoodCategory, 18, 1, 50, 150, 300),
        // 汁ダク和食コレクション
        new CollectionRank(FoodCategory, 19, 2, 40, 125, 250),
        new CollectionRank(FoodCategory, 20, 2, 40, 125, 250),
        new CollectionRank(FoodCategory, 21, 2, 40, 125, 250),
        new CollectionRank(FoodCategory, 22, 2, 40, 125, 250),
        new CollectionRank(FoodCategory, 23, 2, 35, 100, 210),
        new CollectionRank(FoodCategory, 24, 2, 35, 100, 210),
        new CollectionRank(FoodCategory, 25, 2, 40, 125, 250),
        new CollectionRank(FoodCategory, 26, 2, 35, 100, 210),
        new CollectionRank(FoodCategory, 27, 2, 40, 125, 250),
        new CollectionRank(FoodCategory, 28, 2, 35, 100, 210),
        new CollectionRank(FoodCategory, 29, 2, 35, 100, 210),
        new CollectionRank(FoodCategory, 30, 2, 40, 125, 250),
        new CollectionRank(FoodCategory, 31, 2, 35, 100, 210),
        new CollectionRank(FoodCategory, 32, 2, 35, 100, 210),
        new CollectionRank(FoodCategory, 33, 2, 40, 125, 250),
        new CollectionRank(FoodCategory, 34, 2, 40, 125, 250),
        new CollectionRank(FoodCategory, 35, 2, 40, 125, 250),
        new CollectionRank(FoodCategory, 36, 2, 40, 125, 250),
        // 鉄板！重ねて焼いて中華コレクション
        new CollectionRank(FoodCategory, 37, 3, 35, 100, 210),
        new CollectionRank(FoodCategory, 38, 3, 30, 90, 180),
        new CollectionRank(FoodCategory, 39, 3, 35, 100, 210),
        new CollectionRank(FoodCategory, 40, 3, 30, 90, 180),
        new CollectionRank(FoodCategory, 41, 3, 25, 80, 160),
        new CollectionRank(FoodCategory, 42, 3, 30, 90, 180),
        new CollectionRank(FoodCategory, 43, 3, 30, 90, 180),
        new CollectionRank(FoodCategory, 44, 3, 25, 80, 160),
        new CollectionRank(FoodCategory, 45, 3, 30, 90, 180),
        new CollectionRank(FoodCategory, 46, 3, 35, 100, 210),
        new CollectionRank(FoodCategory, 47, 3, 30, 90, 180),
        new CollectionRank(FoodCategory, 48, 3, 35, 100, 210),
        new CollectionRank(FoodCategory, 49, 3, 30, 90, 180),
        new CollectionRank(FoodCategory, 50, 3, 30, 90, 180),
        new CollectionRank(FoodCategory, 51, 3, 35, 100, 210),
        new CollectionRank(FoodCategory, 52, 3, 30, 90, 180),
        new CollectionRank(FoodCategory, 53, 3, 30, 90, 180),
        new CollectionRank(FoodCategory, 54, 3, 30, 90, 180),
        // 今日のお鍋はなんにちなべ？コレクション
        new CollectionRank(FoodCategory, 55, 4, 25, 80, 160),
        new CollectionRank(FoodCategory, 56, 4, 25, 75, 130),
        new CollectionRank(FoodCategory, 57, 4, 25, 80, 160),
        new CollectionRank(FoodCategory, 58, 4, 25, 75, 130),
        new CollectionRank(FoodCategory, 59, 4, 20, 50, 100),
        new CollectionRank(FoodCategory, 60, 4, 25, 75, 130),
        new CollectionRank(FoodCategory, 61, 4, 25, 75, 130),
        new CollectionRank(FoodCategory, 62, 4, 20, 50, 100),
        new CollectionRank(FoodCategory, 63, 4, 25, 80, 160),
        new CollectionRank(FoodCategory, 64, 4, 25, 75, 130),
        new CollectionRank(FoodCategory, 65, 4, 25, 75, 130),
        new CollectionRank(FoodCategory, 66, 4, 25, 80, 160),
        new CollectionRank(FoodCategory, 67, 4, 25, 75, 130),
        new CollectionRank(FoodCategory, 68, 4, 25, 75, 130),
        new CollectionRank(FoodCategory, 69, 4, 30, 90, 180),
        new CollectionRank(FoodCategory, 70, 4, 25, 80, 160),
        new CollectionRank(FoodCategory, 71, 4, 20, 50, 100),
        new CollectionRank(FoodCategory, 72, 4, 25, 75, 130),
        new CollectionRank(FoodCategory, 73, 4, 25, 80, 160),
        new CollectionRank(FoodCategory, 74, 4, 25, 75, 130),
        new CollectionRank(FoodCategory, 75, 4, 25, 80, 160),
        new CollectionRank(FoodCategory, 76, 4, 25, 80, 160),
        new CollectionRank(FoodCategory, 77, 4, 25, 75, 130),
        new CollectionRank(FoodCategory, 78, 4, 25, 80, 160),
        new CollectionRank(FoodCategory, 79, 4, 25, 75, 130),
        new CollectionRank(FoodCategory, 80, 4, 30, 90, 180),
        new CollectionRank(FoodCategory, 81, 4, 25, 80, 160),
        new CollectionRank(FoodCategory, 82, 4, 25, 80, 160),
        new CollectionRank(FoodCategory, 83, 4, 25, 75, 130),
        new CollectionRank(FoodCategory, 84, 4, 25, 80, 160),
        new CollectionRank(FoodCategory, 85, 4, 25, 80, 160),
        new CollectionRank(FoodCategory, 86, 4, 30, 90, 180),
        new CollectionRank(FoodCategory, 87, 4, 25, 75, 130),
        new CollectionRank(FoodCategory, 88, 4, 25, 75, 130),
        new CollectionRank(FoodCategory, 89, 4, 30, 90, 180),
        new CollectionRank(FoodCategory, 90, 4, 25, 80, 160),
        new CollectionRank(FoodCategory, 91, 4, 25, 80, 160),
        new CollectionRank(FoodCategory, 92, 4, 25, 75, 130),
        new CollectionRank(FoodCategory, 93, 4, 25, 80, 160),
        new CollectionRank(FoodCategory, 94, 4, 25, 80, 160),
        new CollectionRank(FoodCategory, 95, 4, 25, 75, 130),
        new CollectionRank(FoodCategory, 96, 4, 25, 80, 160),
        new CollectionRank(FoodCategory, 97, 4, 30, 90, 180),
        new CollectionRank(FoodCategory, 98, 4, 25, 75, 130),
        new CollectionRank(FoodCategory, 99, 4, 25, 80, 160),
        new CollectionRank(FoodCategory, 100, 4, 30, 90, 180),
        new CollectionRank(FoodCategory, 101, 4, 20, 50, 100),
        new CollectionRank(FoodCategory, 102, 4, 25, 75, 130),
        new CollectionRank(FoodCategory, 103, 4, 25, 80, 160),
        new CollectionRank(FoodCategory, 104, 4, 25, 75, 130),
        new CollectionRank(FoodCategory, 105, 4, 25, 80, 160),
        new CollectionRank(FoodCategory, 106, 4, 25, 80, 160),
		new CollectionRank(FoodCategory, 107, 4, 25, 80, 160),
		new CollectionRank(FoodCategory, 108, 4, 25, 80, 160),
		// おいしーお店コレクション
		new CollectionRank(RestaurantCategory, 1, 44, 2, 4, 6),
		new CollectionRank(RestaurantCategory, 2, 45, 2, 4, 6),
        new CollectionRank(RestaurantCategory, 3, 46, 2, 4, 6),
        new CollectionRank(RestaurantCategory, 4, 47, 2, 4, 6),
        new CollectionRank(RestaurantCategory, 5, 48, 2, 4, 6),
        new CollectionRank(RestaurantCategory, 6, 49, 2, 4, 6),
        new CollectionRank(RestaurantCategory, 7, 50, 2, 4, 6),
        new CollectionRank(RestaurantCategory, 8, 51, 2, 4, 6),
        new CollectionRank(RestaurantCategory, 9, 52, 2, 4, 6),
        new CollectionRank(RestaurantCategory, 10, 53, 2, 4, 6),
        new CollectionRank(RestaurantCategory, 11, 54, 2, 4, 6),
        new CollectionRank(RestaurantCategory, 12, 55, 2, 4, 6),
		// ラブラブ大作戦コレクション
		new CollectionRank(LoveCategory, 1, 5, 15, 50, 100),
        new CollectionRank(LoveCategory, 2, 6, 15, 50, 100),
        new CollectionRank(LoveCategory, 3, 7, 15, 50, 100),
        new CollectionRank(LoveCategory, 4, 8, 15, 50, 100),
        new CollectionRank(LoveCategory, 5, 9, 15, 50, 100),
        new CollectionRank(LoveCategory, 6, 10, 15, 50, 100),
        new CollectionRank(LoveCategory, 7, 11, 15, 50, 100),
        new CollectionRank(LoveCategory, 8, 12, 15, 50, 100),
        new CollectionRank(LoveCategory, 9, 13, 15, 50, 100),
        new CollectionRank(LoveCategory, 10, 14, 15, 50, 100),
        new CollectionRank(LoveCategory, 11, 15, 15, 50, 100),
        new CollectionRank(LoveCategory, 12, 16, 15, 50, 100),
        new CollectionRank(LoveCategory, 13, 17, 15, 50, 100),
        new CollectionRank(LoveCategory, 14, 18, 15, 50, 100),
        new CollectionRank(LoveCategory, 15, 19, 15, 50, 100),
        new CollectionRank(LoveCategory, 16, 20, 15, 50, 100),
        new CollectionRank(LoveCategory, 17, 21, 15, 50, 100),
        new CollectionRank(LoveCategory, 18, 22, 15, 50, 100),
        new CollectionRank(LoveCategory, 19, 23, 15, 50, 100),
        new CollectionRank(LoveCategory, 20, 24, 15, 50, 100),
        new CollectionRank(LoveCategory, 21, 25, 15, 50, 100),
        new CollectionRank(LoveCategory, 22, 26, 15, 50, 100),
        new CollectionRank(LoveCategory, 23, 27, 15, 50, 100),
        new CollectionRank(LoveCategory, 24, 28, 15, 50, 100),
        new CollectionRank(LoveCategory, 25, 29, 15, 50, 100),
        new CollectionRank(LoveCategory, 26, 30, 15, 50, 100),
        new CollectionRank(LoveCategory, 27, 31, 15, 50, 100),
        new CollectionRank(LoveCategory, 28, 32, 15, 50, 100),
        new CollectionRank(LoveCategory, 29, 33, 15, 50, 100),
        new CollectionRank(LoveCategory, 30, 34, 15, 50, 100),
        new CollectionRank(LoveCategory, 31, 35, 15, 50, 100),
        new CollectionRank(LoveCategory, 32, 36, 15, 50, 100),
        new CollectionRank(LoveCategory, 33, 37, 15, 50, 100),
        new CollectionRank(LoveCategory, 34, 38, 15, 50, 100),
        new CollectionRank(LoveCategory, 35, 39, 15, 50, 100),
        new CollectionRank(LoveCategory, 36, 40, 15, 50, 100),
        new CollectionRank(LoveCategory, 37, 41, 15, 50, 100),
        new CollectionRank(LoveCategory, 38, 42, 15, 50, 100),
        new CollectionRank(LoveCategory, 39, 43, 15, 50, 100),
        new CollectionRank(LoveCategory, 40, 56, 15, 50, 100),
        new CollectionRank(LoveCategory, 41, 57, 15, 50, 100),
        new CollectionRank(LoveCategory, 42, 58, 15, 50, 100),
        new CollectionRank(LoveCategory, 43, 59, 15, 50, 100),
        new CollectionRank(LoveCategory, 44, 60, 15, 50, 100),
		new CollectionRank(LoveCategory, 45, 61, 15, 50, 100),
		// 秋の味覚コレクション
		new CollectionRank(CookingCategory, 1, 62, 2, 4, 6),
		new CollectionRank(CookingCategory, 2, 64, 2, 4, 6),
        new CollectionRank(CookingCategory, 3, 63, 2, 4, 6),
        new CollectionRank(CookingCategory, 4, 65, 2, 4, 6),
        new CollectionRank(CookingCategory, 5, 66, 2, 4, 6),
		new CollectionRank(CookingCategory, 6, 67, 2, 4, 6),
		// ラブラブ大作戦コレクション
		new CollectionRank(LoveCategory, 46, 68, 15, 50, 100),
		new CollectionRank(LoveCategory, 47, 69, 15, 50, 100),
		new CollectionRank(LoveCategory, 48, 70, 15, 50, 100),
		new CollectionRank(LoveCategory, 49, 71, 15, 50, 100),
		new CollectionRank(LoveCategory, 50, 72, 15, 50, 100)
	};

    /// <summary>
    /// Searched by rewardId in GetCollectionReward. Slot order is rank 1, 2, 3, and the detail
    /// windows display the third slot. Rows with None in the first two slots pay only on reaching
    /// rank 3.
    /// </summary>
    public static readonly List<CollectionReward> CollectionRewardList = new List<CollectionReward> {
        // 安全で安心な材料コレクション
        new CollectionReward(1, 
                             BuyDiamondWindow.Category.Diamond, 1, 1,   // ジェム
                             BuyDiamondWindow.Category.Diamond, 1, 1,   // ジェム
                             BuyDiamondWindow.Category.Diamond, 1, 2)   // ジェム
		,// 汁ダク 和食コレクション
        new CollectionReward(2, 
                             BuyDiamondWindow.Category.Diamond, 1, 1,   // ジェム
                             BuyDiamondWindow.Category.Diamond, 1, 2,   // ジェム
                             BuyDiamondWindow.Category.Diamond, 1, 3)   // ジェム
		,// 鉄板！重ねて焼いて中華コレクション
        new CollectionReward(3,
                             BuyDiamondWindow.Category.Diamond, 1, 2,   // ジェム
                             BuyDiamondWindow.Category.Diamond, 1, 3,   // ジェム
                             BuyDiamondWindow.Category.Diamond, 1, 4)   // ジェム
		,// 今日お鍋はなんにちなべ？の金ぴかレシピコレクション
        new CollectionReward(4,
                             BuyDiamondWindow.Category.Diamond, 1, 2,   // ジェム
                             BuyDiamondWindow.Category.Diamond, 1, 4,   // ジェム
                             BuyDiamondWindow.Category.Diamond, 1, 5)   // ジェム
		,// 超簡単食の文様ベイビー（かた）コレクション
        new CollectionReward(5,
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
							 BuyDiamondWindow.Category.Decoration, 157, 1) // 文様ベイビー（かた）
        ,// 超簡単食の文様ベイビー（まる）コレクション
        new CollectionReward(6,
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Decoration, 158, 1) // 文様ベイビー（まる）
		// 超簡単食の文様ベイビー（いかり）コレクション
        ,new CollectionReward(7,
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Decoration, 159, 1) // 文様ベイビー（いかり）
		// 超簡単食の文様ベイビー（たて）コレクション
		,new CollectionReward(8,
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Decoration, 160, 1) // 文様ベイビー（たて）
		// 超簡単食の文様ベイビー（なみ)コレクション
		,new CollectionReward(9,
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Decoration, 161, 1) // 文様ベイビー（なみ）
		// 超簡単食の文様ベイビー（ぎざぎざ）コレクション
		,new CollectionReward(10,
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Decoration, 162, 1) // 文様ベイビー（ぎざぎざ）
		// 超簡単食の文様ベイビー（あみあみ）コレクション
		,new CollectionReward(11,
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Decoration, 163, 1) // 文様ベイビー（あみあみ）
		// 超簡単食の文様ベイビー（フラワー）コレクション
		,new CollectionReward(12,
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Decoration, 164, 1) // 文様ベイビー（フラワー）
		// 汁ダク和食の文様ベイビー（かた）コレクション
		,new CollectionReward(13,
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Decoration, 165, 1) // 文様ベイビー（かた）
		// 汁ダク和食の文様ベイビー（まる）コレクション
		,new CollectionReward(14,
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Decoration, 166, 1) // 文様ベイビー（まる）
		// 汁ダク和食の文様ベイビー（いかり）コレクション
		,new CollectionReward(15,
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Decoration, 167, 1) // 文様ベイビー（いかり）
		// 汁ダク和食の文様ベイビー（たて）コレクション
		,new CollectionReward(16,
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Decoration, 168, 1) // 文様ベイビー（たて）
		// 汁ダク和食の文様ベイビー（なみ）コレクション
		,new CollectionReward(17,
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Decoration, 169, 1) // 文様ベイビー（なみ）
		// 汁ダク和食の文様ベイビー（ぎざぎざ）コレクション
		,new CollectionReward(18,
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Decoration, 170, 1) // 文様ベイビー（ぎざぎざ）
		// 汁ダク和食の文様ベイビー（あみあみ）コレクション
		,new CollectionReward(19,
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Decoration, 171, 1) // 文様ベイビー（あみあみ）
		// 汁ダク和食の文様ベイビー（フラワー）コレクション
		,new CollectionReward(20,
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Decoration, 172, 1) // 文様ベイビー（フラワー）
		// 鉄板！重ねて焼いて中華の文様ベイビー（かた）コレクション
		,new CollectionReward(21,
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Decoration, 173, 1) // 文様ベイビー（かた）
		// 鉄板！重ねて焼いて中華の文様ベイビー（まる）コレクション
		,new CollectionReward(22,
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Decoration, 174, 1) // 文様ベイビー（まる）
		// 鉄板！重ねて焼いて中華の文様ベイビー（いかり）コレクション
		,new CollectionReward(23,
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Decoration, 175, 1) // 文様ベイビー（いかり）
		// 鉄板！重ねて焼いて中華の文様ベイビー（たて）コレクション
		,new CollectionReward(24,
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Decoration, 176, 1) // 文様ベイビー（たて）
		// 鉄板！重ねて焼いて中華の文様ベイビー（なみ）コレクション
		,new CollectionReward(25,
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Decoration, 177, 1) // 文様ベイビー（なみ）
		// 鉄板！重ねて焼いて中華の文様ベイビー（ぎざぎざ）コレクション
		,new CollectionReward(26,
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Decoration, 178, 1) // 文様ベイビー（ぎざぎざ）
		// 鉄板！重ねて焼いて中華の文様ベイビー（あみあみ）コレクション
		,new CollectionReward(27,
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Decoration, 179, 1) // 文様ベイビー（あみあみ）
		// 鉄板！重ねて焼いて中華の文様ベイビー（フラワー）コレクション
		,new CollectionReward(28,
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Decoration, 180, 1) // 文様ベイビー（フラワー）
		// 今日お鍋はなんにちなべ？の文様ベイビー（かた）コレクション
		,new CollectionReward(29,
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Decoration, 181, 1) // 文様ベイビー（かた）
		// 今日お鍋はなんにちなべ？の文様ベイビー（まる）コレクション
		,new CollectionReward(30,
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Decoration, 182, 1) // 文様ベイビー（まる）
		// 今日お鍋はなんにちなべ？の文様ベイビー（いかり）コレクション
		,new CollectionReward(31,
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Decoration, 183, 1) // 文様ベイビー（いかり）
		// 今日お鍋はなんにちなべ？の文様ベイビー（たて）コレクション
		,new CollectionReward(32,
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Decoration, 184, 1) // 文様ベイビー（たて）
		// 今日お鍋はなんにちなべ？の文様ベイビー（なみ）コレクション
		,new CollectionReward(33,
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Decoration, 185, 1) // 文様ベイビー（なみ）
		// 今日お鍋はなんにちなべ？の文様ベイビー（ぎざぎざ）コレクション
		,new CollectionReward(34,
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Decoration, 186, 1) // 文様ベイビー（ぎざぎざ）
		// 今日お鍋はなんにちなべ？の文様ベイビー（あみあみ）コレクション
		,new CollectionReward(35,
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Decoration, 187, 1) // 文様ベイビー（あみあみ）
		// 今日お鍋はなんにちなべ？のジェム文様ベイビー（フラワー)コレクション
		,new CollectionReward(36,
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Decoration, 188, 1) // 文様ベイビー（フラワー）
        // ジェム超簡単食コレクション + 文様ベイビー（しま）
        ,new CollectionReward(37,
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Decoration, 189, 1) // 文様ベイビー（しま）
        // ジェム汁ダク 和食コレクション + 文様ベイビー（しま）
        ,new CollectionReward(38,
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Decoration, 190, 1) // 文様ベイビー（しま）
		// ジェム鉄板！重ねて焼いて中華コレクション
        ,new CollectionReward(39,
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Decoration, 191, 1) // 文様ベイビー（しま）
		// ジェム今日お鍋はなんにちなべ？の金ぴかレシピコレクション + 文様ベイビー（しま）
		,new CollectionReward(40,
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Decoration, 192, 1) // 文様ベイビー（しま）
        // ジェムおいしーお店コレクション + 文様ベイビー（しま）
        ,new CollectionReward(41,
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Decoration, 193, 1) // 文様ベイビー（しま）
		// ジェムラブラブ大作戦コレクション + 文様ベイビー（しま）
		,new CollectionReward(42,
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Decoration, 194, 1) // 文様ベイビー（しま）
		// ジェム秋の味覚コレクション + 文様ベイビー（しま）
		,new CollectionReward(43,
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Diamond, 0, 1,   // ジェム
                             BuyDiamondWindow.Category.Decoration, 195, 1) // 文様ベイビー（しま）
        // 超簡単食の石彫りテーブルコレクション
        ,new CollectionReward(44,
                             BuyDiamondWindow.Category.None, 0, 0,      // 無し
                             BuyDiamondWindow.Category.None, 0, 0,      // 無し
                             BuyDiamondWindow.Category.Table, 196, 1)  // 石彫りテーブル
        // 汁ダク和食の石彫りテーブルコレクション
        ,new CollectionReward(45,
                             BuyDiamondWindow.Category.None, 0, 0,      // 無し
                             BuyDiamondWindow.Category.None, 0, 0,      // 無し
                             BuyDiamondWindow.Category.Table, 197, 1)  // 石彫りテーブル
        // 鉄板！重ねて焼いて中華の石彫りテーブルコレクション
        ,new CollectionReward(46,
                             BuyDiamondWindow.Category.None, 0, 0,      // 無し
                             BuyDiamondWindow.Category.None, 0, 0,      // 無し
                             BuyDiamondWindow.Category.Table, 198, 1)  // 石彫りテーブル
        // 今日お鍋はなんにちなべ？の石彫りテーブルコレクション
        ,new CollectionReward(47,
                             BuyDiamondWindow.Category.None, 0, 0,      // 無し
                             BuyDiamondWindow.Category.None, 0, 0,      // 無し
                             BuyDiamondWindow.Category.Table, 199, 1)  // 石彫りテーブル
        // おいしーお店の石彫りテーブルコレクション
        ,new CollectionReward(48,
                             BuyDiamondWindow.Category.None, 0, 0,      // 無し
                             BuyDiamondWindow.Category.None, 0, 0,      // 無し
                             BuyDiamondWindow.Category.Table, 200, 1)  // 石彫りテーブル
        // ラブラブ大作戦の石彫りテーブルコレクション
        ,new CollectionReward(49,
                             BuyDiamondWindow.Category.None, 0, 0,      // 無し
                             BuyDiamondWindow.Category.None, 0, 0,      // 無し
                             BuyDiamondWindow.Category.Table, 201, 1)  // 石彫りテーブル
        // 秋の味覚の石彫りテーブルコレクション
        ,new CollectionReward(50,
                             BuyDiamondWindow.Category.None, 0, 0,      // 無し
                             BuyDiamondWindow.Category.None, 0, 0,      // 無し
                             BuyDiamondWindow.Category.Table, 202, 1)   // 石彫りテーブル
        // 安全で安心な材料コレクション + 石彫りテーブル
        ,new CollectionReward(51,
                             BuyDiamondWindow.Category.None, 0, 0,      // 無し
                             BuyDiamondWindow.Category.None, 0, 0,      // 無し
                             BuyDiamondWindow.Category.Table, 203, 1)   // 石彫りテーブル
        // 汁ダク 和食コレクション + 石彫りテーブル
        ,new CollectionReward(52,
                             BuyDiamondWindow.Category.None, 0, 0,      // 無し
                             BuyDiamondWindow.Category.None, 0, 0,      // 無し
                             BuyDiamondWindow.Category.Table, 204, 1)   // 石彫りテーブル
        // 鉄板！重ねて焼いて中華コレクション + 石彫りテーブル
        ,new CollectionReward(53,
                             BuyDiamondWindow.Category.None, 0, 0,      // 無し
                             BuyDiamondWindow.Category.None, 0, 0,      // 無し
                             BuyDiamondWindow.Category.Table, 205, 1)   // 石彫りテーブル
        // 今日お鍋はなんにちなべ？の金ぴかレシピコレクション + 石彫りテーブル
        ,new CollectionReward(54,
                             BuyDiamondWindow.Category.None, 0, 0,      // 無し
                             BuyDiamondWindow.Category.None, 0, 0,      // 無し
                             BuyDiamondWindow.Category.Table, 206, 1)   // 石彫りテーブル
        // おいしーお店コレクション + 石彫りテーブル
        ,new CollectionReward(55,
                             BuyDiamondWindow.Category.None, 0, 0,      // 無し
                             BuyDiamondWindow.Category.None, 0, 0,      // 無し
                             BuyDiamondWindow.Category.Table, 207, 1)   // 石彫りテーブル
		// 秋の味覚コレクション + 文様ベイビー（紅葉）
		,new CollectionReward(56,
							 BuyDiamondWindow.Category.None, 0, 0,		// 無し
							 BuyDiamondWindow.Category.None, 0, 0,		// 無し
							 BuyDiamondWindow.Category.Decoration, 214, 1)  // 文様ベイビー（紅葉）
		// 秋の味覚コレクション + 文様ベイビー（まつたけ）
		,new CollectionReward(57,
							 BuyDiamondWindow.Category.None, 0, 0,		// 無し
							 BuyDiamondWindow.Category.None, 0, 0,		// 無し
							 BuyDiamondWindow.Category.Decoration, 215, 1)  // 文様ベイビー（まつたけ）
		// 秋の味覚コレクション + 文様ベイビー（しめじ）
		,new CollectionReward(58,
							 BuyDiamondWindow.Category.None, 0, 0,		// 無し
							 BuyDiamondWindow.Category.None, 0, 0,		// 無し
							 BuyDiamondWindow.Category.Decoration, 216, 1)  // 文様ベイビー（しめじ）
		// 秋の味覚コレクション + 文様ベイビー（銀杏）
		,new CollectionReward(59,
							 BuyDiamondWindow.Category.None, 0, 0,		// 無し
							 BuyDiamondWindow.Category.None, 0, 0,		// 無し
							 BuyDiamondWindow.Category.Decoration, 217, 1)  // 文様ベイビー（銀杏）
		// 秋の味覚コレクション + 文様ベイビー（黄葉）
		,new CollectionReward(60,
							 BuyDiamondWindow.Category.None, 0, 0,		// 無し
							 BuyDiamondWindow.Category.None, 0, 0,		// 無し
							 BuyDiamondWindow.Category.Decoration, 218, 1) // 文様ベイビー（黄葉）
		// 秋の味覚コレクション + 文様ベイビー（銀葉）
		,new CollectionReward(61,
							 BuyDiamondWindow.Category.None, 0, 0,		// 無し
							 BuyDiamondWindow.Category.None, 0, 0,		// 無し
							 BuyDiamondWindow.Category.Decoration, 219, 1)  // 文様ベイビー（銀葉）
		// 秋の味覚コレクション + 石彫りテーブル
		,new CollectionReward(62,
							 BuyDiamondWindow.Category.None, 0, 0,
							 BuyDiamondWindow.Category.None, 0, 0,
		                     BuyDiamondWindow.Category.Table, 220, 1)
		// 秋の味覚コレクション + 石彫りテーブル
		,new CollectionReward(63,
							 BuyDiamondWindow.Category.None, 0, 0,
							 BuyDiamondWindow.Category.None, 0, 0,
							 BuyDiamondWindow.Category.Table, 221, 1)
		// 秋の味覚コレクション + 石彫りテーブル
		,new CollectionReward(64,
							 BuyDiamondWindow.Category.None, 0, 0,
							 BuyDiamondWindow.Category.None, 0, 0,
							 BuyDiamondWindow.Category.Table, 222, 1)
		// 秋の味覚コレクション + 石彫りテーブル
		,new CollectionReward(65,
							 BuyDiamondWindow.Category.None, 0, 0,
							 BuyDiamondWindow.Category.None, 0, 0,
							 BuyDiamondWindow.Category.Table, 223, 1)
		// 秋の味覚コレクション + 石彫りテーブル
		,new CollectionReward(66,
							 BuyDiamondWindow.Category.None, 0, 0,
							 BuyDiamondWindow.Category.None, 0, 0,
							 BuyDiamondWindow.Category.Table, 224, 1)
		// 秋の味覚コレクション + 石彫りテーブル
		,new CollectionReward(67,
							 BuyDiamondWindow.Category.None, 0, 0,
							 BuyDiamondWindow.Category.None, 0, 0,
							 BuyDiamondWindow.Category.Table, 225, 1)
		// ラブラブ大作戦コレクション + 文様ベイビー
		,new CollectionReward(68,
							 BuyDiamondWindow.Category.None, 0, 1,		// 無し
							 BuyDiamondWindow.Category.None, 0, 1,		// 無し
							 BuyDiamondWindow.Category.Decoration, 253, 1)
		// ラブラブ大作戦コレクション + 文様ベイビー
		,new CollectionReward(69,
							 BuyDiamondWindow.Category.None, 0, 1,		// 無し
							 BuyDiamondWindow.Category.None, 0, 1,		// 無し
							 BuyDiamondWindow.Category.Decoration, 254, 1)
		// ラブラブ大作戦コレクション + 文様ベイビー
		,new CollectionReward(70,
							 BuyDiamondWindow.Category.None, 0, 1,		// 無し
							 BuyDiamondWindow.Category.None, 0, 1,		// 無し
							 BuyDiamondWindow.Category.Decoration, 255, 1)
		// ラブラブ大作戦コレクション + 文様ベイビー
		,new CollectionReward(71,
							 BuyDiamondWindow.Category.None, 0, 1,		// 無し
							 BuyDiamondWindow.Category.None, 0, 1,		// 無し
							 BuyDiamondWindow.Category.Decoration, 309, 1)
		// ラブラブ大作戦コレクション + 文様ベイビー
		,new CollectionReward(72,
							 BuyDiamondWindow.Category.None, 0, 1,		// 無し
							 BuyDiamondWindow.Category.None, 0, 1,		// 無し
							 BuyDiamondWindow.Category.Decoration, 310, 1)
	};
}
