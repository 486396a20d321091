/*
 * Shows one reward as an item icon and an amount prefixed with "x", so a volume of 3 reads "x3".
 * It can be filled from a collection reward or a daily mission reward. Both overloads draw the
 * icon through BuyDiamondWindow.SetSpriteName using the reward's category and item id.
 */
using UnityEngine;

public class CollectionRewardItem : MonoBehaviour 
{	
	[SerializeField] private UISprite _itemSprite;	//アイテム画像
	[SerializeField] private UILabel _volumeLabel;	//アイテム個数文字

	/// <summary>
	/// コレクション報酬で初期化
	/// </summary>
	public void Initialize (CollectionListWindow.CollectionReward.Reward reward)
	{
		//画像セット
		BuyDiamondWindow.SetSpriteName (_itemSprite, reward.rankCategory, reward.rankItem, false);

		//個数セット
		_volumeLabel.text = "x" + reward.rankVolume;
	}

	/// <summary>
	/// デイリーミッション報酬で初期化
	/// </summary>
	public void Initialize (DailyMissionManager.MissionReward reward)
	{
		//画像セット
		BuyDiamondWindow.SetSpriteName (_itemSprite, reward.rewardCategory, reward.rewardId, false);

		//個数セット
		_volumeLabel.text = "x" + reward.rewardVolume;
	}
}
