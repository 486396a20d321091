/*
 * Reports device details, version info and storage paths by asking a Java helper class. It falls
 * back to Unity or .NET values when not on Android, when the class cannot be created, when a call
 * throws, or when the answer is null, empty or the type's default. Country codes fall back from
 * the system region to the system language, which ends at JP or US. The SIM variant falls back to
 * the language directly.
 */
using System.Globalization;
using UnityEngine;

namespace Cross.Android
{
	/// <summary>
	/// 端末の情報(端末ID、国コード、保存先など).
	/// Android では Java の UserData から取得し、取得できないときは Unity とシステムの値を使う.
	/// </summary>
	public static class UserData
	{
		/// <summary>
		/// ClassName.
		/// </summary>
		private const string ClassName = "com.obveza.utility.UserData";

		/// <summary>
		/// AndroidJavaClass
		/// </summary>
		private static AndroidJavaClass ajc;

		/// <summary>
		/// AndroidJavaClassの作成を試したか.
		/// </summary>
		private static bool ajcChecked;

		/// <summary>
		/// AndroidJavaClassが存在するか.
		/// </summary>
		private static bool ExistAndroidJavaClass
		{
			get
			{
				if (Application.platform != RuntimePlatform.Android)
				{
					return false;
				}
				// ajcChecked limits creation to a single attempt for the life of the app, so a
				// failed lookup is not repeated on every property read.
				if (ajc == null && !ajcChecked)
				{
					ajcChecked = true;
					try
					{
						ajc = new AndroidJavaClass(ClassName);
					}
					catch
					{
						ajc = null;
					}
				}
				return ajc != null;
			}
		}

		/// <summary>
		/// CallStatic. Java から取れなかったときは fallback を返す.
		/// </summary>
		/// <param name="methodName">メソッド名.</param>
		/// <param name="fallback">取得できないときの値.</param>
		/// <param name="args">引数.</param>
		private static U CallStatic<U>(string methodName, U fallback, params object[] args)
		{
			if (!ExistAndroidJavaClass)
			{
				return fallback;
			}

			try
			{
				// 端末が答えを持たない(null や空)ときも fallback
				U result = ajc.CallStatic<U>(methodName, args);
				// For int this treats 0 as no answer, so a version code of 0 from Java yields the
				// fallback. For strings, both null and "" do.
				if (result == null || System.Collections.Generic.EqualityComparer<U>.Default.Equals(result, default(U)) || (result is string && ((string)(object)result).Length == 0))
				{
					return fallback;
				}
				return result;
			}
			catch
			{
				return fallback;
			}
		}

		/// <summary>
		/// 端末ID.
		/// </summary>
		public static string DeviceId
		{
			get
			{
				// Falls back to Unity's deviceUniqueIdentifier when Java gives no ID.
				return CallStatic<string>("getDeviceId", SystemInfo.deviceUniqueIdentifier);
			}
		}

		/// <summary>
		/// MACアドレス. 取れなければ空.
		/// </summary>
		public static string MacAddress
		{
			get
			{
				return CallStatic<string>("getMacAddress", string.Empty);
			}
		}

		/// <summary>
		/// 端末の機種名.
		/// </summary>
		public static string DeviceModel
		{
			get
			{
				return CallStatic<string>("getDeviceModel", SystemInfo.deviceModel);
			}
		}

		/// <summary>
		/// 国コード(JP, US …).
		/// </summary>
		public static string CountryCode
		{
			get
			{
				return CallStatic<string>("getCountryCode", SystemCountryCode);
			}
		}

		/// <summary>
		/// SIMカードの国コード. SIMがなければ空.
		/// </summary>
		public static string CountryCodeSim
		{
			get
			{
				return CallStatic<string>("getCountryCodeSim", string.Empty);
			}
		}

		/// <summary>
		/// SIMカードの国コード、取れなければ言語から決めた国コード.
		/// </summary>
		public static string CountryCodeSimOrLanguage
		{
			get
			{
				string countryCode = CountryCodeSim;
				// A null or empty SIM result switches straight to the language-based code, never
				// to the region-based one.
				if (string.IsNullOrEmpty(countryCode))
				{
					countryCode = LanguageCountryCode;
				}
				return countryCode;
			}
		}

		/// <summary>
		/// 日本語の端末か.
		/// </summary>
		public static bool IsJapanese
		{
			get
			{
				return Application.systemLanguage == SystemLanguage.Japanese;
			}
		}

		/// <summary>
		/// バージョンコード.
		/// </summary>
		public static int VersionCode
		{
			get
			{
				// A nonzero Java answer is used as is; an unavailable call or 0 switches to the
				// digits of Application.version.
				return CallStatic<int>("getVersionCode", SystemVersionCode);
			}
		}

		/// <summary>
		/// バージョン名.
		/// </summary>
		public static string VersionName
		{
			get
			{
				return CallStatic<string>("getVersionName", Application.version);
			}
		}

		/// <summary>
		/// 外部ストレージのディレクトリ.
		/// 取得できないときは persistentDataPath(データフォルダ)を外部ストレージとみなす.
		/// </summary>
		public static string ExternalStorageDirectory
		{
			get
			{
				// The fallback has any trailing slash trimmed, while SaveStorageDirectory's
				// fallback adds one.
				return CallStatic<string>("getExternalStorageDirectory", Application.persistentDataPath.TrimEnd('/'));
			}
		}

		/// <summary>
		/// 保存用のディレクトリ(末尾に "/").
		/// </summary>
		public static string SaveStorageDirectory
		{
			get
			{
				return CallStatic<string>("getSaveStorageDirectory", Application.persistentDataPath + "/");
			}
		}

		/// <summary>
		/// データベースのパス.
		/// </summary>
		/// <param name="dbName">データベース名.</param>
		public static string GetDatabasesDirectory(string dbName)
		{
			// dbName is passed as the Java method's argument, and the fallback joins it to
			// persistentDataPath.
			return CallStatic<string>("getDatabasesDirectory", System.IO.Path.Combine(Application.persistentDataPath, dbName), dbName);
		}

		/// <summary>
		/// システムの地域から決めた国コード. 地域がなければ言語から決める.
		/// </summary>
		private static string SystemCountryCode
		{
			get
			{
				string name = CultureInfo.CurrentCulture.Name;
				if (!string.IsNullOrEmpty(name))
				{
					try
					{
						// RegionInfo throws ArgumentException for a neutral culture name such as
						// "ja", and that case falls through to the language code.
						string region = new RegionInfo(name).TwoLetterISORegionName;
						if (region.Length == 2)
						{
							// Example: culture en-GB gives region GB.
							return region.ToUpper();
						}
					}
					catch (System.ArgumentException)
					{
					}
				}
				return LanguageCountryCode;
			}
		}

		/// <summary>
		/// システムの言語から決めた国コード(日本語なら JP、それ以外は US).
		/// </summary>
		private static string LanguageCountryCode
		{
			get
			{
				return Application.systemLanguage == SystemLanguage.Japanese ? "JP" : "US";
			}
		}

		/// <summary>
		/// バージョン名の数字から決めたバージョンコード.
		/// </summary>
		private static int SystemVersionCode
		{
			get
			{
				string version = Application.version;
				int code = 0;
				if (!string.IsNullOrEmpty(version))
				{
					for (int i = 0, length = version.Length; i < length; i++)
					{
						if (char.IsDigit(version[i]))
						{
							// Joins every digit in the version string and skips dots and letters,
							// so "1.2.10" becomes 1210 and "2.0b3" becomes 203.
							code = code * 10 + (version[i] - '0');
						}
					}
				}
				return code;
			}
		}
	}
}
