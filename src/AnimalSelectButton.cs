/*
 * Drives one entry in the animal selection window, showing an animal's icon, liked food, love
 * meter, lock state, baby badge and notice marker. The owner sets the public fields (animalNo,
 * identityNo, babyFlag, mstCat, tblUserItem, animalSelectWindow) before calling Init, which builds
 * the visuals from them. Update then reloads the save-data row about once a second and refreshes
 * the meter, and re-evaluates the notice marker every frame. Tapping the entry either records it
 * as the favourite through the window or asks CageManager to place the cat, opening a care or over
 * window if that fails.
 */
using UnityEngine;

public class AnimalSelectButton : MonoBehaviour {

    [SerializeField]
    private CageManager cageManager;

    [HideInInspector]
    public AnimalSelectWindow animalSelectWindow;

    [SerializeField]
    private BoxCollider buttonCollider;

    [SerializeField]
    private UISprite frame;

    [SerializeField]
    private UISprite check;

    [SerializeField]
    private UISprite animalIcon;

    [SerializeField]
    private UISprite foodIcon;

    [SerializeField]
    private UISprite favoriteIcon;

    [SerializeField]
    private GameObject meterObject;

    [SerializeField]
    private UISprite loveMeter;

    [SerializeField]
    private UILabel lovePercent;

    [SerializeField]
    private GameObject lockObject;

    public UILabel animalName;

    [SerializeField]
    private UILabel needStarNum;

    [SerializeField]
    private GameObject noticeObject;

    [SerializeField]
    private UISprite babyIcon;


    public int animalNo;

    public int identityNo;

    public int babyFlag;


    private const float UpdateTime = 1.0f;

    public float updateTimer = UpdateTime;

    public Tbl_User_Item tblUserItem;
    public Mst_Cat mstCat;

    private bool openFlag;

    private bool use;

    private float size = 1.0f;
    public void Init(bool openFlag) {

        this.openFlag = openFlag;

        // The first reload is staggered by animal number, so animalNo 5 waits 1.5 s. Different
        // buttons therefore reload on different frames.
        this.updateTimer = UpdateTime + (this.animalNo * 0.1f);

        this.buttonCollider.enabled = openFlag;

        this.foodIcon.gameObject.SetActive(openFlag);

        this.meterObject.SetActive(openFlag);

        this.lockObject.SetActive(!openFlag);

        // Locked entries dim the icon to 30% grey, and their collider, food icon and meter are
        // turned off.
        this.animalIcon.color = !openFlag ? new Color(0.3f, 0.3f, 0.3f) : Color.white;
        if(this.animalNo > 0) {
            this.animalIcon.spriteName = CatManager.GetImageNameNGUI(this.animalNo);
        }

        if(this.mstCat != null) {
            this.foodIcon.spriteName = "food_" + this.mstCat.like_recipe_id;

            this.needStarNum.text = this.mstCat.need_star.ToString();

            this.UpdateName();
        }



        if(this.tblUserItem != null) {
            // A use_flag of 0 selects frame_10 with the check mark and sets use, which
            // SetNoticeObject reads.
            this.SetFrameSprite(this.tblUserItem.use_flag == 0);
        }

        // size is reset on each Init because SelectCat passes it on to ChangeCatAtlas. A babyFlag
        // of 1 keeps full size with BabyRoom_Icon2, and any other positive value uses
        // BabyRoom_Icon at 0.7 scale.
        this.size = 1.0f;
        if(this.babyIcon != null) {
            this.babyIcon.gameObject.SetActive(this.babyFlag > 0);
            if(this.babyIcon.gameObject.activeSelf) {
                if(this.babyFlag == 1) {
                    this.babyIcon.spriteName = "BabyRoom_Icon2";
                }else {
                    this.babyIcon.spriteName = "BabyRoom_Icon";
                    this.size = 0.7f;
                }
            }
        }

        this.animalIcon.transform.SetLocalScale(this.size);
        this.SetLoveMeter();

        this.SetNoticeObject();
    }

    public void SetLoveMeter() {
        if(this.tblUserItem == null) {
            this.loveMeter.fillAmount = 0.0f;
            this.lovePercent.text = string.Empty;
            return;
        }

        // state06 is clamped to 0–100. A value of 130 becomes 100, giving fillAmount 1.0 and
        // "100%", and 45 gives 0.45 and "45%".
        int syoyuo = this.tblUserItem.state06;
        if(syoyuo > 100) {
            syoyuo = 100;
        }else if(syoyuo < 0) {
            syoyuo = 0;
        }

        this.loveMeter.fillAmount = syoyuo / 100.0f;
        this.lovePercent.text = syoyuo + "%";
    }

