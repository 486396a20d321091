/// <summary>
/// GameObjectの破棄（ObveZa.Basic.GameObjectの同名メソッドを使う）
/// </summary>
public static class GameObjectCustom
{
	/// <summary>
	/// GameObjectの破棄
	/// </summary>
	/// <param name="gameObject">破棄するGameObject（nullなら何もしない）</param>
	public static void Destroy(UnityEngine.GameObject gameObject)
	{
		ObveZa.Basic.GameObject.Destroy(gameObject);
	}
}
