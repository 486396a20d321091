/*
 * Shows a pooled burst on a block whose type changes. Create reuses the first inactive instance in
 * the static list or clones the prefab, places it over the block with the sprite and particle
 * material of the new type, then activates it. Activation runs OnEnable, which restarts the fade
 * and tweens the sprite in from double scale and a random z rotation. Update fades it out and
 * deactivates it, which returns it to the pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TypeChangeEffect : MonoBehaviour {
	private const float alphaMoveSpeed = 15.0f;
	public static TypeChangeEffect original;
	public static List<TypeChangeEffect> effectList = new List<TypeChangeEffect> ();
	public UISprite sprite;
	public ParticleSystem particle;
	private readonly Vector2 goalScale = new Vector2 (2.0f, 2.0f);
	/// <summary>
	/// Starts at 5 and falls 15 per second, so reaching -10 takes about one second, after which the
	/// object deactivates.
	/// </summary>
	private float alpha = 5.0f;

	void Start () {
	}

	void OnEnable () {
		alpha = 5.0f;
		sprite.transform.localPosition = Vector3.zero;
		sprite.transform.localEulerAngles = Vector3.zero;
		sprite.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
		Hashtable ht = new Hashtable ();
		ht.Add ("scale", new Vector3 (sprite.transform.localScale.x * goalScale.x, sprite.transform.localScale.y * goalScale.y, sprite.transform.localScale.z));
		ht.Add ("islocal", true);
		ht.Add ("easetype", iTween.EaseType.easeInCirc);
		ht.Add ("time", 0.3f);
		iTween.ScaleFrom (sprite.gameObject, ht);
		
		ht = new Hashtable ();
		ht.Add ("z", Random.Range (-180, 180));
		ht.Add ("islocal", true);
		ht.Add ("easetype", iTween.EaseType.easeOutCirc);
		ht.Add ("time", 0.3f);
		iTween.RotateFrom (sprite.gameObject, ht);
	}

	void OnDestroy () {
		effectList.Remove (this);
	}

	void Update () {
		if (alpha <= -10.0f) {
			gameObject.SetActive (false);
		}
		alpha -= (alphaMoveSpeed * Time.deltaTime);
		sprite.color = new Color (sprite.color.r, sprite.color.g, sprite.color.b, alpha);
	}

	public static void Create (Block block) {
		if (original == null) {
			original = GameObject.FindObjectsOfTypeIncludingAssets (typeof(TypeChangeEffect))[0] as TypeChangeEffect;
		}
		List<string> listSpriteNames = block.blockManager.blockAttributeList[block.changeType].spriteNames;
		if (listSpriteNames.Count <= 0) {
			return;
		}
		TypeChangeEffect targetObject = null;
		for (int i = 0, listCount = effectList.Count; i < listCount; ++i) {
			// A destroyed instance compares equal to null; the whole list is then dropped and a
			// fresh clone is made.
			if(effectList[i] == null) {
				effectList.Clear ();
				break;
			}
			if (effectList[i].gameObject.activeSelf == false) {
				targetObject = effectList[i];
				break;
			}
		}
		if (targetObject == null) {
			targetObject = Object.Instantiate (original) as TypeChangeEffect;
			effectList.Add (targetObject);
		}
		
		targetObject.transform.parent = block.transform.parent;
		targetObject.transform.localScale = original.transform.localScale;
		targetObject.transform.position = block.transform.position;
		// Position is set in world space, then nudged 10 units along local -z.
		targetObject.transform.localPosition += Vector3.back * 10.0f;
		// Three or fewer names means one shared sprite; with 5 names and blockColor 2, names[2] is
		// used.
		targetObject.sprite.spriteName = listSpriteNames[listSpriteNames.Count <= 3 ? 0 : block.blockColor];

		targetObject.sprite.transform.localScale = block.sprite.transform.localScale;

		targetObject.particle.GetComponent<Renderer>().material = block.particle.GetComponent<Renderer>().material;
		targetObject.gameObject.SetActive (true);
	}

	/// <summary>
	/// True while any pooled instance is still active.
	/// </summary>
	public static bool CheckActive () {
		for(int i = 0, count = effectList.Count; i < count; ++i) {
			if(effectList[i].gameObject.activeSelf) {
				return true;
			}
		}
		return false;
	}
	
}
