/*
 * A component whose static MeasureTransaction method takes transaction data and does nothing.
 */
using UnityEngine;

public class GoogleAnalyticsPurchase : MonoBehaviour {
    public static void MeasureTransaction(string productName, int price, string transactionId)
	{
	}
}
