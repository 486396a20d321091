using System.Collections.Generic;
using UnityEngine;

public partial class StageData : MonoBehaviour
{
	private static bool endlessEventFlag;

	private static bool oldMapEventFlag;

	public static int stageNumber;

	public static int worldNumber;

	public static bool NotUpdateFlag;

	public static bool OldMapFlag;

	public static readonly string[,] line;

	public static string[] endlessEventStageData;

	public static readonly string[] data;

	public static List<StageData.TutorialStageData> tutorialStageData;

	public static string[] CreateEventStageData;

	public static string[] TryStageData;
}
