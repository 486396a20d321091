/*
 * On every collision enter, stay and exit, reports this object's local offset to
 * CatManager.CollisionBuilding and then sets that offset back to zero.
 */
using UnityEngine;

public class CollisionCheck2DAnimal : MonoBehaviour
{
	[SerializeField] private CatManager catManager;
	
	private void OnCollisionEnter2D(Collision2D col)
	{
		CheckCollision();
	}
	
	private void OnCollisionStay2D(Collision2D col)
	{
		CheckCollision();
	}
	
	private void OnCollisionExit2D(Collision2D col)
	{
		CheckCollision();
	}
	
	private void CheckCollision()
	{
		// The position is reported before the reset, so the manager gets the offset from the
		// parent that built up since the last contact.
		catManager.CollisionBuilding(transform.localPosition);
		
		transform.localPosition = Vector3.zero;
	}
}
