/*
 * Whenever the component is edited in the inspector, it snaps every non-null listed object to
 * local position zero under its parent.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChasePosition : MonoBehaviour {
	[SerializeField]
	bool set;
	[SerializeField]
	List<GameObject> chaseList = new List<GameObject>();

	void OnValidate () {
		set = false;
		if(chaseList == null || chaseList.Count <= 0) return;
		for(int i = 0; i < chaseList.Count; i++) {
			if(chaseList[i] == null) continue;
			chaseList[i].transform.localPosition = Vector3.zero;
		}
	}
}
