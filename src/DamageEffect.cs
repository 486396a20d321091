/*
 * Pooled hit effect. Create copies a block's sprite into an idle or new instance of this template,
 * places it in front of the block and plays the damage sound. The instance then bounces back from
 * a squashed shape while fading, and deactivates itself so a later Create can reuse it.
 */
using UnityEngine;
using System.Collections;

public class DamageEffect : MonoBehaviour
{
    private const float alphaMoveSpeed = 6f;
    public UISprite sprite;
    public System.Collections.Generic.List<DamageEffect> effectList = new System.Collections.Generic.List<DamageEffect>();
    readonly protected Vector2 goalScale = new Vector2(1.4f, 0.6f);

    float alpha = 2f;

	// Use this for initialization
	void Start ()
    {
	
	}

    /// <summary>
    /// ScaleFrom starts the sprite at its current scale times goalScale and bounces back over 0.3
    /// s, so a sprite at (1,1,1) starts at (1.4,0.6,1). When Create enables a reused instance, the
    /// current scale is the block's, set just before SetActive(true).
    /// </summary>
    void OnEnable()
    {
        this.alpha = 2f;
        this.sprite.transform.localPosition = Vector3.zero;
        this.sprite.transform.localEulerAngles = Vector3.zero;

        Hashtable hashParam1 = new Hashtable();
        hashParam1.Add("scale", new Vector3(this.sprite.transform.localScale.x * this.goalScale .x, this.sprite.transform.localScale.y * this.goalScale.y, this.sprite.transform.localScale.z));
        hashParam1.Add("islocal", true);
        hashParam1.Add("easetype", iTween.EaseType.easeOutBounce);
        hashParam1.Add("time", 0.3f);
        hashParam1.Add("oncompletetarget", this.gameObject);
        hashParam1.Add("oncomplete", "ScaleTweenComplete");

        iTween.ScaleFrom(this.sprite.gameObject, hashParam1);
    }

    void Update()
    {
        // From alpha 2 at 6 per second, the counter passes -10 after 2 s. The check comes before
        // the decrement, so deactivation happens one frame later.
        if (this.alpha <= -10)
            this.gameObject.SetActive(false);

        this.alpha -= DamageEffect.alphaMoveSpeed * Time.deltaTime;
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
        DamageEffect effect = null;

        // A destroyed entry empties the whole list and ends the search, so a fresh instance is
        // made.
        for (int i = 0; i < this.effectList.Count; i++)
        {
            if (this.effectList[i] == null)
            {
                this.effectList.Clear();
                break;
            }

            if (!this.effectList[i].gameObject.activeSelf)
            {

                effect = this.effectList[i];
                break;
            }
        }

        if (effect == null)
        {
            effect = Object.Instantiate(this) as DamageEffect;
            this.effectList.Add(effect);
        }

        effect.transform.parent = this.transform.parent;
        effect.transform.localScale = this.transform.localScale;
        effect.transform.position = block.transform.position;
        effect.transform.localPosition += Vector3.back * 10f;;
        effect.sprite.spriteName = block.sprite.spriteName;
        effect.sprite.transform.localScale = block.sprite.transform.localScale;
        effect.gameObject.SetActive(true);

        MainManager.instance.PlaySound(MainManager.SoundType.Damage, true);
    }
}
