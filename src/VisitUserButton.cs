/*
 * One user entry in a visit list: Start dresses its cat and bed from catId and bedId, and a click
 * stores the shown name in VisitManager.FriendName before asking visitManager to visit userId.
 */
using UnityEngine;

public class VisitUserButton : MonoBehaviour
{
	public VisitManager visitManager;
	public CatManager cat;
	public UISprite bed;
	public UILabel userName;
	public int catId = 1;
	public int bedId = 1;
	public int userId;

	void Start()
	{
		cat.ChangeAtlas(catId, (int)ORMAccess.IdentityType.NoIdentity);
		bed.spriteName = BuyDiamondWindow.GetItemSpriteName(BuyDiamondWindow.Category.Kitchen, bedId);
	}

	void OnClick()
	{
		VisitManager.FriendName = userName.text;
		visitManager.SetVisitCage(userId);
	}
}
