using UnityEngine;

public class TutorialFinger : MonoBehaviour 
{
	[SerializeField]
	private UISprite[] fingers;
	
	private float fingerMoveLoopTimer = 0f;

    // Update is called once per frame
    void Update() 
	{
		fingerMoveLoopTimer += Time.deltaTime;

		//スタート位置と終了位置の点滅ループ
		if(fingerMoveLoopTimer > 1.0f){

			//最大値を超えたら 0に戻す。
			fingerMoveLoopTimer = 0f; 
		}	
	
		//フィンガーのスケールは 常時
		fingers[1].transform.SetLocalScale(Mathf.Lerp(1.0f,1.5f,
			fingerMoveLoopTimer/1.0f));
		
		fingers[1].alpha = Mathf.Lerp(1.0f,0f,fingerMoveLoopTimer/1.0f);
    }
}
