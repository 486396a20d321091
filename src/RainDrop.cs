/*
 * Holds the data for one raindrop: a sprite reference and the fall speed that Rain sets in Copy
 * and applies in Update.
 */
using UnityEngine;

public class RainDrop : MonoBehaviour 
{
	public UISprite sprite;
	public float speed;
}
