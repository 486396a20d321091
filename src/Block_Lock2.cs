/*
 * Implements a rotating lock that allows swaps along only one axis. The angle is kept as quarter
 * turns 0–3, where even means X; FixedUpdate eases the sprite toward that angle, and
 * Lock2SwapSuccessCheck tests a pair against both blocks' locks.
 */
using UnityEngine;
public partial class Block : MonoBehaviour
{
	public bool lock2Flag
	{
		get
		{
			return lock2FlagValue;
		}
		set
		{
			lock2FlagValue = value;
			lock2Sprite.gameObject.SetActive(value);
		}
	}

	public int lock2AngleType
	{
		get
		{
			return lock2AngleTypeValue;
		}
		set
		{
			lock2AngleTypeValue = value;
			// Wraps to quarter turns: setting 5 stores 1.
			lock2AngleTypeValue %= 4;
		}
	}

	public bool lock2IsXFlag
	{
		get
		{
			return lock2AngleType % 2 == 0;
		}
		// Setting a different value advances one quarter turn, which flips the parity.
		set
		{
			if (lock2IsXFlag == value)
			{
				return;
			}
			lock2AngleType++;
		}
	}

	private void InitLock2()
	{
		lock2Sprite.gameObject.SetActive(lock2FlagValue);
	}
	public void UpdateLock2()
	{
		if (lock2Flag)
		{
			Vector3 ladLoc2Angle = lock2Sprite.transform.localEulerAngles;
            // When the target is more than 180 degrees away, 360 is subtracted so the easing takes
            // the short way. Target 0 from 270 becomes -90, then one step gives -72, since each
            // step closes 20 % of the gap.
            if (Mathf.Abs(lock2AngleTypeValue * 90 - ladLoc2Angle.z) > blackHoleRotValue)
            {
                ladLoc2Angle.z -= 360;
            }
			ladLoc2Angle.z += (lock2AngleTypeValue * 90 - ladLoc2Angle.z) * 0.2f;
			lock2Sprite.transform.localEulerAngles = ladLoc2Angle;
		}
	}

	public bool Lock2SwapSuccessCheck(Block swapBlock)
	{
		if (!lock2Flag)
		{
			return true;
		}
		// With an X lock the partner must share indexX (same column); otherwise it must share
		// indexY (same row).
		if (lock2IsXFlag)
		{
			return (indexX - swapBlock.indexX == 0);
		}
		else
		{
			return (indexY - swapBlock.indexY == 0);
		}
	}

	public static bool Lock2SwapSuccessCheck(Block blockA, Block blockB)
	{
		return blockA.Lock2SwapSuccessCheck(blockB) && blockB.Lock2SwapSuccessCheck(blockA);
	}
}
