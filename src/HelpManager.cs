using UnityEngine;

/// <summary>
/// ヘルプ（説明画像）の表示管理
/// </summary>
public class HelpManager : MonoBehaviour
{
	/// <summary>
	/// 説明画像
	/// </summary>
	public GameObject helpPaper;

	/// <summary>
	/// ヘルプを表示していないか（説明画像が閉じている）
	/// </summary>
	public bool HelpFlag
	{
		get
		{
			return helpPaper == null || !helpPaper.activeSelf;
		}
	}

	/// <summary>
	/// 開始時は説明画像を閉じておく
	/// </summary>
	void Awake()
	{
		EndPaper();
	}

	/// <summary>
	/// 説明画像を閉じる
	/// </summary>
	public void EndPaper()
	{
		if (helpPaper != null)
		{
			helpPaper.SetActive(false);
		}
	}
}
