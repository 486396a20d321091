/*
 * Shows one town mission card, either its front with progress and a claim notice or its back. It
 * can flip from front to back with a scale animation. Initialize returns whether the notice is
 * showing. StartRotate shrinks the card to zero width, redraws it as received, widens it again,
 * and then tells the manager the flip is done.
 */
using UnityEngine;
using System.Collections;

public class CityMissionItem : MonoBehaviour {
  [SerializeField]
	private CityMissionManager cityMissionManager;
  
  [SerializeField]
  private UISprite missionSprite;
  
  [SerializeField]
  private UILabel countLabel;
  
  [SerializeField]
  private GameObject noticeObject;
  
  [SerializeField]
  private BoxCollider buttonCollider;

  [SerializeField]
  private GameObject frontObject;

  [SerializeField]
  private GameObject backObject;

  public int id{get; private set;}
  
  private CityMissionManager.CityMission cityMission;

  public bool Initialize(CityMissionManager.CityMission cityMission, bool receive, bool currentFinish, bool resize)
  {
		// A null mission clears id and reports that no notice is showing.
		if(cityMission == null)
    {
      id = 0;
      return false;
    }
    
    this.cityMission = cityMission;
    id = cityMission.id;

    // Restores full width, since a flip changes the card's horizontal scale.
    if(resize)
    {
      rotateObject.transform.SetLocalScaleX(1f);
    }

    // The front shows when the reward is not yet received, or when this is the current finished
    // mission. In the second case the notice is hidden and the button is disabled.
    if(!receive || currentFinish)
    {
      missionSprite.spriteName = "icon_challenge_" + cityMission.id;
      
      int needCount = cityMission.needCount;
      int nowCount = SaveData.instance.GetItemCityNum(ORMAccessMst.MstItemCategory.cityMission, cityMission.id);
      
      // Progress is capped, so 12 of 10 shows "10/10" and, unless currentFinish is set, turns the
      // notice on.
      if(nowCount > needCount)
      {
        nowCount = needCount;
      }
      
      countLabel.text = nowCount + "/" + needCount;
      
      noticeObject.SetActive(nowCount >= needCount && !currentFinish);
      buttonCollider.enabled = !currentFinish;
      
      frontObject.SetActive(true);
      backObject.SetActive(false);
    }else{
      // The received back face shows no count and cannot be clicked.
      countLabel.text = string.Empty;
      
      noticeObject.SetActive(false);
      buttonCollider.enabled = false;
      
      frontObject.SetActive(false);
      backObject.SetActive(true);
    }

    return noticeObject.activeSelf;
	}
  
  public void Click()
  {
		cityMissionManager.OpenDetail(cityMission);
  }

  [SerializeField]
  private GameObject rotateObject;

  [SerializeField]
  private float rotateTime = 1f;

  /// <summary>
  /// Each half of the flip takes half of rotateTime, which is 0.5 seconds with the default of 1.
  /// </summary>
  private float rotateTimeHalf{
    get{
      return rotateTime / 2f;
    }
  }
  private float rotateCount = 0f;

  public void StartRotate()
  {
    rotateCount = 0f;
    StartCoroutine(UpdateRotate());
  }

  private IEnumerator UpdateRotate()
  {
    while(rotateCount < rotateTimeHalf)
    {
      rotateCount += Time.deltaTime;
      rotateObject.transform.SetLocalScaleX(Mathf.Lerp(1f, 0f, rotateCount / rotateTimeHalf));
      yield return null;
    }
    rotateObject.transform.SetLocalScaleX(0f);

    // At zero width the card is redrawn with receive true and currentFinish false, which selects
    // the back face.
    Initialize(cityMission, true, false, false);

    rotateCount = 0f;
    while(rotateCount < rotateTimeHalf)
    {
      rotateCount += Time.deltaTime;
      rotateObject.transform.SetLocalScaleX(Mathf.Lerp(0f, 1f, rotateCount / rotateTimeHalf));
      yield return null;
    }
    rotateObject.transform.SetLocalScaleX(1f);

    // Reached only after the widening half has ended at full scale.
    cityMissionManager.FinishRotate();
  }
}
