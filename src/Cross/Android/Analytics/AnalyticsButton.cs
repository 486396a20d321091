using UnityEngine;

namespace Cross.Android.Analytics
{
	/// <summary>
	/// ボタン用Analytics.
	/// </summary>
	public class AnalyticsButton : MonoBehaviour
	{
		/// <summary>
		/// イベント カテゴリ.
		/// </summary>
		public string category = "Title";

		/// <summary>
		/// イベント アクション.
		/// </summary>
		public string action = "Click";

		/// <summary>
		/// イベント ラベル.
		/// </summary>
		public string label = "Title_Play";
		
		/// <summary>
		/// ボタンクリック.
		/// </summary>
		private void OnClick()
		{
			AnalyticsManager.SendEvent(category, action, label);
		}
	}
}
