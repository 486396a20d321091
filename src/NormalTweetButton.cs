/*
 * Shares a message through Twitter or LINE. On click it checks that the chosen app is installed.
 * If not, it shows an error window with localized text 461. Otherwise it sends either the editable
 * label text or the fixed text, and asks for TweetSuccses to be called on success. TweetSuccses
 * then sends methodName to target.
 */
using UnityEngine;
using System.Collections.Generic;
using Cross.Android;

public class NormalTweetButton : MonoBehaviour {

	public UILabel textLabel;
	public UIInput input;
	public string text;
	
	public MessageWindow errorWindow;
	public UILabel errorLabel;
	
	public GameObject target;
	public string methodName;
	
	public bool twitterOnly = false;
	
	public List<UISprite> socialIconList = new List<UISprite>();
	
	public bool InputFlag = true;

	// Use this for initialization
	void Start () {
		if(InputFlag){
		// With InputFlag set, the preset text is copied into the input field and label so the user
		// can edit it before sending.
		input.value = text;
		textLabel.text = text;
		}
	}
	
	protected void OnClick()
	{
		if(!Application.isPlaying) {
			return;
		}
		
		bool disp = false;
		
		if(twitterOnly) {
			if(!TwitterManager.IsExistApplication) {
				disp = true;
			}
		}
		else { //LINEの場合
			if(!LineManager.IsExistApplication) {
				disp = true;
			}
		}
	
		if(disp) {
			errorLabel.text = LocalizationCustom.Get("461", LocalizationCustom.LocalizeType.Normal);
			errorWindow.openFlag = true;
		}
		else {
			if(twitterOnly) {
				if(InputFlag){
				// The callback name passed here must match the TweetSuccses method exactly.
				TwitterManager.Tweet(textLabel.text, gameObject, "TweetSuccses");
				}else{
				TwitterManager.Tweet( text, gameObject, "TweetSuccses");
				}
			}
			else {
				if(InputFlag){
				LineManager.SendMessage(textLabel.text, gameObject, "TweetSuccses");
				}else{
				LineManager.SendMessage( text, gameObject, "TweetSuccses");
				}
			}
		}
	}
	
	void TweetSuccses()
	{
		// The forward happens only when a target is assigned and methodName is not empty.
		if(target!=null && methodName!=string.Empty){
			target.SendMessage(methodName);
		}
	}
}
