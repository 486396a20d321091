/*
 * Declares an empty component with no fields, methods or message handlers.
 */
using UnityEngine;

public class InAppPurchaseManagerScript : MonoBehaviour {
}
