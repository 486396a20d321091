/*
 * Fills one daily mission row with an icon, a sentence built from two localized fragments around
 * the required count, the progress, and a clear mark.
 */
using UnityEngine;

public class DailyMissionItem : MonoBehaviour {
  [SerializeField]
  private UISprite missionSprite;
  
  [SerializeField]
  private UILabel missionLabel;
  
  [SerializeField]
  private UILabel countLabel;
  
  [SerializeField]
  private GameObject clearObject;
  
  public void Initialize(int missionType, int count, int need)
  {
    missionSprite.spriteName = "icon_mission_" + missionType;
    missionLabel.text = LocalizationCustom.Get("m_" + missionType + "_1", LocalizationCustom.LocalizeType.Normal) + need + LocalizationCustom.Get("m_" + missionType + "_2", LocalizationCustom.LocalizeType.Normal);
    
    // Progress is capped at the requirement, so 7 of 5 shows "5/5". The clear mark appears once
    // count reaches need.
    if(count > need)
    {
      count = need;
    }
    
    countLabel.text = count + "/" + need;
    
    clearObject.SetActive(count >= need);
  }
}
