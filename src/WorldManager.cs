/*
 * Routes every stage, world and star lookup to the data for the world mode being played, keeping
 * the current and previous mode in static fields shared by the whole program. SetWorld changes the
 * mode and loads the stage select scene. After that, each getter and setter switches on worldMode
 * to reach one of the per-mode static data classes or one of SaveData's star lists. LoadStageData
 * fills empty star lists from the database, and SaveStarData later swaps in a new list and
 * persists it under the mode's numeric index. Endless event, try, create and not-update flags
 * override some lookups before the mode switch is consulted.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

//--------------------------------------------------------------------------------
// ワールドの管理
//--------------------------------------------------------------------------------
public class WorldManager : MonoBehaviour
{
	/// <summary>
	/// Each value's underlying number (Normal 0 through Friday 8) is the same index that
	/// SaveStarData passes to StageSave and LoadStageData passes to GetStageList for that mode.
	/// </summary>
	public enum Mode
	{
		Normal,							// 普通
		Difficult,						// ハード
		Event1,							// 天空イベント1
		Saturday_Sunday,				// 土曜
		Monday,							// 月曜
		Tuesday,						// 火曜
		Wednesday,						// 水曜
		Thursday,						// 木曜
		Friday,							// 金曜
	};

	// 旧名(WorldMode)での参照用 STAGE は通常ステージ
	public static class WorldMode
	{
		/// <summary>
		/// Both constants are Mode.Normal, so code written against either name resolves to the
		/// ordinary world.
		/// </summary>
		public const Mode Normal = Mode.Normal;
		public const Mode STAGE = Mode.Normal;
	}

	/// <summary>
	/// Process-wide state read by every getter and setter below; nothing here is per-instance, so
	/// changing worldMode redirects all later calls to another mode's data.
	/// </summary>
	public static Mode prevWorldMode = Mode.Normal;		// 前回プレイしたワールドのタイプ
    public static Mode worldMode = Mode.Normal;			// プレイしているワールドのタイプ
	/// <summary>
	/// InitDebugDevice marks the device as a debug user only if Global.deviceId equals one of the
	/// entries in this list.
	/// </summary>
	private static readonly System.Collections.Generic.List<string> debugDeviceIdList =
		new System.Collections.Generic.List<string>();
	/// <summary>
	/// Written by InitDebugDevice; stays false until it runs or when no entry matches.
	/// </summary>
	public static bool DebugUser = false;

	/// <summary>
	/// Because SetWorld first copies the current mode into prevWorldMode, two calls toggle between
	/// two modes: in Difficult after Normal, the first call returns to Normal and the second goes
	/// back to Difficult.
	/// </summary>
	public static void SetPrevWorld()
	{
		SetWorld(prevWorldMode);
	}

    public static void SetWorld(Mode mode)
    {
		// 天空フェーズ１だったらフラグを設定しておく
		if (mode == Mode.Event1) {
			StageData.OldMapEventFlag = true;
		}
		else{
			StageData.OldMapEventFlag = false;
		}
        // The old mode is copied before being overwritten; reversing these two lines would make
        // prevWorldMode equal the new mode.
        prevWorldMode = worldMode;
        worldMode = mode;

        // Every call, even one that sets the mode it already had, requests a load of the same
        // stage select scene.
        SceneManager2.instance.Load("StageSelect000");
    }

	// プレイ中のステージ星取得数の取得
	public static int getStageStarsNum()
	{
		int ret = 0;		// 星の数

		// Sums the saved per-stage star counts in the current mode's list, e.g. [3, 2, 0] gives 5.
		// An empty list gives 0, while -1 only comes from a worldMode outside the nine defined
		// values.
		switch (worldMode)
		{
			case Mode.Normal:
				for (int i = 0; i < SaveData.instance.data.stageStars.Count; i++)
				{
					ret += SaveData.instance.data.stageStars[i];
				}
				break;
				
			case Mode.Difficult:
				for (int i = 0; i < SaveData.instance.stageStarsData.difficult.Count; i++)
				{
					ret += SaveData.instance.stageStarsData.difficult[i];
				}
				break;

			case Mode.Saturday_Sunday:
				for (int i = 0; i < SaveData.instance.stageStarsData.saturday_sunday.Count; i++)
				{
					ret += SaveData.instance.stageStarsData.saturday_sunday[i];
				}
				break;
				
			case Mode.Monday:
				for (int i = 0; i < SaveData.instance.stageStarsData.monday.Count; i++)
				{
					ret += SaveData.instance.stageStarsData.monday[i];
				}
				break;
				
			case Mode.Tuesday:
				for (int i = 0; i < SaveData.instance.stageStarsData.tuesday.Count; i++)
				{
					ret += SaveData.instance.stageStarsData.tuesday[i];
				}
				break;
				
			case Mode.Wednesday:
				for (int i = 0; i < SaveData.instance.stageStarsData.wednesday.Count; i++)
				{
					ret += SaveData.instance.stageStarsData.wednesday[i];
				}
				break;
				
			case Mode.Thursday:
				for (int i = 0; i < SaveData.instance.stageStarsData.thursday.Count; i++)
				{
					ret += SaveData.instance.stageStarsData.thursday[i];
				}
				break;
				
			case Mode.Friday:
				for (int i = 0; i < SaveData.instance.stageStarsData.friday.Count; i++)
				{
					ret += SaveData.instance.stageStarsData.friday[i];
				}
				break;

			case Mode.Event1:
				for (int i = 0; i < SaveData.instance.stageStarsData.eventStage1.Count; i++)
				{
					ret += SaveData.instance.stageStarsData.eventStage1[i];
				}
				break;
				
			default:
				ret = -1;
				break;
		}

		return ret;
	}
	
	// 指定したステージ星取得数の取得
	public static int getStageStarsNum(WorldManager.Mode mode)
	{
		int ret = 0;		// 星の数

		// Same per-mode sums as the parameterless overload, but for any mode and without changing
		// worldMode, so callers can total another world's stars.
		switch (mode)
		{
			case Mode.Normal:
				for (int i = 0; i < SaveData.instance.data.stageStars.Count; i++)
				{
					ret += SaveData.instance.data.stageStars[i];
				}
				break;
				
			case Mode.Difficult:
				for (int i = 0; i < SaveData.instance.stageStarsData.difficult.Count; i++)
				{
					ret += SaveData.instance.stageStarsData.difficult[i];
				}
				break;
				
			case Mode.Saturday_Sunday:
				for (int i = 0; i < SaveData.instance.stageStarsData.saturday_sunday.Count; i++)
				{
					ret += SaveData.instance.stageStarsData.saturday_sunday[i];
				}
				break;
				
			case Mode.Monday:
				for (int i = 0; i < SaveData.instance.stageStarsData.monday.Count; i++)
				{
					ret += SaveData.instance.stageStarsData.monday[i];
				}
				break;
				
			case Mode.Tuesday:
				for (int i = 0; i < SaveData.instance.stageStarsData.tuesday.Count; i++)
				{
					ret += SaveData.instance.stageStarsData.tuesday[i];
				}
				break;
				
			case Mode.Wednesday:
				for (int i = 0; i < SaveData.instance.stageStarsData.wednesday.Count; i++)
				{
					ret += SaveData.instance.stageStarsData.wednesday[i];
				}
				break;
				
			case Mode.Thursday:
				for (int i = 0; i < SaveData.instance.stageStarsData.thursday.Count; i++)
				{
					ret += SaveData.instance.stageStarsData.thursday[i];
				}
				break;
				
			case Mode.Friday:
				for (int i = 0; i < SaveData.instance.stageStarsData.friday.Count; i++)
				{
					ret += SaveData.instance.stageStarsData.friday[i];
				}
				break;
				
			case Mode.Event1:
				for (int i = 0; i < SaveData.instance.stageStarsData.eventStage1.Count; i++)
				{
					ret += SaveData.instance.stageStarsData.eventStage1[i];
				}
				break;
				
			default:
				ret = -1;
				break;
		}
		
		return ret;
	}

	// 全ステージ星取得数の取得
	public static int getStageStarsNumAll()
	{
		int ret = 0;		// 星の数

		// Sums only the Normal list, giving the same value as getStageStarsNum(Mode.Normal).
		for (int i = 0; i < SaveData.instance.data.stageStars.Count; i++)
		{
			ret += SaveData.instance.data.stageStars[i];
		}
		return ret;
	}

	/// <summary>
	/// Replaces the current mode's star list with starDataTemp and asks SaveData.StageSave to
	/// persist it, passing the mode's index (0 for Normal up to 8 for Friday), the stage number and
	/// the star total. Returns true when saved or skipped, and false only for an undefined mode.
	/// </summary>
	public static bool SaveStarData(System.Collections.Generic.List<int> starDataTemp, int stageNumber, int starTotal)
	{
		// Under the not-update condition this returns true without storing anything; the skip does
		// not apply when the Event1 flag is set or the mode is Difficult. GetStageNumber tests the
		// same condition.
		if (StageData.NotUpdateFlag && !StageData.OldMapEventFlag && worldMode != Mode.Difficult)
		{
			return true;
		}

		switch (worldMode)
		{
			case Mode.Normal:
				// The old list is emptied before the reference is swapped, so any other holder of
				// the previous list, such as a result of GetStageStars, sees it empty; afterwards
				// the save data and the caller share starDataTemp.
				SaveData.instance.data.stageStars.Clear();
				SaveData.instance.data.stageStars = starDataTemp;
				SaveData.instance.StageSave(0, stageNumber, starTotal);

				return true;

			case Mode.Difficult:
				SaveData.instance.stageStarsData.difficult.Clear();
				SaveData.instance.stageStarsData.difficult = starDataTemp;
				SaveData.instance.StageSave(1, stageNumber, starTotal);

				return true;

			case Mode.Event1:
				SaveData.instance.stageStarsData.eventStage1.Clear();
				SaveData.instance.stageStarsData.eventStage1 = starDataTemp;
				SaveData.instance.StageSave(2, stageNumber, starTotal);

				return true;
				
			case Mode.Saturday_Sunday:
				SaveData.instance.stageStarsData.saturday_sunday.Clear();
				SaveData.instance.stageStarsData.saturday_sunday = starDataTemp;
				SaveData.instance.StageSave(3, stageNumber, starTotal);

				return true;
				
			case Mode.Monday:
				SaveData.instance.stageStarsData.monday.Clear();
				SaveData.instance.stageStarsData.monday = starDataTemp;
				SaveData.instance.StageSave(4, stageNumber, starTotal);

				return true;
				
			case Mode.Tuesday:
				SaveData.instance.stageStarsData.tuesday.Clear();
				SaveData.instance.stageStarsData.tuesday = starDataTemp;
				SaveData.instance.StageSave(5, stageNumber, starTotal);

				return true;
				
			case Mode.Wednesday:
				SaveData.instance.stageStarsData.wednesday.Clear();
				SaveData.instance.stageStarsData.wednesday = starDataTemp;
				SaveData.instance.StageSave(6, stageNumber, starTotal);
				
				return true;
				
			case Mode.Thursday:
				SaveData.instance.stageStarsData.thursday.Clear();
				SaveData.instance.stageStarsData.thursday = starDataTemp;
				SaveData.instance.StageSave(7, stageNumber, starTotal);
				
				return true;
				
			case Mode.Friday:
				SaveData.instance.stageStarsData.friday.Clear();
				SaveData.instance.stageStarsData.friday = starDataTemp;
				SaveData.instance.StageSave(8, stageNumber, starTotal);

				return true;

			default:
				return false;
		}

	}

	/// <summary>
	/// Seeds each of the nine star lists from the database rows that GetStageList returns for that
	/// mode's index, copying each row's Stage_Data in row order. The query runs for every index,
	/// but its rows are used only when the matching list is empty.
	/// </summary>
	public static void LoadStageData()
	{
		System.Collections.Generic.List<Tbl_Stage> stageList = null;

		//--------------------------------------------------------------------------------
		// DBからデータ取得
		//--------------------------------------------------------------------------------
		stageList = SaveData.instance.oRMAccess.GetStageList(0);

		// Count < 1 means the list is empty; a list with even one entry keeps its values and the
		// fetched rows are ignored.
		if (SaveData.instance.data.stageStars.Count < 1)
		{
		    for (int i = 0; i < stageList.Count; i++)
			{
				SaveData.instance.data.stageStars.Add(stageList[i].Stage_Data);
			}
		}

		//--------------------------------------------------------------------------------
		// DBからデータ取得
		//--------------------------------------------------------------------------------
		stageList = SaveData.instance.oRMAccess.GetStageList(1);

		if (SaveData.instance.stageStarsData.difficult.Count < 1)
		{
		    for (int i = 0; i < stageList.Count; i++)
			{
				SaveData.instance.stageStarsData.difficult.Add(stageList[i].Stage_Data);
			}
		}

		//--------------------------------------------------------------------------------
		// DBからデータ取得
		//--------------------------------------------------------------------------------
		stageList = SaveData.instance.oRMAccess.GetStageList(2);

		if (SaveData.instance.stageStarsData.eventStage1.Count < 1)
		{
		    for (int i = 0; i < stageList.Count; i++)
			{
				SaveData.instance.stageStarsData.eventStage1.Add(stageList[i].Stage_Data);
			}
		}
		//--------------------------------------------------------------------------------
		// DBからデータ取得
		//--------------------------------------------------------------------------------
		stageList = SaveData.instance.oRMAccess.GetStageList(3);

		if (SaveData.instance.stageStarsData.saturday_sunday.Count < 1)
		{
		    for (int i = 0; i < stageList.Count; i++)
			{
				SaveData.instance.stageStarsData.saturday_sunday.Add(stageList[i].Stage_Data);
			}
		}
		//--------------------------------------------------------------------------------
		// DBからデータ取得
		//--------------------------------------------------------------------------------
		stageList = SaveData.instance.oRMAccess.GetStageList(4);

		if (SaveData.instance.stageStarsData.monday.Count < 1)
		{
		    for (int i = 0; i < stageList.Count; i++)
			{
				SaveData.instance.stageStarsData.monday.Add(stageList[i].Stage_Data);
			}
		}
		//--------------------------------------------------------------------------------
		// DBからデータ取得
		//--------------------------------------------------------------------------------
		stageList = SaveData.instance.oRMAccess.GetStageList(5);

		if (SaveData.instance.stageStarsData.tuesday.Count < 1)
		{
		    for (int i = 0; i < stageList.Count; i++)
			{
				SaveData.instance.stageStarsData.tuesday.Add(stageList[i].Stage_Data);
			}
		}
		//--------------------------------------------------------------------------------
		// DBからデータ取得
		//--------------------------------------------------------------------------------
		stageList = SaveData.instance.oRMAccess.GetStageList(6);

		if (SaveData.instance.stageStarsData.wednesday.Count < 1)
		{
		    for (int i = 0; i < stageList.Count; i++)
			{
				SaveData.instance.stageStarsData.wednesday.Add(stageList[i].Stage_Data);
			}
		}
		//--------------------------------------------------------------------------------
		// DBからデータ取得
		//--------------------------------------------------------------------------------
		stageList = SaveData.instance.oRMAccess.GetStageList(7);

		if (SaveData.instance.stageStarsData.thursday.Count < 1)
		{
		    for (int i = 0; i < stageList.Count; i++)
			{
				SaveData.instance.stageStarsData.thursday.Add(stageList[i].Stage_Data);
			}
		}
		//--------------------------------------------------------------------------------
		// DBからデータ取得
		//--------------------------------------------------------------------------------
		stageList = SaveData.instance.oRMAccess.GetStageList(8);

		if (SaveData.instance.stageStarsData.friday.Count < 1)
		{
		    for (int i = 0; i < stageList.Count; i++)
			{
				SaveData.instance.stageStarsData.friday.Add(stageList[i].Stage_Data);
			}
		}
	}

	/// <summary>
	/// Each mode keeps its world number in its own static data class, so reads here and writes in
	/// SetWorldNumber reach the class of whatever worldMode is at the time of the call; the mode
	/// must be chosen first.
	/// </summary>
	public static int GetWorldNumber()
	{
		switch (worldMode)
		{
			case Mode.Normal:				return StageData.worldNumber;
			case Mode.Difficult:			return DifficultStageData.worldNumber;
			case Mode.Saturday_Sunday:		return SundayEventStageData.worldNumber;
			case Mode.Monday:				return MondayEventStageData.worldNumber;
			case Mode.Tuesday:				return TuesdayEventStageData.worldNumber;
			case Mode.Wednesday:			return WednesdayEventStageData.worldNumber;
			case Mode.Thursday:				return ThursdayEventStageData.worldNumber;
			case Mode.Friday:				return FridayEventStageData.worldNumber;
			case Mode.Event1:				return Event1StageData.worldNumber;
			default:
				return -1;
		}
	}

	/// <summary>
	/// An undefined mode falls through to default and the value is dropped without error.
	/// </summary>
	public static void SetWorldNumber(int worldNumber)
	{
		switch (worldMode)
		{
			case Mode.Normal:
				StageData.worldNumber = worldNumber;
				break;
			case Mode.Difficult:
				DifficultStageData.worldNumber = worldNumber;
				break;
			case Mode.Saturday_Sunday:
				SundayEventStageData.worldNumber = worldNumber;
				break;
			case Mode.Monday:
				MondayEventStageData.worldNumber = worldNumber;
				break;
			case Mode.Tuesday:
				TuesdayEventStageData.worldNumber = worldNumber;
				break;
			case Mode.Wednesday:
				WednesdayEventStageData.worldNumber = worldNumber;
				break;
			case Mode.Thursday:
				ThursdayEventStageData.worldNumber = worldNumber;
				break;
			case Mode.Friday:
				FridayEventStageData.worldNumber = worldNumber;
				break;
			case Mode.Event1:
				Event1StageData.worldNumber = worldNumber;
				break;
			default:
				break;
		}
	}

	public static int GetStageNumber()
	{
		// Returns 1 rather than the stored number when the not-update condition from SaveStarData
		// holds, or when create or try mode is on.
		if ((StageData.NotUpdateFlag && !StageData.OldMapEventFlag && worldMode != Mode.Difficult) || StageModeManager.CreateFlag || StageModeManager.TryFlag)
		{
			return 1;
		}
		
		switch (worldMode)
		{
			case Mode.Normal:				return StageData.stageNumber;
			case Mode.Difficult:			return DifficultStageData.stageNumber;
			case Mode.Saturday_Sunday:		return SundayEventStageData.stageNumber;
			case Mode.Monday:				return MondayEventStageData.stageNumber;
			case Mode.Tuesday:				return TuesdayEventStageData.stageNumber;
			case Mode.Wednesday:			return WednesdayEventStageData.stageNumber;
			case Mode.Thursday:				return ThursdayEventStageData.stageNumber;
			case Mode.Friday:				return FridayEventStageData.stageNumber;
			case Mode.Event1:				return Event1StageData.stageNumber;
			default:
				return -1;
		}
	}

	/// <summary>
	/// Produces one number across all modes by adding a per-mode offset to the stored stage number:
	/// Normal +0, Difficult +2000, Monday +3000 through Friday +7000, Saturday_Sunday +8000, Event1
	/// +10000. For example, Tuesday stage 12 yields 4012.
	/// </summary>
	public static int GetStageNumberAsServer()
	{
		// Endless events ignore worldMode and use an event id instead. Battle and weekly events
		// both add 1000 and guild events add 3000; battle is checked before guild and guild before
		// weekly, so the first flag that is set decides.
		if (StageData.EndlessEventFlag)
		{
			if (StageModeManager.BattleFlag)
				return BattleEventRankingManager.EventId + 1000;

			if (StageModeManager.GuildFlag)
				return GuildEventRankingManager.EventId + 3000;

			if (StageModeManager.WeeklyEvent)
				return WeeklyEventRankingManager.EventId + 1000;

			return EventRankingManager.EventId;
		}

		switch (worldMode)
		{
			case Mode.Normal:				return StageData.stageNumber;
			case Mode.Difficult:			return DifficultStageData.stageNumber + 2000;
			case Mode.Saturday_Sunday:		return SundayEventStageData.stageNumber + 8000;
			case Mode.Monday:				return MondayEventStageData.stageNumber + 3000;
			case Mode.Tuesday:				return TuesdayEventStageData.stageNumber + 4000;
			case Mode.Wednesday:			return WednesdayEventStageData.stageNumber + 5000;
			case Mode.Thursday:				return ThursdayEventStageData.stageNumber + 6000;
			case Mode.Friday:				return FridayEventStageData.stageNumber + 7000;
			case Mode.Event1:				return Event1StageData.stageNumber + 10000;
			default:
				return -1;
		}
	}

	/// <summary>
	/// Chooses the flat string array for the session: endless event, try and create data take
	/// precedence in that order over the per-mode arrays, and Event1 reads through GetEventData. An
	/// undefined mode returns null.
	/// </summary>
	public static string[] GetStageData()
	{
		if (StageData.EndlessEventFlag)
		{
			return StageData.endlessEventStageData;
		}

		if (StageModeManager.TryFlag)
		{
			return StageData.TryStageData;
		}

		if (StageModeManager.CreateFlag)
		{
			return StageData.CreateEventStageData;
		}

		switch (worldMode)
		{
			case Mode.Normal:				return StageData.data;
			case Mode.Difficult:			return DifficultStageData.data;
			case Mode.Saturday_Sunday:		return SundayEventStageData.data;
			case Mode.Monday:				return MondayEventStageData.data;
			case Mode.Tuesday:				return TuesdayEventStageData.data;
			case Mode.Wednesday:			return WednesdayEventStageData.data;
			case Mode.Thursday:				return ThursdayEventStageData.data;
			case Mode.Friday:				return FridayEventStageData.data;
			case Mode.Event1:				return Event1StageData.GetEventData;
			default:
				return null;
		}
	}
	
	public static string GetStageData(int stageNumber, StageData.DataOffset offset)
	{
		// Treats each stage as a run of 17 entries: stage 3 with an offset whose value is 2 reads
		// index 3 * 17 + 2 = 53. A null array throws here, as does an index past the end.
		return GetStageData()[stageNumber * 17 + (int)offset];
	}

	/// <summary>
	/// Uses the same per-mode switch as GetStageNumber but without its early-return flags, so a
	/// value set here may read back as 1 while those flags hold.
	/// </summary>
	public static void SetStageNumber(int stageNumber)
	{
		switch (worldMode)
		{
			case Mode.Normal:
				StageData.stageNumber = stageNumber;
				break;
			case Mode.Difficult:
				DifficultStageData.stageNumber = stageNumber;
				break;
			case Mode.Saturday_Sunday:
				SundayEventStageData.stageNumber = stageNumber;
				break;
			case Mode.Monday:
				MondayEventStageData.stageNumber = stageNumber;
				break;
			case Mode.Tuesday:
				TuesdayEventStageData.stageNumber = stageNumber;
				break;
			case Mode.Wednesday:
				WednesdayEventStageData.stageNumber = stageNumber;
				break;
			case Mode.Thursday:
				ThursdayEventStageData.stageNumber = stageNumber;
				break;
			case Mode.Friday:
				FridayEventStageData.stageNumber = stageNumber;
				break;
			case Mode.Event1:
				Event1StageData.stageNumber = stageNumber;
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Returns the live list held by SaveData, not a copy, so edits change saved stars directly;
	/// SaveStarData later replaces this reference.
	/// </summary>
	public static System.Collections.Generic.List<int> GetStageStars()
	{
		switch (worldMode)
		{
			case Mode.Normal:				return SaveData.instance.data.stageStars;
			case Mode.Difficult:			return SaveData.instance.stageStarsData.difficult;
			case Mode.Saturday_Sunday:		return SaveData.instance.stageStarsData.saturday_sunday;
			case Mode.Monday:				return SaveData.instance.stageStarsData.monday;
			case Mode.Tuesday:				return SaveData.instance.stageStarsData.tuesday;
			case Mode.Wednesday:			return SaveData.instance.stageStarsData.wednesday;
			case Mode.Thursday:				return SaveData.instance.stageStarsData.thursday;
			case Mode.Friday:				return SaveData.instance.stageStarsData.friday;
			case Mode.Event1:				return SaveData.instance.stageStarsData.eventStage1;
			default:
				return null;
		}
	}
		
	/// <summary>
	/// Number of stored per-stage star entries for the current mode; -1 only for an undefined mode,
	/// which keeps it distinct from an empty list's 0.
	/// </summary>
	public static int GetStageStarsCount()
	{
		switch (worldMode)
		{
			case Mode.Normal:				return SaveData.instance.data.stageStars.Count;
			case Mode.Difficult:			return SaveData.instance.stageStarsData.difficult.Count;
			case Mode.Saturday_Sunday:		return SaveData.instance.stageStarsData.saturday_sunday.Count;
			case Mode.Monday:				return SaveData.instance.stageStarsData.monday.Count;
			case Mode.Tuesday:				return SaveData.instance.stageStarsData.tuesday.Count;
			case Mode.Wednesday:			return SaveData.instance.stageStarsData.wednesday.Count;
			case Mode.Thursday:				return SaveData.instance.stageStarsData.thursday.Count;
			case Mode.Friday:				return SaveData.instance.stageStarsData.friday.Count;
			case Mode.Event1:				return SaveData.instance.stageStarsData.eventStage1.Count;
			default:
				return -1;
		}
	}

	/// <summary>
	/// Same lookup for an explicit mode, leaving worldMode unchanged.
	/// </summary>
	public static int GetStageStarsCount(WorldManager.Mode mode)
	{
		switch (mode)
		{
			case Mode.Normal:				return SaveData.instance.data.stageStars.Count;
			case Mode.Difficult:			return SaveData.instance.stageStarsData.difficult.Count;
			case Mode.Saturday_Sunday:		return SaveData.instance.stageStarsData.saturday_sunday.Count;
			case Mode.Monday:				return SaveData.instance.stageStarsData.monday.Count;
			case Mode.Tuesday:				return SaveData.instance.stageStarsData.tuesday.Count;
			case Mode.Wednesday:			return SaveData.instance.stageStarsData.wednesday.Count;
			case Mode.Thursday:				return SaveData.instance.stageStarsData.thursday.Count;
			case Mode.Friday:				return SaveData.instance.stageStarsData.friday.Count;
			case Mode.Event1:				return SaveData.instance.stageStarsData.eventStage1.Count;
			default:
				return -1;
		}
	}

	//--------------------------------------------------------------------------------
	// ステージ名取得
	//--------------------------------------------------------------------------------
	public static string GetStageName()
	{
		// Returns a fixed name per mode; "error" marks an undefined mode.
		switch (worldMode)
		{
			case Mode.Normal:				return "Stage";
			case Mode.Difficult:			return "DifficultStage";
			case Mode.Saturday_Sunday:		return "SundayEventStage";
			case Mode.Monday:				return "MondayEventStage";
			case Mode.Tuesday:				return "TuesdayEventStage";
			case Mode.Wednesday:			return "WednesdayEventStage";
			case Mode.Thursday:				return "ThursdayEventStage";
			case Mode.Friday:				return "FridayEventStage";
			case Mode.Event1:				return "EventStage";
			default:
				return "error";
		}
	}

	//--------------------------------------------------------------------------------
	// ステージ総数取得
	//--------------------------------------------------------------------------------
	public static int GetStageTotal()
	{
		// The total comes from the current mode's static data class; -1 for an undefined mode.
		switch (worldMode)
		{
			case Mode.Normal:				return StageData.stageTotal;
			case Mode.Difficult:			return DifficultStageData.stageTotal;
			case Mode.Saturday_Sunday:		return SundayEventStageData.stageTotal;
			case Mode.Monday:				return MondayEventStageData.stageTotal;
			case Mode.Tuesday:				return TuesdayEventStageData.stageTotal;
			case Mode.Wednesday:			return WednesdayEventStageData.stageTotal;
			case Mode.Thursday:				return ThursdayEventStageData.stageTotal;
			case Mode.Friday:				return FridayEventStageData.stageTotal;
			case Mode.Event1:				return Event1StageData.stageTotal;
			default:
				return -1;
		}
	}

	public static string GetBackgroundSpriteName()
	{
		// Every defined mode returns the same sprite name; only an undefined mode yields an empty
		// string.
		switch (worldMode)
		{
			case Mode.Normal:				return "bg_3";
			case Mode.Difficult:			return "bg_3";
			case Mode.Saturday_Sunday:		return "bg_3";
			case Mode.Monday:				return "bg_3";
			case Mode.Tuesday:				return "bg_3";
			case Mode.Wednesday:			return "bg_3";
			case Mode.Thursday:				return "bg_3";
			case Mode.Friday:				return "bg_3";
			case Mode.Event1:				return "bg_3";
			default:
				return string.Empty;
		}
	}

	public static void SetStageSelect()
	{
		// Sets the stage number of Normal, Difficult and Event1 to the last index of each star
		// list, e.g. 25 entries gives 24. An empty list gives -1, and the weekday modes are not
		// touched.
		StageData.stageNumber = SaveData.instance.data.stageStars.Count - 1;
		DifficultStageData.stageNumber = SaveData.instance.stageStarsData.difficult.Count - 1;
		Event1StageData.stageNumber = SaveData.instance.stageStarsData.eventStage1.Count - 1;
	}

	public static void InitDebugDevice()
	{
		// Cleared first so a match from an earlier call never carries over; it is set again only
		// if Global.deviceId matches an entry.
		DebugUser = false;

		string deviceidstr = Global.deviceId;
		for (int i = 0, j = debugDeviceIdList.Count; i < j; ++i) {
			if (debugDeviceIdList[i] == deviceidstr) {
				DebugUser = true;
				break;
			}
		}

		// デバッグ端末ならデフォルト値で初期化しなおす
		if (DebugUser) {
			// Replaces the Normal star list with a new list holding the value 1 for each of
			// stageTotal stages, e.g. stageTotal 40 gives forty 1s; the old list is emptied first.
			SaveData.instance.data.stageStars.Clear();
			SaveData.instance.data.stageStars = new System.Collections.Generic.List<int>();
			for (int k = 1; k <= StageData.stageTotal; ++k) {
				SaveData.instance.data.stageStars.Add(1);
			}

			// These values are only set in memory; no save call follows in this method.
			SaveData.instance.data.playLockStage = 10000;

			SaveData.instance.data.chancePoint = 1000;
		}
	}
}
