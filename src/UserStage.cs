/*
 * Turns one posted user stage into a block preview. Init strips newlines, plus signs and double
 * quotes from data, splits it on commas into stagedata, shows the producer name, then clones
 * blockBase once per grid cell. Get reads a field by its DataOffset position, and Play hands this
 * stage to the ready window.
 */
using UnityEngine;

public class UserStage : MonoBehaviour {
	//------------------------------------------------------------
	// メンバ宣言
	//------------------------------------------------------------
	//言語ラベル
	public UILabel producerNameLabel;

	//ブロック
	public CreateBlock blockBase;
	private float blockOffsetX = 17.0f;
	private float blockOffsetY = 17.0f;

	/// <summary>
	/// Positions in the comma-split stagedata; Blocks is field 16 and Total counts the 17 fields.
	/// </summary>
	public enum DataOffset {
		//WebDB
		BlockColorTotal = 0,
		TouchTotal,
		ScoreTotal,
		Star1,
		Star2,
		TimeTotal,
		ClearBlockExistTotal,
		ClearBlockA,
		ClearBlockB,
		ClearBlockC,
		ReleaseColor1,
		ReleaseColor2,
		ReleaseColor3,
		ReleaseColor4,
		ReleaseColor5,
		ReleaseColor6,
		Blocks,
		Total,
	}

	public string[] stagedata;
	public string data;
	public string userName;
	public int id;

	public StageSelectManager stageSelectManager;

	//------------------------------------------------------------
	// メソッド
	//------------------------------------------------------------

	//Webで取得したデータを初期化する
	public void Init() {
		//ステージデータ行分割
		string str = data;
		str = str.Replace( "\n", string.Empty );
		str = str.Replace( "+", string.Empty );
		str = str.Replace( "\"", string.Empty );
		stagedata = str.Split(',');
		

		//名前を登録
		producerNameLabel.text = userName;

		//ブロック配置チェック
		blockArrangement();


		
	}

	//ブロック配置
	public void blockArrangement() {
		int numX = 9;
		//上下の枠は置かない
		for ( int i = 1, numY = 11; i < numY - 1; i++ ) {
			for ( int j = 0; j < numX; j++ ) {
				//クローンを作ってブロック配置
				char data = Get( DataOffset.Blocks )[ i * numX + j ];
				CreateBlock clone = BlocksInstantiate(i, j);
				// Digits 0 to 8 become the bubble color of the same number; other characters go
				// through SetOtherBlock.
				if (data >= '0' && data <= '8') {
					int intData = data - '0';
					clone.ChangeBubbleColor(intData);
				}
				else {
					SetOtherBlock (data, clone);
				}

				//色ブロック１・１ならランダム
				if (clone.sprite.spriteName == "block_1_1") {
					// Random.Range with ints excludes the upper bound, so "block_1_1" becomes one
					// of block_1_1 to block_5_1.
					clone.sprite.spriteName = "block_" + Random.Range(1, 6) + "_1";
				}
			}
		}
		//baseブロックを非表示化
		blockBase.gameObject.SetActive( false );
	}

	void SetOtherBlock(char data, CreateBlock clone) {
		// Characters with no case, and 'b' and 'c', leave the clone as it was cloned.
		switch (data) {
		case 'a': //ねずみ
			clone.ChangeBubbleColor (23);
			break;
		case 'b': //樽
			break;
		case 'c': //？黒紫
			break;
		case 'd': //？授業
			clone.ChangeBubbleColor (9);
			break;
		case 'e': //？黄色
			clone.ChangeBubbleColor (10);
			break;
		case 'f': //？赤
			clone.ChangeBubbleColor (11);
			break;
		case 'g': //？青
			clone.ChangeBubbleColor (12);
			break;
		case 'h': //？オレンジ
			clone.ChangeBubbleColor (13);
			break;
		case 'x': //物理
			clone.ChangeBubbleColor (14);
			break;
		case 'y': //理科
			clone.ChangeBubbleColor (15);
			break;
		case 'z': //？黄緑
			clone.ChangeBubbleColor (16);
			break;
		case '&': //？黒
			clone.ChangeBubbleColor (17);
			break;
		case '%': //？緑
			clone.ChangeBubbleColor (18);
			break;
		case '種': //？赤
			clone.ChangeBubbleColor (19);
			break;
		case '!':
			clone.ChangeBubbleColor (20);
			break;
		case '#':
			clone.ChangeBubbleColor (21);
			break;
		case '$': //$金魚鉢
			clone.ChangeBubbleColor (22);
			break;
		}
	}

	//ステージデータの数値を呼び出す
	public string Get( DataOffset offset ) {
		return stagedata[ (int)offset ];
	}
	
	public void Play() {
		//ロード画面のオープン
		stageSelectManager.OpenReadyWindow (null, this);
	}

	//ブロックをクローンする
	//CreateStageから割り当てる時はposFooYを-になる
	private CreateBlock BlocksInstantiate( int i, int j ) {
		//ブロッククローンを作る
		CreateBlock clone = Instantiate( blockBase.gameObject ).GetComponent<CreateBlock>();
		clone.transform.parent = blockBase.transform.parent;
		//座標を調整する
		Vector3 pos = clone.transform.localPosition;
		// Cells step 17 units right per column and down per row; row 1 sits at the template's own
		// y because the loop starts there.
		pos.x = blockBase.transform.localPosition.x + blockOffsetX * j;
		//オフセット − (ブロック間の値 * i) 1つめのFor文**
		pos.y = blockBase.transform.localPosition.y - blockOffsetY * ( i - 1 );
		clone.transform.localPosition = pos;
		//ブロックベースと同様の大きさに
		clone.transform.localScale = blockBase.transform.localScale;
		//ブロックのXY位置情報格納
		clone.indexX = j;
		clone.indexY = i;
		return clone;
	}


}
