/*
 * Plays a MainManager sound chosen by name in the inspector, either through a call to Play or by
 * ticking play, which Update clears and acts on once.
 */
using UnityEngine;
using ObveZa;

public class PlaySound : MonoBehaviour
{
	[SerializeField()] private bool checkIsPlay;
	[SerializeField()] private string soundName = string.Empty;
	[SerializeField()] private bool play;

	private MainManager.SoundType soundType;
	private bool exist;

	private void OnEnable()
	{
		if(!exist && !string.IsNullOrEmpty(soundName))
		{
			soundType = (MainManager.SoundType)System.Enum.Parse(typeof(MainManager.SoundType), soundName);
			// exist becomes true once the name has parsed, and until then Update ignores the play tick.
			exist = true;
		}
	}

	void Update()
	{
		if(!exist)
		{
			return;
		}

		if(play)
		{
			play = false;

			Play();
		}
	}

	public void Play()
	{
		if(MainManager.instance == null)
		{
			return;
		}

		MainManager.instance.PlaySound(soundType, checkIsPlay);
	}
}
