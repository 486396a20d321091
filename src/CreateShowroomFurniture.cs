/// <summary>
/// Fills the showroom floors from the JSON held by ShowroomManager. Initialize registers the static
/// Instance and returns early when no data is loaded. It then initializes and shows one floor per
/// userShowroom entry, up to the number of floor components, and hides every remaining floor. The
/// floor array is collected from children, inactive ones included, through the context menu.
/// </summary>
public class CreateShowroomFurniture : UnityEngine.MonoBehaviour
{
    public static CreateShowroomFurniture Instance;

    [UnityEngine.SerializeField]
    ShowroomFloor[] showroomFloors;

    [UnityEngine.ContextMenu("SetShowroomFloors")]
    void SetShowroomFloors()
    {
        showroomFloors = gameObject.GetComponentsInChildren<ShowroomFloor>(true);
    }

    public UnityEngine.GameObject buildingBase;
    public CatManager catBase;

	public void Initialize() {
        Instance = this;

		var showroomJson = ShowroomManager.ShowroomJson;
        if (showroomJson == null)
        {
            return;
        }

        int count = 0;

        if (showroomJson.userShowroom.Count > showroomFloors.Length)
        {
            count = showroomFloors.Length;
        }
        else
        {
            count = showroomJson.userShowroom.Count;
        }

        for (int i = 0, max = count; i < max; ++i)
        {
            showroomFloors[i].Initialize(showroomJson.userShowroom[i]);
            showroomFloors[i].gameObject.SetActive(true);
        }

        for (int i = count, max = showroomFloors.Length; i < max; ++i)
        {
            showroomFloors[i].gameObject.SetActive(false);
        }
	}
}