    /// <summary>
    /// An owned cat shows the marker while the cage count is below capacity and the cat is not in
    /// use. An unowned master cat shows it once the star count reaches need_star. With no data, the
    /// marker is hidden.
    /// </summary>
    void SetNoticeObject() {
        if(this.noticeObject != null) {
            if(this.tblUserItem != null) {
                int capacity = SaveData.instance.GetCatCapacity();
                this.noticeObject.SetActive(CageManager.catNum < capacity && this.use == false);
            }else if(this.mstCat != null) {
                this.noticeObject.SetActive(this.mstCat.need_star <= SaveData.instance.data.starNum);
            }else {
                this.noticeObject.SetActive(false);
            }
        }
    }

    void Update() {
        // The timer only runs for unlocked entries. When it drops to zero it reloads the row,
        // redraws the meter and restarts at one second, so it repeats indefinitely.
        if(this.updateTimer > 0.0f && this.lockObject.activeSelf == false) {
            this.updateTimer -= Time.deltaTime;
            if(this.updateTimer <= 0.0f) {
                this.LoadTblUserItem();
                this.SetLoveMeter();
                this.updateTimer = UpdateTime;
            }
        }

        this.SetNoticeObject();
    }

    public void UpdateName() {
        if (this.mstCat != null) {
            // Japanese text is limited to one line and other languages to two. The width is copied
            // from the window's template button, so animalSelectWindow must be assigned before
            // Init runs.
            this.animalName.maxLineCount = LocalizationCustom.Japanese() ? 1 : 2;
            this.animalName.text = LocalizationCustom.Get(this.mstCat.name, LocalizationCustom.LocalizeType.Normal);
            this.animalName.width = animalSelectWindow.animalSelectButtonBase.animalName.width;
        }
        
    }

    public void LoadTblUserItem() {
        this.tblUserItem = SaveData.instance.oRMAccess.GetDataItemOne(ORMAccess.CategoryType.Cat, this.animalNo, identityNo);
    }

    /// <summary>
    /// 選択した時
    /// </summary>
    public void SelectCat() {
        // In favourite mode the choice is saved, the mode is toggled off, all favourite icons are
        // refreshed and the window closes. The first favourite picked while owning at least two
        // cats grants one diamond point, and the favoriteDiamond flag keeps that from repeating.
        if (this.animalSelectWindow.selectFavorite) {
            SaveData.instance.data.favoriteAnimalId = this.animalNo;
            SaveData.instance.Save();
            this.animalSelectWindow.ChangeSelectFavoriteMode();
            this.animalSelectWindow.SetFavoriteIconAll();
            this.animalSelectWindow.AutoClose();

            if(SaveData.instance.tbl_user_catList != null &&
               SaveData.instance.tbl_user_catList.Count >= 2 &&
                SaveData.instance.data.favoriteDiamond == 0) {
                SaveData.instance.data.favoriteDiamond = 1;
                SaveData.instance.data.diamondPoint++;
                SaveData.instance.Save();
            }
        }else {
            // If the cage accepts the cat, the house info is flagged for update. Otherwise the
            // care window opens when this cat's care is running, and the over window opens in
            // every other case.
            if(cageManager.ChangeCatAtlas(this.animalNo, this.identityNo, size, this)) {
                MainManager.instance.updateUserOuchiInfo = true;
            }else {
                if (this.tblUserItem != null && SaveData.instance.CheckRunCare(this.tblUserItem.item_id)) {
                    if (this.animalSelectWindow != null && this.animalSelectWindow.animalsCareWindow != null) {
                        this.animalSelectWindow.animalsCareWindow.openFlag = true;
                    }
                }else {
                    if (this.animalSelectWindow != null && this.animalSelectWindow.animalsOverWindow != null) {
                        this.animalSelectWindow.animalsOverWindow.openFlag = true;
                    }
                }
            }
        }
    }

    public void SetFavoriteIcon() {
        this.favoriteIcon.gameObject.SetActive(SaveData.instance.data.favoriteAnimalId == this.animalNo);
    }

    public void SetFrameSprite(bool disp) {
        this.frame.spriteName = disp ? "frame_10" : "frame_3";
        this.check.gameObject.SetActive(disp);
        this.use = disp;
    }

    /// <summary>
    /// Release is delegated to the window and does nothing when no window is attached.
    /// </summary>
    public void SetRelease() {
        if (this.animalSelectWindow == null) {
            return;
        }

        this.animalSelectWindow.SetRelease(this);
    }

    /// <summary>
    /// The info window is only opened outside favourite mode.
    /// </summary>
    public void StationaryCat() {
        if (this.animalSelectWindow.selectFavorite == false) {
            CageWindowManager.OpenCatInfoWindow(this.animalNo, this.identityNo);
        }
    }


}
