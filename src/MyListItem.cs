/*
 * One row in a friend list. It shows the friend's icon, name and unvisited marker, and passes
 * visit, delete and add requests on to FriendManager or PostManager.
 */
using UnityEngine;

public class MyListItem : MonoBehaviour
{
	private FriendManager friendManager;
	
	public FriendManager.FriendInfoDto	friendInfoDto;
	
	[SerializeField] private UISprite animalIcon;
	[SerializeField] private UILabel	userName;
	
	[SerializeField] private	UISprite	addIcon;
	[SerializeField] private	UILabel		unvisitedLabel;
	
	
	public void Init(FriendManager friendManager, FriendManager.FriendInfoDto friendInfoDto)
	{
		this.friendManager = friendManager;
		
		this.friendInfoDto = friendInfoDto;
		
		if(friendInfoDto != null) {
			//友達のアイコンを表示
			if(friendInfoDto.iconId > 0) {
				// When iconId is 0 or less, the sprite already on the prefab is kept.
				animalIcon.spriteName = "chara_" + friendInfoDto.iconId +"_1";
			}
			
			userName.text = friendInfoDto.GetFriendName();
		}
		// The unvisited marker shows for any isVisit value other than 1.
		if(unvisitedLabel != null && friendInfoDto != null){ unvisitedLabel.gameObject.SetActive( friendInfoDto.isVisit != 1) ; }
	}
	
	public void Visit()
	{
		if(friendInfoDto == null) {
			return;
		}
		
		// The friend window is set to open automatically before the visit by friendId starts.
		PostManager.SetAutoOpen(PostManager.WindowType.Friend);
		PostManager.VisitFromUserId(friendInfoDto.friendId);
	}
	
	public void DeleteFriend()
	{
		if(friendManager == null) {
			return;
		}
		
		// Needs an Init call with a non-null manager. A null friendInfoDto is passed on as it is.
		friendManager.OpenCancleMyList(friendInfoDto);
	}
	
	public void AddFriend()
	{
		if(friendManager == null) {
			return;
		}
		
		friendManager.SetAddFriend(friendInfoDto);
	}
	
	public void SetAddIcon(bool disp)
	{
		if(addIcon == null) {
			return;
		}
		
		addIcon.gameObject.SetActive(disp);
	}
}
