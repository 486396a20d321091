/*
 * Drives one shop row, which shows either a master building or a random decoration seed.
 * SetBuilding fills the row from a master record, and InitSeed fills it with a seed drawn by
 * weighted random over the seeds still obtainable. OpenConfirmationWindow registers the row with
 * the shop window. SetPriceAndBuy then writes the price into the shared static BuyDiamondButton
 * item slot and checks currency. After that it either hands the item to CreateFurniture for
 * placement, hiding the shop off-screen, or opens the buy window directly. BuySuccess and
 * BuyCancel bring the shop back; BuySuccess also advances missions, orders and the seed cycle.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class ShopItem : MonoBehaviour
{
    public ShopWindow shopWindow;
    public BuyDiamondButton buyDiamondButton;
    [SerializeField]
    private BoxCollider buttonCollider;
    [SerializeField]
    private GameObject newReleaseObject;
    public GameObject soldOutObject;
    [SerializeField]
    private GameObject putOnFunction;
    [SerializeField]
    private GameObject soundFunction;
    [SerializeField]
    private UISprite createItemSprite;
    [SerializeField]
    private UILabel createNumLabel;
    [SerializeField]
    private UISprite payIcon;
    private int price = 0;
    /// <summary>
    /// 1 for a coin price and 0 otherwise; passed to CheckCurrency as the currency type.
    /// </summary>
    private int currencyType = 0;
    private Vector2 defaultSize = new Vector2(0, 0);
    private int catIconSize = 80;
    [SerializeField]
    private GameObject lockObject;
    [SerializeField]
    private UILabel unlockLevelLabel;
    [SerializeField]
    private GameObject tutorialFinger;    
    /// <summary>
    /// メーカー用フラグ
    /// </summary>
    public bool recipeFlag = false;
    [SerializeField]
    private UISprite recipeItemSprite;
    [SerializeField]
    private UILabel recipeMoneyLabel;
    [SerializeField]
    private UILabel recipeNameLabel;
    private bool coin = true;
    private string itemName = string.Empty;
    [SerializeField]
    private CreateFurniture createFurniture;
    [SerializeField]
    private ExtensionManager extensionManager;
    public bool continueFlag = false;           // キープボタンの監視用フラグ.

    /// <summary>
    /// True only after InitSeed and cleared by Init. It makes BuySuccess advance the seed counter,
    /// and it is passed to CreateFurniture and the confirmation window.
    /// </summary>
    private bool seedFlag;

    /// <summary>
    /// Each entry is id, building id, count and time. Ids are 1-based and equal list position plus
    /// one, which GetRandomDecorationSeedId relies on when reading saved counts. count is how many
    /// of that seed can be drawn before the cycle resets. time is in hours, converted by
    /// timeSecond.
    /// </summary>
    public static readonly List<DecorationSeed> DecorationSeedList = new List<DecorationSeed>()
    {
        new DecorationSeed(1, 41, 7, 1),
        new DecorationSeed(2, 35, 7, 1),
        new DecorationSeed(3, 36, 7, 1),
        new DecorationSeed(4, 267, 4, 3),
        new DecorationSeed(5, 268, 4, 3),
        new DecorationSeed(6, 269, 4, 3),
        new DecorationSeed(7, 270, 4, 3),
        new DecorationSeed(8, 37, 5, 6),
        new DecorationSeed(9, 38, 5, 6),
        new DecorationSeed(10, 43, 5, 6),
        new DecorationSeed(11, 44, 5, 6),
        new DecorationSeed(12, 39, 2, 9),
        new DecorationSeed(13, 40, 2, 9),
        new DecorationSeed(14, 42, 2, 9),
        new DecorationSeed(15, 59, 1, 12),      // 花壇
        new DecorationSeed(16, 113, 1, 12),     // 回転いす
        new DecorationSeed(17, 117, 1, 12),     // 噴水あり花壇(大)
        new DecorationSeed(18, 228, 1, 12),     // ミニ噴水
    };

    public ORMAccessMst.BuildingCategory buildingCategory { get; private set; }

    /// <summary>
    /// Returns before anything else when no buy button is set. Clearing seedFlag turns a row reused
    /// after InitSeed back into a building row.
    /// </summary>
    public void Init(Mst_Building mstShopItem, bool newRelease)
    {
        if (buyDiamondButton == null)
        {
            return;
        }
        if (newReleaseObject != null)
        {
            newReleaseObject.SetActive(newRelease);
        }

        seedFlag = false;

        SetBuilding(mstShopItem);
    }

    public Mst_Building building { get; private set; }
    /// <summary>
    /// アイテムの情報を反映． null で 非アクティブに.
    /// </summary>
    public void SetBuilding(Mst_Building building = null)
    {
        // Recipe rows ignore this call. A null building hides the row, and the building property
        // stays null.
        if (recipeFlag || SaveData.instance == null)
        {
            return;
        }

        this.building = building;

        if (building == null)
        {
            gameObject.SetActive(false);
            return;
        }

        // money_type 0 gives coin = true and currencyType 1, and money_type 1 gives coin = false
        // and currencyType 0. This keeps CheckCurrency in step with the currency written in
        // SetPriceAndBuy.
        currencyType = building.money_type == 1 ? 0 : 1;

        cityItemId = building.id;
        price = building.money;
        type = building.category;
        coin = building.money_type == 0;
        itemName = building.name;

        buttonCollider.enabled = true;

        // A category outside 1–4 leaves itemType and buildingCategory as they were from the
        // previous use of this row.
        switch (building.category)
        {
            case 1:        //レストラン。
                buyDiamondButton.itemType = BuyDiamondButton.ItemType.Kitchen;
                buildingCategory = ORMAccessMst.BuildingCategory.kitchen;
                break;

            case 2:          //机いす。
                buyDiamondButton.itemType = BuyDiamondButton.ItemType.Table;
                buildingCategory = ORMAccessMst.BuildingCategory.table;
                break;

            case 3:       //窓壁
                buyDiamondButton.itemType = BuyDiamondButton.ItemType.Obstacle;
                buildingCategory = ORMAccessMst.BuildingCategory.obstacle;
                break;

            case 4:      //観葉のよう。
                buyDiamondButton.itemType = BuyDiamondButton.ItemType.Decoration;
                buildingCategory = ORMAccessMst.BuildingCategory.decoration;
                break;
        }

        SetBuyButton();

        recipeItemSprite.spriteName = "building_" + cityItemId;
        recipeItemSprite.atlas = MainManager.instance.catAtlasList.GetBuildingAtlas(cityItemId);

        payIcon.spriteName = GetCreateItemSpriteName(coin);
        recipeMoneyLabel.text = string.Empty + price;
        SetItemName();

        createItemSprite.spriteName = "coin";
        createNumLabel.text = "+" + building.category; // マスタ内の category は、設置させると 加算される coin を持っている.

        // レベル指定
        var levelData = SaveData.instance.GetLevel();
        unlockLevelLabel.text = LocalizationCustom.Get("298") + building.release_lv;

        // Locked while release_lv exceeds the current level id. For example, release_lv 5 at level
        // 3 is locked and the label shows 5.
        lockObject.SetActive((building.release_lv > levelData.currentLevel.id));


        if (tutorialFinger != null)
        {
            tutorialFinger.SetActive(lockObject.activeSelf == false && CityTutorial.Tutorial);
        }

        // The button stays clickable only when it is unlocked.
        buttonCollider.enabled = lockObject.activeSelf == false && buttonCollider.enabled;

        // The two icons follow the master record: one when bottom is 1, the other when sound_id is
        // positive.
        putOnFunction.SetActive(building.bottom == 1);
        soundFunction.SetActive(building.sound_id > 0);

        continueFlag = false;
    }

    private string GetCreateItemSpriteName(bool coin)
    {
        return coin ? "coin" : "diamond";
    }

    /// <summary>
    /// ボタンの情報を更新．購入可能か．
    /// </summary>
    private void SetBuyButton()
    {
        if (buyDiamondButton != null)
        {
            buyDiamondButton.gameObject.SetActive(true);
        }
        if (soldOutObject != null)
        {
            soldOutObject.SetActive(false);
        }
    }

    /// <summary>
    /// メーカー行の購入アイコンの更新用
    /// </summary>
    private void SetMakerBuyButton()
    {
        if (recipeFlag == false && buttonCollider != null)
        {
            buttonCollider.enabled = (MainManager.instance.GetIdentityNo(ORMAccess.CategoryType.Table, cityItemId) == 0);
        }


        if (soldOutObject != null)
        {
            soldOutObject.SetActive(buttonCollider != null && buttonCollider.enabled == false);
        }
    }

    /// <summary>
    /// For a building row this is the master id; for a seed row it is the drawn seed's building id,
    /// or 0 when no seed remains.
    /// </summary>
    public int cityItemId { get; private set; }

    /// <summary>
    /// アイテムの種類設定. マスタの category　から引っ張ってくる．
    /// category と type (ここでのtype) は マスタのデザインが変わった（？）ので微妙に違う．
    /// </summary>
    public int type { get; private set; }

    public void SetItemName()
    {
        // Skips the label when no name has been set yet, leaving the old text.
        if (recipeNameLabel != null && itemName != string.Empty)
        {
            recipeNameLabel.text = LocalizationCustom.Get(itemName, LocalizationCustom.LocalizeType.Normal);
        }
    }

    /// <summary>
    /// 確認画面で作るボタンを押したとき、
    /// </summary>
    /// <param name="openCoinShop">Coin 所持量を見て、足りないときにショップ開くかどうか.（ステーション中心にダイヤ、ショップ、外観はfalse）</param>
    public void SetPriceAndBuy(bool openCoinShop, bool buyContinue = false, Vector3 prevPos = new Vector3(), bool limitWindowOpen = true, bool limitTrueShopWindowClose = false)
    {
        // The slot is written before CheckCurrency so that the buy window reads this row's price,
        // currency and id. Cast values: coin gives 1 and a non-coin price gives 0.
        int i = (int)buyDiamondButton.itemType;
        BuyDiamondButton.itemList[i].currency = (BuyDiamondButton.CurrencyType)(coin ? 1 : 0);
        BuyDiamondButton.itemList[i].itemPrice = price;
        BuyDiamondButton.itemList[i].addNum = cityItemId;

        // Stops when CheckCurrency returns false; openCoinShop is passed through to decide whether
        // the shop opens.
        if (buyDiamondButton.buyDiamondWindow.CheckCurrency(openCoinShop, (BuyDiamondButton.CurrencyType)currencyType, price) == false)
        {
            return;
        }

        if (recipeFlag == true)
        {
            //購入するときの処理
            buyDiamondButton.OpenBuyWindow();
            //レシピリスト更新。
            shopWindow.CreateShopitemList();

            shopWindow.confirmationWindow.openFlag = false;
            return;
        }

        //アイテム上限数を超えたか否かで処理を作る。
        //****************************描画アイテムをランダム配置する**************************************
        if (CreateFurniture.CheckLimit(this.buildingCategory, type) == false)
        {
            if (createFurniture != null)
            {
                // Converts between the two category enums by adding one to the building category's
                // numeric value.
                var categoryId = buildingCategory + 1;
                var identityNo = MainManager.instance.GetIdentityNo((ORMAccess.CategoryType)categoryId, cityItemId);
                                
                createFurniture.Create(this.buildingCategory, cityItemId, identityNo, this, buyContinue:buyContinue, prevPos:prevPos, seedFlag: seedFlag);
                
                // Hides the shop while the item is being placed; BuySuccess or BuyCancel shows it
                // again.
                SetShopWindow(false);
            }
        }
        else
        {
            //購入するときの処理
            buyDiamondButton.OpenBuyWindow();
            //レシピリスト更新。
            shopWindow.CreateShopitemList();

            shopWindow.confirmationWindow.openFlag = false;

            if (buildingCategory == ORMAccessMst.BuildingCategory.kitchen)
            { 
                CityMissionManager.AddMissionProgress(CityMissionManager.MissionType.BuyRestaurant, 1);
            }
            else if (buildingCategory == ORMAccessMst.BuildingCategory.decoration)
            {
                CityMissionManager.AddMissionProgress(CityMissionManager.MissionType.BuyDecoration, 1);
            }

            OrderManager.OrderAddProgress(OrderManager.OrderType.Funiture, 0, 1);
        }
    }

    /// <summary>
    /// 購入が完了した時の処理。
    /// </summary>
    public void BuySuccess()
    {
        //ShopWindowを開き、不透明度、コライダー適用
        SetShopWindow(true);

        //ダイヤのWindow(太字の方の)を閉じる(error:ダイヤ以外を買った時の切り替え感が弱い)
        buyDiamondButton.OpenBuyWindow();

        //次に、描画を担当として、アイテムの描画
        if (createFurniture != null)
        {
            // Marks the furniture just placed as in use.
            createFurniture.currentFurniture.SetUseItem(true);
        }

        // Unless the keep button is being tracked, the confirmation, message and new-item windows
        // close with no tween.
        if (continueFlag == false)
        {
            shopWindow.confirmationWindow.closeTweenType = MessageWindow.TweenType.None;
            shopWindow.confirmationWindow.openFlag = false;
            shopWindow.messageWindow.openFlag = false;

            shopWindow.newItemWindow.closeTweenType = MessageWindow.TweenType.None;
            shopWindow.newItemWindow.openTweenType = MessageWindow.TweenType.None;
            shopWindow.CloseNewItemWindow();
        }

        if (buildingCategory == ORMAccessMst.BuildingCategory.kitchen)
        {
            CityMissionManager.AddMissionProgress(CityMissionManager.MissionType.BuyRestaurant, 1);
        }
        else if (buildingCategory == ORMAccessMst.BuildingCategory.decoration)
        {
            CityMissionManager.AddMissionProgress(CityMissionManager.MissionType.BuyDecoration, 1);
        }

        // Only seed purchases move the seed cycle forward.
        if (seedFlag == true)
        {
            AddDecorationSeedCount(cityItemId);
        }

        CreateFurniture.AddFurnitureNum(buildingCategory, 1, createFurniture.currentFurniture);

        OrderManager.OrderAddProgress(OrderManager.OrderType.Funiture, 0, 1);
        CityTutorial.SetData(CityTutorial.Place.ToPuzzle, false);
    }

    /// <summary>
    /// 購入ウィンドウの購入キャンセルを押した時の処理
    /// </summary>
    public void BuyCancel()
    {
        shopWindow.confirmationWindow.closeTweenType = MessageWindow.TweenType.None;
        shopWindow.confirmationWindow.openFlag = false;

        SetShopWindow(true);
        shopWindow.CreateShopitemList();
    }

    /// <summary>
    /// 表示するのかどうか。
    /// </summary>
    /// <param name="acrive"></param>
    /// <param name="interior"></param>
    private void SetShopWindow(bool acrive, bool interior = false)
    {
        // Showing puts the shop back at the origin, re-enables its windows and always turns the
        // filter on. Hiding moves the shop 2000 units left and disables the windows; the filter is
        // turned off only when interior is true.
        if (acrive)
        {
            //表示する
            shopWindow.transform.localPosition = Vector3.zero;
            shopWindow.messageWindow.enabled = true;
            shopWindow.confirmationWindow.enabled = true;
            shopWindow.newItemWindow.enabled = true;

            shopWindow.messageWindow.fillter.SetActive(true);
        }
        else
        {
            //表示しない
            shopWindow.transform.localPosition = Vector3.left * 2000;

            shopWindow.messageWindow.enabled = false;
            shopWindow.confirmationWindow.enabled = false;
            shopWindow.newItemWindow.enabled = false;

            //外観を変更するとき、不透明度か有効にしないダイアログで使用する背後の黒いコライダーを解除する
            if (interior)
            {
                shopWindow.messageWindow.fillter.SetActive(false);
            }
        }
    }

    /// <summary>
    /// ShopWindowの確認画面を開く処理。
    /// メーカーのもの作る画面も開く処理。
    /// </summary>
    public void OpenConfirmationWindow()
    {
        if (shopWindow == null)
        {
            return;
        }
        // Registers this row so the shop window knows which item the confirmation acts on.
        shopWindow.currentShopItem = this;

        string textName = recipeNameLabel.text;
        //作る画面を開く
        shopWindow.OpenConfirmationWindow(recipeItemSprite, textName, recipeFlag, CreateFurniture.CheckLimit(buildingCategory, type), seedFlag);

    }

    public static DecorationSeed GetDecorationSeed(int id)
    {
        // Linear search by seed id; returns null when no entry matches.
        for (int i = 0, maxI = DecorationSeedList.Count; i < maxI; ++i)
        {
            if (DecorationSeedList[i].id == id)
            {
                return DecorationSeedList[i];
            }
        }

        return null;
    }
    public static DecorationSeed GetDecorationSeedFromBuildingId(int buildingId)
    {
        // Linear search by building id; returns null when the building is not a seed.
        for (int i = 0, maxI = DecorationSeedList.Count; i < maxI; ++i)
        {
            if (DecorationSeedList[i].buildingId == buildingId)
            {
                return DecorationSeedList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Fixed coin price of 2000 with currencyType 1, matching coin = true. The row gets the seed
    /// sprite from the shop atlas and is never locked.
    /// </summary>
    public void InitSeed()
    {
        seedFlag = true;

        building = null;
        currencyType = 1;
        cityItemId = GetRandomDecorationSeedId();
        price = 2000;
        type = 0;
        coin = true;
        itemName = LocalizationCustom.Get("bseed", LocalizationCustom.LocalizeType.Normal);

        buttonCollider.enabled = true;

        buyDiamondButton.itemType = BuyDiamondButton.ItemType.Decoration;
        buildingCategory = ORMAccessMst.BuildingCategory.decoration;

        SetBuyButton();

        recipeItemSprite.spriteName = "building_seed";
        recipeItemSprite.atlas = MainManager.instance.catAtlasList.shopAtlas;

        payIcon.spriteName = GetCreateItemSpriteName(coin);
        recipeMoneyLabel.text = string.Empty + price;
        SetItemName();
        
        createItemSprite.spriteName = "coin";
        createNumLabel.text = string.Empty;

        lockObject.SetActive(false);

        if (tutorialFinger != null)
        {
            tutorialFinger.SetActive(false);
        }

        buttonCollider.enabled = lockObject.activeSelf == false && buttonCollider.enabled;

        putOnFunction.SetActive(false);
        soundFunction.SetActive(false);

        continueFlag = false;
    }

    private int GetRandomDecorationSeedId()
    {
        // Each weight is the seed's count minus the number already obtained, clamped at 0. With no
        // weight left, 0 is returned.
        var seedNums = new int[DecorationSeedList.Count];

        var sum = 0;

        for (int i = 0, maxI = seedNums.Length; i < maxI; ++i)
        {
            var num = DecorationSeedList[i].count - SaveData.instance.GetItemCityNum(ORMAccessMst.MstItemCategory.decorationSeed, i + 1);
            if (num < 0)
            {
                num = 0;
            }
            seedNums[i] = num;
            sum += seedNums[i];
        }

        if (sum <= 0)
        {
            return 0;
        }

        var targetIndex = 0;

        // Unity's integer Random.Range excludes the upper bound. For example, with weights [2,0,3]
        // the sum is 5 and r lies in 0–4. For r = 3: it is not below 2, so r becomes 1; it is not
        // below 0, so it stays 1; it is below 3, so seed id 3 is picked and its building id is
        // returned.
        sum = Random.Range(0, sum);

        for (int i = 0, maxI = seedNums.Length; i < maxI; ++i)
        {
            if (sum < seedNums[i])
            {
                var seed = GetDecorationSeed(i + 1);
                if (seed != null)
                {
                    targetIndex = seed.buildingId;
                }
                break;
            }
            else
            {
                sum -= seedNums[i];
            }
        }

        return targetIndex;
    }

    /// <summary>
    /// Adds one to the seed's obtained count, saves it and sends it. Once this seed reaches its
    /// count, it checks whether every seed has reached its count, which requires one saved entry
    /// per seed. If they all have, it zeroes the entries of the returned list and saves, which
    /// starts a new cycle.
    /// </summary>
    private void AddDecorationSeedCount(int itemId)
    {
        var seed = GetDecorationSeedFromBuildingId(itemId);
        if (seed == null)
        {
            return;
        }

        var num = SaveData.instance.GetItemCityNum(ORMAccessMst.MstItemCategory.decorationSeed, seed.id);
        ++num;

        SaveData.instance.SetItemCity(ORMAccessMst.MstItemCategory.decorationSeed, seed.id, num, true);
        BuyDiamondWindow.SendUserItemsData(102, itemId, num, 0, 0, 0, 0, SaveData.instance.data.coinNum, SaveData.instance.data.diamondPoint);

        if (num >= seed.count)
        {
            var numbers = SaveData.instance.GetItemCityList(ORMAccessMst.MstItemCategory.decorationSeed);
            if (numbers.Count != DecorationSeedList.Count)
            {
                return;
            }
            for (int i = 0, maxI = numbers.Count; i < maxI; ++i)
            {
                if (numbers[i] < DecorationSeedList[i].count)
                {
                    return;
                }
            }

            for (int i = 0, maxI = numbers.Count; i < maxI; ++i)
            {
                numbers[i] = 0;
            }

            SaveData.instance.SaveItemCityList(ORMAccessMst.MstItemCategory.decorationSeed);
        }
    }

    public class DecorationSeed
    {
        public int id;
        public int buildingId;
        public int count;
        public int time;

        public DecorationSeed(int id, int buildingId, int count, int time)
        {
            this.id = id;
            this.buildingId = buildingId;
            this.count = count;
            this.time = time;
        }

        /// <summary>
        /// Hours to seconds; for example, time 3 gives 10800.
        /// </summary>
        public int timeSecond { get { return time * 60 * 60; } }
    }
};
