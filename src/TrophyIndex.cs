using UnityEngine;
using UnityEngine.UI;

public class TrophyIndex:MonoBehaviour {

    public UILabel titleText;
    public UISprite trophy;

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
