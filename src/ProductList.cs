

/// <summary>
/// Holds store product identifier strings and integer cost figures as compile-time constants.
/// Identifiers and costs are separate constants, paired only by matching names such as DIAMOND_1
/// and COST_DIAMOND_1, so adding a product means adding both.
/// </summary>
public class ProductList
{
	public const string UNLOCK = "com.obveza.ios.forestcity.unlock";
	
	public const string CONTINUE_TICKET = "com.obveza.ios.forestcity.continueticket";
	
	//チーズ
	public const string DIAMOND_1 = "com.obveza.ios.forestcity.cheese1";
	public const string DIAMOND_2 = "com.obveza.ios.forestcity.cheese2";
	public const string DIAMOND_3 = "com.obveza.ios.forestcity.cheese3";
	public const string DIAMOND_4 = "com.obveza.ios.forestcity.cheese4";
	public const string DIAMOND_5 = "com.obveza.ios.forestcity.cheese5";
	public const string DIAMOND_6 = "com.obveza.ios.forestcity.cheese6";
	
	
	//「アイテム配布パック」
	public const string ITEM_PACK = "com.obveza.ios.forestcity.itempack";
	
	// 課金額 
	public const int COST_UNLOCK = 100;
	/// <summary>
	/// Costs are plain integers; this class attaches no currency or conversion to them.
	/// </summary>
	public const int COST_DIAMOND_1 = 120;
	public const int COST_DIAMOND_2 = 600;
	public const int COST_DIAMOND_3 = 1200;
	public const int COST_DIAMOND_4 = 3600;
	public const int COST_DIAMOND_5 = 6000;
	public const int COST_DIAMOND_6 = 8800;
	public const int COST_ITEM_PACK = 100;
	public const int COST_CONTINUE_TICKET = 100;
}
