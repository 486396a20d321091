using UnityEngine;
using Cross.Android;

/// <summary>
/// ツイートボタン
/// 押されたらtextをTwitterアプリで投稿し、結果コードをTweetResult(string)で受け取る（-1 : 成功）
/// </summary>
public class TweetButton : MonoBehaviour
{
	/// <summary>
	/// 投稿する文
	/// </summary>
	public string text = string.Empty;

	/// <summary>
	/// 結果を受け取るメソッド名
	/// </summary>
	protected const string ResultMethod = "TweetResult";

	protected void OnClick()
	{
		if (!Application.isPlaying)
		{
			return;
		}

		if (!TwitterManager.IsExistApplication)
		{
			return;
		}

		TwitterManager.Tweet(text, gameObject, ResultMethod);
	}
}
