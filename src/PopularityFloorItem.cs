/*
 * Shows a floor's state. The select marker appears for a positive rank, the not-open cover appears
 * when the floor is closed, and the flag is scaled by 1/rank.
 */
using UnityEngine;

public class PopularityFloorItem : MonoBehaviour
{
	public int floorId = 0;
	
	[SerializeField] private GameObject selectObject = null;
	[SerializeField] private GameObject flagObject = null;
	[SerializeField] private GameObject notOpenObject = null;
	
	public void SetInfo(bool open, int rank)
	{
		//あなたの住んでいる階
		selectObject.SetActive(rank > 0);
		
		notOpenObject.SetActive(!open);
		
		if(rank > 0) {
			//あなたの住んでいる階の表記
			flagObject.transform.SetLocalScale(1f / rank);
		}
	}
}
