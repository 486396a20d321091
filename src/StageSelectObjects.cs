/*
 * Sets the stage-select cloud sprites to match the current world mode when the scene starts.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageSelectObjects : MonoBehaviour {
	public List<UISprite> birds = new List<UISprite>();
	public List<Vector3> birdMoves = new List<Vector3>();
	public UISprite cloud1;
	public UISprite cloud2;
	private bool lateInitFinish;

    void Start()
    {
        switch (WorldManager.worldMode)
        {
            case WorldManager.Mode.Normal:
                cloud1.spriteName = "object_1";
                cloud2.spriteName = "object_2";
                break;
            case WorldManager.Mode.Difficult:
                cloud1.spriteName = "object_1_2";
                cloud2.spriteName = "object_2_2";
                break;
            // Any mode other than Normal or Difficult takes the third sprite set.
            default:
                cloud1.spriteName = "object_1_3";
                cloud2.spriteName = "object_2_3";
                break;
        }
    }

	void Update()
	{
		// Sets the flag on the first frame only; nothing else here reads it.
		if(!lateInitFinish) {
			lateInitFinish = true;
		}
	}

	void InitFriendIcons()
	{
	}
}
