/*
 * Runs the sale event in the city scene. Start hides the sale area, records whether the server's
 * sale list has changed, and Update shows the merchant once a list is loaded and the player level
 * is high enough. Click fetches the list again, fades into the sale area and fills the product
 * slots. SelectExhibitionSale fills a confirmation window for one sale. ClickBuy checks funds and
 * fades into CreateFurniture, which spawns the set's decorations as one group. UpdateMove,
 * ReverseWork, CancelWork and FinishWork then move, flip, drop or commit that group, and
 * FinishWork also charges the price.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 即売会管理.
/// </summary>
public class ExhibitionSaleManager : MonoBehaviour
{
    #region プロパティ
    /// <summary>
    /// Backed by PlayerPrefs under oldMarketDataKey, so the last seen sale id list survives
    /// restarts; the getter returns an empty string until something has been stored.
    /// </summary>
    private string oldMarketData
    {
        get { return PlayerPrefs.GetString(oldMarketDataKey, string.Empty); }
        set
        {
            // Empty or null values are ignored, so once an id list has been saved it can only be
            // replaced by another non-empty list, never cleared.
            if (!string.IsNullOrEmpty(value))
            {
                PlayerPrefs.SetString(oldMarketDataKey, value);
            }
        }
    }
    #endregion
    /// <summary>
    /// 即売会のデータ
    /// </summary>
    [Serializable]
    public class ExhibitionSaleDto
    {
        public int id;                  // id
        public string nameJp;           // 名前（日本語）
        public string nameEn;           // 名前（英語)
        public string textJp;           // テキスト（日本語）
        public string textEn;           // テキスト（英語)
        /// <summary>
        /// A comma-separated list of entries of the form mstId_pos1_pos2_r, parsed by
        /// SelectExhibitionSale and CreateFurniture; entries with fewer than four underscore parts
        /// are skipped.
        /// </summary>
        public string data;             // データ
        public int coin;                // コイン
        public int diamond;             // ダイヤ
        /// <summary>
        /// SuccessClick takes the largest needVer across the whole list and opens the update window
        /// instead of the sale area when it exceeds 37.
        /// </summary>
        public int needVer;             // 対応バージョン
        /// <summary>
        /// Only the value 1 shows the soon-change marker in the confirmation window.
        /// </summary>
        public int soonChange;          // 近々変わるかどうか

        public ExhibitionSaleDto() { }

        public ExhibitionSaleDto(int id, string nameJp, string nameEn,  string data, int coin, int diamond, int needVer)
        {
            this.id = id;
            this.nameJp = nameJp;
            this.nameEn = nameEn;
            this.data = data;
            this.coin = coin;
            this.diamond = diamond;
            this.needVer = needVer;
        }

        /// <summary>
        /// When the localized name is missing, it falls back to a fixed default name for the
        /// current language, so the label is never empty.
        /// </summary>
        public string GetName()
        {
            if (LocalizationCustom.Japanese(LocalizationCustom.LocalizeType.Normal, false))
            {
                return string.IsNullOrEmpty(nameJp) ? "装飾品セット" : nameJp;
            }
            
            return string.IsNullOrEmpty(nameEn) ? "Decoration set" : nameEn;
        }

        /// <summary>
        /// No fallback here, unlike GetName: a missing text for the active language is returned as
        /// is.
        /// </summary>
        public string GetText()
        {
            if (LocalizationCustom.Japanese(LocalizationCustom.LocalizeType.Normal, false))
            {
                return textJp;
            }

            return textEn;
        }
    }

    [Serializable]
    public class ExhibitionSaleJson
    {
        /// <summary>
        /// Deserialization target for the GetExhibitionSale response; starting with an empty list
        /// means a missing field gives Count 0, not null.
        /// </summary>
        public List<ExhibitionSaleDto> exhibitionSale
            = new List<ExhibitionSaleDto>();
    }
    
    [Serializable]
    public class FurnitureData
    {
        /// <summary>
        /// The spawned decoration instance that this entry moves, flips, cancels or commits.
        /// </summary>
        public FurnitureManager furnitureManager;
        /// <summary>
        /// Grid offsets stored already reduced by one, so a data value of 1 means no offset from
        /// the anchor point; ReverseWork swaps pos1 and pos2.
        /// </summary>
        public int pos1;
        public int pos2;
        public bool r;              //左に向くかどうか

        public FurnitureData(FurnitureManager furnitureManager, int pos1, int pos2, bool r)
        {
            this.furnitureManager = furnitureManager;
            this.pos1 = pos1;
            this.pos2 = pos2;
            this.r = r;
        }
    }

    /// <summary>
    /// 即売会商人の開放に必要なレベル.
    /// </summary>
    public const int NeedLevel = 6;

    /// <summary>
    /// インスタンス.
    /// </summary>
    public static ExhibitionSaleManager Instance = null;
    
    /// <summary>
    /// 動かせるか.
    /// </summary>
    public static bool IsMove = false;

    /// <summary>
    /// 通信中.
    /// </summary>
    private bool _isConnect = false;

    /// <summary>
    /// 訪問モード.
    /// </summary>
    private bool _visitMode = false;
    
    /// <summary>
    /// 即売会リスト.
    /// </summary>
    private List<ExhibitionSaleDto> _exhibitionSaleList = null;

    /// <summary>
    /// 即売会商人オブジェクト.
    /// </summary>
    [SerializeField]
    private GameObject _merchantObject;

    /// <summary>
    /// アップデートウィンドウ.
    /// </summary>
    [SerializeField]
    private MessageWindow _updateWindow;

    /// <summary>
    /// 即売会の商品.
    /// </summary>
    [SerializeField]
    private ExhibisionSaleProduct[] _exhibisionSaleProducts;

    /// <summary>
    /// 通信エラーメッセージ.
    /// </summary>
    [SerializeField]
    private MessageWindow _failureWindow;

    /// <summary>
    /// フェードパネル.
    /// </summary>
    [SerializeField]
    private UIPanel _fadePanel;
    
    /// <summary>
    /// フェードのMiddleアクション.
    /// </summary>
    private Action _fadeMiddleAction = null;

    /// <summary>
    /// フェードに掛けた時間.
    /// </summary>
    private float _fadeCount = 0f;
    
    /// <summary>
    /// フェードに掛ける時間.
    /// </summary>
    private const float fadeTime = 0.5f;

    /// <summary>
    /// 街のカメラ.
    /// </summary>
    [SerializeField]
    private Camera _cityCamera;

    /// <summary>
    /// 街のタッチ.
    /// </summary>
    [SerializeField]
    private TouchMove _cityTouchMove;

    /// <summary>
    /// 街のゲームオブジェクト.
    /// </summary>
    [SerializeField]
    private GameObject _cityGameObject;

    /// <summary>
    /// 街のフッター.
    /// </summary>
    [SerializeField]
    private GameObject _cityFooter;

    /// <summary>
    /// 即売会場のコリジョン.
    /// </summary>
    [SerializeField]
    private GameObject _exhibitionSaleCollision;

    /// <summary>
    /// 即売会場のカメラ.
    /// </summary>
    [SerializeField]
    private Camera _exhibitionCamera;

    /// <summary>
    /// 即売会場のタッチ.
    /// </summary>
    [SerializeField]
    private TouchMoveExhibitionSale _exhibitionTouchMove;

    /// <summary>
    /// 即売会場のゲームオブジェクト.
    /// </summary>
    [SerializeField]
    private GameObject _exhibitionGameObject;

    /// <summary>
    /// 即売会場のUI.
    /// </summary>
    [SerializeField]
    private GameObject _exhibitionUI;

    /// <summary>
    /// 確認画面.
    /// </summary>
    [SerializeField]
    private MessageWindow _confirmationWindow;

    /// <summary>
    /// 確認画面の名前.
    /// </summary>
    [SerializeField]
    private UILabel _nameLabel;

    /// <summary>
    /// 確認画面の建築物.
    /// </summary>
    [SerializeField]
    private BuildingItem _buildingItemBase;

    /// <summary>
    /// 確認画面の建築物のグリッド.
    /// </summary>
    [SerializeField]
    private UIGrid _buildingItemGrid;

    /// <summary>
    /// 確認画面の変わる前のコインオブジェクト.
    /// </summary>
    [SerializeField]
    private GameObject _coinBeforeObject;
    
    /// <summary>
    /// 確認画面の変わる前のコインラベル.
    /// </summary>
    [SerializeField]
    private UILabel _coinBeforeLabel;

    /// <summary>
    /// 確認画面の変わった後のコインオブジェクト.
    /// </summary>
    [SerializeField]
    private GameObject _coinAfterObject;
    
    /// <summary>
    /// 確認画面の変わった後のコインラベル.
    /// </summary>
    [SerializeField]
    private UILabel _coinAfterLabel;
    
    /// <summary>
    /// 確認画面の変わる前のダイヤオブジェクト.
    /// </summary>
    [SerializeField]
    private GameObject _diamondBeforeObject;
    
    /// <summary>
    /// 確認画面の変わる前のダイヤラベル.
    /// </summary>
    [SerializeField]
    private UILabel _diamondBeforeLabel;
    
    /// <summary>
    /// 確認画面の変わった後のダイヤオブジェクト.
    /// </summary>
    [SerializeField]
    private GameObject _diamondAfterObject;
    
    /// <summary>
    /// 確認画面の変わった後のダイヤラベル.
    /// </summary>
    [SerializeField]
    private UILabel _diamondAfterLabel;

    /// <summary>
    /// 確認画面の変わる前のグリッド.
    /// </summary>
    [SerializeField]
    private UIGrid _beforeObjectGrid;

    /// <summary>
    /// 確認画面の変わった後のグリッド.
    /// </summary>
    [SerializeField]
    private UIGrid _afterObjectGrid;

    /// <summary>
    /// 確認画面の文章.
    /// </summary>
    [SerializeField]
    private UILabel _textLabel;

    /// <summary>
    /// 確認画面の近々変わる表示.
    /// </summary>
    [SerializeField]
    private GameObject _soonChangeObject;

    /// <summary>
    /// ダイヤ購入ウィンドウ.
    /// </summary>
    [SerializeField]
    private BuyDiamondWindow _buyDiamondWindow;

    /// <summary>
    /// 現在選択している即売会.
    /// </summary>
    private ExhibitionSaleDto _currentExhibitionSaleDto = null;

    /// <summary>
    /// 建築物.
    /// </summary>
    [SerializeField]
    private FurnitureManager _decorationBase;

    /// <summary>
    /// 古いマーケットデータのキー.
    /// </summary>
    private const string oldMarketDataKey = "ExhibitionSaleManager.oldMarketDataKey";
    
    /// <summary>
    /// 最後のワールド位置.
    /// </summary>
    private Vector3 lastPosWorld;
    
    /// <summary>
    /// 家具.
    /// </summary>
    private List<FurnitureData> _furnitureDataList = new List<FurnitureData>();
    
    /// <summary>
    /// 建築物.
    /// </summary>
    private List<BuildingItem> _buildingItemList = new List<BuildingItem>();
    
    /// <summary>
    /// 即売会リスト.
    /// </summary>
    private List<ExhibitionSaleDto> _exhibitionSaleListTemp = new List<ExhibitionSaleDto>
    {
        new ExhibitionSaleDto(1, "路地裏セット", "Alley Set", "342_1_2_0,91_2_1_0,209_1_1_1", 10, 10, 10),
        new ExhibitionSaleDto(2, "街並みセット", "Townscape Set", "343_1_1_1,90_1_2_0,139_2_1_1", 10, 10, 10),
        new ExhibitionSaleDto(3, "中国酒屋セット", "Chinese liquor store Set", "344_2_1_0,96_1_1_0,65_1_2_0", 10, 10, 10),
        new ExhibitionSaleDto(4, "祝１年記念セット", "Oriental Set", "360_1_1_0,357_2_1_0,359_2_2_0", 10, 10, 10),
    };
    
    #region パラメータ定義
    /// <summary>
    /// Form field names posted with every request: deviceId to both endpoints, and the other four
    /// only to the history endpoint.
    /// </summary>
    private const string PostDeviceId = "deviceId";
    private const string PostCategory = "category";
    private const string PostMstId = "mstId";
    private const string PostUseCoin = "useCoin";
    private const string PostUseDiamond = "useDiamond";
    #endregion

    /// <summary>
    /// Publishes the singleton and puts both views into the city state: the city camera and touch
    /// are on, and the sale area's camera, touch, objects and UI are off. UpdateFade relies on this
    /// starting state because it toggles each flag.
    /// </summary>
    void Start()
    {
        // 即売会場
        Instance = this;

        IsMove = false;

        // 街がメイン
        _cityCamera.enabled = true;
        _cityTouchMove.stop = false;
        _cityGameObject.SetActive(true);

        // 即売会場表示しない
        _exhibitionSaleCollision.SetActive(false);
        _exhibitionCamera.enabled = false;
        _exhibitionTouchMove.stop = true;
        _exhibitionGameObject.SetActive(false);
        _exhibitionUI.SetActive(false);

        // In visit mode the merchant is hidden and no list is fetched, and Update and Click both
        // return early, so the sale area cannot be entered.
        _visitMode = PostManager.VisitMode;
        if (_visitMode)
        {
            _merchantObject.SetActive(false);
        }
        else
        {
            // Set before the request so that Click ignores taps while this first fetch is in
            // flight; both callbacks clear it.
            _isConnect = true;

            // APIに投げる
            var jo = Cross.JsonManager.Create(
                ObveZa.MonoBehaviour.WWW.Json.URL.GetExhibitionSale,
                SuccessStartGetExhibitionSale,
                r =>
                {
                    _isConnect = false;
                }, null, PostDeviceId, Global.deviceId);
            // On failure only the flag is reset; _exhibitionSaleList stays null, so Update keeps
            // the merchant hidden.
            jo.Start();
        }
    }

    /// <summary>
    /// Keeps the fetched list and builds a signature string from its ids. When the signature
    /// differs from the stored one, it saves the new signature and raises the NEW flag for the
    /// market.
    /// </summary>
    private void SuccessStartGetExhibitionSale(Cross.JsonOperation jo)
    {
        _isConnect = false;
        var exhibitionSaleJson = jo.GetJson<ExhibitionSaleJson>();
        if (exhibitionSaleJson != null && exhibitionSaleJson.exhibitionSale != null
            && exhibitionSaleJson.exhibitionSale.Count > 0)
        {
            // Replaced only when the response has at least one entry, so an empty response keeps
            // the list null and the merchant hidden.
            _exhibitionSaleList = exhibitionSaleJson.exhibitionSale;

            // 即売会のIDを連結
            string idStr = string.Empty;
            // Joins the ids with underscores and skips null entries. For example, ids 3, 5 and 8
            // give "3_5_8"; order matters, so the same ids in another order also count as a
            // change.
            for (int i = 0, count = _exhibitionSaleList.Count; i < count; i++)
            {
                if (_exhibitionSaleList[i] == null)
                {
                    continue;
                }

                if (!string.IsNullOrEmpty(idStr))
                {
                    idStr += "_";
                }
                idStr += _exhibitionSaleList[i].id.ToString();
            }

            // Comparing against the stored signature means the NEW flag is raised once for each
            // distinct list, not on every launch.
            if (!string.IsNullOrEmpty(idStr) && oldMarketData != idStr)
            {
                oldMarketData = idStr;

                // 「新しいアイテム（NEW）アイテム出現」するような仕様　デフォルトでONとする
                SaveData.instance.data.NewMarketFlag = true;
            }
        }

    }

    /// <summary>
    /// 即売会のレベルをチェック
    /// </summary>
    /// <returns></returns>
    public static bool CheckExhibitionSaleLevel()
    {
        // Returns true from level 6 (NeedLevel) upward; for example, level 5 gives false and level
        // 6 gives true.
        var currentLevel = SaveData.instance.GetCurrentLevelNum();
        if (currentLevel < NeedLevel)
        {
            return false;
        }

        return true;
    }

    void Update()
    {
        // Visit mode hid the merchant in Start; returning here keeps it hidden.
        if (_visitMode)
        {
            return;
        }

        // Evaluated every frame, so the merchant appears as soon as the first fetch succeeds or
        // the player reaches the required level.
        _merchantObject.SetActive(_exhibitionSaleList != null && CheckExhibitionSaleLevel());
    }

    /// <summary>
    /// 即売会場.
    /// </summary>
    public void Click()
    {
        // _isConnect blocks a second request while one is pending, which stops double taps from
        // starting two fades.
        if (_isConnect ||_visitMode)
        {
            return;
        }

        _isConnect = true;

        // APIに投げる
        var jo = Cross.JsonManager.Create(
            ObveZa.MonoBehaviour.WWW.Json.URL.GetExhibitionSale,
            SuccessClick,
            FailureClick, null, PostDeviceId, Global.deviceId);
        jo.Start();
    }
    
    /// <summary>
    /// Refreshes the list from the response if it has entries; otherwise it keeps the list from the
    /// earlier fetch. It then decides between the update window and entering the sale area.
    /// </summary>
    private void SuccessClick(Cross.JsonOperation jo)
    {
        _isConnect = false;
        ExhibitionSaleJson exhibitionSaleJson = null;
        if (jo != null)
        {
            exhibitionSaleJson = jo.GetJson<ExhibitionSaleJson>();
        }

        if (exhibitionSaleJson != null && exhibitionSaleJson.exhibitionSale != null
            && exhibitionSaleJson.exhibitionSale.Count > 0)
        {
            _exhibitionSaleList = exhibitionSaleJson.exhibitionSale;
        }

        // Tracks the highest needVer over all entries. Starting at 0 means a list whose entries
        // all have needVer 0 or below always passes the check.
        int needVer = 0;

        // アップデートが必要かどうか
        for (int i = 0, count = _exhibitionSaleList.Count; i < count; i++)
        {
            if (needVer < _exhibitionSaleList[i].needVer)
            {
                needVer = _exhibitionSaleList[i].needVer;
            }
        }

        // With entries whose needVer values are 10, 40 and 12, the maximum is 40, which is greater
        // than 37, so the update window opens and the sale area is not entered.
        if (needVer > 37)
        {
            _updateWindow.openFlag = true;
            return;
        }

        // CreateExhibisionSaleProduct runs in the middle of the fade, while the panel is fully
        // opaque, so the slots are filled before the sale area becomes visible.
        StartFade(CreateExhibisionSaleProduct);
    }

    /// <summary>
    /// 即売会の商品を作成.
    /// </summary>
    private void CreateExhibisionSaleProduct()
    {
        // Entering the sale area clears the NEW flag that SuccessStartGetExhibitionSale raises.
        SaveData.instance.data.NewMarketFlag = false;

        // Slots are filled in list order, and slots beyond the list length are removed. For
        // example, with 3 sales and 5 slots, slots 0 to 2 are initialized and slots 3 and 4 are
        // deleted. Sales beyond the slot count are not shown.
        for (int i = 0, count = _exhibisionSaleProducts.Length; i < count; i++)
        {
            if (_exhibitionSaleList.Count > i)
            {
                _exhibisionSaleProducts[i].Initialize(_exhibitionSaleList[i]);
            }
            else
            {
                _exhibisionSaleProducts[i].Delete();
            }
        }

        // Logs entry into the sale area as history category 1, with no sale id and no cost.
        SendHistory(1, 0, 0, 0);
    }

    /// <summary>
    /// ストアへ遷移する.
    /// </summary>
    public void OpenStore()
    {
        Application.OpenURL(ObveZa.MonoBehaviour.WWW.Json.URL.StoreURL);
    }

    /// <summary>
    /// Only clears the busy flag and shows the error window; the view stays in the city.
    /// </summary>
    private void FailureClick(Cross.JsonOperation jo)
    {
        _isConnect = false;
        _failureWindow.openFlag = true;
    }

    /// <summary>
    /// フェード開始.
    /// </summary>
    /// <param name="fadeMiddleAction">フェード中間アクション.</param>
    private void StartFade(Action fadeMiddleAction)
    {
        // The action is stored in a field and read at the midpoint of UpdateFade. Starting a
        // second fade before the first reaches its midpoint would replace it.
        _fadeMiddleAction = fadeMiddleAction;
        StartCoroutine(UpdateFade());
    }

    /// <summary>
    /// フェード更新.
    /// </summary>
    private IEnumerator UpdateFade()
    {
        // Activates the panel for the whole transition and hides it again at the end, so it only
        // covers the screen while a fade is running.
        _fadePanel.gameObject.SetActive(true);
        // FadeOut and FadeIn both add to the shared _fadeCount, so it must be reset to zero before
        // each half.
        _fadeCount = 0f;

        // フェードアウト
        yield return FadeOut();
        
        // 切り替え
        _cityCamera.enabled = !_cityCamera.enabled;
        // Every view flag is inverted, not set, so the same coroutine enters the sale area from
        // the city and returns from it. The Start state must therefore have the city and the sale
        // area in opposite states.
        _cityTouchMove.stop = !_cityTouchMove.stop;
        _cityFooter.SetActive(!_cityFooter.activeSelf);
        
        // The sale area's collision object is switched together with the view, so it is only
        // active while the sale area is shown.
        _exhibitionSaleCollision.SetActive(!_exhibitionSaleCollision.activeSelf);
        _exhibitionCamera.enabled = !_exhibitionCamera.enabled;
        _exhibitionTouchMove.stop = !_exhibitionTouchMove.stop;
        _exhibitionGameObject.SetActive(!_exhibitionGameObject.activeSelf);
        _exhibitionUI.SetActive(!_exhibitionUI.activeSelf);

        // デフォルトに戻す
        _cityTouchMove.SetDefault();
        // Both touch controllers are reset on every switch, so each view starts from its default
        // state when it is shown again.
        _exhibitionTouchMove.SetDefault();
        // Runs while the screen is fully covered, so any UI changes it makes are hidden. ClickBack
        // passes null and only switches views.
        if(_fadeMiddleAction != null)
        {
            _fadeMiddleAction();
        }
        

        // Resets the shared counter before FadeIn; otherwise FadeIn would start at 0.5 seconds and
        // finish at once.
        _fadeCount = 0f;

        // フェードイン
        yield return FadeIn();

        _fadePanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// フェードアウト.
    /// </summary>
    private IEnumerator FadeOut()
    {
        // Raises alpha from 0 to 1 over fadeTime (0.5 seconds). For example, after 0.25 seconds of
        // frame time, 0.25 / 0.5 gives an alpha of 0.5.
        while (true)
        {
            _fadeCount += Time.deltaTime;
            
            _fadePanel.alpha = Mathf.Lerp(0f, 1f, _fadeCount / fadeTime);

            if (_fadeCount >= fadeTime)
            {
                break;
            }

            yield return null;
        }

        // Forces full opacity, so the switch happens behind a fully covered screen even if the
        // last frame overshot.
        _fadePanel.alpha = 1f;
    }
    
    /// <summary>
    /// フェードイン.
    /// </summary>
    private IEnumerator FadeIn()
    {
        // Mirror of FadeOut: alpha drops from 1 to 0 over 0.5 seconds, so at 0.4 seconds it is
        // 0.2.
        while (true)
        {
            _fadeCount += Time.deltaTime;
            
            _fadePanel.alpha = Mathf.Lerp(1f, 0f, _fadeCount / fadeTime);

            if (_fadeCount >= fadeTime)
            {
                break;
            }

            yield return null;
        }

        // Forces full transparency before UpdateFade hides the panel.
        _fadePanel.alpha = 0f;
    }

    /// <summary>
    /// 戻る.
    /// </summary>
    public void ClickBack()
    {
        // Flips the views back to the city with no midpoint action, because the view flags are
        // toggled.
        StartFade(null);
    }

    /// <summary>
    /// 即売会を選択.
    /// </summary>
    /// <param name="exhibitionSaleDto">即売会.</param>
    public void SelectExhibitionSale(ExhibitionSaleDto exhibitionSaleDto, Vector3 pos)
    {
        // Kept as the current sale; ClickBuy, CreateFurniture and FinishWork all read this field
        // later.
        _currentExhibitionSaleDto = exhibitionSaleDto;
        
        // The zoom target is placed 60 units below the tapped product position before the camera
        // zooms in.
        pos.y -= 60f;
        _exhibitionTouchMove.SetZoom(pos);
        
        _nameLabel.text = exhibitionSaleDto.GetName();

        // Walks the same mstId_pos1_pos2_r entries that CreateFurniture uses, but here it only
        // builds preview icons and totals the master prices.
        string[] splitData = _currentExhibitionSaleDto.data.Split(',');
        int count = 0;
        int moneyBefore = 0;
        int diamondBefore = 0;
        // The template is active during the loop so that clones made from it start active; it is
        // hidden again once the loop ends.
        _buildingItemBase.gameObject.SetActive(true);
        for (int i = 0, length = splitData.Length; i < length; i++)
        {
            string[] data = splitData[i].Split('_');
            
            // Entries with fewer than four parts are skipped, as in CreateFurniture, so both
            // methods count the same valid entries.
            if (data == null || data.Length < 4)
            {
                continue;
            }

            int mstId = 0;
            // A part that does not parse leaves mstId at 0, and GetMstBuilding then decides
            // whether the entry is kept.
            int.TryParse(data[0], out mstId);

            Mst_Building mstBuilding = SaveData.instance.GetMstBuilding(mstId);
            if (mstBuilding == null)
            {
                continue;
            }

            // Only decoration buildings are listed, which matches the filter CreateFurniture
            // applies when it spawns pieces.
            ORMAccessMst.BuildingCategory buildingCategory = SaveData.instance.oRMAccessMst.ConvertBuildingCategory(mstBuilding.category);
            if (buildingCategory != ORMAccessMst.BuildingCategory.decoration)
            {
                continue;
            }

            // Only money_type 0 (added to the coin total) and 1 (added to the diamond total) are
            // counted; any other value is skipped and gets no icon.
            if (mstBuilding.money_type >= 2 || mstBuilding.money_type < 0)
            {
                continue;
            }

            if (mstBuilding.money_type == 0)
            {
                moneyBefore += mstBuilding.money;
            }
            else if (mstBuilding.money_type == 1)
            {
                diamondBefore += mstBuilding.money;
            }

            // BuildingItem instances are pooled across selections: a clone is made only when this
            // selection needs more icons than have ever been made before.
            if (_buildingItemList.Count <= count)
            {
                // インスタンス生成
                BuildingItem buildingItemInstance = Instantiate(_buildingItemBase);
                // Passing false keeps the clone's local layout, so it sits in the same grid as the
                // template.
                buildingItemInstance.transform.SetParent(_buildingItemBase.transform.parent, false);

                _buildingItemList.Add(buildingItemInstance);
            }

            _buildingItemList[count].Initialize(mstBuilding.id);
            _buildingItemList[count].gameObject.SetActive(true);

            count++;
        }

        // Hides the pooled icons that this selection does not use. For example, if a previous set
        // showed 5 icons and this one shows 3, items 3 and 4 are hidden.
        for (int i = count, length = _buildingItemList.Count; i < length; i++)
        {
            _buildingItemList[i].gameObject.SetActive(false);
        }
        _buildingItemBase.gameObject.SetActive(false);

        _buildingItemGrid.Reposition();
        
        // The before label shows the summed master prices of the pieces, and the after label shows
        // the set price from the sale data.
        _coinBeforeLabel.text = moneyBefore.ToString();
        _coinAfterLabel.text = _currentExhibitionSaleDto.coin.ToString();
        // A coin row is shown if either side is non-zero. For example, a before total of 0 and a
        // set price of 10 still shows both coin labels.
        _coinBeforeObject.SetActive(moneyBefore > 0 || _currentExhibitionSaleDto.coin > 0);
        _coinAfterObject.SetActive(moneyBefore > 0 || _currentExhibitionSaleDto.coin > 0);

        _diamondBeforeLabel.text = diamondBefore.ToString();
        _diamondAfterLabel.text = _currentExhibitionSaleDto.diamond.ToString();
        _diamondBeforeObject.SetActive(diamondBefore > 0 || _currentExhibitionSaleDto.diamond > 0);
        _diamondAfterObject.SetActive(diamondBefore > 0 || _currentExhibitionSaleDto.diamond > 0);

        _beforeObjectGrid.Reposition();
        _afterObjectGrid.Reposition();

        _textLabel.text = _currentExhibitionSaleDto.GetText();

        // The soon-change marker appears only when the flag equals 1.
        _soonChangeObject.SetActive(_currentExhibitionSaleDto.soonChange == 1);
        _confirmationWindow.openFlag = true;

        // Logs viewing this sale as history category 2.
        SendHistory(2, _currentExhibitionSaleDto.id, 0, 0);
    }

    /// <summary>
    /// 確認画面を閉じる.
    /// </summary>
    public void CloseConfirmation()
    {
        // Reverses the zoom that SelectExhibitionSale applied.
        _exhibitionTouchMove.ReturnZoom();
        // Closes with a slide, while ClickBuy sets None so that the window closes without
        // animation during the fade.
        _confirmationWindow.closeTweenType = MessageWindow.TweenType.Slide_Down;
        _confirmationWindow.openFlag = false;
    }

    /// <summary>
    /// 購入する.
    /// </summary>
    public void ClickBuy()
    {
        // Diamonds are checked before coins, and the purchase stops at the first currency that
        // CheckCurrency rejects. Nothing is charged here; FinishWork deducts the cost.
        if (_currentExhibitionSaleDto.diamond > 0 
            && !_buyDiamondWindow.CheckCurrency(true, BuyDiamondButton.CurrencyType.Diamond, _currentExhibitionSaleDto.diamond))
        {
            return;
        }

        if (_currentExhibitionSaleDto.coin > 0
            && !_buyDiamondWindow.CheckCurrency(true, BuyDiamondButton.CurrencyType.Coin, _currentExhibitionSaleDto.coin))
        {
            return;
        }

        _confirmationWindow.closeTweenType = MessageWindow.TweenType.None;
        // CreateFurniture runs at the fade midpoint, which also flips the views back to the city
        // where the pieces are placed.
        StartFade(CreateFurniture);
    }

    /// <summary>
    /// 家具を作成.
    /// </summary>
    public void CreateFurniture()
    {
        // Closes the confirmation window while the screen is covered by the fade.
        _confirmationWindow.openFlag = false;

        // 画面中央のワールド座標に配置する
        Vector3 posWorld = Camera.main.ScreenToWorldPoint(new Vector3((Screen.width * 0.5f), (Screen.height * 0.5f), 0));
        // The anchor is the world point at the screen center, with z forced to 0, for the whole
        // group.
        posWorld.z = 0f;

        // Each valid entry spawns one decoration from _decorationBase at the anchor. UpdateMove
        // then spreads the pieces out using their stored offsets.
        string[] splitData = _currentExhibitionSaleDto.data.Split(',');
        for (int i = 0, length = splitData.Length; i < length; i++)
        {
            string[] data = splitData[i].Split('_');
            if (data == null || data.Length < 4)
            {
                continue;
            }

            int mstId = 0;
            int pos1 = 0;
            int pos2 = 0;
            int r = 0;

            // Parse failures leave a value at 0. A pos part that fails to parse therefore becomes
            // -1 after the minus one below, and any r other than 1 means not flipped.
            int.TryParse(data[0], out mstId);
            int.TryParse(data[1], out pos1);
            int.TryParse(data[2], out pos2);
            int.TryParse(data[3], out r);

            Mst_Building mstBuilding = SaveData.instance.GetMstBuilding(mstId);
            if (mstBuilding == null)
            {
                continue;
            }

            ORMAccessMst.BuildingCategory buildingCategory = SaveData.instance.oRMAccessMst.ConvertBuildingCategory(mstBuilding.category);
            if (buildingCategory != ORMAccessMst.BuildingCategory.decoration)
            {
                continue;
            }

            // Every piece is cloned from the same template; SetSprite then gives it the look of
            // its mstId.
            FurnitureManager baseFurnitureManager = _decorationBase;

            if (baseFurnitureManager == null)
            {
                continue;
            }
            
            FurnitureManager tempFurnitureManager = Instantiate(baseFurnitureManager);
            // Gets an identity number for this item type and id; it is used in the object name and
            // stored on the piece.
            int identityNo = MainManager.instance.GetIdentityNo(baseFurnitureManager.itemType, mstId);
            tempFurnitureManager.transform.name = buildingCategory.ToString() + mstId + "_" + identityNo;
            // Parented like the template and given its scale and rotation, so the clone matches
            // placed decorations.
            tempFurnitureManager.transform.parent = baseFurnitureManager.transform.parent;
            tempFurnitureManager.transform.localScale = baseFurnitureManager.transform.localScale;
            tempFurnitureManager.transform.localEulerAngles = baseFurnitureManager.transform.localEulerAngles;
            tempFurnitureManager.transform.position = posWorld;
            tempFurnitureManager.SetSprite(buildingCategory, mstId);
            tempFurnitureManager.gameObject.SetActive(true);
            tempFurnitureManager.InitVisit();
            tempFurnitureManager.identityNo = identityNo;
            tempFurnitureManager.SetMstBuilding();
            tempFurnitureManager.stationaryMove.SetStationary();

            // MstBuilding取れなかったら終了
            if (tempFurnitureManager.mstBuilding == null)
            {
                // Destroys the clone and leaves the whole method, not just this entry. Pieces
                // added earlier stay in _furnitureDataList, and IsMove and UpdateMove are not
                // reached.
                Destroy(tempFurnitureManager.gameObject);
                return;
            }

            // The meter and sprite renderer are set up only after mstBuilding is known to be
            // present.
            tempFurnitureManager.InitMeter();
            tempFurnitureManager.InitSpriteRenderer();

            // 座標が反転するか
            if (r == 1)
            {
                // Flips the piece itself; its stored offsets are kept as given, unlike
                // ReverseWork, which also swaps them.
                tempFurnitureManager.stationaryMove.ReverseWork();
            }

            // Runs the tile check right after spawning, before UpdateMove has spread the pieces
            // out.
            tempFurnitureManager.stationaryMove.TileCheck(true);
            // Subtracting one makes a data value of 1 mean zero offset. For example, "_2_1_"
            // stores pos1 = 1 and pos2 = 0.
            _furnitureDataList.Add(new FurnitureData(tempFurnitureManager, pos1 - 1, pos2 - 1, r == 1));
        }

        // Marks that a group is being placed; CancelWork and FinishWork set it back to false.
        IsMove = true;

        // Places every piece once at the anchor so the group appears already arranged.
        UpdateMove(posWorld);
    }

    /// <summary>
    /// 移動更新.
    /// </summary>
    /// <param name="posWorld">ワールドの座標.</param>
    public void UpdateMove(Vector3 posWorld)
    {
        // The first piece's parent is used as the shared coordinate space, so all pieces are
        // assumed to share it.
        if (_furnitureDataList == null || _furnitureDataList.Count == 0
            || _furnitureDataList[0].furnitureManager == null)
        {
            return;
        }
        // Remembered so that ReverseWork can lay the group out again at the same spot.
        lastPosWorld = posWorld;
        Vector3 posLocal = _furnitureDataList[0].furnitureManager.transform.parent.InverseTransformPoint(posWorld);
        for (int i = 0, length = _furnitureDataList.Count; i < length; i++)
        {
            Vector3 furniturePosLocal = posLocal;
            // An isometric grid: pos1 steps right and up, pos2 steps left and up. With pos1 = 1
            // and pos2 = 0, x gains 39.5 and y gains 20.
            furniturePosLocal.x += (_furnitureDataList[i].pos1 * 39.5f) - (_furnitureDataList[i].pos2 * 39.5f);
            // With pos1 = 1 and pos2 = 1, the x offsets cancel and y gains 40, which puts the
            // piece one row straight above the anchor.
            furniturePosLocal.y += (_furnitureDataList[i].pos1 * 20f) + (_furnitureDataList[i].pos2 * 20f);
            _furnitureDataList[i].furnitureManager.stationaryMove.UpdateLocalPosition(furniturePosLocal);
        }
    }

    /// <summary>
    /// コリジョン開始.
    /// </summary>
    public void CollisionEnter()
    {
        // Forwards a collision start to every piece, so all of them share the group's collision
        // state.
        for (int i = 0, length = _furnitureDataList.Count; i < length; i++)
        {
            _furnitureDataList[i].furnitureManager.stationaryMove.CollisionEnter();
        }
    }

    /// <summary>
    /// コリジョン終了.
    /// </summary>
    public void CollisionExit()
    {
        // Forwards a collision end to every piece, mirroring CollisionEnter.
        for (int i = 0, length = _furnitureDataList.Count; i < length; i++)
        {
            _furnitureDataList[i].furnitureManager.stationaryMove.CollisionExit();
        }
    }

    /// <summary>
    /// 作業をキャンセルする.
    /// </summary>
    public void CancelWork()
    {
        // Iterates backwards because RemoveAt shifts the later entries down; each piece's work is
        // cancelled before its object is destroyed.
        for (int i = _furnitureDataList.Count - 1; i >= 0; i--)
        {
            _furnitureDataList[i].furnitureManager.stationaryMove.CancelWork();
            if (_furnitureDataList[i].furnitureManager != null && _furnitureDataList[i].furnitureManager.gameObject != null)
            {
                DestroyObject(_furnitureDataList[i].furnitureManager.gameObject);
            }
            _furnitureDataList.RemoveAt(i);
        }
        
        // Empties the list in case anything is left, and IsMove is then cleared, so a new purchase
        // starts with an empty group.
        _furnitureDataList.Clear();

        IsMove = false;
    }

    /// <summary>
    /// 方向を反対にする.
    /// </summary>
    public void ReverseWork()
    {
        // Same guard as UpdateMove: without a first piece there is no parent to lay the group out
        // in.
        if (_furnitureDataList == null || _furnitureDataList.Count == 0
            || _furnitureDataList[0].furnitureManager == null)
        {
            return;
        }

        // Flips each piece and swaps its two offsets, which mirrors the layout across the vertical
        // axis. For example, pos1 = 1 and pos2 = 0 moves from x +39.5 to x -39.5, with y still
        // +20.
        for (int i = _furnitureDataList.Count - 1; i >= 0; i--)
        {
            _furnitureDataList[i].furnitureManager.stationaryMove.ReverseWork();

            var temp = _furnitureDataList[i].pos1;
            _furnitureDataList[i].pos1 = _furnitureDataList[i].pos2;
            _furnitureDataList[i].pos2 = temp;
        }

        // Lays the swapped offsets out again at the last anchor, so the group flips in place.
        UpdateMove(lastPosWorld);
    }

    /// <summary>
    /// 作業を完了する.
    /// </summary>
    public void FinishWork()
    {
        // コリジョンに引っかかっていたら完了しない
        for (int i = 0, length = _furnitureDataList.Count; i < length; i++)
        {
            // If any piece is still overlapping something, the whole group stays uncommitted and
            // nothing is charged.
            if (_furnitureDataList[i].furnitureManager.stationaryMove.inCollision)
            {
                return;
            }
        }

        // Saves each piece as a Decoration item with a new identity number and the Cage1 use flag,
        // then ends its placement mode and marks it as in use.
        for (int i = 0, length = _furnitureDataList.Count; i < length; i++)
        {
            // 建築物データ
            int itemNo = _furnitureDataList[i].furnitureManager.itemNo;
            ORMAccess.CategoryType categoryTypeModel = ORMAccess.CategoryType.Decoration;
            ORMAccess.UseFlagType useFlagTypeModel = ORMAccess.UseFlagType.Cage1;
            int identityNoModel = MainManager.instance.GetIdentityNo(categoryTypeModel, itemNo);

            SaveData.instance.oRMAccess.InsertDataItem(categoryTypeModel, itemNo, 0, 0, identityNoModel, 0, 0, 
                0, 0, 0, 0, 0, useFlagTypeModel);

            _furnitureDataList[i].furnitureManager.stationaryMove.FinishWork();
            _furnitureDataList[i].furnitureManager.SetUseItem(true, null, null);
        }

        // 所持金
        if (_currentExhibitionSaleDto.coin > 0)
        {
            DailyMissionManager.AddMissionProgress(DailyMissionManager.MissionType.UseCoin, _currentExhibitionSaleDto.coin);

            // The cost is deducted only here, after all pieces are committed; CheckCurrency in
            // ClickBuy only checked the balance.
            SaveData.instance.data.coinNum -= _currentExhibitionSaleDto.coin;
        }

        // ダイヤ
        if (_currentExhibitionSaleDto.diamond > 0)
        {
            SaveData.instance.data.diamondPoint -= _currentExhibitionSaleDto.diamond;
        }

        // Logs the purchase as history category 3 with the coin and diamond cost of the set.
        SendHistory(3, _currentExhibitionSaleDto.id, _currentExhibitionSaleDto.coin, _currentExhibitionSaleDto.diamond);

        // ダイヤ用
        if (_currentExhibitionSaleDto.diamond > 0)
        {
            // The balance before the purchase is rebuilt as cost plus the new balance. For
            // example, with a cost of 10 and 40 left, it reports 50 before and 40 after.
            BuyDiamondWindow.SendUserItemsData(100, _currentExhibitionSaleDto.id, 0, 0, 0, 0, _currentExhibitionSaleDto.diamond,
                _currentExhibitionSaleDto.diamond + SaveData.instance.data.diamondPoint, SaveData.instance.data.diamondPoint);
        }

        // The pieces stay in the scene as placed items; only the tracking list is cleared and
        // IsMove is reset.
        _furnitureDataList.Clear();
        IsMove = false;
    }

    /// <summary>
    /// 即売会履歴送信.
    /// </summary>
    /// <param name="category">カテゴリー（1:場所へ入った　2:商品を見た　3:商品を購入）.</param>
    /// <param name="mstId">商品を見た時・購入時には即売会のID、場所入った時には0.</param>
    /// <param name="useCoin">購入でcoinを使用したときには使用したcoinの数.</param>
    /// <param name="useDiamond">購入でdiamondを使用したときには使用したdiamondの数.</param>
    private void SendHistory(int category, int mstId, int useCoin, int useDiamond)
    {
        // Fire and forget: no success or failure callback is passed, so the result of the history
        // call is never checked.
        var jo = Cross.JsonManager.Create(
            ObveZa.MonoBehaviour.WWW.Json.URL.InsertHistoryExhibitionSale,
            PostDeviceId, Global.deviceId,
            PostCategory, category.ToString(),
            PostMstId, mstId.ToString(),
            PostUseCoin, useCoin.ToString(),
            PostUseDiamond, useDiamond.ToString()
            );
        jo.Start();
    }
}
