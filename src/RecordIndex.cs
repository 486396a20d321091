using UnityEngine;

public class RecordIndex : MonoBehaviour
{
    public UILabel titleText;
    public UILabel valueText;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }
}
