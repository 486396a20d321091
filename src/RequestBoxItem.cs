/*
 * Shows one owned item that can be chosen as a request reward. Init shows its localized name,
 * owned count and icon, and Click passes the item to postManager.SetRequestItem.
 */
using UnityEngine;

/// <summary>
/// 持っている報酬アイテム
/// </summary>
public class RequestBoxItem : MonoBehaviour
{
	private PostManager postManager;
	[SerializeField]
	private UILabel itemName;
	[SerializeField]
	private UILabel itemNum;
	[SerializeField]
	private UISprite itemIcon;
	private Mst_Item mstItem;

	public void Init(PostManager postManager,Mst_Item mstItem,bool material)
	{
		this.postManager = postManager;
		this.mstItem = mstItem;

		// A null item leaves the labels unchanged but is still stored, so Click then passes null.
		if (mstItem == null) return;

		itemName.text = LocalizationCustom.Get(mstItem.name,LocalizationCustom.LocalizeType.Normal);
		// Non-material items get an x prefix, as in x3. Materials show the bare number.
		itemNum.text = (material == false ? "x" : string.Empty) + SaveData.instance.GetItemCityNum ((ORMAccessMst.MstItemCategory)mstItem.category, mstItem.id);
		itemIcon.spriteName = "item_" + mstItem.id;
	}

	public void Click()
	{
		postManager.SetRequestItem(mstItem);
	}
}
