/*
 * Exposes Friday stage data that shares the Sunday stage array, with the stage count derived from
 * that array's per-stage width.
 */
using UnityEngine;

/// <summary>
/// 金曜のステージのステージデータ(StageData.data と同じ形式)
/// </summary>
public class FridayEventStageData : MonoBehaviour
{
	public static int worldNumber;

	public static int stageNumber;

	// 面は日曜のステージと同じ
	public static readonly string[] data = SundayEventStageData.data;

	public static int stageTotal
	{
		get
		{
			return data.Length / (int)StageData.DataOffset.Total;
		}
	}
}
