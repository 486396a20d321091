using UnityEngine;

namespace Cross.Android.Analytics
{
	/// <summary>
	/// ページ用Analytics.
	/// </summary>
	public class AnalyticsPageView : MonoBehaviour
	{
		/// <summary>
		/// ページ.
		/// </summary>
		public string page = "Title";
		
		/// <summary>
		/// 有効化.
		/// </summary>
		private void OnEnable()
		{
			AnalyticsManager.SendScreenView(page);
		}
	}
}
