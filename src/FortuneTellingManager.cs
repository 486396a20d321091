/*
 * Runs a paid fortune draw that grants one of four timed bonuses, then starts a cooldown. Open
 * shows either the ready window or the timer window, depending on whether the saved cooldown has
 * reached zero. StartAnimation checks the coin cost and plays the draw animation.
 * CheckAnimatorInfo then charges the coins, rolls the type, sets the effect and cooldown timers,
 * reports mission progress and shows the result. Update keeps the building animation, the timer
 * labels and the gauges in step with the saved timers, and reopens the window when the cooldown
 * runs out. All state lives in SaveData.instance.data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FortuneTellingManager : MonoBehaviour {

	public enum Type {
		None = 0,
		Money,
		Work,
		Love,
		Study
	}

	public const int RiseMoney = 200;
	public const int RiseWork = 150;
	public const int RiseLove = 2;
	public const int RiseStudy = 2;

	/// <summary>
	/// Effect length in seconds: 10800, which is three hours.
	/// </summary>
	const int EffectTime = 60 * 60 * 3;
	/// <summary>
	/// Normal cooldown in seconds: 43200, which is twelve hours. Beginners get EffectTime instead.
	/// </summary>
	const int CoolTime = 60 * 60 * 12;

	/// <summary>
	/// Players at or below this level count as beginners and get the shorter cooldown.
	/// </summary>
	public const int UserLevel = 5;

	/// <summary>
	/// Cost per player level. At level 3 a draw costs 150 coins.
	/// </summary>
	const int NeedCoin = 50;

	[SerializeField]
	MessageWindow _readyWindow;

	[SerializeField]
	UILabel _needCoinLael;

	[SerializeField]
	BuyDiamondWindow _buyDiamondWindow;

	[SerializeField]
	MessageWindow _animationWindow;

	[SerializeField]
	Animator _animator;

	bool _skipAnimation;

	[SerializeField]
	MessageWindow _resultWindow;

	[SerializeField]
	GameObject[] _resultEffectObjects;

	[SerializeField]
	MessageWindow _timerWindow;

	[SerializeField]
	UILabel _waitTimeLabel;

	[SerializeField]
	UISprite _waitTimeGauge;

	[SerializeField]
	UILabel _effectTimeLabel;

	[SerializeField]
	UISprite _effectTimeGauge;

	[SerializeField]
	GameObject[] _timerEffectObjects;

	[SerializeField]
	GameObject _effectObject;

	[SerializeField]
	GameObject _noneEffectObject;

	/// <summary>
	/// Set while the ready or timer window is shown, so Update can reopen it when the cooldown
	/// expires.
	/// </summary>
	bool _openFirstWindow;

	/// <summary>
	/// Cooldown value from the previous frame, used to detect when it crosses to zero.
	/// </summary>
	float _oldCoolTime;

	[SerializeField]
	MessageWindow _effectWindow;
	[SerializeField]
	GameObject[] _effectEffectObjects;

	[SerializeField]
	Animator _buildingAnimator;

	[SerializeField]
	GameObject _readyBeginnerObject;

	[SerializeField]
	GameObject _timeBeginnerObject;

	[SerializeField]
	GameObject _timeNormalObject;

	bool CheckBeginner () {
		return SaveData.instance.GetCurrentLevelNum() <= UserLevel;
	}

	public void Open() {
		if( PostManager.VisitMode == true)
			return;

		if (SaveData.instance.data.tutorial < 21)
			return;

		_openFirstWindow = true;

		// Opening the window clears this flag, so OpenEffect stops sending the player here.
		SaveData.instance.data.FortuneTellingFlag = false;

		bool isOpen = SaveData.instance.data.fortuneTellingCoolTime <= 0;

		_readyWindow.openFlag = isOpen;
		_timerWindow.openFlag = !isOpen;

		_needCoinLael.text = ( NeedCoin * SaveData.instance.GetCurrentLevelNum() ).ToString();

		_readyBeginnerObject.SetActive(CheckBeginner());
	}

	public void CloseFirstWindow() {
		_openFirstWindow = false;
		_readyWindow.openFlag = false;
		_timerWindow.openFlag = false;
	}

	void Update() {

		if(_buildingAnimator != null ) {

			string animeName = SaveData.instance.data.fortuneTellingCoolTime <= 0 ? "On" : "Off";

			if( _buildingAnimator.GetCurrentAnimatorStateInfo(0).IsName(animeName) == false ) {
				_buildingAnimator.Play(animeName);
			}

		}

		if( _timerWindow.gameObject.activeSelf == true ) {

			_waitTimeLabel.text = SaveData.TimeConvertToString( (int)SaveData.instance.data.fortuneTellingCoolTime );
			// The gauge fills as the cooldown elapses. With a max of 43200 and 10800 left, it
			// shows 0.75.
			_waitTimeGauge.fillAmount = 1.0f - SaveData.instance.data.fortuneTellingCoolTime / SaveData.instance.data.fortuneTellingCoolMaxTime;

			_effectTimeLabel.text = SaveData.TimeConvertToString( (int)SaveData.instance.data.fortuneTellingTime );
			_effectTimeGauge.fillAmount = SaveData.instance.data.fortuneTellingTime / EffectTime;

			for( int i = 0, iMax = _timerEffectObjects.Length; i < iMax; i++) {

				// Effect objects are ordered by type. Index 0 matches Money (1), and so on up to
				// Study (4).
				_timerEffectObjects[i].SetActive( ( i + 1 ) == (int)SaveData.instance.GetFortuneTellingType() );

			}

			_effectObject.SetActive( (int)SaveData.instance.GetFortuneTellingType() > 0 );
			_noneEffectObject.SetActive( SaveData.instance.GetFortuneTellingType() == Type.None );

			// Beginner cooldowns are set equal to EffectTime, so this equality identifies them.
			bool isBeginnerTime = (int)SaveData.instance.data.fortuneTellingCoolMaxTime == EffectTime;
			_timeBeginnerObject.SetActive( isBeginnerTime );
			_timeNormalObject.SetActive( !isBeginnerTime );

		}

		if ( _openFirstWindow == true ) {
			// Reopens the window when the cooldown crosses from positive to zero, so the ready
			// window replaces the timer.
			if (_oldCoolTime > 0 && SaveData.instance.data.fortuneTellingCoolTime <= 0) {
				Open ();
			}

			_oldCoolTime = SaveData.instance.data.fortuneTellingCoolTime;
		}
	}

	public void StartAnimation() {

		// Only checks the balance here. The coins are deducted after the animation ends.
		if(_buyDiamondWindow.CheckCurrency(true, BuyDiamondButton.CurrencyType.Coin, NeedCoin * SaveData.instance.GetCurrentLevelNum() ) == false )
			return;

		
		_openFirstWindow = false;
		_readyWindow.openFlag = false;
		_animationWindow.openFlag = true;
		_skipAnimation = false;

		StartCoroutine(CheckAnimatorInfo());
	}

	IEnumerator CheckAnimatorInfo() {

		// Waits one frame so the animator state is read after the animation window has opened.
		yield return null;

		while(true) {

			AnimatorStateInfo state = _animator.GetCurrentAnimatorStateInfo(0);

			if( state.normalizedTime >= 1.0f || _skipAnimation == true ) {
				break;
			}

			yield return null;

		}

		SaveData.instance.data.coinNum -= NeedCoin * SaveData.instance.GetCurrentLevelNum();
		DailyMissionManager.AddMissionProgress(DailyMissionManager.MissionType.UseCoin, NeedCoin * SaveData.instance.GetCurrentLevelNum());

		// The integer Random.Range excludes its upper bound, giving 0 to 3. Adding 1 maps this
		// onto Money through Study and never produces None.
		SaveData.instance.data.fortuneTellingType = Random.Range(0, 4) + 1;
		SaveData.instance.data.fortuneTellingTime = EffectTime;

		if( CheckBeginner() == true ) {
			SaveData.instance.data.fortuneTellingCoolTime = EffectTime;    
		} else {
			SaveData.instance.data.fortuneTellingCoolTime = CoolTime;
		}

		// Stores the starting cooldown, which Update uses for the gauge ratio and the beginner
		// check.
		SaveData.instance.data.fortuneTellingCoolMaxTime = SaveData.instance.data.fortuneTellingCoolTime;

		DailyMissionManager.AddMissionProgress(DailyMissionManager.MissionType.FortuneTelling, 1);
		CityMissionManager.AddMissionProgress(CityMissionManager.MissionType.FortuneTelling, 1);

		// The balance before the draw is rebuilt by adding the cost back to the already-reduced
		// coin count.
		BuyDiamondWindow.SendUserItemsData(99, 
		                                   0, 
		                                   SaveData.instance.data.fortuneTellingType, 
		                                   0, 
		                                   0, 
		                                   0, 
		                                   NeedCoin * SaveData.instance.GetCurrentLevelNum(), 
		                                   SaveData.instance.data.coinNum + NeedCoin * SaveData.instance.GetCurrentLevelNum(), 
		                                   SaveData.instance.data.coinNum);

		for( int i = 0, iMax = _resultEffectObjects.Length; i < iMax; i++) {
			
			_resultEffectObjects[i].SetActive( ( i + 1 ) == (int)SaveData.instance.GetFortuneTellingType() );
			
		}

		_animationWindow.openFlag = false;
		_resultWindow.openFlag = true;

	}

	public void SkipAnimation() {
		_skipAnimation = true;
	}

	public void OpenEffect() {

		// While this flag is set, the draw window opens instead of the effect window.
		if( SaveData.instance.data.FortuneTellingFlag == true ) {
			Open();
			return;
		}

		_effectWindow.openFlag = true;
		
		for( int i = 0, iMax = _effectEffectObjects.Length; i < iMax; i++) {
			
			_effectEffectObjects[i].SetActive( ( i + 1 ) == (int)SaveData.instance.GetFortuneTellingType() );
			
		}

	}
}
