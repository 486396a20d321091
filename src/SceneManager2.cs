/*
 * Persistent singleton that runs scene transitions as a state machine, where Update calls
 * whichever step _update holds. A transition moves from fade-out through a few idle frames that
 * save and load the scene, then fades in. A final step hides the loading indicator and fires
 * FadeinFinish once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

public class SceneManager2 : MonoBehaviour
{ 
  
	public GameObject loading;
	public UIPanel fadeSprite;
	public float fadeTime = 0;
    public UIPanel tutorial;

	private float fadeTimer;
	public System.Action FadeinFinish;

	private System.Action _update;
	private string _nextSceneName = null;
	private AsyncOperation _asyncOperation;
	private bool isSave;
	private int _fadeIdle;
	
	public static SceneManager2 instance
    {
		get;
		private set;
	}
	
	void Awake ()
    {
		// A second copy removes only this component, leaving the first instance in charge.
		if (instance != null)
		{
			Destroy(this);
			return;
		}

		instance = this;
		DontDestroyOnLoad(gameObject);

		// Starting with fadeTimer at fadeTime makes the first scene fade in from fully covered.
		_update = Fadein;
		fadeTimer = fadeTime;

		if (!fadeSprite)
		{
			Debug.LogError("fadeSprite");
		}
	}
	
	void Update ()
    {
        UpdateTutorial();

		if (_update != null)
			_update();
	}

	public void Load(string sceneName)
	{
		// Requests made while a transition is pending are ignored; the name is cleared only in the
		// last idle step.
		if (!string.IsNullOrEmpty(_nextSceneName))
			return;


		// Read before leaving, so saving depends on the scene being left.
		isSave = SceneManager.GetActiveScene().name == "Cage" || SceneManager.GetActiveScene().name == "Babyroom" || SceneManager.GetActiveScene().name == "Stage";

		Time.timeScale = 1.0f;

		Resources.LoadStop = true;
		_nextSceneName = sceneName;
        MainManager.instance.DisplayFillter = true;
		loading.SetActive(true);
		_update = Fadeout;
	}

	private void Fadeout()
	{
		fadeTimer += Time.deltaTime;
		fadeSprite.alpha = fadeTimer / fadeTime;
        if (tutorial != null) tutorial.alpha = fadeTimer / fadeTime;
		
		if (fadeTimer >= fadeTime)
		{
			fadeTimer = fadeTime;
			fadeSprite.alpha = 1.0f;
            if (tutorial != null) tutorial.alpha = 1.0f;

			_update = FadeIdle;
		}
	}

	private void FadeIdle()
	{
		// Each case runs on its own frame: 0 and 1 save when leaving Cage, Babyroom or Stage, 2
		// loads the scene, 3 waits one more frame, and 4 resets and starts the fade-in.
		switch (_fadeIdle)
		{
			case 0:
				if (isSave)
				{
					SaveData.instance.SaveOtherData();
				}
				break;
			case 1:
				if (isSave)
				{
					SaveData.instance.Save();
				}
				break;
			case 2:
				SceneManager.LoadScene(_nextSceneName);
				break;
			case 3:
				break;
			case 4:
				_nextSceneName = null;
				_update = Fadein;
				_fadeIdle = 0;
				return;
		}

		_fadeIdle++;
	}

	private void Fadein()
	{
        fadeTimer -= Time.deltaTime;
        fadeSprite.alpha = fadeTimer / fadeTime;
        if (tutorial != null) tutorial.alpha = fadeTimer / fadeTime;

		if (fadeTimer <= 0)
		{
			fadeTimer = 0;
			fadeSprite.alpha = 0.0f;

			_update = FadeinComplete;
		}
	}

	private void FadeinComplete()
	{
		_update = null;
		loading.SetActive(false);
        MainManager.instance.DisplayFillter = false;

		if (FadeinFinish != null)
		{
			FadeinFinish();
			FadeinFinish = null;
		}
	}

    void UpdateTutorial()
    {
        if (tutorial == null) return;

        var ret = (SaveData.instance != null
                      && SaveData.instance.data != null
                      && SaveData.instance.data.tutorial == 0);
        tutorial.gameObject.SetActive(ret);
        fadeSprite.gameObject.SetActive(!ret);
    }
}
