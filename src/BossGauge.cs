using UnityEngine;

public class BossGauge : MonoBehaviour
{
    public UISprite face;
    public UISprite gauge;

	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
	}
}
