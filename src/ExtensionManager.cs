/*
 * Manages unlocking extra floors laid out in rows of three. Set reads the saved floor string and
 * floor-number list for the current visit mode and hands the list to every FloorManager. Update
 * compares the saved string with the cached copy and re-runs Set when it changes.
 * OpenExtensionWindow first applies a level gate and then an adjacency rule. If both pass, it
 * writes a coin price and floor id into the shared BuyDiamondButton item slot and opens the
 * window. FinishExtension then plays the effect on the floor remembered from that call.
 * IsCheckInsideFloor hit-tests a point against a diamond around each released floor.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExtensionManager : MonoBehaviour
{
    public static ExtensionManager Instance;

    #region start

    [SerializeField]
    private BuyDiamondButton buyDiamondButton;
    [SerializeField]
    private MessageWindow extensionWindow;
    [SerializeField]
    private UILabel notEnoughLevelWindowText;

    [SerializeField]
    public FloorManager[] floorManagers;

    /// <summary>
    /// Copy of the last floor string Set accepted; Update re-runs Set whenever the saved string
    /// differs from it.
    /// </summary>
    private string prevExtension = string.Empty;

    /// <summary>
    /// Set makes this the unlocked-floor count minus one. It indexes extensionPrice, so with floors
    /// [1,2,5] it is 2 and the price is 2000.
    /// </summary>
    private int index = 0;

    private const string interiorPath = "Sprite/Interior/building_";
    /// <summary>
    /// Eleven prices; once index reaches 11, OpenExtensionWindow returns before doing anything.
    /// </summary>
    private readonly List<int> extensionPrice = new List<int>() { 500, 1000, 2000, 5000, 10000, 30000, 100000, 300000, 500000, 1000000, 1500000 };
    private int releaseFloorId;
    public static bool SelectInterior = false;
    public static bool IsInteriorSelected = false;
    private FloorManager currentFloorManager;
    public static bool IsRemoveFloorInterior = false;
    private bool isInit;
    private static bool VisitMode;

    public void CreateInstance()
    {
        Instance = this;
    }

    private void Awake()
    {
        VisitMode = PostManager.VisitMode;
        SelectInterior = false;
        IsInteriorSelected = false;
        IsRemoveFloorInterior = false;
    }

    private void Start()
    {
        Set();
    }
    public void Set()
    {
        VisitMode = PostManager.VisitMode;

        if (SaveData.instance == null || SaveData.instance.data == null)
        {
            return;
        }

        string floorData = SaveData.instance.GetExtensionFloor(VisitMode);

        if (string.IsNullOrEmpty(floorData))
        {
            return;
        }

        // Set only after non-empty floor data is read, so IsCheckInsideFloor keeps calling Set
        // until save data is ready.
        isInit = true;
        prevExtension = floorData;

        List<int> numbers = SaveData.instance.GetExtensionFloorList(VisitMode);

        int i = 0, size = floorManagers.Length;

        for (; i < size; i++)
        {
            floorManagers[i].Initialize(numbers);
        }

        index = numbers.Count - 1;
    }

    #endregion

    #region update

    /// <summary>
    /// 新しい階を開放するタイミングでポップアップを表示
    /// </summary>
    public void OpenExtensionWindow(FloorManager floorManager)
    {
        if (buyDiamondButton == null || extensionPrice.Count <= index || floorManager == null)
        {
            return;
        }

        this.currentFloorManager = floorManager;

        var level = SaveData.instance.GetLevel();

        if (level == null || level.currentLevel == null)
        {
            return;
        }

        int extensionFloorCount = SaveData.instance.GetExtensionFloorCount(VisitMode);

        // When the current level's extended_lv is no more than the floors already unlocked, the
        // floor only shows a warning. The warning gives the next unlocking level when one is
        // positive, and a fixed message otherwise.
        if (level.currentLevel.extended_lv <= extensionFloorCount)
        {
            int nextLevel = SaveData.instance.GetNextExtensionLevel(extensionFloorCount);

            string text = string.Empty;

            if (nextLevel > 0)
            {
                text = LocalizationCustom.Get("720") + nextLevel + LocalizationCustom.Get("721");
            }
            else
            {
                text = LocalizationCustom.Get("872");
            }

            floorManager.SetWarningText(text);
            return;
        }

        releaseFloorId = floorManager.floorId;

        bool openFlag = false;

        List<int> numbers = SaveData.instance.GetExtensionFloorList(VisitMode);

        #region 上下左右チェック
        // Floor ids run 1, 2, 3 in the first row, 4, 5, 6 in the next, and so on. id % 3 == 1 is
        // the left column, id % 3 == 0 is the right column, and (id - 1) / 3 is the row. For
        // example, id 5 checks 4, 2, 6 and 8, stopping at the first one already unlocked. The
        // downward check has no bound; an id past the grid simply won't be in the list.
        openFlag = false;

        //左チェック
        if (!openFlag)
        {
            if (releaseFloorId % 3 != 1)
            {
                openFlag = numbers.IndexOf(releaseFloorId - 1) >= 0;
            }
        }

        //上チェック
        if (!openFlag)
        {
            if (((releaseFloorId - 1) / 3) > 0)
            {
                openFlag = numbers.IndexOf(releaseFloorId - 3) >= 0;
            }
        }

        //右チェック
        if (!openFlag)
        {
            if (releaseFloorId % 3 != 0)
            {
                openFlag = numbers.IndexOf(releaseFloorId + 1) >= 0;
            }
        }

        //下チェック
        if (!openFlag)
        {
            openFlag = numbers.IndexOf(releaseFloorId + 3) >= 0;

        }

        #endregion

        if (openFlag)
        {
            //通貨・価格を変更する
            int i = (int)buyDiamondButton.itemType;
            // Writes into the static slot for this button's item type, which is the slot the
            // purchase step reads. addNum carries the floor id being bought.
            BuyDiamondButton.itemList[i].currency = BuyDiamondButton.CurrencyType.Coin;
            BuyDiamondButton.itemList[i].itemPrice = extensionPrice[index];
            BuyDiamondButton.itemList[i].addNum = releaseFloorId;

            // The confirmation screen later calls FinishExtension, which relies on
            // currentFloorManager set above.
            extensionWindow.openFlag = true;
        }
        else
        {
            notEnoughLevelWindowText.text = LocalizationCustom.Get("809");
            floorManager.SetWarningText(LocalizationCustom.Get("809"));
        }
    }

    /// <summary>
    /// 確認画面から呼ばれる
    /// </summary>
    public void FinishExtension()
    {
        if (currentFloorManager != null)
        {
            currentFloorManager.SetExtensionEffect();
        }

        extensionWindow.openFlag = false;
    }

    public void Update()
    {
        if (SaveData.instance == null || SaveData.instance.data == null)
        {
            return;
        }

        string floorData = SaveData.instance.GetExtensionFloor(VisitMode);

        if (floorData == null)
        {
            return;
        }

        if (prevExtension != floorData)
        {
            Set();
        }
    }

    public void SetFloorArrow(bool active)
    {
        for (int i = 0, size = floorManagers.Length; i < size; i++)
        {
            // Arrows show only on released floors, and only when active is true.
            floorManagers[i].SetArrowObject(floorManagers[i].isRelease && active);
        }
    }


    public bool IsCheckInsideFloor(Vector3 localPos)
    {
        if (isInit == false)
        {
            Set();
        }

        // The four points are the centre minus 474 in x, plus 240 in y, plus 474 in x, and minus
        // 240 in y. Together they make a diamond 948 wide and 480 tall around each floor's local
        // position.
        Vector3 offsetTop = new Vector3(0, 240.0f, 0);
        Vector3 offsetRight = new Vector3(474.0f, 0, 0);

        for (int i = 0, size = floorManagers.Length; i < size; i++)
        {
            if (floorManagers[i].isRelease == false)
            {
                continue;
            }

            var pos = floorManagers[i].transform.localPosition;

            if (HittestPointPolygon(pos - offsetRight, pos + offsetTop, pos + offsetRight, pos - offsetTop, localPos) == true)
            {
                return true;
            }
        }

        return false;
    }
#endregion

    /// <summary>
    /// 引数の座標が設定した範囲内にあるか判定
    /// </summary>
    public static bool HittestPointPolygon(Vector3 A, Vector3 B, Vector3 C, Vector3 D, Vector3 P)
    {
        // Each c value is the z of the 2D cross product of one edge with the vector from that
        // edge's end vertex to P. Since an edge crossed with itself is zero, this matches
        // measuring from the start vertex. P is inside the convex quad exactly when all four have
        // the same sign, which works for either winding order. A point on an edge gives 0 and
        // counts as outside. z is ignored.
        Vector3 ab = B - A;
        Vector3 ap = P - B;
        Vector3 bc = C - B;
        Vector3 bp = P - C;
        Vector3 cd = D - C;
        Vector3 cp = P - D;
        Vector3 da = A - D;
        Vector3 dp = P - A;

        double c1 = (ab.x * ap.y) - (ab.y * ap.x);
        double c2 = (bc.x * bp.y) - (bc.y * bp.x);
        double c3 = (cd.x * cp.y) - (cd.y * cp.x);
        double c4 = (da.x * dp.y) - (da.y * dp.x);

        // 同符号なら内側判定
        if ((c1 > 0 && c2 > 0 && c3 > 0 && c4 > 0) || (c1 < 0 && c2 < 0 && c3 < 0 && c4 < 0))
        {
            return true;
        }

        return false;
    }
};
