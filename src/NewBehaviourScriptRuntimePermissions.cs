/*
 * A MonoBehaviour whose Start and Update methods do nothing.
 */
using JALNEDOR.Purchase;
using UnityEngine;
using UnityEngine.UI;

public class NewBehaviourScriptRuntimePermissions : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		
	}
}
