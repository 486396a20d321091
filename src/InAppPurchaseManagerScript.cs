using UnityEngine;
using CrossPurchase;

public class InAppPurchaseManagerScript : MonoBehaviour {
}
