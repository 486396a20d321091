/*
 * Shows a localized title chosen by the flag value and passes that flag back to the shop window
 * when clicked.
 */
using UnityEngine;

public class ShopTitleItem : MonoBehaviour 
{
	[SerializeField]
	private ShopWindow	shopWindow;
	[SerializeField]
	private UILabel		titleLabel;

	private int			newFlag;

	public void Initialize( int newFlag )
	{
		this.newFlag	= newFlag;
		titleLabel.text	= LocalizationCustom.Get("bns"+newFlag);
	}

	public void Click()
	{
		shopWindow.ClickTitleButton(newFlag);
	}
}
