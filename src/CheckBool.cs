/// <summary>
/// サーバーから返却されるフラグの値
/// </summary>
public enum CheckBool
{
	OFF = 0,
	ON = 1,
}
