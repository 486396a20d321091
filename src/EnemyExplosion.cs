/*
 * Pooled burst effect for a cleared block. Create takes the first inactive instance from a static
 * list, or clones the original, and copies the block's parent, position, sprite and particle
 * material onto it. Activating the instance triggers OnEnable, which restarts the scale and
 * rotation tweens. Update then moves it along a curve and lowers its alpha until it deactivates
 * itself, ready for reuse.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyExplosion : MonoBehaviour {
	
	private const float alphaMoveSpeed = 1f;

	public static EnemyExplosion original = null;
	
	private readonly Vector2 goalScale = new Vector2(2f, 2f);
	
	private float alpha = 5f;
	
	public UISprite sprite;
	public ParticleSystem particle;

	public AnimationCurve positionYCurve;

	public static List<EnemyExplosion> effectList = new List<EnemyExplosion>();

	float timer;
	
	// Use this for initialization
	void Start () {
	}
	
	
	void OnEnable () {
		alpha = 5f;
		
		timer = 0;
		
		sprite.transform.localPosition = Vector3.zero;
		sprite.transform.localEulerAngles = Vector3.zero;
		
		Hashtable hash = new Hashtable();
		
		
		// Scales to twice the sprite's current local scale over 0.3 s. Create copies that scale
		// from the block just before activation, so the growth is relative to the block's size.
		hash.Add("scale", new Vector3(sprite.transform.localScale.x * goalScale.x, sprite.transform.localScale.y * goalScale.y, sprite.transform.localScale.z));
		hash.Add("islocal", true);
		hash.Add("easetype", iTween.EaseType.easeOutBounce);
		hash.Add("time", 0.3f);
		
		iTween.ScaleTo(sprite.gameObject, hash);
		
		
		hash = new Hashtable();
		
		// The int overload of Random.Range gives a whole angle from -180 to 179.
		hash.Add("z", (int)Random.Range(-180, 180));
		hash.Add("islocal", true);
		hash.Add("easetype", iTween.EaseType.easeOutBack);
		hash.Add("time", 0.3f);
		
		iTween.RotateTo(sprite.gameObject, hash);
		
	}
	
	// Update is called once per frame
	void Update () {
		// Alpha starts at 5 and drops by 1 per second, so the effect switches off about 15 s after
		// it is enabled.
		if (alpha <= -10f) { 
			gameObject.SetActive(false);
		}

		timer += Time.deltaTime;

		 // Height is the curve value at the elapsed time, scaled by 800 local units.
		 sprite.transform.localPosition = Vector3.up * positionYCurve.Evaluate(timer) * 800f;
		
		alpha -= alphaMoveSpeed * Time.deltaTime;
		
		sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, alpha);
	}
	
	void OnDestroy() {
		effectList.Remove(this);
	}

	public static void Create(Block block) {

		if (original == null) {
			original = FindObjectsOfTypeIncludingAssets(typeof(EnemyExplosion))[0] as EnemyExplosion;
		}

		EnemyExplosion effect = null;
		
		for (int i = 0; i < effectList.Count; i++) {
			// A null entry means a pooled object was destroyed. The whole list is then forgotten
			// and a fresh instance is made below.
			if (effectList[i] == null) {
				effectList.Clear();
				break;
			}
			if (!effectList[i].gameObject.activeSelf) {
				effect = effectList[i];
				break;
			}
		}
		
		if (effect == null) {
			effect = Instantiate<EnemyExplosion>(original);
			effectList.Add(effect);
		}
		
		
		effect.transform.parent = block.transform.parent;
		effect.transform.localScale = original.transform.localScale;
		effect.transform.position = block.transform.position;
		// Offsets the effect 10 units along negative local z from the block's position.
		effect.transform.localPosition += Vector3.back * 10f;
		
		effect.sprite.spriteName = block.sprite.spriteName;
		effect.sprite.transform.localScale = block.sprite.transform.localScale;
		
		effect.particle.GetComponent<Renderer>().material = block.particle.GetComponent<Renderer>().material;
		
		effect.gameObject.SetActive(true);
		
		MainManager.instance.PlaySound(MainManager.SoundType.EnemyExplosion, true);
	}

}
