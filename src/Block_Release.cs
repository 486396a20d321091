/*
 * Handles clearing and converting blocks and the chain effects that follow. ReleaseTweenStart
 * takes one life point and releases only at zero: it updates the manager's counters, runs the
 * type's callbacks and then SpecialRelease, which sweeps rows, columns, colors, 3×3 areas, random
 * picks or neighbors by calling ReleaseTweenStart on other blocks, so chains recurse. Once
 * releaseFlag is set, later calls on that block return at once, which ends the recursion.
 * TypeChangeTweenStart marks a conversion with the same bookkeeping, SetType and ChangeBlockColor
 * apply a type's visuals, and the reset tweens rebuild the board.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class Block : MonoBehaviour
{
	private void InitRelease()
	{
        tweenScaletable.Add("x", 0.5f);
        tweenScaletable.Add("y", 0.5f);
        tweenScaletable.Add("islocal", true);
        tweenScaletable.Add("easetype", iTween.EaseType.easeInOutCubic);
        tweenScaletable.Add("oncomplete", "ReleaseTweenEnd");
        tweenScaletable.Add("oncompletetarget", gameObject);

        tweenRotatetable.Add("z", UnityEngine.Random.Range(-180, 180));
        tweenRotatetable.Add("easetype", iTween.EaseType.easeInOutCubic);
        tweenRotatetable.Add("islocal", true);
    }

	public void ReleaseTweenStart()
	{
		ReleaseTweenStart(true, false);
	}

	/// <summary>
	/// forcing skips the releasePossible, stop-flag and Wait-status checks, but not releaseFlag or
	/// the clover check.
	/// </summary>
	public void ReleaseTweenStart(bool specialReleaseFlag, bool forcing)
	{
        if (releaseFlag)
        {
            return;
        }

		if(!forcing)
		{
			if(!blockManager.blockAttributeList[type].releasePossible || releasePossibleStop || status != Status.Wait)
			{
				return;
			}
		}


        // Clover blocks are not released here; SpecialRelease breaks them through
        // CheckCloverAndBreak.
        if (clover != null)
        {
            return;
        }

		// A surviving block shows the damage effect and goes to Fall status, which also sets it
		// back to Wait after the 0.1 s delay.
		AddLife(-1);
		if (lifePoint > 0)
		{
            blockManager.damageEffect.Create(this);
			status = Status.Fall;
			return;
		}

		releaseFlag = true;

		blockManager.releaseFlag = true;
		blockManager.releaseTotal++;
		blockManager.AddReleaseScore(this);
		ReleaseEffect.Create(this);
		for (int i = 0; i < blockManager.blockAttributeList[type].releaseTweenStartMethodList.Count; i++)
		{
			blockManager.blockAttributeList[type].releaseTweenStartMethodList[i].Send();
		}
		blockManager.releaseFinish++;
		// The plate takes damage only for types without releaseChangeType entries.
		if (blockManager.blockAttributeList[type].releaseChangeType.Count == 0)
		{
			AddPlateLife(-1);
		}
		// Releasing a full reborn lock resets it to 0 and restores falling and swapping.
		if (RebornCount == 3)
		{
			RebornCount = 0;
			MainManager.instance.PlaySound(MainManager.SoundType.RebornLockBreak, true);
		}
		if (blockManager.blockAttributeList[type].slowTime > LoopAnimeTime)
		{
			blockManager.SlowStart(blockManager.blockAttributeList[type].slowScale, blockManager.blockAttributeList[type].slowTime, true);
		}
		if (blockManager.blockAttributeList[type].specialBlockToHinderList.Count > 0)
		{
			bool slowFlag = false;
			for (int y = 0; y < blockManager.blockTotalY; y++)
			{
				for (int x = 0; x < blockManager.blockTotalX; x++)
				{
					for (int i = 0; i < blockManager.blockAttributeList[type].specialBlockToHinderList.Count; i++)
					{
						if (blockManager.blocks[y, x].type == blockManager.blockAttributeList[type].specialBlockToHinderList[i])
						{
							blockManager.blocks[y, x].particleFlag = false;
							blockManager.blocks[y, x].TypeChangeTweenStart(14, false);
							slowFlag = true;
						}
					}
				}
			}
			if (slowFlag)
			{
				blockManager.SlowStart(0.2f, 0.4f);
			}
		}
		if (specialReleaseFlag)
		{
			SpecialRelease();
		}
	}

	private void ReleaseTweenEnd()
	{
		if (blockManager.blockAttributeList[type].releaseTweenFinishMethodListBlock != null)
		{
			blockManager.blockAttributeList[type].releaseTweenFinishMethodListBlock(this);
		}
	}

	/// <summary>
	/// Each enabled effect runs independently in the order below, and a type can have several.
	/// </summary>
	private void SpecialRelease()
	{
        if (blockManager.blockAttributeList[type].lineXReleaseFlag)
		{
			// Sweeps outward to the right, then to the left. A stone absorbs the blast and stops
			// that direction, clover cells are broken and skipped, and other cells get a default
			// release that can chain further.
			for (int i = indexX + 1; i < blockManager.blockTotalX; i++)
			{
                if(CheckStone(blockManager.blocks[indexY, i]))
                {
                    blockManager.blocks[indexY, i].ReleaseTweenStart(true, true);
                    break;
                }
                if (CheckCloverAndBreak(blockManager.blocks[indexY, i], swapBlock, false, true))
                {
                    continue;
                }

                blockManager.blocks[indexY, i].ReleaseTweenStart();
			}
			for (int i = indexX - 1; i >= 0; i--)
			{
                if (CheckStone(blockManager.blocks[indexY, i]))
                {
                    blockManager.blocks[indexY, i].ReleaseTweenStart(true, true);
                    break;
                }
                if (CheckCloverAndBreak(blockManager.blocks[indexY, i], swapBlock, false, true))
                {
                    continue;
                }
                blockManager.blocks[indexY, i].ReleaseTweenStart();
			}

			blockManager.lineXReleaseEffect.Create(this);
		}
        if (blockManager.blockAttributeList[type].lineYReleaseFlag)
		{
			for (int i = indexY + 1; i < blockManager.blockTotalY; i++)
			{
                if (CheckStone(blockManager.blocks[i, indexX]))
                {
                    blockManager.blocks[i, indexX].ReleaseTweenStart(true, true);
                    break;
                }
                if (CheckCloverAndBreak(blockManager.blocks[i, indexX], swapBlock, false, true))
                {
                    continue;
                }
                blockManager.blocks[i, indexX].ReleaseTweenStart();
            }
			for (int i = indexY - 1; i >= 0; i--)
			{
                if (CheckStone(blockManager.blocks[i, indexX]))
                {
                    blockManager.blocks[i, indexX].ReleaseTweenStart(true, true);
                    break;
                }
                if (CheckCloverAndBreak(blockManager.blocks[i, indexX], swapBlock, false, true))
                {
                    continue;
                }
                blockManager.blocks[i, indexX].ReleaseTweenStart();
			}
			blockManager.lineYReleaseEffect.Create(this);
		}
		// Clears every color-checkable block of this block's own color.
		if (blockManager.blockAttributeList[type].sameColorReleaseFlag)
		{
			for (int y = 0; y < blockManager.blockTotalY; y++)
			{
				for (int x = 0; x < blockManager.blockTotalX; x++)
				{
					if (blockManager.blocks[y, x].blockColor == blockColor && blockManager.blockAttributeList[blockManager.blocks[y, x].type].sameCheckFlag && !blockManager.blocks[y, x].sameCheckFlagStop)
					{
						blockManager.blocks[y, x].ReleaseTweenStart();
					}
				}
			}
		}
		// Uses the partner's color, falling back to this block's own. Color flowers match when
		// colorFlower - 1 equals it, so partner color 2 matches flower 3. Clovers are checked with
		// allBreak set.
		if (blockManager.blockAttributeList[type].swapReleaseTypeSameColorList.Count > 0)
		{
            if (swapBlock == null)
            {
                swapBlock = this;
            }
			for (int y = 0; y < blockManager.blockTotalY; y++)
			{
				for (int x = 0; x < blockManager.blockTotalX; x++)
				{
                    if (blockManager.blocks[y, x].blockColor == swapBlock.blockColor && blockManager.blockAttributeList[blockManager.blocks[y, x].type].sameCheckFlag && !blockManager.blocks[y, x].sameCheckFlagStop)
					{
						blockManager.blocks[y, x].ReleaseTweenStart();
						if (blockManager.blocks[y, x].type == 0)
						{
							blockManager.rainbowBlockEffect.Create(blockManager.blocks[y, x]);
						}
                    }
                    else if(blockManager.blocks[y, x].colorFlower > 0 && blockManager.blocks[y, x].colorFlower - 1 == swapBlock.blockColor && !blockManager.blocks[y, x].sameCheckFlagStop)
                    {
                        blockManager.blocks[y, x].ReleaseTweenStart();
                    }
                    else if(CheckCloverAndBreak(blockManager.blocks[y, x], swapBlock, true, false))
                    {

                    }
                }
			}
            blockManager.rainbowBlockEffect.Create(this);
        }
		// The 3×3 area includes this block, which returns at once because it is already flagged.
		// Stones here are released but do not stop anything.
		if (blockManager.blockAttributeList[type].nineReleaseFlag)
		{

            for (int y = indexY - 1; y <= indexY + 1; y++)
			{
				if (y < 0 || y >= blockManager.blockTotalY)
				{
					continue;
				}
				for (int x = indexX - 1; x <= indexX + 1; x++)
				{
					if (x < 0 || x >= blockManager.blockTotalX)
					{
						continue;
					}
                    if (CheckStone(blockManager.blocks[y,x]))
                    {
                        blockManager.blocks[y, x].ReleaseTweenStart(true, true);
                    }
                    else
                    {
                        if (!CheckCloverAndBreak(blockManager.blocks[y, x], swapBlock, false, true))
                        {
                            blockManager.blocks[y, x].ReleaseTweenStart();
                        }
                    }
                    // Marks each cell in range while this block is flagged released.
                    if(releaseFlag)
                    {
                        blockManager.blocks[y, x].bombReleaseFlag = true;
                    }
                    
                }
            }
			blockManager.nineReleaseEffect.Create(this);
		}
		// Picks up to 7 distinct candidates of the listed types at random; with fewer candidates,
		// all of them are cleared.
		if (blockManager.blockAttributeList[type].randomReleaseFlag)
		{
			List<Block> blockList = new List<Block>();
			for (int y = 0; y < blockManager.blockTotalY; y++)
			{
				for (int x = 0; x < blockManager.blockTotalX; x++)
				{
					if (blockManager.blocks[y, x].type == 0 || blockManager.blocks[y, x].type == 17 || blockManager.blocks[y,x].type == 6 || blockManager.blocks[y,x].type == 7
						|| blockManager.blocks[y, x].type == 10 || blockManager.blocks[y, x].type == 4 || blockManager.blocks[y, x].type == 2)
					{
						blockList.Add(blockManager.blocks[y, x]);
					}
				}
			}
			for (int i = 0; i < RandomReleaseNum; i++)
			{
				if (blockList.Count <= 0)
				{
					break;
				}
				Block block = blockList[UnityEngine.Random.Range(0, blockList.Count)];
				block.ReleaseTweenStart();
				blockList.Remove(block);

				blockManager.timeBombBlockEffect.Create(block, block);
			}
			blockManager.timeBombBlockEffect.Create(this, this);
		}
        // Hits the four orthogonal neighbors; GetBlock returns null off the grid, and those are
        // skipped.
        if (blockManager.blockAttributeList[type].plusReleaseFlag)
        {
            List<Block> blockList = new List<Block>();
            int x = indexX;
            int y = indexY;
            blockList.Add(GetBlock(x+1,y));
            blockList.Add(GetBlock(x-1, y));
            blockList.Add(GetBlock(x, y + 1));
            blockList.Add(GetBlock(x, y - 1));

			for (int i = 0, i_max = blockList.Count; i < i_max; i++)
			{
                if (blockList[i] == null)
                {
                    continue;
                }
                if (CheckStone(blockList[i]))
                {
                    blockList[i].ReleaseTweenStart(true, true);
                    continue;
                }
                if (CheckCloverAndBreak(blockList[i], swapBlock, false, true))
                {
                    continue;
                }
                blockList[i].ReleaseTweenStart();
            }
        }
	}

    /// <summary>
    /// Takes (x, y) but indexes blocks[y, x]; returns null outside the grid.
    /// </summary>
    private Block GetBlock(int x,int y)
    {
        if (x<0 || x>= blockManager.blockTotalX)
        {
            return null;
        }
        if (y < 0 || y >= blockManager.blockTotalY)
        {
            return null;
        }
        return blockManager.blocks[y, x];
    }

    /// <summary>
    /// Acts only while waiting and when every cell below in the column has a throughFlag type. It
    /// lowers the per-color counters for colors 0–2 (other colors only lower the shared count) and
    /// replaces the block, keeping fallTotal raised while BlockReleaseAndCreate runs.
    /// </summary>
    public void ClearBlockTweenStart()
	{
		if (status != Status.Wait)
		{
			return;
		}
		for (int i = indexY + 1; i < blockManager.blockTotalY; i++)
		{
			if (blockManager.blockAttributeList[blockManager.blocks[i, indexX].type].throughFlag)
			{
				continue;
			}
			return;
		}
		blockManager.rainbowBlockEffect.Create(this);
		blockManager.fallTotal++;
		switch (blockColor)
		{
			case 0:
				blockManager.clearBlockATotal--;
				blockManager.clearBlockAExist--;
				break;
			case 1:
				blockManager.clearBlockBTotal--;
				blockManager.clearBlockBExist--;
				break;
			case 2:
				blockManager.clearBlockCTotal--;
				blockManager.clearBlockCExist--;
				break;
		}
		blockManager.clearBlockExist--;
		blockManager.BlockReleaseAndCreate(indexX, indexY);
		blockManager.fallTotal--;

        MainManager.instance.PlaySound(MainManager.SoundType.ClearBlock);
    }

	public void ClearBlockTweenEnd()
	{
	}

	public int changeTypeTemp
	{
		get;
		set;
	}

	/// <summary>
	/// An empty sprite list makes the sprite transparent. A nonzero colorFlower swaps the seed part
	/// of the name and appends "_" plus the value, so flower 2 ends in "_2".
	/// </summary>
	public void ChangeBlockColor(int color)
	{
		blockColor = color;
		var attribute = blockManager.blockAttributeList[type];
		if (attribute.spriteNames.Count == 0)
		{
			sprite.color = Color.white * 0;
		}
		else if (attribute.spriteNames.Count > color)
		{
			sprite.spriteName = attribute.spriteNames[color];
			sprite.color = Color.white * 1;
		}
		else
		{
			sprite.spriteName = attribute.spriteNames[0];
			sprite.color = Color.white * 1;
		}
		if (colorFlower != 0)
		{
			sprite.spriteName = sprite.spriteName.Replace(blockManager.spriteNamesSeedNo, blockManager.spriteNamesColorSeedNo);
			sprite.spriteName += "_" + colorFlower;
		}
		sprite.transform.localScale = attribute.spriteScale;
	}

	public void SetSameCorlorType()
	{
		type = 2;
	}

	public void SetType(int type)
	{
		SetType(type, true, true);
	}

	/// <summary>
	/// Resets blockColor to 0 when the new type has too few sprites, then applies onlyColor.
	/// spriteChangeFlag refreshes sprite, particles, overlay and background; initLifeFlag resets
	/// life and bomb count. SetLife and SetLineSprite run in every case.
	/// </summary>
	public void SetType(int type, bool spriteChangeFlag, bool initLifeFlag)
	{
		this.type = type;
		var attribute = blockManager.blockAttributeList[type];
		if (attribute.spriteNames.Count <= blockColor)
		{
			blockColor = 0;
		}
		if (attribute.onlyColor != -1)
		{
			blockColor = attribute.onlyColor;
		}
		if (initLifeFlag)
		{
			timeBombCount = attribute.timeBombCount;
		}
		if (spriteChangeFlag)
		{
			ChangeBlockColor(blockColor);
			if (attribute.bonusParticleMaterialList.Count > 0)
			{
				if (attribute.bonusParticleMaterialList.Count > blockColor)
				{
					bonusParticle.GetComponent<Renderer>().material = attribute.bonusParticleMaterialList[blockColor];
				}
				bonusParticle.Play();
			}
			else
			{
				bonusParticle.Stop();
			}
			if (!string.IsNullOrEmpty(attribute.onSpriteName))
			{
				if (!hideSprite.gameObject.activeSelf)
				{
					hideSprite.gameObject.SetActive(true);
				}
				if (hideSprite.spriteName != attribute.onSpriteName)
				{
					hideSprite.spriteName = attribute.onSpriteName;
				}
				// Time-bomb types show the countdown sprite while the count is positive and hide
				// the overlay at 0.
				if (attribute.timeBombCount > 0)
				{
					if (timeBombCount > 0)
					{
						hideSprite.spriteName = blockManager.GetTimeBombSprite(timeBombCount);
					}
					else
					{
						hideSprite.gameObject.SetActive(false);
					}
				}
				hideSprite.transform.localScale = attribute.onSpriteScale;
			}
			else if (hideSprite.gameObject.activeSelf)
			{
				hideSprite.gameObject.SetActive(false);
			}
			if (background.activeSelf != attribute.backgroundUse)
			{
				background.SetActive(attribute.backgroundUse);
			}
		}
		if (initLifeFlag)
		{
			lifePoint = attribute.lifePoint;
		}
		SetLife(lifePoint);
		SetLineSprite();
	}

	/// <summary>
	/// Starts as type 0, then rolls each type's one-in-N chance in order, and a later success
	/// overwrites an earlier one. A probability of 20 gives that type a 5 % roll.
	/// </summary>
	public void TypeRandom()
	{
		SetType(0);
		for (int i = 0; i < blockManager.blockAttributeList.Count; i++)
		{
			int probability = blockManager.blockAttributeList[i].autoCreateProbability;
			if (probability != 0 && UnityEngine.Random.Range(0, probability) == 0)
			{
				SetType(i);
			}
		}
	}

    public void TypeChangeTweenStart(int changeType)
    {
        TypeChangeTweenStart(changeType, true);
    }
    /// <summary>
    /// A block that cannot change now keeps the target in changeTypeTemp and returns. Otherwise it
    /// does the same counting, scoring, plate and reborn bookkeeping as a release, without taking
    /// life or checking clovers.
    /// </summary>
    public void TypeChangeTweenStart(int changeType, bool specialReleaseFlag)
    {
        if (!blockManager.blockAttributeList[type].releasePossible
			|| releasePossibleStop
			|| blockManager.blockAttributeList[type].enemyFlag
			|| status != Status.Wait
			|| releaseFlag)
        {
            changeTypeTemp = changeType;
            return;
        }
        if (changeType == 2 || changeType == 3)
        {
            MainManager.instance.PlaySound(MainManager.SoundType.RainbowBlockCreate, true);
        }
        else if (changeType == 4 || changeType == 5 || changeType == 6 || changeType == 8 || changeType == 7 || changeType == 9)
        {
            MainManager.instance.PlaySound(MainManager.SoundType.SpecialBlockCreate, true);
        }
        else if (changeType == 10 || changeType == 11)
        {
            MainManager.instance.PlaySound(MainManager.SoundType.SpecialMixLine, true);
        }
        changeTypeTemp = 0;
        this.changeType = changeType;

		releaseFlag = true;

		blockManager.releaseFlag = true;
		blockManager.releaseTotal++;
		blockManager.AddReleaseScore(this);
		iTween.Stop(gameObject);
		TypeChangeEffect.Create(this);
		blockManager.releaseFinish++;
		if (blockManager.blockAttributeList[type].releaseChangeType.Count == 0)
		{
			AddPlateLife(-1);
		}
		if (RebornCount == 3)
		{
			RebornCount = 0;
			MainManager.instance.PlaySound(MainManager.SoundType.RebornLockBreak, true);
		}
		if (specialReleaseFlag)
		{
			SpecialRelease();
		}
	}

	void TypeChangeTweenEnd()
	{
	}

    /// <summary>
    /// Shrinks the sprite to 0.01 over 2 s while spinning to a random angle in 1.8 s, so the spin
    /// ends before the shrink; ResetTweenEnd runs when the shrink completes.
    /// </summary>
    public void ResetTweenStart()
    {
        float time = 2.0f;

        Hashtable scaleTable = new Hashtable();
        scaleTable.Add("x", 0.01f);
        scaleTable.Add("y", 0.01f);
        scaleTable.Add("time", time);
        scaleTable.Add("islocal", true);
        scaleTable.Add("easetype", iTween.EaseType.easeInOutCubic);
        scaleTable.Add("oncomplete", "ResetTweenEnd");
        scaleTable.Add("oncompletetarget", gameObject);
        iTween.ScaleTo(sprite.gameObject, scaleTable);

        Hashtable rotaTable = new Hashtable();
        rotaTable.Add("z", UnityEngine.Random.Range(-180, 180));
        rotaTable.Add("time", time - 0.2f);
        rotaTable.Add("easetype", iTween.EaseType.easeInOutCubic);
        rotaTable.Add("islocal", true);
        iTween.RotateTo(sprite.gameObject, rotaTable);
    }

    private void ResetTweenEnd()
    {
        blockManager.resetBlockCount--;
        releaseFlag = false;
        sprite.transform.localScale = blockManager.blockAttributeList[type].spriteScale;
        sprite.transform.localEulerAngles = blockManager.blockBase.sprite.transform.localEulerAngles;
        particle.Play();
        // Each block lowers resetBlockCount, and only the last one to finish rebuilds the board
        // and starts a fall.
        if (blockManager.resetBlockCount == 0)
        {
            blockManager.CreateBlocks();
            status = Status.Fall;
            blockManager.fallTotal++;
        }
    }
}
