/*
 * Cross-fades a seed's growth sprites. ChangePhase picks the outgoing and incoming renderers and
 * hides the rest, then a coroutine fades between the pair it stored in fields over 0.7 seconds.
 */
using UnityEngine;
using System.Collections;

public class DecorationSeedAnimation : MonoBehaviour {
	[SerializeField]
	private SpriteRenderer seed;

	[SerializeField]
	private SpriteRenderer phase1;

	[SerializeField]
	private SpriteRenderer phase2;

	[SerializeField]
	private SpriteRenderer phase3;

	private SpriteRenderer before;

	private SpriteRenderer after;

	private float count;

	private const float time = 0.7f;

	/// <summary>
	/// Phase 1 fades seed into phase1, 2 fades phase1 into phase2, and 3 fades phase2 into phase3;
	/// any other value keeps the previous pair.
	/// </summary>
	public void ChangePhase(int phase) {
		switch (phase) {
		case 1:
			before = seed;
			after = phase1;
			phase2.gameObject.SetActive(false);
			phase3.gameObject.SetActive(false);
			break;
		case 2:
			seed.gameObject.SetActive(false);
			before = phase1;
			after = phase2;
			phase3.gameObject.SetActive(false);
			break;
		case 3:
			seed.gameObject.SetActive(false);
			phase1.gameObject.SetActive(false);
			before = phase2;
			after = phase3;
			break;
		}
		before.gameObject.SetActive(true);
		after.gameObject.SetActive(true);
		count = 0;
		StartCoroutine(UpdateChangePhase());
	}

	IEnumerator UpdateChangePhase() {
		while (count < time) {
			count += Time.deltaTime;
			// Both alphas are 0.5 at count 0.35; Lerp clamps t, so the last frame's overshoot
			// stays at full fade.
			before.color = Color.Lerp(Color.white, new Color(1, 1, 1, 0), count / time);
			after.color = Color.Lerp(new Color(1, 1, 1, 0), Color.white, count / time);
			yield return null;
		}
		// Ends on exact colors and disables the faded renderer.
		before.color = new Color(1, 1, 1, 0);
		before.gameObject.SetActive(false);
		after.color = Color.white;
	}
}
