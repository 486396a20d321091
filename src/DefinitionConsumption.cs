/// <summary>
/// 消費ログ(BuyDiamondWindow.SendUserItemsData)の定義
/// 番号は BuyDiamondWindow.Category の番号に合わせる
/// </summary>
public static class DefinitionConsumption
{
	/// <summary>
	/// 消費カテゴリ(item_category)
	/// </summary>
	public enum ConsumptionCategory
	{
		Cat = (int)BuyDiamondWindow.Category.Cat,			//動物
	}

	/// <summary>
	/// 消費内容(item_id)
	/// </summary>
	public enum ConsumptionName
	{
		CatSkillUnlock = (int)BuyDiamondWindow.Category.SkillUnlock,	//動物のスキル解放
	}
}
