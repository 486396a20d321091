/*
 * Drives one placed piece of furniture, building, decoration or obstacle in the city scene, from
 * its saved record to its on-screen state and its tap responses. Setup runs in this order:
 * SetUseItem loads the saved row and the production or restaurant state, SetMstBuilding applies
 * master data (physics layer, footprint, sizeOffset), and InitSpriteRenderer spawns the animation
 * prefab, which reads mstBuilding. Each frame, Update refreshes the timer meter, the completion
 * flag, seed growth, restaurant customer sprites, obstacle tinting and collider enabling.
 * FurnitureTap sends a tap to harvest, seed, window or restaurant handling by itemType. All
 * instances share the static touchEventDownFurniture, which picks the one whose meter may show.
 */
using ObveZa.MonoBehaviour.WWW.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each instance is identified by the triple itemType, itemNo and identityNo, which is passed as
/// the key to every ORMAccess and SaveData lookup and update below.
/// </summary>
public class FurnitureManager : MonoBehaviour {
    /// <summary>
    /// These values are cast to int and written to GameObject.layer in SetMstBuilding, so they must
    /// match the layer indices configured in the project.
    /// </summary>
    public enum Layer {
        Building = 11,
        BuildingAnimal = 12,
        Animal = 13,
        BuildingPileUp = 16
    }

    /// <summary>
    /// Together with itemNo and identityNo this forms the save key, and FurnitureTap picks its
    /// whole branch (decoration, kitchen, shop, obstacle, restaurant) from it.
    /// </summary>
    public ORMAccess.CategoryType itemType = ORMAccess.CategoryType.Max;
    public int identityNo = 0;
    public int itemNo = 1;
    /// <summary>
    /// Both position methods recompute this; it stays 0 when no floor's diamond contains the
    /// object's position.
    /// </summary>
    public int floorId { get; private set; }

    /// <summary>
    /// Filled by SetMstBuilding from buildingCategory and itemNo; null when no master row matches,
    /// in which case CheckTutorial treats the object as blocked and PlaySound stays silent.
    /// </summary>
    [HideInInspector]
    public Mst_Building mstBuilding = null;

    /// <summary>
    /// Derived in SetMstBuilding from size1 and size2, and its x sign is flipped every time the
    /// object is mirrored, so UpdatePositionDatabase subtracts the offset on the correct side for
    /// either orientation.
    /// </summary>
    public Vector2 sizeOffset = Vector2.zero;
    public StationaryMove stationaryMove = null;
    public FurnitureAnimation furnitureAnimation = null;
    public BoxCollider boxCollider = null;
    public BoxCollider flagBoxCollider = null;
    public bool seedFlag = false;
    public float size1 = 1f;
    public float size2 = 1f;
    public DecorationSeedAnimation decorationSeedAnimation;
    /// <summary>
    /// When true, taps stop after the sound, meters and flags are hidden, and cooking, seed and
    /// save paths skip their writes.
    /// </summary>
    protected bool visitMode = false;

    /// <summary>
    /// DeleteObstacle indexes this with (NeedExpandItem[money_type] - 1), so only lookup results 1
    /// and 2 fall inside this array.
    /// </summary>
    private int[] RemoveRewardCoin = new int[] { 1000, 1500 };

    public void InitVisit () {
        visitMode = PostManager.VisitMode;
    }

    protected void Init () {

    }

    public Tbl_User_Item useItem = null;

