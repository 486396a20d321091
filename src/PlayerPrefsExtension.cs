/*
 * Stores flags as integers, 1 for true and 0 for false. Any other stored value, such as 2, reads
 * as false, and Set does not save to disk.
 */
using UnityEngine;

namespace PlayerPrefsExtension
{
	/// <summary>
	/// PlayerPrefsの拡張（0/1で保存しているフラグをboolで読み書きする）
	/// </summary>
	public static class PlayerPrefsBool
	{
		/// <summary>
		/// フラグ取得（1ならtrue）
		/// </summary>
		public static bool Get(string key, bool defaultValue = false)
		{
			return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
		}

		/// <summary>
		/// フラグ保存（trueなら1）
		/// </summary>
		public static void Set(string key, bool value)
		{
			PlayerPrefs.SetInt(key, value ? 1 : 0);
		}
	}
}
