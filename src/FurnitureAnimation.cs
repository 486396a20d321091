/*
 * Shows a furniture piece's hamster and food sprites and cross-fades the food sprite when its
 * state changes. SetFoodSprite loads the new food sprite from Resources; on a state change it
 * copies the old sprite onto foodFadeSprite and sets a countdown that Update runs down to fade it
 * out. lastFoodId and lastFoodState persist between calls so repeated requests are skipped.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 家具のアニメーション
/// </summary>
public class FurnitureAnimation : MonoBehaviour {
	private CatManager.SpriteLoader _spriteLoader;

	public List<SpriteRenderer> spriteRendererList = new List<SpriteRenderer>();

	/// <summary>
	/// Inspector toggle: ticking it makes OnValidate re-collect child renderers, including inactive
	/// ones, then clears itself.
	/// </summary>
	[SerializeField] private bool set;
	void Reset() {
		spriteRendererList = new List<SpriteRenderer>();
		spriteRendererList.AddRange(GetComponentsInChildren<SpriteRenderer>(true));
	}

	void OnValidate(){
		Init();
	}

	void Init(){
		if(set){
			set = false;
			spriteRendererList = new List<SpriteRenderer>();
			spriteRendererList.AddRange(GetComponentsInChildren<SpriteRenderer>(true));
		}
	}

	/// <summary>
	/// 住宅アニメーション
	/// </summary>
	public Animator buildingAnimator;

	/// <summary>
	/// ハムスターアニメーション
	/// </summary>
	public Animator hamsterAnimator;

	[SerializeField] private SpriteRenderer hamsterSprite;
	[SerializeField] private SpriteRenderer foodSprite;
	[SerializeField] private SpriteRenderer foodFadeSprite;
	[SerializeField] private GameObject foodChangeEffect;

	private const string FoodSpritePath = "Sprite/Flag/item_";

	private float fadeTime {
		get {
			return 0.7f;
		}
	}

	private void Start() {
		if (this.hamsterSprite != null) {
			// The loader exists only when hamsterSprite is assigned, so SetHamsterSprite does
			// nothing before Start or without it.
			this._spriteLoader = new CatManager.SpriteLoader(ObveZa.MonoBehaviour.WWW.Json.URL.AssetBundle, 2, this.hamsterSprite);
		}
	}

	public void SetHamsterSprite(int target, int animation) {
		if (_spriteLoader != null) {
			_spriteLoader.Load(target, animation);
		}
	}

	public void DeleteHamsterSprite() {
		if (this.hamsterSprite != null) this.hamsterSprite.sprite = null;
	}

	public void SetFoodSprite(int foodId, int foodState, bool start = false) {
		if (!start && foodId == lastFoodId && foodState == lastFoodState) return;

		if (start) {
			this.foodChangeEffect.SetActive(false);
		} else if (foodId != lastFoodId) {
			this.foodChangeEffect.SetActive(true);
		}

		// The fade runs only while the change effect is inactive; an id change has just turned the
		// effect on, so it shows the effect instead of fading.
		if (!start && lastFoodState != foodState && !this.foodChangeEffect.activeSelf) {
			this.foodFadeSprite.sprite = this.foodSprite.sprite;
			fadeCount = fadeTime;
			lastFoodState = foodState;
		}

		string spritePath = FoodSpritePath + foodId;

		// For example id 3 with state 2 loads item_3_2, while state 0 loads item_3.
		if (foodState > 0) {
			spritePath += "_" + foodState;
		}

		this.foodSprite.sprite = Resources.Load<Sprite>(spritePath);

		lastFoodId = foodId;
	}

	private int lastFoodId = 0;
	private int lastFoodState = 0;

	public void DeleteFoodSprite() {
		if (this.foodSprite != null) this.foodSprite.sprite = null;
		if (this.foodFadeSprite != null) this.foodFadeSprite.sprite = null;
		if (this.foodChangeEffect != null) this.foodChangeEffect.SetActive(false);
	}

	private float fadeCount = 0;

	private void Update() {
		if (fadeCount > 0) {
			fadeCount -= Time.deltaTime;

			// t falls from 1 to 0 over 0.7 s, so at 0.35 s alpha is 0.5; once fadeCount goes
			// negative, Lerp clamps to alpha 0 and the sprite is cleared.
			Color fadeColor = Color.Lerp(new Color(1, 1, 1, 0), Color.white, fadeCount / fadeTime);

			this.foodFadeSprite.color = fadeColor;

			if (fadeColor.a <= 0) {
				this.foodFadeSprite.sprite = null;
			}
		}
	}
}
