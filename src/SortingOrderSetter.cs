/*
 * On enable, gives every child sprite renderer one sorting order taken from its height under
 * parent, so lower objects draw over higher ones.
 */
using UnityEngine;

public class SortingOrderSetter : MonoBehaviour {
	
	[SerializeField] private SpriteRenderer[] spriteRenderers;
	[SerializeField] private Transform parent;
	
	void Reset()
	{
		spriteRenderers = GetComponentsInChildren<SpriteRenderer>(true);
	}
	
	void OnEnable ()
	{
		if(spriteRenderers == null || spriteRenderers.Length == 0)
		{
			spriteRenderers = GetComponentsInChildren<SpriteRenderer>(true);
		}

		if(spriteRenderers != null)
		{
			var localPos = parent.InverseTransformPoint(transform.position);
			// Example: a local y of -255 gives 255 / 10 = 25 after integer division.
			var value = Mathf.RoundToInt(-localPos.y) / 10;
			for(int i = 0, imax = spriteRenderers.Length; i < imax; i++)
			{
				spriteRenderers[i].sortingOrder = value;
			}
		}
	}
}
