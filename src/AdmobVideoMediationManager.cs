/*
 * Drives an Android-side rewarded-video object through AndroidJavaObject. Start begins a load and
 * Show plays a loaded video. The Android side answers with messages named after the private On…
 * methods, sent to the GameObject whose name Load passes along. IsLoading and IsLoaded stop a
 * second load from starting while one is pending or a video is ready. A close or a show failure
 * starts the next load, and only OnReward runs the action registered with SetAction.
 */
using System;
using UnityEngine;

/// <summary>
/// AdMobメディエーションの動画リワード広告
/// 読み込み済みの動画を再生し、最後まで見たらSetActionで登録した報酬処理を呼ぶ
/// 広告の結果はAndroid側からこのオブジェクトへのメッセージで届く
/// </summary>
public class AdmobVideoMediationManager : MonoBehaviour
{
	private const string ClassName = "com.obveza.ad.AdMobVideoMediation";

	/// <summary>
	/// 広告ユニットID.
	/// </summary>
	[SerializeField]
	private string adUnitId = string.Empty;

	/// <summary>
	/// 報酬処理.
	/// </summary>
	private Action rewardAction;

	private AndroidJavaObject ajo;

	/// <summary>
	/// 動画が読み込み済みか.
	/// </summary>
	public bool IsLoaded { get; private set; }

	/// <summary>
	/// 読み込み中か.
	/// </summary>
	public bool IsLoading { get; private set; }

	/// <summary>
	/// Created on first use. When construction throws, the failure is logged and null is returned,
	/// so every Call returns false where the class is absent.
	/// </summary>
	private AndroidJavaObject AJO
	{
		get
		{
			if (ajo == null)
			{
				try { ajo = new AndroidJavaObject(ClassName); }
				catch { }
				if (ajo == null) Debug.Log("AdmobVideoMediationManager : \"" + ClassName + "\" not exist.");
			}
			return ajo;
		}
	}

	private void Start()
	{
		Load();
	}

	/// <summary>
	/// 動画を最後まで見た時の報酬処理を登録する.
	/// </summary>
	public void SetAction(Action action)
	{
		rewardAction = action;
	}

	/// <summary>
	/// 動画の読み込み.
	/// </summary>
	public void Load()
	{
		if (IsLoaded || IsLoading)
		{
			return;
		}

		// If the Java call could not be made, IsLoading stays false, so a later Load or Show tries
		// again.
		IsLoading = Call("load", gameObject.name, adUnitId);
	}

	/// <summary>
	/// 動画の再生（読み込めていなければ次のために読み込むだけ）.
	/// </summary>
	public void Show()
	{
		if (!IsLoaded)
		{
			Debug.Log("AdmobVideoMediationManager : no video");
			Load();
			return;
		}

		IsLoaded = false;
		// IsLoaded was cleared above; if the show call itself fails, a fresh load starts at once.
		if (!Call("show"))
		{
			Load();
		}
	}

	private bool Call(string methodName, params object[] args)
	{
		if (AJO == null)
		{
			return false;
		}

		try
		{
			AJO.Call(methodName, args);
			return true;
		}
		catch
		{
			return false;
		}
	}

	#region Android からの通知

	private void OnLoadSuccess(string value)
	{
		IsLoading = false;
		IsLoaded = true;
	}

	private void OnLoadFailure(string value)
	{
		IsLoading = false;
		IsLoaded = false;
	}

	private void OnShowFailure(string value)
	{
		Load();
	}

	private void OnReward(string value)
	{
		if (rewardAction != null)
		{
			rewardAction();
		}
	}

	private void OnClose(string value)
	{
		Load();
	}

	#endregion
}
