/*
 * One cell of the collection list. Initialize reads save data for one category (3 cat, 2 kitchen,
 * 1 recipe, 4 dish type) to set the icon, the locked state and a progress count. It then turns
 * that count into a star rank through CollectionListWindow and compares it with the reward rank
 * already claimed to raise a pending-reward flag. Kitchen and dish-type cells also raise the flag
 * when any recipe inside them has an unclaimed rank. Click hands the cell to the window to open
 * its details.
 */
using UnityEngine;

public class CollectionListItem : MonoBehaviour
{
	[SerializeField] private CollectionListWindow collectionListWindow;
	[SerializeField] private UISprite icon;
	[SerializeField] private UISprite[] starObjects;
	[SerializeField] private BoxCollider collider;
	[SerializeField] private GameObject lockObject;
	[SerializeField] private GameObject completeObject;
	[SerializeField] private GameObject flagObject;

	public int category { get; private set; }
	public int itemId { get; private set; }
	public int currentNum { get; private set; }
	public int rank { get; private set; }
	public bool isReward { get; private set; }
	/// <summary>
	/// Looked up from the window by category and itemId; GetRank combines it with currentNum to
	/// give rank.
	/// </summary>
	public CollectionListWindow.CollectionRank collectionRank { get; private set; }

	/// <summary>
	/// 初期化
	/// </summary>
	public bool Initialize (int category, int itemId)
	{
		this.category = category;
		this.itemId = itemId;

		bool isLock = false;
		int rewardRank = 0;

		// カテゴリーごとに表示内容を変更
		if (category == 3)
		{
			// 猫
			this.icon.spriteName = CatManager.GetImageNameNGUI(this.itemId);

			var itemList = SaveData.instance.oRMAccess.GetDataItemList(ORMAccess.CategoryType.Cat, this.itemId);
			// A cat is locked when the player has no rows for it. Otherwise currentNum is the
			// highest state06 among those rows, so rows with 2 and 5 give 5.
			isLock = itemList == null || itemList.Count == 0;

			this.currentNum = 0;
			if (!isLock)
			{
				for (int i = 0, size = itemList.Count; i < size; i++)
				{
					if (this.currentNum < itemList[i].state06)	this.currentNum = itemList[i].state06;
				}
			}

			// 報酬取得情報
			rewardRank = SaveData.instance.GetCollectionCityNum(SaveData.CollectionCategory.loveRank, this.itemId);
		}
		else if (category == 2)
		{
			// 建物
			var building = SaveData.instance.GetBuildingList(ORMAccessMst.BuildingCategory.kitchen)[this.itemId - 1];
			// Kitchens are read by position, so itemId is 1-based: itemId 1 reads element 0 of the
			// kitchen list.
			this.icon.spriteName = "building_" + building.id;

			// The kitchen counts as locked while GetIdentityNo returns 0 for its id.
			isLock = MainManager.instance.GetIdentityNo(ORMAccess.CategoryType.Kitchen, building.id) == 0;

			var recipeList = SaveData.instance.GetRecipeFromCategory(building.recipe_category);
			int currentTempNum = 0;
			for (int i = 0, size = recipeList.Count; i < size; i++)
			{
				// Only recipes with NeedLevel up to 12 count for kitchens. currentNum is how many
				// of them have reached rank 3, so four such recipes at rank 3 give 4.
				if (recipeList[i] == null || recipeList[i].NeedLevel > 12)
				{
					continue;
				}

				var collectionRank = CollectionListWindow.GetCollectionRank(1, recipeList[i].id);
				int foodNum = SaveData.instance.GetCollectionCityNum(SaveData.CollectionCategory.food, recipeList[i].id);
				int recipeRank = CollectionListWindow.GetRank(collectionRank, foodNum);
				if (recipeRank == 3)
				{
					currentTempNum++;
				}
			}
			this.currentNum = currentTempNum;

			// 報酬取得情報
			rewardRank = SaveData.instance.GetCollectionCityNum(SaveData.CollectionCategory.restaurantRank, this.itemId);
		}
		else if (category == 1)
		{
			// レシピ
			var mstRecipe = SaveData.instance.GetRecipeFromId(this.itemId);
			this.icon.spriteName = "item_" + mstRecipe.item_id;

			isLock = SaveData.instance.GetItemCityNum(ORMAccessMst.MstItemCategory.recipe, this.itemId) == 0;
			this.currentNum = SaveData.instance.GetCollectionCityNum(SaveData.CollectionCategory.food, this.itemId);

			// 報酬取得情報
			rewardRank = SaveData.instance.GetCollectionCityNum(SaveData.CollectionCategory.foodRank, this.itemId);
		}
		else if (category == 4)
		{
			// 料理タイプ
			icon.spriteName = "food_type_" + this.itemId;
			// The cell starts locked and unlocks at the first counted recipe whose recipe item
			// count is nonzero; after that the check is skipped.
			isLock = true;

			var recipeList = SaveData.instance.GetRecipeFromCookingCategory(this.itemId);
			int currentTempNum = 0;
			for (int i = 0, size = recipeList.Count; i < size; i++)
			{
				// Dish types count only recipes with NeedLevel 13 to 18, the range the kitchen
				// loop leaves out.
				if (recipeList[i] == null || recipeList[i].NeedLevel <= 12 || 18 < recipeList[i].NeedLevel)
				{
					continue;
				}

				if (isLock)	isLock = SaveData.instance.GetItemCityNum(ORMAccessMst.MstItemCategory.recipe, recipeList[i].id) == 0;

				var collectionRank = CollectionListWindow.GetCollectionRank(1, recipeList[i].id);
				int foodNum = SaveData.instance.GetCollectionCityNum(SaveData.CollectionCategory.food, recipeList[i].id);
				int recipeRank = CollectionListWindow.GetRank(collectionRank, foodNum);
				if (recipeRank == 3)
				{
					currentTempNum++;
				}
			}
			this.currentNum = currentTempNum;

			// 報酬取得情報
			rewardRank = SaveData.instance.GetCollectionCityNum(SaveData.CollectionCategory.cookingRank, this.itemId);
		}

		// Locked cells are dimmed, show the lock and ignore clicks.
		this.icon.color = isLock ? new Color(0.3f, 0.3f, 0.3f) : Color.white;
		this.lockObject.SetActive(isLock);
		this.collider.enabled = !isLock;

		// 報酬取得判定
		this.collectionRank = CollectionListWindow.GetCollectionRank(this.category, this.itemId);
		// For kitchens and dish types, rank measures the number of recipes at rank 3, not a food
		// count.
		this.rank = CollectionListWindow.GetRank(this.collectionRank, this.currentNum);

		// 星表示
		for (int i = 0, size = this.starObjects.Length; i < size; i++)
		{
			// Star i is filled while i < rank, so rank 2 with three stars shows filled, filled,
			// empty.
			this.starObjects[i].spriteName = i >= this.rank ? "star_2" : "star_1";
		}

		// 完了判定
		if (this.completeObject != null)	this.completeObject.SetActive(rewardRank >= 3);

		// A reward is pending when the current rank is above the claimed one: rank 2 with
		// rewardRank 1 gives true.
		this.isReward = this.rank > rewardRank;

		// カテゴリーごとに表示内容を変更
		if (!this.isReward)
		{
			// Only kitchens and dish types look deeper, and they stop at the first recipe whose
			// rank is above its claimed foodRank. The NeedLevel filters match the counting loops
			// above.
			if (category == 2)
			{
				// 建物
				var building = SaveData.instance.GetBuildingList(ORMAccessMst.BuildingCategory.kitchen)[this.itemId - 1];

				var recipeList = SaveData.instance.GetRecipeFromCategory(building.recipe_category);
				for (int i = 0, size = recipeList.Count; i < size; i++)
				{
					if (recipeList[i] == null || recipeList[i].NeedLevel > 12)
					{
						continue;
					}

					var collectionRank = CollectionListWindow.GetCollectionRank(1, recipeList[i].id);
					int foodNum = SaveData.instance.GetCollectionCityNum(SaveData.CollectionCategory.food, recipeList[i].id);
					int recipeRank = CollectionListWindow.GetRank(collectionRank, foodNum);

					int rewardCity = SaveData.instance.GetCollectionCityNum(SaveData.CollectionCategory.foodRank, recipeList[i].id);

					if (recipeRank > rewardCity)
					{
						this.isReward = true;
						break;
					}
				}
			}
			else if (category == 4)
			{
				// 料理タイプ
				var recipeList = SaveData.instance.GetRecipeFromCookingCategory(this.itemId);
				for (int i = 0, size = recipeList.Count; i < size; i++)
				{
					if (recipeList[i] == null || recipeList[i].NeedLevel <= 12 || 18 < recipeList[i].NeedLevel)
					{
						continue;
					}

					var collectionRank = CollectionListWindow.GetCollectionRank(1, recipeList[i].id);
					int foodNum = SaveData.instance.GetCollectionCityNum(SaveData.CollectionCategory.food, recipeList[i].id);
					int recipeRank = CollectionListWindow.GetRank(collectionRank, foodNum);
					int rewardCity = SaveData.instance.GetCollectionCityNum(SaveData.CollectionCategory.foodRank, recipeList[i].id);

					if (recipeRank > rewardCity)
					{
						this.isReward = true;
						break;
					}
				}
			}
		}

		if (this.flagObject != null)	this.flagObject.SetActive(this.isReward);

		// The result tells the caller whether the cell is unlocked.
		return !isLock;
	}

	/// <summary>
	/// クリック処理
	/// </summary>
	public void Click ()
	{
		// The whole cell is passed, so the window can read its category, itemId, rank and
		// collectionRank.
		this.collectionListWindow.OpenDetail(this);
	}
}
