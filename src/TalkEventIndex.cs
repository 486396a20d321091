/*
 * Holds a face sprite, talk label and OK button; no behavior.
 */
using UnityEngine;

public class TalkEventIndex : MonoBehaviour {

	public UISprite faceSprite;
	public UILabel talkLabel;
	public TouchMessage okButton;

	void Start () {
	
	}

	void Update () {
	
	}
}
