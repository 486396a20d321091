/*
 * Builds a grid of collection items and fills it with the player's counts when the window opens.
 * Init clones a background template into NumType rows and clones the item template four per row,
 * then hides both templates. OpenCollectionWindow gets each item's count from SaveData. It
 * compares that count with the previous snapshot string, whose entries are separated by '_', to
 * mark items that are newly obtained. It then saves and stores the current string as the snapshot
 * for the next opening.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


public class CollectionWindow : MonoBehaviour {

	public const int	NumType		= 11;
	public const int	Num			= 4;
	private const	int	FrameWidth	= 400;
	
	public MessageWindow		collectionWindow;
	public GameObject			scrollBgBase;
	public CollectionItem		collectionItemBase;
	
	public CollectionManager	collectionManager; 
	
	private List<CollectionItem>				saveCollectionList = new List<CollectionItem>();
	
	// Use this for initialization
	void Start () {
		Init();
	}
	
	public void OpenCollectionWindow() {
		collectionWindow.openFlag = true;
		
		collectionManager.GetItemCheckAll();
		
		// Worked example: "0_2_" is trimmed to "0_2" and becomes ["0","2"]. Every entry must parse
		// as an integer, or int.Parse throws.
		string[] oldCollectionArray = collectionManager.oldCollectionListString.TrimEnd('_').Split('_');
		
		bool movie;
		int  collectionNum;
		for(int i = 0, length = saveCollectionList.Count; i < length; i++) {
			if(saveCollectionList[i] == null) {
				continue;
			}
			
			movie = false;
			// Items whose index is beyond the saved list get a count of 0.
			collectionNum = (SaveData.instance.collectionNumList.Count <= i) ?  0 : SaveData.instance.collectionNumList[i];
			
			if(oldCollectionArray.Length > i) {
				// The movie flag is set only when the old count was 0 or less and the new count is
				// positive. Example: old "0", new 1 gives true.
				movie = ( int.Parse(oldCollectionArray[i]) <= 0 && collectionNum > 0);
			}

			saveCollectionList[i].Init(collectionNum, movie);
		}
		
		if(SaveData.instance != null && SaveData.instance.data != null) {
			SaveData.instance.SaveCollectionNumList();
		}
		
		if(collectionManager != null) {
			// This becomes the baseline for the next opening, so an item gets the movie flag only
			// on the first opening after it is obtained.
			collectionManager.oldCollectionListString = SaveData.instance.data.collectionNum;
		}
	}
	
	// プレハブとフレーム生成
	private void Init() {
		if( !collectionItemBase || !scrollBgBase ) {
			return;
		}
		
		float bgY = 140f;
		for(int i = 0; i < NumType; i++) {
			GameObject bgObj = (GameObject)Instantiate(scrollBgBase);
			bgObj.transform.parent = scrollBgBase.transform.parent;
			bgObj.transform.localScale = Vector3.one;
			
			Vector3 pos = scrollBgBase.transform.localPosition;
			pos.y = scrollBgBase.transform.localPosition.y - i * bgY;;
			bgObj.transform.localPosition = pos;
		}
		scrollBgBase.SetActive(false);

		float aria = 200f;
		// Items begin half a sprite width to the right of x = -200. FrameWidth * 0.25 = 100 is the
		// spacing between columns.
		float moveX = -aria + collectionItemBase.sprite.width * 0.5f;
		float moveY = FrameWidth * 0.25f;
		for(int i = 0; i < NumType; i++) {
			for(int k = 0; 4 > k; k++) {
				CollectionItem		item		= (CollectionItem)Instantiate(collectionItemBase);
				// The index i * Num + k is used for both the name and the type. Example: row 2,
				// column 3 gives 11. This matches the layout only while Num equals the literal 4
				// in the loop.
				item.name = "Collection " + ( i * Num + k );
				item.transform.parent		= collectionItemBase.transform.parent;
				item.transform.localScale	= Vector3.one;

				Vector3	pos				= collectionItemBase.transform.localPosition;
				pos.y						= collectionItemBase.transform.localPosition.y - i * bgY;
				pos.x						= moveX + (k * moveY);
				
				item.transform.localPosition= pos;
				item.SetType(i * Num + k);
				
				saveCollectionList.Add(item);
			}
		}
		
		collectionItemBase.gameObject.SetActive(false);
		
	}
}
