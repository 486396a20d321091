/*
 * Wraps a Java helper class, reached through AndroidJavaClass, that checks whether an app is
 * installed and hands text to it. Every Java failure is caught and reported as false instead of
 * being thrown.
 */
using UnityEngine;

namespace Cross.Android
{
	/// <summary>
	/// 他のアプリへのテキスト共有（Androidのインテント）.
	/// 共有の結果はAndroid側から指定したオブジェクトのメソッドに結果コードで届く（-1 : 成功）.
	/// </summary>
	public static class AndroidShare
	{
		/// <summary>
		/// ClassName.
		/// </summary>
		private const string ClassName = "com.obveza.utility.Share";

		/// <summary>
		/// AndroidJavaClass
		/// </summary>
		private static AndroidJavaClass ajc;

		private static AndroidJavaClass AJC
		{
			get
			{
				// A failed creation leaves the field null, so creation is tried again on every
				// later access.
				if (ajc == null)
				{
					try
					{
						ajc = new AndroidJavaClass(ClassName);
					}
					catch
					{
						ajc = null;
					}
				}
				return ajc;
			}
		}

		/// <summary>
		/// アプリがインストールされているか.
		/// </summary>
		/// <param name="packageName">アプリのパッケージ名.</param>
		public static bool IsExistApplication(string packageName)
		{
			if (AJC == null)
			{
				return false;
			}

			try
			{
				return AJC.CallStatic<bool>("isExistApplication", packageName);
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// テキストを共有する.
		/// </summary>
		/// <param name="packageName">共有先アプリのパッケージ名.</param>
		/// <param name="text">テキスト.</param>
		/// <param name="gameObject">結果を受け取るオブジェクト.</param>
		/// <param name="method">結果を受け取るメソッド名.</param>
		/// <returns>共有を開始できたか.</returns>
		public static bool Send(string packageName, string text, GameObject gameObject, string method)
		{
			// Checks that the target package is installed first, so a missing app returns false
			// without calling send.
			if (AJC == null || !IsExistApplication(packageName))
			{
				return false;
			}

			try
			{
				// Null text and method become empty strings, and the receiver object is passed by
				// name only. True means the call returned without an exception, not that sharing
				// finished.
				AJC.CallStatic("send", packageName, text ?? string.Empty, gameObject == null ? string.Empty : gameObject.name, method ?? string.Empty);
				return true;
			}
			catch
			{
				return false;
			}
		}
	}
}
