using Xunit;

namespace Tests
{
	/// <summary>Issue 6: the town's work, driven as a player does.</summary>
	public class TownWorkTests
	{
		const string ToTown = "until Title\nframes 30\ntap TitleManager.TouchToStart\nuntil Cage\nframes 30\n";

		[Fact]
		public void MenuEditorSetsTheDishTheRestaurantServes()
		{
			// The menu's one slot holds the salad (recipe 1); the list offers the owned recipes, corn soup (recipe 3) second.
			string output = Run.Player(ToTown + "tap RecipeMenuWindow.Open\ntap RecipeMenuWindow.menuListItemList.0.Click\n"
				+ "show RecipeMenuWindow.recipeListItemList.1.mstRecipe.id\ntap RecipeMenuWindow.recipeListItemList.1.Click\n"
				+ "show SaveData.instance.data.cityMenu\nlabels\n");
			Assert.Contains("RecipeMenuWindow.recipeListItemList.1.mstRecipe.id = 3", output);
			Assert.Contains("SaveData.instance.data.cityMenu = 3", output);
			Assert.Contains("label RecipeMenuWindow/menuListItemBase(Clone)/nameLabel: Corn Soup", output);
		}
	}
}
