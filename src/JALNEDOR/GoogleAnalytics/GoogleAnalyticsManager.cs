/*
 * Sends hits to the Google Analytics collect endpoint as HTTP GET requests. Settings come from a
 * ScriptableObject asset loaded from Resources; while that asset is absent, every Log method
 * returns without sending. Each Log method builds its fixed query prefix once and caches it, then
 * appends per-call values in a shared StringBuilder. Run then starts a coroutine on a persistent
 * hidden GameObject, which waits until the request finishes.
 */
using UnityEngine;
using System.Collections;
using System;

namespace JALNEDOR.GoogleAnalytics
{
	public class GoogleAnalyticsManager : ScriptableObject
	{
		[Serializable]
		public class TrackingId
		{
			public string android = string.Empty;
			
			public string iOS = string.Empty;
			
			/// <summary>
			/// Returns the android value, with no platform check. It is read only when a cached
			/// prefix is first built.
			/// </summary>
			public string GetTrackingId()
			{
				return android;
			}
		}
		
		private static GoogleAnalyticsManager _instance;
		
		private static MonoBehaviour _monoBehaviour;
		
		[SerializeField]
		private TrackingId _trackingId;
		
		/// <summary>
		/// Shared by all three Log methods. Each one appends, reads the result with ToString and
		/// resets Length to 0 before Run; a builder left non-empty would prefix the next URL.
		/// </summary>
		private static readonly System.Text.StringBuilder _stringBuilder = new System.Text.StringBuilder();
		
		/// <summary>
		/// Each prefix is built on the first call of its method and reused afterwards. Tracking id,
		/// language, product name, version and device id are therefore fixed for the rest of the
		/// session.
		/// </summary>
		private static string _screenUrl = null;
		
		private static string _eventUrl = null;
		
		private static string _transactionUrl = null;
		
		private static GoogleAnalyticsManager Instance
		{
			get
			{ 
				// Tries to load an asset named GoogleAnalyticsManager from Resources. A null
				// result is not kept, so every later call tries the load again.
				if (_instance == null)
				{
					_instance = Resources.Load<GoogleAnalyticsManager>("GoogleAnalyticsManager");
				}
				return _instance;
			}
		}
		
		private static MonoBehaviour MonoBehaviour
		{
			get
			{ 
				// On first use, creates a GameObject that survives scene loads and adds a
				// GoogleAnalyticsThread component to it, so the coroutines outlive scene changes.
				// If that object is destroyed, Unity's null check makes the next call create it
				// again.
				if (_monoBehaviour == null)
				{
					GameObject go = new GameObject("GoogleAnalyticsManagerThread");
					GameObject.DontDestroyOnLoad(go);
					_monoBehaviour = go.AddComponent<GoogleAnalyticsThread>();
				}
				return _monoBehaviour;
			}
		}
		
		/// <summary>
		/// Log the screen.
		/// </summary>
		/// <param name="title">title.</param>
		public static void LogScreen(string title)
		{
			if (Instance == null)
				return;
			if (_screenUrl == null) {
				_screenUrl=
					"https://ssl.google-analytics.com/collect?" +
	                "v=1" +
							"&ul=" + WWW.EscapeURL (Application.systemLanguage.ToString ()) +
	                "&t=appview" +
							"&an=" + WWW.EscapeURL (Application.productName) +
							"&a=448166238" +
							"&tid=" + Instance._trackingId.GetTrackingId() +
					"&aid=" + Application.bundleIdentifier +
					"&cid=" + WWW.EscapeURL (SystemInfo.deviceUniqueIdentifier) +
							"&_u=.sB" +
							"&av=" + Application.version +
							"&_v=ma1b3" +
							"&qt=2500"+
							"&z=185"
							;
			}
			_stringBuilder.Append (_screenUrl);
			// Screen size is appended on each call, not cached. For example, 1080 by 1920 becomes
			// &sr=1080x1920.
			_stringBuilder.Append("&sr=").Append(Screen.width).Append("x").Append(Screen.height); 
			_stringBuilder.Append("&cd=").Append(WWW.EscapeURL (title));
			string url = _stringBuilder.ToString();
			_stringBuilder.Length = 0;
			Run(url);
		}
		
