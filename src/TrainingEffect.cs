/*
 * A floating reward icon: Init anchors the tween's endpoints, labels the amount and picks the
 * icon, and the object destroys itself once the tween is no longer enabled.
 */
using UnityEngine;

public class TrainingEffect : MonoBehaviour
{
	public TweenPosition tweenPos;
	public UILabel addNumLabel;
	public UISprite sprite;

	public void Init(EffectType type, int addNum)
	{
		// from and to start as offsets scaled by localScale.x, and to becomes relative to the new
		// start: scale 2, from (0, 10) at position (100, 0) gives (100, 20); to (0, 30) becomes
		// (100, 80).
		tweenPos.from *= this.transform.localScale.x;
		tweenPos.from += this.transform.localPosition;

		tweenPos.to *= this.transform.localScale.x;
		tweenPos.to += tweenPos.from;
		if(addNum > 0)
		{
			addNumLabel.text = "+" + addNum;
		}
		else
		{
			addNumLabel.gameObject.SetActive(false);
		}
		switch(type)
		{
		case EffectType.Exp:
			sprite.spriteName = "ham_level_star";
			break;
		case EffectType.Coin:
			sprite.spriteName = "coin";
			break;
		}
	}

	void Update()
	{
		if(!tweenPos.enabled)
		{
			Destroy(this.gameObject);
		}
	}

	public enum EffectType
	{
		Exp,
		Coin
	}
}
