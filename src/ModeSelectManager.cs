/*
 * Hides the message window at start and sets its openFlag once a 0.2 second countdown, run only
 * while it is not open, reaches zero. It also loads StageSelect000 after Facebook login and clears
 * the ranking return flag.
 */
using UnityEngine;

public class ModeSelectManager : MonoBehaviour {
	public TouchMessage stageButton;

	public GameObject defaultButtons;
	public GameObject loginButtons;

	public MessageWindow window;

	/// <summary>
	/// Never reset, so after the first expiry a closed window is reopened on the next frame.
	/// </summary>
	private float openTimer = 0.2f;
	private void Start(){
		InitStageButton();

		window.gameObject.SetActive(false);
	}

	private void Update(){
		if(!window.openFlag){
			openTimer -= Time.deltaTime;
			if(openTimer <= 0.0f){
				window.openFlag = true;
			}
		}
	}

	private void InitStageButton(){
	}

	private void FacebookLoginFinish(){
		SceneManager2.instance.Load("StageSelect000");
	}

	private void SetRankingToTitle(){
		RankingManager.stageSelectToRankingFlag = false;
	}
}