		public static void LogEvent(string eventName, string description)
		{
			if (Instance == null)
				return;
			if(_eventUrl == null)
			{
				_eventUrl = 
					"https://ssl.google-analytics.com/collect?" +
					"v=1" +
					"&ul=" + WWW.EscapeURL(Application.systemLanguage.ToString()) +
					"&t=event" +
					"&an=" + WWW.EscapeURL(Application.productName) +
							"&a=448166238" +
							"&tid=" + Instance._trackingId.GetTrackingId() +
							"&aid=" + Application.bundleIdentifier +
							"&cid=" + WWW.EscapeURL (SystemInfo.deviceUniqueIdentifier) +
							"&_u=.sB" +
							"&av=" + Application.version +
							"&_v=ma1b3" +
							"&qt=2500" +
							"&z=185"
							;
			}
			_stringBuilder.Append (_eventUrl);
			_stringBuilder.Append("&sr=").Append(Screen.width).Append("x").Append(Screen.height); 
			_stringBuilder.Append("&ec=").Append(WWW.EscapeURL(eventName));
			_stringBuilder.Append("&ea=").Append(WWW.EscapeURL(description));
			string url = _stringBuilder.ToString();
			_stringBuilder.Length = 0;
			Run(url);
		}
		
		public static void LogTransaction(string transactionId, string affiliation, double revenue, double tax, double shipping, string currency)
		{
			if(Instance == null)
				return;
			if(_transactionUrl == null)
			{
				_transactionUrl = 
					"https://ssl.google-analytics.com/collect?" +
					"v=1" +
					"&ul=" + WWW.EscapeURL(Application.systemLanguage.ToString()) +
					"&an=" + WWW.EscapeURL(Application.productName) +
							"&a=448166238" +
							"&tid=" + Instance._trackingId.GetTrackingId() +
							"&aid=" + Application.bundleIdentifier +
							"&cid=" + WWW.EscapeURL (SystemInfo.deviceUniqueIdentifier) +
							"&av=" + Application.version +
					"&t=transaction";
			}
			_stringBuilder.Append(_transactionUrl);
			_stringBuilder.Append("&sr=").Append(Screen.width).Append("x").Append(Screen.height);
			_stringBuilder.Append("&ti=").Append(WWW.EscapeURL(transactionId));
			_stringBuilder.Append("&ta=").Append(WWW.EscapeURL(affiliation));
			// Invariant culture keeps a dot as the decimal mark, so a revenue of 1.5 is sent as
			// 1.5 even on a device whose locale writes 1,5.
			_stringBuilder.Append("&tr=").Append(revenue.ToString(System.Globalization.CultureInfo.InvariantCulture));
			_stringBuilder.Append("&tt=").Append(tax.ToString(System.Globalization.CultureInfo.InvariantCulture));
			_stringBuilder.Append("&ts=").Append(shipping.ToString(System.Globalization.CultureInfo.InvariantCulture));
			_stringBuilder.Append("&cu=").Append(WWW.EscapeURL(currency));
			string url = _stringBuilder.ToString();
			_stringBuilder.Length = 0;
			Run(url);
		}
		
		/// <summary>
		/// Run the specified url.
		/// </summary>
		/// <param name="url">URL.</param>
		private static void Run(string url)
		{
			MonoBehaviour.StartCoroutine(Thread(url));
		}
		
		/// <summary>
		/// Thread the specified url.
		/// </summary>
		/// <param name="url">URL.</param>
		private static IEnumerator Thread(string url)
		{
			// Polls once per frame until the request completes, then the using block disposes it.
			// The response is never read.
			using (WWW www = new WWW(url))
			{
				while (!www.isDone)
				{
					yield return null;
				}
			}
		}
	}
}
