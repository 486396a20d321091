/*
 * Tracks food that overlaps through triggers. When this object has a CatManager, it adds the
 * FurnitureManager of each overlapping CollisionCheck2DFood to the cat's city food list, and
 * removes it when the overlap ends.
 */
using UnityEngine;

public class CollisionCheck2DFood : MonoBehaviour
{
	[SerializeField] private CatManager catManager;
	[SerializeField] private FurnitureManager furnitureManager;
	
	private void OnTriggerEnter2D(Collider2D col)
	{
		if(catManager != null) {
			// The other object only counts if it carries this same component with its
			// furnitureManager set. A cat-side instance only needs catManager.
			CollisionCheck2DFood cCheck = col.GetComponent<CollisionCheck2DFood>();
			
			if(cCheck != null && cCheck.furnitureManager != null) {
				catManager.AddCityFoodList(cCheck.furnitureManager);
			}
		}
	}
	
	private void OnTriggerExit2D(Collider2D col)
	{
		if(catManager != null) {
			CollisionCheck2DFood cCheck = col.GetComponent<CollisionCheck2DFood>();
			
			if(cCheck != null && cCheck.furnitureManager != null) {
				catManager.RemoveCityFoodList(cCheck.furnitureManager);
			}
		}
	}
}
