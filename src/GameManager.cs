/*
 * Drives the game screen. Start sets the stage label and result logo, registers the block-release
 * bonus and resets the score. Each frame the back key opens or closes the pause menu. Opening the
 * menu also calls Stop, which halts the blocks and the time gauge, and StopFinish restores them.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {
	
	public BlockManager blockManager; 
	public ResultWindow resultWindow;
	public UILabel stageNoLabel;
	public UILabel stageNoLabel2;
	public MessageWindow menuWindow;
	public HelpManager helpManager;
	

	[HideInInspector]
	public bool resultFlag = false;

	/// <summary>
	/// Holds the time gauge's stop state, saved by Stop and restored by StopFinish. Calling
	/// StopFinish without a prior Stop sets the gauge to running.
	/// </summary>
	bool timeStopTemp;

	public TimeGauge timeGauge;
	public UILabel timeInfLabel;
	
	public Score score;
	public Effect effect;

	private int skipFrame = 0;
	private readonly int SkipFrame = 5;
	public float timeBonus = 0.175f;

	// Use this for initialization
	void Start () {
		InitWindow();
		InitBlockReleaseBonus();

		MainManager.instance.OpenInformationDialog(1);
	}
	
	protected void Init() {
		InitBlockManager();
		InitWindow();
	}
	
	// Update is called once per frame
	protected void Update () {
		
		UpdateMenuWindow();
	}

	void InitBlockManager() {
		blockManager.Init();

	}
	
	public UISprite resultLogo;

	void InitWindow() {
		resultWindow.InitOpenAnimation();
		resultLogo.gameObject.SetActive(true);
		resultLogo.alpha = 0;
		
		if (StageModeManager.BattleFlag || StageModeManager.GuildFlag) {
			stageNoLabel.text = string.Empty;
		} else if (StageData.EndlessEventFlag) {
			stageNoLabel.text = "Event";
		} else {
			stageNoLabel.text = "Stage" + WorldManager.GetStageNumber();
			stageNoLabel2.text = "Stage " + WorldManager.GetStageNumber();
		}
	}
	
	protected void Stop() {
		// Battle mode never pauses.
		if (StageModeManager.BattleFlag)	return;

		blockManager.stopFlag = true;
		
		timeStopTemp = timeGauge.stop;
		timeGauge.stop = true;
	}
	
	protected void StopFinish() {
		blockManager.stopFlag = false;
		timeGauge.stop = timeStopTemp;
	}

	void InitBlockReleaseBonus() {

		// Removing the handler first keeps it registered only once if this runs again.
		blockManager.blockReleaseFuncs.Remove(BlockReleaseBonus);
		blockManager.blockReleaseFuncs.Add(BlockReleaseBonus);
		
		score.currentValue = 0;
		timeGauge.stop = true;
	}
	
	void BlockReleaseBonus() {
		// Adds release score times combo count, so 100 at combo 3 adds 300. The running total is
		// then passed to score-locked doors.
		score.currentValue += blockManager.releaseScore * blockManager.comboCount;

		if (!StageModeManager.BattleFlag) {
			effect.TweenEffect(blockManager.comboCount);
		}

		blockManager.BreakDoor(null, score.currentValue, LockDoor.LockType.Score);

	}

	void UpdateMenuWindow() {

		if ((menuWindow.endMyFillter != null) && (menuWindow.endMyFillter.activeSelf)) {
			// While the filter is shown, the back key is ignored and the five-frame cooldown keeps
			// restarting.
			skipFrame = SkipFrame;
			return;
		}

		if (skipFrame > 0) {
			skipFrame--;
			return;
		}

		if (Input.GetKeyDown(KeyCode.Escape)) {

			// The cooldown stops one key press from both closing and reopening a window.
			skipFrame = SkipFrame;

			if (!resultWindow.gameObject.activeSelf) {
				if (!resultFlag) 
				{
					// Order of precedence: close the help paper, else close the menu, else open
					// the menu and pause if blocks aren't already stopped.
					if ((helpManager != null) && (helpManager.helpPaper != null) &&  helpManager.helpPaper.activeSelf) {
						helpManager.EndPaper();
					} else if (menuWindow.openFlag) {
						menuWindow.Close();
					} else if(!blockManager.stopFlag) {
						menuWindow.Open();
						Stop();
					}
				}
			}
		}
	}

}
