using UnityEngine;

/// <summary>
/// ウィークリーイベントのランキング
/// </summary>
public class WeeklyEventRankingManager : MonoBehaviour
{
	// 開催中のイベントのID
	public static int EventId = -1;
}
