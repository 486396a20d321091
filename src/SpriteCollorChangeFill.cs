/*
 * Blends the colour of an NGUI sprite by its fill amount, using thresholds set in the inspector.
 * Every frame it finds the pair of thresholds around the current fill and takes the colour between
 * their two colours in proportion. A fill above the last threshold takes the last colour, and a
 * fill at or below the first threshold takes the first colour.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpriteCollorChangeFill : MonoBehaviour {
	
	public UISprite changeSprite;
	/// <summary>
	/// Each entry pairs a fill threshold with a colour. The loop reads the entries in list order,
	/// expecting the changenum values to rise.
	/// </summary>
	public List<ChangeColorList> changeColorList;
	// Use this for initialization
	void Start ()
	{
	}

	[System.Serializable]
	public class ChangeColorList
	{
		public Color color;
		public float changenum;
		
	}

	void Update ()
	{
		// An entry whose threshold is below the fill but whose next threshold is also below it
		// sets nothing, so the loop moves on to the next pair.
		for (int i = 0; i < changeColorList.Count ; i++) {
			if (changeColorList[i].changenum < changeSprite.fillAmount) {
				if (i == changeColorList.Count - 1) {
					changeSprite.color = changeColorList [i].color;
					break;
				} else {
					// A fill that lands exactly on the next threshold takes that entry's colour
					// unchanged.
					if (changeColorList [i + 1].changenum == changeSprite.fillAmount) {
					
						changeSprite.color = changeColorList [i + 1].color;
						break;
					
				} else if (changeColorList [i + 1].changenum > changeSprite.fillAmount) {
						// The interpolation runs back from the upper colour. For example,
						// thresholds 0.2 (red) and 0.6 (green) with fill 0.4 give a factor of
						// 0.2/0.4 = 0.5, so R = 0 - (-0.5) = 0.5 and G = 1 - 0.5 = 0.5.
						float menaty = Mathf.Abs (changeColorList [i].changenum - changeColorList [i + 1].changenum);

						float tmpR = (changeColorList [i + 1].color.r - changeColorList [i].color.r) * ((changeColorList [i + 1].changenum - changeSprite.fillAmount) / (changeColorList [i + 1].changenum - changeColorList [i].changenum));
						float tmpG = (changeColorList [i + 1].color.g - changeColorList [i].color.g) * ((changeColorList [i + 1].changenum - changeSprite.fillAmount) / (changeColorList [i + 1].changenum - changeColorList [i].changenum));
						float tmpB = (changeColorList [i + 1].color.b - changeColorList [i].color.b) * ((changeColorList [i + 1].changenum - changeSprite.fillAmount) / (changeColorList [i + 1].changenum - changeColorList [i].changenum));

						// Alpha is 0 here, so the subtraction leaves the upper entry's alpha
						// unchanged.
						Color tmpColor = new Color (tmpR, tmpG, tmpB, 0);

						changeSprite.color = changeColorList [i + 1].color - tmpColor;

						break;
					
				}
			}
			} 
			else {
				changeSprite.color = changeColorList [i].color;
				
				// When the fill is at or below the first threshold, the first colour has just been
				// set and nothing more applies.
				if(i == 0)
				{
					break;
				}
			}
			

		}




	}


}
