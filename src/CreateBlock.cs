/*
 * One editable cell of a stage grid. blockmode indexes SpriteName and FrontSpriteName to pick the
 * main and front sprites, and some modes also show a plate with one or two lives. The static
 * counters tally, across all cells, how many carry plates, mode 23 and mode 19, and
 * ChangeBubbleColor(int) keeps them in step as a cell's mode changes. Clicking a cell applies or
 * toggles the mode chosen in Palette.
 */
using UnityEngine;

public class CreateBlock : MonoBehaviour
{
	public UISprite sprite;
	public UISprite backGround;
	public UISprite flontSprite;
	public UISprite plateSprite;
	public int plateLife;
	public int indexX;
	public int indexY;
	public int blockmode;

	/// <summary>
	/// Each entry's index equals the blockmode that CreateBlockManager.SetOtherBlock assigns for
	/// that character, for example "a" at index 23.
	/// </summary>
	public static readonly string[] ModeString = { "0", "1", "2", "3", "4", "5", "6", "7", "8", 
										  "d", "e", "f", "g", "h", "x", "y", "z", "&", "%", "種", "!", "#", "$",
										  "a"};

	public static readonly string[] SpriteName = {
		"block_1_1",     "block_1_1",     "block_1_1",
		"block_11_1",    "block_11_1",    "block_11_1",
		"block_1_1",     "block_1_1",     "block_1_1",
		"block_20_1",    "block_20_1",    "block_20_1",
		string.Empty, "block_19_1",	"block_1_1",
		"block_1_1",  "block_23_1",  "block_30_1", "block_31_1", "block_35_1", "block_29_1", "block_29_1", "block_29_1",
		"block_8_1"};

	public static readonly string[] FrontSpriteName = {
		string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,
		"block_12_1","block_12_1","block_12_1",string.Empty,string.Empty,string.Empty,string.Empty,
		"block_22_1", "block_27_1", "block_27_1",string.Empty,string.Empty,string.Empty,string.Empty, "num_3", "num_5", "num_7" , string.Empty
	};

	public static int clearPanelNum = 0;
	public static int clearBlockNum = 0;
	public static int clearFlowerNum = 0;

	void Start()
	{
	}
	
	public void ChangeBubbleColor(int type)
	{
		// Counters change only on moves into or out of a mode, so setting the same mode twice
		// counts once.
		if(blockmode == 23 && type != 23)
		{
			clearBlockNum--;
		}
		if(blockmode != 23 && type == 23)
		{
			clearBlockNum++;
		}

		if(blockmode == 19 && type != 19)
		{
			clearFlowerNum--;
		}
		if(blockmode != 19 && type == 19)
		{
			clearFlowerNum++;
		}

		blockmode = type;
		ChangeBubbleColor();
	}

	public void ChangeBubbleColor()
	{
		// indexY % 2 binds first, giving a checkerboard: indexX 3 and indexY 2 give (3 + 0) % 2 =
		// 1, so "bg_block_2".
		if((indexX + indexY % 2) % 2 == 0)
		{
			backGround.spriteName = "bg_block";
		}
		else
		{
			backGround.spriteName = "bg_block_2";
		}

		if(SpriteName[blockmode] != string.Empty)
		{
			sprite.gameObject.SetActive(true);
			sprite.spriteName = SpriteName[blockmode];
		}
		else
		{
			sprite.gameObject.SetActive(false);
		}

		if(FrontSpriteName[blockmode] != string.Empty)
		{
			flontSprite.gameObject.SetActive(true);
			flontSprite.spriteName = FrontSpriteName[blockmode];
			// Mode 15 reuses mode 14's front sprite turned 90 degrees.
			if(blockmode == 15)
			{
				flontSprite.transform.eulerAngles = Vector3.forward * 90;
			}
			else
			{
				flontSprite.transform.eulerAngles = Vector3.zero;
			}
		}
		else
		{
			flontSprite.gameObject.SetActive(false);
		}

		// clearPanelNum rises only when a cell gains a plate it did not have, so going from mode 1
		// to mode 2 only raises that cell's life from 1 to 2.
		if(blockmode == 1 || blockmode == 4 || blockmode == 7 || blockmode == 10)
		{
			if(plateLife <= 0)
			{
				clearPanelNum++;
			}
			plateLife = 1;
			plateSprite.spriteName = "block_6_1";
			plateSprite.gameObject.SetActive(true);
		}
		else if(blockmode == 2 || blockmode == 5 || blockmode == 8 || blockmode == 11)
		{
			if(plateLife <= 0)
			{
				clearPanelNum++;
			}
			plateLife = 2;
			plateSprite.spriteName = "block_6_2";
			plateSprite.gameObject.SetActive(true);
		}
		else
		{
			// The counter drops only if this cell had a plate before.
			if (plateLife >= 1)
			{
				clearPanelNum--;
			}
			plateLife = 0;
			plateSprite.gameObject.SetActive(false);
		}
	}

	void OnClick()
	{
		// Clicking a cell already in the selected nonzero mode clears it to 0; otherwise the
		// selected mode is applied, and a selection of zero or less clears it.
		if (blockmode == Palette.SelectMode)
		{
			if (Palette.SelectMode != 0)
			{
				ChangeBubbleColor(0);
			}
		}
		else
		{
			if (Palette.SelectMode > 0)
			{
				ChangeBubbleColor(Palette.SelectMode);
			}
			else
			{
				ChangeBubbleColor(0);
			}
		}
	}
}
