/*
 * Sends purchase events to an Android-side tracking class. Purchase fills in the revenue, currency
 * and quantity values. TrackRichEvent joins them into key=value lines, logs them on one line, and
 * calls the class's static trackRichEvent.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AppsFlyer（広告効果測定）へのイベント送信
/// </summary>
public static class AppsFlyerCustom
{
	/// <summary>
	/// ClassName.
	/// </summary>
	private const string ClassName = "com.obveza.utility.AppsFlyer";

	/// <summary>
	/// 課金イベント名.
	/// </summary>
	public const string PurchaseEvent = "af_purchase";

	/// <summary>
	/// 通貨.
	/// </summary>
	public const string Currency = "JPY";

	/// <summary>
	/// 課金を送信する.
	/// </summary>
	/// <param name="value">金額（円）.</param>
	public static void Purchase(int value)
	{
		var eventValues = new Dictionary<string, string>();
		eventValues.Add("af_revenue", value.ToString());
		eventValues.Add("af_currency", Currency);
		eventValues.Add("af_quantity", "1");

		TrackRichEvent(PurchaseEvent, eventValues);
	}

	/// <summary>
	/// イベントを送信する.
	/// </summary>
	private static void TrackRichEvent(string eventName, Dictionary<string, string> eventValues)
	{
		// AppsFlyer には "key=value" を改行区切りで渡す
		var builder = new System.Text.StringBuilder();
		// Example: Purchase(480) gives the lines af_revenue=480, af_currency=JPY and
		// af_quantity=1, joined by newlines.
		foreach (var pair in eventValues)
		{
			if (builder.Length > 0)
			{
				builder.Append('\n');
			}
			builder.Append(pair.Key).Append('=').Append(pair.Value);
		}

		Debug.Log("AppsFlyerCustom : " + eventName + " " + builder.ToString().Replace('\n', ' '));

		try
		{
			// Any exception, such as the class being absent off Android, is swallowed, so the
			// caller carries on.
			var ajc = new AndroidJavaClass(ClassName);
			ajc.CallStatic("trackRichEvent", eventName, builder.ToString());
		}
		catch
		{
		}
	}
}
