using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ステージマップのアイコンの一覧
/// </summary>
public class StageIconManager : MonoBehaviour
{
	// ステージアイコン
	public List<StageIcon> stageIconList = new List<StageIcon>();

	/// <summary>
	/// アイコンを一覧の指定の位置に入れる
	/// </summary>
	public void SetStageIcon(int index, StageIcon stageIcon)
	{
		if (index < 0)
		{
			return;
		}
		while (stageIconList.Count <= index)
		{
			stageIconList.Add(null);
		}
		stageIconList[index] = stageIcon;
	}

	/// <summary>
	/// アイコンを一覧の後ろに入れる
	/// </summary>
	public void AddStageIcon(StageIcon stageIcon)
	{
		if (!stageIconList.Contains(stageIcon))
		{
			stageIconList.Add(stageIcon);
		}
	}
}
