using System.IO;
using Cross;
using Cross.Android;
using UnityEngine;

/// <summary>
/// Utility.
/// </summary>
public static class Utility
{
	/// <summary>
	/// Gets a value indicating whether this <see cref="Utility"/> is japanese.
	/// </summary>
	/// <value><c>true</c> if japanese; otherwise, <c>false</c>.</value>
	public static bool Japanese {
		get { return Utility.CountryCode.ToLower() == "jp"; }
	}
	
	/// <summary>
	/// Android Advertising Id
	/// </summary>
	public static string AdvertisingId
	{
		get { return UserData.DeviceModel; }
	}

	private static string generateId = string.Empty;
	private const string GenerateIdFile = "GenerateId.txt";

	/// <summary>
	/// insecureな端末用に生成したIdを読込み・書込みする
	/// </summary>
	public static string GenerateId
	{
		get {
			var path  = Utility.SaveStorageDirectory + Utility.GenerateIdFile;
			Debug.Log("GenerateId Read : " + path);
			if (File.Exists(path)) {
				using (var sr = new StreamReader(path)) {
					Utility.generateId = sr.ReadToEnd();
					sr.Close();
				}
				
				return Utility.generateId;
			}

			return null;
		}
		
		set {
			if (value == null) {
				value = string.Empty;
			}

			var path  = Utility.SaveStorageDirectory + Utility.GenerateIdFile;
			Debug.Log("GenerateId Write : " + path);
			var f = FileCustom.Create(path);
			if (f != null) {
				f.Close();
				using (StreamWriter sw = new StreamWriter(path, false))
				{
					for(int i = 0, imax = value.Length; i < imax; ++i) {
						sw.Write(value[i]);
					}
					sw.Close();
				}
			}
		}
	}

	private const string DeviceIdKey = "Utility.DeviceIdKey";
	
	/// <summary>
	/// Deviceのユニークな文字列を取得します
	/// </summary>
	/// <value>The device identifier.</value>
	public static string DeviceId
	{
		get {
			var key = string.Empty;
			
			key = UserData.DeviceId;
			if (!string.IsNullOrEmpty(key)) {
				return key;
			}

			key = UserData.MacAddress;
			if (!string.IsNullOrEmpty(key)) {
				return key;
			}
			
			key = PlayerPrefs.GetString(Utility.DeviceIdKey, string.Empty);
			return key;
		}
		
		set {
			PlayerPrefs.SetString(Utility.DeviceIdKey, value);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Device名を取得します
	/// </summary>
	public static string DeviceModel
	{
		get { return UserData.DeviceModel; }
	}

	/// <summary>
	/// Countryコードを取得します
	/// </summary>
	public static string CountryCode
	{
		get { return UserData.CountryCode; }
	}
	
	/// <summary>
	/// SIMカードのCountryCodeを取得します
	/// </summary>
	public static string CountryCodeSim
	{
		get { return UserData.CountryCodeSim; }
	}

	/// <summary>
	/// SIMカードのCountryCodeを取得し、取得できない場合はLanguageを取得します
	/// </summary>
	public static string CountryCodeSimOrLanguage
	{
		get { return UserData.CountryCodeSimOrLanguage; }
	}
	
	/// <summary>
	/// Gets the version code.
	/// </summary>
	/// <value>The version code.</value>
	public static int VersionCode
	{
		get { return UserData.VersionCode; }
	}
	
	/// <summary>
	/// Gets the name of the version.
	/// </summary>
	/// <value>The name of the version.</value>
	public static string VersionName
	{
		get { return UserData.VersionName; }
	}

	/// <summary>
	/// Gets the save storage directory.
	/// </summary>
	/// <value>The save storage directory.</value>
	public static string SaveStorageDirectory
	{
		get { return UserData.SaveStorageDirectory; }
	}

	/// <summary>
	/// Gets the databases directory.
	/// </summary>
	/// <value>The databases directory.</value>
	public static string GetDatabasesDirectory(string dbName)
	{
		return UserData.GetDatabasesDirectory(dbName);
	}
}
