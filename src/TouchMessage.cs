using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// TouchMessage
/// </summary>
public class TouchMessage : MonoBehaviour {
	/// <summary>
	/// オブジェクト送信情報
	/// </summary>
	[System.Serializable]
	public class SendObject
	{
		public GameObject sendObject;
		public string methodName;
		public string stringParam;

		public SendObject(GameObject sendObject, string methodName, string stringParam)
		{
			this.sendObject = sendObject;
			this.methodName = methodName;
			this.stringParam = stringParam;
		}
		public SendObject() {}
	}
	/// <summary>
	/// 送信オブジェクトリスト
	/// </summary>
	public List<SendObject> sendObjects;
	/// <summary>
	/// 次のシーン名
	/// </summary>
	public string nextSceneName;
	/// <summary>
	/// カレントのシーンをロードするか。
	/// </summary>
	public bool nextSceneSame;
	/// <summary>
	/// 非アクティブなオブジェクトをアクティブにしてからメッセージ送信するか。
	/// </summary>
	public bool sendObjectActivate = true;
	/// <summary>
	/// クリック音を再生するか。
	/// </summary>
	public bool playSound = true;
	/// <summary>
	/// On Stationary が時間で送信するか
	/// </summary>
	[SerializeField]
	private bool onStationaryFlag;
	/// <summary>
	/// On Stationary が送信するまでの期間(秒)
	/// </summary>
	[SerializeField]
	private float stationaryTime = 1f;
	/// <summary>
	/// On Stationaryの経過時間
	/// </summary>
	private float stationaryCount;
	/// <summary>
	/// On Stationaryが時間経過により送信するオブジェクトリスト
	/// </summary>
	public List<SendObject> stationarySendObjects;
	/// <summary>
	/// OnClickが有効か
	/// </summary>
	public bool onClickFlag = true;

	void Start () {
	}
	
	void Update () {
	}

	/// <summary>
	/// ボタン押下
	/// </summary>
	private void OnClick()
	{
		// OnClickが無効になっている。
		if (!this.onClickFlag)
		{
			return;
		}
		this.OnClickExecute();
	}

	/// <summary>
	/// 擬似OnClick
	/// </summary>
	public void OnClickExecute()
	{
		// 送信オブジェクトリスト
		this.ExecuteSendMessage(this.sendObjects);

		// 次のシーン
		if (this.nextSceneSame)
		{
			SceneManager2.instance.Load(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		}
		else if (!string.IsNullOrEmpty(this.nextSceneName))
		{
			SceneManager2.instance.Load(this.nextSceneName);
		}

		// 音の再生
		if (this.playSound)
		{
			MainManager.instance.PlaySound(MainManager.SoundType.TouchSound);
		}
	}

	/// <summary>
	/// 送信オブジェクトの実行
	/// </summary>
	/// <param name="sendObjectList"></param>
	private void ExecuteSendMessage(List<SendObject> sendObjectList)
	{
		for (int i = 0; i < sendObjectList.Count; ++i)
		{
			if (sendObjectList[i].sendObject != null)
			{
				// SetActiveをtrueにする場合と、SendMessageメソッド実行
				if (this.sendObjectActivate)
				{
					// 現在非アクティブならアクティブに
					if (!sendObjectList[i].sendObject.activeSelf)
					{
						sendObjectList[i].sendObject.SetActive(true);
					}
				}

				// 送信先オブジェクトにメッセージを送信 引数が必要な場合はstringParamに入力
				try
				{
					sendObjectList[i].sendObject.SendMessage(sendObjectList[i].methodName, sendObjectList[i].stringParam, SendMessageOptions.DontRequireReceiver);
				}
				catch
				{
				}
			}
		}
		
	}

	/// <summary>
	/// ボタン押下中
	/// </summary>
	private void TouchEventDown()
	{
		StationaryMove.TouchMessage = true;
	}

	/// <summary>
	/// ボタン押下中時間経過
	/// </summary>
	private void TouchEventStationary()
	{
		// 無効
		if (!this.onStationaryFlag)
		{
			return;
		}

		this.stationaryCount += Time.unscaledDeltaTime;
		if (this.stationaryCount >= this.stationaryTime)
		{
			this.stationaryCount = 0f;
			this.ExecuteSendMessage(this.stationarySendObjects);
		}
	}

	/// <summary>
	/// ボタン開放
	/// </summary>
	private void TouchEventUp()
	{
		this.stationaryCount = 0f;
	}
}
