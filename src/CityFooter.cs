/*
 * Shows the player's life count and the time left until the next life every frame from SaveData.
 * StageStart loads the Stage scene when at least one life is held, and otherwise opens the no-life
 * window.
 */
using UnityEngine;

public class CityFooter : MonoBehaviour {
	// ライフ所持数
	[SerializeField]
	private UILabel lifeNumLabel;
	// ライフ回復までの時間
	[SerializeField]
	private UILabel lifeTimeLabel;
	
	void Start () {
	}
	
	void Update () {
		if (SaveData.instance == null){
			return; // リセット等で始めてこない場合あり
		}

		// ライフ所持数
		if (SaveData.instance.data.chancePoint > 0) {
			this.lifeNumLabel.text = SaveData.instance.data.chancePoint.ToString();
		} else {
			// Zero or negative counts both display as "0".
			this.lifeNumLabel.text = "0";
		}
		
		// ライフ所持数が５（最大数）
		if( SaveData.instance.data.chancePoint >= 5 ){
			// Five or more lives show FULL instead of a countdown.
			this.lifeTimeLabel.text = "FULL";

		} 
		// ライフ所持数が５未満
		else {
			// ライフ回復までの時間
			string addChanceTimerString = string.Empty;
			// The timer is split into two-digit minutes and seconds, e.g. 125.7 truncates to 125,
			// giving "02:05".
			addChanceTimerString += ( (int) SaveData.instance.data.addChanceTimer / 60 ).ToString("00");
			addChanceTimerString +=  ":";
			addChanceTimerString += ( (int) SaveData.instance.data.addChanceTimer % 60 ).ToString("00");
			this.lifeTimeLabel.text = addChanceTimerString;
		}
	}

	/// <summary>
	/// ステージ開始
	/// </summary>
	public void StageStart() {
		// Instance wrapper so a UI event can reach the static logic.
		StageStartStatic();
	}
	
	/// <summary>
	/// ステージ開始
	/// </summary>
	public static void StageStartStatic() {
		// ライフ所持数が未所持
		if (SaveData.instance.data.chancePoint <= 0) {
			// ライフ不足のウインドウを表示
			if (CageWindowManager.Instance != null) {
				// With no life nothing is loaded, and the window opens only if its manager exists.
				CageWindowManager.Instance.OpenNoLifeWindow();
			}
		}
		// ステージ遷移
		else {
			// チュートリアル終了をセーブしておく。（ロードされる前に次へのフラグを立てておく。）
			CityTutorial.SetData (CityTutorial.Place.PuzzleHelp, false);

			// 遷移
			SceneManager2.instance.Load("Stage");
		}
	}
}
