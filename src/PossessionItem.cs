/*
 * Shows one item type's sprite and held count, both taken from BuyDiamondButton. Start also
 * renames the GameObject, and Update refreshes the count each frame.
 */
using UnityEngine;

/// <summary>
/// 手持ちアイテム
/// </summary>
public class PossessionItem : MonoBehaviour {

	// アイテムタイプ
	public BuyDiamondButton.ItemType itemType;

	// アイテムスプライト
	public UISprite itemSprite;

	// 手持ちラベル
	public UILabel possessionLabel;


	private void Awake () {



	}

	// Use this for initialization
	void Start () {

		// The enum value is used as an index into itemList, so the enum order must match the list
		// order.
		int num = (int)this.itemType;

		// スプライト変更
		this.itemSprite.spriteName = BuyDiamondButton.itemList[num].itemSpriteName;

		// 個数ラベル
		this.possessionLabel.text = "x" + BuyDiamondButton.GetItemPossession(this.itemType);

		// アイテム名
		this.gameObject.name = BuyDiamondButton.itemList[num].itemSpriteName;

	}

	private void Update () {

		// 個数ラベル
		this.possessionLabel.text = "x" + BuyDiamondButton.GetItemPossession(this.itemType);

	}

}
