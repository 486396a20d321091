/*
 * Runs the scripted first-play tutorial and the one-time help "papers". The step is an index
 * stored in SaveData.data.tutorial; SetData moves to a step by saving it and applying the matching
 * DataList entry (message window, pointing finger, help paper, allowed collider) plus per-step
 * side effects in SetAction. Start repairs the saved step, then either resumes it and locks shop
 * and recipe scroll views in Create, or ends everything in Finish. Steps advance via NextData,
 * closing a flow paper, or Update polling for the cooking and table timers to run out. Help papers
 * are shown at most once each, tracked as bits in SaveData.data.paper.
 */
using System.Collections.Generic;
using UnityEngine;

public class CityTutorial : MonoBehaviour
{
    /// <summary>
    /// Bit flags stored together in SaveData.data.paper, one bit per help paper already shown.
    /// </summary>
    [System.Flags]
    public enum PaperTutorialType
    {
        None = 0,        
        Animal = 1 << 0,
        Menu = 1 << 1,
        Friend = 1 << 2,
        Roulette = 1 << 3,
        Shop = 1 << 4,
        Post = 1 << 5,
        FortuneTelling = 1 << 6,
        Collection = 1 << 7,
        Babyroom = 1 << 8,
    }

    /// <summary>
    /// Each value is also the index of its entry in DataList and in colliderList, and the integer
    /// saved as the tutorial step.
    /// </summary>
    public enum Place
    {
        NameInput,      //0. 名前入力フェーズ 
        First,          //1. キッチンまで移動 
        TapKitchen,     //2. キッチンをタップしてキッチン画面に遷移 
        CookingHelp,    //3. クッキング時間の説明 
        SelectRecipe,   //4. 料理を選択させる 
        SelectHamster,  //5. 料理に使うハムを選択させる 
        StartCook,      //6. スタートボタンを押させる 
        SkipCook,       //7. ダイアログを閉じて、かかる時間を説明して、無料でスキップさせる 
        CollectFood,    //8. 食事回収ボタンを押させて、中央に戻す 

        TapTable,       //9. テーブルをタップしてハム選択ダイアログに遷移 
        TableHelp,      //10. テーブルへの茶作業の説明 
        StartTable,     //11. スタートボタンを押させる 
        SkipTable,      //12. ダイアログを閉じて、かかる時間を説明して、無料でスキップさせる 
        CollectTable,   //13. おちゃ回収ボタンを押させて、中央に戻す 

        LevelUp,        //14.おちゃが増えた説明

        ResultTable,    //15.結果を見せる 

        ShopTable,      //16.テーブルタブを開く 
        BuyTable,       //17.建物商品をタップ 
        PutTable,       //18.ウィンドウを閉じて、配置。配置後、ウィンドウ開く．ショップリスト画面に戻らせる。ショップ画面を閉じさせる 

        ToPuzzle,          //19.1to1パズル、本日のモコへ遷移
        PuzzleHelp,     //20．パズル開始から前編の抽選が終わるまで

        /// <summary>
        /// Finish has no DataList entry, so asking SetData for it (or anything past it) ends the
        /// tutorial.
        /// </summary>
        Finish,         //全部おわり
    }

    /// <summary>
    /// Set only by CreateInstance; the static SetData and OpenPaperTutorialStatic do nothing while
    /// it is null.
    /// </summary>
    public static CityTutorial Instance = null;

    public void CreateInstance()
    {
        Instance = this;
    }

    [SerializeField]
    private NameInputWindow nameInputWindow;

    [SerializeField]
    private InitialAnimalWindow _initialAnimalWindow;

    [SerializeField]
    private TouchMove touchMove;

    [SerializeField]
    private OrderManager orderManager;

    [SerializeField]
    private GameObject activeFalseObject;

    [SerializeField]
    private WorldToScreenNGUIObject worldToScreenNGUIObject;

    [SerializeField]
    private GameObject worldImage;

    private FurnitureManager kitchen;
    private FurnitureManager table;

    [SerializeField]
    private GameObject touchObject;

    [SerializeField]
    private GameObject window;

    [SerializeField]
    private UILabel messageLabel;

    [SerializeField]
    private GameObject nextMarkObject;

    [SerializeField]
    private List<GameObject> colliderList = new List<GameObject>();

