/*
 * Replaces the base back-button action. While NormalRankingFlag is set, a press closes the open
 * ranking's message window; otherwise the press does nothing.
 */
using UnityEngine;

/// <summary>
/// Androidのバックボタン（ランキング表示中はランキングを閉じる）
/// </summary>
public class AndroidBackButtonCustom : Cross.Android.AndroidBackButton
{
	/// <summary>
	/// 通常ランキングを表示中か（RankingManager が毎フレーム設定する）
	/// </summary>
	public static bool NormalRankingFlag = false;

	/// <summary>
	/// バックボタン押下
	/// </summary>
	protected override void Execute()
	{
		if (!NormalRankingFlag)
		{
			return;
		}

		RankingManager rankingManager = FindObjectOfType<RankingManager>();
		if (rankingManager != null && rankingManager.messageWindowPanel != null)
		{
			rankingManager.messageWindowPanel.Close();
		}
	}
}
