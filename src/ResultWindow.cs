/*
 * The result window starts hidden. Open shows it and its filter, sets time scale to 1 and raises
 * resultLogoFade. On the next Update the flag is cleared and ResultFadeFinish writes the score and
 * opens the inner window. While the flag is raised, further Open calls do nothing.
 */
using UnityEngine;

// リザルト.
public class ResultWindow : MonoBehaviour {
	public Window window;
	// 表示情報.
	public Score score;
	public UILabel scoreLabel;
	public UISprite resultLogo;

	/// <summary>
	/// The result logo fade flag.
	/// </summary>
	public bool resultLogoFade = false;
	public bool rankingSendFlag = false;

	/// <summary>
	/// The retry button.
	/// </summary>
	public TouchMessage retryButton;

	/// <summary>
	/// The retry logo.
	/// </summary>
	public UISprite retryLogo;

	public GameObject Filter;

	void Awake () {
		InitOpenAnimation();
	}

	void Start () {
	}

	void Update () {
		UpdateOpenAnimation();
	}

	public void InitOpenAnimation() {
		// The window and filter are deactivated only when the window is active; the logo, flag and
		// inner window are reset either way.
		if (gameObject.activeSelf) {
			gameObject.SetActive(false);
			Filter.gameObject.SetActive(false);
		}
		resultLogo.alpha = 0;
		resultLogoFade = false;
		window.Init();
	}

	void UpdateOpenAnimation() {
		if (resultLogoFade) {
			resultLogoFade = false;
			ResultFadeFinish();
		}
	}

	public void Open() {
		if (resultLogoFade) return;
		resultLogoFade = true;
		if (!gameObject.activeSelf) {
			gameObject.SetActive(true);
		}
		if (!Filter.gameObject.activeSelf) {
				Filter.gameObject.SetActive(true);
		}
		// Time scale goes back to 1 so Update and the window animations run at normal speed.
		Time.timeScale = 1f;
	}

	void ResultFadeFinish() {
		// スコアを表示する.
		if (scoreLabel != null)
			scoreLabel.text = score.currentValue.ToString();
		if (rankingSendFlag) {
		}
		window.Open();
	}

}
