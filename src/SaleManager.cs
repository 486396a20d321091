/*
 * Shows a timed sale offer and handles its purchase. Start fetches the sale master list from the
 * server unless in visit mode, and the success handler stores it in SaveData together with the
 * server times before running Check. Check picks the first eligible sale, fills the labels and
 * item icons, starts the countdown and records the view through SaveUserSale. Update then
 * refreshes the timer, items, titles and store price each frame while the sale button is shown,
 * and closes the sale when time runs out. Buy goes through the platform store when the sale has a
 * product id, and otherwise spends diamonds in BuyDiamond.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ObveZa.MonoBehaviour.WWW.Json;

public class SaleManager : MonoBehaviour {

	[Serializable]
	public class MstSaleList
	{
		/// <summary>
		/// Replaces SaveData's sale list only when this list is non-empty; the two times below are
		/// stored regardless.
		/// </summary>
		public List<Mst_Sale> mstSaleList;
		public DateTime insertTime;
		public DateTime nowTime;
	}


	private enum ConditionsType : int
	{
		/// <summary>
		/// Only LoginNum1 makes repeating sales possible; Check skips a sale whose loop is above
		/// zero unless one of its three conditions is this type.
		/// </summary>
		LoginNum1                           = 1, //ログイン 日数
		LoginNum2                           = 2,
		LoginNum3                           = 3,
		UserLevel                           = 4, //キャラレベル
		StageNo                             = 5, //新規
		NotPurchase                         = 6, //未課金
		OnePurchase                         = 7, //1回以上課金
		MorePurchase                        = 8, //~回以上課金
		JPOnly                              = 9, //JPのみ(米,JPのみの場合2種類表示)
		NotJPOnly                           = 10, //JP以外のみ(米,JPのみの場合2種類表示)
		NotExtension                        = 11, //増設していない
		Extension                           = 12, //増設している
		AnimalCapacity                      = 13, //極端に減らした場合は合わない可能性？
		PlayTime                            = 14,
		Max                                 = 99,
	}


	[SerializeField] private MessageWindow messageWindow;
	[SerializeField] private MessageWindow successWindow;
	[SerializeField] private GameObject saleButton;
	[SerializeField] private UISprite saleImage;
	[SerializeField] private UILabel restTimeButtonLabel;
	[SerializeField] private BuyDiamondWindow buyDiamondWindow;
	[SerializeField] private BuyDiamondButton buyDiamondButtonDummy;
	[SerializeField] private List<UISprite> spriteList = new List<UISprite>();
	[SerializeField] private List<UILabel> nameList = new List<UILabel>();
	[SerializeField] private List<UILabel> numList = new List<UILabel>();
	[SerializeField] private UILabel[] titleLabels;
	[SerializeField] private UILabel beforeLabel;
	[SerializeField] private UILabel afterLabel;
	[SerializeField] private UILabel offLabel;
	[SerializeField] private UILabel restTimeLabel;
	[SerializeField] private UILabel dateLabel;

	private List<Vector3> defaultPosList = new List<Vector3>();
	private Mst_Sale sale;
	private SaveData.SaleRestTime saleRestTime;
	private List<ItemInfo> itemInfoList = new List<ItemInfo>();
	private List<Tbl_User_Item> userSaleList = new List<Tbl_User_Item>();
	/// <summary>
	/// Seconds left when Check ran; UpdateRestTime subtracts SaveData.instance.minusTime from it on
	/// every call.
	/// </summary>
	private double restTime;
	private int money;
	private const float SpriteMinPosY = 120.0f;
	private const float NameTwoPosY = 17.5f;
	/// <summary>
	/// Ensures OpenSale counts the dialog in the user record at most once per instance.
	/// </summary>
	private bool dialogOpen;
	private int saleTimeTemp;
	/// <summary>
	/// Set by CheckConditions when a repeating LoginNum1 condition matches, and stored with a newly
	/// inserted user record.
	/// </summary>
	private int identityNo;
	/// <summary>
	/// Whether the sale may open its dialog by itself; CheckDialog reads it together with
	/// sale.forcing.
	/// </summary>
	private bool first;


	[SerializeField] private DiamondShop diamondShop;
	[SerializeField] private GameObject priceObject;
	[SerializeField] private GameObject purchaseObject;
	[SerializeField] private GameObject timeObject;
	[SerializeField] private UISprite diamondSprite;
	[SerializeField] private UILabel description;
	[SerializeField] private UILabel diamondNum;
	[SerializeField] private UILabel diamondPrice;

	private string productId = string.Empty;
	/// <summary>
	/// True once the sale has a store product id, so BuyDiamond skips the diamond balance check and
	/// deduction.
	/// </summary>
	private bool isPurchase;


	public class ItemInfo
	{
		public BuyDiamondWindow.Category category;
		public int itemNo;
		public int itemNum;
		public ItemInfo(BuyDiamondWindow.Category category, int itemNo, int itemNum)
		{
			this.category = category;
			this.itemNo = itemNo;
			this.itemNum = itemNum;
		}
	}

		
	void Start () {
		if (PostManager.VisitMode)
		{
			return;
		}

		LoadMstSaleList();
	}

	/// <summary>
	/// Runs only after the sale list has been loaded and once the tutorial counter reaches 21.
	/// Sales are tested in list order and the first that passes every filter and all three
	/// conditions is used.
	/// </summary>
	void Check()
	{
		if (SaveData.instance == null || SaveData.instance.mstSaleList == null || SaveData.instance.mstSaleList.Count <= 0 ||
			SaveData.instance.data == null || SaveData.instance.data.tutorial < 21)
		{
			SetSaleButton(false);
			return;
		}

		var saleList = SaveData.instance.mstSaleList;
		sale = null;

		userSaleList = SaveData.instance.oRMAccess.GetDataItemList(ORMAccess.CategoryType.Sale);
		saleRestTime = null;
		for (int i = 0, imax = saleList.Count; i < imax; i++)
		{
			if (saleList[i] == null)
			{
				continue;
			}

			if (saleList[i].need_ver > 37)
			{
				continue;
			}

			// Scene 1 limits a sale to the Cage scene and scene 2 to the Stage scene, matching the
			// numbers GetSceneNo records.
			if (saleList[i].scene == 1 && UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Cage")
			{
				continue;
			}
			if (saleList[i].scene == 2 && UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Stage")
			{
				continue;
			}

			var isConditionsOne = saleList[i].conditions_1 != (int)ConditionsType.LoginNum1 && saleList[i].conditions_2 != (int)ConditionsType.LoginNum1 &&
				saleList[i].conditions_3 != (int)ConditionsType.LoginNum1;
			if (isConditionsOne && saleList[i].loop > 0)
			{
				continue;
			}

			//1度きりの場合、1度も買ってないか？
			if (saleList[i].loop == 0)
			{
				if (GetUserSaleBuy(saleList[i].id))
				{
					continue;
				}

				saleRestTime = SaveData.instance.GetSaleRestTime(saleList[i].id);
				if (saleRestTime != null && saleRestTime.restTime < 0)
				{
					continue;
				}

				if (GetUserSaleTime(saleList[i].id) < 0)
				{
					continue;
				}
			}

			// The stored loop count minus one, floored at 0, is how many repeat periods
			// CheckConditions pushes the first LoginNum1 day back.
			var loopNum = GetUserSaleLoopNum(saleList[i].id) - 1;
			if (loopNum < 0)
			{
				loopNum = 0;
			}


			var lopDay = saleList[i].loop;
			identityNo = 0;

			if (!CheckConditions(saleList[i].conditions_1, saleList[i].conditions_1_num, lopDay, loopNum) ||
				!CheckConditions(saleList[i].conditions_2, saleList[i].conditions_2_num, lopDay, loopNum) ||
				!CheckConditions(saleList[i].conditions_3, saleList[i].conditions_3_num, lopDay, loopNum))
			{
				continue;
			}

			sale = saleList[i];
			break;
		}


		if (sale == null)
		{
			SetSaleButton(false);
			return;
		}

		for (int i = 0, imax = spriteList.Count; i < imax; i++)
		{
			if (spriteList[i] == null)
			{
				continue;
			}
			defaultPosList.Add(spriteList[i].transform.localPosition);
		}
			
		var off = 0;
		if (sale.before > 0)
		{
			// Example: before 200 and after 150 give floor((1 - 0.75) * 100) = 25, shown as
			// "25%OFF"; a before of 0 leaves it at 0.
			off = Mathf.FloorToInt((1f - (float)sale.after / (float)sale.before) * 100f);
		}

		money = sale.after;
		beforeLabel.text = sale.before.ToString();
		afterLabel.text = sale.after.ToString();
		offLabel.text = off + "%OFF";
		// A sales_img of 0 or 1 gives "bt_sale", while 3 gives "bt_sale_3".
		saleImage.spriteName = "bt_sale" + (sale.sales_img <= 1 ? string.Empty : "_" + sale.sales_img);


		dateLabel.gameObject.SetActive(false);
		var restTime = 0;
		// A timed sale without saved rest time registers one now. The result of that call becomes
		// first, and the saved entry is read back.
		if (saleRestTime == null && sale.sale_time > 0)
		{
			first = SaveData.instance.CheckAndAddSaleRestTime(sale.id, identityNo, sale.sale_time);
			saleRestTime = SaveData.instance.GetSaleRestTime(sale.id);

		}

		// Untimed sales count as first only when no user record exists for them yet.
		if (sale.sale_time <= 0)
		{
			first = GetUserSaleFirst(sale.id);
		}

		if (saleRestTime != null)
		{
			restTime = (int)saleRestTime.restTime;
		}
		else
		{
			restTime = sale.sale_time;
		}
		// When neither the saved rest time nor sale_time is positive, the countdown runs to the
		// sale's end_time measured against the server clock.
		var span = restTime <= 0 ? sale.end_time - SaveData.instance.serverNowTime : TimeSpan.FromSeconds(restTime);
		this.restTime = span.TotalSeconds;
		UpdateRestTime();

		itemInfoList.Clear();
		// item_info is a comma list of category_itemNo_itemNum triples. For example, "1_5_3,2_7_0"
		// yields two items. Entries with fewer than three parts or a part that is not a number are
		// skipped, and any parts after the third are ignored.
		var arys1 = sale.item_info.Split(new char[]{ ',' } );
		string[] arys2 = null;
		bool changeFlag = false;
		int t1 = 0;
		int t2 = 0;
		int t3 = 0;
		if (arys1 != null)
		{
			for (int j = 0, jmax = arys1.Length; j < jmax; j++)
			{
				if(string.IsNullOrEmpty(arys1[j]))
				{
					continue;
				}
				arys2 = arys1[j].Split(new char[]{ '_' } );
				changeFlag = false;
				if(arys2 != null && arys2.Length >= 3 &&
					!string.IsNullOrEmpty(arys2[0]) && !string.IsNullOrEmpty(arys2[1]) && !string.IsNullOrEmpty(arys2[2]))
				{
					changeFlag = TryPerceInt(arys2[0], out t1);
					changeFlag &= TryPerceInt(arys2[1], out t2);
					changeFlag &= TryPerceInt(arys2[2], out t3);
					if(changeFlag)
					{
						itemInfoList.Add(new ItemInfo((BuyDiamondWindow.Category)t1, t2, t3));
					}
				}
			}
		}
				
		// Hides every slot first, so slots beyond the parsed items stay hidden;
		// UpdateSpriteAndLabel shows the filled ones.
		for (int i = 0, imax = spriteList.Count; i < imax; i++)
		{
			if(spriteList.Count <= i || spriteList[i] == null || nameList.Count <= i || nameList[i] == null || numList.Count <= i || numList[i] == null)
			{
				continue;
			}
			spriteList[i].gameObject.SetActive(false);
			nameList[i].gameObject.SetActive(false);
			numList[i].gameObject.SetActive(false);
		}
		UpdateSpriteAndLabel();





		SetSaleButton(true);
		saleTimeTemp = restTime;
		// If the store has no info for the product yet, SetProduct hides the button and
		// ConnectSuccess later runs CheckDialog. The active check below therefore avoids running
		// it twice.
		SetProduct(sale.product_id);
		if(saleButton != null && saleButton.activeSelf)
		{
			CheckDialog();
		}
	}

	private void CheckDialog()
	{
		// Both branches record a button view; only a sale with forcing set to 1 that is shown for
		// the first time opens the dialog as well.
		if (sale.forcing == 1 && first)
		{
			SaveCheck(saleTimeTemp);
			OpenSale();
		}
		else
		{
			SaveCheck(saleTimeTemp);
		}
	}

	private void SaveCheck(int saleTime)
	{
		SaveUserSale(sale.id, false, true, false, saleTime);
	}
		
	/// <summary>
	/// A slot is shown only when its item has a name. With one item, the sprite moves to x 0, y 120
	/// and the name to y 0. With two items, both sprites move to y 120 and the names to +17.5 and
	/// -17.5. With three or more, the scene positions are kept.
	/// </summary>
	private void UpdateSpriteAndLabel()
	{
		int num = itemInfoList.Count;
		for (int i = 0, imax = itemInfoList.Count; i < imax; i++)
		{
			if(itemInfoList[i] == null || spriteList.Count <= i || spriteList[i] == null || nameList.Count <= i || nameList[i] == null || numList.Count <= i || numList[i] == null)
			{
				continue;
			}

			var name = BuyDiamondWindow.GetItemNameCity(itemInfoList[i].category, itemInfoList[i].itemNo);
			var flag = !string.IsNullOrEmpty(name);
			spriteList[i].gameObject.SetActive(flag);
			nameList[i].gameObject.SetActive(flag);
			numList[i].gameObject.SetActive(flag);

			if(flag)
			{
				BuyDiamondWindow.SetSpriteName(spriteList[i], itemInfoList[i].category, itemInfoList[i].itemNo);
				nameList[i].text = name;
				if(itemInfoList[i].itemNum > 0)
				{
					numList[i].text = "x" + itemInfoList[i].itemNum;
				}
				else
				{
					numList[i].text = string.Empty;
				}

				if(num == 1)
				{
					var vec = spriteList[i].transform.localPosition;
					vec.x = 0;
					vec.y = SaleManager.SpriteMinPosY;
					spriteList[i].transform.localPosition = vec;

					vec = nameList[i].transform.localPosition;
					vec.y = 0;
					nameList[i].transform.localPosition = vec;
				}
				else if(num == 2)
				{
					var vec = spriteList[i].transform.localPosition;
					vec.y = SaleManager.SpriteMinPosY;
					spriteList[i].transform.localPosition = vec;

					vec = nameList[i].transform.localPosition;
					vec.y = NameTwoPosY * (i == 0 ? 1 : -1);
					nameList[i].transform.localPosition = vec;
				}
			}
		}
	}

	private static bool TryPerceInt(string str, out int @int)
	{
		@int = 0;
		if(!string.IsNullOrEmpty(str))
		{
			if(int.TryParse(str, out @int))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// An empty slot (0 or below) or a value of Max or above always passes, and so does any type
	/// without a case.
	/// </summary>
	private bool CheckConditions(int condition, int conditionNum, int loopDay, int loopNum)
	{
		if (condition <= 0 || condition >= (int)ConditionsType.Max)
		{
			return true;
		}

		var enumValue = (ConditionsType)condition;
		switch (enumValue)
		{
		case ConditionsType.LoginNum1:
			// Whole days between the user's insert time and the server's now time, both set in
			// LoadMstSaleListSuccess.
			var days = (SaveData.instance.serverNowTime - SaveData.instance.userInsertTime).Days;
			if (loopDay > 0)
			{
				// Repeating sale: it matches on conditionNum days and every loopDay days after.
				// Example: conditionNum 3, loopDay 7 and loopNum 0 give day 10, where (10-3)%7 is
				// 0 and identityNo is 2. With loopNum 1 the earliest match is day 10.
				if (days < (conditionNum + (loopDay * loopNum)))
				{
					return false;
				}
				if ((days - conditionNum) % loopDay == 0)
				{
					identityNo = ((days - conditionNum) / loopDay) + 1;
					return true;
				}
				else
				{
					return false;
				}
			}
			// A one-time login sale matches on exactly that day only.
			return days == conditionNum;

		case ConditionsType.LoginNum2:
			return SaveData.instance.data.totalLoginDay >= conditionNum;

		case ConditionsType.LoginNum3:
			return SaveData.instance.data.continueLoginTotal >= conditionNum;

		case ConditionsType.UserLevel:
			return SaveData.instance.GetCurrentLevelNum() >= conditionNum;

		case ConditionsType.StageNo:
			// Passes once the star list holds at least conditionNum - 1 entries.
			return SaveData.instance.data.stageStars.Count >= conditionNum - 1;

		case ConditionsType.NotPurchase:
			return SaveData.instance.data.isPurchase == 0;

		case ConditionsType.OnePurchase:
			return SaveData.instance.data.isPurchase == 1;

		case ConditionsType.MorePurchase:
			return SaveData.instance.data.isPurchase >= conditionNum;

		case ConditionsType.JPOnly:
			return Global.country.ToLower() == "jp";

		case ConditionsType.NotJPOnly:
			return Global.country.ToLower() != "jp";
		case ConditionsType.NotExtension:
			return SaveData.instance.data.extension == 0;
		case ConditionsType.Extension:
			return SaveData.instance.data.extension > 0;
		case ConditionsType.AnimalCapacity:
			return SaveData.instance.GetCatCapacity() >= conditionNum;
		case ConditionsType.PlayTime:
			return SaveData.instance.data.playTime >= conditionNum;
		}
		return true;
	}

	private void SetSaleButton(bool active)
	{
		if (saleButton == null)
		{
			return;
		}

		saleButton.SetActive(active);
	}
		
	void Update () {
		if(saleButton == null || !saleButton.activeSelf)
		{
			return;
		}

		UpdateRestTime();
		UpdateSpriteAndLabel();

		var saleText = LocalizationCustom.Get("744", LocalizationCustom.LocalizeType.Normal);
		if(sale != null)
		{
			var getsaleText = LocalizationCustom.Japanese(LocalizationCustom.LocalizeType.Normal) ? sale.title_jp : sale.title_en;
			if(!string.IsNullOrEmpty(getsaleText))
			{
				saleText = getsaleText;
			}
		}

		for (int i = 0, imax = titleLabels.Length; i < imax; i++)
		{
			titleLabels[i].text = saleText;
		}
			
		UpdatePurchase();
	}

	/// <summary>
	/// Closes the sale as soon as no time is left. Under a day, the span is formatted as a clock;
	/// for example, 3725 seconds reads "01:02:05". From one day up, only the day count and its
	/// localized suffix are shown.
	/// </summary>
	private void UpdateRestTime()
	{
		if(SaveData.instance != null)
		{
			var span = TimeSpan.FromSeconds(restTime - SaveData.instance.minusTime);

			if (span.Ticks <= 0)
			{
				CloseSale();
				return;
			}

			var text = string.Empty;
			if (span.Days > 0)
			{
				text = span.Days + LocalizationCustom.Get("143", LocalizationCustom.LocalizeType.Normal);
			}
			else
			{
				var datetime = new DateTime(0);
				text = datetime.Add(span).ToString("HH:mm:ss");
			}
			restTimeLabel.text = LocalizationCustom.Get("780", LocalizationCustom.LocalizeType.Normal) + text + LocalizationCustom.Get("781", LocalizationCustom.LocalizeType.Normal);
			restTimeButtonLabel.text = text;
		}
	}

	public void OpenSale()
	{
		messageWindow.openFlag = true;

		if(!dialogOpen)
		{
			dialogOpen = true;
			SaveUserSale(sale.id, false, false, true);
		}
	}

	/// <summary>
	/// A product id means real-money purchase: if the shop already knows the product, the purchase
	/// runs at once, otherwise the shop is queried first with Purchase as its callback.
	/// </summary>
	public void Buy()
	{
		if(!string.IsNullOrEmpty(productId))
		{
			if(DiamondShop.GetDiamondInfo(productId) != null)
			{
				Purchase();
			}
			else
			{
				CheckProduct(Purchase);
			}
		}
		else
		{
			BuyDiamond();
		}
	}

	public void BuyDiamond()
	{
		// Store purchases enter here through the MainManager callback with isPurchase set, so no
		// diamonds are checked or taken.
		if(isPurchase || buyDiamondWindow.CheckCurrency(true, BuyDiamondButton.CurrencyType.Diamond, money))
		{
			if(!isPurchase)
			{
				SaveData.instance.data.diamondPoint -= money;
			}

			// The log call takes exactly three category slots, so items past the third are still
			// granted but their categories are not sent.
			var buyList = new List<int>();
			buyList.Add(0);
			buyList.Add(0);
			buyList.Add(0);

			for (int i = 0, imax = itemInfoList.Count; i < imax; i++)
			{
				if(itemInfoList[i] == null)
				{
					continue;
				}

				// Food passes its item number and itemNum as the count when positive. Other
				// categories pass itemNum in the item-number slot when it is positive, and itemNo
				// otherwise, with a count of 1.
				var itemNo = itemInfoList[i].itemNum <= 0 ? itemInfoList[i].itemNo : itemInfoList[i].itemNum;
				var num = 1;
				if(itemInfoList[i].category == BuyDiamondWindow.Category.Food)
				{
					itemNo = itemInfoList[i].itemNo;
					if(itemInfoList[i].itemNum > 0)
					{
						num = itemInfoList[i].itemNum;
					}
				}
				buyDiamondButtonDummy.AddItem(itemInfoList[i].category, itemNo, true, true, num);
				if(buyList.Count > i)
				{
					buyList[i] = (int)itemInfoList[i].category;
				}
			}

			successWindow.openFlag = true;
			SaveUserSale(sale.id, true, false, false);
			BuyDiamondWindow.SendUserItemsData(90, 0, sale.id,
				buyList[0], buyList[1], buyList[2], money, SaveData.instance.data.diamondPoint + money, SaveData.instance.data.diamondPoint);
			// Removes the saved countdown so a later Check does not reuse it.
			if(saleRestTime != null)
			{
				SaveData.instance.RemoveSaleRestTime(saleRestTime.id, true);
				saleRestTime = null;
			}
		}
	}

	public void CloseSale()
	{
		messageWindow.openFlag = false;
		successWindow.openFlag = false;
		SetSaleButton(false);
	}

	/// <summary>
	/// The lookups below read the first record whose item_id matches the sale id, as saved by
	/// SaveUserSale; state08 holds the purchase count.
	/// </summary>
	public bool GetUserSaleBuy(int id)
	{
		if(userSaleList == null)
		{
			return false;
		}

		for (int i = 0, imax = userSaleList.Count; i < imax; i++)
		{
			if(userSaleList[i] == null)
			{
				continue;
			}

			if(userSaleList[i].item_id == id)
			{
				return userSaleList[i].state08 > 0;
			}
		}
		return false;
	}

	public int GetUserSaleTime(int id)
	{
		if(userSaleList == null)
		{
			return 0;
		}

		for (int i = 0, imax = userSaleList.Count; i < imax; i++)
		{
			if(userSaleList[i] == null)
			{
				continue;
			}

			if(userSaleList[i].item_id == id)
			{
				return userSaleList[i].state01;
			}
		}
		return 0;
	}

	public bool GetUserSaleFirst(int id)
	{
		if(userSaleList == null)
		{
			return true;
		}

		for (int i = 0, imax = userSaleList.Count; i < imax; i++)
		{
			if(userSaleList[i] == null)
			{
				continue;
			}

			if(userSaleList[i].item_id == id)
			{
				return false;
			}
		}
		return true;
	}
		
	public int GetUserSaleLoopNum(int id)
	{
		if(userSaleList == null)
		{
			return 0;
		}

		for (int i = 0, imax = userSaleList.Count; i < imax; i++)
		{
			if(userSaleList[i] == null)
			{
				continue;
			}

			if(userSaleList[i].item_id == id)
			{
				if(userSaleList[i].state03 < 0)
				{
					return 0;
				}
				return userSaleList[i].state03;
			}
		}
		return 0;
	}
		
	/// <summary>
	/// Reloads the records first so it never updates a stale copy. A new record receives saleTime,
	/// identityNo, money, the scene number and a 0/1 flag for each of buy, button and dialog. An
	/// existing record gets the current money and scene, and the matching counters in state08,
	/// state09 and state10 are incremented.
	/// </summary>
	public void SaveUserSale(int id, bool buy, bool button, bool dialog, int saleTime = 0)
	{
		userSaleList = SaveData.instance.oRMAccess.GetDataItemList(ORMAccess.CategoryType.Sale);

		if(userSaleList == null)
		{
			return;
		}

		Tbl_User_Item userSale = null;
		for (int i = 0, imax = userSaleList.Count; i < imax; i++)
		{
			if(userSaleList[i] == null)
			{
				continue;
			}

			if(userSaleList[i].item_id == id)
			{
				userSale = userSaleList[i];
				break;
			}
		}

		if(userSale == null)
		{
			SaveData.instance.oRMAccess.InsertDataItem(ORMAccess.CategoryType.Sale, id, saleTime, saleTime, identityNo, 0, 0, money , GetSceneNo(), !buy ? 0 : 1, !button ? 0 : 1, !dialog ? 0 : 1, ORMAccess.UseFlagType.Get);
		}
		else
		{
			userSale.state06 = money;
			userSale.state07 = GetSceneNo();
			if(buy)
			{
				if(userSale.state08 <= 0)
				{
					userSale.state08 = 1;
				}
				else
				{
					userSale.state08 += 1;
				}
			}
			userSale.state09 += !button ? 0 : 1;
			userSale.state10 += !dialog ? 0 : 1;
			SaveData.instance.oRMAccess.UpdateDataItemOrder(userSale);
		}
	}

	private int GetSceneNo()
	{
		return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Cage" ? 1 : 2;
	}
		
	private void LoadMstSaleList()
	{
		// The failure callback does nothing, so a failed load never runs Check.
		JsonOperation json = JsonManager.Create(
			URL.LoadMstSale,
			LoadMstSaleListSuccess,
			(JsonOperation jo) =>
			{},
			null,
			"device_id", Global.deviceId
		);
		json.Start ();
	}

	private void LoadMstSaleListSuccess (JsonOperation jo)
    {
    	var mstSaleList = jo.GetJson<MstSaleList>();
    	if(SaveData.instance != null && mstSaleList != null)
    	{
			if(mstSaleList.mstSaleList != null && mstSaleList.mstSaleList.Count > 0)
			{
				SaveData.instance.mstSaleList.Clear();
				SaveData.instance.mstSaleList.AddRange(mstSaleList.mstSaleList);
			}

			SaveData.instance.userInsertTime = mstSaleList.insertTime;
			SaveData.instance.serverNowTime = mstSaleList.nowTime;
			// Resets the subtracted time so that countdowns start from the newly received server
			// time.
			SaveData.instance.minusTime = 0;
			Check();
    	}
    }


	private void Purchase()
	{
		MainManager.instance.Purchase(productId, true, BuyDiamond);
	}

	/// <summary>
	/// The button caption is set even without a product id. With an id, the price and discount
	/// objects are swapped for the store purchase object and the timer is moved down.
	/// </summary>
	private void SetProduct(string productId)
	{
		diamondPrice.text = LocalizationCustom.Get("745", LocalizationCustom.LocalizeType.Button);
		if(string.IsNullOrEmpty(productId))
		{
			return;
		}

		this.productId = productId;
		CheckProduct(ConnectSuccess);

		var flag = !string.IsNullOrEmpty(productId);
		offLabel.gameObject.SetActive(!flag);
		priceObject.SetActive(!flag);
		purchaseObject.SetActive(flag);
		timeObject.transform.localPosition = Vector3.down * 302f;

		isPurchase = true;
	}

	/// <summary>
	/// Hides the sale button while the shop fetches product info; the callback is expected to show
	/// it again, as ConnectSuccess does.
	/// </summary>
	private void CheckProduct(Action connnectActionSuccess)
	{
		if(diamondShop != null && !string.IsNullOrEmpty(productId) && DiamondShop.GetDiamondInfo(productId) == null)
		{
			diamondShop.ConnectSelect(false, connnectActionSuccess);
			SetSaleButton(false);
		}
	}

	private void ConnectSuccess()
	{
		CheckDialog();
		SetSaleButton(true);
	}

	/// <summary>
	/// Fills the store product's icon, description, amount and price once DiamondShop has its info,
	/// checking each frame because the fetch finishes later.
	/// </summary>
	private void UpdatePurchase()
	{
		if(!isPurchase)
		{
			return;
		}

		var diaInfo = DiamondShop.GetDiamondInfo(productId);
		if(diaInfo == null)
		{
			return;
		}


		diamondSprite.spriteName = diaInfo.itemSpriteName;
		description.text = Global.country == "JP" ? diaInfo.descriptionJP : diaInfo.descriptionEN;
		diamondNum.text = "x" + diaInfo.num;
		diamondPrice.text = Global.country == "JP" ? "￥" + diaInfo.valueJP : "＄" + diaInfo.valueEN;
	}
}
