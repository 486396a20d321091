/// <summary>
/// Action kinds numbered 1 to 3, so the default value 0 names no member.
/// </summary>
public enum ActionCategory2
{
    ScreenShot = 1,
    Share = 2,
    Expand = 3,
}
