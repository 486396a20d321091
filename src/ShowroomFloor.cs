/*
 * Builds a read-only view of one user's showroom floor. Initialize stores the user's data and
 * looks up the floor's offset. It then places furniture parsed from four comma-separated lists,
 * applies the floor and fence interior sprites, and spawns that user's cat avatar. The shared
 * templates come from CreateShowroomFurniture.Instance. TapFloor sends the stored user data to the
 * manager. Reset and the context-menu commands fill the sprite renderer references from child
 * objects named Floor and Fences.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShowroomFloor : MonoBehaviour
{
    /// <summary>
    /// Resources path prefix; the building's id is appended to get the interior sprite.
    /// </summary>
    private const string interiorPath = "Sprite/Interior/building_";
    public class FloorPosition
    {
        public int floorId;
        public Vector3 floorPos;

        public FloorPosition() { }
        public FloorPosition(int floorId, Vector3 floorPos)
        {
            this.floorId = floorId;
            this.floorPos = floorPos;
        }
    }

    //! 階層の位置情報
    public static readonly List<FloorPosition> FloorPosList = new List<FloorPosition>()
    {
        new FloorPosition( 1, new Vector3(0f, 0f, 0f)),
        new FloorPosition( 2, new Vector3(-474f, -280f, 0f)),
        new FloorPosition( 3, new Vector3(474f, -280f, 0f)),
        new FloorPosition( 4, new Vector3(-948f, -560f, 0f)),
        new FloorPosition( 5, new Vector3(0f, -560f, 0f)),
        new FloorPosition( 6, new Vector3(948f, -560f, 0f)),
        new FloorPosition( 8, new Vector3(-474f, -840f, 0f)),
        new FloorPosition( 9, new Vector3(474f, -840f, 0f)),
        new FloorPosition( 13, new Vector3(0f, -1120f, 0f))
    };

    //! 指定の階層IDのポジションを取得
    public static FloorPosition GetFloorPosition(int floorId)
    {
        // Linear search; an id missing from the table, such as 7, returns null.
        var length = FloorPosList.Count;
        for (var i = 0; i < length; i++)
        {
            if (FloorPosList[i].floorId == floorId) return FloorPosList[i];
        }
        return null;
    }

    [SerializeField]
    private int floorId;
    [SerializeField]
    private SpriteRenderer floorSpriteRenderer;
    [SerializeField]
    private SpriteRenderer[] fenceSpriteRenderers;

    private FloorPosition floorPos;
    private ShowroomManager.UserShowroomDto userShowroomDto;
    [SerializeField]
    private ShowroomManager showroomManager;

    /// <summary>
    /// Called by Unity when the component is added or reset in the editor, so both renderer
    /// references are filled in automatically.
    /// </summary>
    private void Reset()
    {
        SetFloorSpriteRenderer();
        SetFenceSpriteRenderers();
    }

    [ContextMenu("SetFloorSpriteRenderer")]
    private void SetFloorSpriteRenderer()
    {
        var go = transform.FindDeep("Floor");
        if (go == null)
        {
            return;
        }

        // Takes the first SpriteRenderer at or below the found Floor object, inactive ones
        // included.
        floorSpriteRenderer = go.GetComponentInChildren<SpriteRenderer>(true);
    }

    [ContextMenu("SetFenceSpriteRenderers")]
    private void SetFenceSpriteRenderers()
    {
        var go = transform.FindDeep("Fences");
        if (go == null)
        {
            return;
        }

        fenceSpriteRenderers = go.GetComponentsInChildren<SpriteRenderer>(true);
    }

    //! 位置、ユーザー情報の初期化
    public void Initialize(ShowroomManager.UserShowroomDto showroomDto)
    {
        userShowroomDto = showroomDto;
        floorPos = GetFloorPosition(showroomDto.floorId);
        // An unknown floor id stops here: no furniture or cat is built, but userShowroomDto is
        // already stored, so TapFloor still works.
        if (floorPos == null) return;

        // 設置オブジェクトを配置
        CreateFurniture(showroomDto.building);
        CreateFurniture(showroomDto.decoration);
        CreateFurniture(showroomDto.maker);
        CreateFurniture(showroomDto.goods);
        CreateInterior(showroomDto.interior);

        //猫キャラの生成
        CreateShowroomFurniture.Instance.catBase.gameObject.SetActive(true);
        var obj = Instantiate(CreateShowroomFurniture.Instance.catBase);
        obj.transform.SetParent(CreateShowroomFurniture.Instance.catBase.transform.parent, false);
        obj.transform.position = transform.position;
        obj.catNo = userShowroomDto.GetUserIcon();
        obj.identityNo = -1;
        obj.ChangeInfo(-1, -1, 0, 0); //本来のレベル表示を消す
        obj.SetCityLove(0);
        obj.scale = 1f;
        obj.SetVisitorInfo(userShowroomDto.GetUserName());
        CreateShowroomFurniture.Instance.catBase.gameObject.SetActive(false);
    }

    //! 家具の生成
    private void CreateFurniture(string furnitureData)
    {
        // Entries are separated by commas, each as id_x_y_angle. Entries with fewer than four
        // parts are skipped, and fields that fail to parse stay 0.
        if (string.IsNullOrEmpty(furnitureData)) return;
        var origin = CreateShowroomFurniture.Instance.buildingBase;
        origin.SetActive(true);
        var furnitures = furnitureData.Split(',');
        var length = furnitures.Length;
        for (var i = 0; i < length; i++)
        {
            var furnitureInfos = furnitures[i].Split('_');
            if (furnitureInfos == null || furnitureInfos.Length < 4) continue;
            var buildingId = 0;
            var positionX = 0;
            var positionY = 0;
            var angle = 0;

            int.TryParse(furnitureInfos[0], out buildingId);
            int.TryParse(furnitureInfos[1], out positionX);
            int.TryParse(furnitureInfos[2], out positionY);
            int.TryParse(furnitureInfos[3], out angle);

            // Stored positions are shifted by the floor offset; on floor 2 (-474, -280), an entry
            // 12_500_-300_90 is placed at x 974, y -20.
            positionX -= (int)floorPos.floorPos.x;
            positionY -= (int)floorPos.floorPos.y;

            GameObject furniture = GameObject.Instantiate(origin) as GameObject;
            furniture.transform.SetParent(transform, false);
            ShowroomFurnitureManager furnitureManager = furniture.GetComponent<ShowroomFurnitureManager>();
            furnitureManager.SetInfo(buildingId, positionX, positionY, angle);
            // SetInfo leaves mstBuilding null for an id with no master data, and that clone is
            // destroyed instead of shown.
            if (furnitureManager.mstBuilding == null)
            {
                GameObject.DestroyObject(furniture.gameObject);
                furniture = null;
            }
            else
            {
                furniture.SetActive(true);
            }
        }
        // The shared template is hidden again so it never shows on the floor.
        origin.SetActive(false);
    }

    //! インテリアの生成
    private void CreateInterior(string furnitureData)
    {
        if (string.IsNullOrEmpty(furnitureData)) return;
        var origin = CreateShowroomFurniture.Instance.buildingBase;
        var furnitures = furnitureData.Split(',');
        var isBuilding = false;
        // Only the id of each entry is used, although four parts are still required. Later entries
        // override earlier ones of the same category.
        foreach (var furnitureStr in furnitures)
        {
            var furnitureInfos = furnitureStr.Split('_');
            if (furnitureInfos == null || furnitureInfos.Length < 4) continue;
            var buildingId = 0;
            int.TryParse(furnitureInfos[0], out buildingId);
            //家具マスタ 
            var mstBuilding = SaveData.instance.GetMstBuilding(buildingId);
            if (mstBuilding == null) continue;
            //家具用画像
            var textureInterior = Resources.Load<Sprite>(interiorPath + mstBuilding.id.ToString());

            // Category 2 replaces the floor sprite, category 3 replaces every fence sprite, and
            // any other category is ignored.
            switch (mstBuilding.category)
            {
                case 2: //屋内の床
                    floorSpriteRenderer.sprite = textureInterior;
                    break;
                case 3: //柵
                    foreach (var fenceSpriteRenderer in fenceSpriteRenderers)
                    {
                        fenceSpriteRenderer.sprite = textureInterior;
                    }
                    isBuilding = true;
                    break;
            }
        }
        // Without any category 3 entry, all fence sprites are cleared, so no fence is drawn.
        if (!isBuilding)
        {
            //柵を外部に
            foreach (var fenceSpriteRenderer in fenceSpriteRenderers)
            {
                fenceSpriteRenderer.sprite = null;
            }
        }
    }

    //! タップ時にユーザー情報を更新
    public void TapFloor()
    {
        showroomManager.SetUserInfo(userShowroomDto);
    }
}
