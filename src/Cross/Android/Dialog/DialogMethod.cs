namespace Cross.Android.Dialog
{
	/// <summary>
	/// ダイアログのボタンが押された時にAndroid側から呼ばれるメソッド名.
	/// </summary>
	public static class DialogMethod
	{
		/// <summary>
		/// ポジティブボタン.
		/// </summary>
		public const string Positive = "Positive";

		/// <summary>
		/// ニュートラルボタン.
		/// </summary>
		public const string Neutral = "Neutral";

		/// <summary>
		/// ネガティブボタン.
		/// </summary>
		public const string Negative = "Negative";
	}
}
