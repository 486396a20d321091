/*
 * Extends the shared reward cell with a label made of the reward id plus a localized suffix, and a
 * clear marker set by the caller.
 */
using UnityEngine;

public class DailyMissionRewardItem : CollectionRewardItem {
  [SerializeField]
  private UILabel countLabel;
  
  [SerializeField]
  private GameObject clearObject;

  public void Initialize(DailyMissionManager.MissionReward reward, bool clear)
  {
    Initialize(reward);

    countLabel.text = reward.id + LocalizationCustom.Get("960", LocalizationCustom.LocalizeType.Button);
    clearObject.SetActive(clear);
  }
}
