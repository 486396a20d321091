/*
 * Shows one collection slot: SetType picks the sprite from the type index, Init shows the owned
 * count, toggles the new marker and tints the sprite black when none are owned, and
 * OpenItemMessageWindow fills the message window with the localized description only for unowned
 * slots.
 */
using UnityEngine;

public class CollectionItem : MonoBehaviour 
{

	public static string ImageName = "c_";


	public MessageWindow itemMessageWindow;
	public UISprite sprite;
	public UILabel numLabel;
	public int type;
	public int getNum;
	public UISprite newSprite;

	public void OpenItemMessageWindow()
	{
		if( getNum <= 0 )
		{
			this.itemMessageWindow.openFlag = true;
			this.itemMessageWindow.titleLabel.text = LocalizationCustom.Get( SaveData.instance.mst_collectionList[ this.type ].description
				                                , LocalizationCustom.LocalizeType.Normal ); 
		}
	}
	public void Init( int getNum , bool newFlag )
	{
		this.getNum = getNum;
		if( this.numLabel != null )
			this.numLabel.text = getNum.ToString();

		if( this.newSprite != null )
		{
			this.newSprite.gameObject.SetActive( newFlag );
		}

		if( getNum <= 0 )
		{
			if( this.sprite != null )
			{
				this.sprite.color = Color.black;
			}
		}
		else
		{
			if( this.sprite != null )
			{
				this.sprite.color = Color.white;
			}
		}
	}

	public void SetType( int type )
	{
		this.type = type;
		if( this.sprite != null )
		{
			// Types group in fours, so type 5 gives "c_2_2" (5/4+1=2, 5%4+1=2).
			this.sprite.spriteName = ImageName + ( type / 4 + 1 ) + "_" + ( type % 4 + 1 );
		}

	}

}