    /// <summary>
    /// Restores the saved layout: state08 equal to 1 marks a mirrored object, state01 and state02
    /// are the local x and y. Mirroring here negates whatever scale is current instead of setting
    /// it, so it assumes the object starts unmirrored and is loaded once.
    /// </summary>
    public void UpdatePositionFromDatabase () {

        if (useItem != null) {
            Vector3 sclValue;
            //左右反転処理
            if (useItem.state08 == 1) {
                sclValue = Vector3.zero;
                // Keeps sizeOffset in step with the flipped visuals, exactly as UpdateReverce
                // does.
                sizeOffset.x = -sizeOffset.x;
                if (animationParent != null) {
                    sclValue = animationParent.transform.localScale;
                    sclValue.x = -sclValue.x;
                    animationParent.transform.localScale = sclValue;
                }

                if (stationaryMove != null && stationaryMove.editPolygonColliderCity != null) {
                    sclValue = stationaryMove.editPolygonColliderCity.transform.localScale;
                    sclValue.x = -sclValue.x;
                    stationaryMove.editPolygonColliderCity.transform.localScale = sclValue;
                }
            }

            // The existing z is kept so the object's depth is not replaced by the saved 2D
            // position.
            transform.localPosition = new Vector3(useItem.state01, useItem.state02, transform.localPosition.z);
            floorId = 0;
            if (ExtensionManager.Instance != null && ExtensionManager.Instance.floorManagers != null) {
                FloorManager[] floors = ExtensionManager.Instance.floorManagers;
                // Each floor is treated as a rhombus centred on its local position with half-width
                // 474 and half-height 240; the four points passed are its left, top, right and
                // bottom corners. For a floor at (1000, 500) they are (526, 500), (1000, 740),
                // (1474, 500) and (1000, 260).
                Vector3 up = new Vector3(0f, 240f, 0f);
                Vector3 right = new Vector3(474f, 00f, 0f);
                // The first floor that contains the point wins and the loop stops; if none does,
                // floorId keeps the 0 set above.
                for (int i = 0, max = floors.Length; i < max; i++) {
                    Vector3 pos = floors[i].transform.localPosition;
                    if (ExtensionManager.HittestPointPolygon(pos - right, pos + up, pos + right, pos - up, transform.localPosition)) {
                        floorId = floors[i].floorId;
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The order matters: UpdateMeter may show or hide the flag, UpdateFlagCollider then copies the
    /// flag's visibility into flagBoxCollider, UpdateDecorationSeed can force it back on, and
    /// UpdateRestaurant may enable it again. The plain collider is rebuilt from scratch before
    /// UpdateObstacle narrows it.
    /// </summary>
    void Update () {
        UpdateMeter ();
        UpdateFlagCollider ();
        UpdateDecorationSeed ();
        if (flagBoxCollider != null) {
            // This can only switch the flag collider off while an interior, floor-removal or album
            // floor selection is active; turning it on is left to the earlier and later steps.
            flagBoxCollider.enabled = flagBoxCollider.enabled && !ExtensionManager.SelectInterior && !ExtensionManager.IsRemoveFloorInterior && !AlbumManager.IsSelectingFloor;
        }
        if (boxCollider != null) {
            // Rebuilt from the global modes every frame, so UpdateObstacle's &= below always
            // starts from this value rather than from last frame's.
            boxCollider.enabled = !ExtensionManager.SelectInterior && !ExtensionManager.IsRemoveFloorInterior && !AlbumManager.IsSelectingFloor && !PostManager.VoteMode;
        }
        UpdateRestaurant ();
        UpdateObstacle ();
    }

    /// <summary>
    /// Obstacles never show a flag. In visit mode the flag is hidden first, so the collider copy
    /// that follows also turns off and the flag cannot be tapped.
    /// </summary>
    private void UpdateFlagCollider () {
        if (buildingCategory == ORMAccessMst.BuildingCategory.obstacle) {
            return;
        }

        if (visitMode && flagSpriteRenderer != null) {
            flagSpriteRenderer.gameObject.SetActive (false);
        }

        if (flagBoxCollider != null && flagSpriteRenderer != null) {
            flagBoxCollider.enabled = flagSpriteRenderer.gameObject.activeSelf;
        }
    }

    /// <summary>
    /// Saves the position shifted back by sizeOffset scaled by 79 and 40. For size1 = 3, size2 = 1,
    /// sizeOffset is (0.5, 0.5), so x drops by 39.5 and y by 20. The floor test, however, uses the
    /// unshifted transform.localPosition.
    /// </summary>
    public void UpdatePositionDatabase () {
        if (VisitManager.VisitMode) {
            return;
        }

        Vector2 position = transform.localPosition;
        position.x = position.x - (79f * sizeOffset.x);
        position.y = position.y - (40f * sizeOffset.y);

        floorId = 0;
        if (ExtensionManager.Instance != null && ExtensionManager.Instance.floorManagers != null) {
            FloorManager[] floors = ExtensionManager.Instance.floorManagers;
            Vector3 up = new Vector3 (0f, 240f, 0f);
            Vector3 right = new Vector3 (474f, 00f, 0f);
            for (int i = 0, max = floors.Length; i < max; i++) {
                Vector3 pos = floors[i].transform.localPosition;
                if (ExtensionManager.HittestPointPolygon (pos - right, pos + up, pos + right, pos - up, transform.localPosition)) {
                    floorId = floors[i].floorId;
                    break;
                }
            }
        }

        // Writes the shifted position with state05 set to Use under this object's key.
        SaveData.instance.oRMAccess.UpdatePosition (itemType, itemNo, identityNo, position, ORMAccess.State05Type.Use);
    }


    /// <summary>
    /// Folder prefixes for Resources.Load; building and item images share the Building folder,
    /// animated variants use Animation, and completion flags use Flag.
    /// </summary>
    private const string BuildingSpritePath = "Sprite/Building/";
    private const string AnimationSpritePath = "Sprite/Animation/";
    private const string FlagSpritePath = "Sprite/Flag/";

    /// <summary>
    /// Static image used when no animation prefab is spawned; InitSpriteRenderer shows it only
    /// while furnitureAnimation is null.
    /// </summary>
    public SpriteRenderer spriteRenderer;
    [SerializeField]
    private SpriteRenderer treeAnimationRenderer;
    /// <summary>
    /// Almost every per-frame branch (meter, flag, obstacle, seed, restaurant) is chosen from this
    /// value, so it must be set before Update runs meaningful logic.
    /// </summary>
    public ORMAccessMst.BuildingCategory buildingCategory = ORMAccessMst.BuildingCategory.table;
    /// <summary>
    /// When true, SetSprite and SetFlagSprite leave the current images in place.
    /// </summary>
    public bool notChangeSprite = false;
    public bool parentActive;
    /// <summary>
    /// While true, UpdateMeter hides the meter each frame; AnimationEnd clears it.
    /// </summary>
    private bool completedAnime;
    public SaveData.BuildingItem buildingItem;
    public GameObject animationParent;
    public SpriteRenderer flagSpriteRenderer;
    public SpriteRenderer foodSpriteRenderer;
    [SerializeField]
    private GameObject _fortuneTellingObject;

    /// <summary>
    /// itemNo is always stored, but buildingCategory is only updated when a renderer exists,
    /// because the early return skips it.
    /// </summary>
    public void SetSprite (ORMAccessMst.BuildingCategory buildingCategory, int itemNo) {
        this.itemNo = itemNo;

        if (spriteRenderer == null) {
            return;
        }

        this.buildingCategory = buildingCategory;
        if (!notChangeSprite) {
            // Loads "Sprite/Building/building_<itemNo>"; the category does not take part in the
            // name.
            spriteRenderer.sprite = Resources.Load (GetBuildingSpriteName (buildingCategory, itemNo, true), typeof (Sprite), true) as Sprite;
        }
    }

    /// <summary>
    /// The bool named spriteRenderer only chooses whether the folder prefix is included; without
    /// master data the result is an empty string.
    /// </summary>
    public string GetSpriteName (bool spriteRenderer) {
        if (mstBuilding != null) {
            return GetBuildingSpriteName (mstBuilding, spriteRenderer);
        }
        return string.Empty;
    }

    public static string GetBuildingSpriteName (Mst_Building mstBuilding, bool spriteRenderer) {
        if (mstBuilding == null) {
            return string.Empty;
        }

        return GetBuildingSpriteName ((ORMAccessMst.BuildingCategory)mstBuilding.category, mstBuilding.id, spriteRenderer);
    }

    /// <summary>
    /// Only itemNo shapes the name; buildingCategory is ignored. For itemNo 42: (true, false) gives
    /// "Sprite/Building/building_42", (true, true) gives "Sprite/Animation/building_42", and
    /// spriteRenderer false gives "building_42" whatever animation is.
    /// </summary>
    public static string GetBuildingSpriteName (ORMAccessMst.BuildingCategory buildingCategory, int itemNo, bool spriteRenderer, bool animation = false) {

        string spriteName = "building_" + itemNo;

        return (spriteRenderer ? (animation ? AnimationSpritePath : BuildingSpritePath) : string.Empty) + spriteName;
    }

    public static string GetItemSpriteName (Mst_Item mstItem, bool spriteRenderer) {
        if (mstItem == null) {
            return string.Empty;
        }

        return GetItemSpriteName ((ORMAccessMst.MstItemCategory)mstItem.category, mstItem.id, spriteRenderer);
    }

    /// <summary>
    /// The name is the enum member's name, an underscore and the id, e.g. id 7 gives
    /// "&lt;categoryName&gt;_7", prefixed with the Building folder only when spriteRenderer is
    /// true.
    /// </summary>
    public static string GetItemSpriteName (ORMAccessMst.MstItemCategory mstItemCategory, int itemNo, bool spriteRenderer) {
        string spriteName = mstItemCategory.ToString() + "_" + itemNo;

        return (spriteRenderer ? BuildingSpritePath : string.Empty) + spriteName;
    }

    /// <summary>
    /// Tables always use "flag_completion". Other categories are cast to BuildingCreateCategory,
    /// which relies on the two enums sharing numeric values: coin and none keep
    /// "flag_&lt;name&gt;", kitchens show "item_&lt;createNo&gt;", and everything else shows
    /// "flag_item_&lt;itemNo&gt;".
    /// </summary>
    private void SetFlagSprite (bool building) {
        if (flagSpriteRenderer == null || notChangeSprite) {
            return;
        }

        string spriteName = string.Empty;
        if (buildingCategory == ORMAccessMst.BuildingCategory.table) {
            spriteName = "flag_completion";
        } else {
            ORMAccessMst.BuildingCreateCategory buildingDiv = (ORMAccessMst.BuildingCreateCategory)buildingCategory;
            spriteName = "flag_" + buildingDiv.ToString();
            switch (buildingDiv) {
            case ORMAccessMst.BuildingCreateCategory.coin:
            case ORMAccessMst.BuildingCreateCategory.none:
                break;
            default:
                if (itemType == ORMAccess.CategoryType.Kitchen) {
                    spriteName = "item_" + buildingItem.createNo;
                } else {
                    spriteName = "flag_item_" + itemNo;
                }
                break;
            }
        }

        // UpdateMeter calls this every frame while the flag is visible, so the load happens only
        // when the wanted name differs from the loaded sprite's name.
        if (flagSpriteRenderer.sprite == null || flagSpriteRenderer.sprite.name != spriteName) {
            flagSpriteRenderer.sprite = Resources.Load (FlagSpritePath + spriteName, typeof (Sprite), true) as Sprite;
        }
    }

    public GameObject meterObject;
    /// <summary>
    /// The meter's offset from the furniture, captured in InitMeter before the meter is reparented;
    /// UpdateMeter adds it to the object's position each frame.
    /// </summary>
    private Vector3 defaultMeterPos = Vector3.zero;
    /// <summary>
    /// Stays false until InitMeter succeeds; until then the parameterised UpdateMeter returns at
    /// once, so no meter, flag, animation or tutorial finger logic runs from it.
    /// </summary>
    private bool meter = false;

    [SerializeField]
    private GameObject sendMeterObject;

    [SerializeField]
    private GameObject shorteningButton;

    [SerializeField]
    private GameObject coolTimeObject = null;

    [SerializeField]
    private GameObject tutorialFinger = null;

    [SerializeField]
    private UISprite meterFrontSprite;

    [SerializeField]
    private UILabel timeLabel;

    [SerializeField]
    private UISprite meterIconSprite;

    /// <summary>
    /// Needs both meter objects; otherwise the meter stays disabled. The offset is taken from the
    /// meter's and its parent's local positions before the move, then the meter is moved under
    /// sendMeterObject, which is why UpdateMeter must reposition it by hand.
    /// </summary>
    public void InitMeter () {
        if (sendMeterObject == null || meterObject == null) {
            return;
        }

        defaultMeterPos = meterObject.transform.localPosition + meterObject.transform.parent.localPosition;

        if (meterObject.transform.parent != sendMeterObject) {
            meterObject.transform.SetParent (sendMeterObject.transform);
        }

        meter = true;

        UpdateMeter ();
    }

    /// <summary>
    /// Own data is looked up from SaveData; friend data passed in replaces it when visiting. With
    /// addBuildingItem true, the production record is registered in SaveData and SetMstBuilding is
    /// not called here, so the caller must call it before InitSpriteRenderer.
    /// </summary>
    public void SetUseItem (bool addBuildingItem, Tbl_User_Item friendUserItem = null, SaveData.BuildingItem friendBuildingItem = null) {
        if (friendUserItem == null) {
            useItem = SaveData.instance.oRMAccess.GetDataItemOne (itemType, itemNo, identityNo);
        } else {
            useItem = friendUserItem;
        }

        if (useItem != null) {
            if (addBuildingItem) {
                // Registers this item's production state in SaveData from the stored row's state
                // fields, which are passed positionally as the method expects.
                SaveData.instance.AddBuildingItem (itemType, useItem.item_id, useItem.state03, useItem.state07, useItem.state09, useItem.state10, useItem.state06);
            }
        }

        // Tables also fetch their restaurant order, from SaveData for the player's own city or
        // from FriendCityData when friend data is supplied.
        if (friendBuildingItem == null) {
            buildingItem = SaveData.instance.GetBuildingItem (itemType, itemNo, identityNo);

            //レストランの場合
            if (itemType == ORMAccess.CategoryType.Table) {
                restaurantOrder = SaveData.instance.GetRestaurantOrder (itemNo, identityNo);
            }
        } else {
            buildingItem = friendBuildingItem;

            //レストランの場合
            if (itemType == ORMAccess.CategoryType.Table) {
                restaurantOrder = PostManager.FriendCityData.GetRestaurantOrder (itemNo, identityNo);
            }
        }

        if (!addBuildingItem) {
            SetMstBuilding ();
        }
    }

    /// <summary>
    /// Physics layer choice: bottom 1 gives BuildingPileUp, else entry 0 gives Building, else
    /// BuildingAnimal. Without a master row, size1 and size2 keep their previous values (1 by
    /// default) and the layer is left alone.
    /// </summary>
    public void SetMstBuilding () {
        mstBuilding = SaveData.instance.GetMstBuilding (buildingCategory, itemNo);
        if (mstBuilding != null && stationaryMove != null) {
            if (stationaryMove.rigidbody != null) {
                if (mstBuilding.bottom == 1) {
                    stationaryMove.rigidbody.gameObject.layer = (int)Layer.BuildingPileUp;
                } else if (mstBuilding.entry == 0) {
                    stationaryMove.rigidbody.gameObject.layer = (int)Layer.Building;
                } else {
                    stationaryMove.rigidbody.gameObject.layer = (int)Layer.BuildingAnimal;
                }
            }
            stationaryMove.bottom = mstBuilding.bottom == 0 ? false : true;
            size1 = mstBuilding.size1;
            size2 = mstBuilding.size2;

            if (stationaryMove.boxCollider != null && stationaryMove.boxCollider2 != null) {
                // The footprint is truncated to int, so only a size1 of 1 (after truncation) uses
                // the first collider; any other width uses boxCollider2.
                int size = (int)size1;
                stationaryMove.boxCollider.enabled = (size == 1);
                stationaryMove.boxCollider2.enabled = !(size == 1);
            }
        }

        if (stationaryMove != null) {
            if (stationaryMove.editPolygonColliderCity != null) {
                // The Vector3 built from the footprint is cast to Vector2, so only size1 and size2
                // reach the polygon collider.
                stationaryMove.editPolygonColliderCity.Set ((Vector2)new Vector3 (size1, size2));
            }
            // Obstacles get no tile footprint, unlike every other category.
            if (buildingCategory != ORMAccessMst.BuildingCategory.obstacle) {
                stationaryMove.InitTile (size1, size2);
            }
        }

        // Examples: 1x1 gives (0, 0), 2x2 gives (0, 0.5), 3x1 gives (0.5, 0.5). This always writes
        // a positive x, so any mirroring already applied to sizeOffset is lost; mirroring must
        // happen after this call.
        sizeOffset = new Vector2 ((size1 - size2) / 4f, (size1 + size2 - 2) / 4f);
    }

    /// <summary>
    /// Number of frames' worth of deltaTime, totalling 5, that the selected object keeps its meter
    /// before touchEventDownFurniture is cleared outside the tutorial.
    /// </summary>
    private float eventTime {
        get { return 5f; }
    }

    private float eventCount = 0f;

    /// <summary>
    /// A restaurant order takes precedence over the production record. For production, coolTime is
    /// true when createNo is 0, meaning nothing is being made.
    /// </summary>
    private void UpdateMeter () {
        //オブジェクトのみの場合は表示しない
        if (buildingCategory == ORMAccessMst.BuildingCategory.obstacle || buildingCategory == ORMAccessMst.BuildingCategory.decoration) {
            DeleteMeterObject ();
            return;
        }

        if (restaurantOrder != null) {
            UpdateMeter (restaurantOrder.restTime, restaurantOrder.totalTime);
            // Clearing the latch lets the next DeleteMeterObject call actually hide things again.
            oldDeleteMeter = false;
        } else if (buildingItem != null) {
            UpdateMeter (buildingItem.restTime, buildingItem.maxTime, buildingItem.createNo == 0 ? true : false);
            oldDeleteMeter = false;
        } else {
            DeleteMeterObject ();
        }
    }

    /// <summary>
    /// Latch that makes DeleteMeterObject hide the meter and flag only once until a meter update
    /// clears it. Decorations call DeleteMeterObject every frame, so without the latch
    /// UpdateDecorationSeed could never keep its ready flag visible.
    /// </summary>
    private bool oldDeleteMeter = false;

    private void DeleteMeterObject () {
        if (oldDeleteMeter) {
            return;
        }

        if (meterObject != null) {
            meterObject.SetActive (false);
        }

        if (coolTimeObject != null) {
            coolTimeObject.SetActive (false);
        }

        if (meterObject != null) {
            meterObject.gameObject.SetActive (false);
        }

        if (flagSpriteRenderer != null) {
            flagSpriteRenderer.gameObject.SetActive (false);
        }

        oldDeleteMeter = true;
    }

    /// <summary>
    /// Shared by all instances: only the furniture equal to this shows its meter, and it is cleared
    /// five seconds after the touch outside the tutorial.
    /// </summary>
    public static FurnitureManager touchEventDownFurniture = null;

    private bool nowHarvest;

    /// <summary>
    /// Fill example: restTime 30, maxTime 120 gives 1 - 0.25 = 0.75. A maxTime of 0 skips the fill
    /// and label, avoiding a division by zero. Later steps only ever switch the meter off, so its
    /// final visibility is the conjunction of every check below.
    /// </summary>
    private void UpdateMeter (float restTime, float maxTime, bool coolTime = false) {
        if (!meter) {
            return;
        }
        // Because the meter lives under sendMeterObject, its position is rebuilt each frame from
        // the furniture's local position plus the stored offset.
        meterObject.transform.localPosition = defaultMeterPos + base.gameObject.transform.localPosition;
        if (maxTime > 0f) {
            meterFrontSprite.fillAmount = 1f - (restTime / maxTime);
            timeLabel.text = SaveData.TimeConvertToString ((int)restTime);
        }

        //チュートリアル中はタイマーを表示しない
        if (!CityTutorial.Tutorial) {
            // Outside the tutorial the meter shows while time remains, and the cool-time indicator
            // only appears for tables with nothing in production.
            meterObject.SetActive (restTime > 0f && maxTime > 0f);
            if (coolTimeObject != null) {
                coolTimeObject.SetActive (buildingCategory == ORMAccessMst.BuildingCategory.table ? coolTime : false);
            }
        } else {
            // During the tutorial an idle table hides the meter and the cool-time indicator is
            // always off.
            if (buildingCategory == ORMAccessMst.BuildingCategory.table && coolTime == true) {
                meterObject.SetActive (false);
            } else {
                meterObject.SetActive (restTime > 0f && maxTime > 0f);
            }
            if (coolTimeObject != null) {
                coolTimeObject.SetActive (false);
            }
        }
        if (flagSpriteRenderer != null) {
            // The flag shows only when a timed job has finished (restTime at or below 0 with a
            // positive maxTime) and the object is not idle.
            flagSpriteRenderer.gameObject.SetActive (restTime <= 0f && maxTime > 0f && !coolTime);
            if (flagSpriteRenderer.gameObject.activeInHierarchy) {
                SetFlagSprite (restaurantOrder != null);
            }

            if (_fortuneTellingObject != null && buildingCategory == ORMAccessMst.BuildingCategory.kitchen) {
                // For kitchens the fortune-telling object follows the flag, but only while the
                // fortune type is Love.
                _fortuneTellingObject.SetActive (flagSpriteRenderer.gameObject.activeSelf && SaveData.instance.GetFortuneTellingType () == FortuneTellingManager.Type.Love);
            }
        }

        // A finished kitchen with anim_type 1 plays the "finish" and "completion" states; each
        // Play is guarded by IsName so the animation is not restarted every frame.
        if (restTime <= 0f && furnitureAnimation != null && furnitureAnimation.buildingAnimator != null && !coolTime && mstBuilding.anim_type == 1) {
            //料理制作物置き場
            if (buildingCategory == ORMAccessMst.BuildingCategory.kitchen) {
                string finishState = "finish";
                if (!furnitureAnimation.buildingAnimator.GetCurrentAnimatorStateInfo (0).IsName (finishState)) {
                    furnitureAnimation.buildingAnimator.Play (finishState);
                }
                if (furnitureAnimation.hamsterAnimator != null) {
                    finishState = "completion";
                    if (!furnitureAnimation.hamsterAnimator.GetCurrentAnimatorStateInfo (0).IsName (finishState)) {
                        furnitureAnimation.hamsterAnimator.Play (finishState);
                    }
                }
            }
        }

        // A missing record, a use_flag of -1 or visit mode hides both meter and flag regardless of
        // the timing above.
        if (useItem == null || useItem.use_flag == -1 || visitMode) {
            meterObject.SetActive (false);
            if (flagSpriteRenderer != null) {
                flagSpriteRenderer.gameObject.SetActive (false);
            }
        }

        if (completedAnime) {
            meterObject.SetActive (false);
        }

        // Every instance other than the selected one hides its meter and resets its counter, so
        // only the selected object's eventCount ever reaches eventTime.
        if (touchEventDownFurniture != this) {
            meterObject.SetActive (false);
            eventCount = 0f;
        }

        //アイコン表示
        if (meterIconSprite != null) {
            // Kitchens show the item being made as the meter icon, named "item_<createNo>", only
            // while the meter itself is visible.
            if (buildingCategory == ORMAccessMst.BuildingCategory.kitchen && meterObject.activeSelf) {
                meterIconSprite.spriteName = "item_" + buildingItem.createNo;
                meterIconSprite.gameObject.SetActive (true);
            } else {
                meterIconSprite.gameObject.SetActive (false);
            }
        }

        // After 5 accumulated seconds outside the tutorial the selection is released, and next
        // frame this object's meter hides through the check above.
        eventCount += Time.deltaTime;
        if (eventCount >= eventTime && !CityTutorial.Tutorial) {
            touchEventDownFurniture = null;
        }

        if (tutorialFinger != null) {
            // The tutorial finger appears only on a visible meter during tutorial steps 7 and 12.
            if (meterObject.activeSelf && CityTutorial.Tutorial) {
                if (SaveData.instance.data.tutorial == 7 || SaveData.instance.data.tutorial == 12) {
                    tutorialFinger.SetActive (true);
                } else {
                    tutorialFinger.SetActive (false);
                }
            } else {
                tutorialFinger.SetActive (false);
            }
        }
    }

    public void AnimationEnd () {
        completedAnime = false;
    }

    /// <summary>
    /// Returns true when the tap or touch must be ignored. During the tutorial, objects without
    /// master data, obstacles and decorations are always blocked, kitchens are allowed only at
    /// steps 2 and 8, tables only at 9 and 13, and other categories pass. Outside the tutorial
    /// nothing is blocked.
    /// </summary>
    private bool CheckTutorial () {
        if (CityTutorial.Tutorial) {
            if (mstBuilding == null ||
                mstBuilding.category == (int)ORMAccessMst.BuildingCategory.obstacle ||
                mstBuilding.category == (int)ORMAccessMst.BuildingCategory.decoration) {
                return true;
            }
            if (mstBuilding.category == (int)ORMAccessMst.BuildingCategory.kitchen) {
                if (SaveData.instance.data.tutorial != 2 && SaveData.instance.data.tutorial != 8) {
                    return true;
                }
            } else if (mstBuilding.category == (int)ORMAccessMst.BuildingCategory.table) {
                if (SaveData.instance.data.tutorial != 9 && SaveData.instance.data.tutorial != 13) {
                    return true;
                }
            }
        }

        return false;
    }


    /// <summary>
    /// The tap animation (anim_type 3) and the sound happen before the visit-mode, record and
    /// tutorial gates, so they still play when visiting. A care session ending via FinishCare
    /// consumes the tap.
    /// </summary>
    public void FurnitureTap () {
        if (isDelete) {
            return;
        }

        if (mstBuilding.anim_type == 3 && furnitureAnimation != null) {
            if (furnitureAnimation.buildingAnimator != null) {
                furnitureAnimation.buildingAnimator.Play ("tap");
            }
        }

        PlaySound ();

        if (visitMode) {
            return;
        }

        if (useItem == null) {
            return;
        }
        if (CheckTutorial ()) {
            return;
        }
        //世話をしているキャラがいれば、世話を終えて戻る
        if (CareSelectWindow.Instance != null && CareSelectWindow.Instance.FinishCare (this)) {
            return;
        }
        if (itemType == ORMAccess.CategoryType.Decoration) {
            // A decoration only reacts when it is a seed whose growth time has run out.
            if (useItem.use_flag == (int)ORMAccess.UseFlagType.Seed && buildingItem != null && buildingItem.restTime <= 0f) {
                FinishSeed ();
            }
        } else if (itemType == ORMAccess.CategoryType.Kitchen) {
            // With createNo above 0 a finished kitchen harvests and a running one ignores the tap;
            // with createNo 0 the recipe window opens to start a new job.
            if (buildingItem != null && buildingItem.createNo > 0) {
                if (buildingItem.restTime <= 0f) {
                    Mst_Item mstItem = SaveData.instance.GetMstItem (buildingItem.createNo);
                    if (mstItem != null) {
                        // The worker cat is placed 160 units from the kitchen toward its floor's
                        // centre, or along (2, -1) when the floor is not found. Kitchen at (100,
                        // 0), floor at (400, 400): difference (300, 400), normalised (0.6, 0.8),
                        // times 160 gives (96, 128), so the cat lands at (196, 128).
                        CatManager catManager = stationaryMove.cageManager.GetCatManager (buildingItem.animalId, buildingItem.animalIdentityNo);
                        if (catManager != null) {
                            catManager.gameObject.SetActive (true);
                            catManager.cookingFlag = false;

                            FloorManager[] floors = ExtensionManager.Instance.floorManagers;
                            Vector3 targetPos = Vector3.zero;
                            for (int i = 0, max = floors.Length; i < max; i++) {
                                if (floors[i].floorId == floorId) {
                                    targetPos = floors[i].transform.localPosition - transform.localPosition;
                                    break;
                                }
                            }
                            if (targetPos == Vector3.zero) {
                                targetPos = new Vector3 (2f, -1f, 0f);
                            }
                            targetPos = targetPos.normalized * 160f;
                            catManager.transform.localPosition = transform.localPosition + targetPos;

                            int num = 1;
                            // The Love fortune doubles the amount added to the cat's state 6 from
                            // 1 to 2.
                            if (SaveData.instance.GetFortuneTellingType () == FortuneTellingManager.Type.Love) {
                                num *= 2;
                            }
                            SaveData.instance.oRMAccess.AddDataState (ORMAccess.CategoryType.Cat, buildingItem.animalId, buildingItem.animalIdentityNo, 6, num);
                            SaveData.instance.LoadUserCat ();
                            CollectionListWindow.AddLoveCollect ();
                        }

                        SaveData.instance.AddItemCity ((ORMAccessMst.MstItemCategory)mstItem.category, mstItem.id, 1);

                        SaveData.instance.AddHarvestCount ();
                        Mst_Recipe recipe = SaveData.instance.GetRecipeFromItemId (mstItem.id);
                        CollectionListWindow.AddFoodCollect (recipe, 1);
                        DailyMissionManager.AddMissionProgress ((DailyMissionManager.MissionType)recipe.CookingCategory, 1);
                        CityMissionManager.AddMissionProgress (CityMissionManager.MissionType.MakeFood, 1);

                        // Clearing the record makes createNo 0, so the next tap opens the recipe
                        // window and UpdateMeter treats the kitchen as idle.
                        buildingItem.createNo = 0;
                        buildingItem.animalId = 0;
                        buildingItem.restTime = 0f;
                        buildingItem.maxTime = 0f;
                        buildingItem.SaveBuildingItem ();

                        // The effect starts at the object's position converted into the effect
                        // camera's space by GetWorldPosFromTargetCamera.
                        HarvestEffect.Instance.SetHarvestEffect (1, iTween.EaseType.linear, iTween.EaseType.easeOutBack, HarvestEffect.EffectType.Box, GetWorldPosFromTargetCamera (),
                            Vector3.one, "item_" + mstItem.id, 1, true, null, 0, 0.5f, "Item");

                        OrderManager.OrderAddProgress (OrderManager.OrderType.Cooking, mstItem.id, 1);
                        MainManager.instance.PlaySound (MainManager.SoundType.FoodHarvest);

                        if (furnitureAnimation.buildingAnimator != null && mstBuilding.anim_type == 1) {
                            furnitureAnimation.buildingAnimator.Play ("stop");
                        }

                        //チュートリアルの状態遷移
                        CityTutorial.SetData (CityTutorial.Place.TapTable, false);
                    }
                }
            } else {
                if (CageWindowManager.Instance != null && CageWindowManager.Instance.recipeWindow != null && stationaryMove != null && stationaryMove.cageManager != null) {
                    if (!stationaryMove.cageManager.CheckWindowOpen ()) {
                        CageWindowManager.Instance.recipeWindow.Create (this);
                        MainManager.instance.PlaySound (MainManager.SoundType.TouchSound);
                    }
                }
            }
        } else if (itemType == ORMAccess.CategoryType.Shop) {
            if (CageWindowManager.Instance != null && CageWindowManager.Instance.shopWindow) {
                CageWindowManager.Instance.OpenShopWindow ();
                MainManager.instance.PlaySound (MainManager.SoundType.TouchSound);
            }
        } else if (itemType == ORMAccess.CategoryType.Obstacle) {
            ObstacleRemovalWindow.OpenStatic (this);
        } else if (restaurantOrder != null) {
            if (restaurantOrder.totalTime <= 0f) {
                if (RestaurantManager.Instance != null) {
                    RestaurantManager.Instance.OpenReady (this);
                }
            } else if (restaurantOrder.restTime <= 0f) {
                if (RestaurantManager.Instance != null) {
                    RestaurantManager.Instance.OpenResult (this);
                }
            } else {
                StrokeRestaurant ();
            }
        }
    }

    /// <summary>
    /// 短縮窓表示
    /// </summary>
    public void Shortening () {
        if (CageWindowManager.Instance != null && CageWindowManager.Instance.shorterWorkingWindow != null) {
            CageWindowManager.Instance.shorterWorkingWindow.OpenWindow (this);
        }
    }

    /// <summary>
    /// 短縮に必要なダイヤ数を取得
    /// </summary>
    /// <returns></returns>
    public int GetShorteningValue () {
        // Cost is restTime divided by a per-kind block, rounded up: 5*60 for restaurant orders,
        // 2*60 for tables, 10*60 for anything else. For example 601 on a non-table building gives
        // ceil(601/600) = 2, and a negative restTime clamps to 0.
        int value = 0;
        if (buildingItem == null && restaurantOrder == null) {
            return value;
        }

        if (restaurantOrder != null) {
            value = Mathf.CeilToInt (restaurantOrder.restTime / (float)(5 * 60));
        } else if (itemType == ORMAccess.CategoryType.Table) {
            value = Mathf.CeilToInt (buildingItem.restTime / (float)(2 * 60));
        } else {
            value = Mathf.CeilToInt (buildingItem.restTime / (float)(10 * 60));
        }
        if (value < 0) {
            value = 0;
        }

        return value;
    }

    /// <summary>
    /// Zeroing restTime makes the next UpdateMeter frame show the completion flag; a restaurant
    /// order takes precedence over the production record, as in GetShorteningValue.
    /// </summary>
    public void SuccessShortening () {
        if (visitMode) {
            return;
        }
        if (restaurantOrder != null) {
            restaurantOrder.restTime = 0f;
            restaurantOrder.SaveRestaurantOrder ();
            MainManager.instance.PlaySound (MainManager.SoundType.BuildingComplete);
        } else if (buildingItem != null) {
            buildingItem.restTime = 0f;
            buildingItem.SaveBuildingItem ();
            MainManager.instance.PlaySound (MainManager.SoundType.BuildingComplete);
        }
    }

    public void UpdateUseFlag (ORMAccess.UseFlagType useFlagType) {
        SaveData.instance.oRMAccess.UpdateDataItem (itemType, itemNo, identityNo, useFlagType);
    }


    /// <summary>
    /// Flips only when the current x-scale is not exactly the requested value, so passing the
    /// negated current scale toggles and passing the current one does nothing.
    /// </summary>
    public void UpdateReverce (float sclX) {
        if (animationParent == null) {
            return;
        }

        if (animationParent.transform.localScale.x != sclX) {
            UpdateReverce ();
        }
    }

    /// <summary>
    /// Toggles the mirror state of the visuals, sizeOffset and the polygon collider together. The
    /// saved flag is read from the collider's scale when there is one, otherwise from
    /// animationParent, so both scales must keep the same sign.
    /// </summary>
    public void UpdateReverce () {
        if (animationParent == null) {
            return;
        }

        Vector3 scleValue = animationParent.transform.localScale;
        scleValue.x = -scleValue.x;
        animationParent.transform.localScale = scleValue;

        sizeOffset.x = -sizeOffset.x;

        if (stationaryMove != null && stationaryMove.editPolygonColliderCity != null) {
            scleValue = stationaryMove.editPolygonColliderCity.transform.localScale;
            scleValue.x = -scleValue.x;
            stationaryMove.editPolygonColliderCity.transform.localScale = scleValue;
        }

        SaveData.instance.oRMAccess.UpdateCityReverce (itemType, itemNo, identityNo, (scleValue.x < 0f));
    }

    /// <summary>
    /// Persists the current mirror state from animationParent without changing it.
    /// </summary>
    public void SaveReverce () {
        if (animationParent == null) {
            return;
        }

        Vector3 scleValue = animationParent.transform.localScale;
        SaveData.instance.oRMAccess.UpdateCityReverce (itemType, itemNo, identityNo, (scleValue.x < 0f));
    }

    public void UpdateOrInsertDataItem (ORMAccess.UseFlagType useFlagType) {
        SaveData.instance.oRMAccess.UpdateOrInsertDataItem (itemType, itemNo, identityNo, useFlagType);
    }

    /// <summary>
    /// Makes this object the one whose meter shows, unless a touch message is open or the tutorial
    /// blocks it.
    /// </summary>
    public void TouchEventDown () {
        if (StationaryMove.TouchMessage) {
            return;
        }
        if (CheckTutorial ()) {
            return;
        }

        touchEventDownFurniture = this;
    }


    public string GetSpriteRendererPrefabName () {
        return GetSpriteRendererPrefabName (buildingCategory, itemNo);
    }

    /// <summary>
    /// Both branches give the same path, e.g. itemNo 42 gives "Animation/Building_42".
    /// </summary>
    public static string GetSpriteRendererPrefabName (ORMAccessMst.BuildingCategory buildingCategory, int itemNo) {
        switch (buildingCategory) {
        case ORMAccessMst.BuildingCategory.kitchen:
            return "Animation/Building_" + itemNo;
        default:
            return "Animation/Building_" + itemNo;
        }
    }

    [SerializeField]
    private Camera myCamera = null;
    [SerializeField]
    private Camera targetCamera = null;

    /// <summary>
    /// Projects the object through myCamera into viewport space and back out through targetCamera,
    /// so effects drawn by the other camera appear over the object; the Vector2 drops the viewport
    /// z.
    /// </summary>
    public Vector3 GetWorldPosFromTargetCamera () {
        Vector2 screenPos = myCamera.WorldToViewportPoint (transform.position);
        return targetCamera.ViewportToWorldPoint (screenPos);
    }

    /// <summary>
    /// Marks the row as Sell before destroying the object, so the saved state no longer places it.
    /// </summary>
    public void EatCityFood () {
        UpdateUseFlag (ORMAccess.UseFlagType.Sell);
        Destroy (gameObject);
    }

    /// <summary>
    /// Restarts a job: if the worker cat exists it is hidden and flagged as cooking (not when
    /// visiting) and anim_type 1 plays "run". Without the cat the job cannot continue, so the
    /// record is cleared instead and saved outside visit mode.
    /// </summary>
    public void StratCooking () {
        CatManager catManager = stationaryMove.cageManager.GetCatManager (buildingItem.animalId, buildingItem.animalIdentityNo);
        if (catManager != null) {
            if (!visitMode) {
                catManager.gameObject.SetActive (false);
                catManager.cookingFlag = true;
            }
            if (mstBuilding.anim_type == 1) {
                if (furnitureAnimation.buildingAnimator != null) {
                    furnitureAnimation.buildingAnimator.Play ("run");
                }
                if (furnitureAnimation.hamsterAnimator != null) {
                    furnitureAnimation.hamsterAnimator.Play ("run");
                }
            }

            return;
        }

        buildingItem.maxTime = 0f;
        buildingItem.restTime = 0f;
        buildingItem.createNo = 0;
        buildingItem.animalId = 0;
        if (!visitMode) {
            buildingItem.SaveBuildingItem ();
        }
    }

    /// <summary>
    /// Any previous animation object is destroyed first. Seeds spawn the shared seed prefab, which
    /// is owned through decorationSeedAnimation; its FurnitureAnimation is only borrowed to
    /// register sprite renderers and then dropped, so animator logic elsewhere ignores seeds.
    /// </summary>
    public void InitSpriteRenderer () {
        if (furnitureAnimation != null) {
            Destroy (furnitureAnimation.gameObject);
            furnitureAnimation = null;
        }

        string prefabName = GetSpriteRendererPrefabName ();

        GameObject prefabObject = null;
        if (seedFlag || (buildingCategory == ORMAccessMst.BuildingCategory.decoration && useItem != null && useItem.use_flag == (int)ORMAccess.UseFlagType.Seed)) {
            prefabObject = Instantiate (Resources.Load ("Animation/Building_Seed", true)) as GameObject;
            if (prefabObject != null) {
                decorationSeedAnimation = prefabObject.GetComponent<DecorationSeedAnimation> ();
                decorationSeedAnimation.transform.parent = (animationParent != null) ? animationParent.transform : transform;
                decorationSeedAnimation.transform.localScale = Vector3.one;
                decorationSeedAnimation.transform.localEulerAngles = Vector3.zero;
                decorationSeedAnimation.transform.localPosition = Vector3.zero;
                decorationSeedAnimation.gameObject.SetActive (true);

                furnitureAnimation = prefabObject.GetComponent<FurnitureAnimation> ();
                stationaryMove.SetSpriterendererList (furnitureAnimation.spriteRendererList);
                furnitureAnimation = null;
            }

            if (furnitureAnimation != null) {
                furnitureAnimation.gameObject.SetActive (false);
            }

        } else {
            // Other objects spawn "Animation/Building_<itemNo>"; Resources.Load returning nothing
            // leaves furnitureAnimation null and the static sprite visible.
            if (!string.IsNullOrEmpty (prefabName)) {
                prefabObject = Instantiate (Resources.Load (prefabName, true)) as GameObject;
                prefabObject.SetActive (true);
            }
            if (prefabObject != null) {
                furnitureAnimation = prefabObject.GetComponent<FurnitureAnimation> ();
                if (furnitureAnimation != null) {
                    furnitureAnimation.transform.parent = (animationParent != null) ? animationParent.transform : transform;
                    furnitureAnimation.transform.localScale = Vector3.one;
                    furnitureAnimation.transform.localEulerAngles = Vector3.zero;
                    furnitureAnimation.transform.localPosition = Vector3.zero;
                    stationaryMove.SetSpriterendererList (furnitureAnimation.spriteRendererList);
                    stationaryMove.TileCheck (false);
                    furnitureAnimation.DeleteHamsterSprite ();
                    furnitureAnimation.DeleteFoodSprite ();

                    //障害物の場合アニメーション速度を変える
                    if (buildingCategory == ORMAccessMst.BuildingCategory.obstacle && furnitureAnimation.buildingAnimator != null) {
                        // Each obstacle draws its own speed between 0.25 and 1.25, so copies of
                        // the same prefab play out of step.
                        furnitureAnimation.buildingAnimator.speed = UnityEngine.Random.Range (0.25f, 1.25f);
                    }
                }
            }

            // A kitchen whose record still has createNo above 0 was mid-job when loaded, so
            // StratCooking hides the cat and restarts the animation.
            if (mstBuilding.category == (int)ORMAccessMst.BuildingCategory.kitchen) {
                //料理の再起動
                if (mstBuilding.category == (int)ORMAccessMst.BuildingCategory.kitchen
                && buildingItem != null && buildingItem.createNo > 0) {
                    StratCooking ();
                }
            }
        }

        if (spriteRenderer != null) {
            // The static sprite and the animation prefab are mutually exclusive: the static one
            // shows only when no FurnitureAnimation ended up assigned.
            spriteRenderer.gameObject.SetActive (furnitureAnimation == null);
        }
    }


    /// <summary>
    /// sound_id values 1 to 14 each map to one sound; 0 or any other id, or missing master data,
    /// plays nothing.
    /// </summary>
    private void PlaySound () {
        if (mstBuilding == null) {
            return;
        }

        switch (mstBuilding.sound_id) {
        case 1:
            MainManager.instance.PlaySound (MainManager.SoundType.LuckyCat, true);
            break;
        case 2:
            MainManager.instance.PlaySound (MainManager.SoundType.JapaneseDrum, true);
            break;
        case 3:
            MainManager.instance.PlaySound (MainManager.SoundType.Gong, true);
            break;
        case 4:
            MainManager.instance.PlaySound (MainManager.SoundType.Conga, true);
            break;
        case 5:
            MainManager.instance.PlaySound (MainManager.SoundType.Do, true);
            break;
        case 6:
            MainManager.instance.PlaySound (MainManager.SoundType.Re, true);
            break;
        case 7:
            MainManager.instance.PlaySound (MainManager.SoundType.Mi, true);
            break;
        case 8:
            MainManager.instance.PlaySound (MainManager.SoundType.Fa, true);
            break;
        case 9:
            MainManager.instance.PlaySound (MainManager.SoundType.Sol, true);
            break;
        case 10:
            MainManager.instance.PlaySound (MainManager.SoundType.La, true);
            break;
        case 11:
            MainManager.instance.PlaySound (MainManager.SoundType.Si, true);
            break;
        case 12:
            MainManager.instance.PlaySound (MainManager.SoundType.Do_High, true);
            break;
        case 13:
            MainManager.instance.PlaySound (MainManager.SoundType.MonetaryOffering, true);
            break;
        case 14:
            MainManager.instance.PlaySound (MainManager.SoundType.JapaneseBell, true);
            break;
        }
    }

    /// <summary>
    /// Clears createNo and both times (saved outside visit mode) but leaves animalId as it is, then
    /// hands off to stationaryMove.BoxWork.
    /// </summary>
    public void ForceBoxWork () {
        if (buildingItem != null) {
            buildingItem.createNo = 0;
            buildingItem.maxTime = 0f;
            buildingItem.restTime = 0f;
            if (!visitMode) {
                buildingItem.SaveBuildingItem ();
            }
        }
        if (stationaryMove != null) {
            stationaryMove.BoxWork ();
        }
    }

    //障害物

    private string prevExtension = string.Empty;
    /// <summary>
    /// Lets the first UpdateRestaurant frame initialise the food sprite; StartEat and that frame
    /// set it false afterwards.
    /// </summary>
    private bool initializeFood = true;

    /// <summary>
    /// The floor release check runs only when the extension string changes, so the list lookup and
    /// recolouring do not happen every frame. Obstacles on floors not in the list are tinted gray
    /// and cannot be tapped.
    /// </summary>
    private void UpdateObstacle () {
        if (buildingCategory != ORMAccessMst.BuildingCategory.obstacle) {
            return;
        }

        string extensionStr = SaveData.instance.GetExtensionFloor (visitMode);
        if (prevExtension != extensionStr) {
            List<int> floorList = SaveData.instance.GetExtensionFloorList (visitMode);
            isReleaseFloor = floorList.Contains (floorId);
            if (furnitureAnimation != null && furnitureAnimation.spriteRendererList != null) {
                for (int i = 0, max = furnitureAnimation.spriteRendererList.Count; i < max; i++) {
                    furnitureAnimation.spriteRendererList[i].color = (!isReleaseFloor ? Color.gray : Color.white);
                }
            }
            prevExtension = extensionStr;
        }

        // &= means this only narrows the value set earlier this frame in Update; a removed
        // obstacle or a locked floor keeps the collider off.
        boxCollider.enabled &= isReleaseFloor && !isDelete;
    }

    private bool isReleaseFloor = false;
    private bool isDelete = false;
    private int harvestCoin;

    /// <summary>
    /// Marks the row as Get, drops its production record, reports the removal with player stats
    /// through JsonManager, and pays coins. Reward example: money 3 with a lookup result of 2 gives
    /// 3 * 1500 = 4500 coins. isDelete then blocks taps and keeps the collider off.
    /// </summary>
    public void DeleteObstacle () {
        if (visitMode) {
            return;
        }

        UpdateUseFlag (ORMAccess.UseFlagType.Get);
        SaveData.instance.RemoveBuildingItem (itemType, itemNo, identityNo);
        JsonOperation op = JsonManager.Create (URL.InsertUserAction_2, new string[] { "device_id", Global.deviceId, "action_state01", itemNo.ToString (), "action_state02", identityNo.ToString (),
            "user_state01", SaveData.instance.GetCurrentLevelNum ().ToString (), "user_state02", SaveData.instance.data.diamondPoint.ToString (),
            "user_state03", SaveData.instance.data.coinNum.ToString (), "user_state04", WorldManager.getStageStarsNum (WorldManager.Mode.Normal).ToString (),
            "action_category", "3", "app_ver", "37" });
        op.Start ();

        MainManager.instance.PlaySound (MainManager.SoundType.RemoveObstacle);

        isDelete = true;
        if (mstBuilding.money_type > 0 && mstBuilding.money_type < ObstacleRemovalWindow.NeedExpandItem.Length) {
            int itemIdx = ObstacleRemovalWindow.NeedExpandItem[mstBuilding.money_type];
            if (itemIdx > 0) {
                harvestCoin = mstBuilding.money * RemoveRewardCoin[itemIdx - 1];
                SaveData.instance.data.coinNum += harvestCoin;
                CityHeader.AddMinusCoin (harvestCoin);
            }
        }

        // The child ObstacleEvent receives a back-reference to this manager, searched even among
        // inactive children.
        ObstacleEvent childObj = base.gameObject.GetComponentInChildren<ObstacleEvent> (true);
        if (childObj != null) {
            childObj.furnitureManager = this;
        }

        if (furnitureAnimation.buildingAnimator != null) {
            furnitureAnimation.buildingAnimator.speed = 1f;
            furnitureAnimation.buildingAnimator.Play ("removal");
        }

        // Destruction waits 8 seconds so the "removal" animation can play out.
        StartCoroutine (DeleteObstacleObject ());
    }

    private IEnumerator DeleteObstacleObject () {
        yield return new WaitForSeconds (8f);
        // The meter was reparented under sendMeterObject in InitMeter, so destroying this object
        // alone would leave it behind.
        if (meterObject != null) {
            Destroy (meterObject);
        }
        Destroy (gameObject);
    }

    /// <summary>
    /// Uses the coin amount stored by DeleteObstacle; the effect count is that amount divided by 10
    /// with integer division, e.g. 4500 gives 450, and 0 when no reward was set.
    /// </summary>
    public void HarvestCoin () {
        HarvestEffect.Instance.SetHarvestEffect (harvestCoin / 10, iTween.EaseType.linear, iTween.EaseType.easeOutBack, HarvestEffect.EffectType.Coin, GetWorldPosFromTargetCamera (),
                    Vector3.zero, "coin", harvestCoin, true, null, harvestCoin);
    }

    /// <summary>
    /// A non-null order switches the meter, taps and UpdateRestaurant to the restaurant flow.
    /// </summary>
    public SaveData.RestaurantOrder restaurantOrder { get; private set; }

    /// <summary>
    /// Clearing creatingRestaurant lets UpdateRestaurant request a fresh order once this one is
    /// gone and the table is ready again.
    /// </summary>
    public void SetRestaurantOrder (SaveData.RestaurantOrder restaurantOrder) {
        this.restaurantOrder = restaurantOrder;
        creatingRestaurant = false;
    }

    /// <summary>
    /// The food frame comes from the remaining fraction: above 0.66 gives frame 0, above 0.33 gives
    /// 1, above 0 gives 2, and 0 or less gives 3; e.g. 0.5 gives frame 1. Passing true forces the
    /// food sprite to reinitialise and the stroke smile timer is reset.
    /// </summary>
    public void StartEat () {

        int foodId = 0;
        float foodRestTime = 0f;
        restaurantStokeAnimCount = 0f;
        restaurantOrder.GetFoodInfo (ref foodId, ref foodRestTime);
        int frameIdx = 0;
        if (foodRestTime <= 0.66f && foodRestTime > 0.33f) {
            frameIdx = 1;
        } else if (foodRestTime <= 0.33f && foodRestTime > 0f) {
            frameIdx = 2;
        } else if (foodRestTime <= 0f) {
            frameIdx = 3;
        }
        
        if (furnitureAnimation != null) {
            furnitureAnimation.SetFoodSprite (foodId, frameIdx, true);
        }
        initializeFood = false;
    }


    private int waitSprite {
        get { return 1; }
    }

    /// <summary>
    /// Indexed by the same eatSpriteIdx as strokeSmileSprites, so the two arrays must keep the same
    /// length.
    /// </summary>
    private int[] eatSprites {
        get { return new int[] { 8, 9 }; }
    }

    private int[] strokeSmileSprites {
        get { return new int[] { 25, 26 }; }
    }

    private float eatChangeTime {
        get { return 0.25f; }
    }

    private int finishSprite {
        get {
            return 14;
        }
    }

    private float eatChangeCount = 0f;
    private int eatSpriteIdx = 0;

    private bool creatingRestaurant = false;

    /// <summary>
    /// Customer mood rules: the third counted stroke makes the customer angry for
    /// restaurantAngryTime, and each earlier stroke shows a smile for restaurantSmileTime.
    /// </summary>
    private int strokeAngrySprite = 20;
    private int restaurantAngryCount = 3;
    private int restaurantStokeCount = 0;

    private float restaurantStokeAnimCount = 0;

    private float restaurantSmileTime = 1.5f;
    private float restaurantAngryTime = 3f;

    [SerializeField]
    private SpriteRenderer needFlagSprite;

    [SerializeField]
    private GameObject needFlagObject;
    private string lastAnimState = string.Empty;

    /// <summary>
    /// States: no order plays "Cool" and requests one once the table's record has run down; an
    /// order with totalTime above 0 shows "Eat", "Angry" or "Finish" with the food plate; an
    /// unstarted order shows the first requested food on the need flag.
    /// </summary>
    public void UpdateRestaurant () {
        //料理食べる人表示
        if (buildingCategory != ORMAccessMst.BuildingCategory.table) {
            return;
        }
        string animeStr = "Wait";
        if (restaurantOrder == null) {
            animeStr = "Cool";
            // creatingRestaurant latches the request, so CreateOrder is called once rather than
            // every frame until SetRestaurantOrder clears it.
            if (buildingItem != null && useItem != null && buildingItem.restTime <= 0f && !creatingRestaurant && RestaurantManager.Instance != null && !visitMode) {
                //仕事が出来る状態になった
                creatingRestaurant = true;
                RestaurantManager.Instance.CreateOrder (this);
            }
            if (furnitureAnimation != null) {
                furnitureAnimation.DeleteHamsterSprite ();
                furnitureAnimation.DeleteFoodSprite ();
            }
            if (needFlagObject != null) {
                needFlagObject.gameObject.SetActive (false);
            }
        } else {
            int spriteIdx = waitSprite;
            if (restaurantOrder.totalTime > 0f) {
                //仕事中
                if (restaurantOrder.restTime > 0f) {
                    //食べ中
                    animeStr = "Eat";
                    if (restaurantOrder.angryTime > 0f) {
                        //怒っている
                        spriteIdx = strokeAngrySprite;
                        animeStr = "Angry";
                    } else {
                        //平常
                        eatChangeCount += Time.deltaTime;
                        restaurantStokeAnimCount -= Time.deltaTime;
                        if (restaurantStokeAnimCount < 0f) {
                            restaurantStokeAnimCount = 0f;
                        }

                        if (eatChangeCount >= eatChangeTime) {
                            // Alternates between the two frames every 0.25 of accumulated time: 0,
                            // 1, 0, 1.
                            eatSpriteIdx = (eatSpriteIdx + 1) % eatSprites.Length;
                            eatChangeCount = 0f;
                        }
                        // While the smile timer still runs, the smiling frame with the same index
                        // replaces the eating frame.
                        spriteIdx = restaurantStokeAnimCount <= 0f ? eatSprites[eatSpriteIdx] : strokeSmileSprites[eatSpriteIdx];
                    }
                } else {
                    //食べ終わった
                    animeStr = "Finish";
                    spriteIdx = finishSprite;
                }
                int foodId = 0;
                float foodRestTime = 0f;
                restaurantOrder.GetFoodInfo (ref foodId, ref foodRestTime);
                int frameIdx = 0;
                if (foodRestTime <= 0.66f && foodRestTime > 0.33f) {
                    frameIdx = 1;
                } else if (foodRestTime <= 0.33f && foodRestTime > 0f) {
                    frameIdx = 2;
                } else if (foodRestTime <= 0f) {
                    frameIdx = 3;
                }
                if (furnitureAnimation != null) {
                    furnitureAnimation.SetFoodSprite (foodId, frameIdx, initializeFood);
                }
                initializeFood = false;
                if (needFlagObject != null) {
                    needFlagObject.gameObject.SetActive (false);
                }
            } else {
                if (furnitureAnimation != null) {
                    furnitureAnimation.DeleteFoodSprite ();
                }
                if (needFlagSprite != null && needFlagObject != null) {
                    // Only the first requested food is shown on the need flag, as
                    // "Sprite/Flag/item_<foodId>".
                    string foodText = "item_" + restaurantOrder.restaurantItemList[0].foodId;
                    needFlagObject.gameObject.SetActive (true);
                    needFlagSprite.sprite = Resources.Load (FlagSpritePath + foodText, typeof (Sprite), true) as Sprite;
                }
                if (flagBoxCollider != null) {
                    flagBoxCollider.enabled = !ExtensionManager.SelectInterior && !ExtensionManager.IsRemoveFloorInterior && !AlbumManager.IsSelectingFloor;
                }
            }
            if (furnitureAnimation != null) {
                furnitureAnimation.SetHamsterSprite (restaurantOrder.hamsterId, spriteIdx);
            }
        }
        // Play runs only when the state name changes, so looping animations are not restarted each
        // frame; the "Angry" state scales the building animator's object to 0.
        if (furnitureAnimation != null && furnitureAnimation.buildingAnimator != null && lastAnimState != animeStr) {
            furnitureAnimation.buildingAnimator.Play (animeStr);
            furnitureAnimation.buildingAnimator.transform.SetLocalScale (animeStr == "Angry" ? 0f : 1f);
            lastAnimState = animeStr;
        }
    }

    /// <summary>
    /// Strokes are ignored while a smile is playing or the customer is angry. The first and second
    /// counted strokes smile; the third sets angryTime, plays the cry and resets the count to 0.
    /// </summary>
    private void StrokeRestaurant () {
        if (restaurantStokeAnimCount > 0f || restaurantOrder.angryTime > 0f) {
            return;
        }
        restaurantStokeCount++;
        if (restaurantStokeCount >= restaurantAngryCount) {
            //怒った
            restaurantStokeCount = 0;
            restaurantOrder.angryTime = restaurantAngryTime;
            MainManager.instance.PlaySound (MainManager.SoundType.Cry);
        } else {
            restaurantStokeAnimCount = restaurantSmileTime;
            MainManager.instance.PlaySound (MainManager.SoundType.Stroke);
        }
    }

    //種蒔き
    private int phaseOld = 0;
    private float deleteSeedCount = 0f;
    /// <summary>
    /// The seed-to-building cross-fade in UpdateDeleteSeed lasts this long.
    /// </summary>
    private float deleteSeedTime = 0.7f;

    /// <summary>
    /// Only planted decoration seeds with a record and a spawned seed animation are handled. Growth
    /// uses restTime divided by animalIdentityNo, which here acts as the full growth duration: 40
    /// of 100 gives 0.4, so phase 2; above 0.66 is phase 1 and 0.33 or less is phase 3.
    /// </summary>
    private void UpdateDecorationSeed () {
        if (buildingCategory != ORMAccessMst.BuildingCategory.decoration || useItem == null ||
            useItem.use_flag != (int)ORMAccess.UseFlagType.Seed || buildingItem == null || decorationSeedAnimation == null) {
            return;
        }

        float restTime = buildingItem.restTime / (float)buildingItem.animalIdentityNo;
        int phase = 1;
        if (restTime <= 0.66f && restTime > 0.33f) {
            phase = 2;
        } else if (restTime <= 0.33f) {
            phase = 3;
        }
        // ChangePhase is called only when the phase changes, not every frame.
        if (phaseOld != phase) {
            decorationSeedAnimation.ChangePhase (phase);
            phaseOld = phase;
        }
        if (visitMode) {
            return;
        }
        
        // A grown seed forces its flag and flag collider on, which stays visible because the
        // DeleteMeterObject latch has already fired for decorations.
        if (buildingItem.restTime <= 0f) {
            if (flagBoxCollider != null) {
                flagBoxCollider.enabled = true;
            }
            if (flagSpriteRenderer != null) {
                flagSpriteRenderer.gameObject.SetActive (true);
            }
        }
    }

    /// <summary>
    /// Clears the seed data and switches the row's use flag to Cage1 (passing state03 where other
    /// calls pass identityNo). It then unregisters the seed's sprite renderers, spawns the real
    /// building prefab at scale 0 and starts the cross-fade.
    /// </summary>
    private void FinishSeed () {
        buildingItem.restTime = 0f;
        buildingItem.animalIdentityNo = 0;
        buildingItem.SaveBuildingItem ();

        useItem.use_flag = 0;
        SaveData.instance.oRMAccess.UpdateDataItem (ORMAccess.CategoryType.Decoration, useItem.item_id, useItem.state03, ORMAccess.UseFlagType.Cage1);
        furnitureAnimation = decorationSeedAnimation.gameObject.GetComponent<FurnitureAnimation> ();
        if (furnitureAnimation != null) {
            stationaryMove.RemoveSpriterendererList (furnitureAnimation.spriteRendererList);
        }

        string prefabName = GetSpriteRendererPrefabName ();
        GameObject prefabObject = null;
        if (!string.IsNullOrEmpty (prefabName)) {
            prefabObject = Instantiate (Resources.Load (prefabName, true)) as GameObject;
            prefabObject.SetActive (true);
        }

        if (prefabObject == null) {
            return;
        }
        furnitureAnimation = prefabObject.GetComponent<FurnitureAnimation> ();
        if (furnitureAnimation == null) {
            return;
        }
        furnitureAnimation.transform.parent = animationParent != null ? animationParent.transform : transform;
        furnitureAnimation.transform.localScale = Vector3.one;
        furnitureAnimation.transform.localEulerAngles = Vector3.zero;
        furnitureAnimation.transform.localPosition = Vector3.zero;
        stationaryMove.SetSpriterendererList (furnitureAnimation.spriteRendererList);
        stationaryMove.TileCheck (false);
        furnitureAnimation.DeleteHamsterSprite ();
        furnitureAnimation.DeleteFoodSprite ();

        //障害物の場合アニメーション速度を変える
        if (buildingCategory == ORMAccessMst.BuildingCategory.obstacle && furnitureAnimation.buildingAnimator != null) {
            furnitureAnimation.buildingAnimator.speed = UnityEngine.Random.Range (0.25f, 1.25f);
        }

        furnitureAnimation.gameObject.SetActive (true);
        furnitureAnimation.transform.SetLocalScale (0f);
        // Re-arming the latch lets DeleteMeterObject hide the seed's flag again on the next frame.
        oldDeleteMeter = false;

        StartCoroutine (UpdateDeleteSeed ());
    }

    /// <summary>
    /// Scales the new building up and the seed down in step; at 0.35 elapsed both are at 0.5. The
    /// final snap to 1 covers the last frame, and the seed object is then destroyed and released.
    /// </summary>
    private IEnumerator UpdateDeleteSeed () {
        while (deleteSeedCount < deleteSeedTime) {
            deleteSeedCount += Time.deltaTime;
            furnitureAnimation.transform.SetLocalScale (Mathf.Lerp (0f, 1f, deleteSeedCount / deleteSeedTime));
            decorationSeedAnimation.transform.SetLocalScale (Mathf.Lerp (1f, 0f, deleteSeedCount / deleteSeedTime));
            yield return null;
        }

        furnitureAnimation.transform.SetLocalScale (1f);
        Destroy (decorationSeedAnimation.gameObject);
        decorationSeedAnimation = null;
    }
}