    [SerializeField]
    private GameObject fingers;

    [SerializeField]
    private List<UISprite> fingerList = new List<UISprite>();

    /// <summary>
    /// Seconds into the current pulse of the finger highlight, reset to 0 after FingerMoveLoopTime.
    /// </summary>
    private float fingerMoveLoopTimer;
    public const float FingerMoveLoopTime = 1.0f;

    /// <summary>
    /// Where every finger sprite is placed each frame while the PutTable step overrides the
    /// position.
    /// </summary>
    private Vector3 fingerPosition;

    /// <summary>
    /// Local y of the message window when shown at the top or at the bottom of the screen.
    /// </summary>
    const float TopWindowY = 252;
    const float UnderWindowY = -220;

    [SerializeField]
    private GameObject paperTutorial;

    [SerializeField]
    private ResourcesBytesLoader paperResources;

    /// <summary>
    /// True while the open paper belongs to the step sequence, so closing it advances to the next
    /// step.
    /// </summary>
    private bool tutorialFlow = false;

    /// <summary>
    /// Global flag read by the public SetData path; true from Create until Finish.
    /// </summary>
    public static bool Tutorial = false;

    /// <summary>
    /// One tutorial step's presentation: any part left null or empty is hidden or skipped.
    /// </summary>
    public class Data
    {
        public MessageData messageData;
        public FingerData fingerData;
        public string paperName = string.Empty;
        public Data(MessageData messageData, FingerData fingerData, string paperName = "")
        {
            this.messageData = messageData;
            this.fingerData = fingerData;
            this.paperName = paperName;
        }
    }

    public class MessageData
    {
        public string message;
        /// <summary>
        /// Places the window at UnderWindowY instead of TopWindowY.
        /// </summary>
        public bool underFlag;
        /// <summary>
        /// Shows the next mark and enables touchObject so the player taps to continue.
        /// </summary>
        public bool nextMarkFlag;

        public MessageData(string message, bool nextMarkFlag, bool underFlag)
        {
            this.message = message;
            this.nextMarkFlag = nextMarkFlag;
            this.underFlag = underFlag;
        }
    }

    public class FingerData
    {
        public Vector3 pos;
        public Vector3 rot;

        /// <summary>
        /// The angle turns the finger around the z axis, stored as Euler angles.
        /// </summary>
        public FingerData(Vector3 pos, float rot)
        {
            this.pos = pos;
            this.rot = Vector3.forward * rot;
        }
    }

    /// <summary>
    /// Entries line up by position with Place: index 3 (CookingHelp) opens paper "2", index 10
    /// (TableHelp) opens paper "7", and index 18 (PutTable) starts its finger at
    /// SelectBuildingFingerPosDown. The 21 entries cover NameInput through PuzzleHelp.
    /// </summary>
    private readonly List<Data> DataList = new List<Data>()
    {
        new Data(null,null),
        new Data(new MessageData("t1",true,false),null),
        new Data( new MessageData("t2",false,false),null),
        new Data(null,null,"2"),

        new Data(null,new FingerData(new Vector3(150f,110f,0f),36)),
        new Data(null,new FingerData(new Vector3(-60f,60f,0f),36)),
        new Data(null,new FingerData(new Vector3(160f,-120f,0f),36)),

        new Data(new MessageData("t3",false,true),null),
        new Data(new MessageData("t4",false,false),null),
        new Data(new MessageData("t5",false,false),null),
        new Data(null,null,"7"),

        new Data(new MessageData("t6",false,false),new FingerData(new Vector3(-100f,-315f,0f),-140f)),
        new Data(new MessageData("t7",false,true),null),
        new Data(new MessageData("t8",false,false),null),
        new Data(null,null),

        new Data(new MessageData("t9",false,false),new FingerData(new Vector3(-100f,-245f,0f),-140f)),
        new Data(new MessageData("t10",false,false),new FingerData(new Vector3(147f,-290f,0f),-153f)),
        new Data(new MessageData("t11",false,true),null),
        new Data(new MessageData("t12",false,false),new FingerData(SelectBuildingFingerPosDown,36)),
        new Data(new MessageData("t13",false,false),new FingerData(new Vector3(-17f,-290f,0f),135f)),
        new Data(null,null),
    };

