/*
 * Dragging out of this button switches the nursery into feeding mode.
 */
using UnityEngine;

public class BabyroomBaitButton : MonoBehaviour
{
	public void OnDragOut()
	{
		BabyroomManager.BaitMode = true;
	}
}
