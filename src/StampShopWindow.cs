using Cross;
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class StampShopWindow : MonoBehaviour {

	public static StampShopJson StampShopData;

	public class StampShopJson {
		public List<StampDto> stampList;
		public List<int> buyStampList;
		public List<StampShopDto> stampShopList;
		public int friendCoin;
		public int resultId;
	}

	/// <summary>
	/// スタンプマスタ
	/// </summary>
	public class StampDto {
		public int id;
		public string name;
		public int category;
		public int type;
		public int isDefault;
		public int animation;
		public int sound;
		public int needVer;
	}

	/// <summary>
	/// スタンプショップマスタ
	/// </summary>
	public class StampShopDto {
		public int id;
		public string name;
		public string stampId;
		public int category;		//スタンプのカテゴリ
		public int type;				//ショップのカテゴリ	1：シーズン、2：対象日、3：神社
		public int moneyType;		//0: コイン, 1: ダイヤ, 2: フレンドコイン
		public int money;
		public int needVer;
		public int isBuy;		//購入可能フラグ	0: 未購入可能, 1: 購入済み可能
	}

	[SerializeField] private MessageWindow listWindow;

	[SerializeField] private UILabel coinLabel;
	[SerializeField] private UILabel diamondLabel;
	[SerializeField] private UILabel friendCoinLabel;
	[SerializeField] private StampItem stampItemBase;
	[SerializeField] private UIGrid scrollGrid;
	private Action buyResult;
	private const int newItemVersion = 2;
	private const string CurrentItemVersionKey = "StampShopWindow.CurrentItemVersionKey";
	[SerializeField] private GameObject[] noticeObjects;
	[SerializeField] private MessageWindow confirmWindow;
	[SerializeField] private UISprite moneyTypeSprite;
	[SerializeField] private UILabel moneyLabel;
	[SerializeField] private GameObject stampParent;
	[SerializeField] private GameObject animationObject;

	private List<StampItem> stampItemList = new List<StampItem>();

	private int CurrentItemVersion {
		get {
			return PlayerPrefs.GetInt(CurrentItemVersionKey, 0);
		}
		set {
			PlayerPrefs.SetInt(CurrentItemVersionKey, value);
		}
	}

	private StampShopDto currentStampShop;

	[SerializeField] private BuyDiamondWindow buyDiamondWindow;

	/// <summary>
	/// スタンプマスタ<プロパティ名：id>から指定のスタンプマスターを返す
	/// </summary>
	/// <param name="id"></param>
	public static StampDto GetStampDto(int id) {
		if (StampShopData == null) return null;

		List<StampDto> list = StampShopData.stampList;

		for (int i = 0, iMax = list.Count; i < iMax; i++) {
			if (list[i].id == id) {
				return list[i];
			}
		}
		return null;
	}

	/// <summary>
	/// スタンプマスタ<プロパティ名：id>から指定のスタンプマスターを返す
	/// </summary>
	/// <param name="id"></param>
	public static List<StampDto> GetStampDto(List<int> id) {
		if (StampShopData == null) return new List<StampDto>();

		List<StampDto> list = new List<StampDto>();
		List<StampDto> stampList = StampShopData.stampList;

		for (int i = 0, iMax = id.Count; i < iMax; i++) {
			for (int j = 0, jMax = stampList.Count; j < jMax; j++) {
				if (stampList[j].id == id[i]) {
					list.Add(stampList[j]);
				}
			}
		}

		return list;
	}

	/// <summary>
	/// デフォルトのスタンプマスターをすべて返す
	/// </summary>
	public static List<StampDto> GetDefaultStampDto() {
		if (StampShopData == null) return new List<StampDto>();

		List<StampDto> list = new List<StampDto>();
		List<StampDto> stampList = StampShopData.stampList;
		for (int i = 0, iMax = stampList.Count; i < iMax; i++) {
			if (stampList[i].isDefault != 0) {
				list.Add(stampList[i]);
			}
		}
		return list;
	}

	/// <summary>
	/// スタンプショップマスタ<プロパティ名：id>から指定のスタンプショップマスターを返す
	/// </summary>
	/// <param name="id"></param>
	public static StampShopDto GetStampShopDto(int id) {
		if (StampShopData == null) return null;

		List<StampShopDto> list = StampShopData.stampShopList;

		for (int i = 0, iMax = list.Count; i < iMax; i++) {
			if (list[i].id == id) {
				return list[i];
			}
		}
		return null;
	}

	/// <summary>
	/// スタンプオブジェクトの読み込み
	/// </summary>
	/// <param name="stampId"></param>
	public static GameObject LoadStampObject(int stampId) {
		return Resources.Load("Stamp/Stamp_" + stampId, true) as GameObject;
	}

	private void Start() {
		SetNoticeObject();
	}

	private void SetNoticeObject() {
		bool active = (this.CurrentItemVersion < newItemVersion);
		for (int i = 0, iMax = this.noticeObjects.Length; i < iMax; i++) {
			this.noticeObjects[i].SetActive(active);
		}
	}

	public void Open() {

		//スタンプショップを取得しているか？
		if (StampShopWindow.StampShopData != null) {
			Open(null);
		} else {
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
		}
	}

	private void SuccessGetStampShop(JsonOperation jo) {
		//スタンプショップ取得成功

		this.isConnect = false;

		if (jo == null) return;

		StampShopWindow.StampShopJson stampShopJson = jo.GetJson<StampShopWindow.StampShopJson>();

		if (stampShopJson == null) return;

		StampShopWindow.StampShopData = stampShopJson;

		Open(null);
	}

	public void Open(Action buyResult) {

		this.buyResult = buyResult;
		this.CurrentItemVersion = newItemVersion;
		SetNoticeObject();
		CreateList();
		
		this.listWindow.openFlag = true;
	}

	private void CreateList() {

		this.coinLabel.text = SaveData.instance.data.coinNum.ToString();
		this.diamondLabel.text = SaveData.instance.data.diamondPoint.ToString();
		this.friendCoinLabel.text = StampShopWindow.StampShopData.friendCoin.ToString();

		int count = 0;

		this.stampItemBase.gameObject.SetActive(true);

		List<StampShopDto> shopList = StampShopData.stampShopList;
		shopList.Sort((a, b) => a.needVer > b.needVer ? -1 : a.needVer < b.needVer ? 1 : a.id > b.id ? 1 : a.id < b.id ? -1 : 0);

		for (int i = 0, iMax = shopList.Count; i < iMax; i++) {

			if (this.stampItemList.Count <= count) {
				StampItem stampItem = Instantiate<StampItem>(this.stampItemBase);
				stampItem.transform.SetParent(this.stampItemBase.transform.parent, false);
				stampItem.clickAction = ClickStampItem;
				this.stampItemList.Add(stampItem);
			}

			if (!this.stampItemList[count].InitializeShop(shopList[i])) continue;

			this.stampItemList[count].gameObject.SetActive(true);
			count++;
		}

		//リストに余りがあれば非表示にする
		for (int i = count, iMax = this.stampItemList.Count; i < iMax; i++) {
			this.stampItemList[i].gameObject.SetActive(false);
		}
		this.stampItemBase.gameObject.SetActive(false);

		this.scrollGrid.Reposition();
	}

	/// <summary>
	/// スタンプ選択
	/// </summary>
	/// <param name="id"></param>
	private void ClickStampItem(int id) {
		this.currentStampShop = GetStampShopDto(id);
		if (this.currentStampShop == null) return;

		List<int> ids = ConvertToIntList(this.currentStampShop.stampId);
		if (ids == null || ids.Count == 0) return;

		//スタンプ生成
		if (!CreateStamp(ids[0])) return;

		switch (this.currentStampShop.moneyType) {
			case 0:
				this.moneyTypeSprite.spriteName = "coin";
				break;
			case 1:
				this.moneyTypeSprite.spriteName = "diamond";
				break;
			case 2:
				this.moneyTypeSprite.spriteName = "coin_omedeto";
				break;
			default:
				break;
		}
		this.moneyLabel.text = this.currentStampShop.money.ToString();

		StampDto stampDto = GetStampDto(ids[0]);

		this.animationObject.SetActive(stampDto.animation != 0);

		this.confirmWindow.openFlag = true;
	}

	private bool CreateStamp(int stampid) {
		//プレビュースタンプを全て削除
		for (int i = this.stampParent.transform.childCount - 1; i >= 0; i--) {
			GameObject.DestroyObject(this.stampParent.transform.GetChild(i).gameObject);
		}

		GameObject stampObj = LoadStampObject(stampid);

		if (stampObj == null) return false;

		//プレビュースタンプを作る
		GameObject stamp = GameObject.Instantiate(stampObj) as GameObject;
		stamp.transform.SetParent(this.stampParent.transform, false);

		return true;
	}

	public void ClickBuyButton() {

		//通信中なら何もしない
		if (this.isConnect || this.currentStampShop == null) return;

		//通信開始
		this.isConnect = true;

		//コインかダイヤがたりているか
		if (this.currentStampShop.moneyType != 2) {
			int type = this.currentStampShop.moneyType == 1 ? 0 : 1;
			if (!this.buyDiamondWindow.CheckCurrency(true, (BuyDiamondButton.CurrencyType)type, this.currentStampShop.money)) {
				this.isConnect = false;
				return;
			}
		}

		JsonOperation jo = JsonManager.Create(ObveZa.MonoBehaviour.WWW.Json.URL.BuyStampShop
		,	(JsonOperation result) => {
			this.isConnect = false;
			
			BuyStampShopSuccess(result);
		
		}, delegate(JsonOperation result) {
			//スタンプショップ購入失敗
			this.isConnect = false;
		
		}, null, PostDeviceId,Global.deviceId, PostMstShopId, this.currentStampShop.id.ToString());
		
		jo.Start();
	}

	private const string PostDeviceId = "deviceId";
	private const string PostMstShopId = "mstShopId";

	private void BuyStampShopSuccess(JsonOperation jo) {
		//スタンプショップ購入成功

		this.isConnect = false;

		if (jo == null) return;

		StampShopWindow.StampShopJson stampShopJson = jo.GetJson<StampShopWindow.StampShopJson>();

		if (stampShopJson == null) return;

		StampShopWindow.StampShopData = stampShopJson;

		this.confirmWindow.openFlag = false;

		if (stampShopJson.resultId == 2) {
			//購入済み
			this.buyFailureWindow.openFlag = true;
			return;
		} else {
			if (this.currentStampShop.moneyType != 2) {
				//消費金額を計算
				int beforeMoney = 0;
				int afterMoney = 0;
				int diamond = 0;

				if (this.currentStampShop.moneyType == 0) {
					beforeMoney = SaveData.instance.data.coinNum;
					SaveData.instance.data.coinNum -= this.currentStampShop.money;
					DailyMissionManager.AddMissionProgress(DailyMissionManager.MissionType.UseCoin, this.currentStampShop.money);
					afterMoney = SaveData.instance.data.coinNum;
					diamond = SaveData.instance.data.diamondPoint;
				} else if (this.currentStampShop.moneyType == 1) {
					beforeMoney = SaveData.instance.data.diamondPoint;
					SaveData.instance.data.diamondPoint -= this.currentStampShop.money;
					afterMoney = SaveData.instance.data.diamondPoint;
					diamond = SaveData.instance.data.coinNum;
				}

				int costDiamond = this.currentStampShop.money;

				BuyDiamondWindow.SendUserItemsData(101, this.currentStampShop.id, this.currentStampShop.moneyType, this.currentStampShop.money, diamond, 0, costDiamond, beforeMoney, afterMoney);
			}
		}

		if (this.buyResult != null) this.buyResult();

		CreateList();
	}

	/// <summary>
	/// string 型のスタンプIDをint型のリスト に変換する
	/// </summary>
	/// <param name="str"></param>
	private List<int> ConvertToIntList(string str) {

		if (string.IsNullOrEmpty(str)) return new List<int>();

		string[] ids = str.Split(',');

		List<int> list = new List<int>();
		for (int i = 0, iMax = ids.Length; i < iMax; i++) {
			int id = 0;

			if (int.TryParse(ids[i], out id)) {
				list.Add(id);
			}
		}
		return list;
	}

	// 通信フラグ
	private bool isConnect;

	[SerializeField] private MessageWindow buyFailureWindow;
}
