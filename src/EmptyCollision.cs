/*
 * Handles touches on empty space. A second touch-down within half a second of the first is sent to
 * cageManager as a double touch at that touch's world position. While catchFlag is set, the first
 * finger's horizontal movement drags every panel in panelList, clamped to ±2048 in local X.
 * SetStationary turns dragging on and dims the listed sprites. InitStationary, which TouchEventUp
 * also calls, turns dragging off and restores the sprites.
 */
using UnityEngine;
using System.Collections.Generic;

public class EmptyCollision : MonoBehaviour 
{
	const float DoubleTouchForgiveTime = 0.5f;//ダブルタッチの判定を解除する時間
	const float Speed = 4f;
	const float CatchLimit = 0.6f;

	public CageManager cageManager;
	public Camera camera;
	public List<UIPanel> panelList;
	public List<UISprite> stationarySpriteList;

	bool touchFlag = false;//true:シングルタッチ
	float noneTouchTime;//タッチされていない時間

	Vector3 pos;
	Touch touch;

	bool isTouch = false;

	public bool catchFlag = false;
	float count = 0;

	Vector3 catchPos;
	Vector3 touchPos;//タッチしている位置

	void Start ()
	{
		Init(false);
	}

	void Init(bool touchFlag)
	{
		this.touchFlag = touchFlag;
		noneTouchTime = 0f;
	}

	void Update()
	{
		//シングルタッチからのダブルタッチの時間を計測する
		if (touchFlag) 
		{
			// Counts the time since the first touch-down. Once it reaches 0.5 s, the pending
			// single touch is cleared, so the next touch counts as a new first touch.
			noneTouchTime += Time.deltaTime;
			if (noneTouchTime >= DoubleTouchForgiveTime) 
			{
				//DoubleTouch解除
				Init (false);
			}
		}

		UpdateTouch ();
	}
	
	void UpdateTouch()
	{
		if (!catchFlag) 
		{
			return;
		}

		touchPos = Vector3.zero;
		if (Input.touchCount > 0) 
		{
			touch = Input.GetTouch(0);
			touchPos = touch.position;
		}

		//タッチを開始している場所から離れた距離を移動量とする
		pos =  (touchPos - catchPos) * Speed;
		pos.y = 0f;
		pos.z = 0f;

		Vector3 newPos = Vector3.zero;
		float limitX = 2048f;
		for (int i = 0; i < panelList.Count; i++) 
		{
			if (panelList [i] == null) 
			{
				continue;
			}
			panelList [i].transform.localPosition += pos;
			// The clamp is applied after each panel's move, so a panel at 2040 moved by 40 stops
			// at 2048.
			if (panelList [i].transform.localPosition.x > limitX) 
			{
				newPos = panelList [i].transform.localPosition;
				newPos.x = limitX;
				panelList [i].transform.localPosition = newPos;
			} 
			else if (panelList [i].transform.localPosition.x < -limitX) 
			{
				newPos = panelList [i].transform.localPosition;
				newPos.x = -limitX;
				panelList [i].transform.localPosition = newPos;
			}
		}
		Debug.Log ("違い = " + pos);

		//タッチしている位置を保持する
		catchPos = touchPos;
	}

	void TouchEventDown()
	{
		if (cageManager.CheckWindowOpen()) 
		{
			return;
		}
		isTouch = true;

		if (touchFlag) {
			pos = Vector3.zero;
			if (Input.touchCount > 0) 
			{
				touch = Input.GetTouch(0);
				pos = touch.position;
			}
			// For ScreenToWorldPoint, z is the distance from the camera. It is set to 10 before
			// the conversion, and the result's z is then flattened to 0.
			pos.z = 10f;
			pos = camera.ScreenToWorldPoint(pos);
			pos.z = 0f;
			cageManager.DoubleTouch (pos);
			Init (false);
		} else {
			Init (true);
		}
	}

	void TouchEventMove () 
	{
	}

	void TouchEventUp()
	{
		// On release, the shared furniture touch target is cleared unless the city tutorial is
		// running.
		if (isTouch && !CityTutorial.Tutorial) 
		{
			FurnitureManager.touchEventDownFurniture = null;
		}
		isTouch = false;
		InitStationary ();
	}

	void TouchEventStationary()
	{
		count = 0;
	}

	void SetStationary()
	{
		count = 0;
		catchFlag = true;
		for (int i = 0; i < stationarySpriteList.Count; i++) 
		{
			if (stationarySpriteList [i] == null) 
			{
				continue;
			}
			stationarySpriteList [i].alpha = 0.5f;
		}

		// catchPos starts at the current touch so that the first drag frame moves nothing.
		catchPos = Vector3.zero;
		if (Input.touchCount > 0) {
			touch = Input.GetTouch (0);
			catchPos = touchPos = touch.position;
		}
	}

	public void InitStationary()
	{
		count = 0;
		catchFlag = false;
		for (int i = 0; i < stationarySpriteList.Count; i++) 
		{
			if (stationarySpriteList [i] == null) 
			{
				continue;
			}
			stationarySpriteList [i].alpha = 1f;
		}
	}
}
