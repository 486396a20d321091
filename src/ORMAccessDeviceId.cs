/*
 * Stores and reads a single device-id string in row id 1 of tbl_device_id through an assigned
 * SimpleSQLManager, and a static flag keeps one instance alive across scene loads. InsertDeviceId
 * creates that row, UpdateDeviceId rewrites it and GetDeviceId reads it back. Each method does
 * nothing, or returns an empty string, when dbManager is unassigned.
 */
using UnityEngine;
using SimpleSQL;
using System.Collections.Generic;

/// <summary>
/// データベースアクセスクラス.
/// シーングローバルに１つ置き、全てのシーンから参照される前提のクラス.
/// </summary>
public class ORMAccessDeviceId : MonoBehaviour
{
	/// <summary>
	/// シングルトン実装.
	/// </summary>
	private static bool objCreated;

	/// <summary>
	/// データベースのインスタンス.
	/// </summary>
	public SimpleSQLManager dbManager;
    
    /// <summary>
	/// 初期化とシーン間引き継ぎ.
	/// </summary>
	private void Awake()
	{
		// The static flag is shared by every instance. The first one to wake persists across scene
		// loads and any later one is destroyed, and nothing here clears the flag.
		if (objCreated == false)
		{
			DontDestroyOnLoad(gameObject);
			objCreated = true;
		}
		else
		{
			Destroy(gameObject);
		}
	}//Awake.

	#region モデルデータ取得メソッド.
	/// <summary>
	/// DeviceIdの登録.
	/// </summary>
	public void InsertDeviceId(string deviceId)
	{
		//データベースが指定されていない場合は取得しない.
		if (dbManager == null){
			return;
		}

		// The id is fixed at 1, the same single row that UpdateDeviceId and GetDeviceId address.
		string query    = "insert into tbl_device_id (id, device_id) values (1, ?);";

		dbManager.Execute(query, deviceId);
	}//InsertDeviceId.

    /// <summary>
	/// DevieIdの更新.
	/// </summary>
	public void UpdateDeviceId(string deviceId)
	{
		//データベースが指定されていない場合は取得しない.
		if (dbManager == null){
			return;
		}

		string query            = " Update tbl_device_id set device_id = ? where id = 1;";

		dbManager.Execute(query, deviceId);
    }
    
    /// <summary>
	/// DeviceIdの取得.
	/// </summary>
	public string GetDeviceId()
	{
		//データベースが指定されていない場合は取得しない.
		if (dbManager == null){
			return string.Empty;
		}

		string query            = " SELECT * FROM tbl_device_id where id = 1;";
		List<tbl_device_id> rs  = dbManager.Query<tbl_device_id>(query);

		//データが存在する場合のみ返す.
		if (rs.Count >= 1){
			return rs[0].device_id;
		}
		// An empty string comes back both for a missing row and, above, for a missing manager, so
		// a caller cannot tell the two cases apart.
		return string.Empty;
	}//GetDeviceId.

	#endregion
}
/// <summary>
/// 端末ID情報.
/// デバイスID用のクラス.
/// </summary>
public class tbl_device_id
{
	public tbl_device_id() { }

	[PrimaryKey]
	public int id { get; set; }
	public string device_id { get; set; }
}
