/*
 * Shows a present window with two tabs, unclaimed gifts and claim history, filled from server
 * JSON. GetList and GetHistory each act only when switching away from the other tab: they destroy
 * their tab's old rows, reset the scroll panel to its saved start, hide the other tab's rows and
 * send a request. The success handlers ignore any reply that is not from the latest request.
 * CreateIndex clones a hidden template row for each present and stacks the clones downward.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ObveZa.MonoBehaviour.WWW.Json;

public class GiftWinodw : MonoBehaviour {
	const float indexHeight = 105f;	// 一行の高さ.
	private Vector3 draggablePanelDefaultPosition;
	private Vector2 draggablePanelDefaultClipOffset;
	public UIPanel draggablePanel;
	public UISprite giftTabSprite;
	public UISprite recordTabSprite;
	public UILabel giftTabLabel;
	public UILabel recordTabLabel;
	public MessageWindow messageWindow;

	public GiftIndex indexOriginal;
	JsonOperation jsonOperation;
	List<GiftIndex> indexList = new List<GiftIndex>();
	List<GiftIndex> indexHistoryList = new List<GiftIndex>();

	/// <summary>
	/// True means the history tab is shown; starting true lets the GetList call in Start pass its
	/// guard.
	/// </summary>
	bool historyFlag = true;

	void Start () {
		// The template stays inactive; only its clones are shown.
		if (indexOriginal.gameObject.activeSelf) indexOriginal.gameObject.SetActive(false);
		draggablePanelDefaultPosition = draggablePanel.transform.localPosition;
		draggablePanelDefaultClipOffset = draggablePanel.clipOffset;
		GetList();
	}

	void ChangeTabColor() {
		// The active tab is white and the other is gray.
		giftTabSprite.color = historyFlag ? Color.gray : Color.white;
		recordTabSprite.color
= historyFlag ? Color.white : Color.gray;
	}

	void GetList() {
		if (historyFlag) {
			historyFlag = false;
			ChangeTabColor();
			// 初期化
			for (int i = 0; i < indexList.Count; i++) {
				Destroy(indexList[i].gameObject);
			}
			indexList.Clear();
			// The SpringPanel is turned off so it does not pull the panel away from the restored
			// position.
			if (draggablePanel.GetComponent<SpringPanel>() != null) draggablePanel.GetComponent<SpringPanel>().enabled = false;
			draggablePanel.transform.localPosition = draggablePanelDefaultPosition;
			draggablePanel.clipOffset = draggablePanelDefaultClipOffset;
			HideIndexList(indexHistoryList);
			jsonOperation = JsonManager.Create(URL.RequestPresentList,
				GetListSuccess,
				"device_id", Global.deviceId
			);
			jsonOperation.Start();
		}
	}
	void GetListSuccess(JsonOperation jo) {
		// A reply that arrives after a tab switch no longer matches jsonOperation and is dropped,
		// so rows never land in the wrong list.
		if (jo != jsonOperation) return;
		Data presentList = jo.GetJson<Data>();
		CreateIndex(presentList, indexList);
		int giftCount = 0;
		for (int i = 0; i < indexList.Count; i++) {
			// Gift rows show no get time, and every row not yet claimed adds to the notice count.
			indexList[i].getTimeLabel.text = string.Empty;
			if(!indexList[i].getFlag){
				giftCount ++;
			} 
		}
		UINotice.SetNotice(UINoticeType.Present, giftCount);

		if (indexList.Count > 0) {
			// The key is set to 1 whenever any present is listed; nothing here sets it back to 0.
			PlayerPrefs.SetInt("plesentIconActive", 1);
		}
	}

	void GetHistory() {
		if (!historyFlag) {
			historyFlag = true;
			ChangeTabColor();
			// 初期化
			for (int i = 0; i < indexHistoryList.Count; i++) {
				Destroy(indexHistoryList[i].gameObject);
			}
			indexHistoryList.Clear();
			if (draggablePanel.GetComponent<SpringPanel>() != null) draggablePanel.GetComponent<SpringPanel>().enabled = false;
			draggablePanel.transform.localPosition = draggablePanelDefaultPosition;
			draggablePanel.clipOffset = draggablePanelDefaultClipOffset;
			HideIndexList(indexList);
			jsonOperation = JsonManager.Create(URL.RequestPresentHistory,
				GetHistorySuccess,
				"device_id", Global.deviceId
			);
			jsonOperation.Start();
		}
	}
	void GetHistorySuccess(JsonOperation jo) {
		if (jo != jsonOperation) return;
		Data presentList = jo.GetJson<Data>();
		CreateIndex(presentList, indexHistoryList);
		for (int i = 0; i < indexHistoryList.Count; i++) {
			// History rows are greyed and lose their button through Hide, and their insert time is
			// cleared so only the get time shows.
			indexHistoryList[i].Hide();
			indexHistoryList[i].insertTimeLabel.text = string.Empty;
		}
	}

	void HideIndexList(List<GiftIndex> hideIndexList) {
		// Null entries are skipped, so rows that are already gone do no harm.
		for (int i = 0, MAX = hideIndexList.Count; i < MAX; i++) {
			if (hideIndexList[i] == null) continue;
			hideIndexList[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// プレゼント一覧のパース.
	/// </summary>
	[Serializable]
	public class Data {
		[Serializable]
		public class Present {
			public int id;
			public int userId;
			public int senderId;
			public int presentType;
			public int elementId;
			public int elementVolume;
			public int isPending;
			public string insertDatetime;
			public string presentGetTime;
			public string userMessage;
		}
		int page_max;
		public Present[] present_list;
	}
	/// <summary>
	/// プレゼントの一覧を初期化.
	/// </summary>
	void CreateIndex(Data data, List<GiftIndex> indexList) {
		// The Unity null check stops here if the window was destroyed before the reply arrived.
		if (this == null) return;
		if (data == null || data.present_list == null) return;
		for (int i = 0; i < data.present_list.Length; i++) {
			GiftIndex ind = Instantiate(indexOriginal) as GiftIndex;
			ind.transform.parent = indexOriginal.transform.parent;
			ind.transform.localScale = indexOriginal.transform.localScale;
			// The offset uses the list count before the add, so row n sits n times 105 below the
			// template; for example, the third row (count 2) is 210 down.
			ind.transform.localPosition = indexOriginal.transform.localPosition + (Vector3.down * indexHeight * indexList.Count);
			ind.gameObject.SetActive(true);
			ind.textLabel.text = data.present_list[i].userMessage;
			ind.insertTimeLabel.text = data.present_list[i].insertDatetime;
			ind.getTimeLabel.text = data.present_list[i].presentGetTime;
			ind.id = data.present_list[i].id;
			ind.presentType = data.present_list[i].presentType;
			ind.elementId = data.present_list[i].elementId;
			ind.elementVolume = data.present_list[i].elementVolume;
			ind.getCountLabel.text = ind.elementVolume.ToString();

			// アイコン表示.
			BuyDiamondWindow.SetSpriteName(ind.icon, (BuyDiamondWindow.Category)ind.presentType, ind.elementId, false);
			// An empty sprite name means the present type is not supported; the row shows a
			// not-supported display and loses its claim button.
			if (string.IsNullOrEmpty(ind.icon.spriteName)) {
				BuyDiamondWindow.NotSupport(ind.icon, ind.textLabel);
				Destroy(ind.getButton.gameObject);
			}
			indexList.Add(ind);

		}
	}

	void ClickOpenButton() {
		// The tab labels are localized on every open, before the gift list is requested.
		giftTabLabel.text = LocalizationCustom.Get("37", LocalizationCustom.LocalizeType.Button);
		recordTabLabel.text = LocalizationCustom.Get("74", LocalizationCustom.LocalizeType.Button);
		messageWindow.openFlag = true;
		GetList();
	}

}
