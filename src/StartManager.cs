using UnityEngine;
using Cross;

/// <summary>
/// ゲーム開始時のスタート演出マネージャー。
/// </summary>
public class StartManager : MonoBehaviour {
	/// <summary>
	/// 処理フレーム。
	/// </summary>
	private int frame;
	
	
	/// <summary>
	/// 不定期間隔で呼び出し。
	/// </summary>
	void Update()
	{
		frame++;
		if( frame == 2 )
		{
			AssetBundleLoadManager.LoadSceneToTitle();
		}
	}
}
