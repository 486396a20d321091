/*
 * Pooled effect that shows a block sprite growing, dropping and spinning while it fades, with the
 * damage sound. Create takes the position from one block and the sprite image from another.
 * CreateRestTouch places the effect at the BlockManager's restTouch with the sprite switched off.
 * Both reuse an inactive instance or clone this template, activate it, then call SetTWeen to reset
 * the sprite and start the tweens. The instance deactivates itself once its counter passes -10.
 */
using UnityEngine;
using System.Collections;

public class TimeBombBlockEffect : MonoBehaviour
{
    private const float alphaMoveSpeed = 3f;
    public UISprite sprite;
    public System.Collections.Generic.List<TimeBombBlockEffect> effectList = new System.Collections.Generic.List<TimeBombBlockEffect>();

    private Vector3 goalPos;
    readonly protected Vector3 goalScale = new Vector3(2.6f, 2.6f, 2.6f);

    float alpha = 3f;

    /// <summary>
    /// Set by SetTWeen. It lets Start hide the sprite of an instance that was activated without
    /// going through Create or CreateRestTouch.
    /// </summary>
    private bool tweenStarted;

	// Use this for initialization
	void Start ()
    {
        // Start runs before the first Update, after Create has already called SetTWeen, so
        // instances from Create keep their sprite.
        if (!this.tweenStarted)
        {
            this.sprite.gameObject.SetActive(false);
        }
	}

    /// <summary>
    /// Alpha restarts at 3 and falls 3 per second, so the counter passes -10 after about 4.3 s. The
    /// scale to 2.6 takes 1.5 s and the 500-unit drop takes 1 s.
    /// </summary>
    void SetTWeen()
    {
        this.alpha = 3f;
        this.tweenStarted = true;
        this.sprite.transform.localPosition = Vector3.zero;
        this.sprite.transform.localEulerAngles = Vector3.zero;
        this.sprite.transform.localScale = new Vector3(1f, 1f, 1f);

        Hashtable hashParam1 = new Hashtable();
        hashParam1.Add("scale", this.goalScale);
        hashParam1.Add("islocal", true);
        hashParam1.Add("easetype", iTween.EaseType.easeInCirc);
        hashParam1.Add("time", 1.5f);
        hashParam1.Add("oncompletetarget", this.gameObject);
        hashParam1.Add("oncomplete", "ScaleTweenComplete");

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

        this.alpha -= TimeBombBlockEffect.alphaMoveSpeed * Time.deltaTime;
        // Sets UISprite.alpha directly instead of building a new Color.
        sprite.alpha = alpha;
    }

    void OnDestroy()
    {
        this.effectList.Remove(this);
    }

    void ScaleTweenComplete()
    {

    }

    public void Create(Block block1, Block block2)
    {
        TimeBombBlockEffect effect = null;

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
            effect = Object.Instantiate(this) as TimeBombBlockEffect;
            this.effectList.Add(effect);
        }

        effect.transform.parent = this.transform.parent;
        effect.transform.localScale = this.transform.localScale;
        effect.transform.position = block1.transform.position;
        effect.transform.localPosition += Vector3.back * 10f;
        // The position comes from block1, but the sprite image comes from block2.
        effect.sprite.spriteName = block2.sprite.spriteName;
        effect.gameObject.SetActive(true);
        effect.sprite.gameObject.SetActive(true);
        effect.goalPos = block2.transform.localPosition;
        effect.SetTWeen();



        MainManager.instance.PlaySound(MainManager.SoundType.Damage, true);
    }

    public void CreateRestTouch(Block block1)
    {
        TimeBombBlockEffect effect = null;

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
            effect = Object.Instantiate(this) as TimeBombBlockEffect;
            this.effectList.Add(effect);
        }

        effect.transform.parent = this.transform.parent;
        effect.transform.localScale = this.transform.localScale;
        effect.transform.position = block1.blockManager.restTouch.transform.position;
        effect.transform.localPosition += Vector3.back * 10f;
        effect.sprite.spriteName = block1.sprite.spriteName;
        effect.gameObject.SetActive(true);
        // Hides the sprite, so this instance draws nothing while its counter runs down.
        effect.sprite.gameObject.SetActive(false);
        effect.goalPos = effect.transform.localPosition;
        effect.SetTWeen();

        MainManager.instance.PlaySound(MainManager.SoundType.Damage, true);
    }
}
