/*
 * Builds an ad table with one entry for every AdSetting value except None, each with all numeric
 * fields set to zero and all text fields empty.
 */
namespace Cross
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// 広告テーブルの初期値
	/// サーバーから一度も取得できていない時に使う（全ての広告設定を非表示にしておく）
	/// </summary>
	public class AdTableDefault : AdTable
	{
		public AdTableDefault()
		{
			var list = new List<Status>();
			foreach (AdSetting setting in Enum.GetValues(typeof(AdSetting)))
			{
				if (setting == AdSetting.None)
				{
					continue;
				}

				list.Add(new Status((int)setting, 0, 0, 0, 0, 0, 0, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty));
			}

			this.List = list.ToArray();
		}
	}
}
