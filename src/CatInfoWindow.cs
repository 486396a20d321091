/*
 * Shows a pet's status window and keeps it current. Open stores the pet's catNo and identityNo,
 * sets its picture, fills the labels at once and opens the window. While the window is open,
 * Update counts down one second, then UpdateStatus reloads the record, redraws the name, title,
 * stroke count and love bar, and resets the timer.
 */
using UnityEngine;

public class CatInfoWindow : MonoBehaviour
{
    private const float UpdateTime = 1f;

    public MessageWindow catStatusWindow;

    [SerializeField]
    private UILabel titleLabel;

    public UISprite catSprite;
    public UILabel catNameLabel;
    public UILabel strokeNumLabel;
    public UISprite loveBarSprite;
    public UILabel loveMaxLabel;
    private int catNo;
    private int identityNo;
    public Mst_Cat catMst;
    public Tbl_User_Item catData;
    public NameInputWindow catNameInputWindow;
    /// <summary>
    /// Counts down only while the status window is open, and UpdateStatus sets it back to one
    /// second.
    /// </summary>
    public float updateTimer = UpdateTime;

    private void Awake()
    {

    }

    void Start()
    {
    }

    private void Update()
    {
        if (!catStatusWindow.openFlag)
        {
            return;
        }

        if (updateTimer > 0f)
        {
            updateTimer -= Time.deltaTime;
            if (updateTimer <= 0f)
            {
                UpdateStatus();
            }
        }
    }

    void UpdateStatus()
    {
        updateTimer = UpdateTime;
        // Reloads the record each time, so changes made elsewhere show within a second. If no
        // record is found, the labels keep their old values.
        catData = SaveData.instance.oRMAccess.GetDataItemOne(ORMAccess.CategoryType.Cat, catNo, identityNo);
        if (catData != null)
        {
            catMst = SaveData.instance.SearchCat(catData.item_id);
            catNameLabel.text = catData.name;
            // An empty custom name falls back to the localized master name.
            if (catNameLabel.text == string.Empty)
            {
                catNameLabel.text = LocalizationCustom.Get(catMst.name);
            }
            titleLabel.text = LocalizationCustom.Get(catMst.name);

            // Zero and negative counts both show 0.
            if (catData.state01 > 0)
            {
                strokeNumLabel.text = catData.state01.ToString();
            }
            else
            {
                strokeNumLabel.text = "0";
            }

            // state06 is clamped to 0..100 for the bar. A value of 45 fills 0.45, while 130 fills
            // the whole bar and shows the max label.
            int value = catData.state06;
            if (value > 100)
            {
                value = 100;
            }
            else if (value < 0)
            {
                value = 0;
            }

            loveMaxLabel.gameObject.SetActive(value >= 100);
            loveBarSprite.fillAmount = value / 100f;
        }
    }

    public void Open(int catNo, int identityNo)
    {
        this.catNo = catNo;
        this.identityNo = identityNo;
        catSprite.spriteName = "chara_" + catNo + "_1";

        // Called before opening so the labels are already filled when the window appears.
        UpdateStatus();

        ////ウインドウを開く
        catStatusWindow.Open();
    }

    void OpenCatNameInputWindow()
    {
        catNameInputWindow.OpenCatName(catNo, identityNo);
    }
}
