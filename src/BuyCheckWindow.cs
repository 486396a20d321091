/*
 * Shows a prompt for a missing currency and sends the player to the matching shop. SetCurrencyType
 * must be called first: it stores the type and sets the icon and message. ClickCheckWindow later
 * reads that type to open either the gem shop or the coin shop, then hides the banner ad when in
 * the Stage scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BuyCheckWindow : MonoBehaviour
{
    private BuyDiamondButton.CurrencyType currencyType;

    public MessageWindow messageWindow;
    public DiamondShop diamondShopWindow;
    [SerializeField]
    private MessageWindow coinShopWindow;
    [SerializeField]
    private UISprite sprite;
    [SerializeField]
    private UILabel label;

    public void SetCurrencyType(BuyDiamondButton.CurrencyType type)
    {
        currencyType = type;
        if (sprite != null)
        {
            // Any type other than Diamond is treated as coins, both here and in ClickCheckWindow.
            sprite.spriteName = (currencyType == BuyDiamondButton.CurrencyType.Diamond) ? "shop_icon_diamond_1" : "shop_icon_coin_1";
        }
        if (label != null)
        {
            // The message is built from three localized pieces, and only the middle one depends on
            // the currency.
            label.text = LocalizationCustom.Get("645") +
                            LocalizationCustom.Get((currencyType == BuyDiamondButton.CurrencyType.Diamond) ? "49" : "85") +
                            LocalizationCustom.Get("646");
        }
    }

    public void ClickCheckWindow()
    {
        if (currencyType == BuyDiamondButton.CurrencyType.Diamond)
        {
            if (diamondShopWindow != null)
            {
                diamondShopWindow.OpenOrConnect();
                HideAd();
            }
        }
        else
        {
            if (coinShopWindow != null)
            {
                coinShopWindow.openFlag = true;
                HideAd();
            }
        }
    }

    public void HideAd()
    {
        // Outside the scene named Stage, the banner is left alone.
        if (SceneManager.GetActiveScene().name == "Stage")
        {
            StageModeManager.StageAdForceHide = BannerAdBalance.ForceHide;
            BannerAdBalance.SetBanner(false);
        }
    }
}
