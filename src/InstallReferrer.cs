using System;
using UnityEngine;

/// <summary>
/// インストール経路（Google Play の install referrer）.
/// Android側から受け取った referrer の type を端末に保存し、保存したらSaveEventで通知する.
/// 受け取りはこのコンポーネントのオブジェクトへのメッセージ（OnReceiveReferrer）.
/// </summary>
public class InstallReferrer : MonoBehaviour
{
	/// <summary>
	/// 保存キー.
	/// </summary>
	private const string ReferrerTypeKey = "InstallReferrer.ReferrerType";

	/// <summary>
	/// referrer の中の経路種類の項目名.
	/// </summary>
	private const string TypeParameter = "type";

	/// <summary>
	/// ClassName.
	/// </summary>
	private const string ClassName = "com.obveza.utility.InstallReferrer";

	/// <summary>
	/// 経路種類（なければ-1）. ResetTypeの後も値は残る.
	/// </summary>
	public static int ReferrerType { get; private set; }

	/// <summary>
	/// 経路種類を保存した時.
	/// </summary>
	public static event Action<int> SaveEvent;

	static InstallReferrer()
	{
		ReferrerType = -1;
	}

	/// <summary>
	/// 保存した経路種類を読み込む（なければAndroid側に残っている referrer を読む）.
	/// </summary>
	/// <returns>経路種類（なければ-1）.</returns>
	public static int LoadType()
	{
		int type = PlayerPrefs.GetInt(ReferrerTypeKey, -1);
		if (type == -1)
		{
			type = Parse(GetReferrer());
			if (type != -1)
			{
				PlayerPrefs.SetInt(ReferrerTypeKey, type);
				PlayerPrefs.Save();
			}
		}

		if (type != -1)
		{
			ReferrerType = type;
		}
		return type;
	}

	/// <summary>
	/// 経路種類を保存し、SaveEventで通知する.
	/// </summary>
	public static void SaveType(int type)
	{
		if (type == -1)
		{
			return;
		}

		ReferrerType = type;
		PlayerPrefs.SetInt(ReferrerTypeKey, type);
		PlayerPrefs.Save();

		if (SaveEvent != null)
		{
			SaveEvent(type);
		}
	}

	/// <summary>
	/// 保存した経路種類を消す（処理済み）.
	/// </summary>
	public static void ResetType()
	{
		PlayerPrefs.DeleteKey(ReferrerTypeKey);
		PlayerPrefs.Save();

		try
		{
			var ajc = new AndroidJavaClass(ClassName);
			ajc.CallStatic("resetReferrer");
		}
		catch
		{
		}
	}

	/// <summary>
	/// Android側から referrer を受け取る.
	/// </summary>
	private void OnReceiveReferrer(string referrer)
	{
		SaveType(Parse(referrer));
	}

	/// <summary>
	/// Android側に残っている referrer.
	/// </summary>
	private static string GetReferrer()
	{
		try
		{
			var ajc = new AndroidJavaClass(ClassName);
			return ajc.CallStatic<string>("getReferrer");
		}
		catch
		{
			return null;
		}
	}

	/// <summary>
	/// referrer（"type=3&amp;utm_source=…" または "3"）から経路種類を取り出す.
	/// </summary>
	/// <returns>経路種類（なければ-1）.</returns>
	public static int Parse(string referrer)
	{
		if (string.IsNullOrEmpty(referrer))
		{
			return -1;
		}

		referrer = Uri.UnescapeDataString(referrer);

		int type;
		if (int.TryParse(referrer, out type))
		{
			return type;
		}

		var parameters = referrer.Split('&');
		for (int i = 0, imax = parameters.Length; i < imax; ++i)
		{
			var keyValue = parameters[i].Split('=');
			if (keyValue.Length == 2 && keyValue[0] == TypeParameter && int.TryParse(keyValue[1], out type))
			{
				return type;
			}
		}

		return -1;
	}
}
