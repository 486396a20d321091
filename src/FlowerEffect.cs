/*
 * Pooled spinning flower effect. Create is called on a template and reuses an inactive instance
 * from the list, or clones the template. It places the instance at block1, gives it block2's
 * sprite and starts the tweens through SetTWeen. Update spins the sprite and lowers its alpha
 * until the instance deactivates for reuse.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FlowerEffect : MonoBehaviour {

	private const float alphaMoveSpeed = 3F;
	
	private readonly Vector3 goalScale = new Vector3(2.6f, 2.6f, 2.6f);

	Vector3 goalPos;
	
	/// <summary>
	/// Alpha starts at 3 and drops by 3 per second, so the switch-off at -10 comes about 4.3 s
	/// after each start.
	/// </summary>
	private float alpha = alphaMoveSpeed;
	
	public UISprite sprite;

	public List<FlowerEffect> effectList = new List<FlowerEffect>();

	private bool tweenStarted;
	
	// Use this for initialization
	void Start () {
		if (!tweenStarted) {
			sprite.gameObject.SetActive(false);
		}
	}

	void SetTWeen() {

		alpha = alphaMoveSpeed;
		tweenStarted = true;
		
		// The transform is reset first so every reuse tweens from the same start. Scale grows from
		// 1 to 2.6 over 1.5 s, and position moves to (0, -500, -1) over 1 s.
		sprite.transform.localPosition = Vector3.zero;
		sprite.transform.localEulerAngles = Vector3.zero;
		sprite.transform.localScale = new Vector3(1f, 1f, 1f);


		Hashtable hash = new Hashtable();
		
		
		hash.Add("scale", goalScale);
		
		hash.Add("islocal", true);
		hash.Add("easetype", iTween.EaseType.easeInCirc);
		hash.Add("time", 1.5f);
		hash.Add("oncompletetarget", gameObject);
		hash.Add("oncomplete", "ScaleTweenComplete");
		
		
		iTween.ScaleTo(sprite.gameObject, hash);



		hash = new Hashtable();
		
		hash.Add("position", sprite.transform.localPosition + new Vector3(0, -500, -1f));
		hash.Add("islocal", true);
		hash.Add("easetype", iTween.EaseType.easeInBack);
		hash.Add("time", 1f);
		hash.Add("oncompletetarget", gameObject);
		
		iTween.MoveTo(sprite.gameObject, hash);

	}
	
	// Update is called once per frame
	void Update () {

		if (alpha <= -10f) {
			gameObject.SetActive(false);
		}

		// Turns two full rotations per second around z.
		sprite.transform.localEulerAngles += Vector3.forward * Time.deltaTime * 360 * 2;
		
		alpha -= alphaMoveSpeed * Time.deltaTime;
		
		sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, alpha);
	}

	void OnDestroy() {
		effectList.Remove(this);
	}

	void ScaleTweenComplete() {
	}
	
	public void Create(Block block1, Block block2) {
		
		FlowerEffect effect = null;
		
		for (int i = 0; i < effectList.Count; i++) {
			if (!effectList[i].gameObject.activeSelf) {
				effect = effectList[i];
				break;
			}
		}
		
		if (effect == null) {
			effect = Instantiate(this) as FlowerEffect;
			effectList.Add(effect);
		}
		
		
		
		// Parented next to the template and offset 10 units along negative local z from block1's
		// position.
		effect.transform.parent = transform.parent;
		effect.transform.localScale = transform.localScale;
		effect.transform.position = block1.transform.position;
		effect.transform.localPosition += Vector3.back * 10f;
		
		effect.sprite.spriteName = block2.sprite.spriteName;
		
		effect.gameObject.SetActive(true);

		effect.sprite.gameObject.SetActive(true);
		effect.goalPos = block2.transform.localPosition;


		effect.SetTWeen();
		
		MainManager.instance.PlaySound(MainManager.SoundType.Damage, true);
	}
}
