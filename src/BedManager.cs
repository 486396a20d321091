/*
 * Plays the FatHouse sound about once a second while the cage reports a cat sleeping in the bed,
 * and starts or stops a scale tween through Reset and End.
 */
using UnityEngine;

public class BedManager : FurnitureManager 
{

	public TweenScale tweenScale;
	float sePlayTime = 0f;

	void Start () 
	{
		base.Init ();		
	}
	
	void Update () 
	{
		if (stationaryMove == null || stationaryMove.cageManager == null) 
		{
			return;
		}

		if(stationaryMove.cageManager.CheckBedSleepCat())
		{
			// The timer only runs while a cat sleeps, so the first sound comes after more than a
			// second.
			if (sePlayTime > 1f) 
			{
				MainManager.instance.PlaySound (MainManager.SoundType.FatHouse);
				sePlayTime = 0f;
			}
			sePlayTime += Time.deltaTime;
		}
	}

	public void Reset()
	{
		tweenScale.enabled = true;
		MainManager.instance.PlaySound (MainManager.SoundType.FatHouse);
	}

	public void End()
	{
		transform.localScale = Vector3.one;
		tweenScale.from = Vector3.one;
		tweenScale.enabled = false;
	}

}
