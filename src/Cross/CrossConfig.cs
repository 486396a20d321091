namespace Cross
{
    public enum CommonHistoryType
    {
        /// <summary>
        /// ステージ
        /// </summary>
        Stage = 1,
    }
    public static class TwitterPost
    {
        /// <summary>
        /// 端末ID
        /// </summary>
        public const string DeviceId = "generate_id";

        /// <summary>
        /// 投稿タイプ
        /// </summary>
		public const string Type = "type";
	}
	public static class LinePost
	{
		/// <summary>
		/// 端末ID
		/// </summary>
		public const string DeviceId = "generate_id";

		/// <summary>
		/// 投稿タイプ
		/// </summary>
		public const string Type = "type";
	}
}
