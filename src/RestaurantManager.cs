/*
 * Runs each table's guest order from creation to payout. CreateOrder queues a table and asks the
 * server for a visitor; either callback ends in CreateNewOrder, which builds a random order,
 * stores it as item rows and attaches it to the oldest queued table. OpenReady shows the order's
 * dishes and rewards, and ClickFeed uses up the foods, sets the eating timers and starts eating.
 * OpenResult pays the rewards, records newly reachable recipes, removes the order and sets the
 * table's cool time. OpenResultComplete then animates the exp labels and gauges.
 * currentFurnitureManager holds the open table, and no other window opens until CloseReady or
 * CloseResult clears it.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ObveZa.MonoBehaviour.WWW.Json;

/// <summary>
/// レストランマネージャー
/// ゲストの注文を管理し、接客する
/// </summary>
public class RestaurantManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it holds the most recently started instance and is null before any
    /// Start runs.
    /// </summary>
    public static RestaurantManager Instance;

    /// <summary>
    /// Seconds taken by the fade-in of the added cook exp labels in UpdateAddExp.
    /// </summary>
    private const float updateAddExpTime = 0.3f;
    /// <summary>
    /// Seconds taken by the cook exp gauge animation, also passed to cityLevelUpManager.AddExp so
    /// the user exp animation lasts as long.
    /// </summary>
    private const float updateExpGaugeTime = 0.5f;

    // チーズの確率
    private const int CheeseRate = 5;
    // かき氷機を拡張する確率
    private const string ExpandRate = "1_75,2_25";
    /// <summary>
    /// Normal colors go on a reward label when the current fortune type does not boost that reward,
    /// and fortune colors go on it when it does.
    /// </summary>
    [SerializeField]
    private Color _normalBaseColor = Color.white;
    [SerializeField]
    private Color _normalEffectColor = Color.white;
    [SerializeField]
    private Color _fortuneBaseColor = Color.white;
    [SerializeField]
    private Color _fortuneEffectColor = Color.white;
    /// <summary>
    /// Copied from PostManager.VisitMode in Start; when true, CreateOrder does nothing, and it is
    /// passed to GetExtensionFloorCount when the expand item is rolled.
    /// </summary>
    private bool visitMode = false;
    [SerializeField]
    private MessageWindow readyWindow;
    [SerializeField]
    private UILabel readyNameLabel;
    /// <summary>
    /// Dish slots for the ready window; OpenReady fills the first N for an order of N items and
    /// hides the rest, so there must be at least as many slots as items in an order.
    /// </summary>
    [SerializeField]
    private RestaurantItem[] restaurantItems;
    [SerializeField]
    private UIGrid itemGrid;
    [SerializeField]
    private GameObject feedButton;
    [SerializeField]
    private UISprite readyAnimalSprite;
    [SerializeField]
    private GameObject readyVisitButton;
    /// <summary>
    /// Reward slots by index: 0 coins, 1 user exp, 2 cheese, 3 expand item; the result window's
    /// arrays use the same layout.
    /// </summary>
    [SerializeField]
    private GameObject[] readyRewardObjects;
    [SerializeField]
    private UILabel[] readyRewardLabels;
    [SerializeField]
    private UISprite readyExpandSprite;
    [SerializeField]
    private UIGrid readyRewardGrid;
    /// <summary>
    /// The table whose ready or result window is open; while it is non-null, OpenReady and
    /// OpenResult return at once.
    /// </summary>
    private FurnitureManager currentFurnitureManager = null;
    private const string PostDeviceId = "deviceId";
    private const string PostVisitorId = "visitorId";
    /// <summary>
    /// User id of the current order's visitor, 0 when the guest was generated locally; Visit does
    /// nothing while it is 0 or less.
    /// </summary>
    private int visitorId = 0;
    [SerializeField]
    private MessageWindow resultWindow;
    [SerializeField]
    private UILabel resultNameLabel;
    /// <summary>
    /// Indexed by cook exp category (category id minus one), matching the order of the cookExp item
    /// list.
    /// </summary>
    [SerializeField]
    private UISprite[] cookExpGauges;
    [SerializeField]
    private UILabel[] cookExpLabels;
    [SerializeField]
    private UILabel[] addExpLabels;
    [SerializeField]
    private GameObject[] levelUpObjects;
    [SerializeField]
    private UITweener buttonObject;
    /// <summary>
    /// Cook exp per category before this result's rewards, used as the start of the gauge
    /// animation.
    /// </summary>
    private List<int> startExpList = new List<int>();
    /// <summary>
    /// Cook exp per category after the rewards, reread from save data, and used as the end of the
    /// gauge animation.
    /// </summary>
    private List<int> finishExpList = new List<int>();
    /// <summary>
    /// Level shown for each gauge, moved forward in UpdateExpGauge each time the animated value
    /// passes the next level's threshold.
    /// </summary>
    private List<SaveData.Level> lvList = new List<SaveData.Level>();
    private float updateAddExpCount = 0.0f;
    private float updateExpGaugeCount = 0.0f;
    [SerializeField]
    private MessageWindow recipeWindow;
    [SerializeField]
    private NewRecipeItem newRecipeItemBase;
    [SerializeField]
    private UIGrid recipeGrid;
    [SerializeField]
    private UISprite resultAnimalSprite;
    [SerializeField]
    private GameObject resultVisitButton;
    [SerializeField]
    private GameObject[] resultRewardObjects;
    [SerializeField]
    private UILabel[] resultRewardLabels;
    [SerializeField]
    private UISprite resultExpandSprite;
    [SerializeField]
    private UIGrid resultRewardGrid;
    [SerializeField]
    private GameObject[] _fortuneTellingObjects;
    /// <summary>
    /// Recipes that became available during the last OpenResult; OpenRecipeWindow opens only if
    /// this list has entries.
    /// </summary>
    private List<Mst_Recipe> newRecipeList = new List<Mst_Recipe>();
    /// <summary>
    /// Pool of recipe UI items, grown as needed and reused by later results.
    /// </summary>
    private List<NewRecipeItem> newRecipeItemList = new List<NewRecipeItem>();
    /// <summary>
    /// A generated visitor name is one random first part joined to one random second part, e.g.
    /// "sunny" + "farm" gives "sunnyfarm".
    /// </summary>
    private readonly string[] defaultVisitorFirstNameJp = { "みぃ", "ありす", "ダイヤモンド", "わくわく", "レモン", "ラズベリー", "ミズキ", "ハッピー", "ふれあい", "黒猫", "風華", "音狐", "青空", "雪ノ", "金木犀", "菜々" };
    private readonly string[] defaultVisitorSecondNameJp = { "の森", "亭", "ランド", "広場", "の森広場", "のひろば", "ファーム", "レストラン", "公園", "パーク", "ガーデン", "ワールド", "庭園", "タウン", "村" };
    private readonly string[] defaultVisitorFirstNameEn = { "zoo", "yuyu", "yummy", "sweet", "sunshine", "sunny", "star", "rose", "pet", "paradise", "orange", "olivia", "my", "moon", "momo", "luck", "love", "green" };
    private readonly string[] defaultVisitorSecondNameEn = { "topia", "factory", "farm", "garden", "home", "town", "tree", "land", "yard", "park", "field" };
    /// <summary>
    /// かき氷機を拡張するための確率配列(1000倍)
    /// </summary>
    private readonly int[] expandDropRate = { 300, 275, 250, 225, 200, 175, 150, 125, 100, 100, 80, 80 };
    /// <summary>
    /// Tables waiting for a visitor response, first in first out; each response fills tableList[0]
    /// and removes it.
    /// </summary>
    List<FurnitureManager> tableList = new List<FurnitureManager>();

    private void Start()
    {
        // Other classes reach this manager through Instance, so it is set before any order or
        // window call.
        Instance = this;
        visitMode = PostManager.VisitMode;
    }

    /// <summary>
    /// 準備ウィンドウを開く
    /// </summary>
    /// <param name="furnitureManager"></param>
    public void OpenReady(FurnitureManager furnitureManager)
    {
        // A window is already open for another table, so this call is ignored rather than
        // replacing it.
        if (currentFurnitureManager != null) { return; }
        currentFurnitureManager = furnitureManager;
        if (currentFurnitureManager == null)
        {
            return;
        }
        MainManager.instance.PlaySound( MainManager.SoundType.TouchSound );
        readyNameLabel.text = currentFurnitureManager.restaurantOrder.GetName();
        // The visit button appears only for a real user (userId above 0) and when the friend level
        // check passes.
        readyVisitButton.SetActive( currentFurnitureManager.restaurantOrder.userId > 0 && FriendManager.CheckFriendLevel() );

        int cookExpCount = 0;
        int coinCount = 0;

        feedButton.SetActive(true);

        // feedButton is ANDed with each slot's Initialize result, so one false result hides it for
        // the whole order; coin and user exp rewards are summed from each dish's recipe.
        for (
            int i = 0, iMax = currentFurnitureManager.restaurantOrder.restaurantItemList.Count;
            i < iMax;
            i++
        )
        {
            feedButton.SetActive(restaurantItems[i].Initialize(currentFurnitureManager.restaurantOrder.restaurantItemList[i].foodId) && feedButton.activeSelf);
            restaurantItems[i].gameObject.SetActive(true);
            Mst_Recipe recipe = SaveData.instance.GetRecipeFromItemId( furnitureManager.restaurantOrder.restaurantItemList[i].foodId );
            cookExpCount += recipe.reward_user_exp;
            coinCount += recipe.reward_coin;
        }

        // Slots beyond the order's item count are hidden so that dishes from an earlier order do
        // not stay visible.
        for (
            int i = currentFurnitureManager.restaurantOrder.restaurantItemList.Count,
            iMax = restaurantItems.Length
            ;
            i < iMax;
            i++
        )
        {
            restaurantItems[i].gameObject.SetActive(false);
        }

        itemGrid.Reposition();
        readyRewardObjects[0].SetActive(true);
        readyRewardLabels[0].text = "x" + coinCount.ToString();
        readyRewardObjects[1].SetActive(true);
        readyRewardLabels[1].text = "x" + cookExpCount.ToString();
        readyRewardObjects[2].SetActive(currentFurnitureManager.restaurantOrder.cheese > 0);
        readyRewardLabels[2].text = "x" + currentFurnitureManager.restaurantOrder.cheese.ToString();
        readyRewardObjects[3].SetActive(currentFurnitureManager.restaurantOrder.expand > 0);
        readyRewardLabels[3].text = "x1";
        // The sprite name is built from the expand item id, e.g. expand 2 gives "item_2".
        readyExpandSprite.spriteName = "item_" + currentFurnitureManager.restaurantOrder.expand.ToString();
        readyAnimalSprite.spriteName = "chara_" + currentFurnitureManager.restaurantOrder.hamsterId.ToString() + "_1";
        readyRewardGrid.Reposition();
        readyWindow.openFlag = true;

        // Stored so that Visit can open this visitor's place while the window is open.
        visitorId = currentFurnitureManager.restaurantOrder.userId;
        CityTutorial.SetData(CityTutorial.Place.TableHelp, false);
    }

    /// <summary>
    /// 課題達成に向けての「→」ボタンが押下された際の処理
    /// 対応する厨房があればレシピ、なければショップ
    /// </summary>
    /// <param name="itemId"></param>
    public void ClickGoButton(int itemId)
    {
        // When no recipe matches, the method returns before closing the ready window.
        Mst_Recipe recipe = SaveData.instance.GetRecipeFromItemId( itemId );
        if( recipe == null ) { return; }

        CloseReady();

        // レシピから作製可能な厨房を取得
        List<Tbl_User_Item> kitchenList = SaveData.instance.oRMAccess.GetDataItemList(ORMAccess.CategoryType.Kitchen);
        // The first owned kitchen row whose building serves the recipe's category decides where
        // the player is sent, and the loop returns there.
        if (kitchenList != null && kitchenList.Count > 0)
        {
            for (int i = 0, iMax = kitchenList.Count; i < iMax; i++)
            {
                Mst_Building mst_building = SaveData.instance.GetMstBuilding(kitchenList[i].item_id);
                if (mst_building != null && mst_building.recipe_category == recipe.category)
                {
                    // 厨房を保有していなければボックスで購入誘導
                    if (!SaveData.instance.CheckExistBuildingItem(ORMAccess.CategoryType.Kitchen, mst_building.id))
                    {
                        // Shown when the matching kitchen building is not held; the player is sent
                        // to the kitchen box window instead.
                        CageWindowManager.OpenBoxWindow(BuyDiamondWindow.Category.Kitchen, 1);
                        return;
                    }
                    // レシピ対応の厨房ならレシピ画面を開く
                    if (kitchenList[i].state09 == 0)
                    {
                        // The recipe window opens only when the kitchen's state09 is 0, but the
                        // camera moves to the kitchen either way.
                        CageWindowManager.OpenRecipeWindow(kitchenList[i]);
                    }
                    CageWindowManager.MoveRecipeCamera(kitchenList[i].item_id);
                    return;
                }
            }
        }

        // レシピ対応の厨房がなければショップで購入誘導
        CageWindowManager.Instance.shopWindow.baseCategory = BuyDiamondWindow.Category.Kitchen;
        // Reached when no kitchen matches the category, so the shop opens on its kitchen category
        // at tab 1.
        CageWindowManager.Instance.shopWindow.selectTab = 1;
        CageWindowManager.Instance.OpenShopWindow();
    }


    /// <summary>
    /// 準備ウィンドウを閉じる
    /// </summary>
    public void CloseReady()
    {
        // Clearing the table allows the next OpenReady or OpenResult, and resetting visitorId
        // turns Visit into a no-op.
        readyWindow.openFlag = false;
        currentFurnitureManager = null;
        visitorId = 0;
    }

    /// <summary>
    /// ハムスターに料理を食べさせる
    /// </summary>
    public void ClickFeed()
    {
        // Returns when no ready window is open or the table has lost its order.
        if( currentFurnitureManager == null ||
            currentFurnitureManager.restaurantOrder == null ) { return; }

        // Removes one of each ordered food from the city inventory (count -1).
        for( int i = 0, iMax = currentFurnitureManager.restaurantOrder.restaurantItemList.Count; i < iMax; i++ )
        {
            SaveData.instance.AddItemCity( ORMAccessMst.MstItemCategory.food, currentFurnitureManager.restaurantOrder.restaurantItemList[i].foodId, -1, true );
        }

        // Sets each dish's countdown and its full length to the recipe's eat time, so eating
        // starts from a full timer.
        for (
            int i = 0, iMax = currentFurnitureManager.restaurantOrder.restaurantItemList.Count;
            i < iMax;
            i++
        )
        {
            Mst_Recipe recipe = SaveData.instance.GetRecipeFromItemId( currentFurnitureManager.restaurantOrder.restaurantItemList[i].foodId );
            currentFurnitureManager.restaurantOrder.restaurantItemList[i].restTime = recipe.eat_time;
            currentFurnitureManager.restaurantOrder.restaurantItemList[i].maxTime = currentFurnitureManager.restaurantOrder.restaurantItemList[i].restTime;
        }

        // The order is reinitialized and saved before StartEat, so the table begins eating from
        // the saved state.
        currentFurnitureManager.restaurantOrder.Initialize();
        currentFurnitureManager.restaurantOrder.SaveRestaurantOrder();
        currentFurnitureManager.StartEat();

        DailyMissionManager.AddMissionProgress( DailyMissionManager.MissionType.RestaurantOrder, 1 );

        // Called last because it clears currentFurnitureManager, which every step above uses.
        CloseReady();

        CityTutorial.SetData(CityTutorial.Place.SkipTable, false);

        MainManager.instance.PlaySound( MainManager.SoundType.Serve );
    }

    /// <summary>
    /// 結果ウィンドウを開く
    /// </summary>
    /// <param name="furnitureManager"></param>
    public void OpenResult( FurnitureManager furnitureManager )
    {
        // Same guard as OpenReady: only one window for one table at a time.
        if( currentFurnitureManager != null ) { return; }
        currentFurnitureManager = furnitureManager;
        if (currentFurnitureManager == null)
        {
            return;
        }
        MainManager.instance.PlaySound( MainManager.SoundType.TouchSound );
        resultNameLabel.text = currentFurnitureManager.restaurantOrder.GetName();
        resultVisitButton.SetActive( currentFurnitureManager.restaurantOrder.userId > 0 && FriendManager.CheckFriendLevel() );
        // Snapshot of the cook exp per category before any of this result's exp is added.
        List<int> cookExpList = SaveData.instance.GetItemCityList(ORMAccessMst.MstItemCategory.cookExp);
        startExpList.Clear();
        lvList.Clear();
        newRecipeList.Clear();

        // Element i is shown only when the fortune type's int value equals i + 1, so element 0
        // belongs to type value 1; null entries are skipped.
        for (int i = 0, iMax = _fortuneTellingObjects.Length; i < iMax; i++)
        {
            if(_fortuneTellingObjects[i] == null)
            {
                continue;
            }
            _fortuneTellingObjects[i].SetActive((i + 1) == ((int)SaveData.instance.GetFortuneTellingType()));
        }

        // One slot for each of the six cook exp categories; category id c is stored at index c -
        // 1.
        List<int> addExpList = new List<int>();
        for( int i = 0; i < 6; i++ )
        {
            addExpList.Add( 0 );
        }

        int expCount = 0;
        int coinCount = 0;
        int coolTime = 0;

        for (
            int i = 0, iMax = furnitureManager.restaurantOrder.restaurantItemList.Count;
            i < iMax;
            i++
        )
        {
            // レシピ情報の取得
            Mst_Recipe recipe = SaveData.instance.GetRecipeFromItemId( furnitureManager.restaurantOrder.restaurantItemList[i].foodId );

            // 料理報酬経験値加算
            expCount += recipe.reward_user_exp;

            // 料理運勢でかつレベルがあれば、報酬追加
            if (SaveData.instance.GetFortuneTellingType() == FortuneTellingManager.Type.Study && !string.IsNullOrEmpty(recipe.need_level))
            {
                // Under the Study fortune, a dish with a need_level earns extra user exp of twice
                // its NeedLevel, e.g. NeedLevel 3 gives +6.
                expCount += recipe.NeedLevel * 2;
            }

            // 料理財布でお金ボーナス加算
            coinCount += recipe.reward_coin;
            if (SaveData.instance.GetFortuneTellingType() == FortuneTellingManager.Type.Money)
            {
                // Under the Money fortune, every dish gives a flat 200 extra coins, so a
                // three-dish order gains 600.
                coinCount += 200;
            }

            // The table's cool time is the sum of all dish cool times and is applied to the
            // building below.
            coolTime += recipe.cool_time;

            // reward_exp is a comma list of "category_exp" pairs, e.g. "2_10,5_4" adds 10 to index
            // 1 and 4 to index 4; pairs with category ids outside 1..6 or exp of 0 or less are
            // skipped.
            var rewardExpSplit = recipe.reward_exp.Split(',');
            for (int j = 0; j < rewardExpSplit.Length; j++)
            {
                var expSplit = rewardExpSplit[j].Split('_');
                int cookExpId = 0;
                int cookExp = 0;
                int.TryParse(expSplit[0], out cookExpId);
                int.TryParse(expSplit[1], out cookExp);
                if (cookExpId <= 0 || cookExpId > 6 || cookExp <= 0) { continue; }
                addExpList[cookExpId - 1] += cookExp;
            }
        }

        resultAnimalSprite.spriteName = "chara_" + currentFurnitureManager.restaurantOrder.hamsterId.ToString() + "_1";
        resultRewardObjects[0].SetActive(true);
        resultRewardLabels[0].text = "x" + coinCount.ToString();

        // The coin label takes the fortune colors only when the Money fortune raised the coins.
        if (SaveData.instance.GetFortuneTellingType() == FortuneTellingManager.Type.Money)
        {
            resultRewardLabels[0].color = _fortuneBaseColor;
            resultRewardLabels[0].effectColor = _fortuneEffectColor;
        }
        else
        {
            resultRewardLabels[0].color = _normalBaseColor;
            resultRewardLabels[0].effectColor = _normalEffectColor;
        }

        resultRewardObjects[1].SetActive(true);
        resultRewardLabels[1].text = "x" + expCount.ToString();

        // The user exp label takes the fortune colors only when the Study fortune raised the exp.
        if (SaveData.instance.GetFortuneTellingType() == FortuneTellingManager.Type.Study)
        {
            resultRewardLabels[1].color = _fortuneBaseColor;
            resultRewardLabels[1].effectColor = _fortuneEffectColor;
        }
        else
        {
            resultRewardLabels[1].color = _normalBaseColor;
            resultRewardLabels[1].effectColor = _normalEffectColor;
        }

        resultRewardObjects[2].SetActive( currentFurnitureManager.restaurantOrder.cheese > 0 );
        resultRewardLabels[2].text = "x" + currentFurnitureManager.restaurantOrder.cheese.ToString();
        resultRewardObjects[3].SetActive( currentFurnitureManager.restaurantOrder.expand > 0 );
        resultRewardLabels[3].text = "x1";
        resultExpandSprite.spriteName = "item_" + currentFurnitureManager.restaurantOrder.expand.ToString();
        resultAnimalSprite.spriteName = "chara_" + currentFurnitureManager.restaurantOrder.hamsterId.ToString() + "_1";
        resultRewardGrid.Reposition();

        // Coins go straight into save data; no animation is tied to them.
        SaveData.instance.data.coinNum += coinCount;

        // User exp is handed to the city level manager, which uses the same duration as the cook
        // exp gauges.
        CageWindowManager.Instance.cityLevelUpManager.AddExp( expCount, updateExpGaugeTime );

        // チーズならプラス
        SaveData.instance.data.diamondPoint += furnitureManager.restaurantOrder.restaurantItemList[0].rewardCheese;
        // かき氷機の拡張があったらプラス
        if( furnitureManager.restaurantOrder.restaurantItemList[0].rewardExpand > 0 )
        {
            // Cheese and expand rewards are read from the first item only, so the order must have
            // at least one item here.
            SaveData.instance.AddItemCity( ORMAccessMst.MstItemCategory.expand, furnitureManager.restaurantOrder.restaurantItemList[0].rewardExpand, 1, true );
        }

        // For each category, the starting exp and level are recorded and the gauge is drawn at its
        // start (e.g. 120 of 200 fills 0.6); the add labels are made clear so UpdateAddExp can
        // fade them in; then the added exp is saved.
        for (
            int i = 0, iMax = cookExpList.Count;
            i < iMax;
            i++
        )
        {
            startExpList.Add( cookExpList[i] );
            lvList.Add( SaveData.instance.GetLevelFromCookExp( startExpList[i] ) );

            cookExpGauges[i].fillAmount = ( float )startExpList[i] / ( float )lvList[i].nextLevel.cook_exp;
            cookExpLabels[i].text = "Lv." + lvList[i].currentLevel.id.ToString() + "  " + startExpList[i].ToString() + "/" + lvList[i].nextLevel.cook_exp.ToString();
            addExpLabels[i].text = addExpList[i] <= 0 ? string.Empty : "+" + addExpList[i].ToString();
            addExpLabels[i].color = Color.clear;
            levelUpObjects[i].SetActive( false );

            if( addExpList[i] > 0 )
            {
                SaveData.instance.AddItemCity( ORMAccessMst.MstItemCategory.cookExp, i+1, addExpList[i], true );
            }
        }

        // Reread after the additions above, so the list holds the post-reward values the gauges
        // animate toward.
        finishExpList = SaveData.instance.GetItemCityList(ORMAccessMst.MstItemCategory.cookExp);
        List<int> recipeList = SaveData.instance.GetItemCityList(ORMAccessMst.MstItemCategory.recipe);
        List<SaveData.Level> finishLvList = new List<SaveData.Level>();
        // Levels after the rewards, used only to decide which recipes have become reachable.
        for (
            int i = 0, iMax = finishExpList.Count;
            i < iMax;
            i++
        )
        {
            finishLvList.Add( SaveData.instance.GetLevelFromCookExp( finishExpList[i] ) );
        }

        List<Mst_Recipe> mstRecipeList = SaveData.instance.mstRecipeList;
        // A recipe is a candidate only if its id is inside the held recipe list and its entry
        // there is 0; its need_level pairs "category_level" must all be met, e.g. "1_3,4_2" needs
        // category 1 at level 3 or more and category 4 at level 2 or more, while category ids
        // outside 1..6 are ignored.
        for (
            int i = 0, iMax = mstRecipeList.Count;
            i < iMax;
            i++
        )
        {
            if (mstRecipeList[i] == null || recipeList.Count < mstRecipeList[i].id || recipeList[mstRecipeList[i].id - 1] != 0)
            {
                continue;
            }

            var parentNeedList = mstRecipeList[i].need_level.Split(',');

            bool available = true;
            for (int j = 0, jMax = parentNeedList.Length; j < jMax; j++)
            {
                var parentNeedSplit = parentNeedList[j].Split('_');
                int cookLevelId = 0;
                int cookLevel = 0;
                int.TryParse(parentNeedSplit[0], out cookLevelId);
                int.TryParse(parentNeedSplit[1], out cookLevel);
                if (cookLevelId <= 0 || cookLevelId > 6) { continue; }
                if (finishLvList[cookLevelId - 1].currentLevel.id < cookLevel)
                {
                    available = false;
                    break;
                }
            }

            if (available)
            {
                newRecipeList.Add(mstRecipeList[i]);
                SaveData.instance.AddItemCityNew(ORMAccessMst.MstItemCategory.recipe, mstRecipeList[i].id);
            }
        }

        // Pool items are cloned from the base under the same parent only when the pool is short;
        // extra items from earlier results are hidden below.
        for (int i = 0, iMax = newRecipeList.Count; i < iMax; i++)
        {
            if (newRecipeItemList.Count <= i)
            {
                NewRecipeItem obj = Instantiate(newRecipeItemBase);
                obj.transform.SetParent(newRecipeItemBase.transform.parent, false);
                newRecipeItemList.Add(obj);
            }
            newRecipeItemList[i].Initialize(newRecipeList[i]);
            newRecipeItemList[i].gameObject.SetActive(true);
        }
        for (int i = newRecipeList.Count, iMax = newRecipeItemList.Count; i < iMax; i++)
        {
            newRecipeItemList[i].gameObject.SetActive(false);
        }
        recipeGrid.Reposition();

        List<Tbl_User_Item> restaurantList = SaveData.instance.oRMAccess.GetDataItemList(ORMAccess.CategoryType.Restaurant);
        //今回のサービスが終わったraStateを最後にする
        visitorId = currentFurnitureManager.restaurantOrder.userId;
        // The server is told the order is finished only for real user visitors; the request is
        // started with no result handling here.
        if (visitorId > 0)
        {
            JsonOperation operation = JsonManager.Create(
                ObveZa.MonoBehaviour.WWW.Json.URL.FinishRestaurantOrder,
                new string[] { PostDeviceId, Global.deviceId, PostVisitorId, visitorId.ToString() }
            );
            operation.Start();
        }
        //raStateを取ってくる
        int raState = 0;
        // raState becomes the highest use_flag among restaurant rows, and this order's items are
        // set to one above it.
        for (int i = 0, iMax = restaurantList.Count; i < iMax; i++)
        {
            if (raState < restaurantList[i].use_flag)
            {
                raState = restaurantList[i].use_flag;
            }
        }
        SaveData.RestaurantOrder order = currentFurnitureManager.restaurantOrder;
        for (
            int i = 0, iMax = order.restaurantItemList.Count;
            i < iMax;
            i++
        )
        {
            order.restaurantItemList[i].useFlag = raState + 1;
        }
        // The order is saved with its new use flag before it is removed from the saved orders by
        // group id and detached from the table.
        order.SaveRestaurantOrder();
        SaveData.instance.RemoveRestaurantOrder(order.groupId);
        order = null;
        currentFurnitureManager.SetRestaurantOrder(null);

        // createNo is reset and the table's cool time starts full at the sum of dish cool times,
        // e.g. dishes of 60 and 90 give 150.
        currentFurnitureManager.buildingItem.createNo = 0;
        currentFurnitureManager.buildingItem.maxTime = coolTime;
        currentFurnitureManager.buildingItem.restTime = coolTime;
        currentFurnitureManager.buildingItem.SaveBuildingItem();

        //レストランのお客さんに料理を出す
        CityMissionManager.AddMissionProgress(CityMissionManager.MissionType.CustomerFood, 1);

        // The close button stays hidden until UpdateLevelObject finishes its animations.
        resultWindow.openFlag = true;
        buttonObject.gameObject.SetActive(false);
    }

    /// <summary>
    /// 結果ウィンドウが開き終わった時の処理
    /// </summary>
    public void OpenResultComplete()
    {
        // The animation counters are reset only here, so each opening of the result window replays
        // both animations from the start.
        updateAddExpCount = 0.0f;
        updateExpGaugeCount = 0.0f;
        StartCoroutine(UpdateLevelObject());
    }

    /// <summary>
    /// 経験値等の表示を更新
    /// </summary>
    private IEnumerator UpdateLevelObject()
    {
        // The steps run in order: the added exp labels fade in, then the gauges fill, and only
        // then do the recipe window and close button appear.
        yield return StartCoroutine(UpdateAddExp());
        MainManager.instance.PlaySound( MainManager.SoundType.ExpGauge );
        yield return StartCoroutine(UpdateExpGauge());

        OpenRecipeWindow();
        buttonObject.gameObject.SetActive(true);
        buttonObject.ResetToBeginning();
        buttonObject.PlayForward();

        yield break;
    }

    /// <summary>
    /// 加算経験値の表示を更新
    /// </summary>
    private IEnumerator UpdateAddExp()
    {
        // Label alpha goes from 0 to 1 as the elapsed time goes from 0 to updateAddExpTime; the
        // loop after it sets exact white because the last frame may end short of full.
        while (updateAddExpCount < updateAddExpTime)
        {
            updateAddExpCount += Time.deltaTime;
            for (
                int i = 0, iMax = addExpLabels.Length;
                i < iMax;
                i++
            )
            {
                addExpLabels[i].color = Color.Lerp(
                    new Color(1.0f, 1.0f, 1.0f, 0.0f),
                    Color.white,
                    updateAddExpCount / updateAddExpTime
                );
            }
            yield return null;
        }
        for (
        int i = 0, iMax = addExpLabels.Length;
           i < iMax;
           i++
       )
        {
            addExpLabels[i].color = Color.white;
        }

        yield break;
    }

    /// <summary>
    /// 経験値ゲージの表示を更新
    /// </summary>
    private IEnumerator UpdateExpGauge()
    {
        // Each frame the shown exp t is interpolated from start to finish, e.g. 150 to 250 passes
        // a threshold of 200 halfway through; the loop reads startExpList and lvList at every
        // index of addExpLabels, so those lists need at least that many entries.
        while (updateExpGaugeCount < updateExpGaugeTime)
        {
            updateExpGaugeCount += Time.deltaTime;
            for (
                int i = 0, iMax = addExpLabels.Length;
                i < iMax;
                i++
            )
            {
                float t = Mathf.Lerp(
                    ( float )startExpList[i],
                    ( float )finishExpList[i],
                    ( float )updateExpGaugeCount / updateExpGaugeTime
                );
                // When t passes the next threshold and the level is not already the last one, the
                // level is recomputed and the level-up object is toggled off and on so its effect
                // restarts.
                if( ( int )t >= lvList[i].nextLevel.cook_exp && lvList[i].nextLevel != lvList[i].currentLevel )
                {
                    lvList[i] = SaveData.instance.GetLevelFromCookExp( ( int )t );
                    levelUpObjects[i].SetActive(false);
                    levelUpObjects[i].SetActive(true);
                }
                cookExpGauges[i].fillAmount = t / lvList[i].nextLevel.cook_exp;
                cookExpLabels[i].text = "Lv." + lvList[i].currentLevel.id.ToString() + "  " + (( int )t).ToString() + "/" + lvList[i].nextLevel.cook_exp.ToString();
            }
            yield return null;
        }

        // After the loop, each gauge and label is set to its exact final exp, using the latest
        // level reached.
        for (
            int i = 0, iMax = cookExpLabels.Length;
            i < iMax;
            i++
        )
        {
            cookExpGauges[i].fillAmount = ( float )finishExpList[i] / ( float )lvList[i].nextLevel.cook_exp;
            cookExpLabels[i].text = "Lv." + lvList[i].currentLevel.id.ToString() + "  " + finishExpList[i].ToString() + "/" + lvList[i].nextLevel.cook_exp.ToString();
        }

        yield break;
    }

    /// <summary>
    /// 結果ウィンドウを閉じる
    /// </summary>
    public void CloseResult()
    {
        // Clears the table and visitor in the same way as CloseReady, so a new window can open.
        MainManager.instance.PlaySound( MainManager.SoundType.Receive );
        resultWindow.openFlag = false;
        currentFurnitureManager = null;
        visitorId = 0;
        CityTutorial.SetData(CityTutorial.Place.ShopTable, false);
    }

    /// <summary>
    /// 作ったレシピウィンドウを開く
    /// </summary>
    private void OpenRecipeWindow()
    {
        // The recipe window opens only when this result made new recipes available.
        if( newRecipeList.Count <= 0 ) { return; }
        recipeWindow.openFlag = true;
    }

    /// <summary>
    /// お客更新
    /// </summary>
    public void CreateOrder(FurnitureManager furnitureManager)
    {
        // A table already waiting for a response is not queued twice, and no orders are made in
        // visit mode.
        if( visitMode || tableList.Contains( furnitureManager ) ) { return; }
        tableList.Add( furnitureManager );

        JsonOperation operation = JsonManager.Create(
            ObveZa.MonoBehaviour.WWW.Json.URL.GetVisitor,
            new Action<JsonOperation>(SuccessGetVisitorInfo),
            new Action<JsonOperation>(FailedGetVisitorInfo),
            null,
            5f,
            new string[]{ PostDeviceId, Global.deviceId }
        );
        operation.Start();
    }

    /// <summary>
    /// フレンドが見つかった時の処理
    /// </summary>
    private void SuccessGetVisitorInfo(JsonOperation jo)
    {
        // Only the first friend entry is used; a missing or empty response falls back to a
        // generated guest.
        FriendManager.FriendInfoJson json = jo.GetJson<FriendManager.FriendInfoJson>();
        if(
            json == null ||
            json.friendInfo == null ||
            json.friendInfo.Count == 0
        )
        {
            FailedGetVisitorInfo(null);
            return;
        }
        CreateNewOrder(json.friendInfo[0].GetFriendName(), json.friendInfo[0].GetIconId(), json.friendInfo[0].friendId);
    }

    /// <summary>
    /// フレンドが見つからない時の処理
    /// </summary>
    private void FailedGetVisitorInfo(JsonOperation jo)
    {
        // jo is not read, and SuccessGetVisitorInfo passes null when it falls back to this method.
        string[] firstNameList = null;
        string[] secondNameList = null;
        if( LocalizationCustom.GetLanguage( LocalizationCustom.LocalizeType.Normal ) == "Japanese" )
        {
            firstNameList = defaultVisitorFirstNameJp;
            secondNameList = defaultVisitorSecondNameJp;
        }
        else
        {
            firstNameList = defaultVisitorFirstNameEn;
            secondNameList = defaultVisitorSecondNameEn;
        }
        // The guest's animal is chosen at random from cats with purchase 0; userId 0 marks the
        // guest as generated, which hides the visit button and skips the server finish call.
        List<Mst_Cat> catList = SaveData.instance.mst_catList;
        List<Mst_Cat> buyFreeList = new List<Mst_Cat>();
        for( int i = 0, iMax = catList.Count; i < iMax; i++ )
        {
            if( catList[i].purchase == 0 ) { buyFreeList.Add( catList[i] ); }
        }
        CreateNewOrder( firstNameList[UnityEngine.Random.Range( 0, firstNameList.Length )] + secondNameList[UnityEngine.Random.Range( 0, secondNameList.Length )], buyFreeList[UnityEngine.Random.Range( 0, buyFreeList.Count )].id, 0 );
    }

    /// <summary>
    /// 料理作成
    /// </summary>
    private void CreateNewOrder( string visitorName, int hamsterId, int userId )
    {
        // raStateを取ってくる
        List<Tbl_User_Item> usingList = SaveData.instance.oRMAccess.GetDataItemList(ORMAccess.CategoryType.Restaurant);
        // The new order's group number is one above the highest item_id among restaurant rows.
        int raState = 0;
        for (int i = 0, iMax = usingList.Count; i < iMax; i++)
        {
            if (raState < usingList[i].item_id)
            {
                raState = usingList[i].item_id;
            }
        }

        SaveData.Level level = SaveData.instance.GetLevel();
        // The number of dishes is drawn from the level's weighted order_num_rate and capped at the
        // number of menus with an id above 0.
        int orderCount = WeightString( level.currentLevel.order_num_rate );
        List<int> menuIdList = SaveData.instance.GetItemCityList(ORMAccessMst.MstItemCategory.menu);
        List<int> availableIdList = new List<int>();
        for (
            int i = 0, iMax = menuIdList.Count;
            i < iMax;
            i++
        )
        {
            if (menuIdList[i] > 0)
            {
                availableIdList.Add(menuIdList[i]);
            }
        }
        if (orderCount > availableIdList.Count)
        {
            orderCount = availableIdList.Count;
        }

        List<Mst_Recipe> orderRecipeList = new List<Mst_Recipe>();
        // Dishes are drawn without replacement, so one order never repeats a menu.
        for (int i = 0; i < orderCount; i++)
        {
            int targetCategory = UnityEngine.Random.Range( 0, availableIdList.Count );
            orderRecipeList.Add( SaveData.instance.GetRecipeFromId( availableIdList[targetCategory] ) );
            availableIdList.RemoveAt( targetCategory );
        }

        // コース順、IDでソート
        orderRecipeList.Sort(delegate (Mst_Recipe a, Mst_Recipe b)
        {
            // Dishes are ordered by cource_order, then by id, both ascending.
            if (a.cource_order < b.cource_order) { return -1; }
            else if (a.cource_order > b.cource_order) { return 1; }
            if (a.id < b.id) { return -1; }
            else if (a.id > b.id) { return 1; }
            return 0;
        });

        // A roll of 0..99 below CheeseRate (5) gives a 5% chance of the cheese reward.
        int animalExpand = 0;
        int rouletteResult = UnityEngine.Random.Range( 0, 100 );
        if( rouletteResult < CheeseRate ) { animalExpand = 1; }

        int expandItemId = 0;
        // The floor count picks the chance from expandDropRate, e.g. 3 floors gives index 2, which
        // is 250 out of 1000; when the roll succeeds, ExpandRate yields item 1 with weight 75 or
        // item 2 with weight 25.
        var compareNumber = SaveData.instance.GetExtensionFloorCount(visitMode);
        compareNumber--;
        if (compareNumber < 0)
        {
            compareNumber = 0;
        }
        else if (compareNumber > expandDropRate.Length - 1)
        {
            compareNumber = expandDropRate.Length - 1;
        }
        if (UnityEngine.Random.Range(0, 1000) < expandDropRate[compareNumber])
        {
            expandItemId = WeightString(ExpandRate);
        }


        // usingList is cleared and reused to hold the new rows, one for each dish, all placed on
        // the oldest queued table.
        usingList.Clear();
        for( int i = 0, iMax = orderRecipeList.Count; i < iMax; i++ )
        {
            usingList.Add(
                new Tbl_User_Item(
                    9,                                          //	ゲストの注文課題
                    raState + 1,                                //	注文グループ番号
                    0,                                          //	consume
                    tableList[0].buildingItem.itemNo,           //	ゲストがお皿を置く机ID
                    tableList[0].buildingItem.identityNo,       //	ゲストがお皿を置く机識別id
                    i,                                          //	順番id
                    hamsterId,                                  //	ハムスター種類id
                    orderRecipeList[i].item_id,                 //	料理id
                    0,                                          //	食べている？
                    orderRecipeList[i].eat_time,               //	食べ終わるまでの時間
                    animalExpand,                               //	チーズ
                    expandItemId,                               //	かき氷機増やす
                    userId,                                     //	ユーザーID
                    visitorName                                 //	ゲストの名前
                )
            );
        }

        // The rows are saved before being converted, so the order in memory matches what was
        // stored.
        SaveData.instance.oRMAccess.InsertItemList(usingList);
        // 注文リストを登録
        SaveData.RestaurantItem[] itemList = new SaveData.RestaurantItem[usingList.Count];
        // Each stored row is copied field by field into a RestaurantItem, keeping the same state
        // column order.
        for( int i = 0, iMax = itemList.Length; i < iMax; i++ )
        {
            itemList[i] = new SaveData.RestaurantItem(
                usingList[i].item_id,
                usingList[i].use_flag,
                usingList[i].state01,
                usingList[i].state02,
                usingList[i].state03,
                usingList[i].state04,
                usingList[i].state05,
                usingList[i].state06,
                usingList[i].state07,
                usingList[i].state08,
                usingList[i].state09,
                usingList[i].state10,
                usingList[i].name
            );
        }
        // The order is registered, given to the oldest queued table, and that table is then
        // removed from the queue.
        SaveData.RestaurantOrder restaurantOrder = new SaveData.RestaurantOrder( itemList );
        SaveData.instance.AddRestaurantOrder( restaurantOrder );
        tableList[0].SetRestaurantOrder(restaurantOrder);
        tableList.RemoveAt(0);
    }

    /// <summary>
    /// 重み付けをして一つ結果を返す
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    private int WeightString(string str)
    {
        // str is a comma list of "value_weight" pairs; a roll in [0, total weight) is matched
        // against the running total, e.g. "1_75,2_25" returns 1 for rolls 0..74 and 2 for 75..99;
        // if no running total exceeds the roll, 1 is returned.
        string[] split = str.Split(',');
        int[] num = new int[split.Length];
        int[] rate = new int[split.Length];
        for (
            int i = 0, iMax = split.Length;
            i < iMax;
            i++
        )
        {
            var splitSplit = split[i].Split('_');
            int.TryParse(splitSplit[0], out num[i]);
            int.TryParse(splitSplit[1], out rate[i]);
        }

        int sumRate = 0;
        for (
            int i = 0, iMax = rate.Length;
            i < iMax;
            i++
        )
        {
            sumRate += rate[i];
        }

        int random = UnityEngine.Random.Range( 0, sumRate );
        int tempSumRate = 0;
        for (
            int i = 0, iMax = rate.Length;
            i < iMax;
            i++
        )
        {
            tempSumRate += rate[i];
            if (random < tempSumRate)
            {
                return num[i];
            }
        }
        return 1;
    }

    /// <summary>
    /// ゲスト訪問処理の開始
    /// ゲストのID
    /// </summary>
    public void Visit()
    {
        // Only available while a window holds a real user visitor; visitorId is cleared when
        // either window closes.
        if( visitorId <= 0 ) { return; }
        PostManager.VisitFromUserId( visitorId );
    }
}
