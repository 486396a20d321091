/*
 * Fills one friend-point shop entry from a FriendShopDto and records its purchase. Init copies the
 * DTO's category, item id and volume into fields and sets the labels, icon and buy button.
 * OpenConfirmation passes this entry, its icon, a message and the volume text to the
 * FriendManager. BuySuccess later reads the same fields to add the item, save and report the sale.
 * Init must succeed first, since BuySuccess reads friendShopDto.
 */
using UnityEngine;

public class FriendShopItem : MonoBehaviour {
	private FriendManager friendManager;
	private FriendManager.FriendShopDto friendShopDto;

	[SerializeField] private UISprite itemIcon = null;
	[SerializeField] private UILabel itemName = null;
	[SerializeField] private UILabel valueLabel = null;
	[SerializeField] private UILabel volumeLabel = null;

	[SerializeField] private GameObject dailyLimitObject = null;

	[SerializeField] private UILabel dailyLimitLabel = null;

	[SerializeField] private GameObject buttonObject = null;
	[SerializeField] private BoxCollider buttonCollider = null;

	private int itemId;
	private int itemNum;

	public BuyDiamondWindow.Category category { get; private set; }

	/// <summary>
	/// Returns false for a null DTO or one whose needVer is above 37, and in both cases leaves the
	/// labels and fields unchanged.
	/// </summary>
	public bool Init(FriendManager friendManager, FriendManager.FriendShopDto friendShopDto) {
		this.friendManager = friendManager;
		this.friendShopDto = friendShopDto;

		if (friendShopDto != null) {
			if (friendShopDto.needVer > 37) {
				return false;
			}
			category = (BuyDiamondWindow.Category)friendShopDto.category;
			itemId = friendShopDto.itemId;
			itemNum = friendShopDto.volume;
			valueLabel.text = friendShopDto.buyPrice.ToString();
			// A volume of 3 shows "x3"; a volume of 0 or less shows nothing.
			volumeLabel.text = (itemNum <= 0) ? string.Empty : ("x" + itemNum);
			BuyDiamondWindow.SetSpriteName(itemIcon, category, itemId, false);
			itemName.text = BuyDiamondWindow.GetItemNameCity(category, itemId);
			
			dailyLimitLabel.text = friendShopDto.dayLimit + "/" + friendShopDto.dayLimitMax;
			// A dayLimit above 0 shows the "dayLimit/dayLimitMax" count and exactly 0 shows
			// dailyLimitObject instead. A negative value hides both.
			dailyLimitLabel.gameObject.SetActive(friendShopDto.dayLimit > 0);
			dailyLimitObject.SetActive(friendShopDto.dayLimit == 0);

			// Reads the state set just above, so it must come after it; the button is clickable
			// only while dailyLimitObject is hidden.
			buttonCollider.enabled = !dailyLimitObject.activeSelf;

			return true;
		}

		return false;
	}

	///<summary>
	/// 購入確認を開きます。
	///</summary>
	private void OpenConfirmation() {
		if (friendManager == null) {
			return;
		}
		string message = string.Empty;
		if (category == BuyDiamondWindow.Category.Recipe) {
			message = LocalizationCustom.Get("700", LocalizationCustom.LocalizeType.Normal) + itemName.text + LocalizationCustom.Get("701", LocalizationCustom.LocalizeType.Normal);
		}
		else {
			message = LocalizationCustom.Get("699", LocalizationCustom.LocalizeType.Normal) + itemName.text + LocalizationCustom.Get("732", LocalizationCustom.LocalizeType.Normal);
		}
		friendManager.OpenConfirmation(this, itemIcon, message, volumeLabel.text);
	}

	public int GetMstShopId() {
		if (friendShopDto == null) {
			return -1;
		}
		return friendShopDto.id;
	}

	public void BuySuccess(BuyDiamondButton buyDiamondButton, int friendPoint) {
		// Non-food items add itemNum as the amount with volume 1, or itemId when itemNum is 0 or
		// less. Food always adds itemId with itemNum as the volume, e.g. itemId 5 and itemNum 3
		// gives AddItem(Food, 5, true, true, 3).
		int addNum = (itemNum <= 0) ? itemId : itemNum;
		int addVolume = 1;
		if (category == BuyDiamondWindow.Category.Food) {
			addNum = itemId;
			if (itemNum > 0) {
				addVolume = itemNum;
			}
		}
		buyDiamondButton.AddItem(category, addNum, true, true, addVolume);
		SaveData.instance.Save();

		// friendPoint + buyPrice is sent next to friendPoint, so friendPoint is taken as the
		// balance after paying.
		BuyDiamondWindow.SendUserItemsData(94, 0, 0, (int)category, itemId, itemNum, friendShopDto.buyPrice, friendPoint + friendShopDto.buyPrice, friendPoint);
	}
}
