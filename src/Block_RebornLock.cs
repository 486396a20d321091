/*
 * Groups block helpers for locks, keys, stones and clovers. The reborn lock is a counter from 0 to
 * 3 that, at 3, stops the block from falling or swapping. A release at 3 drops it back to 0. The
 * door graphic reuses plateSprite; a Key block that lands with only pass-through cells below it is
 * counted and force-released; and the stone and clover tests are used by SpecialRelease.
 */
using UnityEngine;

public partial class Block : MonoBehaviour
{
	public int RebornCount
	{
		get
		{
			return rebornCount;
		}
		// Ignored without the lock flag and sprite; increases also need the type's
		// inRebornLockFlag. The value is clamped to 0–3 and picks the matching lock sprite.
		set
		{
			if(!rebornLockFlag || rebornLockSprite == null)
			{
				return;
			}
			if (value > rebornCount)
			{
				if (!blockManager.blockAttributeList[type].inRebornLockFlag)
				{
					return;
				}
			}

			int tempRebornCount = rebornCount;
			rebornCount = value;
			if (rebornCount < 0)
			{
				rebornCount = 0;
			}
			else if (rebornCount > 3)
			{
				rebornCount = 3;
			}
			if (rebornCount >= 0 && rebornCount < blockManager.GetSpriteNamesRebornLock().Length)
			{
				rebornLockSprite.spriteName = blockManager.GetSpriteNamesRebornLock()[rebornCount];
			}

			if (rebornCount == 3)
			{
                fallFlagCustom = false;
                swapPossibleCustom = false;
                // The reborn sound plays only when the count climbs exactly one step to 3, not
                // when it jumps there.
                if (tempRebornCount == rebornCount - 1)
				{
					MainManager.instance.PlaySound(MainManager.SoundType.RebornLockReborn, true);
				}
			}
			else
			{
                fallFlagCustom = true;
                swapPossibleCustom = true;
            }
		}
	}

	public void InitRebornCount()
	{
		if (!rebornLockFlag || rebornLockSprite == null)
		{
			return;
		}
		rebornLockSprite.gameObject.SetActive(true);
	}

    /// <summary>
    /// A null or empty name hides the door graphic and clears lockDoorFlag.
    /// </summary>
    public void SetLockDoorSprite(string spriteName)
    {
        if(string.IsNullOrEmpty(spriteName))
        {
            plateSprite.gameObject.SetActive(false);
            lockDoorFlag = false;
        }
        else
        {
            plateSprite.gameObject.SetActive(true);
            plateSprite.spriteName = spriteName;
            lockDoorFlag = true;
        }
    }

    /// <summary>
    /// Checks every cell below the key in its column; if all have throughFlag types, or the key is
    /// in the bottom row, a key is counted and the block is force-released.
    /// </summary>
    private void CheckKeyBottom()
    {
        if (type == (int)BlockManager.Type.Key)
        {
            bool bottomFlag = true;
            for (int i = indexY + 1; i < blockManager.blockTotalY; i++)
            {
                if (blockManager.blockAttributeList[blockManager.blocks[i, indexX].type].throughFlag)
                {
                    continue;
                }
                bottomFlag = false;
            }
            if (bottomFlag)
            {
                blockManager.keyCreateNum++;
                ReleaseTweenStart(false, true);
            }
        }
    }

    /// <summary>
    /// A non-stopped Stone stops a line sweep in SpecialRelease and is force-released with its own
    /// specials.
    /// </summary>
    private bool CheckStone(Block block)
    {
        if(block.type == (int)BlockManager.Type.Stone && !block.releasePossibleStop)
        {
            return true;
        }
        return false;
    }

    public bool CloverColorCheck(int color, bool allBreak, bool allColor)
    {
        if(clover == null)
        {
            return false;
        }
        return  clover.ColorCheck(color, allBreak, allColor);
    }

    public bool CloverColorBreak()
    {
        if(clover == null)
        {
            return false;
        }
        clover.ColorBreak();
        return true;
    }

    /// <summary>
    /// Matches the clover against the partner's color, or 0 with no partner; blocks with
    /// sameCheckFlagStop are never broken here.
    /// </summary>
    private bool CheckCloverAndBreak(Block block, Block SwapBlock, bool allBreak, bool allColor)
    {
        int color = (SwapBlock != null) ? SwapBlock.blockColor : 0;
        if (!block.sameCheckFlagStop && block.CloverColorCheck(color, allBreak, allColor))
        {
            block.CloverColorBreak();
            return true;
        }
        return false;
    }
}