    void Start()
    {
        // The restore check runs first so a player with stage progress is set to Finish before the
        // resume mapping is applied.
        InitCheckRestoreuser();
        InitCheckTutorial();

        // tutorialCheck is false because Tutorial is still false here; SetData fails for a saved
        // step at or past Finish, which leads to Finish().
        if (SetData(SaveData.instance.data.tutorial, false, false))
        {
            Create();
        }
        else
        {
            Finish();
        }
    }

    /// <summary>
    /// A player who already has stage stars is treated as having left the tutorial part way, and it
    /// is skipped.
    /// </summary>
    void InitCheckRestoreuser()
    {
        //ステージ経験ある？
        if(SaveData.instance.data.stageStars.Count > 0)
        {
            //出会いが済んでいるのにまだチュートリアル20以前だったら、途中離脱と見なし、飛ばす
            SaveData.instance.data.tutorial = (int)Place.Finish;
        }
    }

    /// <summary>
    /// 途中でデータを落としてた時用のチェック
    /// </summary>
    void InitCheckTutorial()
    {
        // A step saved in the middle of an action sequence is rolled back to that sequence's
        // starting step, so the player redoes it from a state the scene can rebuild. For example a
        // saved SelectHamster (5) becomes TapKitchen (2), and BuyTable (17) becomes ShopTable
        // (16); other steps stay as they are.
        Place id = (Place)(SaveData.instance.data.tutorial);

        Place set = id;
        switch (id)
        {
            case Place.CookingHelp:
            case Place.SelectRecipe:
            case Place.SelectHamster:
            case Place.StartCook:
                set = Place.TapKitchen;
                break;

            case Place.TableHelp:
            case Place.StartTable:
                set = Place.TapTable;
                break;

            case Place.LevelUp:
            case Place.ResultTable:
            case Place.BuyTable:
            case Place.PutTable:
                set = Place.ShopTable;
                break;

            case Place.PuzzleHelp:
                set = Place.ToPuzzle;
                break;
        }

        if (id != set)
        {
            SaveData.instance.data.tutorial = (int)set;
        }
    }

    /// <summary>
    /// Points the world-to-screen marker at the kitchen so the collect button appears over it.
    /// </summary>
    void SetFinishKitchen()
    {
        SetKitchen();

        if (kitchen != null)
        {
            worldToScreenNGUIObject.target = kitchen.transform;
            worldToScreenNGUIObject.gameObject.SetActive(true);
        }
    }

    void SetTapTable()
    {
        SetTable();

        if (table != null)
        {
            worldToScreenNGUIObject.target = table.transform;
            worldToScreenNGUIObject.gameObject.SetActive(true);
        }
    }

    void FinishCare()
    {
    }

    /// <summary>
    /// Runs every frame; the kitchen and table checks act only on their own skip steps.
    /// </summary>
    void Update()
    {
        UpdateFinger();
        UpdateKitchen();
        UpdateTable();
    }

