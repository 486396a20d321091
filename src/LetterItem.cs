/*
 * Holds one row of the letter return list. Init shows the sender's animal icon and name from a
 * ReceiveData, and Visit and GetUserId read that data afterwards.
 */
using UnityEngine;

/// <summary>
/// 手紙画面 返送リストの要素
/// </summary>
public class LetterItem : MonoBehaviour
{
	private PostManager postManager;
	[SerializeField]
	private UISprite animalIcon;
	[SerializeField]
	private UILabel userName;
	private PostManager.ReceiveData receiveData;

	public void Init(PostManager postManager,PostManager.ReceiveData receiveData)
	{
		this.postManager = postManager;
		this.receiveData = receiveData;

		// An iconId of 0 or less leaves the sprite that was already set.
		if (receiveData.iconId > 0)
		{
			animalIcon.spriteName = "chara_" + receiveData.iconId + "_1";			
		}

		userName.text = receiveData.GetUserName();
	}

	public void Visit()
	{
		if (receiveData == null) return;
		PostManager.VisitFromUserId(receiveData.userId);
	}
	
	public int GetUserId()
	{
		// Returns -1 when Init has not supplied data yet.
		if (receiveData == null) return -1;
		return receiveData.userId;
	}
}
