/*
 * Cycles a UISprite through a list of sprite names, waiting each entry's changeTime before moving
 * to the next and wrapping to the start.
 */
using UnityEngine;

public class SpriteChangeAnimation : MonoBehaviour {

    [System.Serializable]
    public class ChangeSprite
    {
        public float changeTime;
        public string changeSpriteName;
    }

    public ChangeSprite[] changeList;
    public UISprite changeSprite;

    private float timer;
    private int num;

    void Update()
    {
        timer += Time.deltaTime;

        // changeTime is the wait before leaving the current entry, and resetting timer to 0
        // discards overshoot. Entries (0.5, a) and (1, b) show b after 0.5 s, then a after another
        // 1 s.
        if (changeList[num].changeTime <= timer)
        {
            timer = 0;
            num++;

            if (changeList.Length <= num)
            {
                num = 0;
            }
            changeSprite.spriteName = changeList[num].changeSpriteName;
        }
    }
}
