/*
 * Animates a block being swallowed by a black-hole object and coming back as another type.
 * StartBlackHoleTween moves the black hole onto the block; its completion starts parallel shrink
 * and spin tweens. When moveObject has shrunk, the type and color change and it grows back, and
 * when the black hole has spun back, EndBlackHoleTween finishes through SwapFinish. Throughout,
 * Swap status with blackHoleAnimeFlag set keeps UpdateMove off the sprite, and swapTotal and
 * blackHoleAnimeNum stay raised.
 */
using UnityEngine;

public partial class Block : MonoBehaviour
{
	/// <summary>
	/// Records the resting scale so the regrowth tween can return to it.
	/// </summary>
	private void InitBlackHole()
	{
		defaultScaleMoveObject = moveObject.transform.localScale;
    }
	public void StartBlackHoleTween(GameObject blackHoleObject, BlockManager.Type changeType)
	{
        // A second call during the animation returns here, so the counters are raised only once
        // per animation.
        if (blackHoleAnimeFlag)
        {
            return;
        }
		blackHoleAnimeFlag = true;
		// Lowered again by SwapFinish, which EndBlackHoleTween calls.
		blockManager.swapTotal++;

		this.blackHoleObject = blackHoleObject;
		blackHoleChangeType = changeType;
		blackHoleObject.SetActive(true);

        iTween.MoveTo(blackHoleObject, iTween.Hash("x", transform.localPosition.x, "y", transform.localPosition.y, "z", transform.localPosition.z, "islocal", true, "time", blackHoleScaleTime, "easetype", iTween.EaseType.easeOutBack, "oncompletetarget", gameObject, "oncomplete", "BlackHoleTweenFirst"));
        status = Status.Swap;
		blockManager.blackHoleAnimeNum++;
    }
	void BlackHoleTweenFirst()
	{
        iTween.ScaleTo(moveObject, iTween.Hash("x", 0, "y", 0, "z", 0, "islocal", true, "time", blackHoleScaleTime, "easetype", iTween.EaseType.easeOutQuad, "oncompletetarget", gameObject, "oncomplete", "MoveObjectTweenScaleEnd"));
        iTween.RotateTo(blackHoleObject.gameObject, iTween.Hash("z", blackHoleRotValue, "islocal", true, "time", blackHoleScaleTime, "easetype", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "BlackHoleTweenRotateEnd"));
        iTween.RotateTo(moveObject, iTween.Hash("z", -180f, "islocal", true, "time", blackHoleScaleTime, "easetype", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "MoveObjectTweenRotateEnd"));
    }

    private void BlackHoleTweenScaleEnd()
    {
        iTween.ScaleTo(blackHoleObject.gameObject, iTween.Hash("x", 0, "y", 0, "z", 0, "islocal", true, "time", blackHoleScaleTime, "easetype", iTween.EaseType.easeOutQuad));
    }

    private void BlackHoleTweenRotateEnd()
    {
        iTween.RotateTo(blackHoleObject.gameObject, iTween.Hash("z", 0, "islocal", true, "time", blackHoleScaleTime, "easetype", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "EndBlackHoleTween"));
    }

    void MoveObjectTweenScaleEnd()
    {
        ChangeOtherColorType();
        iTween.ScaleTo(moveObject, iTween.Hash("x", defaultScaleMoveObject.x, "y", defaultScaleMoveObject.y, "z", defaultScaleMoveObject.z, "islocal", true, "time", blackHoleScaleTime, "easetype", iTween.EaseType.easeOutBack));
        
    }

    void MoveObjectTweenRotateEnd()
    {
        iTween.RotateTo(moveObject, iTween.Hash("z", 0, "islocal", true, "time", blackHoleScaleTime, "easetype", iTween.EaseType.linear));
    }

    /// <summary>
    /// Picks a random color in [0, blockColorTotal). Type 17 keeps its type but is re-applied
    /// through SetType(17), which refreshes sprite and life. Clearing releaseFlag lets the reborn
    /// block be released again.
    /// </summary>
    private void ChangeOtherColorType()
	{
		releaseFlag = false;
		sprite.transform.localEulerAngles = Vector3.zero;
		blockColor = UnityEngine.Random.Range(0, blockManager.blockColorTotal);
        if(type == 17)
        {
            SetType(17);
        }
        else
        {
            SetType((int)blackHoleChangeType);
        }
        changeType = 0;
	}
	/// <summary>
	/// Ends the animation; SwapFinish also runs the combination checks with the current swapBlock.
	/// </summary>
	void EndBlackHoleTween()
	{
        blackHoleAnimeFlag = false;
		blockManager.blackHoleAnimeNum--;
		SwapFinish();
	}
}
