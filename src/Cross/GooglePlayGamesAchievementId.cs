/*
 * Maps achievement-name enum values to ID strings by array position, and reads the required count
 * from the first run of digits in the value's name.
 */
using System;
using UnityEngine;

namespace Cross
{
	/// <summary>
	/// Google Play Games の実績ID
	/// 実績名(GooglePlayGamesAchievementIdName)の並び順にIDを設定する
	/// 達成に必要な回数は実績名の数字(achievementPlease10StrokeTheHamster なら 10)
	/// </summary>
	[Serializable]
	public class GooglePlayGamesAchievementId
	{
		/// <summary>
		/// 実績ID(GooglePlayGamesAchievementIdNameの並び順).
		/// </summary>
		[SerializeField]
		private string[] ids = new string[0];

		/// <summary>
		/// 実績IDを取得する(未設定なら空文字).
		/// </summary>
		public string GetId(GooglePlayGamesAchievementIdName name)
		{
			var index = (int)name;
			// Out-of-range, null and unset entries all give an empty string, so the array may be
			// shorter than the enum.
			if (ids == null || index < 0 || ids.Length <= index || ids[index] == null)
			{
				return string.Empty;
			}
			return ids[index];
		}

		/// <summary>
		/// 達成に必要な回数を取得する(実績名に数字がなければ0).
		/// </summary>
		public int GetValue(GooglePlayGamesAchievementIdName name)
		{
			var text = name.ToString();
			var value = 0;
			var found = false;
			for (int i = 0, imax = text.Length; i < imax; ++i)
			{
				var c = text[i];
				if (c >= '0' && c <= '9')
				{
					found = true;
					value = value * 10 + (c - '0');
				}
				else if (found)
				{
					// Stops at the end of the first digit run, so a name like "a10b5" gives 10,
					// not 105.
					break;
				}
			}
			return value;
		}
	}
}
