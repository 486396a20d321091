/*
 * Animates one star of the result display. SetParticle bounces the star sprite to its target
 * scale; SetNewStartParticle moves the star toward moveTarget and then calls FinishNewStarTween,
 * which hides the bonus particle, spins rotateObject and shrinks scaleObject to nothing. When last
 * is set and onComplete names a method, the final tween asks iTween to call that method on
 * onCompleteTarget.
 */
using UnityEngine;

public class StarBase : MonoBehaviour {

	/// <summary>
	/// Both constants hold 0.36, so center and side stars get the same target scale.
	/// </summary>
	const float defaultScale = 0.36f;
	const float defaultScaleCenter = 0.36f;

	public UISprite star;
	public StarManager starManager;
	public GameObject scaleObject;
	public GameObject rotateObject;
	public GameObject moveTarget;
	public GameObject onCompleteTarget;
	public string onComplete;
	public ParticleSystem bonusParticle;
	public ParticleSystem heartParticle;

	/// <summary>
	/// Set by StarManager on the star whose index equals starTotal minus one.
	/// </summary>
	[HideInInspector]
	public bool last;
	[HideInInspector]
	public bool newStar;

	void Start () {
	
	}

	void Update () {
	
	}

	public void SetParticle(bool center) {
		
		// A null or empty onComplete makes even the last star use the plain tween with no
		// callback.
		if (last && onCompleteTarget != null && onComplete != null && onComplete != string.Empty) {

			iTween.ScaleTo (star.gameObject, iTween.Hash ("x", center ? defaultScaleCenter : defaultScale, "y", center ? defaultScaleCenter : defaultScale, "islocal", true, "time", 1.2f, "easetype", iTween.EaseType.easeOutBounce, "oncompletetarget", onCompleteTarget, "oncomplete", onComplete));

		} else {

			iTween.ScaleTo (star.gameObject, iTween.Hash ("x", center ? defaultScaleCenter : defaultScale, "y", center ? defaultScaleCenter : defaultScale, "islocal", true, "time", 1.2f, "easetype", iTween.EaseType.easeOutBounce));
		}
	}

	public void SetNewStartParticle() {
		
		if (moveTarget != null) {
			
			// Offsets are taken relative to StarManager because the move is local; moveTarget x
			// 100 with manager x 40 gives a target x of 60.
			iTween.MoveTo (this.gameObject, iTween.Hash ("x", moveTarget.transform.localPosition.x - starManager.transform.localPosition.x, "y", moveTarget.transform.localPosition.y - starManager.transform.localPosition.y, "time", 0.75f, "islocal", true, "easetype", iTween.EaseType.easeInOutCubic, "oncompletetarget", this.gameObject, "oncomplete", "FinishNewStarTween"));
		}
	}

	public void FinishNewStarTween() {
		
		bonusParticle.gameObject.SetActive (false);

		if (last && onCompleteTarget != null && onComplete != null && onComplete != string.Empty) {
			
			// Two full turns in 0.3 seconds; only this branch starts the heart particle.
			iTween.RotateTo (rotateObject, iTween.Hash ("z", 720, "time", 0.3f, "oncompletetarget", onCompleteTarget, "oncomplete", onComplete));
			heartParticle.gameObject.SetActive (true);
			heartParticle.Play ();

		} else {

			iTween.RotateTo (rotateObject, iTween.Hash ("z", 720, "time", 0.3f));
		}

		// The 1.5 second shrink outlasts the spin, so the star is still shrinking after it stops.
		iTween.ScaleTo (scaleObject, iTween.Hash ("x", 0, "y", 0, "z", 0, "time", 1.5f));
	}
}
