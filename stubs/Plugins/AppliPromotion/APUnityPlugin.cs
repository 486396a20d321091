// Stand-in for the AppliPromotion ad-wall plug-in (APUnityPlugin): the settings are kept, and with no ad to show the
// wall never opens.
using System.Collections.Generic;

public class APUnityPluginSetting
{
	public const string isClose = "isClose";
	public const string AndroidAppKey = "AndroidAppKey";

	internal readonly Dictionary<string, object> param = new Dictionary<string, object>();

	public void setParam(string key, object value) { param[key] = value; }
}

public static class APUnityPlugin
{
	public static void ShowAppliPromotionWall(APUnityPluginSetting setting) { }
}
