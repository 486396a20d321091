/*
 * Connects the Tapjoy offer wall to the game. After connecting it creates one static placement,
 * ShowWall shows it or requests content and shows it once the request succeeds, and dismissing the
 * wall asks for the balance. A positive balance is spent on Tapjoy, added to diamondPoint and
 * tapJoyPoints in saved data, announced, and logged to the server.
 */
using UnityEngine;
using ObveZa.MonoBehaviour.WWW.Json;
using ObveZa;


public class TapjoyPlacement : MonoBehaviour
{

	static TapjoyUnity.TJPlacement Placement;
	/// <summary>
	/// Set when a positive balance starts being exchanged. While it is true,
	/// ExchangeTapPointsToDiamond ignores further balances.
	/// </summary>
	static bool Exchange;
	static bool Request;
	public static bool Show;

	void OnEnable()
	{
		TapjoyUnity.Tapjoy.OnConnectSuccess += HandleOnConnectSuccess;
		TapjoyUnity.Tapjoy.OnConnectFailure += HandleOnConnectFailure;
		TapjoyUnity.Tapjoy.OnGetCurrencyBalanceResponse += HandleGetCurrencyBalanceResponse;
		TapjoyUnity.Tapjoy.OnGetCurrencyBalanceResponseFailure += HandleGetCurrencyBalanceResponseFailure;
		TapjoyUnity.Tapjoy.OnSpendCurrencyResponse += HandleSpendCurrencyResponse;
		TapjoyUnity.Tapjoy.OnSpendCurrencyResponseFailure += HandleSpendCurrencyResponseFailure;
		TapjoyUnity.TJPlacement.OnRequestSuccess += HandleOnRequestSuccess;
		TapjoyUnity.TJPlacement.OnRequestFailure += HandleOnRequestFailure;
		TapjoyUnity.TJPlacement.OnContentShow += HandleOnContentShow;
		TapjoyUnity.TJPlacement.OnContentDismiss += HandleOnContentDismiss;
	}

	void OnDisable()
	{
		TapjoyUnity.Tapjoy.OnConnectSuccess -= HandleOnConnectSuccess;
		TapjoyUnity.Tapjoy.OnConnectFailure -= HandleOnConnectFailure;
		TapjoyUnity.Tapjoy.OnGetCurrencyBalanceResponse -= HandleGetCurrencyBalanceResponse;
		TapjoyUnity.Tapjoy.OnGetCurrencyBalanceResponseFailure -= HandleGetCurrencyBalanceResponseFailure;
		TapjoyUnity.Tapjoy.OnSpendCurrencyResponse -= HandleSpendCurrencyResponse;
		TapjoyUnity.Tapjoy.OnSpendCurrencyResponseFailure -= HandleSpendCurrencyResponseFailure;
		TapjoyUnity.TJPlacement.OnRequestSuccess -= HandleOnRequestSuccess;
		TapjoyUnity.TJPlacement.OnRequestFailure -= HandleOnRequestFailure;
		TapjoyUnity.TJPlacement.OnContentShow -= HandleOnContentShow;
		TapjoyUnity.TJPlacement.OnContentDismiss -= HandleOnContentDismiss;
	}

	void HandleOnConnectSuccess()
	{
		// The placement exists only after a successful connect, so ShowWall called earlier does
		// nothing.
		Placement = TapjoyUnity.TJPlacement.CreatePlacement("Insufficient Currency");
	}

	void HandleOnConnectFailure()
	{
	}

	static void RequestContent()
	{
		// Request stays true until the success or failure handler runs, which keeps a single
		// content request in flight.
		if (Request) return;

		Request = true;
		if (Placement != null)
		{
			Placement.RequestContent();
		}
	}

	void HandleOnRequestSuccess(TapjoyUnity.TJPlacement placement)
	{
		Request = false;
		// Show is set by ShowWall when content was not ready. A successful request then fulfills
		// that pending show once.
		if (Show)
		{
			Show = false;
			ShowWall();
		}
	}

	void HandleOnRequestFailure(TapjoyUnity.TJPlacement placement, string error)
	{
		Request = false;
	}

	public static void ShowWall()
	{
		if (Placement != null)
		{
			if (Placement.IsContentReady())
			{
				Placement.ShowContent();
			} else {
				Show = true;
				RequestContent();
			}
		}
	}

	void HandleOnContentShow(TapjoyUnity.TJPlacement placement)
	{
		// Requests the next content as soon as the wall opens, so it can be ready for the next
		// ShowWall.
		Show = false;
		RequestContent();
	}

	void HandleOnContentDismiss(TapjoyUnity.TJPlacement placement)
	{
		// The balance response arrives in HandleGetCurrencyBalanceResponse, which performs the
		// exchange. TitleManager.Start triggers the same path.
		TapjoyUnity.Tapjoy.GetCurrencyBalance();
	}

	public void HandleGetCurrencyBalanceResponse(string currencyName, int balance)
	{
		Debug.Log("C#: HandleGetCurrencyBalanceResponse: currencyName: " + currencyName + ", balance: " + balance);
		ExchangeTapPointsToDiamond(balance);
	}

	public void HandleGetCurrencyBalanceResponseFailure(string error)
	{
		Debug.Log("C#: HandleGetCurrencyBalanceResponseFailure: " + error);
	}

	private void ExchangeTapPointsToDiamond(int tapPoints)
	{
		if (Exchange)
		{
			return;
		}
		// A zero or negative balance does nothing. Otherwise the whole balance is spent at once.
		// For example, a balance of 30 with diamondPoint 100 gives diamondPoint 130 and raises
		// tapJoyPoints by 30, and the log carries 30, 100 and 130.
		if (tapPoints > 0)
		{
			Exchange = true;
			TapjoyUnity.Tapjoy.SpendCurrency(tapPoints);

			// Both values are read before the additions so that the log records the old and the
			// new figures.
			int before = SaveData.instance.data.diamondPoint;
			int userState = SaveData.instance.data.tapJoyPoints;

			SaveData.instance.data.diamondPoint += tapPoints;
			SaveData.instance.data.tapJoyPoints += tapPoints;
			// Saved locally before the log request starts, and the request's result is not
			// awaited.
			SaveData.instance.Save();

			MainManager.instance.OpenTapJoyMessage(tapPoints);

			JsonOperation request = JsonManager.Create(
				URL.InsertUserAction,
				"device_id", Global.deviceId,
				"action_state01", tapPoints.ToString(),
				"action_state02", before.ToString(),
				"action_state03", SaveData.instance.data.diamondPoint.ToString(),
				"user_state01", userState.ToString(),
				"user_state02", SaveData.instance.data.tapJoyPoints.ToString(),
				"action_category", "101",
				"app_ver", "3"
			);
			request.Start();
		}
	}

	public void HandleSpendCurrencyResponse(string currencyName, int balance)
	{
		Debug.Log("C#: HandleSpendCurrencyResponse: currencyName: " + currencyName + ", balance: " + balance);
		TapjoyPlacement.Exchange = false;
	}

	public void HandleSpendCurrencyResponseFailure(string error)
	{
		Debug.Log("C#: HandleSpendCurrencyResponseFailure: " + error);
	}
}
