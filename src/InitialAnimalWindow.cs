/*
 * Offers the first-animal choice in the city tutorial. Opening the window rebuilds the candidates
 * from the cat master list, keeping free entries with no star requirement and capping them to the
 * number of sprite slots. It then fills sprites and localized names by slot index. A button passes
 * a slot index as a string. Choosing a candidate grants the animal if it is not owned, shows it in
 * the cage unless its item is already flagged Cage1, saves it as the favorite, closes the window
 * and advances the tutorial. With no candidates, the tutorial advances without opening the window.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 最初の動物選択ウィンドウ（チュートリアルの名前入力の後）
/// 星無しで無料の動物(need_star と purchase が0、ステージ系 stage_no が0以上)から1匹選ぶと、その動物を貰って庭に出し、お気に入りにしてチュートリアルを進める
/// </summary>
public class InitialAnimalWindow : MonoBehaviour
{
	/// <summary>
	/// ウィンドウ
	/// </summary>
	[SerializeField]
	private MessageWindow window;

	/// <summary>
	/// 街
	/// </summary>
	[SerializeField]
	private CageManager cageManager;

	/// <summary>
	/// 候補の動物の画像（並び順に候補を表示、余りは隠す）
	/// </summary>
	[SerializeField]
	private List<UISprite> animalSprites = new List<UISprite>();

	/// <summary>
	/// 候補の動物の名前
	/// </summary>
	[SerializeField]
	private List<UILabel> animalNameLabels = new List<UILabel>();

	/// <summary>
	/// 候補の動物ID
	/// </summary>
	private List<int> candidateList = new List<int>();

	/// <summary>
	/// 選択ウィンドウを開く
	/// </summary>
	public void OpenSelect()
	{
		// Candidates are rebuilt on every open, so master data changes are picked up.
		SetCandidate();

		// 候補がいなければ選ばずに進める
		if (candidateList.Count <= 0)
		{
			// With an empty list, the window never opens and the tutorial still advances.
			NextTutorial();
			return;
		}

		// Slots beyond the candidate count are hidden. Because the list is capped to the sprite
		// count, each candidate has a slot.
		for (int i = 0, count = animalSprites.Count; i < count; i++)
		{
			if (animalSprites[i] == null)
			{
				continue;
			}
			animalSprites[i].gameObject.SetActive(i < candidateList.Count);
			if (i < candidateList.Count)
			{
				// For example, candidate ID 12 uses the sprite ImageName + "12_1".
				animalSprites[i].spriteName = CatManager.ImageName + candidateList[i] + "_1";
			}
		}
		for (int i = 0, count = animalNameLabels.Count; i < count; i++)
		{
			if (animalNameLabels[i] == null)
			{
				continue;
			}
			// Each name comes from the master entry for that ID and is localized. Labels beyond
			// the candidates are cleared.
			animalNameLabels[i].text = (i < candidateList.Count) ? LocalizationCustom.Get(SaveData.instance.SearchCat(candidateList[i]).name, LocalizationCustom.LocalizeType.Normal) : string.Empty;
		}

		if (window != null)
		{
			window.Open();
		}
	}

	/// <summary>
	/// 候補の並び番号で選ぶ（ボタンから。TouchMessage の stringParam に番号を入れる）
	/// </summary>
	/// <param name="index">候補の並び番号(0～)</param>
	public void Select(string index)
	{
		int no;
		// Text that is not a number, a negative index or an index past the end is ignored. For
		// example, "2" with 2 candidates does nothing.
		if (!int.TryParse(index, out no) || no < 0 || no >= candidateList.Count)
		{
			return;
		}
		Decide(candidateList[no]);
	}

	/// <summary>
	/// 動物を決定
	/// </summary>
	/// <param name="animalId">動物ID</param>
	private void Decide(int animalId)
	{
		// 貰う（既に持っていれば貰わない）
		List<Tbl_User_Item> items = SaveData.instance.oRMAccess.GetDataItemList(ORMAccess.CategoryType.Cat, animalId);
		if (items == null || items.Count <= 0)
		{
			// The owned-item list is read again after the grant so the new row is used below.
			BuyDiamondWindow.GetItem(BuyDiamondWindow.Category.Cat, animalId, 1, 0, false);
			items = SaveData.instance.oRMAccess.GetDataItemList(ORMAccess.CategoryType.Cat, animalId);
		}

		// 庭に出す
		if (cageManager != null && items != null && items.Count > 0 && items[0].use_flag != (int)ORMAccess.UseFlagType.Cage1)
		{
			// This runs only when the first owned item is not already flagged Cage1, and it passes
			// that item's state03.
			cageManager.ChangeCatAtlas(animalId, items[0].state03, 1f);
		}

		// お気に入り
		SaveData.instance.data.favoriteAnimalId = animalId;
		// Saving right away persists the favorite before the tutorial moves on.
		SaveData.instance.Save();

		if (window != null)
		{
			window.Close();
		}

		NextTutorial();
	}

	/// <summary>
	/// 候補（星無しで無料の動物。課金の動物や卵・特別な動物は除く）
	/// </summary>
	private void SetCandidate()
	{
		candidateList.Clear();
		for (int i = 0, max = SaveData.instance.mst_catList.Count; i < max; i++)
		{
			Mst_Cat mstCat = SaveData.instance.mst_catList[i];
			// Skips null entries, any star requirement, any non-zero purchase value and negative
			// stage_no. Master list order is kept.
			if (mstCat == null || mstCat.need_star > 0 || mstCat.purchase != 0 || mstCat.stage_no < 0)
			{
				continue;
			}
			candidateList.Add(mstCat.id);
		}

		// Trims the list to the number of slots; with no sprites it is not trimmed. For example, 8
		// candidates and 6 sprites drop the last 2.
		if (animalSprites.Count > 0 && candidateList.Count > animalSprites.Count)
		{
			candidateList.RemoveRange(animalSprites.Count, candidateList.Count - animalSprites.Count);
		}
	}

	/// <summary>
	/// チュートリアルを進める
	/// </summary>
	private void NextTutorial()
	{
		// With no tutorial instance, nothing advances.
		if (CityTutorial.Instance != null)
		{
			CityTutorial.Instance.NextData();
		}
	}
}
