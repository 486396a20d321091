/*
 * Holds one row of the incoming request list. It shows the requester's icon, the requested item
 * and a diamond marker, and caches how many of that item the player owns. Check passes the row's
 * name, icon and cached count to postManager.CheckReceiveRequest. ReceiveSuccess records the
 * support, removes one of the item and saves.
 */
using UnityEngine;

/// <summary>
/// 受取依頼リストの要素
/// </summary>
public class ReceiveItem : MonoBehaviour 
{
	private PostManager postManager;
	[SerializeField]
	private UISprite animalIcon;
	[SerializeField]
	private UISprite itemIcon;
	[SerializeField]
	private UISprite coinIcon;
	[SerializeField]
	private UISprite diamondIcon;
	[SerializeField]
	private UILabel userName;
	private int itemNum;
	private PostManager.ReceiveData receiveData;

	public void Init(PostManager postManager,PostManager.ReceiveData receiveData)
	{
		this.postManager = postManager;
		this.receiveData = receiveData;

		if (receiveData.iconId > 0)
		{
			animalIcon.spriteName = "chara_" + receiveData.iconId + "_1";			
		}

		itemIcon.spriteName = "item_" + receiveData.mstId;
		// The count is cached here. SetItemNum must run again after the stock changes, because
		// Check reports the cached value.
		SetItemNum();

		bool diamondFlag = (receiveData.diamond > 0);
		// With no diamond reward, the coin icon moves to the centre in place of the coin and
		// diamond pair.
		if (diamondFlag == false)
		{
			coinIcon.transform.localPosition = Vector3.zero;
		}
		diamondIcon.gameObject.SetActive(diamondFlag);

		userName.text = receiveData.GetUserName();
	}

	/// <summary>
	/// アイテムの総数更新
	/// </summary>
	public void SetItemNum()
	{
		if (receiveData == null) return;
		itemNum = SaveData.instance.GetItemCityNum(receiveData.category,receiveData.mstId);
	}

	/// <summary>
	///　依頼をかなえる。
	/// </summary>
	public void Check()
	{
		postManager.CheckReceiveRequest(this,userName.text,itemIcon.spriteName,itemNum);
	}

	public void Visit()
	{
		if (receiveData == null) return;
		PostManager.VisitFromUserId(receiveData.userId);
	}
	
	public int GetRequestId()
	{
		// Needs Init to have run, since receiveData is read without a null check.
		return receiveData.requestId;
	}

	/// <summary>
	/// 依頼をかなえて報酬をもらったらアイテムも増やしておく
	/// </summary>
	public void ReceiveSuccess()
	{
		SaveData.instance.data.supportNum++;
		SaveData.instance.data.dailySupportNum++;
		// The -1 removes one of the requested item. The supportNum incremented above is the count
		// that unlocks slots in RequestItem.
		SaveData.instance.AddItemCity(receiveData.category,receiveData.mstId,-1, true);
		SaveData.instance.Save();
	}
}
