/*
 * Shows one catalog page at a time inside a message window. Set clamps the requested page,
 * activates only that page object, toggles the arrow buttons, updates the page label and opens the
 * window. The previous and next clicks call Set with the stored index shifted by one.
 */
using UnityEngine;

//NEWカタログの表示ウィンドウ
public class ShopNewCatalogDialog : MonoBehaviour 
{
	[SerializeField]
	private MessageWindow		messageWindow;

	//カタログゲームオブジェクト(1個ずつ)
	[SerializeField]
	private GameObject[]		catalogObjects;

	[SerializeField]
	private UILabel				pageLabel;

	[SerializeField]
	private GameObject			prevButton;
	[SerializeField]
	private GameObject			nextButton;

	private int					curIdx;

	public void Set( int newFlag )
	{
		curIdx	= newFlag;//たまたま一致してるのでこのインデックスを使う

		// Page numbers are 1-based, so 3 shows catalogObjects[2].
		int idx = curIdx - 1;

		if(idx < 0)
		{
			idx = 0;
		}
		else
		if(idx >= catalogObjects.Length)
		{
			idx	= catalogObjects.Length - 1;
		}

		//すべてをいったんオフしてから
		int i, n;
		for(i=0,n=catalogObjects.Length;i<n;i++)
		{
			catalogObjects[i].SetActive(idx == i);
		}
		//ボタンのアクティブ設定
		prevButton.SetActive(idx > 0);
		nextButton.SetActive(idx < catalogObjects.Length-1);

		//ページ表示更新
		pageLabel.text	= (idx+1)+"/"+catalogObjects.Length;

		messageWindow.openFlag	= true;
	}

	//前へ
	public void ClickPrev()
	{
		Set(curIdx-1);
	}
	//次へ
	public void ClickNext()
	{
		Set(curIdx+1);
	}
}
