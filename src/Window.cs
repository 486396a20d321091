/*
 * Acts as a popup that opens and closes by tweening its local Y scale with iTween between almost
 * zero and one. openFlag records the target state, and tweenFinish blocks a new Open or Close
 * while a tween runs. When opening ends it shows the tween-hidden objects, calls openFinish and
 * sends the configured open messages. Closing hides those objects at once and again at the end,
 * then sends the close messages.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class Window : MonoBehaviour {
	/// <summary>
	/// A target object and the names of methods to SendMessage to it after opening or closing; an
	/// empty name skips that send.
	/// </summary>
	[Serializable]
	public class SendGameObject {
		public GameObject gameObject;
		public string openCompleteSendMethod;
		public string closeCompleteSendMethod;
	}

	public float openCloseTime;
	public List<GameObject> tweenInvisibleObjects;
	public List<SendGameObject> sendGameObjects;

	public Action openFinish;

	/// <summary>
	/// True when no tween is running; Open and Close both return early while it is false.
	/// </summary>
	private bool tweenFinish = true;
	public bool openFlag;

	private void Awake(){
		Init();
	}

	// Use this for initialization
	private void Start () {
	
	}
	
	// Update is called once per frame
	private void Update () {
	
	}

	public void Init(){
		// Init leaves the window active but collapsed to zero Y scale, with its hidden objects
		// off.
		if(!this.gameObject.activeSelf) this.gameObject.SetActive(true);
		this.transform.localScale = new Vector3(1.0f, 0.0f, 1.0f);
		for(int i = 0; i < tweenInvisibleObjects.Count; i++){
			tweenInvisibleObjects[i].gameObject.SetActive(false);
		}
	}

	public void Open(){
		if(openFlag || !tweenFinish) return;
		openFlag = true;
		tweenFinish = false;

		// Opening always starts again from this near-zero height.
		this.transform.localScale = new Vector3(1.0f, 0.00001f, 1.0f);

		Hashtable hash = new Hashtable();
		hash.Add("y", 1.0f);
		hash.Add("time", openCloseTime);
		hash.Add("islocal", true);
		hash.Add("easetype", iTween.EaseType.linear);
		// iTween calls OpenTweenFinish on this object by name, so renaming that method breaks the
		// callback.
		hash.Add("oncomplete", "OpenTweenFinish");
		hash.Add("oncompletetarget", this.gameObject);

		iTween.ScaleTo(this.gameObject, hash);
	}

	private void OpenTweenFinish(){
		for(int i = 0; i < tweenInvisibleObjects.Count; i++){
			tweenInvisibleObjects[i].gameObject.SetActive(true);
		}

		if(openFinish != null) openFinish();

		for(int i = 0; i < sendGameObjects.Count; i++){
			if(!string.IsNullOrEmpty(sendGameObjects[i].openCompleteSendMethod)) sendGameObjects[i].gameObject.SendMessage(sendGameObjects[i].openCompleteSendMethod);
		}

		tweenFinish = true;
	}

	public void Close(){
		if(!openFlag || !tweenFinish) return;
		openFlag = false;
		tweenFinish = false;

		Hashtable hash = new Hashtable();
		hash.Add("y", 0.00001f);
		hash.Add("time", openCloseTime);
		hash.Add("islocal", true);
		hash.Add("easetype", iTween.EaseType.linear);
		hash.Add("oncomplete", "CloseTweenFinish");
		hash.Add("oncompletetarget", this.gameObject);
		
		iTween.ScaleTo(this.gameObject, hash);

		// The objects are hidden right away so they do not show while the window shrinks.
		for(int i = 0; i < tweenInvisibleObjects.Count; i++){
			tweenInvisibleObjects[i].gameObject.SetActive(false);
		}
	}

	private void CloseTweenFinish(){
		for(int i = 0; i < tweenInvisibleObjects.Count; i++){
			tweenInvisibleObjects[i].gameObject.SetActive(false);
		}

		for(int i = 0; i < sendGameObjects.Count; i++){
			if(!string.IsNullOrEmpty(sendGameObjects[i].closeCompleteSendMethod)) sendGameObjects[i].gameObject.SendMessage(sendGameObjects[i].closeCompleteSendMethod);
		}

		tweenFinish = true;
	}
}
