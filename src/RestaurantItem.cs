/*
 * Shows one dish with its icon, name and city stock, switches between a go button and a box
 * depending on stock, marks whether it is cooking, and sends the dish id to the RestaurantManager
 * on click.
 */
using UnityEngine;

/// <summary>
/// レストランアイテム.
/// </summary>
public class RestaurantItem : MonoBehaviour
{
    [SerializeField]
    private RestaurantManager restaurantManager;

    [SerializeField]
    private UISprite itemIcon;

    [SerializeField]
    private UILabel itemLabel;

    [SerializeField]
    private UILabel volumeLabel;

    [SerializeField]
    private GameObject goButton;

    [SerializeField]
    private GameObject boxObject;

    [SerializeField]
    private GameObject cookingObject;

    private Mst_Item mstItem;

    public bool Initialize(int itemId)
    {
        // The record is kept for Click; an unknown id returns false before any widget is touched.
        this.mstItem = SaveData.instance.GetMstItem(itemId);
        if (this.mstItem == null)
        {
            return false;
        }

        var volume = SaveData.instance.GetItemCityNumFromItemId(itemId);

        this.itemIcon.spriteName = "item_" + mstItem.id;

        this.itemLabel.text = LocalizationCustom.Get(mstItem.name, LocalizationCustom.LocalizeType.Normal);

        this.volumeLabel.text = volume.ToString();

        // Exactly one of the go button and the box is active: stock 0 or less shows the button,
        // positive stock shows the box.
        goButton.SetActive(volume <= 0);
        boxObject.SetActive(volume > 0);
        // The cooking marker follows CheckCookingFood alone, regardless of stock.
        cookingObject.SetActive(SaveData.instance.CheckCookingFood(itemId));
        // Reads the state just set, so stock 3 returns true and stock 0 returns false.
        return !goButton.activeSelf;
    }

    /// <summary>
    /// クリック.
    /// </summary>
    public void Click()
    {
        // Sends the id saved by Initialize.
        restaurantManager.ClickGoButton(mstItem.id);
    }
}
