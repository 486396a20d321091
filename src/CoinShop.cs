/*
 * Builds a two-column grid of coin packs by cloning a template item once for each entry in the
 * static coinInfoList, and sells coins for diamonds. Each clone keeps a reference back to this
 * shop. Its confirmation click stores the clone in currentDiamondShopItem, so the argument-free
 * BuyCoin must come after that click. A purchase takes diamonds from SaveData, adds coins, opens
 * the success window, reports the before and after totals and plays a sound. When diamonds are
 * short, it opens the buy-check window set to the diamond currency instead.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoinShop : MonoBehaviour {
	/// <summary>
	/// Horizontal gap between the two columns and vertical gap between rows, in the template's
	/// local units.
	/// </summary>
	private const float DistanceX = 202f;
	private const float DistanceY = 205f;

	public DiamondShopItem CoinShopItemBase;
	public MessageWindow buySuccessWindow;
	public MessageWindow diamondShopWindow;
	public GameObject tapJoyObject;

	private Vector3 pos;

	[SerializeField]
	private BuyCheckWindow buyCheckWindow;
	[SerializeField]
	private MessageWindow confirmationWindow;
	[HideInInspector]public DiamondShopItem currentDiamondShopItem;

	/// <summary>
	/// Start makes one grid item for each non-null entry in list order, so an entry's position in
	/// this list decides where it sits in the grid.
	/// </summary>
	public static List<DiamondShop.DiamondInfo> coinInfoList = new List<DiamondShop.DiamondInfo>(){
		new DiamondShop.DiamondInfo(string.Empty, 25, string.Empty, 5000, "+0%", "+0%", "shop_icon_coin_1", 0, string.Empty, false, 0),
		new DiamondShop.DiamondInfo(string.Empty, 50, string.Empty, 10500, "+5%", "+5%", "shop_icon_coin_2", 0, string.Empty, false, 0),
		new DiamondShop.DiamondInfo(string.Empty, 105, string.Empty, 22500, "+7%", "+7%", "shop_icon_coin_3", 0, string.Empty, false, 0),
		new DiamondShop.DiamondInfo(string.Empty, 230, string.Empty, 51000, "+11%", "+11%", "shop_icon_coin_4", 0, string.Empty, false, 0),
		new DiamondShop.DiamondInfo(string.Empty, 500, string.Empty, 115000, "+15%", "+15%", "shop_icon_coin_5", 0, string.Empty, false, 0),
		new DiamondShop.DiamondInfo(string.Empty, 1000, string.Empty, 250000, "+25%", "+25%", "shop_icon_coin_6", 0, string.Empty, false, 0),
	};

	private void Start(){
		DiamondShopItem diamondShopItem = null;
		// The template is switched on so its clones come out active, and it is hidden again after
		// the loop so only the clones show.
		CoinShopItemBase.gameObject.SetActive(true);
		for(int i = 0, cnt = coinInfoList.Count; i < cnt; i++){
			if(coinInfoList[i] == null) continue;
			diamondShopItem = Instantiate(CoinShopItemBase) as DiamondShopItem;
			diamondShopItem.transform.parent = CoinShopItemBase.transform.parent; 
			diamondShopItem.transform.localScale = CoinShopItemBase.transform.localScale;
			diamondShopItem.transform.localEulerAngles = CoinShopItemBase.transform.localEulerAngles;
			pos = CoinShopItemBase.transform.localPosition;
			// Column is i % 2 and row is i / 2; for example i = 3 shifts x by 202 and lowers y by
			// 205, so six entries fill three rows of two.
			pos.x += DistanceX * (i % 2);
			pos.y -= DistanceY * (i / 2);
			diamondShopItem.transform.localPosition = pos;
			// Names are 1-based, so the first clone is CoinShopItem_1.
			diamondShopItem.name = "CoinShopItem_" + (i + 1);
			diamondShopItem.index = coinInfoList[i].index;
			diamondShopItem.itemSprite.spriteName = coinInfoList[i].itemSpriteName;
			diamondShopItem.saleSprite.gameObject.SetActive(coinInfoList[i].saleFlag);
			diamondShopItem.addNumLabel.text = "x" + coinInfoList[i].num;
			diamondShopItem.velueLabel.text = coinInfoList[i].valueJP.ToString();
			// Japanese text is used only when Global.country is "JP", and the label is hidden when
			// the chosen text is empty.
			diamondShopItem.descriptionLabel.text = (Global.country == "JP")? coinInfoList[i].descriptionJP : coinInfoList[i].descriptionEN;
			diamondShopItem.descriptionLabel.gameObject.SetActive(!string.IsNullOrEmpty(diamondShopItem.descriptionLabel.text));
			diamondShopItem.diamondInfo = coinInfoList[i];
			diamondShopItem.coinShop = this;
		}
		CoinShopItemBase.gameObject.SetActive(false);

		// The Tapjoy object is shown or hidden by the entry at index 5 of
		// DiamondShop.TapjoyAndCARewardList.
		tapJoyObject.SetActive (DiamondShop.TapjoyAndCARewardList[5].show);
	}

	/// <summary>
	/// Relies on currentDiamondShopItem having been set by DiamondShopItem.OpenConfirmationWindow.
	/// </summary>
	public void BuyCoin(){
		BuyCoin(currentDiamondShopItem.diamondInfo);
	}
	
	public void BuyCoin(DiamondShop.DiamondInfo diamondInfo){
		// The success text is set before the balance check, whatever the outcome.
		buySuccessWindow.text = LocalizationCustom.Get("638", LocalizationCustom.LocalizeType.Normal);
		// An equal balance is enough: 100 diamonds buy a pack priced at 100 and leave 0.
		if(SaveData.instance.data.diamondPoint >= diamondInfo.valueJP){
			SaveData.instance.data.diamondPoint -= diamondInfo.valueJP;

			SaveData.instance.data.coinNum += diamondInfo.num;

			buySuccessWindow.openFlag = true;
			if(confirmationWindow != null){
				confirmationWindow.openFlag = false;
			}

			// Earlier totals are rebuilt from the new ones; for example, with coinNum now 15000
			// after adding 5000, the old coin total sent is 10000, and the old diamond total is
			// the current one plus the price.
			BuyDiamondWindow.SendUserItemsData(1, 0, 0, 
			                                   diamondInfo.num, 
			                                   SaveData.instance.data.coinNum - diamondInfo.num, 
			                                   SaveData.instance.data.coinNum, 
			                                   diamondInfo.valueJP, 
			                                   SaveData.instance.data.diamondPoint + diamondInfo.valueJP, 
			                                   SaveData.instance.data.diamondPoint);

			MainManager.instance.PlaySound(MainManager.SoundType.CashExchange);
		}
		else {
			// With no buy-check window assigned, a short balance does nothing.
			if(buyCheckWindow != null){
				buyCheckWindow.SetCurrencyType(BuyDiamondButton.CurrencyType.Diamond);
				buyCheckWindow.messageWindow.openFlag = true;
			}
		}
	}

	public void OpenConfirmationWindow(){
		if(confirmationWindow == null) return;
		confirmationWindow.openFlag = true;
	}
}
