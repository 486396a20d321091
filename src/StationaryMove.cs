/*
 * Lets a placed room object be picked up with a long press, dragged with the first touch, snapped
 * to a diamond tile grid, and then either committed or rolled back. The press handlers set
 * touchDownFlag and touchMoveFlag, and TouchEventStationary adds up press time until SetStationary
 * enters the caught state. While caught, UpdateTouch sends each touch position through
 * UpdateWorldPosition into TileCheck, which snaps the position and derives sorting order and depth
 * from y. Collision callbacks count overlaps, tint the placement markers and set inCollision,
 * which FinishWork checks before saving; CancelWork either restores the position recorded at catch
 * time or destroys a new object. The static NowStationaryMove and TouchMessage, and
 * TouchMove.OtherCatch, are shared with other touch code, and TouchMessage is cleared in every
 * LateUpdate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 静止物制御.
/// </summary>
public class StationaryMove : MonoBehaviour
{
    /// <summary>
    /// タッチ猶予時間
    /// </summary>
    private const float DoubleTouchForgiveTime = 0.5f;

    /// <summary>
    /// 掴み動作の移動判定制限時間
    /// </summary>
    private const float CatchLimit = 0.6f;

    /// <summary>
    /// 現在の掴んでいるStationaryMove
    /// </summary>
    public static StationaryMove NowStationaryMove = null;
    
    /// <summary>
    /// 壁のサイズ横
    /// </summary>
    public const float WallX = 2048f;

    /// <summary>
    /// 壁のサイズ縦
    /// </summary>
    public const float WallY = 400f;

    /// <summary>
    /// マスの横幅
    /// </summary>
    public const int TileScaleX = 79;

    /// <summary>
    /// マスの縦幅
    /// </summary>
    public const int TileScaleY = 40;

    /// <summary>
    /// とあるフレームでTouchを持ったGameObjectのみ動作する機能
    /// </summary>
    public static bool TouchMessage = false;

    /// <summary>
    /// Half-transparent white, given to every sprite while the object is held or overlapping
    /// something.
    /// </summary>
    private static readonly Color alphaHalf = new Color(1f, 1f, 1f, 0.5f);
    /// <summary>
    /// Marker colour used when TileColorChange is called with entry false, which CollisionEnter
    /// does.
    /// </summary>
    private static readonly Color redHalf = new Color(1f, 0f, 0f, 0.5f);
    /// <summary>
    /// Marker colour used when TileColorChange is called with entry true, as on catch and when the
    /// last overlap ends.
    /// </summary>
    private static readonly Color cyanHalf = new Color(0f, 1f, 1f, 0.5f);

    /// <summary>
    /// Start adds this component to its moveItemList, and its window and catch checks block a new
    /// catch.
    /// </summary>
    public CageManager cageManager;

    /// <summary>
    /// Optional furniture data; most paths null-check it, and VisitMode reports false whenever it
    /// is set.
    /// </summary>
    public FurnitureManager furnitureManager;

    /// <summary>
    /// Copied from the first sprite's sortingOrder each time the instance TileCheck runs.
    /// </summary>
    public int furnitureSortingOrder { get; private set; }

    public Camera camera;

    /// <summary>
    /// InitWall takes half of this collider's larger side as the margin that keeps the object
    /// inside the walls; a size of 120 by 80 gives scaleHalf 60.
    /// </summary>
    public BoxCollider boxCollider;
    public BoxCollider boxCollider2;

    /// <summary>
    /// 動かすタイルのリスト.
    /// </summary>
    public List<GameObject> moveObjectList;

    /// <summary>
    /// 対象の子供まで含むSpriterRendererリスト.
    /// </summary>
    public List<SpriteRenderer> spriteRendererList;

    /// <summary>
    /// 設置予定場所を表示するRendererのコピーオブジェクト
    /// </summary>
    public SpriteRenderer tile;
    /// <summary>
    /// Marker copies built once by InitTile; while it is null, tinting and marker depth updates are
    /// skipped.
    /// </summary>
    private List<SpriteRenderer> tileList = null;

    /// <summary>
    /// 初期化.
    /// </summary>
    private void Start()
    {
        // Visit state is read once here; TouchEventStationary refuses to catch while it is set.
        visitMode = PostManager.VisitMode;        
        Init(false);
        // Wall limits are only set in the scene named Cage; elsewhere they stay zero unless
        // InitWall is called with explicit values.
        InitWall();

        //猫部屋タッチ動作リストに自信を追加.
        cageManager.moveItemList.Add(this);
        // The template marker stays hidden; InitTile clones it for the visible markers.
        if (tile != null)
        {
            tile.gameObject.SetActive(false);
        }
    }
    public EditPolygonColliderCity editPolygonColliderCity;

    /// <summary>
    /// Set by a first press and cleared either by a second press or once DoubleTouchForgiveTime has
    /// passed.
    /// </summary>
    bool touchFlag;
    /// <summary>
    /// True from press until release; both the catch timer and dragging require it.
    /// </summary>
    bool touchDownFlag;

    /// <summary>
    /// 経過時間
    /// </summary>
    private float noneTouchTime;

    public Action<Vector3> catchAction;
    public Action<Vector3> throwAction;
    public Action<Vector3> stopAction;

    /// <summary>
    /// ダブルタッチフラグ
    /// </summary>
    private void Init(bool touchFlag)
    {
        this.touchFlag = touchFlag;
        noneTouchTime = 0;
    }
    
    /// <summary>
    /// Update.
    /// </summary>
    private void Update()
    {        
        //ダブルクリック制御.
        if (touchFlag)
        {
            // Counts only while a first press is pending, so a second press within 0.5 seconds
            // still finds touchFlag true.
            noneTouchTime += Time.deltaTime;
            if (noneTouchTime >= DoubleTouchForgiveTime)
            {
                Init(false);
            }           
        }

        //掴み操作後の移動制御.
        UpdateTouch();
    }

    /// <summary>
    /// タッチ更新.
    /// </summary>
    private void UpdateTouch()
    {
        // Dragging needs a caught object and the press still down; notCatch and visit mode also
        // stop it.
        if (!catchFlag || VisitMode() || notCatch || !touchDownFlag)
        {
            return;
        }

        // With no touch this frame, move stays false and the object is left where it is.
        pos = Vector3.zero;

        bool move = false;
        TouchPhase touchPhase;
        
        bool touchEnd = false;
        if (Input.touchCount > 0)
        {
            // Only the first touch drives the drag; other fingers are ignored.
            touch = Input.GetTouch(0);
            pos = touch.position;
            move = true;

            touchPhase = touch.phase;
            switch (touchPhase) {
	            // Ended and Canceled both count as release, but the position of this last touch is
	            // still applied below.
	            case TouchPhase.Ended:
		            touchEnd = true;
		            break;
	            case TouchPhase.Canceled:
		            touchEnd = true;
		            break;
            }
        }
        
        // Lifting the finger ends the drag but not the catch; the object stays caught until
        // FinishWork or CancelWork calls InitStationary.
        if (touchEnd)
        {
            touchDownFlag = false;
            if (catchFlag)
            {
                // Clears the shared flag raised by SetStationary and TouchEventDown.
                TouchMove.OtherCatch = false;
            }
        }

        if (move)
        {
            // The z this produces is replaced by TileCheck with a depth derived from y.
            var posWorld = camera.ScreenToWorldPoint(pos);
            // During an exhibition sale move the position is forwarded to ExhibitionSaleManager
            // instead of moving this object.
            if (!ExhibitionSaleManager.IsMove)
            {
                //移動させる.
                UpdateWorldPosition(posWorld);
            }
            else
            {
                if (ExhibitionSaleManager.Instance != null)
                {
                    ExhibitionSaleManager.Instance.UpdateMove(posWorld);
                }
            }
        }
    }

    /// <summary>
    /// 移動更新（全体）.
    /// </summary>
    /// <param name="posWorld">World position</param>
    public void UpdateWorldPosition(Vector3 posWorld)
    {
        // The raw position is written first, then TileCheck snaps it to the grid in local space.
        gameObject.transform.position = posWorld;
        TileCheck(true);
    }

    /// <summary>
    /// 移動更新（全体）ローカル座標指定.
    /// </summary>
    /// <param name="posLocal">ローカル座標</param>
    public void UpdateLocalPosition(Vector3 posLocal)
    {
        // Same as UpdateWorldPosition but takes a local position.
        gameObject.transform.localPosition = posLocal;
        TileCheck(true);
    }

    /// <summary>
    /// 最終更新に行うMessage.
    /// </summary>
    private void LateUpdate()
    {
        //LateUpdate.
        TouchMessage = false;
    }

    /// <summary>
    /// 問題なく設置できた時の処理.
    /// </summary>
    public void FinishWork()
    {
        //衝突していたら戻す.
        if (inCollision)
        {
            // An overlapping object cannot be placed; it stays caught so it can be moved again or
            // cancelled.
            return;
        }

        // A placement comes from a purchase, from the box, or from an exhibition sale move; each
        // branch saves the reverse state before the position update.
        if (shopItem != null)
        {
            //通常処理.
            shopItem.BuySuccess();
            furnitureManager.SaveReverce();

        }
        else if (boxItem != null)
        {            
            //箱から取り出してきたもの.
            furnitureManager.UpdateOrInsertDataItem(ORMAccess.UseFlagType.Cage1);
            // A box item is marked as used in Cage1 before saving.
            furnitureManager.SaveReverce();
            boxItem.SetSuccess();
        }
        else if (ExhibitionSaleManager.IsMove)
        {
            furnitureManager.SaveReverce();
        }

        //更新処理.
        UpdatePositionDatabase();

        // UpdatePositionDatabase above and this call must run while catchFlag is still true: the
        // save returns early otherwise, and here TouchEventUp fires no tap but clears OtherCatch.
        TouchEventUp();
        // Leaves the caught state: full opacity, cursor hidden, body kinematic, NowStationaryMove
        // cleared.
        InitStationary();

        if (shopItem != null)
        {
            //更に購入できるか
            if (shopItem.continueFlag)
            {
                //更に購入.
                shopItem.SetPriceAndBuy(false, true, transform.localPosition, false, true);
            }
            // Cleared so a later FinishWork or CancelWork no longer treats the object as a
            // purchase.
            shopItem = null;
        }

        if (boxItem != null)
        {
            //箱から取り出した.
            boxItem.FinishWork(transform.localPosition);
            boxItem = null;
        }

        // A pass without snapping refreshes sorting and depth now that catchFlag is false, so z
        // goes back to the y-based value instead of -999.
        TileCheck(false);
    }

    /// <summary>
    /// 設置のキャンセル.
    /// </summary>
    public void CancelWork()
    {
        //今取ってきたものの時、コンテナに戻しておく.
        bool clear = false;
        // A purchase, a box item or an exhibition sale move is thrown away on cancel; any other
        // object goes back to where it was caught.
        if (shopItem != null)
        {
            shopItem.BuyCancel();
            shopItem = null;
            clear = true;
        }
        else if (boxItem != null)
        {
            //box.
            //コンテナで設置しているアイテム.
            boxItem.SetCancel();
            boxItem = null;
            clear = true;
        }
        else if (ExhibitionSaleManager.IsMove)
        {
            clear = true;
        }
        else
        {
            // Restores the local position recorded in SetStationary and passes the x scale
            // recorded then to UpdateReverce.
            gameObject.transform.localPosition = catchObjectPos;
            if (furnitureManager != null)
            {
                furnitureManager.UpdateReverce(catchObjectScl.x);
            }
        }

        // Destroy takes effect at the end of the frame, so the calls after it still run on this
        // component.
        if (clear)
        {
            Destroy(furnitureManager.meterObject);
            Destroy(gameObject);
            TouchEventUp();
        }
        InitStationary();
        TileCheck(false);
    }

    /// <summary>
    /// コンテナに戻す.
    /// </summary>
    public void BoxWork()
    {
        //コンテナに戻す.
        if (furnitureManager == null || furnitureManager.useItem.use_flag == -6)
        {
            // Nothing happens without furniture data or when use_flag is -6.
            return;
        }
        // Marks the item with the Get flag, then removes it from saved building data by type,
        // number and identity.
        furnitureManager.UpdateUseFlag(ORMAccess.UseFlagType.Get);

        SaveData.instance.RemoveBuildingItem(furnitureManager.itemType, furnitureManager.itemNo, furnitureManager.identityNo);

        //오브젝트 파괴.
        Destroy(furnitureManager.meterObject);
        Destroy(gameObject);
        TouchEventUp();
        //箱から出した時は何もしない.
        if (boxItem == null)
        {
            // For an item that was already placed, the category count drops by one and a box
            // effect with sound plays; an item still coming from the box is handed back to it
            // instead.
            CreateFurniture.AddFurnitureNum(furnitureManager.buildingCategory, -1, furnitureManager);
            
            const string IconSheetName = "Shop";
            
            HarvestEffect.Instance.SetHarvestEffect(1, iTween.EaseType.linear, iTween.EaseType.easeOutBack, HarvestEffect.EffectType.Box, furnitureManager.GetWorldPosFromTargetCamera(), Vector3.one * 2.0f, furnitureManager.GetSpriteName(false), 0, false, null, 0,0.5f , IconSheetName);
            MainManager.instance.PlaySound(MainManager.SoundType.Box);
        }
        else
        {
            boxItem.SetCancel();
            boxItem = null;
        }
    }

    /// <summary>
    /// 反転.
    /// </summary>
    public void ReverseWork()
    {
        if (furnitureManager == null)
        {
            return;
        }

        // Offset before reversing, since UpdateReverce can change sizeOffset.
        Vector3 posoff = furnitureManager.sizeOffset;

        furnitureManager.UpdateReverce();

        // Subtracts the old offset in tile units and adds the new one, so only the difference is
        // applied; an offset going from (0.5, 0) to (-0.5, 0) moves x by -79.
        gameObject.transform.localPosition -= new Vector3(posoff.x * TileScaleX, posoff.y * TileScaleY, 0);
        gameObject.transform.localPosition += new Vector3(furnitureManager.sizeOffset.x * TileScaleX, furnitureManager.sizeOffset.y * TileScaleY, 0);
        // Keeps the cursor parent on the object.
        moveParent.transform.localPosition = gameObject.transform.localPosition;
    }

    /// <summary>
    /// 画面タッチ時.
    /// </summary>
    private void TouchEventDown()
    {
        //ウインドウオープン中はタッチしても無反応.
        if (cageManager.CheckWindowOpen() || TouchMessage)
        {
            // Presses are ignored while a window is open or while TouchMessage is set.
            return;
        }

        // A new press starts with no movement, so a release with no TouchEventMove in between
        // counts as a tap.
        touchDownFlag = true;
        touchMoveFlag = false;

        // Pressing an already caught object raises OtherCatch again for the new drag.
        if (catchFlag)
        {
            TouchMove.OtherCatch = true;
        }

        // touchFlag alternates: a first press sets it and starts the timer in Update, a second
        // press clears it.
        if (touchFlag)
        {
            //2回目のクリック.
            //ダブルクリック.

            pos = Vector3.zero;
            if (Input.touchCount > 0)
            {
                touch = Input.GetTouch(0);
                pos = touch.position;
            }

            //メータ非表示.
            Init(false);
        }
        else
        {
            //メータ表示.
            Init(true);
        }
    }

    /// <summary>
    /// 画面移動入力.
    /// </summary>
    private void TouchEventMove()
    {
        // Any movement marks the press as a drag, which stops the tap in TouchEventUp.
        touchMoveFlag = true;
    }

    /// <summary>
    /// 画面クリック-up.
    /// </summary>
    private void TouchEventUp()
    {
        //押しぱなしでない.
        //家具の移動を行っていない.
        if (touchDownFlag && !touchMoveFlag && !catchFlag)
        {
            //家具のタップアクションを発生させる.
            if (furnitureManager != null) furnitureManager.FurnitureTap();
        }
        // Clearing the press also stops the catch timer and dragging.
        touchDownFlag = false;
        if (catchFlag)
        {
            TouchMove.OtherCatch = false;
        }
    }

    /// <summary>
    /// 現在の位置を保存.
    /// </summary>
    private void UpdatePositionDatabase()
    {
        // Saves only while caught, so callers must run it before InitStationary.
        if (furnitureManager != null)
        {
            //移動中以外実施しない.
            if (!catchFlag) return;
            MainManager.instance.updateUserOuchiInfo = true;

            // Clamps the position inside the walls before the database records it.
            CheckCollisionWall();

            //Database更新.
            furnitureManager.UpdatePositionDatabase();
        }
    }

    /// <summary>
    /// 掴み操作（状態の更新）
    /// </summary>
    private void TouchEventStationary()
    {
        // Any blocker resets the timer, so a catch needs an unbroken press; use_flag -6 also
        // blocks.
        if (catchFlag || cageManager.CheckWindowOpen() || cageManager.CheckCatsCatch() || cageManager.CheckItemCatch()
            || VisitMode()
            || notCatch
            || !touchDownFlag
            || TouchMessage
            || CityTutorial.Tutorial
	        || visitMode
	        || (furnitureManager != null && furnitureManager.useItem != null && furnitureManager.useItem.use_flag == -6))
        {
            count = 0;
            return;
        }

        //掴んだ時間.
        count += Time.deltaTime;
        // At 60 frames per second count reaches 0.6 after about 36 calls, and then SetStationary
        // runs.
        if (count >= CatchLimit)
        {
            SetStationary();
        }
    }

    /// <summary>
    /// 静止物のセット.
    /// </summary>
    public void SetStationary()
    {
        // NowStationaryMove names this object as caught until InitStationary clears it.
        TouchMove.OtherCatch = true;

        NowStationaryMove = this;
        count = 0;
        catchFlag = true;
        //当たり判定有効化.
        SetKinematic(false);
        // The overlap count restarts for the new catch; SetKinematic(false) above also shows the
        // cyan markers.
        collisionCounter = 0;

        if (moveParent != null)
        {
            moveParent.SetActive(true);
        }

        int count1 = spriteRendererList.Count;
        for (int i = 0; i < count1; i++)
        {
            // Null entries are skipped, as in every loop over this list.
            if (spriteRendererList[i] == null) continue;
            //アルファ変化.
            spriteRendererList[i].color = alphaHalf;
        }

        //掴んだy座標.
        catchPos = Vector3.zero;
        // With no touch the catch position stays zero.
        if (Input.touchCount > 0)
        {
            touch = Input.GetTouch(0);
            catchPos = touchPos = touch.position;
        }

        // CancelWork restores this position and hands this scale to UpdateReverce; scale falls
        // back to one without an animation parent.
        catchObjectPos = gameObject.transform.localPosition;
        catchObjectScl = furnitureManager != null && furnitureManager.animationParent != null ? furnitureManager.animationParent.transform.localScale : Vector3.one;
    }

    /// <summary>
    /// 掴みの初期化.
    /// </summary>
    public void InitStationary()
    {
        // The static pointer is only cleared when this object was caught, so calling this on an
        // idle object leaves another object's catch intact.
        if (catchFlag)
        {
            NowStationaryMove = null;
        }

        count = 0;
        catchFlag = false;
        //当たり判定無効化.
        SetKinematic(true);
        // Overlap state is dropped along with the catch.
        inCollision = false;

        collisionCounter = 0;
        if (moveParent != null)
        {
            moveParent.SetActive(false);
        }

        //アルファ解除.
        int count1 = spriteRendererList.Count;
        for (int i = 0; i < count1; i++)
        {
            if (spriteRendererList[i] == null) continue;
            spriteRendererList[i].color = Color.white;
        }
    }

    /// <summary>
    /// 壁の当たり判定用パラメータの初期化
    /// </summary>
    public void InitWall()
    {
        // Runs once per instance; InitWallReset applies the limits again regardless.
        if (init) return;
        init = true;
        if (SceneManager.GetActiveScene().name == "Cage")
        {
            // Uses the public WallYTopGap and WallYUnderGap, 100 by default.
            InitWall(WallX, WallY, WallYTopGap, WallYUnderGap);
        }
    }

    /// <summary>
    /// 壁の当たり判定用パラメータの再リセット
    /// </summary>
    public void InitWallReset()
    {
        InitWall(WallX, WallY, WallYTopGap, WallYUnderGap);
    }

    /// <summary>
    /// 壁の当たり判定用パラメータの初期化
    /// </summary>
    public void InitWall(float wallX, float wallY, float wallYTopGap, float wallYUnderGap)
    {
        this.wallX = wallX;
        this.wallY = wallY;
        this.wallYTopGap = wallYTopGap;
        this.wallYUnderGap = wallYUnderGap;

        if (boxCollider != null)
        {
            Vector3 tmp = boxCollider.size;

            // tmp.x is the collider's x size; when both sides are equal the y branch gives the
            // same value.
            if (tmp.x > boxCollider.size.y)
            {
                scaleHalf = boxCollider.size.x / 2;
            }
            else
            {
                scaleHalf = boxCollider.size.y / 2;
            }
        }
    }

    /// <summary>
    /// 壁当たり判定.
    /// </summary>
    public CollisionType CheckCollisionWall()
    {
        // Flags combine, so a corner reports two of them, such as Left | Down, which is 6.
        CollisionType result = CollisionType.None;
        if (nonWall)
        {
            return result;
        }

        // Limits are symmetric about the local origin; with wallX 2048, scaleHalf 60 and no left
        // gap, any x below -1988 is set to -1988 and Left is reported.
        pos = gameObject.transform.localPosition;

        //当たり判定.
        if (pos.x <= -wallX + scaleHalf + wallXLeftGap)
        {
            //左側.
            pos.x = -wallX + scaleHalf + wallXLeftGap;
            result |= CollisionType.Left;
        }
        else if (pos.x >= wallX - scaleHalf - wallXRightGap)
        {
            //右側.
            pos.x = wallX - scaleHalf - wallXRightGap;
            result |= CollisionType.Right;
        }

        // With wallY 400, scaleHalf 60 and both gaps 100, y is kept between -240 and 240.
        if (pos.y <= -wallY + scaleHalf + wallYUnderGap)
        {
            //床.
            pos.y = -wallY + scaleHalf + wallYUnderGap;
            result |= CollisionType.Down;
        }
        else if (pos.y >= wallY - scaleHalf - wallYTopGap)
        {
            //天上.
            pos.y = wallY - scaleHalf - wallYTopGap;
            result |= CollisionType.Up;
        }

        // The position is written back even when nothing was clamped.
        gameObject.transform.localPosition = pos;

        return result;
    }

    /// <summary>
    /// ビジターモード中かどうか.
    /// </summary>
    private bool VisitMode()
    {
        // Objects with furniture data never count as in visit mode; only others follow
        // VisitManager.
        if (furnitureManager != null)
        {
            return false;    
        }
        return VisitManager.VisitMode;
    }

    /// <summary>
    /// タイルに幅合せ.
    /// </summary>
    public void TileCheck(bool tileCheckFlag)
    {        
        // No single renderer is passed; the size offset comes from the furniture data or is zero.
        TileCheck(gameObject, spriteRendererList, null, tileList, furnitureManager != null ? (Vector2)furnitureManager.sizeOffset : Vector2.zero, catchFlag, tileCheckFlag, moveParent, bottom);

        if (spriteRendererList != null && spriteRendererList.Count > 0)
        {
            furnitureSortingOrder = spriteRendererList[0].sortingOrder;
        }
    }

    /// <summary>
    /// タイルに幅合せ.
    /// </summary>
    /// <param name="gameObject">GameObject</param>
    /// <param name="spriteRendererList">対象のSpriteRendererList</param>
    /// <param name="spriteRenderer">対象のSpriteRenderer</param>
    /// <param name="tileList">TileのList</param>
    /// <param name="catchFlag">掴みフラグ</param>
    /// <param name="tileCheckFlag">タイルチェックを実行するフラグ</param>
    /// <param name="moveParent">カーソルの親</param>
    /// <param name="bottom">床</param>
    public static void TileCheck(GameObject gameObject, List<SpriteRenderer> spriteRendererList, SpriteRenderer spriteRenderer, List<SpriteRenderer> tileList, Vector2 sizeOffset, bool catchFlag, bool tileCheckFlag, GameObject moveParent, bool bottom)
    {
        Vector3 tmpPos = gameObject.transform.localPosition;
        float posX;
        float posY;
        float tileX;
        float tileY;
        int helfPosX;
        int nextPosX;
        int helfPosY;
        int nextPosY;
        bool isPos;

        if (tileCheckFlag)
        {
            posX = 0f;
            posY = 0f;

            posX = (int)tmpPos.x - (int)Mathf.Abs(tmpPos.x % 39f);
            posY = (int)tmpPos.y - (int)Mathf.Abs(tmpPos.y % (20f));

            // Half-tile steps, 39.5 by 20; the snapped point is the corner of the half-tile cell
            // whose x and y step indices have different parity, before sizeOffset is added.
            tileX = 39.5f;
            tileY = 20.0f;
            // Casting truncates toward zero, and next steps one further from zero, so for negative
            // coordinates the cell spans helf down to helf minus one.
            helfPosX = (int)(tmpPos.x / tileX);
            nextPosX = tmpPos.x >= 0 ? helfPosX + 1 : helfPosX - 1;
            helfPosY = (int)(tmpPos.y / tileY);
            nextPosY = tmpPos.y >= 0 ? helfPosY + 1 : helfPosY - 1;
            // When the parities match, the snap candidates are the mixed corners; otherwise they
            // are the helf and next corners.
            isPos = (Math.Abs(helfPosX % 2) == Math.Abs(helfPosY % 2));
            // The segment from one candidate to the point is tested against the diagonal joining
            // the other two corners; a crossing means the point lies on the far side, so the other
            // candidate is used.
            if (isPos)
            {
                //isPosがtrueの場合は線分同士の交差判定となり、trueの場合はnextPos、falseの場合はhelfPos
                if (isCheck(new Vector2(helfPosX * tileX, nextPosY * tileY), tmpPos, new Vector2(helfPosX * tileX, helfPosY * tileY), new Vector2(nextPosX * tileX, nextPosY * tileY)))
                {
                    posX = nextPosX * tileX;
                    posY = helfPosY * tileY;
                }
                else
                {
                    posX = helfPosX * tileX;
                    posY = nextPosY * tileY;
                }
            }
            else
            {
                //isPosがfalseの場合は線分同士の交差判定となり、trueの場合はnextPos、falseの場合はhelfPos
                if (isCheck(new Vector2(helfPosX * tileX, helfPosY * tileY), tmpPos, new Vector2(helfPosX * tileX, nextPosY * tileY), new Vector2(nextPosX * tileX, helfPosY * tileY)))
                {
                    // Example: (50, 10) gives helf (1, 0) with different parity; the segment from
                    // (39.5, 0) to (50, 10) does not cross the diagonal from (39.5, 20) to (79,
                    // 0), so it snaps to (39.5, 0).
                    posX = nextPosX * tileX;
                    posY = nextPosY * tileY;
                }
                else
                {
                    posX = helfPosX * tileX;
                    posY = helfPosY * tileY;
                }
            }

            // The size offset is in whole-tile units of 79 by 40.
            posX += sizeOffset.x * TileScaleX;
            posY += sizeOffset.y * TileScaleY;

            tmpPos.x = posX;
            tmpPos.y = posY;
            gameObject.transform.localPosition = tmpPos;
        }

        // Lower objects get higher order, one step per 10 units; y = -200 gives order 20 and z
        // -620, and bottom turns that into order -480 and z -120.
        int sortingOder = Mathf.RoundToInt(-tmpPos.y) / 10;
        tmpPos.z = -sortingOder - 600;
        if (bottom)
        {
            sortingOder -= 500;
            tmpPos.z += 500;
        }

        int count1;
        if (spriteRendererList != null)
        {
            count1 = spriteRendererList.Count;
            for (int i = 0; i < count1; i++)
            {
                if (spriteRendererList[i] == null) continue;
                spriteRendererList[i].sortingOrder = sortingOder;
                // While caught, z becomes -999 once a non-null renderer is found.
                if (catchFlag)
                {
                    tmpPos.z = -999;
                }
            }
        }

        if (spriteRenderer != null)
        {
            spriteRenderer.sortingOrder = sortingOder;
            if (catchFlag)
            {
                tmpPos.z = -999;
            }
        }

        gameObject.transform.localPosition = tmpPos;
        // The cursor parent only follows while caught.
        if (catchFlag && moveParent != null)
        {
            moveParent.transform.localPosition = tmpPos;
        }

        if (tileList != null)
        {
            // Markers sit one z unit behind the object and one step below it in sorting order;
            // only their z changes here, their x and y are set by InitTile.
            tmpPos.z += 1;
            count1 = tileList.Count;
            for (int i = 0; i < count1; i++)
            {
                tileList[i].sortingOrder = sortingOder - 1;
                tileList[i].transform.localPosition = new Vector3(tileList[i].transform.localPosition.x, tileList[i].transform.localPosition.y, tmpPos.z);
            }
        }
    }

    /// <summary>
    /// ExtensionManagerのポリゴンから、座標から所属階の取得.
    /// </summary>
    public static int GetSortingOrder(Vector3 localPos, out int posOrder)
    {
        posOrder = 0;
        // Without ExtensionManager or its floors, both results are zero.
        if (ExtensionManager.Instance != null && ExtensionManager.Instance.floorManagers != null)
        {
            int addSortingOrder = 0;
            FloorManager[] floorManagers = ExtensionManager.Instance.floorManagers;
            // Each floor is tested as a diamond with half-width 479 and half-height 245 around its
            // local position; the first floor that contains the point wins.
            Vector3 yVec = new Vector3(0, 245f, 0);
            Vector3 xVec = new Vector3(479f, 0, 0);
            for (int i = 0, max = floorManagers.Length; i < max; i++)
            {
                Vector3 p = floorManagers[i].transform.localPosition;
                if (ExtensionManager.HittestPointPolygon(p - xVec, p + yVec, p + xVec, p - yVec, localPos))
                {
                    addSortingOrder = floorManagers[i].floorId;
                    break;
                }
            }
            posOrder = Mathf.RoundToInt(-localPos.y) / 10;
            // Each floor adds 200; y = -300 on floor 2 gives posOrder 30 and a result of 430, and
            // a point outside every floor uses floor 0.
            return posOrder + (addSortingOrder * 200);
        }

        return 0;
    }

    /// <summary>
    /// 交差判定
    /// </summary>
    private static bool isCheck(Vector2 A1, Vector2 A2, Vector2 B1, Vector2 B2)
    {
        // ta and tb compare both ends of A against line B, tc and td both ends of B against line
        // A; opposite signs on both lines mean the segments cross.
        float ta = (B1.x - B2.x) * (A1.y - B1.y) + (B1.y - B2.y) * (B1.x - A1.x);
        float tb = (B1.x - B2.x) * (A2.y - B1.y) + (B1.y - B2.y) * (B1.x - A2.x);
        float tc = (A1.x - A2.x) * (B1.y - A1.y) + (A1.y - A2.y) * (A1.x - B1.x);
        float td = (A1.x - A2.x) * (B2.y - A1.y) + (A1.y - A2.y) * (A1.x - B2.x);

        // A zero product counts as crossing, so a point exactly on the diagonal snaps to the next
        // candidate.
        return tc * td <= 0 && ta * tb <= 0;
    }

    /// <summary>
    /// 衝突フラグ.
    /// </summary>
    public bool inCollision { get; private set; }

    public void OnCollisionEnter2D(Collision2D col)
    {
        // Collisions only count while caught; during an exhibition sale move they are forwarded to
        // ExhibitionSaleManager.
        if (catchFlag)
        {
            if (!ExhibitionSaleManager.IsMove)
            {
                CollisionEnter();
            }
            else
            {
                if (ExhibitionSaleManager.Instance != null)
                {
                    ExhibitionSaleManager.Instance.CollisionEnter();
                }
            }
        }
    }

    public void CollisionEnter()
    {
        // The counter lets overlaps nest: entering A then B gives 2, leaving A gives 1 and the
        // markers stay red, leaving B gives 0.
        collisionCounter++;
        int count1 = spriteRendererList.Count;
        for (int i = 0; i < count1; i++)
        {
            if (spriteRendererList[i] == null) continue;
            spriteRendererList[i].color = alphaHalf;
        }
        // Shows the markers in red.
        TileColorChange(true, false);
        inCollision = true;
    }

    public void OnCollisionExit2D(Collision2D col)
    {
        if (catchFlag)
        {
            if (!ExhibitionSaleManager.IsMove)
            {
                CollisionExit();
            }
            else
            {
                if (ExhibitionSaleManager.Instance != null)
                {
                    ExhibitionSaleManager.Instance.CollisionExit();
                }
            }
        }
    }

    public void CollisionExit()
    {
        collisionCounter--;
        // Only the last exit clears inCollision and turns the markers cyan.
        if (collisionCounter == 0)
        {
            int count1 = spriteRendererList.Count;
            for (int i = 0; i < count1; i++)
            {
                if (spriteRendererList[i] == null) continue;
                spriteRendererList[i].color = alphaHalf;
            }
            TileColorChange(true, true);
            inCollision = false;
        }
    }

    private void TileColorChange(bool active, bool entry)
    {
        // Does nothing until InitTile has built the markers.
        if (tileList == null) return;

        int count1 = tileList.Count;
        for (int i = 0; i < count1; i++)
        {
            tileList[i].gameObject.SetActive(active);
        }

        // Hiding the markers leaves their colour unchanged.
        if (active)
        {
            for (int i = 0; i < count1; i++)
            {
                tileList[i].color = !entry ? redHalf : cyanHalf;
            }
        }
    }

    /// <summary>
    /// Rigidbody2D.isKinematic 変更処理
    /// </summary>
    /// <param name="isKinematic"></param>
    public void SetKinematic(bool isKinematic)
    {
        if (rigidbody != null)
        {
            // Kinematic sets no constraints; non-kinematic freezes all motion.
            rigidbody.isKinematic = isKinematic;
            rigidbody.constraints = isKinematic ? RigidbodyConstraints2D.None : RigidbodyConstraints2D.FreezeAll;
        }
        // Markers are shown exactly while the body is non-kinematic, tinted cyan.
        TileColorChange(!isKinematic, true);
    }

    /// <summary>
    /// SpriteRendererList追加
    /// </summary>
    /// <param name="list"></param>
    public void SetSpriterendererList(List<SpriteRenderer> list)
    {
        // Appends without checking for duplicates.
        spriteRendererList.AddRange(list);
    }

    /// <summary>
    /// SpriteRendererList削除
    /// </summary>
    /// <param name="list"></param>
    public void RemoveSpriterendererList(List<SpriteRenderer> list)
    {
        int count1 = list.Count;
        for (int i = 0; i < count1; i++)
        {
            // Removes the first matching entry for each item in the list.
            spriteRendererList.Remove(list[i]);
        }
    }

    /// <summary>
    /// 指定したサイズにタイル作成
    /// </summary>
    /// <param name="size1"></param>
    /// <param name="size2"></param>
    public void InitTile(float size1, float size2)
    {
        // Builds markers once; does nothing without a template or when they already exist.
        if (tile == null || tileList != null) return;
        tile.gameObject.SetActive(false);
        tileList = new List<SpriteRenderer>();
        // Start offset that centres the grid; for 2 by 2 it is (0, 0.5), and the four markers land
        // at (0, 20), (39.5, 0), (-39.5, 0) and (0, -20), a diamond around the origin.
        Vector3 tmpPos1 = new Vector3((size1 - size2) * 0.25f, (size1 + size2 - 2) * 0.25f, 0f);
        // Sizes are truncated to whole marker counts.
        for (int i = 0, max = (int)size1; i < max; i++)
        {
            for (int j = 0, max2 = (int)size2; j < max2; j++)
            {
                SpriteRenderer renderer = Instantiate(tile);
                renderer.transform.SetParent(tile.transform.parent, false);
                renderer.transform.localScale = Vector3.one;
                Vector3 tmpPos2 = new Vector3(tmpPos1.x - i * 0.5f + j * 0.5f, tmpPos1.y - i * 0.5f - j * 0.5f, tile.transform.localPosition.y);
                renderer.transform.localPosition = new Vector3(tmpPos2.x * TileScaleX, tmpPos2.y * TileScaleY, tmpPos2.z);

                tileList.Add(renderer);
            }
        }
    }

    /// <summary>
    /// Set when the object comes from a purchase; FinishWork and CancelWork branch on it.
    /// </summary>
    [HideInInspector]
    public ShopItem shopItem;

    /// <summary>
    /// Set when the object comes from the box; FinishWork and CancelWork branch on it.
    /// </summary>
    [HideInInspector]
    public BoxItem boxItem;

    private bool visitMode;
    /// <summary>
    /// Scratch position reused by several methods.
    /// </summary>
    private Vector3 pos;
    Touch touch;
    private bool touchMoveFlag;

    /// <summary>
    /// 掴みフラグ.
    /// </summary>
    public bool catchFlag;

    /// <summary>
    /// 掴み操作を行う場合、オブジェクトをIndex最前面にする処理が入った際に、
    /// この値を参照し有効にする.
    /// </summary>
    public bool notCatch;

    /// <summary>
    /// Catch timer in seconds, reset whenever a blocker applies or a catch starts or ends.
    /// </summary>
    private float count;

    private Vector3 catchPos;
    private Vector3 touchPos;

    //掴んだ時の情報を保存.
    private Vector3 catchObjectPos;
    private Vector3 catchObjectScl;

    /// <summary>
    /// Half-extents of the wall area; zero until InitWall runs.
    /// </summary>
    private float wallX = 0;
    private float wallY = 0;
    private float wallYTopGap = 0;
    private float wallYUnderGap = 0;
    /// <summary>
    /// Inspector gaps that narrow the left and right limits.
    /// </summary>
    public float wallXLeftGap = 0;
    public float wallXRightGap = 0;
    /// <summary>
    /// Half of the collider's larger side, from InitWall.
    /// </summary>
    private float scaleHalf = 0;
    /// <summary>
    /// Turns off wall clamping entirely.
    /// </summary>
    public bool nonWall;
    private bool init;
    [SerializeField]
    GameObject moveParent;
    /// <summary>
    /// Moves sorting 500 steps lower and z 500 units higher in TileCheck.
    /// </summary>
    public bool bottom;
    #region rigidbody

    /// <summary>
    /// Vertical gaps that InitWall and InitWallReset pass on.
    /// </summary>
    public float WallYTopGap = 100f;
    public float WallYUnderGap = 100f;
    /// <summary>
    /// Number of overlaps currently entered while caught.
    /// </summary>
    private int collisionCounter;

    /// <summary>
    /// Bit flags, so CheckCollisionWall can report a horizontal and a vertical hit together.
    /// </summary>
    public enum CollisionType
    {
        None = 0,
        Up = 1 << 0,
        Down = 1 << 1,
        Left = 1 << 2,
        Right = 1 << 3,
    }

    public Rigidbody2D rigidbody;

    #endregion
}
