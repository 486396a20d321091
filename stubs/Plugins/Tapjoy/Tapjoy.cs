// Stand-in for the Tapjoy SDK (TapjoyUnity): a service with no offer and no balance. It connects when the SDK is
// installed (TapjoyUnityInit), a placement's content request answers "no content", the balance answers 0 and
// spending answers a failure; every answer comes on a later frame through the SDK's events.
using System;
using PluginStandIns;

namespace TapjoyUnity
{
	public static class Tapjoy
	{
		public static event Action OnConnectSuccess;
		public static event Action OnConnectFailure;
		public static event Action<string, int> OnGetCurrencyBalanceResponse;
		public static event Action<string> OnGetCurrencyBalanceResponseFailure;
		public static event Action<string, int> OnSpendCurrencyResponse;
		public static event Action<string> OnSpendCurrencyResponseFailure;

		public static bool IsConnected { get; private set; }

		internal static void Connect()
		{
			Later.Call(() =>
			{
				IsConnected = true;
				if (OnConnectSuccess != null) OnConnectSuccess();
			});
		}

		/// No offer was ever completed: the balance is 0 (currency name unknown to the stand-in).
		public static void GetCurrencyBalance()
		{
			Later.Call(() => { if (OnGetCurrencyBalanceResponse != null) OnGetCurrencyBalanceResponse(string.Empty, 0); });
		}

		public static void SpendCurrency(int amount)
		{
			Later.Call(() => { if (OnSpendCurrencyResponseFailure != null) OnSpendCurrencyResponseFailure("Balance too low to spend " + amount); });
		}
	}

	public class TJPlacement
	{
		public static event Action<TJPlacement> OnRequestSuccess;
		public static event Action<TJPlacement, string> OnRequestFailure;
		public static event Action<TJPlacement> OnContentShow;
		public static event Action<TJPlacement> OnContentDismiss;

		public string PlacementName { get; private set; }

		TJPlacement(string name) { PlacementName = name; }

		public static TJPlacement CreatePlacement(string name) { return new TJPlacement(name); }

		public void RequestContent()
		{
			Later.Call(() => { if (OnRequestFailure != null) OnRequestFailure(this, "No content available for placement " + PlacementName); });
		}

		public bool IsContentReady() { return false; }

		/// There is never content to show.
		public void ShowContent() { }
	}

	/// What ad networks inside Tapjoy may ask the game for at run time (the game subclasses it).
	public abstract class TapjoyRuntimeCallbacks
	{
		public virtual string GetFyberUserId() { return null; }
	}
}

namespace TapjoyUnity.Internal
{
	public static class ApiBindingAndroid
	{
		/// Starts the SDK, which connects to the service.
		public static void Install() { Tapjoy.Connect(); }
	}
}
