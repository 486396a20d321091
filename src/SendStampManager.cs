using Cross;
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class SendStampManager : MonoBehaviour {

	public void OpenStampSend(int friendId, string friendName, Action<bool, int> action = null) {
		replyUserId = friendId;
		this.finishSendAction = action;

		this.receiveUserLabel.text = "To " + friendName;
		OpenStampSend();
	}

	public void ClickHeaderStampButton() {
		replyUserId = PostManager.UserId;
		this.finishSendAction = null;
		receiveUserLabel.text = "To " + PostManager.FriendCityData.GetUserName();
		OpenStampSend();
	}

	public void OpenStampSend() {
		this.sendUserLabel.text = "From " + SaveData.instance.data.userName;

		//お気に入りのアイコンを更新
		int animalId = SaveData.instance.data.favoriteAnimalId;
		if (animalId <= 0) animalId = 1;
		this.favoriteIcon.spriteName = "chara_" + animalId + "_1";

		//初期状態に戻す
		this.isOpenCompleteSendStamp = false;

		if (StampShopWindow.StampShopData == null) {
			//通信中なら何もしない
			if (this.isConnect) return;

			//通信開始
			this.isConnect = true;
			JsonOperation jo = JsonManager.Create(ObveZa.MonoBehaviour.WWW.Json.URL.GetStampShop
			,	SuccessGetStampShop
			, delegate(JsonOperation result) {
				//スタンプショップ取得失敗
				this.isConnect = false;
			}, null, PostDeviceId,Global.deviceId);

			jo.Start();
		} else {
			CreateStampList(StampShopWindow.StampShopData);
			this.sendStampWindow.openFlag = true;
		}
	}

	private void SuccessGetStampShop(JsonOperation jo) {
		//スタンプショップ取得成功

		this.isConnect = false;

		if (jo == null) return;

		StampShopWindow.StampShopJson stampShopJson = jo.GetJson<StampShopWindow.StampShopJson>();

		if (stampShopJson == null) return;

		StampShopWindow.StampShopData = stampShopJson;

		CreateStampList(stampShopJson);
		this.sendStampWindow.openFlag = true;
	}

	private void CreateStampList() {
		CreateStampList(StampShopWindow.StampShopData);
	}

	private void CreateStampList(StampShopWindow.StampShopJson stampShopJson) {
		if (stampShopJson == null) return;

		List<StampShopWindow.StampDto> list = StampShopWindow.GetDefaultStampDto();

		List<StampShopWindow.StampDto> buyStampList = StampShopWindow.GetStampDto(stampShopJson.buyStampList);

		this.stampParent.SetActive(false);

		for (int i = 0, iMax = buyStampList.Count; i < iMax; i++) {
			if (!list.Contains(buyStampList[i])) {
				list.Add(buyStampList[i]);
			}
		}

		int count = 0;
		this.currentStamp = 0;

		this.stampItemBase.gameObject.SetActive(true);
		for (int i = 0, iMax = list.Count; i < iMax; i++) {
			if (this.stampItemList.Count <= i) {
				StampItem stampItem = Instantiate<StampItem>(this.stampItemBase);
				stampItem.transform.SetParent(this.stampItemBase.transform.parent, false);
				stampItem.clickAction = ClickStampItem;
				this.stampItemList.Add(stampItem);
			}

			if (!this.stampItemList[i].InitializeList(list[i])) {
				this.stampItemList[i].gameObject.SetActive(false);
				continue;
			}

			if (this.currentStamp == 0) this.currentStamp = this.stampItemList[i].id;

			this.stampItemList[i].SetCheck(this.currentStamp == this.stampItemList[i].id);

			this.stampItemList[i].gameObject.SetActive(true);
			count++;
		}

		//リストに余りがあれば非表示にする
		for (int i = list.Count, iMax = this.stampItemList.Count; i < iMax; i++) {
			this.stampItemList[i].gameObject.SetActive(false);
		}
		this.stampItemBase.gameObject.SetActive(false);

		//プレビュースタンプを全て削除
		for (int i = this.stampParent.transform.childCount - 1; i >= 0; i--) {
			GameObject.DestroyObject(this.stampParent.transform.GetChild(i).gameObject);
		}

		GameObject stampObj = StampShopWindow.LoadStampObject(this.currentStamp);

		if (stampObj == null) return;

		//プレビュースタンプを作る
		GameObject stamp = GameObject.Instantiate(stampObj) as GameObject;
		stamp.transform.SetParent(this.stampParent.transform, false);

		this.stampParent.gameObject.SetActive(false);
		this.stampParent.gameObject.SetActive(isOpenCompleteSendStamp && currentStamp > 0);

		this.scrollGrid.Reposition();
	}

	/// <summary>
	/// スタンプ選択
	/// </summary>
	/// <param name="id"></param>
	private void ClickStampItem(int id) {
		this.currentStamp = id;

		//プレビュースタンプを全て削除
		for (int i = this.stampParent.transform.childCount - 1; i >= 0; i--) {
			GameObject.DestroyObject(this.stampParent.transform.GetChild(i).gameObject);
		}

		GameObject stampObj = StampShopWindow.LoadStampObject(id);

		if (stampObj == null) return;

		//プレビュースタンプを作る
		GameObject stamp = GameObject.Instantiate(stampObj) as GameObject;
		stamp.transform.SetParent(this.stampParent.transform, false);

		this.stampParent.gameObject.SetActive(false);
		this.stampParent.gameObject.SetActive(isOpenCompleteSendStamp && currentStamp > 0);

		for (int i = 0, iMax = this.stampItemList.Count; i < iMax; i++) {
			if (this.stampItemList[i] == null) continue;

			this.stampItemList[i].SetCheck(this.currentStamp == this.stampItemList[i].id);
		}
	}

	public void OpenCompleteSendStamp() {
		this.isOpenCompleteSendStamp = true;

		this.stampParent.gameObject.SetActive(isOpenCompleteSendStamp && currentStamp > 0);
	}


	public void SendStamp() {
		//通信中なら何もしない
		if (this.isConnect || this.currentStamp <= 0) return;

		//通信開始
		this.isConnect = true;

		int friendId = replyUserId;

		JsonOperation jo = JsonManager.Create(ObveZa.MonoBehaviour.WWW.Json.URL.SendStamp2
		,	SendStampSuccess
		, delegate(JsonOperation result) {
			//リアクションスタンプ送信失敗
			this.isConnect = false;
		
		}, null, PostDeviceId,Global.deviceId, PostFriendId, friendId, PostStampId, this.currentStamp);
		
		jo.Start();
	}

	private void SendStampSuccess(JsonOperation jo) {
		//リアクションスタンプ送信成功

		this.isConnect = false;

		FriendManager.FriendInfoJson json = jo.GetJson<FriendManager.FriendInfoJson>();

		if (json == null) return;

		this.sendStampWindow.openFlag = false;

		DailyMissionManager.AddMissionProgress(DailyMissionManager.MissionType.SendStamp, 1);

		if (json.friendPoint > 0) {
			this.stampRewardWindow.openFlag = true;
			this.stampRewardLabel.text = "x" + json.friendPoint;
		}

		if (replyUserId == PostManager.UserId) {
			PostManager.SendStampRewardNum = -1;
		}

		StampShopWindow.StampShopData = null;

		if (PostManager.VisitMode) {
			CityMissionManager.AddMissionProgress(CityMissionManager.MissionType.SendStamp, 1);
		}

		if (this.finishSendAction != null) {
			this.finishSendAction(json.visitedFlag == 1, json.receiveReward);
		}
	}

	public void ClickStampShopButton() {
		this.stampShopWindow.Open(CreateStampList);
	}

	private const string PostDeviceId = "deviceId";
	private const string PostFriendId = "friendId";
	private const string PostStampId = "stampId";

	// Label
	[SerializeField] private MessageWindow sendStampWindow;
	[SerializeField] private UILabel receiveUserLabel;
	[SerializeField] private UILabel sendUserLabel;

	// スタンプ
	[SerializeField] private UISprite favoriteIcon;
	[SerializeField] private StampItem stampItemBase;
	[SerializeField] private UIGrid scrollGrid;
	[SerializeField] private GameObject stampParent;
	private int currentStamp;
	private bool isOpenCompleteSendStamp;
	// スタンプの情報
	private List<StampItem> stampItemList = new List<StampItem>();

	private int replyUserId;

	private Action<bool, int> finishSendAction;

	// 通信フラグ
	private bool isConnect;

	[SerializeField] private MessageWindow stampRewardWindow;
	[SerializeField] private UILabel stampRewardLabel;
	[SerializeField] private StampShopWindow stampShopWindow;
}
