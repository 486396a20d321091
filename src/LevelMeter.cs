/*
 * Shows the player level and a fill bar for progress toward the next level, counted in stars
 * earned beyond the current level's star threshold. Init reads the save data and sets the bar at
 * once. AddHaveStar moves a target ratio, and Update then steps the shown ratio toward it over
 * RatioFrame frames. Passing 1 counts as a level-up and plays the heart particles. callMethod is
 * invoked when the target is reached or the level becomes max.
 */
using UnityEngine;

/// <summary>
/// レベルの経験値バー表示
/// </summary>
public class LevelMeter : MonoBehaviour 
{
	public UILabel levelNumLabel;
	public UILabel levelMaxLabel;
	public UISprite levelMeter;
	public ParticleSystem heartParticle;
	public CallMethod callMethod;
	public bool notStart;
	public bool maxStart;
	private int haveStar = -1;
	private int haveStarPlus = -1;
	private int needStar = -1;
	private float ratio;
	private float ratioPlus;
	private float ratioSpeed;
	/// <summary>
	/// Number of frames the bar takes to close the gap to a new target. At 60 frames a second this
	/// is 0.75 seconds.
	/// </summary>
	private const int RatioFrame = 45;

	void Start()
	{
		//まだ商店開放していないのでvisitマイページでは非表示
		if (VisitManager.VisitMode) gameObject.SetActive(false);
		if (notStart) return;
		Init();
	}

	public void Init()
	{
		levelNumLabel.text = SaveData.instance.data.level.ToString();
		ratio = 0f;

		maxStart = SaveData.instance.levelMax;

		//レベル最大
		if (SaveData.instance.levelMax)
		{
			levelMeter.fillAmount = 1f;
			levelMaxLabel.gameObject.SetActive(true);
			levelMaxLabel.text = "MAX";
		}
		else
		{
			//現在のレベルと次のレベル必要星情報あり
			string stageInfo = string.Empty;

			if (SaveData.instance.currentLevel != null && 
			    SaveData.instance.nextLevel != null)
			{
				// レベルアップで使用する持っている星の数
				haveStar = WorldManager.getStageStarsNumAll() - SaveData.instance.currentLevel.star;
				// レベルアップで必要な星の数
				needStar = SaveData.instance.nextLevel.star - SaveData.instance.currentLevel.star;
				haveStarPlus = haveStar;

				// A need of zero or less keeps ratio at 0 and avoids division by zero. For
				// example, 30 stars above the current threshold with 120 needed gives 0.25.
				if (needStar > 0)
				{
					ratio = (float)haveStar / (float)needStar;
				}
			}

			levelMeter.fillAmount = ratio;
			levelMaxLabel.text = stageInfo;
		}


		ratioPlus = ratio;
	}
	
	void Update()
	{
		if (ratio != ratioPlus)
		{
			ratio += ratioSpeed;

			//レベルアップの場合
			if (ratio >= 1f)
			{
				// Subtracting 1 from both values keeps the remaining distance after a level-up.
				// For example, ratio 1.1 heading to 1.3 becomes 0.1 heading to 0.3.
				ratio --;
				ratioPlus --;
				levelNumLabel.text = SaveData.instance.data.level.ToString();
				heartParticle.gameObject.SetActive(true);
				heartParticle.Play();

				//レベルMaxになったかチェック
				if (LevelMaxCheck()) return;
			}

			// Clamps the overshoot of the last step and fires the callback. Once ratio equals
			// ratioPlus, Update stops moving, so the callback runs once per arrival.
			if (ratio >= ratioPlus)
			{
				ratio = ratioPlus;
				if (callMethod != null) callMethod.Call();
			}

			levelMeter.fillAmount = ratio;
		}
	}

	/// <summary>
	/// レベルMaxになったかチェックする
	/// </summary>
	/// <returns><c>true</c> レベルMaxです<c>false</c> maxではない</returns>
	private bool LevelMaxCheck()
	{
		if (SaveData.instance.levelMax)
		{
			Init();
			if (callMethod != null) callMethod.Call();
			return true;
		}
		return false;
	}

	/// <summary>
	/// 星の取得数の変更
	/// </summary>
	/// <param name="add">現在の星の数に足す数にゃ</param>
	public void AddHaveStar(int add)
	{
		// A meter that started at max level tracks no ratio, so only the max check runs.
		if (maxStart)
		{
			if (LevelMaxCheck()) return;
		}
		else
		{
			haveStarPlus += add;
			
			// For example, 30 held, 120 needed and 15 added gives a target of 0.375. From ratio
			// 0.25 each frame then adds 0.125 / 45.
			ratioPlus = (float)haveStarPlus / (float)needStar;
			//1秒を60フレ演算だとして何フレで1になるか指定
			ratioSpeed = (ratioPlus - ratio) / RatioFrame;
		}
	}
}
