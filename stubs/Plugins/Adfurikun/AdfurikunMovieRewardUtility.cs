// Stand-in for Adfurikun's movie-reward plug-in (AdfurikunMovieRewardUtility): no movie is ever prepared; asked to
// play anyway, it answers PlayError to the source object's MovieRewardCallback on a later frame.
using System.Collections;
using PluginStandIns;
using UnityEngine;

public class AdfurikunMovieRewardUtility : MonoBehaviour
{
	public enum ADF_MovieStatus { NotPrepared, PrepareSuccess, StartPlaying, PlayError, FinishedPlaying, CloseFinished, CloseUnfinished }

	static AdfurikunMovieRewardUtility mInstance;
	GameObject movieRewardSrcObject;

	/// The scene's instance, or a new one when the scene has none.
	public static AdfurikunMovieRewardUtility instance
	{
		get
		{
			if (mInstance == null)
			{
				GameObject go = new GameObject("AdfurikunMovieRewardUtility");
				DontDestroyOnLoad(go);
				mInstance = go.AddComponent<AdfurikunMovieRewardUtility>();
			}
			return mInstance;
		}
	}

	void Awake()
	{
		if (mInstance == null) mInstance = this;
	}

	/// The object whose MovieRewardCallback(ArrayList {status, reward name, reward number}) hears the results.
	public void setMovieRewardSrcObject(GameObject obj) { movieRewardSrcObject = obj; }

	public bool isPreparedMovieReward() { return false; }

	public void playMovieReward()
	{
		GameObject target = movieRewardSrcObject;
		Later.Call(() =>
		{
			if (target != null)
			{
				target.SendMessage("MovieRewardCallback", new ArrayList { (int)ADF_MovieStatus.PlayError, string.Empty, string.Empty }, SendMessageOptions.DontRequireReceiver);
			}
		});
	}
}
