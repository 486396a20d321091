/*
 * Wraps the server calls for user status and device transfer. Each public method names an endpoint
 * and passes alternating parameter names and values to Start. Start creates a JsonOperation
 * through JsonManager with the success, failure and finally callbacks and starts it. When no
 * operation can be created, failure and then finally are still invoked, each with null.
 */
using System;
using ObveZa.MonoBehaviour.WWW.Json;

/// <summary>
/// ユーザーステータス、機種変更のサーバー通信
/// 結果は各コールバックで JsonOperation.GetJson を使って受け取る
/// </summary>
public static class Service
{
	/// <summary>
	/// ユーザステータス取得（ステージ、アイテム、ハムスター、街の全データ）
	/// </summary>
	private static string LoadUserStatusJewel12Url
	{
		get
		{
			// Built from URL.AWSMain on every read, so a change to that base is picked up by the
			// next call.
			return URL.AWSMain + "/user/loadUserStatusJewel12";
		}
	}

	/// <summary>
	/// ユーザステータスの削除フラグを戻す
	/// </summary>
	private static string UpdateUserStatusDeleteFlgUrl
	{
		get
		{
			return URL.AWSMain + "/user/updateUserStatusDeleteFlg";
		}
	}

	/// <summary>
	/// ユーザステータス取得
	/// </summary>
	/// <param name="success">成功</param>
	/// <param name="failure">失敗</param>
	/// <param name="finally">処理後は必ず実行</param>
	/// <param name="deviceId">端末ID</param>
	public static void LoadUserStatusJewel12(Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally, string deviceId)
	{
		Start(LoadUserStatusJewel12Url, success, failure, @finally,
			"device_id", deviceId);
	}

	/// <summary>
	/// ユーザステータス更新
	/// </summary>
	public static void UpdateUserStatus(Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally,
		string appVer,
		string deviceId,
		string countryCode,
		string userName,
		int stageNum,
		double playTime,
		int eventStarsNum,
		int allStarsNum,
		int level,
		int tapJoyPoints,
		int eventId,
		int diamond,
		int coin,
		string userAchieve,
		string userEvent,
		string userDifficult,
		string userItems,
		bool pushNotificationFlag,
		string countryCodeSim,
		int favoriteAnimalId,
		int int01,
		int userType,
		int int02,
		int strokeNum,
		int eatNum,
		string extensionFloor)
	{
		// Parameters go out as name, value pairs in order, so each name must stay directly before
		// its value. playTime is cast to long before formatting, dropping its fraction, and
		// pushNotificationFlag is sent as "1" or "0".
		Start(URL.UpdateUserStatus, success, failure, @finally,
			"app_ver", appVer,
			"device_id", deviceId,
			"country_code", countryCode,
			"user_name", userName,
			"stage_num", stageNum.ToString(),
			"play_time", ((long)playTime).ToString(),
			"event_stars", eventStarsNum.ToString(),
			"all_stars", allStarsNum.ToString(),
			"level", level.ToString(),
			"tapjoy_points", tapJoyPoints.ToString(),
			"event_id", eventId.ToString(),
			"diamond", diamond.ToString(),
			"coin", coin.ToString(),
			"user_achieve", userAchieve,
			"user_event", userEvent,
			"user_difficult", userDifficult,
			"user_items", userItems,
			"push_flag", pushNotificationFlag ? "1" : "0",
			"country_code_sim", countryCodeSim,
			"favorite_animal_id", favoriteAnimalId.ToString(),
			"int01", int01.ToString(),
			"user_type", userType.ToString(),
			"int02", int02.ToString(),
			"stroke_num", strokeNum.ToString(),
			"eat_num", eatNum.ToString(),
			"extension_floor", extensionFloor);
	}

	/// <summary>
	/// ユーザステータスの削除フラグを戻す（機種変更後、旧端末で再開した時）
	/// </summary>
	public static void UpdateUserStatusDeleteFlg(Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally, string deviceId)
	{
		Start(UpdateUserStatusDeleteFlgUrl, success, failure, @finally,
			"device_id", deviceId);
	}

	/// <summary>
	/// 引き継ぎコードの発行
	/// </summary>
	public static void DeviceLoadChangeCode(Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally, string deviceId)
	{
		Start(URL.DeviceLoadChangeCode, success, failure, @finally,
			"device_id", deviceId);
	}

	/// <summary>
	/// 引き継ぎの実行（旧端末のデータをこの端末に移す）
	/// </summary>
	/// <param name="deviceId">この端末のID</param>
	/// <param name="invitationCode">旧端末の招待コード</param>
	/// <param name="changeCode">旧端末の引き継ぎコード</param>
	public static void DeviceExecuteDeviceChange(Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally, string deviceId, string invitationCode, string changeCode)
	{
		// The new device's id and the old device's two codes are sent together in a single
		// request.
		Start(URL.DeviceExecuteDeviceChange, success, failure, @finally,
			"device_id", deviceId,
			"invitation_code", invitationCode,
			"change_code", changeCode);
	}

	/// <summary>
	/// 通信開始
	/// </summary>
	private static void Start(string url, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally, params string[] parameter)
	{
		// The callbacks are handed to JsonManager here; the request itself does not begin until
		// jo.Start below.
		JsonOperation jo = JsonManager.Create(url, success, failure, @finally, parameter);
		if (jo == null)
		{
			// 通信できない時も失敗として扱う
			if (failure != null)
			{
				// Callbacks therefore receive a null JsonOperation in this case and must check for
				// it before reading any result.
				failure(null);
			}
			if (@finally != null)
			{
				@finally(null);
			}
			return;
		}

		jo.Start();
	}
}
