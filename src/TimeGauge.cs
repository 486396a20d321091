/*
 * Counts a stage's remaining time down from maxTime and shows it as a sprite fill and an integer
 * label, plus a fading "+N" label for added time. Each Update subtracts speed times the smoothed
 * frame time unless stopped, clamps the value to 0 through maxTime, and plays the countdown sound
 * on the frame it drops to 5 or below. The fill moves toward the remaining fraction in fixed
 * steps. Init runs again on every enable.
 */
using UnityEngine;

public class TimeGauge : MonoBehaviour
{
	public float maxTime = 100f;
	/// <summary>
	/// Time units removed per second of smoothed frame time.
	/// </summary>
	public float speed = 0.01f;


	[HideInInspector]
	public StageModeManager stageModeManager = null;

	[HideInInspector]
	public float restTime;


	public bool stop = false;
	public GameObject timeLogoPrefab;
	public GameObject bgPrefab;

	public UISprite timeGaugeSprite;

	public float labelFadeSpeed = 0.5f;
	public UILabel addTimeLabel;
	public UILabel restTimeLabel;
	private float addTimeLabelAlpha = 0f;

	private float addTime = 0.0f;

	/// <summary>
	/// Largest fill change per frame, so moving across the whole gauge takes 30 frames.
	/// </summary>
	const float TimeGaugeSpeed = 1f/30f;


	Vector3 gaugeScl = Vector3.zero;

	void OnEnable()
	{
		Init();
	}

	public void Init()
	{
		restTime = maxTime;
	}

	// Use this for initialization
	void Start ()
	{
	}


	// Update is called once per frame
	void Update () 
	{
		float prevTime = restTime;
		if( !stop && stageModeManager != null && !stageModeManager.TimeGaugeStop() )
		{
			// Without a stageModeManager assigned, the time never counts down.
			restTime -= speed * Time.smoothDeltaTime;
		}

		if( restTime < 0.0f )
		{
			restTime = 0.0f;
		}

		if( restTime > maxTime )
		{
			restTime = maxTime;
		}

		// Fires only on the crossing frame, e.g. 5.01 to 4.99; adding time back above 5 lets it
		// fire again.
		if( prevTime > 5.0f && restTime <= 5.0f )
		{
			MainManager.instance.PlaySound( MainManager.SoundType.TimeCountDown, true );
		}

		if( addTimeLabelAlpha > 0f )
		{
			addTimeLabelAlpha -= labelFadeSpeed * Time.deltaTime;
			addTimeLabel.color = new Color( 1f, 1f, 1f, addTimeLabelAlpha );
		}
		else
		{
			addTimeLabelAlpha = 0f;
			addTimeLabel.text = string.Empty;
			addTime = 0f;
		}

		// Guards against maxTime 0; e.g. restTime 30 with maxTime 100 gives 0.3.
		float timeRate = restTime / (maxTime > 0f ? maxTime : 0.00001f );
		
		if( timeGaugeSprite.fillAmount > timeRate )
		{
			timeGaugeSprite.fillAmount -= TimeGaugeSpeed;
			if( timeGaugeSprite.fillAmount < timeRate )
			{
				timeGaugeSprite.fillAmount = timeRate;
			}
		}
		else if( timeGaugeSprite.fillAmount < timeRate )
		{
			timeGaugeSprite.fillAmount += TimeGaugeSpeed;
			if( timeGaugeSprite.fillAmount > timeRate )
			{
				timeGaugeSprite.fillAmount = timeRate;
			}
		}

		// Rounded up, so 0.2 left shows 1 and 0 shows only at exactly zero.
		restTimeLabel.text = string.Empty + (int)Mathf.Ceil( restTime );
	}

	/// <summary>
	/// Proceeds only when continueFlag or addTimeFlag is true and time is at least 1. The total may
	/// pass maxTime until the next Update clamps it. The label shows the amount truncated, e.g. 2.7
	/// shows "+2", and the alpha reset to 1 makes it fade out again.
	/// </summary>
	public void AddTime( float time, bool continueFlag )
	{
		if( !addTimeFlag && !continueFlag )
		{
			return;
		}

		if( time >= 1.0f )
		{
			addTime = time;
			restTime += time;
			if( addTimeLabel != null )
			{
				addTimeLabel.text = "+" + ((int)addTime).ToString();
				addTimeLabel.color = new Color( 1f, 1f, 1f, addTimeLabelAlpha );
			}
			addTimeLabelAlpha = 1f;
		}
	}


	private bool addTimeFlag = false;

}
