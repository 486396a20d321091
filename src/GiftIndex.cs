/*
 * Shows one row of the gift list. Start localizes the claim button. A click sends a claim request
 * with the device id and present id; on success the item is granted through BuyDiamondWindow and
 * the row is greyed out. isConnect blocks further requests until the current one answers.
 */
using UnityEngine;
using ObveZa.MonoBehaviour.WWW.Json;

public class GiftIndex : MonoBehaviour {
	public UILabel textLabel;
	public UILabel insertTimeLabel;
	public UILabel getTimeLabel;
	public UILabel getCountLabel;
	public UISprite icon;
	public UISprite background;
	public TouchMessage getButton;

	public int id;
	public int presentType;
	public int elementId;
	public int elementVolume;
	public int isPending;

	public bool getFlag = false;

	JsonOperation jsonOperation;
	bool isConnect = false;

	void Start() {
		UILabel getLabel = null;
		if (getButton != null) getLabel = getButton.GetComponentInChildren<UILabel>();
		if (getLabel != null) getLabel.text = LocalizationCustom.Get("302", LocalizationCustom.LocalizeType.Button);
	}

	void Update() {
	}

	void OnClick() {
		GetGift();
	}

	void GetGift() {
		// isConnect is cleared in both callbacks, so a failed claim can be retried.
		if (isConnect) return;
		isConnect = true;
		jsonOperation = JsonManager.Create(URL.RequestPresentItem,
			(JsonOperation r) => {
				BuyDiamondWindow.GetItem((BuyDiamondWindow.Category)presentType, elementId, elementVolume, 0, true);
				Hide();
				isConnect = false;
			},
			(JsonOperation r) => {
				isConnect = false;
			},
			null,
			"device_id", Global.deviceId,
			"present_id", id.ToString()
		);
		jsonOperation.Start();
		UINotice.SetNoticeMinusOne(UINoticeType.Present);
	}

	public void Hide() {
		// The window also calls Hide for history rows. It greys the icon and background, destroys
		// the button, and marks the row as claimed through getFlag.
		icon.color = new Color(0.5f, 0.5f, 0.5f, 1f);
		background.color = new Color(0.5f, 0.5f, 0.5f, 1f);
		Destroy(getButton.gameObject);
		getFlag = true;
	}
}
