using UnityEngine;

public class InputName : MonoBehaviour {
    public UILabel textMesh;
    public UILabel uiLabel;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        UpdateInput();
    }

    void UpdateInput() {
        textMesh.text = uiLabel.text;
    }

}
