using UnityEngine;

public class SocialLoginButton : MonoBehaviour {
	
	public GameObject facebookActive;
    public UILabel facebookLabel;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        facebookLabel.text = LocalizationCustom.Get("343", LocalizationCustom.LocalizeType.Button);
	}
}
