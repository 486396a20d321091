using System;

namespace Cross
{
	/// <summary>
	/// ツイートの記録（サーバー）
	/// 返却される UtilityJsonObject.count がこれまでの記録件数
	/// </summary>
	public static class TwitterService
	{
		/// <summary>
		/// ツイートしたことを記録する
		/// </summary>
		/// <param name="deviceId">端末ID</param>
		/// <param name="type">ツイートの種類</param>
		/// <param name="success">成功</param>
		/// <param name="failure">失敗</param>
		/// <param name="finally">処理後は必ず実行</param>
		public static void Tweet(string deviceId, int type, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			var json = JsonManager.Create(Url.Tweet, success, failure, @finally,
				WebService.Post.DeviceId, deviceId,
				WebService.Post.Type, type);
			if (json == null)
			{
				return;
			}

			json.Start();
		}
	}
}
