/*
 * Fills one received-stamp entry and forwards its buttons to other managers. Initialize stores the
 * StampDataDto and sets the name, stamp object, sender icon, add-friend and visit markers,
 * elapsed-time text and reply state. ClickVisit, AddFriend and ClickReply then read that stored
 * DTO, so they do nothing until Initialize has run. The stampId field remembers which stamp object
 * is currently built, so a reused entry keeps its stamp when the id is unchanged.
 */
using UnityEngine;

public class StampListItem : MonoBehaviour {
	[SerializeField] private FriendManager friendManager = null;
	[SerializeField] private UILabel timeLabel = null;
	[SerializeField] private UILabel nameLabel = null;
	[SerializeField] private UISprite iconSprite = null;
	[SerializeField] private GameObject addButtonObject = null;
	[SerializeField] private GameObject noVisitObject = null;
	[SerializeField] private GameObject stampParent = null;
	[SerializeField] private GameObject replyButton = null;
	[SerializeField] private GameObject replyReward = null;

	public FriendManager.StampDataDto stampDataDto { get; private set; }

	private int stampId;

	public void Initialize(FriendManager.StampDataDto stampDataDto, System.DateTime now) {
		this.stampDataDto = stampDataDto;
		nameLabel.text = stampDataDto.GetFriendName();
		// The stamp object is rebuilt only when the id changes, and the old children are destroyed
		// from the last index down.
		if (stampId != stampDataDto.GetStampId()) {
			for (int i = stampParent.transform.childCount - 1; i >= 0; i--) {
				DestroyObject(stampParent.transform.GetChild(i).gameObject);
			}
			
			stampId = stampDataDto.GetStampId();
			GameObject stampObject = StampShopWindow.LoadStampObject(stampId);
			if (stampObject == null) {
				// If no stamp object loads, the id is cleared so a later Initialize tries again,
				// and the icon, buttons, time text and reply state below are still set.
				stampId = 0;
			}
			else {
				GameObject addObject = Instantiate(stampObject);
				addObject.transform.SetParent(stampParent.transform, false);
			}
		}

		// An icon id of 12 gives "chara_12_1"; if the atlas has no such sprite, "chara_1_1" is
		// used instead.
		iconSprite.spriteName = "chara_" + stampDataDto.GetIconId() + "_1";
		if (!iconSprite.isValid) {
			iconSprite.spriteName = "chara_1_1";
		}
		// A flag value other than 1 shows the add button and the no-visit object.
		SetAddButton(stampDataDto.isFriend != 1);
		noVisitObject.SetActive(stampDataDto.isVisit != 1);
		System.TimeSpan timeSpan = (now - stampDataDto.insertDatetime);
		string str = string.Empty;
		// Only the largest nonzero unit is shown: 2 days 5 hours gives "2" plus key 924, and 3
		// hours 10 minutes gives "3" plus key 923. Days are capped at 99, with their own keys.
		if (timeSpan.Days > 0) {
			if (timeSpan.Days >= 99) {
				str = LocalizationCustom.Get("926", LocalizationCustom.LocalizeType.Normal) + "99" + LocalizationCustom.Get("925", LocalizationCustom.LocalizeType.Normal);
			}
			else {
				str = timeSpan.Days + LocalizationCustom.Get("924", LocalizationCustom.LocalizeType.Normal);
			}
		}
		else if (timeSpan.Hours > 0) {
			str = timeSpan.Hours + LocalizationCustom.Get("923", LocalizationCustom.LocalizeType.Normal);
		}
		else if (timeSpan.Minutes > 0) {
			str = timeSpan.Minutes + LocalizationCustom.Get("922", LocalizationCustom.LocalizeType.Normal);
		}
		else {
			// Under one minute, and also when insertDatetime is later than now, the text reads as
			// one minute.
			str = "1" + LocalizationCustom.Get("922", LocalizationCustom.LocalizeType.Normal);
		}

		timeLabel.text = str;

		// A negative reply hides both objects, 0 shows only the reply button, and a positive value
		// also shows the reward.
		replyButton.SetActive(stampDataDto.reply >= 0);
		replyReward.SetActive(stampDataDto.reply > 0);
	}

	///<summary>
	/// プレイヤの訪問を開始します。
	///</summary>
	public void ClickVisit() {
		if (stampDataDto == null) {
			return;
		}
		// The auto-open window is set before the visit starts.
		PostManager.SetAutoOpen(PostManager.WindowType.Friend);
		PostManager.VisitFromUserId(stampDataDto.sendUserId);
	}

	///<summary>
	/// フレンド申請を開始します。
	///</summary>
	public void AddFriend() {
		if (stampDataDto == null) {
			return;
		}
		friendManager.AddStampFriend(stampDataDto.sendUserId);
	}

	///<summary>
	/// 友達追加ボタンの表示を設定します。
	///</summary>
	public void SetAddButton(bool disp) {
		if (addButtonObject == null) {
			return;
		}
		addButtonObject.gameObject.SetActive(disp);
	}

	///<summary>
	/// 返信を開始します。
	///</summary>
	public void ClickReply() {
		if (stampDataDto == null) {
			return;
		}
		friendManager.ReplyStamp(stampDataDto.sendUserId, stampDataDto.GetFriendName());
	}

	public void SetReplyButton(bool active) {
		replyButton.SetActive(active);
	}

	public void SetReplyReward(bool active) {
		replyReward.SetActive(active);
	}
}
