using UnityEngine;
using CrossPurchase;
using CrossPurchase.StoreKitWrapper;
using CrossPurchase.StoreKitWrapper.ios;

public class StoreKitEventListenerCustomized : MonoBehaviour {
	public StoreKitEventListenerCustomized () {
	}
}
