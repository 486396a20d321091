// Stand-in for Unity's input and device classes: KeyCode, Input, Touch, TouchPhase, Screen, SleepTimeout,
// ScreenOrientation, DeviceOrientation, Resolution, SystemInfo, Handheld. Input has no device; the player feeds it keys
// (PressKey), touches (SetTouches) and the mouse (mousePosition, PressMouseButton), and the engine loop calls EndFrame.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Keeps key, mouse-button and touch state in static sets and arrays that the player's hooks
	/// fill and EndFrame clears, and reports fixed values for a portrait phone's screen, system and
	/// handheld features.
	/// </summary>
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
		Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
		LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
		Numlock = 300, CapsLock, ScrollLock, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		RightCommand = 309, RightApple = 309, LeftCommand = 310, LeftApple = 310, LeftWindows = 311, RightWindows = 312,
		AltGr = 313, Help = 315, Print = 316, SysReq = 317, Break = 318, Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum TouchType { Direct, Indirect, Stylus }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 rawPosition { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
		public float pressure { get; set; }
		public float maximumPossiblePressure { get; set; }
		public TouchType type { get; set; }
		public float radius { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
		static Touch[] s_Touches = new Touch[0];
		static readonly Touch[] s_NoTouches = new Touch[0];
		static bool s_TouchesSet;

		public static bool multiTouchEnabled = true;
		public static bool simulateMouseWithTouches = true;
		public static Vector3 mousePosition { get; set; }
		public static Vector2 mouseScrollDelta { get; set; }
		public static Vector3 acceleration { get; set; }
		public static bool touchSupported { get { return true; } }
		public static bool anyKey { get { return s_Held.Count > 0 || s_Down.Count > 0; } }
		public static bool anyKeyDown { get { return s_Down.Count > 0; } }
		public static string inputString { get; set; } = "";
		public static DeviceOrientation deviceOrientation { get; set; } = DeviceOrientation.Portrait;
		public static bool compensateSensors = true;

		/// Player's hook: the key goes down in the next frame and comes up in the frame after (a short tap).
		public static void PressKey(KeyCode k) { s_Down.Add(k); }
		/// Player's hook: mouse button 0..2 goes down in the next frame and comes up in the frame after.
		public static void PressMouseButton(int button) { s_Down.Add(KeyCode.Mouse0 + button); }
		/// Player's hook: the touches seen in the next frame (touchCount, GetTouch, touches).
		public static void SetTouches(params Touch[] touches) { s_Touches = touches ?? s_NoTouches; s_TouchesSet = true; }

		/// Called by the engine loop at the end of each frame: pressed keys come up, touches end.
		public static void EndFrame()
		{
			s_Up.Clear();
			foreach (var k in s_Down) { if (!s_Held.Contains(k)) s_Up.Add(k); }
			s_Down.Clear();
			if (s_TouchesSet) s_TouchesSet = false;
			else s_Touches = s_NoTouches;
		}

		public static bool GetKey(KeyCode key) { return s_Down.Contains(key) || s_Held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
		/// <summary>
		/// Unlike Unity, which throws an ArgumentException for a key name it does not know, these
		/// overloads return false for an empty or unknown name, and Unity's spaced names such as
		/// "left shift" are unknown here.
		/// </summary>
		public static bool GetKey(string name) { KeyCode k; return TryKey(name, out k) && GetKey(k); }
		public static bool GetKeyDown(string name) { KeyCode k; return TryKey(name, out k) && GetKeyDown(k); }
		public static bool GetKeyUp(string name) { KeyCode k; return TryKey(name, out k) && GetKeyUp(k); }
		static bool TryKey(string name, out KeyCode k)
		{
			k = KeyCode.None;
			if (string.IsNullOrEmpty(name)) return false;
			if (name == "escape") { k = KeyCode.Escape; return true; }
			if (name == "space") { k = KeyCode.Space; return true; }
			if (name == "return" || name == "enter") { k = KeyCode.Return; return true; }
			if (name.Length == 1 && char.IsLetter(name[0])) { k = (KeyCode)char.ToLowerInvariant(name[0]); return true; }
			return Enum.TryParse(name, true, out k);
		}

		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
		/// <summary>
		/// Buttons and axes ignore any Input Manager setup. Every button except "Cancel", which
		/// maps to Escape for down and up, gives false, and every axis gives 0. Unity reads the
		/// configured buttons and axes and throws for an undefined name.
		/// </summary>
		public static bool GetButton(string buttonName) { return false; }
		public static bool GetButtonDown(string buttonName) { return buttonName == "Cancel" ? GetKeyDown(KeyCode.Escape) : false; }
		public static bool GetButtonUp(string buttonName) { return buttonName == "Cancel" ? GetKeyUp(KeyCode.Escape) : false; }
		public static float GetAxis(string axisName) { return 0f; }
		public static float GetAxisRaw(string axisName) { return 0f; }
		public static void ResetInputAxes() { s_Down.Clear(); s_Up.Clear(); s_Held.Clear(); s_Touches = s_NoTouches; }

		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
		public static Touch GetTouch(int index)
		{
			if (index < 0 || index >= s_Touches.Length) throw new ArgumentException("Index out of bounds.");
			return s_Touches[index];
		}
	}

	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }
	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
		public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	/// The screen of a portrait phone, 640 x 1136 pixels.
	public static class Screen
	{
		static int s_Width = 640, s_Height = 1136;
		public static int width { get { return s_Width; } }
		public static int height { get { return s_Height; } }
		public static float dpi { get { return 326f; } }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static bool autorotateToPortrait { get; set; } = true;
		public static bool autorotateToPortraitUpsideDown { get; set; } = true;
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
		public static bool fullScreen { get; set; } = true;
		public static Resolution currentResolution { get { return new Resolution { width = s_Width, height = s_Height, refreshRate = 60 }; } }
		public static Resolution[] resolutions { get { return new[] { currentResolution }; } }
		public static Rect safeArea { get { return new Rect(0f, 0f, s_Width, s_Height); } }
		/// <summary>
		/// The new size shows in width and height at once, while Unity applies a resolution change
		/// at the end of the frame. The overload with a refresh rate ignores the rate.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen) { s_Width = width; s_Height = height; fullScreen = fullscreen; }
		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate) { SetResolution(width, height, fullscreen); }
	}

	public enum DeviceType { Unknown, Handheld, Console, Desktop }

	/// A stand-in phone. deviceUniqueIdentifier is derived from the data folder, so it stays the same for one install.
	public static class SystemInfo
	{
		public const string unsupportedIdentifier = "n/a";
		static string s_Id;
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (s_Id == null)
				{
					using (var md5 = MD5.Create())
					{
						byte[] h = md5.ComputeHash(Encoding.UTF8.GetBytes(System.IO.Path.GetFullPath(Application.persistentDataPath)));
						var sb = new StringBuilder();
						foreach (byte b in h) sb.Append(b.ToString("x2"));
						s_Id = sb.ToString();
					}
				}
				return s_Id;
			}
		}
		public static string deviceModel { get { return "StandIn Phone"; } }
		public static string deviceName { get { return "StandIn"; } }
		public static DeviceType deviceType { get { return DeviceType.Handheld; } }
		public static string operatingSystem { get { return "Android OS 8.0.0 / API-26"; } }
		public static int systemMemorySize { get { return 2048; } }
		public static int graphicsMemorySize { get { return 512; } }
		public static string graphicsDeviceName { get { return "StandIn GPU"; } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static string processorType { get { return "ARMv7"; } }
		public static bool supportsGyroscope { get { return false; } }
		public static bool supportsAccelerometer { get { return true; } }
		public static bool supportsVibration { get { return true; } }
		public static int maxTextureSize { get { return 4096; } }
	}

	public static class Handheld
	{
		/// <summary>
		/// Vibrate and PlayFullScreenMovie do nothing here, unlike on a Unity device.
		/// </summary>
		public static void Vibrate() { }
		public static bool use32BitDisplayBuffer { get; set; } = true;
		public static void PlayFullScreenMovie(string path) { }
	}
}
