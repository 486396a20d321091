/*
 * Pooled release effect, shared through a static list and a static template found on first use.
 * Create fills an idle or new instance from the block, runs the block type's start callback and
 * activates the instance. OnEnable picks one of two animations from the flower flag. TweenEnd runs
 * the type's finish callback when the tween carrying it completes.
 */
using UnityEngine;
using System.Collections;

public class ReleaseEffect : MonoBehaviour {

    private const float alphaMoveSpeed = 6f;
    public static ReleaseEffect original;
    public UISprite sprite;
    public ParticleSystem particle;
    /// <summary>
    /// Set by Create from the block type; chooses the shrink-and-spin animation with a particle
    /// over the rise-and-fade one.
    /// </summary>
    bool flower = false;
    Block target;
    public static System.Collections.Generic.List<ReleaseEffect> effectList = new System.Collections.Generic.List<ReleaseEffect>();
    
    readonly protected Vector2 goalScale = new Vector2(1f, 1f);

    float alpha = 2;

    /// <summary>
    /// The block's sprite scale, captured in Create and applied in OnEnable, so a reused instance
    /// starts at its current block's scale.
    /// </summary>
    Vector3 startScale = Vector3.one;

	// Use this for initialization
	void Start () 
    {
	
	}

    void OnEnable()
    {
        this.alpha = 2f;
        this.sprite.transform.localPosition = Vector3.zero;
        this.sprite.transform.localEulerAngles = Vector3.zero;
        this.sprite.transform.localScale = this.startScale;

        // Flower path: the sprite turns white and shrinks to zero while turning 360 degrees in 0.3
        // s. TweenEnd follows the shrink.
        if (this.flower)
        {
            this.sprite.color = Color.white;

            Hashtable hashParam1 = new Hashtable();
            hashParam1.Add("scale", new Vector3(0, 0, 0));
            hashParam1.Add("islocal", true);
            hashParam1.Add("easetype", iTween.EaseType.easeInBack);
            hashParam1.Add("time", 0.3f);
            hashParam1.Add("oncomplete", "TweenEnd");
            hashParam1.Add("oncompletetarget", this.gameObject);
            iTween.ScaleTo(this.sprite.gameObject, hashParam1);

            hashParam1 = new Hashtable();
            hashParam1.Add("rotation", new Vector3(0, 0, 360));
            hashParam1.Add("islocal", true);
            hashParam1.Add("easetype", iTween.EaseType.easeInCirc);
            hashParam1.Add("time", 0.3f);

            iTween.RotateTo(this.sprite.gameObject, hashParam1);
        }
        else
        {
            // Other path: goalScale (1,1) leaves the scale unchanged. The sprite turns to a random
            // angle from -90 to 89, because the int Range excludes its maximum, and rises to y 10.
            // TweenEnd follows the 0.7 s move.
            Hashtable hashParam1 = new Hashtable();
            hashParam1.Add("scale", new Vector3(this.sprite.transform.localScale.x * this.goalScale.x, this.sprite.transform.localScale.y * this.goalScale.y, this.sprite.transform.localScale.z));
            hashParam1.Add("islocal", true);
            hashParam1.Add("easetype", iTween.EaseType.easeOutBounce);
            hashParam1.Add("time", 0.3f);

            iTween.ScaleTo(this.sprite.gameObject, hashParam1);

            hashParam1 = new Hashtable();
            hashParam1.Add("rotation", new Vector3(0, 0, Random.Range(-90, 90)));
            hashParam1.Add("islocal", true);
            hashParam1.Add("easetype", iTween.EaseType.easeInCirc);
            hashParam1.Add("time", 0.3f);

            iTween.RotateTo(this.sprite.gameObject, hashParam1);

            hashParam1 = new Hashtable();
            hashParam1.Add("position", new Vector3(0, 10, -1));
            hashParam1.Add("islocal", true);
            hashParam1.Add("easetype", iTween.EaseType.easeOutBack);
            hashParam1.Add("time", 0.7f);
            hashParam1.Add("oncomplete", "TweenEnd");
            hashParam1.Add("oncompletetarget", this.gameObject);

            iTween.MoveTo(this.sprite.gameObject, hashParam1);
        }
    }

    void TweenEnd()
    {
       
        // The callback is looked up by the block's type at the time the tween ends.
        if (this.target != null && this.target.blockManager.blockAttributeList[this.target.type].releaseTweenFinishMethodListBlock != null)
        {
            this.target.blockManager.blockAttributeList[this.target.type].releaseTweenFinishMethodListBlock.Invoke(this.target);
        }

        if (this.flower)
        {
            // Turns on the particle that Create switched off, so the flower burst appears once the
            // sprite has vanished.
            this.particle.gameObject.SetActive(true);
        }
    }


    void Update()
    {
        // Alpha 2 falling 6 per second passes -10 after 2 s on both paths. Only the non-flower
        // sprite has its color faded.
        if (this.alpha <= -10)
            this.gameObject.SetActive(false);

        this.alpha -= ReleaseEffect.alphaMoveSpeed * Time.deltaTime;
        if (!this.flower)
        {
            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b,
                this.alpha);
        }
    }

    public static void Create(Block block)
    {
        if (ReleaseEffect.original == null)
        {
            // The first ReleaseEffect found, assets included, becomes the template for every
            // clone.
            ReleaseEffect.original = Object.FindObjectsOfTypeIncludingAssets(typeof(ReleaseEffect))[0] as ReleaseEffect;

        }
        ReleaseEffect effect = null;

        for (int i = 0; i < ReleaseEffect.effectList.Count; i++)
        {
            // A destroyed entry empties the shared list and ends the search, so a new clone is
            // made.
            if (ReleaseEffect.effectList[i] == null)
            {
                ReleaseEffect.effectList.Clear();
                break;
            }
            if (!ReleaseEffect.effectList[i].gameObject.activeSelf)
            {
                effect = ReleaseEffect.effectList[i];
                break;
            }
        }

        if (effect == null)
        {
            effect = Object.Instantiate(ReleaseEffect.original) as ReleaseEffect;
            ReleaseEffect.effectList.Add(effect);
        }
        // Set before activation because OnEnable reads flower.
        effect.flower = block.type == 42 ||
                        block.type == 43 ||
                        block.type == 44 ? true : false;

        effect.target = block;

        if (effect.target != null && 
            effect.target.blockManager.blockAttributeList[effect.target.type].releaseTweenStartMethodListBlock != null)
        {
            effect.target.blockManager.blockAttributeList[effect.target.type].releaseTweenStartMethodListBlock.Invoke(effect.target);
        }

        if (effect.flower)
        {
            effect.particle.gameObject.SetActive(false);
        }
        effect.transform.parent = block.transform.parent;
        effect.transform.localScale = ReleaseEffect.original.transform.localScale;
        effect.transform.position = block.transform.position;
        effect.transform.localPosition += Vector3.back * 3f;
        effect.sprite.spriteName = block.sprite.spriteName;
        effect.sprite.transform.localScale = block.sprite.transform.localScale;
        // Stored for OnEnable, which applies this scale when SetActive(true) below enables a
        // reused instance.
        effect.startScale = block.sprite.transform.localScale;
        effect.particle.GetComponent<Renderer>().material = block.particle.GetComponent<Renderer>().material; 
        effect.gameObject.SetActive(true);
    }
}
