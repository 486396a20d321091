/*
 * Shows one plant choice with its icon, time label and held count. When clicked, it stores the
 * crop choice in static fields of SelectVegetables and hands the item to selectVegetables.
 */
using UnityEngine;

public class SelectVegetablesButton : MonoBehaviour {

	[HideInInspector] public SelectVegetables selectVegetables;
	[SerializeField] private UISprite icon;
	[SerializeField] private UILabel time;
	[SerializeField] private UILabel haveNum;

	private Mst_Item plantItem;

	public void Init(Mst_Item plantItem)
	{
		this.plantItem = plantItem;
		if(icon == null)
		{
			return;
		}
		icon.spriteName = "item_" + plantItem.id;
		// The item id divided by 60 is shown as minutes; for example, id 300 reads "5m" or "5分".
		time.text = (plantItem.id / 60) + (LocalizationCustom.Japanese(LocalizationCustom.LocalizeType.Normal) ? "分" : "m");
	}

	void Update ()
	{
		if(plantItem != null)
		{
			haveNum.text = "x" + SaveData.instance.GetItemCityNum(ORMAccessMst.MstItemCategory.expand, plantItem.id);
		}
	}

	public void OnClick()
	{
		SelectVegetables.CropMode = true;
		SelectVegetables.CropIndex = plantItem.id;
		selectVegetables.SelectPlant(plantItem);
	}
}
