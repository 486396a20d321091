/*
 * Pooled effect that copies a block's sprite and shows it growing, dropping and spinning while it
 * fades, with the rainbow sound. The instance deactivates itself when done, so Create can reuse
 * it.
 */
using UnityEngine;
using System.Collections;

public class RainbowBlockEffect : MonoBehaviour
{
    private const float alphaMoveSpeed = 3f;
    public UISprite sprite;
    public System.Collections.Generic.List<RainbowBlockEffect> effectList = new System.Collections.Generic.List<RainbowBlockEffect>();
    readonly protected Vector3 goalScale = new Vector3(2.6f, 2.6f, 2.6f);

    float alpha = alphaMoveSpeed;

	// Use this for initialization
	void Start ()
    {
	
	}

    void OnEnable()
    {
        // Alpha begins at 3 and falls 3 per second. The sprite's alpha hits 0 at 1 s, and the
        // counter passes -10 after about 4.3 s, well after the tweens end.
        this.alpha = RainbowBlockEffect.alphaMoveSpeed;
        this.sprite.transform.localPosition = Vector3.zero;
        this.sprite.transform.localEulerAngles = Vector3.zero;
        // Resetting position, rotation and scale first makes both tweens start from the same state
        // on reuse.
        this.sprite.transform.localScale = new Vector3(1f, 1f, 1f);

        Hashtable hashParam1 = new Hashtable();
        hashParam1.Add("scale", this.goalScale);
        hashParam1.Add("islocal", true);
        hashParam1.Add("easetype", iTween.EaseType.easeInCirc);
        hashParam1.Add("time", 1.5f);
        hashParam1.Add("oncompletetarget", this.gameObject);
        hashParam1.Add("oncomplete", "ScaleTweenComplete");

        // Two tweens run together. One scales the sprite up to 2.6 over 1.5 s, easing in. The
        // other drops it 500 units and 1 along -z over 1 s, with easeInBack giving a small rise
        // first.
        iTween.ScaleTo(this.sprite.gameObject, hashParam1);

        hashParam1 = new Hashtable();
        hashParam1.Add("position", this.sprite.transform.localPosition + new Vector3(0, -500f, -1f));
        hashParam1.Add("islocal", true);
        hashParam1.Add("easetype", iTween.EaseType.easeInBack);
        hashParam1.Add("time", 1f);
        hashParam1.Add("oncompletetarget", this.gameObject);

        iTween.MoveTo(this.sprite.gameObject, hashParam1);
    }

    void Update()
    {
        if (this.alpha <= -10)
            this.gameObject.SetActive(false);

        //사시나무의 잎처럼 빠르게 회전
        this.sprite.transform.localEulerAngles += Vector3.forward * Time.deltaTime * 360f * 2f;

        this.alpha -= RainbowBlockEffect.alphaMoveSpeed * Time.deltaTime;
        sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b,
            this.alpha);
    }

    void OnDestroy()
    {
        this.effectList.Remove(this);
    }

    void ScaleTweenComplete()
    {

    }

    public void Create(Block block)
    {
        RainbowBlockEffect effect = null;

        // Takes the first inactive pooled instance. If there is none, a new copy of this template
        // is made and kept.
        for (int i = 0; i < this.effectList.Count; i++)
        {
            if (!this.effectList[i].gameObject.activeSelf)
            {
                effect = this.effectList[i];
                break;
            }
        }

        if (effect == null)
        {
            effect = Object.Instantiate(this) as RainbowBlockEffect;
            this.effectList.Add(effect);
        }

        effect.transform.parent = this.transform.parent;
        effect.transform.localScale = this.transform.localScale;
        effect.transform.position = block.transform.position;
        effect.transform.localPosition += Vector3.back * 10f;
        effect.sprite.spriteName = block.sprite.spriteName;
        effect.gameObject.SetActive(true);


        MainManager.instance.PlaySound(MainManager.SoundType.Rainbow, true);
    }
}
