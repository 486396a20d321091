/*
 * Builds one showcase lot from a saved layout string by spawning decoration prefabs at computed
 * local positions and sort orders. It then replays their tap animation on a staggered timer.
 * Initialize always tears down the previous pieces first, so it can be called again with a new
 * layout, and a null layout hides the lot through Delete. The master list and the timer list are
 * filled in step with the animation list, so Update uses one index for all three.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExhibisionSaleProduct : MonoBehaviour {
  private const float animSpan = 15f;

  [SerializeField]
  private List<FurnitureAnimation> _furnitureAnimationList;
  
  [SerializeField]
  private ExhibitionSaleManager _exhibitionSaleManager;
  
  [SerializeField]
  private GameObject _seatObject;
  
  private ExhibitionSaleManager.ExhibitionSaleDto _exhibitionSaleDto;

  private List<Mst_Building> mstList = new List<Mst_Building>();
  private List<float> countList = new List<float>();

  public void Initialize(ExhibitionSaleManager.ExhibitionSaleDto exhibitionSaleDto)
  {
    if(_furnitureAnimationList != null)
    {
      // Walks backwards so that RemoveAt does not shift entries that are still to be visited.
      for(int i = _furnitureAnimationList.Count-1;i >= 0;i--)
      {
        if(_furnitureAnimationList[i] == null)
        {
          continue;
        }

        if(_furnitureAnimationList[i].gameObject != null)
        {
          DestroyObject(_furnitureAnimationList[i].gameObject);
        }
        _furnitureAnimationList.RemoveAt(i);
      }

      _furnitureAnimationList.Clear();
    }
    
    mstList.Clear();
    countList.Clear();

    if(exhibitionSaleDto == null)
    {
      Delete();
      return;
    }
    
    _seatObject.SetActive(true);
    gameObject.SetActive(true);

    _exhibitionSaleDto = exhibitionSaleDto;
    
    // The layout is comma-separated entries of id_x_y_direction; any number that fails to parse
    // stays 0.
    string[] furnitureItem = exhibitionSaleDto.data.Split(',');

    float count = 0f;

    for(int i = 0, length = furnitureItem.Length;i < length;i++)
    {
      string[] splitItem = furnitureItem[i].Split('_');

      int furnitureId = 0;
      int setX = 0;
      int setY = 0;
      int direction = 0;

      int.TryParse(splitItem[0], out furnitureId);
      int.TryParse(splitItem[1], out setX);
      int.TryParse(splitItem[2], out setY);
      int.TryParse(splitItem[3], out direction);

      Mst_Building mstBuilding = SaveData.instance.GetMstBuilding(furnitureId);
      
      if(mstBuilding == null)
      {
        continue;
      }

      ORMAccessMst.BuildingCategory mstType = SaveData.instance.oRMAccessMst.ConvertBuildingCategory(mstBuilding.category);

      // Only decoration-category buildings are shown; other entries are skipped and get no slot in
      // the parallel lists.
      if(mstType != ORMAccessMst.BuildingCategory.decoration)
      {
        continue;
      }

      GameObject loadObject = Resources.Load("Animation/Building_" + mstBuilding.id, true) as GameObject;

      if(loadObject == null)
      {
        continue;
      }

      GameObject furniture = GameObject.Instantiate(loadObject);
      
      furniture.transform.SetParent(transform, false);
      // Direction 1 mirrors the piece horizontally, and the footprint offset below is mirrored to
      // match.
      furniture.transform.SetLocalScaleX(direction == 1 ? -1f :  1f);
      
      furniture.gameObject.SetActive(true);
      
      FurnitureAnimation furnitureAnimation = furniture.GetComponent<FurnitureAnimation>();
      
      // 家具の初期化
      if(furnitureAnimation == null){
        DestroyObject(furniture);
        continue;

      }

      _furnitureAnimationList.Add(furnitureAnimation);

      // The offset comes from the building's two size values. For example, size1 2 and size2 1
      // give (0.25, 0.25), which scales to (19.75, 10).
      Vector3 pos = new Vector3((mstBuilding.size1 - mstBuilding.size2) * 0.25f, (mstBuilding.size1 + mstBuilding.size2 - 2) * 0.25f);
      
      pos.x = pos.x * 79;
      if(direction == 1){
        pos.x = -pos.x;
      }
      pos.y = pos.y * 40;
      
      // Grid coordinates are 1-based. After the decrement, cell (1,1) adds no offset, and each
      // step in x or y moves 39.5 sideways and 20 up.
      setY--;
      setX--;
      
      pos.x += (setY * 39.5f - setX * 39.5f);
      pos.y += (setY * 20f + setX * 20f);
      
      furniture.transform.localPosition = pos;
      
      List<SpriteRenderer> spriteList = furnitureAnimation.spriteRendererList;
      
      // The sort order uses the height within the parent, so pieces placed higher get a smaller
      // order and draw behind lower ones. For example, a height of 200 gives -20. A nonzero bottom
      // flag subtracts 500 more, so the piece draws under the rest.
      pos.y = pos.y + transform.localPosition.y;
      //前後関係
      int sortOrder = Mathf.RoundToInt(-pos.y) / 10;
      if(mstBuilding.bottom != 0){
        sortOrder -= 500;
      }
      
      for(int k = 0, kMax = spriteList.Count; k < kMax; k++)
      {
        spriteList[k].sortingOrder = sortOrder;
      }

      mstList.Add(mstBuilding);
      // Timers start at 0, 2, 4 seconds and so on. The first piece plays on the first frame, later
      // ones follow two seconds apart, and then each repeats every 15 seconds.
      countList.Add(count);
      count += 2f;
    }
  }
  
  private void Update()
  {
    for(int i = 0, length = countList.Count;i < length;i++)
    {
      countList[i] -= Time.deltaTime;
      
      if(countList[i] <= 0)
      {
        countList[i] = animSpan;
        // Only animation type 3 plays the tap clip, but every piece still resets its timer.
        if(mstList[i].anim_type == 3 && _furnitureAnimationList[i].buildingAnimator != null)
        {
          _furnitureAnimationList[i].buildingAnimator.Play("tap");
        }
      }
    }
  }
  
  public void Delete()
  {
    if(_furnitureAnimationList != null)
    {
      for(int i = _furnitureAnimationList.Count-1;i >= 0;i--)
      {
        if(_furnitureAnimationList[i] == null)
        {
          continue;
        }
        
        if(_furnitureAnimationList[i].gameObject != null)
        {
          DestroyObject(_furnitureAnimationList[i].gameObject);
        }
        _furnitureAnimationList.RemoveAt(i);
      }
      
      _furnitureAnimationList.Clear();
    }
    
    // Deactivating the lot also stops its Update from running.
    _seatObject.SetActive(false);
    gameObject.SetActive(false);
  }
  
  public void Click()
  {
    _exhibitionSaleManager.SelectExhibitionSale(_exhibitionSaleDto, transform.localPosition);
  }
}
