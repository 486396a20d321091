/*
 * Opens the Tapjoy offer wall on click, only when DiamondShop.TapjoyAndCARewardList has an entry
 * at this button's tapjoyPlace index.
 */
using System.Linq;
using UnityEngine;
using ObveZa;

public class TapjoyShowOfferButton : MonoBehaviour
{
	[SerializeField()] private DiamondShop.TapjoyPlace tapjoyPlace;

	private void OnClick()
	{
		if(DiamondShop.TapjoyAndCARewardList.Count <= (int)tapjoyPlace)
		{
			return;
		}
	
		TapjoyPlacement.ShowWall();
	}
}
