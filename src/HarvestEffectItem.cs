/*
 * Hides the harvest effect when its animation ends, runs its one-shot finish callback, then
 * credits any pending coins to the header.
 */
using UnityEngine;

public class HarvestEffectItem : MonoBehaviour
{

	public UISprite sprite;
	public UILabel num;
	public System.Action finishAction;
	public int coinNum;
	
	//Animationイベント
	public void EffectEnd()
    {
		this.gameObject.SetActive(false);
		if(finishAction != null)
		{
			finishAction();
			finishAction = null;
		}

		if (coinNum > 0)
		{
			CityHeader.AddMinusCoin(-coinNum);
		}
    }
}
