/*
 * Builds and runs the animal list window. Open rebuilds the buttons from the master cat list and
 * the user's cat items, resets favorite mode and icons, and clears the love-max notice. Buttons
 * get a reference to this window so they can call SetRelease, which unlocks a locked animal with
 * stars, and AutoClose. The static fields carry a request from elsewhere into this window's Start.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 動物選択ウィンドウ
/// 動物の一覧（持っている動物は1匹ずつ、持っていない動物は鍵付き）から、庭に出す・しまう、お気に入りの選択、星での解放を行う
/// </summary>
public class AnimalSelectWindow : MonoBehaviour
{
	/// <summary>
	/// 次に街を開いた時に自動で開く（ベビールームで育った時など）
	/// </summary>
	public static bool AutoOpen = false;

	/// <summary>
	/// 自動で開いた時の対象の動物ID
	/// </summary>
	public static int TargetAnimalId = 0;

	/// <summary>
	/// 愛情度がMAXになった動物No（0:無し、ヘッダーの通知に使い、ウィンドウを開いたら消す）
	/// </summary>
	public static int LoveMaxAnimalNo = 0;

	/// <summary>
	/// ウィンドウ
	/// </summary>
	[SerializeField]
	private MessageWindow window;

	/// <summary>
	/// 一覧の並び
	/// </summary>
	[SerializeField]
	private UIGrid grid;

	/// <summary>
	/// お気に入り選択中の説明
	/// </summary>
	[SerializeField]
	private GameObject favoriteObject;

	/// <summary>
	/// ボタンの原本
	/// </summary>
	public AnimalSelectButton animalSelectButtonBase;

	/// <summary>
	/// お世話中で出せないウィンドウ
	/// </summary>
	public MessageWindow animalsCareWindow;

	/// <summary>
	/// 庭がいっぱいのウィンドウ
	/// </summary>
	public MessageWindow animalsOverWindow;

	/// <summary>
	/// 星が足りず解放できないウィンドウ
	/// </summary>
	[SerializeField]
	private MessageWindow starShortageWindow;

	/// <summary>
	/// お気に入り選択中
	/// </summary>
	public bool selectFavorite;

	/// <summary>
	/// お気に入りを選んだら閉じる
	/// </summary>
	public bool autoClose;

	/// <summary>
	/// ボタン一覧
	/// </summary>
	private List<AnimalSelectButton> buttonList = new List<AnimalSelectButton>();

	void Start()
	{
		// AutoOpen is cleared before Open, so one request opens the window once. TargetAnimalId is
		// cleared only after Open, so it is still set while Open builds the buttons.
		if (AutoOpen)
		{
			AutoOpen = false;
			Open();
			TargetAnimalId = 0;
		}
	}

	/// <summary>
	/// ウィンドウを開く
	/// </summary>
	public void Open()
	{
		CreateButtons();
		ChangeSelectFavoriteMode(false);
		SetFavoriteIconAll();

		// 愛情度MAXの通知は見たので消す
		LoveMaxAnimalNo = 0;

		if (window != null)
		{
			window.Open();
		}
	}

	/// <summary>
	/// お気に入り選択モードの切り替え
	/// </summary>
	/// <param name="selectFavorite">trueでお気に入り選択中</param>
	public void ChangeSelectFavoriteMode(bool selectFavorite = false)
	{
		this.selectFavorite = selectFavorite;
		if (favoriteObject != null)
		{
			favoriteObject.SetActive(selectFavorite);
		}
	}

	/// <summary>
	/// お気に入りアイコンを全て更新
	/// </summary>
	public void SetFavoriteIconAll()
	{
		for (int i = 0, count = buttonList.Count; i < count; i++)
		{
			if (buttonList[i] == null)
			{
				continue;
			}
			buttonList[i].SetFavoriteIcon();
		}
	}

	/// <summary>
	/// 自動で閉じる指定があれば閉じる
	/// </summary>
	public void AutoClose()
	{
		if (!autoClose)
		{
			return;
		}
		autoClose = false;
		if (window != null)
		{
			window.Close();
		}
	}

	/// <summary>
	/// 鍵付きの動物を星で解放する
	/// </summary>
	/// <param name="animalSelectButton">押されたボタン</param>
	public void SetRelease(AnimalSelectButton animalSelectButton)
	{
		// Only a locked button can be released, meaning one with a master row and no user item;
		// buttons for owned animals return here.
		if (animalSelectButton == null || animalSelectButton.mstCat == null || animalSelectButton.tblUserItem != null)
		{
			return;
		}

		// 星が足りない
		if (SaveData.instance.data.starNum < animalSelectButton.mstCat.need_star)
		{
			// With too few stars, only the shortage window's openFlag is set and nothing is
			// bought.
			if (starShortageWindow != null)
			{
				starShortageWindow.openFlag = true;
			}
			return;
		}

		// Grants one cat of this id through the shop's item path. The button is then reloaded from
		// the user table and re-initialised with whether a record now exists.
		BuyDiamondWindow.GetItem(BuyDiamondWindow.Category.Cat, animalSelectButton.animalNo, 1, 0, false);

		animalSelectButton.identityNo = 0;
		animalSelectButton.LoadTblUserItem();
		animalSelectButton.Init(animalSelectButton.tblUserItem != null);
		animalSelectButton.SetFavoriteIcon();
	}

	/// <summary>
	/// ボタン一覧を作り直す
	/// 持っている動物は1匹ずつ、持っていない動物は1つ（入手方法の無い動物は出さない）
	/// </summary>
	private void CreateButtons()
	{
		if (animalSelectButtonBase == null)
		{
			return;
		}

		// Old buttons are destroyed and the list is cleared before rebuilding, so repeated Open
		// calls do not pile up copies.
		for (int i = 0, count = buttonList.Count; i < count; i++)
		{
			if (buttonList[i] != null)
			{
				Destroy(buttonList[i].gameObject);
			}
		}
		buttonList.Clear();

		// The template is active only while copies are made; it is hidden again once the list is
		// built.
		animalSelectButtonBase.gameObject.SetActive(true);

		List<Tbl_User_Item> items = SaveData.instance.oRMAccess.GetDataItemList(ORMAccess.CategoryType.Cat);
		for (int i = 0, max = SaveData.instance.mst_catList.Count; i < max; i++)
		{
			Mst_Cat mstCat = SaveData.instance.mst_catList[i];
			if (mstCat == null)
			{
				continue;
			}

			// Example: two non-deleted records for cat id 3 add two buttons and no locked one.
			// With no record, one locked button is added unless that cat's stage_no is -1.
			bool exist = false;
			for (int j = 0, itemMax = items.Count; j < itemMax; j++)
			{
				if (items[j] == null || items[j].item_id != mstCat.id || items[j].use_flag == (int)CatManager.IconType.Delete)
				{
					continue;
				}
				exist = true;
				AddButton(mstCat, items[j]);
			}

			if (!exist && mstCat.stage_no != -1)
			{
				AddButton(mstCat, null);
			}
		}

		animalSelectButtonBase.gameObject.SetActive(false);

		if (grid != null)
		{
			// Lays the freshly added children out in grid order.
			grid.Reposition();
		}
	}

	/// <summary>
	/// ボタンを1つ追加
	/// </summary>
	private void AddButton(Mst_Cat mstCat, Tbl_User_Item item)
	{
		AnimalSelectButton button = Instantiate(animalSelectButtonBase) as AnimalSelectButton;
		// Copies keep the template's parent. Passing false keeps the copy's local transform values
		// rather than its world ones.
		button.transform.SetParent(animalSelectButtonBase.transform.parent, false);
		button.transform.localScale = animalSelectButtonBase.transform.localScale;
		// Locked buttons are named Animal<id> and owned ones Animal<id>_<state03>, so owned copies
		// of one id get distinct names when their state03 differs.
		button.name = "Animal" + mstCat.id + (item != null ? "_" + item.state03 : string.Empty);

		button.animalSelectWindow = this;
		button.mstCat = mstCat;
		button.animalNo = mstCat.id;
		button.tblUserItem = item;
		button.identityNo = (item != null) ? item.state03 : 0;
		button.babyFlag = (item != null) ? item.state05 : 0;

		button.gameObject.SetActive(true);
		button.Init(item != null);
		buttonList.Add(button);
	}
}
