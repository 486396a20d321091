/*
 * One cell used both for menu slots and for recipe choices. It shows a recipe's icon, name, eating
 * time, coin reward, city stock, and required cooking type and level, or an empty-slot face when
 * given null. Clicks are passed to the clickAction that the owning window assigns.
 */
using UnityEngine;

public class RecipeMenuItem : MonoBehaviour {
	[SerializeField]
	private UISprite iconSprite;

	[SerializeField]
	private UILabel nameLabel;

	[SerializeField]
	private UILabel timeLabel;

	[SerializeField]
	private UILabel priceLabel;

	[SerializeField]
	private UILabel numLabel;

	[SerializeField]
	private GameObject selectObject;

	[SerializeField]
	private GameObject normalObject;

	[SerializeField]
	private GameObject unsetObject;

	[SerializeField]
	private UISprite foodTypeIcon;

	[SerializeField]
	private UILabel foodLevelLabel;

	public System.Action<RecipeMenuItem> clickAction;

	public Mst_Recipe mstRecipe {
		get;
		private set;
	}

	public void Initialize (Mst_Recipe mstRecipe, bool select = false)
	{
		this.mstRecipe = mstRecipe;
		if (mstRecipe != null) {
			iconSprite.spriteName = "item_" + mstRecipe.item_id;
			nameLabel.text = LocalizationCustom.Get (mstRecipe.name, LocalizationCustom.LocalizeType.Normal);
			timeLabel.text = SaveData.TimeConvertToString (mstRecipe.eat_time);
			priceLabel.text = mstRecipe.reward_coin.ToString ();
			numLabel.text = "x" + SaveData.instance.GetItemCityNum (ORMAccessMst.MstItemCategory.food, mstRecipe.item_id);

			// need_level holds a type and a level separated by an underscore; a part that fails to
			// parse stays 0.
			string[] foodNeedLevel = mstRecipe.need_level.Split (',')[0].Split ('_');

			int foodType = 0;
			int foodLevel = 0;
			
			int.TryParse (foodNeedLevel [0], out foodType);
			int.TryParse (foodNeedLevel [1], out foodLevel);
			
			foodTypeIcon.spriteName = "food_type_" + foodType;
			foodLevelLabel.text = "Lv." + foodLevel;
		}

		// Null shows only the unset face, while the select mark is applied in both cases.
		normalObject.SetActive (mstRecipe != null);
		unsetObject.SetActive (mstRecipe == null);
		selectObject.SetActive (select);
	}

  public void Click()
  {
    if(clickAction != null)
    {
      clickAction(this);
    }
  }
}
