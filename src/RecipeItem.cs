/*
 * Shows one recipe in a recipe list and starts cooking it in a kitchen. Init copies a recipe
 * record and save data into the sprites and labels, sets the locked and NEW states, and works out
 * the cooking time, which is shortened when the Work fortune is active. A tap goes through
 * SetCreateFood to the owning window. CheckMaterial tests whether the player has enough coins.
 * StartCreateFood spends the coins and writes the time, item and resident into the kitchen's saved
 * building record. Init must run first, because the other methods read the recipe and _createTime
 * that it stores.
 */
using UnityEngine;
using System;
using System.Linq;
//=============================================================================
/**
 *  @file   RecipeItem.cs
 */
//-----------------------------------------------------------------------------
/**
 *  @brief  レシピ
 */
//=============================================================================
public class RecipeItem : MonoBehaviour
{
    /// <summary>
    /// Set by the owner; SetCreateFood does nothing while this is null.
    /// </summary>
    [HideInInspector]
    public RecipeWindow recipeWindow = null;    //!< レシピウィンドウ

    //-------------------------------------------------------------------------
    // public 変数
    //-------------------------------------------------------------------------
    public bool isRelease { get; private set; }                         //!< 解放フラグ
    /// <summary>
    /// Taken from recipe.id at the start of Init, even when Init stops early.
    /// </summary>
    public int recipeNo = 0;                                            //!< レシピ番号

    //-------------------------------------------------------------------------
    // private 変数
    //-------------------------------------------------------------------------
    [SerializeField]
    private UILabel newLabel = null;
    public UISprite recipeItemSprite = null;                            //!< レシピアイテム画像
    public UILabel recipeNameLabel = null;                              //!< レシピ名ラベル
    public UILabel recipeHaveNumLabel = null;                           //!< レシピ所持数ラベル
    [SerializeField]
    private UILabel recipeTimeLabel = null;                             //!< レシピ時間ラベル
    [SerializeField]
    private UILabel recipeMoneyLabel = null;                            //!< レシピ費用ラベル
    public Mst_Recipe recipe = null;                                    //!< レシピ情報
    [SerializeField]
    private GameObject lockObject = null;                               //!< ロック画像
    [SerializeField]
    private BoxCollider boxCollider = null;                             //!< 当たりアルジェクト
    [SerializeField]
    private UISprite[] foodTypeIcons = null;                            //!< 料理種類アイコン
    [SerializeField]
    private UILabel[] foodLevelLabels = null;                           //!< 料理レベルラベル
    [SerializeField]
    private GameObject _fortuneTellingObject = null;                    //!< 占い中オブジェクト
    [SerializeField]
    private Color _normalBaseColor = Color.white;                       //!< 通常の基本色
    [SerializeField]
    private Color _normalEffectColor = Color.white;                     //!< 通常の効果色
    [SerializeField]
    private Color _fortuneBaseColor = Color.white;                      //!< 占い中の基本色
    [SerializeField]
    private Color _fortuneEffectColor = Color.white;                    //!< 占い中の効果色
    /// <summary>
    /// Cooking time from Init, possibly shortened; shown in minutes after dividing by 60, and
    /// stored as the kitchen's timer.
    /// </summary>
    private int _createTime = 0;                                        //!< 作成時間

    //=============================================================================
    // public メソッド
    //=============================================================================

