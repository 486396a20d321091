/*
 * Shapes the PolygonCollider2D on this object into a four-point diamond scaled by magnification.
 * This happens when set is ticked in the inspector, or at runtime through Set. IsTouching asks
 * whether that collider touches any layer in a mask.
 */
using UnityEngine;

public class EditPolygonColliderCity : MonoBehaviour
{
	public Vector2 baseSize = new Vector2(79, 40);
	public Vector2 magnification = new Vector2(1, 1);
	private readonly Vector2 baseMagnification = new Vector2(0.9f, 0.9f);
	
	private PolygonCollider2D mPolygonCollider2D;
	
	private PolygonCollider2D polygonCollider2D {
		get {
			if(mPolygonCollider2D == null) {
				mPolygonCollider2D = gameObject.GetComponent<PolygonCollider2D>();
			}
			
			return mPolygonCollider2D;
		}
	}
	
	public bool set;
	
	private void OnValidate()
	{
		if(set) {
			set = false;

			Vector2 [] polyPoints = new Vector2[4];
			if(polyPoints != null && polyPoints.Length >= 4) {
				// Corners run top, right, bottom, left. Example: magnification (1,1), baseSize
				// 79x40 and factor 0.9 give (0,18), (35.55,0), (0,-18) and (-35.55,0).
				polyPoints[0] = new Vector2( (magnification.x - magnification.y) * 0.25f * baseSize.x * baseMagnification.x, ( magnification.x +  magnification.y) * 0.25f * baseSize.y * baseMagnification.y);
				polyPoints[1] = new Vector2( (magnification.x + magnification.y) * 0.25f * baseSize.x * baseMagnification.x, ( magnification.x -  magnification.y) * 0.25f * baseSize.y * baseMagnification.y);
				polyPoints[2] = new Vector2( (magnification.y - magnification.x) * 0.25f * baseSize.x * baseMagnification.x, (-magnification.x -  magnification.y) * 0.25f * baseSize.y * baseMagnification.y);
				polyPoints[3] = new Vector2( (-magnification.x - magnification.y) * 0.25f * baseSize.x * baseMagnification.x, ( magnification.y -  magnification.x) * 0.25f * baseSize.y * baseMagnification.y);
			}

			polygonCollider2D.points = polyPoints;
		}
	}
	
	public void Set(Vector2 newMagnification)
	{
		magnification = newMagnification;
		// The flag has to be raised, because OnValidate does nothing unless set is true.
		set = true;
		OnValidate();
	}
	
	public bool IsTouching(int layerMask)
	{
		return polygonCollider2D.IsTouchingLayers(layerMask);
	}
}
