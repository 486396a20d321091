using System;

/// <summary>
/// Resources（UnityEngine.Resources の代わりに使う）
/// シーン切り替え中(LoadStop)は、停止指定付きのロードを行わない
/// LoadStop は SceneManager2 がシーン切り替え開始時に立て、切り替え先の ResourcesManager が下ろす
/// </summary>
public static class Resources
{
	/// <summary>
	/// ロード停止中か（シーン切り替え中）
	/// </summary>
	public static bool LoadStop = false;

	/// <summary>
	/// ロード
	/// </summary>
	public static UnityEngine.Object Load(string path)
	{
		return UnityEngine.Resources.Load(path);
	}

	/// <summary>
	/// ロード（停止指定付き）
	/// </summary>
	/// <param name="path">パス</param>
	/// <param name="stopCheck">trueならシーン切り替え中はロードしない(null)</param>
	public static UnityEngine.Object Load(string path, bool stopCheck)
	{
		if (stopCheck && LoadStop)
		{
			return null;
		}
		return UnityEngine.Resources.Load(path);
	}

	/// <summary>
	/// 型指定ロード
	/// </summary>
	public static UnityEngine.Object Load(string path, Type systemTypeInstance)
	{
		return UnityEngine.Resources.Load(path, systemTypeInstance);
	}

	/// <summary>
	/// 型指定ロード（停止指定付き）
	/// </summary>
	/// <param name="path">パス</param>
	/// <param name="systemTypeInstance">型</param>
	/// <param name="stopCheck">trueならシーン切り替え中はロードしない(null)</param>
	public static UnityEngine.Object Load(string path, Type systemTypeInstance, bool stopCheck)
	{
		if (stopCheck && LoadStop)
		{
			return null;
		}
		return UnityEngine.Resources.Load(path, systemTypeInstance);
	}

	/// <summary>
	/// 型指定ロード
	/// </summary>
	public static T Load<T>(string path) where T : UnityEngine.Object
	{
		return UnityEngine.Resources.Load<T>(path);
	}

	/// <summary>
	/// 読み込み済みの全オブジェクト取得（非アクティブ含む）
	/// </summary>
	public static UnityEngine.Object[] FindObjectsOfTypeAll(Type type)
	{
		return UnityEngine.Resources.FindObjectsOfTypeAll(type);
	}

	/// <summary>
	/// アセットの解放
	/// </summary>
	public static void UnloadAsset(UnityEngine.Object assetToUnload)
	{
		UnityEngine.Resources.UnloadAsset(assetToUnload);
	}
}
