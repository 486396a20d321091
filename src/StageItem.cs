/*
 * Each frame, unless update is false or itemType is Max, reads this item's held count from
 * SaveData and shows it as "x" plus the count. The count label shows only when the count is above
 * zero and the lock sprite is inactive, but MovePlus ignores the lock. The price shows exactly
 * when the count label is hidden, and its text comes from BuyDiamondButton.
 */
using UnityEngine;

/// <summary>
/// ステージにアイテム追加
/// </summary>
public class StageItem : MonoBehaviour {

	// 買うボタン
	public BuyDiamondButton buyButton;

	// 数ラベル
	public UILabel numLabel;

	// アイテムスプライト
	public UISprite itemSprite;

	// カギスプライト
	public UISprite lockSprite;

	// プラススプライト
	public UISprite plusSprite;

	// チェックマークスプライト
	public UISprite checkSprite;

	// 値段
	public GameObject price;

	// 値段ラベル
	public UILabel priceLabel;

	// アイテムタイプ
	public BuyDiamondButton.ItemType itemType = BuyDiamondButton.ItemType.Max;

	// 更新するかどうか
	public bool update = true;

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

		// 更新フラグがfalseの場合
		if(!this.update){

			// 処理を終了する
			return;

		}

		// アイテムタイプが設定されている場合
		if(itemType != BuyDiamondButton.ItemType.Max){

			// 持ち数ラベルの値変更
			int pointNum = 0;

			// アイテムタイプごと
			switch(itemType){

			// 爆弾
			case BuyDiamondButton.ItemType.Bomb:
			// A single-use variant shares one saved count with its regular item.
			case BuyDiamondButton.ItemType.BombOne:
				pointNum = SaveData.instance.data.bombPoint;
				break;

			// クロス
			case BuyDiamondButton.ItemType.Cross:
			case BuyDiamondButton.ItemType.CrossOne:
				pointNum = SaveData.instance.data.crossPoint;
				break;

			// 虹
			case BuyDiamondButton.ItemType.Rainbow:
			case BuyDiamondButton.ItemType.RainbowOne:
				pointNum = SaveData.instance.data.rainbowPoint;
				break;

			// こおり
			case BuyDiamondButton.ItemType.Slow:
			case BuyDiamondButton.ItemType.SlowOne:
				pointNum = SaveData.instance.data.slowPoint;
				break;

			// Any type not listed here leaves pointNum at 0, which hides the count label and shows
			// the price. For example, Bomb with bombPoint 3 and an inactive lock shows "x3" and
			// hides the price.
			case BuyDiamondButton.ItemType.MovePlus:
				pointNum = SaveData.instance.data.movePlus;
				break;

			}

			// 持ち数ラベルの値変更
			this.numLabel.text = "x"+pointNum;

			// 持ち数ラベル有効判定
			this.numLabel.gameObject.SetActive(pointNum>0 && (!this.lockSprite.gameObject.activeSelf || this.itemType == BuyDiamondButton.ItemType.MovePlus));

			// 値段有効化判定
			this.price.gameObject.SetActive(!this.numLabel.gameObject.activeSelf);
		
			// 値段
			this.priceLabel.text = "x"+BuyDiamondButton.GetPriceButton(this.itemType);

		}

	}

}
