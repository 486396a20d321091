/*
 * Shows and edits a one-line user comment. In visit mode it shows the friend's comment read-only,
 * with the input collider turned off and different title and button text. Otherwise it loads the
 * player's saved comment, and Save stores a changed comment in SaveData and then posts it with the
 * device id. A separate pair of tweens slides the comment panel, which starts open and is tweened
 * closed by the first touch Update sees.
 */
using UnityEngine;

public class CommentInputWindow : MonoBehaviour {
	public UIInput inputName;
	public MessageWindow window;
	public UILabel titleText;
	public UILabel buttonText;

	public UILabel commentText;

	public TweenPosition tweenPosition;
	public TweenScale tweenScale;

	/// <summary>
	/// The text present when the window opened; Save compares against it to skip unchanged
	/// comments.
	/// </summary>
	private string nameWork;

	[SerializeField]
	private BoxCollider inputCllider;

	/// <summary>
	/// True while the post request is pending, and cleared by both the success and the error
	/// callback.
	/// </summary>
	private bool operation;
	private bool firstTouch;
	/// <summary>
	/// Starts true because the panel starts shown; ToggleWindow flips from this value.
	/// </summary>
	private bool open = true;

	private const string PostDeviceId = "deviceId";
	private const string PostComment = "comment";

	public void Start(){
		nameWork = string.Empty;
		inputName.text = nameWork;
		InitText();

		if(PostManager.VisitMode && PostManager.FriendCityData != null){
			commentText.text = PostManager.FriendCityData.GetUserComment();
		}
	}

	/// <summary>
	/// The window closes in every case, and visit mode never saves.
	/// </summary>
	private void Save(){
		if(PostManager.VisitMode){
			window.Close();
			return;
		}

		window.Close();

		// An unchanged comment is neither stored nor posted.
		if(nameWork == inputName.text) return;

		SaveData.instance.data.comment = inputName.text;

		Operation ();
	}

	private void InitText(){
		inputName.defaultText = LocalizationCustom.Get("798", LocalizationCustom.LocalizeType.Normal);
		if(PostManager.VisitMode){
			titleText.text = LocalizationCustom.Get("796", LocalizationCustom.LocalizeType.Normal);
			buttonText.text = LocalizationCustom.Get("15", LocalizationCustom.LocalizeType.Button);

			inputCllider.enabled = false;
		}
		else{
			titleText.text = LocalizationCustom.Get("797", LocalizationCustom.LocalizeType.Normal);
		}
	}

	public void Open(){
		if(PostManager.VisitMode){
			if(PostManager.FriendCityData != null){
				nameWork = PostManager.FriendCityData.GetUserComment();
			}
		}
		else{
			nameWork = SaveData.instance.data.comment;
		}
		inputName.text = nameWork;

		InitText();
		window.Open();
	}

	public void Operation(){
		operation = true;
		
		// Arguments after null come in key/value pairs. The comment is read from SaveData, so Save
		// has to store it before calling this.
		Cross.JsonManager.Create(ObveZa.MonoBehaviour.WWW.Json.URL.SetComment, 
		                        (Cross.JsonOperation response)=>{
			operation = false;
		}, 
		                        (Cross.JsonOperation response)=>{
			operation = false;
		},
		                        null, 
		                        PostDeviceId, Global.deviceId, PostComment, SaveData.instance.data.comment).Start();
	}

	void Update(){
		// After the first touch firstTouch stays true, so the panel is auto-closed only once.
		if(firstTouch) return;
		bool touchFlag = false;
		if(0 < Input.touchCount) {
			touchFlag = true;
		}

		if(touchFlag) {
			firstTouch = true;
			SetCommentWindow(false);
		}
	}

	public void ToggleWindow(){
		open = !open;
		SetCommentWindow(open);
	}

	public void SetCommentWindow(bool openFlag){
		open = openFlag;

		if(open){
			tweenPosition.Play();
			tweenScale.Play();
		}
		else{
			tweenPosition.PlayReverse();
			tweenScale.PlayReverse();
		}
	}
}
