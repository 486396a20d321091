/*
 * Acts as one shop entry and forwards clicks to whichever owner shop is set, with the coin shop
 * checked first. It registers itself as the owner's current item before opening the owner's
 * confirmation window, so a later purchase knows which entry to buy.
 */
using UnityEngine;

public class DiamondShopItem : MonoBehaviour {
	public BuyButtonController buyButtonController;
	public UISprite itemSprite;
	public UISprite saleSprite;
	public UILabel velueLabel;
	public UILabel addNumLabel;
	public UILabel descriptionLabel;
	public int index;
	public CoinShop coinShop;
	public DiamondShop diamondShop;
	public DiamondShop.DiamondInfo diamondInfo;
	[SerializeField]
	private UILabel restTimeLabel;
	[SerializeField]
	private UISprite deleteFillter;
	[SerializeField]
	private BoxCollider collider;

	public double restTime;

	private void BuyCoin(){
		// Does nothing when the entry is not bound to pack data or a coin shop.
		if(diamondInfo == null || coinShop == null) return;
		coinShop.BuyCoin(diamondInfo);
	}

	public void OpenConfirmationWindow(){
		if(coinShop != null){
			coinShop.currentDiamondShopItem = this;
			coinShop.OpenConfirmationWindow();
		}
		else if(diamondShop != null){
			diamondShop.currentDiamondShopItem = this;
			diamondShop.OpenConfirmationWindow();
		}
	}

	/// <summary>
	/// Shows the filter and turns off the collider, so the item stops taking clicks.
	/// </summary>
	private void DeleteItem(){
		deleteFillter.gameObject.SetActive(true);
		collider.enabled = false;
	}
}
