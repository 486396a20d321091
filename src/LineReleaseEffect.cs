/*
 * Pooled line effect that Create places in front of a block while playing the line-release sound.
 * The instance then stretches horizontally with accelerating growth while fading, and deactivates
 * itself for reuse.
 */
using UnityEngine;

public class LineReleaseEffect : MonoBehaviour {

    private const float scaleMoveSpeed = 10f;
    private const float alphaMoveSpeed = 3f;
    public UISprite sprite;
    public System.Collections.Generic.List<LineReleaseEffect> effectList = new System.Collections.Generic.List<LineReleaseEffect>();

    float scaleX = 0.01f;
    float scaleMoveX = 0;
    float alpha = 2f;

    void Start()
    {
    }

    void OnEnable()
    {
        this.alpha = 2f;
        this.sprite.transform.localPosition = Vector3.zero;
        this.sprite.transform.localEulerAngles = Vector3.zero;
        this.sprite.transform.localScale = new Vector3(1f, 1f, 1f);
        
        // Restarts from an almost zero width, so every reuse begins as a thin line.
        this.scaleX = 0.0001f;
        this.scaleMoveX = 0;
    
        transform.localScale = new Vector3(scaleX, 1, 1);
        
    }


    void Update()
    {
        if (this.alpha <= -10)
            this.gameObject.SetActive(false);

        // scaleMoveX grows by 10 per second, and scaleX gains scaleMoveX once per frame. At 60
        // fps, after 60 frames scaleMoveX is 10 and scaleX is about 305. Alpha 2 falling 3 per
        // second passes -10 after 4 s.
        scaleMoveX += LineReleaseEffect.scaleMoveSpeed * Time.deltaTime;
        scaleX += scaleMoveX ;
        transform.localScale = new Vector3(scaleX, 1, 1);

        this.alpha -= LineReleaseEffect.alphaMoveSpeed * Time.deltaTime;
        sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b,
            this.alpha);
    }

    void OnDestroy()
    {
        this.effectList.Remove(this);
    }

    public void Create(Block block)
    {
        LineReleaseEffect effect = null;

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
            effect = Object.Instantiate(this) as LineReleaseEffect;
            this.effectList.Add(effect);
        }
        
        effect.transform.parent = this.transform.parent;
        effect.transform.localScale = this.transform.localScale;
        effect.transform.position = block.transform.position;
        // Pushes the effect 10 units back along z, reusing scaleMoveSpeed as the distance.
        effect.transform.localPosition += Vector3.back * LineReleaseEffect.scaleMoveSpeed;

        effect.gameObject.SetActive(true);

        MainManager.instance.PlaySound(MainManager.SoundType.LineRelease, true);
    }
}
