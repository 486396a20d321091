/*
 * Passes 2D collision enter and exit events from any object not tagged "Animal" on to the linked
 * StationaryMove, with a null argument.
 */
using UnityEngine;

public class CollisionCheck2D : MonoBehaviour
{
	[SerializeField] private StationaryMove stationaryMove = null;
	
	private void OnCollisionEnter2D(Collision2D col)
	{
		if(col.gameObject.tag == "Animal") {
			return;
		}
	
		stationaryMove.OnCollisionEnter2D(null);
	}
	
	private void OnCollisionExit2D(Collision2D col)
	{
		if(col.gameObject.tag == "Animal") {
			return;
		}
		
		stationaryMove.OnCollisionExit2D(null);
	}
}
