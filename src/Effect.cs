/*
 * Shows a combo effect: it picks the sprite of the combo band the count falls in, grows the object
 * from near zero to full size with iTween, and turns the color tween back on when iTween calls
 * FinishScale by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// エフェクト効果.
[System.Serializable]
public class Effect : MonoBehaviour {
	public const float TIME = 0.3f;
	public const float DELAY = 0.3f;
	// プロパティ.
	[System.Serializable]
	public class EffectLevel {								// エフェクト変化用.
		public int combo;									// 変化するコンボ.
		public string spriteName; }							// スプライト名.
	public List<EffectLevel> effectLevel;					// Effect変化一覧.
	// コンポーネント.
	public UISprite sprite;
	public TweenColor color;

	// エフェクトを設定・表示.
	public void TweenEffect(int combo) {
		if (effectLevel == null || effectLevel.Count == 0) return;
		if (effectLevel[0].combo > combo) return;
		if (sprite == null) return;
		// Levels must be ascending by combo. Band i covers combo_i up to combo_{i+1}, and the last
		// pair also takes any count at or above the top level. For example, with levels 5, 10 and
		// 20 and a combo of 25, i=1 matches through the second clause and shows level 20's sprite.
		// With a single level the loop never runs.
		for (int i = 0; i < effectLevel.Count - 1; i++) {
			if (effectLevel[i] == null || effectLevel[i + 1] == null) continue;
			// エフェクトの変更.
			if ((effectLevel[i].combo <= combo && combo < effectLevel[i + 1].combo)
				|| i == effectLevel.Count - 2 && effectLevel[i + 1].combo <= combo) {
				// 変更前にコンポーネントをリセット.
				if (sprite != null) {
					// 色を設定.
					this.color.ResetToBeginning();
					// The color tween is rewound and held off, so it plays only after the scale
					// tween finishes.
					this.color.enabled = false;
					// スプライトを変更.
					sprite.spriteName = (effectLevel[i + 1].combo <= combo) ? effectLevel[i + 1].spriteName : effectLevel[i].spriteName;
					sprite.alpha = 1;
					gameObject.transform.localScale = Vector3.one * 0.0001f;
					// サイズを設定.
					iTween.ScaleTo(gameObject, new Hashtable(){
						{ "x", 1 }
						, { "y", 1 }
						, { "z", 1 }
						, { "time", TIME }
						, { "islocal", true }
						, { "oncomplete", "FinishScale" }
					});
				}
				break;
			}
		}
	}
	// 大きさ完了時.
	void FinishScale() {
		if (this.color == null) return;
		this.color.enabled = true;
	}
}
