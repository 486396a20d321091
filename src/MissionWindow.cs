/*
 * Open first returns without showing anything when the endless revival event flag is set, or when
 * the current stage number is in one of the two skip lists and is greater than the number of saved
 * star entries for that mode. For example, stage 5 with 4 entries in stageStars stops here, while
 * 5 or more entries lets it continue. Otherwise it appends one localized line per objective the
 * stage has to whatever text the window already holds, putting a newline before each line after
 * the first. The time-limit line gets a [FF0000] color tag. The window opens only if the text is
 * non-empty. Update then clears openFlag once the timer reaches closeTime.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ミッションウィンドウ
/// </summary>
public class MissionWindow : MonoBehaviour {

	// 表示時間
	private const float closeTime = 2.0f;

	// メッセージウィンドウ
	public MessageWindow window;

	// ブロック管理
	public BlockManager blockManager;

	// ステージモードマネージャー
	public StageModeManager stageModeManager;

	// 詳細表示用ボスラベル
	public UILabel bossLabel;

	// 表示時間タイマー
	private float timer;

	// チュートリアルの出ないステージ一覧（ステージ番号で指定）
	private readonly List<int> TutorialStageList = new List<int> () {

		1
		, 2
		, 3
		, 4
		, 5
		, 6
		, 7
		, 8
		, 10
		, 34 // 34「星の操作」1-4-10攻略
		, 314 // 314「近いゴールにご用心」3-1-14攻略
		, 358 // 358「食防間に合わない」3-5-8攻略

	};

	// チュートリアルの出ないステージ一覧（ステージ番号で指定）
	private readonly List<int> TutorialDifficultStageList = new List<int> () {

		1

	};

	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// ミッションウィンドウを開く。
	/// </summary>
	public void Open () {

		// エンドレス版の復活イベントの場合
		if (StageData.EndlessEventFlag) {

			// 処理を終了する
			return;

		}

		// ステージ番号を取得
		int stageNumber = WorldManager.GetStageNumber ();

		// ループ開始
		for (int i = 0, count = this.TutorialStageList.Count; i < count; i++) {

			// チュートリアルの出ないステージに該当した場合
			if (this.TutorialStageList [i] == stageNumber) {

				// そのステージより1つ前を読んでいた場合
				if (this.TutorialStageList [i] > SaveData.instance.data.stageStars.Count) {

					// 処理を終了する
					return;

				}

			}

		}


		// ステージ番号を取得
		stageNumber = WorldManager.GetStageNumber ();

		// ループ開始
		for (int i = 0, count = this.TutorialDifficultStageList.Count; i < count; i++) {

			// チュートリアルの出ないステージに該当した場合
			if (this.TutorialDifficultStageList [i] == stageNumber) {

				// そのステージより1つ前を読んでいた場合
				if (this.TutorialDifficultStageList [i] > SaveData.instance.stageStarsData.difficult.Count) {

					// 処理を終了する
					return;

				}

			}

		}


		// お皿があった場合
		if(blockManager.plateTotal > 0){

			// 文字列追加
			window.text += LocalizationCustom.Get ("366", LocalizationCustom.LocalizeType.Normal);

		}

		// クリアブロックがあった場合
		if(blockManager.clearBlockExist > 0){

			// 文字が空でない場合
			if(!string.IsNullOrEmpty(window.text)){

				// 改行
				window.text += "\n";

			}

			// 文字列追加
			window.text += LocalizationCustom.Get ("367", LocalizationCustom.LocalizeType.Normal);

		}

		// 敵がいた場合
		if(blockManager.enemyTotal > 0){

			// 文字が空でない場合
			if(!string.IsNullOrEmpty(window.text)){

				// 改行
				window.text += "\n";

			}

			// 文字列追加
			window.text += LocalizationCustom.Get ("368", LocalizationCustom.LocalizeType.Normal);

		}

		// 花びらを取らなければならなかった場合
		if(blockManager.flowerNeed > 0){

			// 文字が空でない場合
			if(!string.IsNullOrEmpty(window.text)){

				// 改行
				window.text += "\n";

			}

			// 文字列追加
			if(stageModeManager.ColorFlower){

				// 文字列追加
				window.text += LocalizationCustom.Get ("670", LocalizationCustom.LocalizeType.Normal);

			}else{

				// 文字列追加
				window.text += LocalizationCustom.Get ("369", LocalizationCustom.LocalizeType.Normal);

			}

		}

		// リボンがあった場合
		if(blockManager.ribbonTotal > 0){

			// 文字が空でない場合
			if(!string.IsNullOrEmpty(window.text)){

				// 改行
				window.text += "\n";

			}

			// 文字列追加
			window.text += LocalizationCustom.Get ("370", LocalizationCustom.LocalizeType.Normal);

		}

		// クルクルプレートがあった場合
		if(blockManager.loopPlateTotal > 0){

			// 文字が空でない場合
			if(!string.IsNullOrEmpty(window.text)){

				// 改行
				window.text += "\n";

			}

			// 文字列追加
			window.text += LocalizationCustom.Get ("371", LocalizationCustom.LocalizeType.Normal);

		}

		// クローバーを取らなければならなかった場合
		if(blockManager.cloverNeed > 0){

			// 文字が空でない場合
			if(!string.IsNullOrEmpty(window.text)){

				// 改行
				window.text += "\n";

			}

			// 文字列追加
			window.text += LocalizationCustom.Get ("667", LocalizationCustom.LocalizeType.Normal);

		}

		// 全部のカラーの残り個数を合計
		int colorRestTotal = 0;
		// Adds up every color's remaining count, so the color line appears if any single color
		// still has pieces left. For example, [0, 3, 2] totals 5 and adds message 372. An empty
		// list totals 0 and adds nothing.
		for(int i=0; i<stageModeManager.colorRestTotals.Count; i++){

			// 各カラーの残り個数を加算
			colorRestTotal += stageModeManager.colorRestTotals[i];

		}

		// 残りカラーがあった場合
		if(colorRestTotal>0){

			// 文字が空でない場合
			if(!string.IsNullOrEmpty(window.text)){

				// 改行
				window.text += "\n";

			}

			// 文字列追加
			window.text += LocalizationCustom.Get ("372", LocalizationCustom.LocalizeType.Normal);

		}

		// 目標スコアがあった場合
		if(stageModeManager.scoreStar1 > 0){

			// 文字が空でない場合
			if(!string.IsNullOrEmpty(window.text)){

				// 改行
				window.text += "\n";

			}

			// 文字列追加
			window.text += LocalizationCustom.Get ("373", LocalizationCustom.LocalizeType.Normal);

		}

		// タイムゲージが0より大きかった場合
		if (stageModeManager.timeGauge.maxTime>0.0f) {

			// 文字が空でない場合
			if (!string.IsNullOrEmpty (window.text)) {

				// 改行
				window.text += "\n";

			}

			// 文字列追加
			window.text += "[FF0000]" + LocalizationCustom.Get ("374", LocalizationCustom.LocalizeType.Normal);

		}

		// 文字が空でない場合
		if(!string.IsNullOrEmpty(window.text)){

			// 表示時間タイマーを初期化
			this.timer = 0.0f;

			// ウィンドウを開く
			window.Open ();

		}

	}

	// Update is called once per frame
	void Update () {

		// 表示時間タイマー
		this.timer += Time.deltaTime;
		// The timer keeps growing every frame, even while the window is closed. Open resets it to
		// zero, so the 2-second countdown starts from the moment the window opens. At 60 fps,
		// deltaTime is about 0.0167, so this fires after roughly 120 frames. The window is closed
		// by clearing openFlag rather than by calling a close method.
		if(this.window.openFlag && this.timer>=MissionWindow.closeTime){

			// フラグ変更で閉じる
			this.window.openFlag = false;

		}

	}

}
