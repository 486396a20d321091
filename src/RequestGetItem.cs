/*
 * Holds one entry in the received list. Init both shows the item and the sender and adds one of
 * the item to the save data.
 */
using UnityEngine;

/// <summary>
/// 要望画面 受取リストの項目
/// </summary>
public class RequestGetItem : MonoBehaviour 
{
	[SerializeField]
	private UISprite itemIcon;
	[SerializeField]
	private UILabel nameLabel;

	private PostManager.ReceiveData receiveData;

	public void Init(PostManager.ReceiveData receiveData)
	{
		this.receiveData = receiveData;

		itemIcon.spriteName = "item_" + receiveData.mstId;
		nameLabel.text = receiveData.GetUserName();
		// Each Init call adds one more of the item, so it should run once per received entry.
		SaveData.instance.AddItemCity(receiveData.category,receiveData.mstId,1,false);
	}

	public void Visit()
	{
		if (receiveData == null) return;
		PostManager.VisitFromUserId(receiveData.userId);
	}
}
