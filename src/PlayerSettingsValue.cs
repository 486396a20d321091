/// <summary>
/// Product name and bundle version as constants compiled into every caller.
/// </summary>
public static class PlayerSettingsValue
{
    public const string PRODUCT_NAME = "HamsterRestaurant";
    public const string BUNDLE_VERSION = "1.0.35";
}
