/*
 * Declares a component whose only member is an empty public constructor.
 */
using UnityEngine;

public class StoreKitEventListenerCustomized : MonoBehaviour {
	public StoreKitEventListenerCustomized () {
	}
}
