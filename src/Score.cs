/*
 * Eases the shown number toward currentValue by halving the gap each frame.
 */
using UnityEngine;

// スコア表示.
public class Score : MonoBehaviour {
	public UILabel numberLabel;
	public int currentValue = 0;	// 目標値.
	private float workValue = 0f;			// 表示値.

	void Start () {
	}

	void Update () {
		// workを目標値に近づける.
		workValue += (currentValue - workValue) * 0.5f;
		// ほぼ同じになったら数字を完全に合わせる.
		if (currentValue - 1 <= workValue) {
			workValue = currentValue;
		}
		numberLabel.text = ((int)workValue).ToString ();
	}
}
