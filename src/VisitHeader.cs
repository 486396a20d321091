/*
 * Header shown while visiting another user's home: it names the visited user, reflects friend,
 * vote and stamp state from PostManager each frame, and runs floor voting. SelectVoteFloor stores
 * the chosen floor and opens the popularity window, VoteFloor posts the vote, and the success
 * callback shows the reward, swaps windows and toggles vote mode. ReturnMyHome ends the visit and
 * loads the home scene.
 */
using UnityEngine;
using Cross;

public class VisitHeader : MonoBehaviour
{
	const string PostDeviceId = "deviceId";
	const string PostFriendId = "friendId";
	const string PostFloorId = "floorId";

	[SerializeField]
	UILabel[] visitUserNameLabels;

	[SerializeField]
	GameObject addFriendButton;

	[SerializeField]
	GameObject evaluationButton;

	[SerializeField]
	GameObject evaluationReward;

	[SerializeField]
	GameObject stampButton;
	[SerializeField]
	GameObject stampReward;

	[SerializeField]
	TweenPosition[] tweens;

	[SerializeField]
	MessageWindow popularityWindow;
	[SerializeField]
	MessageWindow finishVoteWindow;

	[SerializeField]
	PopularityFloorItem[] popularityFloorItems;

	[SerializeField]
	UILabel voteRewardLabel;

	int voteFloorId;
	bool isConnect;

	[SerializeField]
	StampShopWindow stampShopWindow;

	void Start()
	{
		// Outside visit mode the header deactivates itself and the labels are left alone.
		gameObject.SetActive(PostManager.VisitMode);
		if(PostManager.VisitMode)
		{
			for(int i = 0, max = visitUserNameLabels.Length; i < max; i++)
			{
				visitUserNameLabels[i].text = PostManager.FriendCityData.GetUserName();
			}
		}
	}

	public void ReturnMyHome()
	{
		// Called with the visited user's id before it is cleared.
		FriendManager.StrokeAnimal(PostManager.UserId);
		PostManager.UserId = 0;
		PostManager.VisitMode = false;
		if (!ShowroomManager.ShowroomMode)
		{
			SceneManager2.instance.Load("Cage");
		}
		else
		{
			SceneManager2.instance.Load("Showroom");
		}
	}

	void Update()
	{
		if(PostManager.VisitMode)
		{
			addFriendButton.SetActive(!PostManager.IsFriend);
			evaluationButton.SetActive(false);
			// After a vote VoteRewardNum is set to -1, which hides this marker.
			evaluationReward.SetActive(PostManager.VoteRewardNum > 0);
			// スタンプ送れるかどうか
			stampButton.SetActive(PostManager.SendStampRewardNum >= 0);
			// スタンプ送付で商品が送られたか
			stampReward.SetActive(PostManager.SendStampRewardNum > 0);
		}
	}

	public void ChangeVoteMode()
	{
		PostManager.VoteMode = !PostManager.VoteMode;
		for(int i = 0, max = tweens.Length; i < max; i++)
		{
			// Tweens play forward on entering vote mode and backward on leaving it.
			tweens[i].Play(PostManager.VoteMode);
		}
		if(ExtensionManager.Instance != null)
		{
			ExtensionManager.Instance.SetFloorArrow(PostManager.VoteMode);
		}
	}

	public void SelectVoteFloor(int floorId)
	{
		voteFloorId = floorId;
		var floorList = SaveData.instance.GetExtensionFloorList(true);
		for(int i = 0, max = popularityFloorItems.Length; i < max; i++)
		{
			bool exists = floorList.IndexOf(popularityFloorItems[i].floorId) >= 0; // お客のフロアロックが解除されてるか
			// Each item gets whether its floor is in the saved extension floor list, and 1 only
			// for the floor just chosen.
			popularityFloorItems[i].SetInfo(exists, floorId == popularityFloorItems[i].floorId ? 1 : 0);
		}
		popularityWindow.openFlag = true;
	}

	public void VoteFloor()
	{
		// isConnect blocks a second request while one is pending; both the success and the error
		// callback clear it.
		if(isConnect)
		{
			return;
		}
		isConnect = true;
		// Arguments after the callbacks alternate name and value: device id, visited user id,
		// chosen floor id.
		var operation = JsonManager.Create(ObveZa.MonoBehaviour.WWW.Json.URL.VoteFloor, ClearPopularitySuccess, r => { isConnect = false; }, null, PostDeviceId, Global.deviceId, PostFriendId, PostManager.UserId, PostFloorId, voteFloorId);
		operation.Start();
	}

	void ClearPopularitySuccess(JsonOperation jo)
	{
		isConnect = false;
		StampShopWindow.StampShopData = null;
		// The count is shown before VoteRewardNum is overwritten with -1 below, so this order
		// matters.
		voteRewardLabel.gameObject.SetActive(PostManager.VoteRewardNum > 0);
		if(voteRewardLabel.gameObject.activeSelf)
		{
			voteRewardLabel.text = "x" + PostManager.VoteRewardNum;
		}
		PostManager.VoteRewardNum = -1;
		popularityWindow.openFlag = false;
		finishVoteWindow.openFlag = true;
		// Flips VoteMode again and reverses the tweens, leaving the mode entered for voting.
		ChangeVoteMode();
	}


	public void OpenStampShop()
	{
		stampShopWindow.Open();
	}
}
