/*
 * Builds the editable grid from the current stage's block data: StartCreate clones blockBase for
 * each cell in rows 1 through numY - 2, positions it, and sets its mode from the stage character.
 * Digits map straight to modes and other characters go through SetOtherBlock. CheckClearBlock
 * inspects the built grid and Clear resets every built cell to mode 0; both index blocks, so
 * StartCreate must run first.
 */
using UnityEngine;

public class CreateBlockManager : MonoBehaviour
{
	public CreateBlock[,] blocks;
	public CreateBlock blockBase;
	public int numX;
	public int numY;

	protected float bubbleOffsetY = 52;
	protected float bubbleOffsetX = 52;

	public void StartCreate()
	{
		StageModeManager.CreateFlag = false;
		StageModeManager.TryFlag = true;
		Application.targetFrameRate = 60;

		// The static counters are reset before filling because each ChangeBubbleColor call adjusts
		// them.
		blocks = new CreateBlock[numY, numX];
		CreateBlock.clearPanelNum = 0;
		CreateBlock.clearBlockNum = 0;
		CreateBlock.clearFlowerNum = 0;

		for (int i = 1; i < numY - 1; i ++)
		{
			for (int j = 0; j < numX;j ++)
			{
				// The data is read row by row, numX characters per row; with numX 9, cell (2, 4)
				// reads index 22. Rows 0 and numY - 1 are never built and stay null.
				char data = StageData.Get(WorldManager.GetStageNumber() - 1, StageData.DataOffset.Blocks)[(i * numX) + j];

				BlocksInstantiate(i, j);

				if (data <= '8' && data >= '0')
				{
					int mode = data - '0';
					blocks[i, j].ChangeBubbleColor(mode);
				}
				else
				{
					// 'b', 'c' and unlisted characters leave the clone with whatever mode it was
					// copied with.
					SetOtherBlock(data, i, j);
				}
			}
		}
		// blockBase is hidden only after every clone has been made from it.
		blockBase.gameObject.SetActive(false);
	}

	private void SetOtherBlock(char data, int i, int j)
	{
		switch(data)
		{
		case 'a':
			blocks[i, j].ChangeBubbleColor(23);
			break;

		case 'b':
			break;

		case 'c':
			break;

		case 'd':
			blocks[i, j].ChangeBubbleColor(9);
			break;
		case 'e':
			blocks[i, j].ChangeBubbleColor(10);
			break;
		case 'f':
			blocks[i, j].ChangeBubbleColor(11);
			break;
		case 'g':
			blocks[i, j].ChangeBubbleColor(12);
			break;
		case 'h':
			blocks[i, j].ChangeBubbleColor(13);
			break;

		case 'x':
			blocks[i, j].ChangeBubbleColor(14);
			break;
		case 'y':
			blocks[i, j].ChangeBubbleColor(15);
			break;
		case 'z':
			blocks[i, j].ChangeBubbleColor(16);
			break;
		case '&':
			blocks[i, j].ChangeBubbleColor(17);
			break;
		case '%':
			blocks[i, j].ChangeBubbleColor(18);
			break;
		case '種':
			blocks[i, j].ChangeBubbleColor(19);
			break;
		case '!':
			blocks[i, j].ChangeBubbleColor(20);
			break;
		case '#':
			blocks[i, j].ChangeBubbleColor(21);
			break;
		case '$':
			blocks[i, j].ChangeBubbleColor(22);
			break;

		}
	}

	/// <summary>
	/// ブロッククリア用チェッカー
	/// (ブロック置きっぱなしで交換できなくなるバグを防ぐ)
	/// </summary>
	/// <returns>The clear block.</returns>
	public bool CheckClearBlock()
	{
		// 全体なめ
		for (int x = 1; x < numY - 1; x++)
		{
			for (int y = 0; y < numX; y++)
			{
				// 置いたら下にブロックを探す
				if(blocks[x, y].blockmode == 23)
				{
					// For each mode-23 cell the walk goes down its column past mode-12 cells;
					// reaching row numY - 1 or a null cell returns true, while any other cell ends
					// the walk for that column. Example: numY 10, mode 23 at row 7 over mode 12 at
					// row 8: row 9 equals numY - 1, so true.
					int searchLine = 1;
					for(; searchLine < numY; searchLine ++)
					{
						if(x + searchLine >= numY - 1) // 置いた下一番下の素材にまで捜索終了したら消える判定にする
						{
							return true;
						}

						if(blocks[x + searchLine, y] == null) 
						{
							return true;
						}

						// 綱まで来た
						if(blocks[x + searchLine, y].blockmode == 12)
						{
							continue;
						}
						break;
					}
				}
			}
		}
		// False when every mode-23 cell has some other cell below its run of mode-12 cells, or
		// when there are none.
		return false;
	}

	void BlocksInstantiate(int i, int j)
	{
		// A cell already created keeps its object and is only repositioned and renamed.
		if (blocks[i, j] == null)
		{
			blocks[i, j] = ((GameObject)GameObject.Instantiate(blockBase.gameObject)).GetComponent<CreateBlock>();
			blocks[i, j].transform.parent = blockBase.transform.parent;
		}
		Vector3 pos = blocks[i, j].transform.localPosition;
		Vector3 basePos = blockBase.transform.localPosition;
		
		pos.x = basePos.x + (bubbleOffsetX * j);
		// Row 1 sits at blockBase's height and each later row is 52 lower; cell (3, 2) lands 104
		// right of and 104 below blockBase.
		pos.y = blockBase.transform.localPosition.y - (bubbleOffsetY * (i - 1));
		blocks[i, j].transform.localPosition = pos;
		blocks[i, j].transform.localScale = blockBase.transform.localScale;
		blocks[i, j].sprite.transform.localEulerAngles = Vector3.zero;

		blocks[i, j].indexX = j;
		blocks[i, j].indexY = i;

		blocks[i, j].name = "Bubble" + i + "_" + j;
	}

	public void Clear()
	{
		for (int i = 1; i < numY - 1; i ++)
		{		
			for (int j = 0; j < numX;j ++)
			{
				blocks[i, j].ChangeBubbleColor(0);
			}
		}
		CreateBlock.clearPanelNum = 0;
		CreateBlock.clearBlockNum = 0;
		CreateBlock.clearFlowerNum = 0;
	}
}
