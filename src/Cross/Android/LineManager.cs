using UnityEngine;

namespace Cross.Android
{
	/// <summary>
	/// LINEアプリへの送信.
	/// </summary>
	public static class LineManager
	{
		/// <summary>
		/// LINEアプリのパッケージ名.
		/// </summary>
		public const string PackageName = "jp.naver.line.android";

		/// <summary>
		/// LINEアプリがインストールされているか.
		/// </summary>
		public static bool IsExistApplication
		{
			get { return AndroidShare.IsExistApplication(PackageName); }
		}

		/// <summary>
		/// 送信画面を開く.
		/// </summary>
		/// <param name="text">送信する文.</param>
		/// <param name="gameObject">結果を受け取るオブジェクト.</param>
		/// <param name="method">結果を受け取るメソッド名（結果コード -1 : 成功）.</param>
		public static bool SendMessage(string text, GameObject gameObject, string method)
		{
			return AndroidShare.Send(PackageName, text, gameObject, method);
		}
	}
}
