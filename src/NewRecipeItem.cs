/*
 * Fills one recipe entry's recipe icon, kitchen icon and localized name from a recipe record and
 * the building looked up from its category.
 */
using UnityEngine;

/// <summary>
/// 新レシピアイテム.
/// </summary>
public class NewRecipeItem : MonoBehaviour
{
    [SerializeField]
    private UISprite recipeIcon;

    [SerializeField]
    private UISprite kitchenIcon;

    [SerializeField]
    private UILabel nameLabel;

    public void Initialize(Mst_Recipe mstRecipe)
    {
        if (mstRecipe == null)
        {
            return;
        }
        // A null recipe or a category with no building returns early and leaves all three widgets
        // unchanged.
        var mstBuilding = SaveData.instance.GetMstBuildingFromRecipeCategory(mstRecipe.category);
        if (mstBuilding == null)
        {
            return;
        }
        // Sprite names are built from ids, e.g. item_id 12 gives "item_12".
        this.recipeIcon.spriteName = "item_" + mstRecipe.item_id;
        this.kitchenIcon.spriteName = "building_" + mstBuilding.id;
        this.nameLabel.text = LocalizationCustom.Get(mstRecipe.name, LocalizationCustom.LocalizeType.Normal);
    }
}
