/*
 * Builds a tab's sprite name from its id and category. When clicked, it selects that tab in
 * whichever window is assigned and rebuilds that window's list only if the selection changed.
 */
using UnityEngine;


//menuチップスシートのタブ
public class TypeTabItem : MonoBehaviour
{
	[SerializeField]
	private UISprite		tabSprite;
	
	private int				tabId;
	
	[SerializeField]
	private ShopWindow		shopWindow;
	[SerializeField]
	private BoxWindow		boxWindow;

	//タブ初期化
	public void Init(int tabId, int category, bool selected)
	{
		this.tabId			= tabId;

		string str = "bt_detail_tab_";

		if(tabId == -1)
		{
			str += "all";
		}
		else
		if(tabId == 0)
		{
			str += "use";
		}
		else
		{
			// Ids -1 and 0 map to fixed names, and other ids append the category and id, so
			// category 2 with tab 3 gives bt_detail_tab_2_3.
			str += category + "_"+tabId;
		}

		if(selected)
		{
			str		+= "_on";
		}

		//foodなら英語に
		if(tabId <= 0 && LocalizationCustom.GetLanguage() != "Japanese")
		{
			str += "_en";
		}
		
		tabSprite.spriteName		= str;
	}

	//クリック
	public void OnClick()
	{
		//ショップ
		if(shopWindow != null)
		{
			OnClickShop();
		}
		else
		//箱
		if(boxWindow != null)
		{
			OnClickBox();
		}
	}

	//ショップ用クリック
	private void OnClickShop()
	{
		//違うのを選択なら
		if(shopWindow.selectTab != tabId)
		{
			shopWindow.selectTab	= tabId;
			shopWindow.CreateShopitemList(true);
			
			shopWindow.PanelReset();
			
			MainManager.instance.PlaySound(MainManager.SoundType.ChangeShopCategory);
		}

		//タブがない場合はメッセージを開く
		if(shopWindow.nonTab && shopWindow.messageWindow != null)
		{
			shopWindow.messageWindow.openFlag	= true;
		}
	}


	//箱用クリック
	private void OnClickBox()
	{
		//違うのを選択なら
		if(boxWindow.selectTab != tabId)
		{
			boxWindow.selectTab	= tabId;
			boxWindow.Create(true, true);

			MainManager.instance.PlaySound(MainManager.SoundType.ChangeShopCategory);
		}
	}
}
