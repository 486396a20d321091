// Stand-in for UnityEngine.Application, Time, Debug, Random and PlayerPrefs: an Android player whose data folder an
// environment variable may set (GAME_DATA_PATH), game time that advances a fixed step a frame, the log through
// EngineLoop.LogHandler, a seeded random source, and PlayerPrefs kept as JSON in the data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
		LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian,
		Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai,
		Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hugarian = Hungarian
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		static readonly byte[] BlankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

		/// <summary>
		/// Always reports Android; Unity returns the platform the player actually runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static SystemLanguage systemLanguage
		{
			get
			{
				string s = Environment.GetEnvironmentVariable("GAME_LANGUAGE");
				// The language comes from GAME_LANGUAGE, parsed without regard to case, and is
				// Japanese when that is unset or unknown; Unity reads the device's language.
				return Enum.TryParse(s, true, out SystemLanguage l) ? l : SystemLanguage.Japanese;
			}
		}
		/// <summary>
		/// GAME_APP_VERSION or "1.0.0"; Unity returns the version set in the player build.
		/// </summary>
		public static string version { get { return Environment.GetEnvironmentVariable("GAME_APP_VERSION") ?? "1.0.0"; } }
		public static string productName { get { return "Game"; } }
		public static string bundleIdentifier { get { return "com.example.game"; } }
		public static string identifier { get { return bundleIdentifier; } }
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return true; } }
		/// <summary>
		/// A fixed LAN answer; Unity checks the device's network state.
		/// </summary>
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }

		public static string persistentDataPath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(p)) p = Path.Combine(AppContext.BaseDirectory, "persistent");
				Directory.CreateDirectory(p);
				return p;
			}
		}
		public static string temporaryCachePath { get { string p = Path.Combine(persistentDataPath, "cache"); Directory.CreateDirectory(p); return p; } }

		/// <summary>
		/// Only logs the URL; Unity opens it in the system browser.
		/// </summary>
		public static void OpenURL(string url) { EngineLoop.Log("OpenURL: " + url); }
		public static void Quit() { EngineLoop.QuitRequested = true; }

		public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
		public static void LoadLevel(int index) { SceneManagement.SceneManager.LoadScene(index); }
		public static void LoadLevelAdditive(string name) { SceneManagement.SceneManager.LoadScene(name, SceneManagement.LoadSceneMode.Additive); }
		public static AsyncOperation LoadLevelAsync(string name) { return SceneManagement.SceneManager.LoadSceneAsync(name); }
		public static AsyncOperation LoadLevelAsync(int index) { return SceneManagement.SceneManager.LoadSceneAsync(index); }
		public static string loadedLevelName { get { return SceneManagement.SceneManager.GetActiveScene().name; } }
		public static int loadedLevel { get { return SceneManagement.SceneManager.GetActiveScene().buildIndex; } }

		/// Writes a blank PNG (there is no screen); a relative name goes into the data folder, as on a phone, the data
		/// folder standing for the phone's whole storage: a name that climbs above it ("../../../..") stays at its top.
		public static void CaptureScreenshot(string filename) { CaptureScreenshot(filename, 1); }
		public static void CaptureScreenshot(string filename, int superSize)
		{
			string path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, Path.GetFullPath("/" + filename).TrimStart('/'));
			try
			{
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				File.WriteAllBytes(path, BlankPng);
			}
			catch (Exception e)
			{
				Debug.LogError("CaptureScreenshot: " + e.Message);
			}
		}
	}

	public static class Time
	{
		static float s_Time, s_Unscaled;

		public static float timeScale { get; set; } = 1f;
		/// <summary>
		/// One fixed step scaled by timeScale, the same every frame; Unity measures how long the
		/// last frame really took.
		/// </summary>
		public static float deltaTime { get { return EngineLoop.FixedStep * timeScale; } }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float unscaledDeltaTime { get { return EngineLoop.FixedStep; } }
		public static float time { get { return s_Time; } }
		public static float unscaledTime { get { return s_Unscaled; } }
		/// <summary>
		/// Sums fixed steps, so it tracks game frames and not the wall clock, unlike Unity's real
		/// time since startup.
		/// </summary>
		public static float realtimeSinceStartup { get { return s_Unscaled; } }
		/// <summary>
		/// Equals time here; in Unity fixedTime advances only in fixedDeltaTime steps, and setting
		/// fixedDeltaTime changes nothing in this stub.
		/// </summary>
		public static float fixedTime { get { return s_Time; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get { return EngineLoop.FrameCount; } }

		internal static void Advance(float step)
		{
			s_Time += step * timeScale;
			s_Unscaled += step;
		}
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }

		static string Text(object message) { return message == null ? "Null" : message.ToString(); }

		public static void Log(object message) { EngineLoop.Log(Text(message)); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogFormat(Object context, string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarning(object message) { EngineLoop.Log("Warning: " + Text(message)); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
		public static void LogError(object message) { EngineLoop.Log("Error: " + Text(message)); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
		public static void LogException(Exception exception) { LogError(exception.GetType().Name + ": " + exception.Message + "\n" + exception.StackTrace); }
		public static void LogException(Exception exception, Object context) { LogException(exception); }
		public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) LogError(message); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest) { }
		public static void Break() { }
	}

	/// Seeded with a fixed number, so a run repeats; InitState or seed change it.
	public static class Random
	{
		static System.Random s_Random = new System.Random(12345);
		static int s_Seed = 12345;

		public static int seed { get { return s_Seed; } set { InitState(value); } }
		public static void InitState(int seed) { s_Seed = seed; s_Random = new System.Random(seed); }
		public static float value { get { return (float)s_Random.NextDouble(); } }
		/// <summary>
		/// NextDouble is below 1, so max is never returned; Unity's float Range includes max, and
		/// value likewise can return 1 in Unity.
		/// </summary>
		public static float Range(float min, float max) { return min + (max - min) * (float)s_Random.NextDouble(); }
		public static int Range(int min, int max) { return min < max ? s_Random.Next(min, max) : min; }
		public static Vector2 insideUnitCircle
		{
			get
			{
				double a = s_Random.NextDouble() * Math.PI * 2, r = Math.Sqrt(s_Random.NextDouble());
				return new Vector2((float)(r * Math.Cos(a)), (float)(r * Math.Sin(a)));
			}
		}
	}

	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}
		static Store s_Store;
		static readonly object s_Lock = new object();
		static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { WriteIndented = true, NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals };

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

		static Store Data
		{
			get
			{
				if (s_Store != null) return s_Store;
				try
				{
					if (File.Exists(FilePath)) s_Store = JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath), s_Options);
				}
				catch (Exception e)
				{
					Debug.LogWarning("PlayerPrefs: " + e.Message);
				}
				return s_Store ??= new Store();
			}
		}

		static void Set<T>(Dictionary<string, T> dict, string key, T value)
		{
			lock (s_Lock)
			{
				Store s = Data;
				s.ints.Remove(key);
				s.floats.Remove(key);
				s.strings.Remove(key);
				dict[key] = value;
				// Each write goes to disk at once; Unity keeps changes in memory until Save or
				// application quit.
				Save();
			}
		}

		public static void SetInt(string key, int value) { Set(Data.ints, key, value); }
		public static void SetFloat(string key, float value) { Set(Data.floats, key, value); }
		public static void SetString(string key, string value) { Set(Data.strings, key, value ?? ""); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { lock (s_Lock) return Data.ints.TryGetValue(key, out int v) ? v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { lock (s_Lock) return Data.floats.TryGetValue(key, out float v) ? v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { lock (s_Lock) return Data.strings.TryGetValue(key, out string v) ? v : defaultValue; }
		public static bool HasKey(string key) { lock (s_Lock) return Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key); }
		public static void DeleteKey(string key)
		{
			lock (s_Lock)
			{
				Data.ints.Remove(key);
				Data.floats.Remove(key);
				Data.strings.Remove(key);
				Save();
			}
		}
		public static void DeleteAll() { lock (s_Lock) { s_Store = new Store(); Save(); } }

		public static void Save()
		{
			lock (s_Lock)
			{
				try
				{
					File.WriteAllText(FilePath, JsonSerializer.Serialize(Data, s_Options));
				}
				catch (Exception e)
				{
					Debug.LogWarning("PlayerPrefs: " + e.Message);
				}
			}
		}
	}
}
