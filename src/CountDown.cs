/*
 * Shows a numeric countdown: the back sprite's fill drains by elapsed time, and each time it
 * empties it refills and the digit sprite steps down by one. Enabling the object resets the digit
 * to numberStart, and when the count reaches zero every listed target receives its message.
 */
using System.Collections.Generic;
using UnityEngine;

public class CountDown : MonoBehaviour
{
	[System.Serializable]
	public class SendObject
	{
		public GameObject sendObject;
		public string methodName;
		public string stringParam;
	}

	public UISprite backSprite;
	public UISprite numberSprite;
	public int numberStart;
	private int numberCurrent;

	public GameObject frontObject;

	public List<SendObject> sendObjects;

	private bool countDownFlag = true;

	void Awake()
	{
	}

	void OnEnable()
	{
		Init();
	}

	public void Init()
	{
		if (!this.gameObject.activeSelf)
		{
			this.gameObject.SetActive(true);
		}

		numberCurrent = numberStart;
		numberSprite.spriteName = "num_" + numberCurrent;
	}

	public void End()
	{
		if (this.gameObject.activeSelf)
		{
			this.gameObject.SetActive(false);
		}
	}
	
	void Update()
	{
		if (frontObject != null)
		{
			// Draining pauses while frontObject is active; with no frontObject set, only
			// countDownFlag gates it.
			if (!frontObject.activeSelf && countDownFlag)
			{
				backSprite.fillAmount -= Time.deltaTime;
			}
		}
		else
		{
			if (countDownFlag)
			{
				backSprite.fillAmount -= Time.deltaTime;
			}
		}

		// A full fill drains in about one second, so numberStart 3 shows num_3, num_2, num_1 and
		// reaches num_0 after roughly three seconds.
		if (backSprite.fillAmount <= 0)
		{
			backSprite.fillAmount = 1.0f;

			numberCurrent--;
			numberSprite.spriteName = "num_" + numberCurrent;

			// Only the step that lands exactly on zero sends; DontRequireReceiver means a target
			// without that method raises no error.
			if (numberCurrent == 0)
			{
				for (int i = 0; i < sendObjects.Count;i ++)
				{
					if (sendObjects[i].sendObject != null)
					{
						sendObjects[i].sendObject.SendMessage(sendObjects[i].methodName,
						                                      sendObjects[i].stringParam, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}
	}

	void CountDownStop()
	{
		// Nothing in this class sets the flag back to true.
		countDownFlag = false;
	}
}
