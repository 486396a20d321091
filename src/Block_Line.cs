/*
 * Shows or hides the line overlay on a block. SetLineSprite runs when lineFlag is set and from
 * SetType, and it touches the sprites only when the visibility computed from
 * blockManager.CheckNotLineMoveType differs from the current state.
 */
using UnityEngine;

public partial class Block : MonoBehaviour
{
	public bool lineFlag
	{
		get
		{
			return lineFlagValue;
		}
		set
		{
			lineFlagValue = value;
			SetLineSprite();
		}
	}

	/// <summary>
	/// Without the line flag nothing changes here, so any sprites already shown stay as they are.
	/// </summary>
	private void SetLineSprite()
	{
		if (!lineFlagValue)
		{
			return;
		}
		lineDispFlag = !blockManager.CheckNotLineMoveType(this);
		if (lineDispFlag != lineSprite.gameObject.activeSelf)
		{
			lineSprite.gameObject.SetActive(lineDispFlag);
			if (lineXFlag)
			{
				lineXSprite.gameObject.SetActive(lineDispFlag);
				if (lineDispFlag)
				{
					// Copies the manager's shared curve onto the newly shown line sprite so its
					// breathing color follows it.
					if (blockManager.lineMoveColor != null)
					{
						BreathMoveColor breathMoveColor = lineXSprite.GetComponent<BreathMoveColor>();
						if (breathMoveColor != null)
						{
							breathMoveColor.animationCurve = blockManager.lineMoveColor.animationCurve;
						}
					}
				}
			}
			if (lineYFlag)
			{
				lineYSprite.gameObject.SetActive(lineDispFlag);
				if (lineDispFlag)
				{
					if (blockManager.lineMoveColor != null)
					{
						BreathMoveColor breathMoveColor = lineYSprite.GetComponent<BreathMoveColor>();
						if (breathMoveColor != null)
						{
							breathMoveColor.animationCurve = blockManager.lineMoveColor.animationCurve;
						}
					}
				}
			}
		}
	}
}
