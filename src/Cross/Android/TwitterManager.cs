using UnityEngine;

namespace Cross.Android
{
	/// <summary>
	/// Twitterアプリへの投稿.
	/// </summary>
	public static class TwitterManager
	{
		/// <summary>
		/// Twitterアプリのパッケージ名.
		/// </summary>
		public const string PackageName = "com.twitter.android";

		/// <summary>
		/// Twitterアプリがインストールされているか.
		/// </summary>
		public static bool IsExistApplication
		{
			get { return AndroidShare.IsExistApplication(PackageName); }
		}

		/// <summary>
		/// 投稿画面を開く.
		/// </summary>
		/// <param name="text">投稿する文.</param>
		/// <param name="gameObject">結果を受け取るオブジェクト.</param>
		/// <param name="method">結果を受け取るメソッド名（結果コード -1 : 成功）.</param>
		public static bool Tweet(string text, GameObject gameObject, string method)
		{
			return AndroidShare.Send(PackageName, text, gameObject, method);
		}
	}
}
