using UnityEngine;

namespace Cross.Android.Analytics
{
	/// <summary>
	/// Analytics.
	/// </summary>
	public class AnalyticsManager : AndroidBase<AnalyticsManager>
	{
		/// <summary>
		/// ID.
		/// </summary>
		[SerializeField]
		private string id = string.Empty;

		/// <summary>
        /// className.
        /// </summary>
        protected override string ClassName
        {
            get
            {
                return "com.obveza.analytics.AnalyticsManager";
            }
        }

        /// <summary>
		/// ID.
		/// </summary>
		private static string Id
		{
			get
			{
				if (Singleton<AnalyticsManager>.Instance == null)
				{
					return string.Empty;
				}
				return Singleton<AnalyticsManager>.Instance.id;
			}
		}

		/// <summary>
        /// スクリーンビュー計測.
        /// </summary>
        /// <param name="page">ページ.</param>
        public static void SendScreenView(string page)
        {
			Debug.Log("P = " + page);

			JALNEDOR.GoogleAnalytics.GoogleAnalyticsManager.LogScreen(page);
		}

		/// <summary>
		/// イベント発行.
		/// </summary>
		/// <param name="category">イベント カテゴリ.</param>
		/// <param name="action">イベント アクション.</param>
		/// <param name="label">イベント ラベル.</param>
		public static void SendEvent(string category, string action, string label)
		{
			JALNEDOR.GoogleAnalytics.GoogleAnalyticsManager.LogEvent(category, action);
		}

		/// <summary>
		/// 購入結果計測.
		/// </summary>
        /// <param name="productId">商品ID.</param>
        /// <param name="productName">商品名.</param>
        /// <param name="price">金額.</param>
        /// <param name="transactionId">取引ID.</param>
        public static void MeasureTransaction(string productId, string productName, double price, string transactionId)
        {
			JALNEDOR.GoogleAnalytics.GoogleAnalyticsManager.LogTransaction(productId, productName, price, 0, 0, "JPY");
        }
	}
}
