using UnityEngine;

//家具屋のカテゴリタブ
public class TabItem : MonoBehaviour
{
	public UISprite		tabSprite;

	public BuyDiamondWindow.Category	category = BuyDiamondWindow.Category.None;

	[SerializeField]
	private ShopWindow	shopWindow;

	private void Awake()
	{
		if(shopWindow == null)
		{
			shopWindow = GetComponentInParent<ShopWindow>();
		}
	}

	//クリック
	public void OnClick()
	{
		if(shopWindow == null)
		{
			return;
		}

		//違うカテゴリを選択なら
		if(shopWindow.baseCategory != category)
		{
			shopWindow.baseCategory	= category;
			shopWindow.selectTab	= -1;
			shopWindow.CreateShopitemList(false);

			shopWindow.PanelReset();

			//NEW表示を消す
			BuyDiamondWindow.UpdateTabKeyValue(category);

			MainManager.instance.PlaySound(MainManager.SoundType.ChangeShopCategory);
		}
	}
}
