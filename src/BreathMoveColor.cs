/*
 * Makes a sprite pulse between its starting color and aimColor along a cosine wave, at speed full
 * cycles per second; without a sprite, no color is applied.
 */
using UnityEngine;

public class BreathMoveColor : MonoBehaviour {
	public Color aimColor;
	public UISprite uiSpriteTarget;
	private System.Action<Color> updateSprite;
	public float animationCurve;
	private Color defaultColor;
	public float speed;

	void Start () {
		InitColor ();
	}

	void Update () {
		UpdateColor ();
	}

	private void InitColor () {
		if(uiSpriteTarget != null) {
			updateSprite = UpdateUISprite;
			defaultColor = uiSpriteTarget.color;
		}
	}

	private void UpdateColor () {
		animationCurve += Time.deltaTime * Mathf.PI * 2.0f * speed;
		// 100π is 50 whole cycles, so wrapping keeps the wave continuous.
		if (animationCurve > 100.0f * Mathf.PI) {
			animationCurve -= 100.0f * Mathf.PI;
		}
		
		float currcurvalue = Mathf.Cos (animationCurve);
		// A cosine of 1 gives defaultColor and -1 gives aimColor.
		float calc1 = 0.5f + (currcurvalue) * 0.5f;
		float calc2 = 0.5f - (currcurvalue) * 0.5f;
		Color applyColor = defaultColor * calc1 + aimColor * calc2;
		if (updateSprite != null) {
			updateSprite (applyColor);
		}
	}

	private void UpdateUISprite (Color color) {
		uiSpriteTarget.color = color;
	}
}
