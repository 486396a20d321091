/*
 * Builds and animates a row of three stars. InitStar clones the star, new-star and frame templates
 * three times, places them left, center and right, hides the templates, then SetStarParticle marks
 * the last and the new stars and starts their tweens. Each frame, UpdateStar reveals one earned
 * star per starDiray seconds, playing a sound each time, and shows the frame once the same delay
 * has passed. StartNewStarTween shows only the new-star clones. InitStar adds clones to the lists
 * without clearing them.
 */
using UnityEngine;
using System.Collections.Generic;

public class StarManager : MonoBehaviour {

	public StarBase starBase;
	public StarBase newStarBase;
	public GameObject starFrame;
	public UISprite starFrameBase;

	[HideInInspector]
	public int starTotal;
	[HideInInspector]
	public int prevStarTotal;
	public bool newStarFlag;

	private List<StarBase> starList = new List<StarBase> ();
	private List<UISprite> starLFrameist = new List<UISprite> ();
	private List<StarBase> newStarList = new List<StarBase> ();

	/// <summary>
	/// Scratch values reused for each clone's position and rotation.
	/// </summary>
	Vector3 pos;
	Vector3 rot;
	float starDiray;
	float starTimer;
	/// <summary>
	/// Not reset by InitStar; it starts at zero and counts up only while the frame is hidden.
	/// </summary>
	float wakuTimer;
	int starCount;

	void Start () {
	
	}

	void Update () {

		UpdateStar ();
	}

	public void InitStar(int starTotal, int prevStarTotal) {

		this.starTotal = starTotal;
		this.prevStarTotal = prevStarTotal;

		starTimer = 0.0f;
		starCount = 0;
		starDiray = 1.0f;

		starBase.gameObject.SetActive (false);
		starFrame.SetActive (false);

		for (int i = 0; i < 3; i++) {

			starList.Add (Instantiate (starBase) as StarBase);

			pos = starBase.transform.localPosition;
			// Template x of -120 and y of 20 give (-120, 20), (0, 0) and (120, 20) for i = 0, 1
			// and 2; rotation z is mirrored the same way.
			pos.x = pos.x * (1 - i);
			pos.y = pos.y * ((i == 1 ? 0 : 1));

			rot = starBase.transform.localEulerAngles;
			rot.z = rot.z * (1 - i);

			starList [i].transform.parent = starBase.transform.parent;
			starList [i].transform.localScale = starBase.transform.localScale;
			starList [i].transform.localEulerAngles = rot;
			starList [i].transform.localPosition = pos;
			starList [i].name = "Star_" + (i + 1);

			newStarList.Add (Instantiate (newStarBase) as StarBase);

			newStarList [i].transform.parent = newStarBase.transform.parent;
			newStarList [i].transform.localScale = newStarBase.transform.localScale;
			newStarList [i].transform.localEulerAngles = rot;
			newStarList [i].transform.localPosition = pos;
			newStarList [i].name = "NewStar_" + (i + 1);

			starLFrameist.Add (Instantiate (starFrameBase) as UISprite);

			starLFrameist [i].transform.parent = starFrameBase.transform.parent;
			starLFrameist [i].transform.localScale = starFrameBase.transform.localScale;
			starLFrameist [i].transform.localEulerAngles = rot;
			starLFrameist [i].transform.localPosition = pos;
			starLFrameist [i].name = "StarFrame_" + (i + 1);
		}

		starFrameBase.gameObject.SetActive (false);

		SetStarParticle ();
	}

	private void SetStarParticle() {
		
		for (int i = 0, max = starList.Count; i < max; i++) {

			// With starTotal 2, index 1 is flagged as the last star, so its tween carries the
			// completion callback.
			if (i == starTotal - 1) {

				//最終星
				starList [i].last = true;
			}

			// Index 1 is the middle star.
			starList [i].SetParticle (i == 1);
		}

		for (int i = 0, max = newStarList.Count; i < max; i++) {

			if (i == starTotal - 1) {

				//最終星
				newStarList [i].last = true;
			}

			// A star is new when it is earned now but was not before; starTotal 3 and
			// prevStarTotal 1 mark indices 1 and 2 and tint them cyan.
			if (i < starTotal && ((i + 1) > prevStarTotal)) {

				//新規星
				newStarList [i].newStar = true;
				newStarList [i].star.color = Color.cyan;
				newStarFlag = true;
			}

			// Every new-star clone gets the move tween, not just those marked new.
			newStarList [i].SetNewStartParticle ();
		}

		SetStarWakuTween ();
	}

	public void StartNewStarTween() {

		for (int i = 0, max = newStarList.Count; i < max; i++) {

			if (newStarList [i].newStar) {

				newStarList [i].gameObject.SetActive (true);
			}
		}

		MainManager.instance.PlaySound (MainManager.SoundType.GetExp);
	}

	private void SetStarWakuTween() {
		
		iTween.ScaleTo (starFrame, iTween.Hash ("x", 1, "y", 1, "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.easeOutBounce));
	}

	private void UpdateStar() {

		// The first star appears only after starTimer passes one second; starCount then advances
		// once per interval up to starTotal.
		if (starCount < starTotal) {

			starTimer += Time.deltaTime;

			if (starTimer > starDiray) {

				starList [starCount].gameObject.SetActive (true);

				MainManager.instance.PlaySound (MainManager.SoundType.Star);

				starCount++;

				starTimer = 0.0f;
			}
		}

		// The frame becomes active once wakuTimer exceeds the same delay, and the check stops
		// after that.
		if (!starFrame.activeSelf) {

			wakuTimer += Time.deltaTime;

			if (wakuTimer > starDiray) {
				
				starFrame.SetActive (true);
			}
		}
	}
}
