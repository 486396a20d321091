using UnityEngine;

/// <summary>
/// ステージマップの背景1枚
/// </summary>
public class StageSelectMapBg : MonoBehaviour
{
	// 背景の番号
	public int bgNo;
	// 何枚目の背景か
	public int stageNo;
	// 背景のスプライト名(番号の前)
	public string bgName = string.Empty;
	// 背景のスプライト
	public UISprite sprite;

	void Start()
	{
		SetSprite();
	}

	/// <summary>
	/// 背景のスプライトを設定する
	/// </summary>
	public void SetSprite()
	{
		if (sprite == null || string.IsNullOrEmpty(bgName))
		{
			return;
		}
		sprite.spriteName = bgName + bgNo;
	}
}
