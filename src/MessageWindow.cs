/*
 * Shows and hides a UI window GameObject, optionally animating it with an iTween scale or slide,
 * and manages both MainManager's shared display filter and an optional filter object that is shown
 * while the window animates. Setting openFlag, directly or through Open and Close, stores the
 * requested state, hides the listed tween-hidden objects and starts the chosen tween. On open it
 * also activates the window and its filter. The tween's oncomplete names OpenTweenComplete or
 * CloseTweenComplete on this object, and those methods run the finish callbacks, show or hide
 * objects and release the display filter. After an open completes, Update counts down an
 * auto-close timer that calls Close when it runs out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class MessageWindow : MonoBehaviour
{

	/// <summary>
	/// Slide distances in local units: a slide starts or ends this far from the rest position, e.g.
	/// rest x = 0 with Slide_Right opens from x = 480.
	/// </summary>
	const float OutScreenX = 480.0f;
	const float OutScreenY = 800.0f;

	/// <summary>
	/// Animated object; when null, openFlag and GetWindowActiveInHierarchy fall back to this
	/// component's own GameObject on first use.
	/// </summary>
	public GameObject window = null;
	public UILabel titleLabel = null;
	public string titleJp;
	public string titleEn;

	public UILabel textMesh = null;
	public GameObject fillter = null;

	/// <summary>
	/// Shown when a state change starts and hidden when either tween completes, so it only covers
	/// the window while it animates.
	/// </summary>
	public GameObject endMyFillter = null;


	public TweenType openTweenType = TweenType.None;
	public TweenType closeTweenType = TweenType.None;
	/// <summary>
	/// Hidden for the length of every tween, shown again when an open completes and left hidden
	/// after a close; null entries are skipped.
	/// </summary>
	public List<GameObject> tweenInvisibleObjects = null;


	/// <summary>
	/// Run in list order when the open or close finishes; null entries are skipped.
	/// </summary>
	public List<CallMethod> openFinishMethodList = new List<CallMethod>();
	public List<CallMethod> closeFinishMethodList = new List<CallMethod>();
	public float tweenTime = 0.5f;
	

	// Tweenで閉じた時にfillterも消さないフラグ.
	public bool displayFillterActveFlag = true;

	// 自分の開け閉めが終わった際、他のUIなどを開けられる
	public bool endMyFillterCloseOnlyFlag = false;
	/// <summary>
	/// When true, each finish list is emptied after it runs, so its callbacks fire only once.
	/// </summary>
	public bool finishMethodClearFlag = false;

	public bool isStopCamera = true;


	/// <summary>
	/// Rest transform captured on the first state change and used as the start or end point of
	/// later tweens.
	/// </summary>
	private Vector3 defaultScale;
	private Vector3 defaultPosition;
	
	
	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
		UpdateAutoClose();
	}


	/// <summary>
	/// With no label assigned, the text reads as empty and writes are ignored.
	/// </summary>
	public string text
	{
		get
		{
			if( textMesh == null )
			{ return string.Empty; }
			return textMesh.text;
		}

		set
		{
			if( textMesh == null )
			{
				return;
			}
			textMesh.text = value;
		}
	}

	/// <summary>
	/// The setter ignores a missing filter and calls SetActive only when the state actually
	/// changes.
	/// </summary>
	public bool fillterFlag
	{
		get
		{
			return fillter.gameObject.activeSelf;
		}
		set
		{
			if( fillter == null )
			{
				return;
			}
			if( fillter.gameObject.activeSelf != value )
			{
				fillter.gameObject.SetActive( value );
			}
		}
	}


	/// <summary>
	/// Returns false whenever a parent is inactive, even if the window itself is active.
	/// </summary>
	public bool GetWindowActiveInHierarchy()
	{
		if( window == null )
		{
			window = this.gameObject;
		}
		return window.activeInHierarchy;
	}

	


	/// <summary>
	/// Stays true until the first state change has stored the rest scale and position.
	/// </summary>
	private bool first = true;
	

	private bool openFlagValue = false;
	/// <summary>
	/// When the window is first resolved in the getter, the flag is seeded from the object's active
	/// state, so a window that is already active reads as open.
	/// </summary>
	public bool openFlag
	{
		get
		{
			if( window == null )
			{
				window = this.gameObject;
				openFlagValue = window.activeSelf;
			}
			return openFlagValue;
		}

		set
		{
			if( window == null )
			{
				window = this.gameObject;
			}
		

			openFlagValue = value;
			// Returns early when the window already matches the request and no tween is running; a
			// running tween forces a restart, e.g. Open called while a close tween is still
			// playing and the window is still active.
			if( window.activeSelf == value && window.GetComponent<iTween>() == null )
			{
				return;
			}
			
			if( endMyFillter != null )
			{
				// With endMyFillterCloseOnlyFlag set, the filter object is shown only for closes;
				// otherwise it is shown for both directions.
				if( !endMyFillterCloseOnlyFlag || !openFlagValue )
				{
					endMyFillter.gameObject.SetActive( true );
				}
			}

			if( displayFillterActveFlag )
			{
				MainManager.instance.DisplayFillter = true;
			}

			// Stops the tween still running on the window before the new one starts.
			if( window.GetComponent<iTween>() != null )
			{
				iTween.Stop( window );
			}

			Hashtable param = new Hashtable();

			// Captured only once, so a window interrupted mid-tween still returns to its original
			// rest scale and position rather than to the one it was caught at.
			if( first )
			{
				first = false;
				defaultScale = window.transform.localScale;
				defaultPosition = window.transform.localPosition;
			}
			for( int i = 0; i < tweenInvisibleObjects.Count; i++ )
			{
				if( tweenInvisibleObjects[ i ] == null )
				{ continue; }
				tweenInvisibleObjects[ i ].gameObject.SetActive( false );
			}

			if( value )
			{
				switch( openTweenType )
				{
				case TweenType.Scale:
					// Grows from 0.1 to defaultScale with an overshooting ease.
					window.gameObject.transform.localScale = new Vector3( 0.1f, 0.1f, 0.1f );
					param.Add( "scale", defaultScale );
					param.Add( "islocal", true );
					param.Add( "easetype", iTween.EaseType.easeOutBack );
					param.Add( "time", tweenTime );
					param.Add( "oncompletetarget", base.gameObject );
					param.Add( "oncomplete", "OpenTweenComplete" );
					iTween.ScaleTo( window, param );
					break;

				case TweenType.Slide_Right:
					pos = defaultPosition;
					pos.x += OutScreenX;
					window.gameObject.transform.localPosition = pos;
					param.Add( "x", defaultPosition.x );
					param.Add( "islocal", true );
					param.Add( "easetype", iTween.EaseType.easeOutBack );
					param.Add( "time", tweenTime );
					param.Add( "oncompletetarget", base.gameObject );
					param.Add( "oncomplete", "OpenTweenComplete" );
					iTween.MoveTo( window, param );
					break;

				case TweenType.Slide_Left:
					pos = defaultPosition;
					pos.x -= OutScreenX;
					window.gameObject.transform.localPosition = pos;
					param.Add( "x", defaultPosition.x );
					param.Add( "islocal", true );
					param.Add( "easetype", iTween.EaseType.easeOutBack );
					param.Add( "time", tweenTime );
					param.Add( "oncompletetarget", base.gameObject );
					param.Add( "oncomplete", "OpenTweenComplete" );
					iTween.MoveTo( window, param );
					break;

				case TweenType.Slide_Up:
					pos = defaultPosition;
					pos.y += OutScreenY;
					window.gameObject.transform.localPosition = pos;
					param.Add( "y", defaultPosition.y );
					param.Add( "islocal", true );
					param.Add( "easetype", iTween.EaseType.easeOutBack );
					param.Add( "time", tweenTime );
					param.Add( "oncompletetarget", base.gameObject );
					param.Add( "oncomplete", "OpenTweenComplete" );
					iTween.MoveTo( window, param );
					break;

				case TweenType.Slide_Down:
					pos = defaultPosition;
					pos.y -= OutScreenY;
					window.gameObject.transform.localPosition = pos;
					param.Add( "y", defaultPosition.y );
					param.Add( "islocal", true );
					param.Add( "easetype", iTween.EaseType.easeOutBack );
					param.Add( "time", tweenTime );
					param.Add( "oncompletetarget", base.gameObject );
					param.Add( "oncomplete", "OpenTweenComplete" );
					iTween.MoveTo( window, param );
					break;

				// Grows the y scale from nearly zero to 1 over tweenTime; unlike Scale, the target
				// is 1 rather than defaultScale.
				case TweenType.OpenY:
					window.gameObject.transform.localScale = new Vector3( 1f, 0.00001f, 1f );
					param.Add( "y", 1f );
					param.Add( "time", tweenTime );
					param.Add( "islocal", true );
					param.Add( "easetype", iTween.EaseType.linear );
					param.Add( "oncompletetarget", base.gameObject );
					param.Add( "oncomplete", "OpenTweenComplete" );
					iTween.ScaleTo( window, param );
					break;

				// None completes at once, so the finish callbacks run inside this setter, before
				// the window is activated below.
				default:
					OpenTweenComplete();
					break;
				}
			}
			else
			{
				switch( closeTweenType )
				{
				case TweenType.Scale:
					// Close tweens first snap the window to its rest transform, so they always
					// start from full size or the rest position.
					window.gameObject.transform.localScale = defaultScale;
					param.Add( "scale", new Vector3( 0.1f, 0.1f, 0.1f ) );
					param.Add( "islocal", true );
					param.Add( "easetype", iTween.EaseType.easeInBack );
					param.Add( "time", tweenTime );
					param.Add( "oncompletetarget", base.gameObject );
					param.Add( "oncomplete", "CloseTweenComplete" );
					iTween.ScaleTo( window, param );
					break;

				case TweenType.Slide_Right:
					window.gameObject.transform.localPosition = defaultPosition;
					param.Add( "x", defaultPosition.x + OutScreenX );
					param.Add( "islocal", true );
					param.Add( "easetype", iTween.EaseType.easeInBack );
					param.Add( "time", tweenTime );
					param.Add( "oncompletetarget", base.gameObject );
					param.Add( "oncomplete", "CloseTweenComplete" );
					iTween.MoveTo( window, param );
					break;

				case TweenType.Slide_Left:
					window.gameObject.transform.localPosition = defaultPosition;
					param.Add( "x", defaultPosition.x - OutScreenX );
					param.Add( "islocal", true );
					param.Add( "easetype", iTween.EaseType.easeInBack );
					param.Add( "time", tweenTime );
					param.Add( "oncompletetarget", base.gameObject );
					param.Add( "oncomplete", "CloseTweenComplete" );
					iTween.MoveTo( window, param );
					break;

				case TweenType.Slide_Up:
					window.gameObject.transform.localPosition = defaultPosition;
					param.Add( "y", defaultPosition.y + OutScreenY );
					param.Add( "islocal", true );
					param.Add( "easetype", iTween.EaseType.easeInBack );
					param.Add( "time", tweenTime );
					param.Add( "oncompletetarget", base.gameObject );
					param.Add( "oncomplete", "CloseTweenComplete" );
					iTween.MoveTo( window, param );
					break;

				case TweenType.Slide_Down:
					window.gameObject.transform.localPosition = defaultPosition;
					param.Add( "y", defaultPosition.y - OutScreenY );
					param.Add( "islocal", true );
					param.Add( "easetype", iTween.EaseType.easeInBack );
					param.Add( "time", tweenTime );
					param.Add( "oncompletetarget", base.gameObject );
					param.Add( "oncomplete", "CloseTweenComplete" );
					iTween.MoveTo( window, param );
					break;

				case TweenType.OpenY:
					param.Add( "y", 0.00001f );
					param.Add( "time", tweenTime );
					param.Add( "islocal", true );
					param.Add( "easetype", iTween.EaseType.linear );
					param.Add( "oncompletetarget", base.gameObject );
					param.Add( "oncomplete", "CloseTweenComplete" );
					iTween.ScaleTo( window, param );
					break;
				default:
					// Without a tween the window is hidden immediately.
					CloseTweenComplete();
					break;
				}
			}

			// For closes the window stays active until CloseTweenComplete hides it.
			if( value )
			{
				if(!window.activeSelf)
				{
					window.SetActive( true );
				}

				fillterFlag = true;
			}
		}
	}

	public enum TweenType
	{
		None = 0,
		Scale,
		Slide_Right,
		Slide_Up,
		Slide_Left,
		Slide_Down,
		OpenY,
	}

	private Vector3 pos;

	/// <summary>
	/// Called by iTween through the oncomplete name, or directly when no tween is set; it also
	/// restarts the auto-close countdown.
	/// </summary>
	private void OpenTweenComplete()
	{
		if( endMyFillter != null )
		{
			endMyFillter.SetActive( false );
		}

		for( int i = 0; i < openFinishMethodList.Count; i++ )
		{
			if( openFinishMethodList[ i ] == null )
			{
				continue;
			}
			openFinishMethodList[ i ].Call();
		}

		if( finishMethodClearFlag )
		{
			openFinishMethodList.Clear();
		}
		for( int i = 0; i < tweenInvisibleObjects.Count; i++ )
		{
			if( tweenInvisibleObjects[ i ] == null )
			{ continue; }
			tweenInvisibleObjects[ i ].gameObject.SetActive( true );
		}

		// The countdown starts only once the open animation ends; with autoCloseTime 0 it never
		// starts.
		autoCloseTimer = autoCloseTime;

		MainManager.instance.DisplayFillter = false;	
	}

	/// <summary>
	/// Hides the window as the last step, after the callbacks have run.
	/// </summary>
	private void CloseTweenComplete()
	{
		fillterFlag = false;

		if( endMyFillter != null )
		{
			endMyFillter.SetActive( false );
		}

		for( int i = 0; i < closeFinishMethodList.Count; i++ )
		{
			if( closeFinishMethodList[ i ] == null )
			{
				continue;
			}
			closeFinishMethodList[ i ].Call();
		}
		if( finishMethodClearFlag )
		{
			closeFinishMethodList.Clear();
		}

		for( int i = 0; i < tweenInvisibleObjects.Count; i++ )
		{
			if( tweenInvisibleObjects[ i ] == null )
			{ continue; }
			tweenInvisibleObjects[ i ].gameObject.SetActive( false );
		}

		window.SetActive( false );

		MainManager.instance.DisplayFillter = false;	
	}

	public void Open()
	{
		openFlag = true;
	}

	public void Close()
	{
		openFlag = false;
	}

	public float autoCloseTime = 0.0f;	// Open時のみ数える.

	private float autoCloseTimer = 0.0f;
	/// <summary>
	/// Decrements by frame time and calls Close once when the timer crosses below zero, e.g. 0.01
	/// left minus 0.016 gives 0 and a close; a timer at 0 is not touched again.
	/// </summary>
	private void UpdateAutoClose()
	{
		if( autoCloseTimer > 0.0f )
		{
			autoCloseTimer -= Time.deltaTime;
			if( autoCloseTimer < 0.0f )
			{
				autoCloseTimer = 0.0f;
				Close();
			}
		}
	}

}
