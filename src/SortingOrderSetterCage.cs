/*
 * Sets the same sorting order on each listed child sprite, based on the object's height under
 * parent, so that sprites lower on screen draw on top. It keeps the renderers in a List instead of
 * an array.
 */
using UnityEngine;
using System.Collections.Generic;

public class SortingOrderSetterCage : MonoBehaviour {
	
	[SerializeField] private List<SpriteRenderer> spriteRenderers;
	[SerializeField] private Transform parent;
	
	void Reset()
	{
		spriteRenderers = new List<SpriteRenderer>(GetComponentsInChildren<SpriteRenderer>(true));
	}
	
	void OnEnable ()
	{
		// An empty or missing list is rebuilt from all children, including inactive ones, before
		// the order is computed.
		if(spriteRenderers == null || spriteRenderers.Count == 0)
		{
			spriteRenderers = new List<SpriteRenderer>(GetComponentsInChildren<SpriteRenderer>(true));
		}

		if(spriteRenderers != null)
		{
			var localPos = parent.InverseTransformPoint(transform.position);
			// Example: a local y of -130 rounds to 130 and gives order 13.
			var value = Mathf.RoundToInt(-localPos.y) / 10;
			for(int i = 0, imax = spriteRenderers.Count; i < imax; i++)
			{
				spriteRenderers[i].sortingOrder = value;
			}
		}
	}
}
