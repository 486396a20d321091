using UnityEngine;

public class BuyButtonController : MonoBehaviour {
	public string productIdentifier;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void OnClickExecute()
	{
		OnClick();
	}
	
	private void OnClick()
	{

	}
}
