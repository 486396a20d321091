/*
 * Pooled burst effect. Create copies a block's sprite into an idle or new instance, sets it in
 * front of the block and plays the bomb sound. The instance then swells to three times its size in
 * 0.3 s with a bounce, fades, and deactivates itself for reuse.
 */
using UnityEngine;
using System.Collections;

public class NineReleaseEffect : MonoBehaviour
{
    readonly static float alphaMoveSpeed = 10f;
    public UISprite sprite;
    public System.Collections.Generic.List<NineReleaseEffect> effectList = new System.Collections.Generic.List<NineReleaseEffect>();
    readonly protected Vector3 goalScale = new Vector3(3f, 3f, 3f);

    float alpha = 5f;


    // Use this for initialization
    void Start()
    {

    }

    void OnEnable()
    {
        // Alpha starts at 5 and drops 10 per second, so the sprite's alpha reaches 0 after 0.5 s
        // and the counter passes -10 after 1.5 s.
        this.alpha = 5f;
        this.sprite.transform.localPosition = Vector3.zero;
        this.sprite.transform.localEulerAngles = Vector3.zero;
        // Resetting the scale to 1 means the ScaleTo to 3 always starts from the same size on
        // reuse.
        this.sprite.transform.localScale = new Vector3(1f, 1f, 1f);

        Hashtable hashParam1 = new Hashtable();
        hashParam1.Add("scale", this.goalScale);
        hashParam1.Add("islocal", true);
        hashParam1.Add("easetype", iTween.EaseType.easeOutBounce);
        hashParam1.Add("time", 0.3f);
        hashParam1.Add("oncompletetarget", this.gameObject);
        hashParam1.Add("oncomplete", "ScaleTweenComplete");

        iTween.ScaleTo(this.sprite.gameObject, hashParam1);
    }

    void Update()
    {
        if (this.alpha <= -10)
            this.gameObject.SetActive(false);

        this.alpha -= alphaMoveSpeed * Time.deltaTime;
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
        NineReleaseEffect effect = null;

        for (int i = 0; i < this.effectList.Count; i++)
        {
            // A destroyed entry clears the list and ends the search, which leads to a new
            // instance.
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
            effect = Object.Instantiate(this) as NineReleaseEffect;
            this.effectList.Add(effect);
        }

        effect.transform.parent = this.transform.parent;
        effect.transform.localScale = this.transform.localScale;
        effect.transform.position = block.transform.position;
        // Moves the effect 10 units back along z, reusing alphaMoveSpeed as the distance.
        effect.transform.localPosition += Vector3.back * NineReleaseEffect.alphaMoveSpeed;
        effect.sprite.spriteName = block.sprite.spriteName;
        effect.gameObject.SetActive(true);

        MainManager.instance.PlaySound(MainManager.SoundType.Bomb);
    }
}
