/*
 * Runs a popup for choosing which crop to plant in an empty planter, and holds static drag state
 * for crop and harvest modes. Open picks a planter (passed in, found by item id, or the first
 * empty category-2 one) and centres the field camera on it. It then lays out pooled buttons, one
 * for each matching master item, widening the background to fit. Update slides and fades the panel
 * over 0.35 s according to the open flag and moves the drag sprite with the first touch. A button
 * leads to SelectPlant, which opens a confirm window, and StartPlant then writes the plant into
 * the planter and closes the panel.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms.GameCenter;

public class SelectVegetables : MonoBehaviour {

    public static SelectVegetables Instance;
    [SerializeField]
    private UIPanel panel;

    [SerializeField]
    private Camera camera;

    [SerializeField]
    private Camera myCamera;

    [SerializeField]
    private MessageWindow messageWindow;

    [SerializeField]
    private UISprite currentCropSprite;

    [SerializeField]
    private UISprite background;

    [SerializeField]
    private BoxCollider cancelCollider;

    [SerializeField]
    private GameObject defaultFalseObject;

    [SerializeField]
    private GameObject hideObject;

    private Vector2 defaultSize;

    /// <summary>
    /// Offset applied while hidden: at animation time 0 the panel sits 200 units below its target,
    /// and at time 1 it sits on the target.
    /// </summary>
    private readonly Vector3 DiffPos = new Vector3(0.0f, -200.0f, 0.0f);
    [SerializeField]
    private SelectVegetablesButton selectVegetablesButtonBase;
    public List<SelectVegetablesButton> selectVegetablesButtonList = new List<SelectVegetablesButton>();

    private Vector3 defaultPos;

    /// <summary>
    /// Horizontal gap between crop buttons, which is also the background width added for each extra
    /// button.
    /// </summary>
    private const float DistanceX = 70.0f;

    private const float DistanceY = 30.0f;

    private const float UnderLimit = 0.4f;

    private const float DiffTime = 0.35f;

    /// <summary>
    /// Clamped to 0..DiffTime. It rises while open and falls while closed.
    /// </summary>
    private float diffTimer = 0.0f;

    [SerializeField]
    private bool open = false;
    void Start() {

        // Instance is assigned before the panel check, so it is set even when no panel is
        // configured.
        Instance = this;

        if (this.panel == null) {
            return;
        }
        // These are the baselines that Open restores the background to and that Update slides the
        // panel back to.
        this.defaultSize = this.background.localSize;
        this.defaultPos = this.panel.transform.localPosition;

        if (this.defaultFalseObject != null) {
            this.defaultFalseObject.SetActive(false);
        }
    }

    /// <summary>
    /// Uses the same search as Open(int): it takes the first furniture with this building id whose
    /// item is empty (createNo 0). It moves the field camera there and records it as the touched
    /// furniture, and does nothing when none match.
    /// </summary>
    public void MoveCamera(int itemId) {

        List<FurnitureManager> furnitureList = CreateFurniture.tableList;
        for (int i = 0; i < furnitureList.Count; i++) {
            FurnitureManager furnitureManager = furnitureList[i];

            if(furnitureManager.mstBuilding.id != itemId) {
                continue;
            }

            if(furnitureManager.buildingItem == null || furnitureManager.buildingItem.createNo != 0) {
                continue;
            }

            if(this.fieldCamera != null) {
                this.fieldCamera.transform.SetLocalPosition(furnitureManager.transform.localPosition);
            }

            FurnitureManager.touchEventDownFurniture = furnitureManager;
            return;
        }
    }


    /// <summary>
    /// Finds the first empty planter with this building id and delegates to Open(FurnitureManager).
    /// The panel is left untouched if none is found.
    /// </summary>
    public void Open(int itemId) {

        List<FurnitureManager> furnitureList = CreateFurniture.tableList;
        for(int i = 0; i < furnitureList.Count; i++) {
            FurnitureManager furnitureManager = furnitureList[i];

            if(furnitureManager.mstBuilding.id != itemId) {
                continue;
            }

            if(furnitureManager.buildingItem == null || furnitureManager.buildingItem.createNo != 0) {
                continue;
            }

            this.Open(furnitureManager);
            return;
        }
    }

    [SerializeField]
    private Camera fieldCamera;
    /// <summary>
    /// With no argument, the first category-2 furniture with an empty building item is used. If
    /// none exists, the method returns before anything is shown.
    /// </summary>
    public void Open(FurnitureManager furnitureManager = null) {

        this.selectPlanter = furnitureManager;

        if(this.selectPlanter == null) {
            List<FurnitureManager> furnitureList = CreateFurniture.tableList;
            for(int i = 0; i < furnitureList.Count; i++) {
                FurnitureManager furnitureManager1 = furnitureList[i];
                if(furnitureManager1.mstBuilding.category != 2 || furnitureManager1.buildingItem == null || furnitureManager1.buildingItem.createNo != 0) {
                    continue;
                }

                this.selectPlanter = furnitureManager1;
                break;
            }

            if(this.selectPlanter == null) {
                return;
            }
        }

        if(this.selectPlanter != null) {
            if(this.fieldCamera != null) {
                this.fieldCamera.transform.SetLocalPosition(this.selectPlanter.transform.localPosition);
            }
        }

        // Setting open starts the slide-in animation in Update.
        this.open = true;
        this.gameObject.SetActive(true);
        if (this.defaultFalseObject != null) {
            this.defaultFalseObject.SetActive(true);
        }

        // Keeps only expand items whose id equals the planter's category. If none match, the panel
        // stays open and the buttons from any earlier Open are left as they were.
        int category = selectPlanter.mstBuilding.category;
        List<Mst_Item> mstItemList = SaveData.instance.GetMstItemList(ORMAccessMst.MstItemCategory.expand);
        List<Mst_Item> categoryMstItemList = new List<Mst_Item>();
        for(int i = 0; i < mstItemList.Count; i++) {
            if(mstItemList[i].id != category) {
                continue;
            }

            categoryMstItemList.Add(mstItemList[i]);
        }

        if(categoryMstItemList.Count == 0) {
            return;
        }

        SelectVegetablesButton selectVegetablesButton = null;

        // The background returns to its default width before it is widened again for this layout.
        this.background.SetDimensions((int)this.defaultSize.x, (int)this.defaultSize.y);
        this.selectVegetablesButtonBase.gameObject.SetActive(true);
        for(int i = 0; i < categoryMstItemList.Count; i++) {
            // Buttons are pooled: a new one is cloned only when the list is shorter than needed,
            // placed beside the template with the same scale and rotation.
            if (this.selectVegetablesButtonList.Count <= i) {
                selectVegetablesButton = Instantiate(this.selectVegetablesButtonBase);
                selectVegetablesButton.transform.parent = this.selectVegetablesButtonBase.transform.parent;
                selectVegetablesButton.transform.localScale = this.selectVegetablesButtonBase.transform.localScale;
                selectVegetablesButton.transform.localEulerAngles = this.selectVegetablesButtonBase.transform.localEulerAngles;

                selectVegetablesButton.selectVegetables = this;

                this.selectVegetablesButtonList.Add(selectVegetablesButton);
            }

            this.pos = this.selectVegetablesButtonBase.transform.localPosition;
            this.pos.y = 0.0f;
            if(categoryMstItemList.Count == 1) {
                this.pos.x = 0.0f;
            } else {
                // The buttons are centred, with 35 being half of DistanceX. With three items, i =
                // 0, 1, 2 gives x = -70, 0, 70, and a single item sits at 0.
                this.pos.x = -(35.0f * (categoryMstItemList.Count - 1)) + (SelectVegetables.DistanceX * i);
            }
            this.selectVegetablesButtonList[i].transform.localPosition = this.pos;
            this.selectVegetablesButtonList[i].gameObject.SetActive(true);

            this.selectVegetablesButtonList[i].Init(categoryMstItemList[i]);

            // The background grows 70 for each button after the first, so three buttons give the
            // default width plus 140.
            if(i >= 1) {
                this.background.SetDimensions(this.background.width + (int)SelectVegetables.DistanceX, (int)this.defaultSize.y);
            }
        }

        // Leftover pooled buttons from a larger earlier layout are hidden.
        for(int i = categoryMstItemList.Count; i < this.selectVegetablesButtonList.Count; i++) {
            this.selectVegetablesButtonList[i].gameObject.SetActive(false);
        }

        this.selectVegetablesButtonBase.gameObject.SetActive(false);
    }

    public void Cancel() {
        this.open = false;
    }

    void Update() {
        if (this.panel == null) {
            return;
        }

        // When the object being moved is in the lower 40% of the viewport, the panel targets the
        // origin instead of its default position.
        bool open = this.open;
        bool under = false;
        Vector2 stationaryView;

        if(open) {
            if (this.camera != null && StationaryMove.NowStationaryMove != null) {
                stationaryView = this.camera.WorldToViewportPoint(StationaryMove.NowStationaryMove.transform.position);
                under = stationaryView.y <= 0.4f;
            }
        }

        // For example, 0.175 s after opening, time is 0.5, so the panel sits 100 units below its
        // target at half alpha.
        this.diffTimer += open ? Time.deltaTime : -Time.deltaTime;
        if(this.diffTimer < 0.0f) {
            this.diffTimer = 0.0f;
        }else if(this.diffTimer > SelectVegetables.DiffTime) {
            this.diffTimer = SelectVegetables.DiffTime;
        }

        float time = this.diffTimer / SelectVegetables.DiffTime;

        this.panel.transform.localPosition = (under ? Vector3.zero : this.defaultPos) + (this.DiffPos * (1.0f - time));
        this.panel.alpha = time;

        if(this.messageWindow != null) {
            // Message input is allowed once the panel is fully shown or while a crop or harvest
            // drag is active. The cancel collider needs the panel fully shown, and hideObject
            // stays visible while any part of the panel shows.
            this.messageWindow.enabled = time >= 1.0f || CropMode || HarvestMode;
        }
        if(this.cancelCollider != null) {
            this.cancelCollider.enabled = time >= 1.0f;
        }
        if(this.hideObject != null) {
            this.hideObject.SetActive(time > 0.0f);
        }

        this.UpdateCropMode();
    }


    /// <summary>
    /// The drag sprite shows item_CropIndex while CropMode is on. Only the first touch is read.
    /// Ending or cancelling it clears both modes and resets CropIndex to 0, and with no touch
    /// nothing changes.
    /// </summary>
    void UpdateCropMode() {
        if (this.currentCropSprite != null) {
            this.currentCropSprite.gameObject.SetActive(CropMode);
            this.currentCropSprite.spriteName = "item_" + CropIndex;
        }

        if (!CropMode && !HarvestMode) {
            return;
        }

        // The touch screen position is turned into a world position through myCamera so the sprite
        // follows the finger.
        this.pos = Vector3.zero;
        bool isTouch = false;
        bool notTouch = false;
        if (Input.touchCount > 0) {
            this.touch = Input.GetTouch(0);
            this.pos = this.touch.position;
            isTouch = true;
            if(this.touch.phase == TouchPhase.Ended || this.touch.phase == TouchPhase.Canceled) {
                notTouch = true;
            }
        }

        if(isTouch) {
            if(this.currentCropSprite != null) {
                this.currentCropSprite.transform.position = this.myCamera.ScreenToWorldPoint(this.pos);
            }
        }

        if(notTouch) {

            CropMode = false;
            HarvestMode = false;
            CropIndex = 0;
        }
    }

    /// <summary>
    /// Lets a tutorial show or hide the cancel collider's object, and does nothing when none is
    /// set.
    /// </summary>
    public void SetCancelColliderTutorial(bool active) {

        if (this.cancelCollider == null) {
            return;
        }

        this.cancelCollider.gameObject.SetActive(active);
    }

    private Vector3 pos;
    private Touch touch;

    /// <summary>
    /// These are static, so they are shared by every instance and read by Update for the message
    /// window.
    /// </summary>
    public static bool HarvestMode = false;

    public static bool CropMode = false;

    public static int CropIndex = 0;

    private FurnitureManager selectPlanter;

    [SerializeField]
    private UISprite createPlantSprite;

    [SerializeField]
    private UILabel createPlantNameLabel;

    [SerializeField]
    private MessageWindow confirmWindow;
    private Mst_Item selectPlant;
    /// <summary>
    /// Stores the choice, shows its icon and its localised name followed by the text for key 684,
    /// and opens the confirm window.
    /// </summary>
    public void SelectPlant(Mst_Item selectPlant) {

        this.selectPlant = selectPlant;
        this.createPlantSprite.spriteName = "item_" + selectPlant.id;
        this.createPlantNameLabel.text = LocalizationCustom.Get(selectPlant.name, LocalizationCustom.LocalizeType.Normal) + LocalizationCustom.Get("684");
        this.confirmWindow.openFlag = true;
    }

    /// <summary>
    /// Needs selectPlanter from Open and selectPlant from SelectPlant. Once createNo is non-zero,
    /// this planter no longer matches the empty-planter searches in Open and MoveCamera.
    /// </summary>
    public void StartPlant() {
        MainManager.instance.PlaySound(MainManager.SoundType.TreeConstruction);

        //プランターに植える（育つ時間はボタンの示す秒数）
        this.selectPlanter.buildingItem.createNo = this.selectPlant.id;
        this.selectPlanter.buildingItem.maxTime = this.selectPlanter.buildingItem.restTime = this.selectPlant.id;
        this.selectPlanter.buildingItem.SaveBuildingItem();

        this.confirmWindow.openFlag = false;

        this.open = false;
    }
}
