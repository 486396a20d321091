/*
 * Animates an ad cat by switching between two sprite frames of a randomly chosen cat. The object
 * hides itself at start unless ads are enabled for its setting and visit mode is off.
 */
using UnityEngine;
using Cross.Android.Ad;

public class ChangeCat : MonoBehaviour
{
	private int catnum;
	private float timer = 0;

	public UISprite cat;

	public AdController ad;

	// Use this for initialization
	void Start ()
	{
		// The integer overload of Random.Range excludes its upper bound, so catnum is 1 to 5.
		catnum = Random.Range (1, 6);
		gameObject.SetActive (AdManager.AdEnabled (ad.adSetting) && !VisitManager.VisitMode);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Over each 1.5 s cycle, frame _4 shows for the first 0.75 s and frame _5 for the rest;
		// the timer resets only after it passes 1.5.
		timer += Time.deltaTime;

        //スプライトアニメーション
		if (timer > 0.75)
        {
            if(timer > 1.5)
            {
                timer = 0;
            }
			cat.spriteName = "ad_cat" + catnum + "_5";
		}
        else
        {
			cat.spriteName = "ad_cat" + catnum + "_4";
		}
	}
}
