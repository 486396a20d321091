/*
 * Shows a no-life window at most once while a persisted flag stays set. On start, if that flag is
 * unset and the player has no chance points, a random roll against the ad percentage opens the
 * window, sets the flag and localizes its labels. Each frame, the ad icon is hidden while the
 * Tapjoy message window is open and shown again after it closes.
 */
using UnityEngine;

public class NoLifeWindow : MonoBehaviour
{
    const string NoLifeFlagKey = "NoLifeFlagKey";
    /// <summary>
    /// Stored in PlayerPrefs as 1 or 0. Once it is true, Start returns early on every later run,
    /// which also skips enabling the app button.
    /// </summary>
    public static bool NoLifeFlag
    {
        get { return PlayerPrefs.GetInt(NoLifeFlagKey, 0) == 1; }
        set { if (value) { PlayerPrefs.SetInt(NoLifeFlagKey, 1); } else { PlayerPrefs.SetInt(NoLifeFlagKey, 0); } }
    }


    public BuyDiamondButton lifePointBuyButton;
    public MessageWindow noLifeWindow;
    public UILabel titleLabel;
    public UILabel facebookButtonLabel;
    public UILabel tweetButtonLabel;
    public GameObject moreObject;
    public GameObject tapJoyObject;
    public GameObject appButton;

    void Start()
    {
        if (NoLifeFlag)
        {
            return;
        }

        tapJoyObject.SetActive(
            DiamondShop.TapjoyAndCARewardList[0].show);

        adFlag = MainManager.instance.GetAdFlag((int)MainManager.AdList.AdName.NO_LIFE);

        // With a percentage of 30, Random.Range(0, 100) gives 0 to 99, so rolls of 0 to 29 open
        // the window, about 30 percent of the time.
        if (SaveData.instance.data.chancePoint <= 0 && adFlag != null && Random.Range(0, 100) < adFlag.percentage)
        {
            noLifeWindow.openFlag = true;
            NoLifeFlag = true;
            if (LocalizationCustom.Japanese(LocalizationCustom.LocalizeType.Normal))
            {
                titleLabel.text = "ライフが回復するまでの\nひまつぶしに";
            }
            else
            {
                titleLabel.text = "No Life!!";
            }
            if (LocalizationCustom.Japanese(LocalizationCustom.LocalizeType.Button))
            {
                moreObject.SetActive(true);
            }
            else
            {
                moreObject.SetActive(false);
            }
            tweetButtonLabel.text = MainManager.instance.GetTweetButtonLabel();
        }

        if (appButton != null)
        {
            appButton.SetActive(true);
        }
    }

    /// <summary>
    /// Records that Update hid the icon for the Tapjoy window, so it only restores an icon it hid
    /// itself.
    /// </summary>
    bool tapJoyFlag;
    MainManager.AdList.Ad adFlag;
    public GameObject adIcon;
    void Update()
    {
        if (MainManager.instance.tapJoyMessageWindow != null)
        {
            if (adIcon.activeSelf && MainManager.instance.tapJoyMessageWindow.openFlag)
            {
                FinishAdIcon();
                tapJoyFlag = true;
            }
            if (tapJoyFlag && !adIcon.activeSelf && !MainManager.instance.tapJoyMessageWindow.openFlag)
            {
                InitAdIcon();
                tapJoyFlag = false;
            }
        }
    }
	
	//ライフ購入
	private void Life()
	{
		FinishAdIcon();
		lifePointBuyButton.OpenBuyWindow();
	}
	
	private void InitAdIcon()
	{
		adIcon.SetActive(true);
	}
	
	private void FinishAdIcon()
	{
		adIcon.SetActive(false);
	}
}
