/*
 * Keeps a flag in PlayerPrefs for each FingerType slot, with one int key per slot made of the key
 * prefix plus the slot number. Setting a slot writes 1 to it and 0 to every other slot, so after a
 * set at most one slot is flagged. ClearAt zeroes a single slot. GetActiveFingerPrefsKey reports
 * the lowest flagged slot, or Max when no slot is flagged.
 */
using UnityEngine;

/// <summary>
/// 指定の保存データ
/// 設定した状態に情報を持って保持しています
/// </summary>
public class FingerPrefs : MonoBehaviour 
{
	private const string FingerPrefsKey = "FingerPrefsKey";

	public enum FingerType
	{
		NormalEvent,
		WeeklyEvent,
		Difficlt,
		Visit,
		BattleEvent,
		GuildEvent,

		Max
	}

	/// <summary>
	/// Takes the slot number as text. int.Parse throws on non-numeric input, and a number outside 0
	/// to Max-1 leaves every slot at 0.
	/// </summary>
	public void SetFingerPrefsKey(string index)
	{
		SetFingerPrefsKey(int.Parse(index));
	}
	public static void SetFingerPrefsKey(FingerType fingerType)
	{
		SetFingerPrefsKey((int)fingerType);
	}
	public static void SetFingerPrefsKey(int index)
	{
		for (int i = 0,iMax = (int)FingerType.Max; i < iMax; i++)
		{
			PlayerPrefs.SetInt(FingerPrefsKey + i,i == index ? 1 : 0);
		}

	}
	public static void ClearAt(FingerType fingerType)
	{
		PlayerPrefs.SetInt(FingerPrefsKey + (int)fingerType,0);
	}

	public static bool GetFingerPrefsKey(FingerType fingerType)
	{
		return PlayerPrefs.GetInt(FingerPrefsKey + (int)fingerType,0) != 0 ? true : false;
	}

	/// <summary>
	/// Scans the slots in enum order and returns the first one whose stored value is non-zero.
	/// </summary>
	public static FingerType GetActiveFingerPrefsKey()
	{
		for (int i = 0,iMax = (int)FingerType.Max; i < iMax; i++)
		{
			if (PlayerPrefs.GetInt(FingerPrefsKey + i,0) != 0)
			{
				return (FingerType)i;
			}
		}

		return FingerType.Max;
	}
}