    //-------------------------------------------------------------------------
    /**
     *  @brief  レシピ内容設定
     *  @param  recipe      レシピ情報
     *  @param  lockFlag    ロックフラグ
     *  @param  newFlag     NEWフラグ
     */
    //-------------------------------------------------------------------------
    public void Init(Mst_Recipe recipe, bool lockFlag, bool newFlag)
    {
        if(recipe != null)
        {
            recipeNo = recipe.id;
        }

        // Stopping here leaves recipe unset, so CheckMaterial then returns -1.
        if(SaveData.instance == null || SaveData.instance.mstRecipeList == null)
        {
            return;
        }

        // Hides the entry when its id is larger than the master list count: with 10 recipes, id 11
        // is hidden and id 10 is kept.
        if(SaveData.instance.mstRecipeList.Count < recipeNo)
        {
            gameObject.SetActive(false);
            return;
        }

        this.recipe = recipe;
        isRelease = !lockFlag;

        // Only the first comma-separated entry is used, split at the underscore into type and
        // level; "3_2,5_1" gives type 3 and level 2. The entry needs an underscore, or
        // foodLevels[1] does not exist.
        string[] foodLevels = recipe.need_level.Split(',')[0].Split('_');
        int foodType = 0, foodLevel = 0;

        // A failed parse leaves the value at 0.
        int.TryParse(foodLevels[0], out foodType);
        int.TryParse(foodLevels[1], out foodLevel);

        // アイコン画像設定
        for(int i = 0, n = foodTypeIcons.Length; i < n; i++)
        {
            // Every icon gets the same sprite, such as "food_type_3".
            foodTypeIcons[i].spriteName = "food_type_" + foodType;
        }

        // レベル
        for(int i = 0, n = foodLevelLabels.Length; i < n; i++)
        {
            foodLevelLabels[i].text = "Lv." + foodLevel;
        }

        // ロック処理
        lockObject.SetActive(lockFlag);
        // Turning off the collider keeps a locked entry from being tapped.
        boxCollider.enabled = !lockFlag;

        // NEW shows only when the entry is also unlocked.
        newLabel.gameObject.SetActive(newFlag && !lockFlag);
        
        recipeItemSprite.spriteName = "item_" + recipe.item_id;
        recipeNameLabel.text        = LocalizationCustom.Get(recipe.name, LocalizationCustom.LocalizeType.Normal);

        _createTime = recipe.time;
        // With the Work fortune, 150 is taken off per food level: time 1800 at level 2 becomes
        // 1800 - 300 = 1500. The fortune colours and marker show that the time was shortened.
        if(SaveData.instance.GetFortuneTellingType() == FortuneTellingManager.Type.Work)
        {
            // 仕事運占い効果を表示しておく
            _createTime -= (150 * foodLevel);
            _fortuneTellingObject.SetActive(true);
            recipeTimeLabel.color       = _fortuneBaseColor;
            recipeTimeLabel.effectColor = _fortuneEffectColor;
        }
        else
        {
            _fortuneTellingObject.SetActive(false);
            recipeTimeLabel.color       = _normalBaseColor;
            recipeTimeLabel.effectColor = _normalEffectColor;
        }
        // Integer division drops seconds: 1500 gives "25分" in Japanese or "25m" otherwise, and 90
        // gives 1.
        recipeTimeLabel.text        = _createTime / 60 + (LocalizationCustom.Japanese(LocalizationCustom.LocalizeType.Normal) ? "分" : "m");
        recipeMoneyLabel.text       = recipe.money.ToString();
        // Shows how many of the cooked food item the player owns, looked up by item_id in the food
        // category.
        recipeHaveNumLabel.text     = "x" + SaveData.instance.GetItemCityNum(ORMAccessMst.MstItemCategory.food, recipe.item_id);

        // newの設定
        if(newFlag)
        {
            // Clears the saved new mark for this recipe once it has been shown.
            SaveData.instance.ClearItemCityNew(ORMAccessMst.MstItemCategory.recipe, recipe.id);
        }
    }

    //-------------------------------------------------------------------------
    /**
     *  @brief  食材決定
     */
    //-------------------------------------------------------------------------
    public void SetCreateFood()
    {
        if(recipeWindow == null)
        {
            return;
        }
        recipeWindow.SetCreateFood(this);
    }

    //-------------------------------------------------------------------------
    /**
     *  @brief  素材チェック
     *  @retval 0:材料揃っている -1:コイン不足
     */
    //-------------------------------------------------------------------------
    public int CheckMaterial()
    {
        // -1 covers both a missing recipe and a coin shortage; only the shortage opens a window.
        if(recipe == null)
        {
            return (-1);
        }

        // Equal coins pass; only a strictly higher cost fails.
        if(recipe.money > SaveData.instance.data.coinNum)
        {
            if(CageWindowManager.Instance != null && CageWindowManager.Instance.buyCheckWindow != null)
            {
                CageWindowManager.Instance.buyCheckWindow.SetCurrencyType(BuyDiamondButton.CurrencyType.Coin);
                // Opens the coin purchase prompt through its message window's openFlag.
                CageWindowManager.Instance.buyCheckWindow.messageWindow.openFlag = true;
            }
            return (-1);
        }

        return 0;
    }

    //-------------------------------------------------------------------------
    /**
     *  @brief  料理生成開始
     *  @param  selectKitchen   厨房情報
     *  @param  animalData      住民情報
     */
    //-------------------------------------------------------------------------
    public void StartCreateFood(FurnitureManager selectKitchen, Tbl_User_Item animalData)
    {
        // コイン消費ミッション進捗
        DailyMissionManager.AddMissionProgress(DailyMissionManager.MissionType.UseCoin, recipe.money);

        // コイン減少
        SaveData.instance.data.coinNum -= recipe.money;

        // 建物情報
        SaveData.BuildingItem kitchen = SaveData.instance.GetBuildingItem(ORMAccess.CategoryType.Kitchen, selectKitchen.mstBuilding.id, selectKitchen.identityNo);
        // Mission progress and the coin cut above read recipe.money before this check, so call
        // this only after CheckMaterial returned 0. If no kitchen record is found, the coins are
        // still spent.
        if(kitchen != null && recipe != null)
        {
            // Max and rest both get the adjusted time, so the countdown starts full.
            kitchen.maxTime                 = _createTime;                       // 最大時間
            kitchen.restTime                = _createTime;                       // 残り時間
            kitchen.createNo                = recipe.item_id;                    // 作成アイテム
            kitchen.animalId                = animalData.item_id;                // 作成キャラ
            // The resident's state03 is stored as its identity number.
            kitchen.animalIdentityNo        = animalData.state03;                // 識別番号
            kitchen.SaveBuildingItem();
        }
    }

}
