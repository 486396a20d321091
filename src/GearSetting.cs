/*
 * Animates a set of UI parts that open out of a gear and fold back into it. A shared progress
 * value moves between 0 and 1 over gearTime seconds: toward 1 while open and toward 0 while
 * closed. Each frame, Update steps that value, rotates gearSprite to the same fraction of its
 * authored rotation, and SetAlphaAndPos sets each entry's alpha, position and scale from its
 * curves. Open toggles the state and shows the parts and the filter. When closing reaches 0,
 * SetInitSprite hides the parts again. Start must capture each target's authored position and the
 * gear's rotation before they are zeroed.
 */
using UnityEngine;
using System.Collections.Generic;

public class GearSetting : MonoBehaviour {
	[System.Serializable]
	public class GearComponent{
		public GameObject		target;
		public UISprite			sprite;
		public UISprite			spriteSub;
		public UILabel			label;
		public AnimationCurve 	posCurve;
		public AnimationCurve 	sclXCurve;
		public AnimationCurve 	sclYCurve;
		public Vector3			pos;
		/// <summary>
		/// When true, the target is shown on opening and hidden once fully closed.
		/// </summary>
		public bool				activeChange	= true;
		public bool				nonPreviousPosChange = true;
	}

	[SerializeField]	private List<GearComponent> 	gearComponentList		= new List<GearComponent>();
	[SerializeField]	private UISprite				gearSprite;
	[SerializeField]	private float					gearTime;
						/// <summary>
						/// Progress from 0 (closed) to 1 (open). It starts at 1, but InitSetting
						/// sets it to 0 through SetInitSprite.
						/// </summary>
						private float					alpha					= 1;	//!< 透明度
	
						private Vector3					gearSpriteRot;		
						private Vector3					pos;

	[SerializeField]	private bool					openFlag;			//!< 開けているかどうか
	[SerializeField]	private GameObject				fillter;			//!< 開けた時のフィルタ


	void Awake () {
	
	}

	// Use this for initialization
	void Start () {
		InitSetting ();
	}

	//! 初期設定
	void InitSetting(){
		openFlag = false;
		// Authored positions are read here, before SetInitSprite moves every target to zero.
		for(int i = 0, cnt = gearComponentList.Count; i < cnt; ++i){
			if(gearComponentList[i] == null)	continue;
			if(gearComponentList[i].target != null)	gearComponentList[i].pos = gearComponentList[i].target.transform.localPosition;
		}
		if(gearSprite != null){
			// The authored rotation is kept as the fully open angle, and the gear starts at zero
			// rotation.
			gearSpriteRot							= gearSprite.transform.localEulerAngles;
			gearSprite.transform.localEulerAngles 	= Vector3.zero;
		}
		SetInitSprite ();
	}
	
	// Update is called once per frame
	void Update () {
		if(openFlag)	UpdateSpriteOpen ();
		else			UpdateSpriteClose ();
	}

	//! スプライトの更新 
	void UpdateSpriteOpen(){
		if(alpha < 1){
			// Example: with gearTime 0.5 and a 1/60 s frame, each step adds about 0.033, so
			// opening takes about 30 frames.
			alpha += Time.deltaTime / gearTime;
			if(alpha >= 1)	alpha = 1;
			if(gearSprite != null)	gearSprite.transform.localEulerAngles = alpha * gearSpriteRot;
			SetAlphaAndPos ();
		}
	}
	//! スプライトの更新  
	void UpdateSpriteClose(){
		if(alpha > 0){
			alpha -= Time.deltaTime / gearTime;
			// At 0, SetInitSprite resets alpha to exactly 0 and hides the parts, so this branch
			// stops running on later frames.
			if(alpha <= 0)	SetInitSprite ();
			if(gearSprite != null)	gearSprite.transform.localEulerAngles = alpha * gearSpriteRot;
			SetAlphaAndPos ();
		}
	}

	//! AlphaとPositionをAnimationCurveから取得してセットする
	void SetAlphaAndPos(){
		float 	colvalue;
		Vector3	tragetPos;
		int index = 0;
		for(int i = 0, cnt = gearComponentList.Count; i < cnt; ++i){
			if(gearComponentList[i] == null)	continue;
			//alpha
			colvalue = gearComponentList[i].posCurve.Evaluate(alpha);
			if(gearComponentList[i].sprite != null)			gearComponentList[i].sprite.alpha 	= colvalue;
			if(gearComponentList[i].spriteSub != null)		gearComponentList[i].spriteSub.alpha	= colvalue;
			if(gearComponentList[i].label != null)			gearComponentList[i].label.alpha 		= colvalue;
			//pos
			if (gearComponentList [i].nonPreviousPosChange) {
				if (gearComponentList [i].target != null) {
					// The position comes from the entry at index, not from entry i. index is a
					// counter that only advances for entries with this flag and a target.
					gearComponentList[i].target.transform.localPosition 	= colvalue * gearComponentList[index].pos;
					++index;
				}
			} else {
				if(gearComponentList[i].target != null)			gearComponentList[i].target.transform.localPosition 	= colvalue * gearComponentList[i].pos;
			}
			//scale
			if(gearComponentList[i].target != null){
				// The scale curves give an offset that is added to 1, so a curve value of 0 leaves
				// the target unscaled.
				tragetPos.x	= 1 + gearComponentList[i].sclXCurve.Evaluate(alpha);
				tragetPos.y	= 1 + gearComponentList[i].sclYCurve.Evaluate(alpha);
				tragetPos.z	= 1;
				gearComponentList[i].target.transform.localScale = tragetPos;
			}

		}
	}

	//! 開閉状態を切り替える
	public bool Open(){
		// Opening enables the parts at once. Closing only flips the flag, so UpdateSpriteClose
		// animates down and then hides the parts.
		if (openFlag == false) {
			openFlag = true;
			for(int i = 0, cnt = gearComponentList.Count; i < cnt; ++i){
				if(gearComponentList[i] == null)	continue;
				if( gearComponentList[i].activeChange &&
				    gearComponentList[i].target != null){
						gearComponentList[i].target.gameObject.SetActive (true);
				}
			}
			if(fillter != null)	fillter.SetActive (true);
		} else {
			openFlag = false;
			if(fillter != null)	fillter.SetActive (false);
		}
		// Returns the new state, so it is true after opening.
		return openFlag;
	}

	//! 閉じた状態にする
	void Close(){
		// Clears the flag without hiding the filter, unlike the closing branch of Open.
		openFlag = false;
	}

	//! 初期状態にする
	void SetInitSprite(){
		alpha = 0;
		for(int i = 0, cnt = gearComponentList.Count; i < cnt; ++i){
			if(gearComponentList[i] == null)	continue;
			if(gearComponentList[i].target != null)	gearComponentList[i].target.transform.localPosition 	= Vector3.zero;
			if( gearComponentList[i].activeChange &&
			    gearComponentList[i].target != null){
					gearComponentList[i].target.gameObject.SetActive (false);
			}

			if(gearComponentList[i].sprite != null)			gearComponentList[i].sprite.alpha  				= 0;
			if(gearComponentList[i].spriteSub != null)		gearComponentList[i].spriteSub.alpha  			= 0;
			if(gearComponentList[i].label != null)			gearComponentList[i].label.alpha  				= 0;
		}
	}
}
