/// <summary>
/// Declares Google Play Games identifiers: an enum naming 25 stroke and 10 food achievements, an
/// enum that ties two leaderboards to ID strings through Cross.EnumLabel, and string constants in
/// GPGSlds.
/// </summary>
public enum GooglePlayGamesAchievementIdName
{
	/// <summary>
	/// Stroke achievements are listed in ascending count order, with default values 0 to 24.
	/// </summary>
	achievementPlease10StrokeTheHamster,
	achievementPlease30StrokeTheHamster,
	achievementPlease100StrokeTheHamster,
	achievementPlease300StrokeTheHamster,
	achievementPlease500StrokeTheHamster,
	achievementPlease1000StrokeTheHamster,
	achievementPlease1500StrokeTheHamster,
	achievementPlease3000StrokeTheHamster,
	achievementPlease5000StrokeTheHamster,
	achievementPlease7500StrokeTheHamster,
	achievementPlease10000StrokeTheHamster,
	achievementPlease15000StrokeTheHamster,
	achievementPlease25000StrokeTheHamster,
	achievementPlease40000StrokeTheHamster,
	achievementPlease60000StrokeTheHamster,
	achievementPlease85000StrokeTheHamster,
	achievementPlease115000StrokeTheHamster,
	achievementPlease150000StrokeTheHamster,
	achievementPlease200000StrokeTheHamster,
	achievementPlease300000StrokeTheHamster,
	achievementPlease400000StrokeTheHamster,
	achievementPlease500000StrokeTheHamster,
	achievementPlease1000000StrokeTheHamster,
	achievementPlease1500000StrokeTheHamster,
	achievementPlease3000000StrokeTheHamster,
	/// <summary>
	/// Food achievements follow with values 25 to 34, so inserting a member above shifts every
	/// later value.
	/// </summary>
	achievementPlease3GiveFoodToTheHamster,
	achievementPlease10GiveFoodToTheHamster,
	achievementPlease50GiveFoodToTheHamster,
	achievementPlease100GiveFoodToTheHamster,
	achievementPlease300GiveFoodToTheHamster,
	achievementPlease1000GiveFoodToTheHamster,
	achievementPlease2000GiveFoodToTheHamster,
	achievementPlease5000GiveFoodToTheHamster,
	achievementPlease10000GiveFoodToTheHamster,
	achievementPlease30000GiveFoodToTheHamster
}
public enum GooglePlayGamesLeaderboardId
{
    /// <summary>
    /// The label string travels with the member through the attribute, not through the member's
    /// integer value.
    /// </summary>
    [Cross.EnumLabel("CgkIsuv6u-YBEAIQJA")] Stroke,
    [Cross.EnumLabel("CgkIsuv6u-YBEAIQJQ")] Food,
}
public static class GPGSlds
{
    /// <summary>
    /// Because these are const, the strings are compiled into each calling assembly.
    /// </summary>
    public const string achievement_5 = "CgkI-oWRgbALEAIQBQ";
    public const string achievement_1 = "CgkI-oWRgbALEAIQAQ";
    public const string achievement_2 = "CgkI-oWRgbALEAIQAg";
    public const string achievement_3 = "CgkI-oWRgbALEAIQAw";
    public const string achievement_4 = "CgkI-oWRgbALEAIQBA";
}
