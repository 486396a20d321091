/*
 * Manages the plate layer under a block: a life count shown through plateSpriteNames, and a loop
 * variant shown by a frame animation. Changes are ignored unless blockManager.plateChangeFlag is
 * set. Plate counts are kept in plateTotal and loopPlateTotal, and releases and type changes call
 * AddPlateLife(-1).
 */
using UnityEngine;

public partial class Block : MonoBehaviour
{
	private void InitPlate()
	{
		// The plate stays visible at start only for a live plate, a loop plate or a door graphic.
		if (plateSprite != null && plateLife <= 0 && !loopPlateFlag && !lockDoorFlag)
		{
			plateSprite.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// A plate with life gains or loses points and, on reaching 0, updates the manager's count and
	/// plays the explosion. A plate at 0 instead grows; a loop plate negates the point so a release
	/// (-1) adds a layer. Loop plate at 0 with -1: life 1, sprite shown, loopPlateTotal rises.
	/// </summary>
	private void AddPlateLife(int point)
    {
        if(!blockManager.plateChangeFlag)
        {
            return;
        }
		if (plateSprite == null)
		{
			return;
		}
        if (plateLife > 0)
        {
            plateLife += point;
            if (plateLife <= 0)
            {
                // A cleared loop plate stays visible; its animation settles on the cleared frame
                // instead.
                if (loopPlateFlag && blockManager.plateChangeFlag)
                {
                    blockManager.loopPlateTotal--;
                }
                else
                {
                    blockManager.plateTotal--;
                    plateSprite.gameObject.SetActive(false);
                }
                plateExplosion.GetComponent<Renderer>().material = blockManager.plateExplosionMaterial;
                plateExplosion.Play();
            }
        }
        else
        {
            if (loopPlateFlag)
            {
                point = -point;
            }
            plateLife += point;
            if (plateLife > 0)
            {
                plateSprite.gameObject.SetActive(true);
            }
            if (loopPlateFlag && blockManager.plateChangeFlag)
            {
                blockManager.loopPlateTotal++;
            }
        }
        // Keeps life non-negative: a plain plate at 0 given -1 ends at 0.
        if (plateLife < 0)
        {
            plateLife = 0;
        }
        UpdatePlateSprite();
    }

	public void SetPlateLife(int point)
    {
        if (!blockManager.plateChangeFlag)
        {
            return;
        }
		if (plateSprite == null)
		{
			return;
		}
        if (plateLife > 0)
        {
            plateLife = point;
            if (plateLife <= 0 && !loopPlateFlag)
            {
                plateSprite.gameObject.SetActive(false);
            }
        }
        else
        {
            plateLife = point;
        }
        if (plateLife < 0)
        {
            plateLife = 0;
        }
        UpdatePlateSprite();
    }

    /// <summary>
    /// A plain plate shows plateSpriteNames[life - 1], so life 2 uses entry 1; at 0 it turns fully
    /// transparent rather than inactive.
    /// </summary>
    private void UpdatePlateSprite()
    {
        if (!blockManager.plateChangeFlag)
        {
            return;
        }
        if (plateLife > 0)
        {
            if(loopPlateFlag)
            {
                // The first frame is set once; after that UpdateLoopPlateAnimation owns the sprite
                // name.
                if(!loopInit)
                {
                    loopInit = true;
                    plateSprite.spriteName = blockManager.LoopPanelSprite[0];
                }
            }
            else
            {
                plateSprite.color = new Color(1, 1, 1, 1);
                plateSprite.spriteName = blockManager.plateSpriteNames[plateLife - 1];
            }
        }
        else
        {
            if (!loopPlateFlag)
            {
                plateSprite.color = new Color(1, 1, 1, 0);
            }
        }
    }

	/// <summary>
	/// Steps the loop frames every 0.1 s until the sprite rests on frame 0 (live) or the middle
	/// frame (cleared); with 8 frames the cleared rest frame is index 4.
	/// </summary>
	private void UpdateLoopPlateAnimation()
	{
		if (!loopPlateFlag)
		{
			return;
		}
		if (plateLife > 0 && plateSprite.spriteName != blockManager.LoopPanelSprite[0]
            || plateLife <= 0 && plateSprite.spriteName != blockManager.LoopPanelSprite[blockManager.LoopPanelSprite.Length / 2])
		{
			loopAnimeTimer += Time.deltaTime;
			if (loopAnimeTimer >= LoopAnimeTime)
			{
				loopAnimeTimer = 0;
				loopAnimeIndex++;
				if (loopAnimeIndex >= blockManager.LoopPanelSprite.Length)
				{
					loopAnimeIndex -= blockManager.LoopPanelSprite.Length;
				}
				plateSprite.spriteName = blockManager.LoopPanelSprite[loopAnimeIndex];
			}
		}
	}
}
