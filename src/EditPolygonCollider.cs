/*
 * Copies polyPoints into the PolygonCollider2D on this object each time inspector values change.
 * The collider is fetched once and cached.
 */
using UnityEngine;

public class EditPolygonCollider : MonoBehaviour
{
	public Vector2[] polyPoints = new Vector2[3];
	
	private PolygonCollider2D mPolygonCollider2D;
	
	private PolygonCollider2D polygonCollider2D {
		get {
			if(mPolygonCollider2D == null) {
				mPolygonCollider2D = gameObject.GetComponent<PolygonCollider2D>();
			}
			
			return mPolygonCollider2D;
		}
	}
	
	private void OnValidate()
	{
		polygonCollider2D.points = polyPoints;
	}
}