    /// <summary>
    /// Caches the first active kitchen with building master data. FindObjectsOfTypeAll also returns
    /// inactive and non-scene objects, hence the activeInHierarchy check. Once found it is not
    /// searched again.
    /// </summary>
    void SetKitchen()
    {
        if (kitchen == null)
        {
            FurnitureManager[] furntures = Resources.FindObjectsOfTypeAll(typeof(FurnitureManager)) as FurnitureManager[];
            if (furntures != null)
            {
                for (int i = 0, max = furntures.Length; i < max; i++)
                {
                    if (furntures[i] == null)
                    {
                        continue;
                    }

                    if (furntures[i].buildingCategory == ORMAccessMst.BuildingCategory.kitchen && furntures[i].mstBuilding != null)
                    {
                        if (furntures[i].gameObject.activeInHierarchy)
                        {
                            kitchen = furntures[i];
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// During SkipCook, polls the kitchen each frame and moves to CollectFood once its remaining
    /// time reaches 0.
    /// </summary>
    void UpdateKitchen()
    {
        Place id = (Place)SaveData.instance.data.tutorial;
        if (id == Place.SkipCook)
        {
            SetKitchen();
            if (kitchen != null)
            {
                // Makes the kitchen the touched furniture when nothing else is, so later touch
                // handling acts on it.
                if (FurnitureManager.touchEventDownFurniture == null)
                {
                    FurnitureManager.touchEventDownFurniture = kitchen;
                }

                if (kitchen.GetShorteningValue() <= 0)
                {
                    SetData(Place.CollectFood);
                }
            }
        }
    }

    /// <summary>
    /// Same search as SetKitchen, but for the table category, cached in table.
    /// </summary>
    void SetTable()
    {
        if (table == null)
        {
            FurnitureManager[] furntures = Resources.FindObjectsOfTypeAll(typeof(FurnitureManager)) as FurnitureManager[];
            if (furntures != null)
            {
                for (int i = 0, max = furntures.Length; i < max; i++)
                {
                    if (furntures[i] == null)
                    {
                        continue;
                    }

                    if (furntures[i].buildingCategory == ORMAccessMst.BuildingCategory.table && furntures[i].mstBuilding != null)
                    {
                        if (furntures[i].gameObject.activeInHierarchy)
                        {
                            table = furntures[i];
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// During SkipTable, polls the table and moves to CollectTable once its remaining time reaches
    /// 0.
    /// </summary>
    void UpdateTable()
    {
        Place id = (Place)SaveData.instance.data.tutorial;
        if (id == Place.SkipTable)
        {
            SetTable();
            if (table != null)
            {
                if (FurnitureManager.touchEventDownFurniture == null)
                {
                    FurnitureManager.touchEventDownFurniture = table;
                }

                if (table.GetShorteningValue() <= 0)
                {
                    SetData(Place.CollectTable);
                }
            }
        }
    }

    /// <summary>
    /// Unlike SetKitchen this searches each time and does not cache the kitchen, only aims the
    /// marker at it.
    /// </summary>
    void SetTapKitchen()
    {
        FurnitureManager[] furntures = Resources.FindObjectsOfTypeAll(typeof(FurnitureManager)) as FurnitureManager[];
        if (furntures != null)
        {
            for (int i = 0, max = furntures.Length; i < max; i++)
            {
                if (furntures[i] == null)
                {
                    continue;
                }

                if (furntures[i].buildingCategory == ORMAccessMst.BuildingCategory.kitchen && furntures[i].mstBuilding != null)
                {
                    if (furntures[i].gameObject.activeInHierarchy)
                    {
                        worldToScreenNGUIObject.target = furntures[i].transform;
                        worldToScreenNGUIObject.gameObject.SetActive(true);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Enters tutorial mode: sets the shop to open on its table building tab, freezes the shop and
    /// recipe scroll views, and disables the vegetable cancel collider. Finish reverses these.
    /// </summary>
    void Create()
    {
        Tutorial = true;

        if (CageWindowManager.Instance != null)
        {
            if (CageWindowManager.Instance.shopWindow != null)
            {
                CageWindowManager.Instance.shopWindow.recipeFlag = false;
                CageWindowManager.Instance.shopWindow.buildingFlag = true;
                CageWindowManager.Instance.shopWindow.baseCategory = BuyDiamondWindow.Category.Table;
                CageWindowManager.Instance.shopWindow.selectTab = 1;
                if (CageWindowManager.Instance.shopWindow.uIScrollView != null)
                {
                    CageWindowManager.Instance.shopWindow.uIScrollView.enabled = false;
                }
            }

            if (CageWindowManager.Instance.recipeWindow != null)
            {
                if (CageWindowManager.Instance.recipeWindow.uIScrollView != null)
                {
                    CageWindowManager.Instance.recipeWindow.uIScrollView.enabled = false;
                }
                if (CageWindowManager.Instance.recipeWindow.animalScrollView != null)
                {
                    CageWindowManager.Instance.recipeWindow.animalScrollView.enabled = false;
                }
            }
        }

        if (SelectVegetables.Instance != null)
        {
            SelectVegetables.Instance.SetCancelColliderTutorial(false);
        }

        // Only the first step opens a window here: name entry when no user name is saved,
        // otherwise the initial animal selection.
        Place id = (Place)SaveData.instance.data.tutorial;
        if (id == Place.NameInput)
        {
            if (string.IsNullOrEmpty(SaveData.instance.data.userName))
            {
                if (nameInputWindow != null)
                {
                    nameInputWindow.Open();
                }

                if (worldImage != null)
                {
                    worldImage.SetActive(true);
                }
            }
            else
            {
                if (_initialAnimalWindow != null)
                {
                    _initialAnimalWindow.OpenSelect();
                }
            }
        }
    }

    /// <summary>
    /// Hides the world image that Create shows with the name input window.
    /// </summary>
    public void FinishWorldImage()
    {
        if (worldImage != null)
        {
            worldImage.SetActive(false);
        }
    }

    /// <summary>
    /// Leaves tutorial mode: hides the overlay, message, finger and all colliders, re-enables the
    /// shop, care select and recipe scroll views and the vegetable cancel collider.
    /// </summary>
    void Finish()
    {
        Tutorial = false;
        CageManager.CatTutorialFlag = true;

        activeFalseObject.SetActive(false);

        SetMessage(null);
        SetFinger(null);
        // -1 matches no index, so every collider stays off.
        SetColliders(-1);

        if (CageWindowManager.Instance != null)
        {
            if (CageWindowManager.Instance.shopWindow != null)
            {
                if (CageWindowManager.Instance.shopWindow.uIScrollView != null)
                {
                    CageWindowManager.Instance.shopWindow.uIScrollView.enabled = true;
                }
            }

            if (CageWindowManager.Instance.careSelectWindow != null)
            {
                if (CageWindowManager.Instance.careSelectWindow.uIScrollView != null)
                {
                    CageWindowManager.Instance.careSelectWindow.uIScrollView.enabled = true;
                }
            }

            if (CageWindowManager.Instance.recipeWindow != null)
            {
                if (CageWindowManager.Instance.recipeWindow.uIScrollView != null)
                {
                    CageWindowManager.Instance.recipeWindow.uIScrollView.enabled = true;
                }
            }
        }

        if (SelectVegetables.Instance != null)
        {
            SelectVegetables.Instance.SetCancelColliderTutorial(true);
        }
    }

    /// <summary>
    /// Turns all colliders off, then turns on only the one whose list index equals the step. A step
    /// beyond the list leaves all off.
    /// </summary>
    void SetColliders(int dispIndex)
    {
        for (int i = 0, max = colliderList.Count; i < max; i++)
        {
            if (colliderList[i] == null)
            {
                continue;
            }
            colliderList[i].SetActive(false);
        }

        for (int i = 0, max = colliderList.Count; i < max; i++)
        {
            if (colliderList[i] == null)
            {
                continue;
            }
            if (i != dispIndex)
            {
                continue;
            }
            colliderList[i].SetActive(true);
        }
    }

    /// <summary>
    /// Scene changes a step needs beyond its DataList entry; steps with no case or an empty case
    /// change nothing here.
    /// </summary>
    void SetAction(int dispIndex)
    {
        switch ((Place)dispIndex)
        {
            case Place.TapKitchen:
                SetTapKitchen();
                break;
            case Place.CookingHelp:
                worldToScreenNGUIObject.gameObject.SetActive(false);
                break;
            case Place.CollectFood:
                SetFinishKitchen();
                break;

            case Place.TapTable:
                SetTapTable();

                if (table != null)
                {
                    // Moves the camera to the table so the marker aimed by SetTapTable is on
                    // screen.
                    touchMove.camera.transform.position = table.transform.position;
                }
                break;
            case Place.TableHelp:
                worldToScreenNGUIObject.gameObject.SetActive(false);
                break;
            case Place.StartTable:
                break;
            case Place.SkipTable:
                   break;
            case Place.CollectTable:
                SetTapTable();          
                break;

            case Place.LevelUp:
                break;

                case Place.ResultTable:
                break;
            case Place.ShopTable:
                worldToScreenNGUIObject.gameObject.SetActive(false);
                break;
            case Place.BuyTable:
                break;
            case Place.PutTable:
                // PutTable moves the camera to a fixed local position.
                touchMove.camera.transform.SetLocalPosition(-705f, -295f, 0f);
                break;
        }
    }

    /// <summary>
    /// Entry point for other scripts; unlike Start it requires Tutorial to be true.
    /// </summary>
    public static bool SetData(Place place, bool oneBackOK = false)
    {
        if (Instance == null)
        {
            return false;
        }

        return Instance.SetData((int)place, oneBackOK, true);
    }

    /// <summary>
    /// Returns false and changes nothing when the tutorial is not running or the step is behind the
    /// saved one. A request at or past DataList.Count ends the tutorial instead.
    /// </summary>
    bool SetData(int dataIndex, bool oneBackOK = false, bool tutorialCheck = true)
    {
        if (tutorialCheck && !Tutorial)
        {
            return false;
        }
        if (dataIndex >= DataList.Count)
        {
            Finish();
            return false;
        }
        // Going back is refused unless oneBackOK asks for exactly one step back. With a saved step
        // of 9: request 8 with oneBackOK passes, 7 fails, 9 re-applies step 9, and 12 jumps ahead.
        if (!(oneBackOK && dataIndex == SaveData.instance.data.tutorial - 1) && dataIndex < SaveData.instance.data.tutorial)
        {
            return false;
        }

        // The step is saved before the UI is built, so a restart resumes here, adjusted by
        // InitCheckTutorial.
        SaveData.instance.data.tutorial = dataIndex;
        SaveData.instance.Save();

        activeFalseObject.SetActive(true);

        Data data = DataList[dataIndex];
        SetMessage(data.messageData);
        SetFinger(data.fingerData);

        // Passing true makes closing this paper advance to the next step through EndPaper.
        OpenPaperTutorial(data.paperName, true);

        // SetColliders runs before SetAction so the step's collider is set before any marker or
        // camera change.
        SetColliders(dataIndex);
        SetAction(dataIndex);
        return true;
    }

    /// <summary>
    /// Advances one step from the saved value, subject to SetData's checks.
    /// </summary>
    public void NextData()
    {
        SetData(SaveData.instance.data.tutorial + 1);
    }

    /// <summary>
    /// A null message hides the window and the tap catcher, so the player cannot tap to continue.
    /// </summary>
    void SetMessage(MessageData messageData)
    {
        bool window_flag = (messageData != null);
        window.SetActive(window_flag);

        if (window_flag)
        {
            SetMessage(messageData.message, messageData.nextMarkFlag, messageData.underFlag);
        }
        else
        {
            touchObject.SetActive(false);
        }
    }

    void SetMessage(string message,bool nextMarkFlag,bool underFlag)
    {
        // The stored message is a localization key, not displayed text.
        messageLabel.text = LocalizationCustom.Get(message,LocalizationCustom.LocalizeType.Normal);
        touchObject.SetActive(nextMarkFlag);
        nextMarkObject.SetActive(nextMarkFlag);

        // For example underFlag true puts the window at (0, -220, 0), otherwise at (0, 252, 0).
        window.transform.localPosition = (underFlag ? UnderWindowY : TopWindowY) * Vector3.up;
    }

    /// <summary>
    /// Animates the pointing finger while it is shown: the second sprite in fingerList pulses each
    /// second, so fingerList needs at least two entries.
    /// </summary>
    void UpdateFinger()
    {
        if (fingers == null)
        {
            return;
        }
        if (!fingers.activeSelf)
        {
            return;
        }

        // In PutTable the finger follows the building being dragged, so all sprites are moved
        // every frame.
        if (SetSpecialFinger())
        {
            for (int i = 0; i < fingerList.Count; i ++)
            {
                fingerList[i].transform.localPosition = fingerPosition;
            }
        }

        fingerMoveLoopTimer += Time.deltaTime;
        if (fingerMoveLoopTimer > FingerMoveLoopTime)
        {
            fingerMoveLoopTimer = 0;
        }
        // Scale grows and alpha fades over each loop; at 0.5 s the scale is 1.25 and the alpha
        // 0.5.
        fingerList[1].transform.SetLocalScale(Mathf.Lerp(1.0f, 1.5f, fingerMoveLoopTimer / FingerMoveLoopTime));
        fingerList[1].alpha = Mathf.Lerp(1, 0, fingerMoveLoopTimer / FingerMoveLoopTime);
    }

    /// <summary>
    /// Finger positions for PutTable, used when the building is not being held down and when it is.
    /// </summary>
    static Vector3 SelectBuildingFingerPosDown = new Vector3(-95, -247, 0);
    static Vector3 SelectBuildingFingerPosUp = new Vector3(-95, -34, 0);

    /// <summary>
    /// Returns true only during PutTable, after choosing the finger position from whether the
    /// building is held.
    /// </summary>
    bool SetSpecialFinger()
    {
        Place id = (Place)SaveData.instance.data.tutorial;

        if (id == Place.PutTable)
        {
            fingerPosition = SelectBuilding.ObjectDown ? SelectBuildingFingerPosUp : SelectBuildingFingerPosDown;

            return true;
        }

        return false;
    }

    /// <summary>
    /// A null entry hides the finger; otherwise it is placed and its pulse restarts.
    /// </summary>
    void SetFinger(FingerData fingerData)
    {
        bool finger_flag = (fingerData != null);
        fingers.SetActive(finger_flag);

        if (finger_flag)
        {
            SetFinger(fingerData.pos, fingerData.rot);
        }
    }

    /// <summary>
    /// Every finger sprite gets the same position and rotation, and the pulse timer restarts.
    /// </summary>
    void SetFinger(Vector3 startPos,Vector3 rot)
    {
        if (fingers == null)
        {
            return;
        }
        fingers.SetActive(true);

        for (int i = 0; i < fingerList.Count; i++)
        {
            fingerList[i].transform.localPosition = startPos;
            fingerList[i].transform.localEulerAngles = rot;
        }

        fingerPosition = startPos;
        fingerMoveLoopTimer = 0;
    }

    /// <summary>
    /// Shows a help paper outside the step sequence; does nothing if there is no instance.
    /// </summary>
    public static void OpenPaperTutorialStatic(PaperTutorialType paperTutorialType)
    {
        if (Instance != null)
        {
            Instance.OpenPaperTutorial(paperTutorialType);
        }
    }

    void OpenPaperTutorial(PaperTutorialType paperTutorialType)
    {
        // Returns early when the paper's bit is already saved, so each paper opens at most once.
        PaperTutorialType type = (PaperTutorialType)SaveData.instance.data.paper;
        if (type != PaperTutorialType.None)
        {
            if (type.HasFlag(paperTutorialType))
            {
                //既に見ている
                return;
            }
        }

        // The bit is saved before opening, so the paper counts as seen even if it is closed at
        // once. For example saved Animal|Friend plus Menu gives Animal|Menu|Friend.
        type |= paperTutorialType;
        SaveData.instance.data.paper = (int)type;
        SaveData.instance.Save();

        string paperName = GetPaperName(paperTutorialType);
        // These papers are outside the step sequence, so closing one must not advance it.
        tutorialFlow = false;
        OpenPaperTutorial(paperName, paperTutorial, paperResources, false);
    }

    /// <summary>
    /// Builds the paper name as the localized prefix plus the paper's number; any other value gives
    /// an empty name, which OpenPaperTutorial ignores.
    /// </summary>
    private static string GetPaperName(PaperTutorialType paperTutorialType)
    {
        string name = string.Empty;
        switch (paperTutorialType)
        {
            case PaperTutorialType.Animal:
                name = LocalizationCustom.Get("Sprite69", LocalizationCustom.LocalizeType.Normal);
                name += "6";
                break;
            case PaperTutorialType.Menu:
                name = LocalizationCustom.Get("Sprite69", LocalizationCustom.LocalizeType.Normal);
                name += "8";
                break;
            case PaperTutorialType.Friend:
                name = LocalizationCustom.Get("Sprite69", LocalizationCustom.LocalizeType.Normal);
                name += "11";
                break;
            case PaperTutorialType.Roulette:
                name = LocalizationCustom.Get("Sprite69", LocalizationCustom.LocalizeType.Normal);
                name += "14";
                break;
            case PaperTutorialType.Shop:
                name = LocalizationCustom.Get("Sprite69", LocalizationCustom.LocalizeType.Normal);
                name += "1";
                break;
            case PaperTutorialType.Post:
                name = LocalizationCustom.Get("Sprite69", LocalizationCustom.LocalizeType.Normal);
                name += "16";
                break;
            case PaperTutorialType.FortuneTelling:
                name = LocalizationCustom.Get("Sprite69", LocalizationCustom.LocalizeType.Normal);
                name += "17";
                break;
            case PaperTutorialType.Collection:
                name = LocalizationCustom.Get("Sprite69", LocalizationCustom.LocalizeType.Normal);
                name += "18";
                break;
            case PaperTutorialType.Babyroom:
                name = LocalizationCustom.Get("Sprite69", LocalizationCustom.LocalizeType.Normal);
                name += "19";
                break;            
            default:
            name = string.Empty;
                break;
        }

        return name;
    }

    /// <summary>
    /// True when the paper's bit is in the saved mask, that is it has already been shown.
    /// </summary>
    public static bool GetPaperFlag(PaperTutorialType paperTutorialType)
    {
        PaperTutorialType type = (PaperTutorialType)SaveData.instance.data.paper;
        if (type != PaperTutorialType.None)
        {
            if (type.HasFlag(paperTutorialType))
            {
                //既に見ている
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Used for DataList papers: an empty name skips the paper, and tutorialFlow is only recorded
    /// when a paper actually opens.
    /// </summary>
    void OpenPaperTutorial(string paperName,bool tutorialFlow)
    {
        if (!string.IsNullOrEmpty(paperName))
        {
            this.tutorialFlow = tutorialFlow;
            // DataList holds only the number, so the localized prefix is added here the same way
            // GetPaperName does.
            paperName = LocalizationCustom.Get("Sprite69", LocalizationCustom.LocalizeType.Normal) + paperName;
            OpenPaperTutorial(paperName, paperTutorial, paperResources, tutorialFlow, orderManager);
        }
    }

    /// <summary>
    /// Loads the paper image from Sprite/Help and shows the paper object. In flow mode it also
    /// calls the order manager's sorting-order switch with false, which EndPaper reverses.
    /// </summary>
    public static void OpenPaperTutorial(string paperName,GameObject paperTutorial,ResourcesBytesLoader paperResources,bool tutorialFlow, OrderManager orderManager = null)
    {
        if (string.IsNullOrEmpty(paperName))
        {
            return;
        }

        paperName = "Sprite/Help/" + paperName;
        if (paperResources != null)
        {
            paperResources.Set(paperName);
        }
        if (paperTutorial != null)
        {
            paperTutorial.SetActive(true);
        }

        // Flow papers lower the animals' sorting order until EndPaper.
        if (tutorialFlow)
        {
            if (orderManager != null)
            {
                orderManager.SetAnimalSortingOrder(false);
            }
        }
    }

    /// <summary>
    /// Called when a paper is closed. For a flow paper it advances one step, so closing
    /// CookingHelp's paper (step 3) moves to SelectRecipe (4).
    /// </summary>
    public void EndPaper()
    {
        if (paperTutorial != null)
        {
            paperTutorial.SetActive(false);
        }

        if (tutorialFlow)
        {
            NextData();
        }

        if (tutorialFlow)
        {
            if (orderManager != null)
            {
                orderManager.SetAnimalSortingOrder(true);
            }
        }
    }

    /// <summary>
    /// Shows a stage paper only while the saved step is PuzzleHelp. No order manager is passed, so
    /// sorting order is left as it is.
    /// </summary>
    public static void CheckStageTutorial(string paperName, GameObject paperTutorial, ResourcesBytesLoader paperResources)
    {
        Place id = (Place)SaveData.instance.data.tutorial;

        if (id != Place.PuzzleHelp)
        {
            return;
        }

        OpenPaperTutorial(paperName, paperTutorial, paperResources, true);
    }

    /// <summary>
    /// Same once-only bit check and save as the instance version, but with the caller's paper
    /// object and loader.
    /// </summary>
    public static void OpenPaperTutorialStatic(GameObject paperTutorial, ResourcesBytesLoader paperResources, PaperTutorialType paperTutorialType)
    {
        PaperTutorialType type = (PaperTutorialType)SaveData.instance.data.paper;
        if (type != PaperTutorialType.None)
        {
            if (type.HasFlag(paperTutorialType))
            {
                //既に見ている
                return;
            }
        }

        type |= paperTutorialType;
        SaveData.instance.data.paper = (int)type;
        SaveData.instance.Save();

        string paperName = GetPaperName(paperTutorialType);
        OpenPaperTutorial(paperName, paperTutorial, paperResources, false);
    }

    /// <summary>
    /// Only writes Finish to the save data; the next Start then sees a step past DataList and runs
    /// Finish.
    /// </summary>
    public static void End()
    {
        SaveData.instance.data.tutorial = (int)Place.Finish;
        SaveData.instance.Save();
    }
}
