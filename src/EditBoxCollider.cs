/*
 * When set is ticked in the inspector, sizes the object's first two BoxCollider2D components into
 * a wide strip and a tall strip, each minSizeXY thick. It then clears the flag again.
 */
using UnityEngine;

public class EditBoxCollider : MonoBehaviour
{
	public float minSizeXY = 21;
	public Vector2 baseSize = new Vector2(211, 106);
	public Vector2 magnification = new Vector2(1, 1);
	private Vector2 baseMagnification = new Vector2(0.75f, 0.75f);
	
	private BoxCollider2D boxCollider2DX;
	private BoxCollider2D boxCollider2DY;
	
	public bool set;
	
	private void OnValidate()
	{
		if(set) {
			set = false;
			
			if(boxCollider2DX == null || boxCollider2DY == null) {
				BoxCollider2D [] boxColls = gameObject.GetComponents<BoxCollider2D>();
				
				// With fewer than two box colliders, nothing is resized.
				if(boxColls != null && boxColls.Length >= 2) {
					boxCollider2DX = boxColls[0];
					boxCollider2DY = boxColls[1];
				}
			}
			
			if(boxCollider2DX != null && boxCollider2DY != null) {
				// With the defaults, the strips come to 211 * 1 * 0.75 = 158.25 by 21 and 21 by
				// 106 * 0.75 = 79.5.
				boxCollider2DX.size = new Vector2(baseSize.x * magnification.x * baseMagnification.x, minSizeXY);
				boxCollider2DY.size = new Vector2(minSizeXY, baseSize.y * magnification.y * baseMagnification.y);
			}
		}
	}
}
