using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// フロア1つ１つに割り当てられるスクリプト
/// </summary>
public class FloorManager : MonoBehaviour {
	/// <summary>
	/// 街中インテリアの横幅(プレハブ参照(写真のサイズ))
	///  ※プレハブ側でScaleで調整された(120%)
	/// </summary>
	public const int Width = (int)(790f * 1.2f); //アルバムのサイズを移設
	/// <summary>
	/// 街中インテリアの縦幅(プレハブ参照(写真のサイズ))
	///  ※プレハブ側でScaleで調整された(120%)
	/// </summary>
	public const int Height = (int)(400f * 1.2f);
	/// <summary>
	/// フロア単体の横幅
	/// </summary>
	public const int TileWidth = Width / 12;
	/// <summary>
	/// フロア単体サイズ
	/// </summary>
	public const int TileHeight = Height / 12;
	/// <summary>
	/// フロアが背景をはみだしているギリギリのサイズ
	/// </summary>
	public const int Buffer = 25;
	/// <summary>
	/// 背景の画面端からの余白
	/// </summary>
	public const int WidthMargin = Width / 4;
	/// <summary>
	/// 背景の画面端からの余白
	/// </summary>
	public const int HeightMargin = Height * 3 /4;

	/// <summary>
	/// 街中インテリアのSpriteのパス
	/// </summary>
	private const string interiorPath = "Sprite/Interior/building_";

	/// <summary>
	/// 拡張マネージャー
	/// </summary>
	[SerializeField]
	ExtensionManager extensionManager;
	/// <summary>
	/// 街中インテリアのId・フロアのId
	/// </summary>
	public int floorId;
	/// <summary>
	/// 未解放時に有効にするコライダー
	/// </summary>
	[SerializeField]
	private GameObject floorCollider;
	/// <summary>
	/// フロア拡張可能時の指示(Arrow)
	/// </summary>
	[SerializeField]
	private TweenPosition arrowObject;
	/// <summary>
	/// アルバムインテリアのマネージャー
	/// </summary>
	[SerializeField]
	AlbumManager albumManager;
	/// <summary>
	/// 警告メッセージのオブジェクト
	/// </summary>
	[SerializeField]
	private GameObject warningObject;
	/// <summary>
	/// 警告メッセージのラベル
	/// </summary>
	[SerializeField]
	private UILabel warningLabel;
	/// <summary>
	/// 街中インテリアにセットされた看板オブジェクト
	/// </summary>
	[SerializeField]
	private GameObject billboardObject;

	/// <summary>
	/// フロアの背景
	/// </summary>
	[SerializeField]
	SpriteRenderer floorSpriteRenderer;
	/// <summary>
	/// フロア拡張エフェクト
	/// </summary>
	[SerializeField]
	private GameObject extensionEffect;
	/// <summary>
	/// 解放済みの背景色
	/// </summary>
	[SerializeField]
	private Color onFloorColor = new Color(167.0f/255.0f,192.0f/255.0f,67.0f/255.0f, 1.0f);
	/// <summary>
	/// 未解放の背景色
	/// </summary>
	[SerializeField]
	private Color offFloorColor = new Color(119.0f/255.0f,158.0f/255.0f,62.0f/255.0f, 1.0f);


	public bool isRelease { get; private set; }//解放ステータスの判定

	/// <summary>
	/// このフロアの情報を設定
	/// </summary>
	/// <param name="releaseId">Release identifier.</param>
	public void Initialize(List<int> releaseId){
		isRelease = releaseId.IndexOf (floorId) >= 0;
		floorCollider.SetActive (!isRelease);

		bool reformation = false;

		reformation = false;
		if(!reformation && (floorId)%3!=1){
			//左   
			reformation = releaseId.IndexOf(floorId-1) >= 0;
		}
		if(!reformation && ((floorId-1)/3)>0){
			//下
			reformation = releaseId.IndexOf(floorId-3) >= 0;
		}
		if(!reformation && (floorId)%3!=0){
			//右
			reformation = releaseId.IndexOf(floorId+1) >= 0;
		}
		if(!reformation){
			reformation = releaseId.IndexOf(floorId+3) >= 0; //上
		}
		billboardObject.SetActive(reformation);

		floorSpriteRenderer.color = isRelease ? onFloorColor : offFloorColor;
		floorSpriteRenderer.sortingOrder = isRelease ? -996 : -997;
	}

	/// <summary>
	/// フロアの拡張 
	/// </summary>
	public void TapFloorExtension() {
		//チュートリアルで拡張使用不可能時には外す
		if (CityTutorial.Tutorial || PostManager.VisitMode) {
			return;
		}
  		if (!isRelease) {
			//部屋一覧画面が出るまでの間に行う
			extensionManager.OpenExtensionWindow (this);
		}
	}

	//拡張エフェクトを表示
	public void SetExtensionEffect() {
		if(extensionEffect != null) {
			extensionEffect.SetActive(true);
		}
	}
	/// <summary>
	/// パネルの背景を非表示(無効化)のフロアタッチ(実用しないように変更
	/// </summary>
	public void TapInteriorCollider() {
	}

	/// <summary>
	/// フロア拡張可能用の矢印表示のON/OFF
	/// </summary>
	/// <param name="active">If set to <c>true</c> active.</param>
	public void SetArrowObject(bool active) {
		if (arrowObject != null) {
			arrowObject.gameObject.SetActive (active);
			if (active) {
				arrowObject.ResetToBeginning ();
				arrowObject.PlayForward ();
			}
		}
	}

	//警告メッセージの表示
	#region WarningObject
	private float warningCount;
	private int warningIdx = 0;
	private System.Action warningAction = null;
	private float[] warningTime = { 0.5f, 1.0f, 0.5f};

	private float warningBottom { get { return -50f; } }
	private float warningTop { get { return 50f; } }
	/// <summary>
	/// フロア拡張不可能なフロアに触ったら出るメッセージの表示用関数
	/// </summary>
	public void SetWarningText(string text) {

    //フロア拡張出来ないときの音を流す為、NG音
		MainManager.instance.PlaySound (MainManager.SoundType.NotExtension);

    //メッセージをセット
		warningLabel.text = text;

//時間を0に
		warningCount = 0f;
		warningIdx = 0;
//メッセージを有効
		warningObject.SetActive (true);
    //アップデート
		warningAction = UpdateWarning;
	}

  //メッセージの表示を決定する処理関数。
  //Updateで呼び出す
  private void UpdateWarning() {

//時間の決定
    warningCount += Time.deltaTime;
    if (warningCount >= warningTime[warningIdx]) {
//決めた時間以上になったら、次の時間数を決める
        warningCount = 0f;
        ++warningIdx;

//現状の値以上のIdxを探した時、warningObjectを非表示とする
        if (warningIdx >= warningTime.Length) {
          warningAction = null;
          warningObject.SetActive (false);
        }
    }
//warningIdxにより、警告ウィンドウの表示を決める
		switch (warningIdx) {
		case 0: //決められた位置まで少しずつ移動する２点の座標を補完する
//０番目の設定
			warningLabel.transform.SetLocalPositionY(Mathf.Lerp(warningBottom, 0.0f, warningCount / warningTime[warningIdx]));
      warningLabel.alpha = Mathf.Lerp(0f, 1f, warningCount / warningTime[warningIdx]);
			break;
		case 1: 
//１番目の設定
			warningLabel.transform.SetLocalPositionY(0f);
			warningLabel.alpha = 1f;
			break;
    case 2: 
//２番目の設定
			warningLabel.transform.SetLocalPositionY(Mathf.Lerp(0f, warningTop, warningCount / warningTime[warningIdx]));
			warningLabel.alpha = Mathf.Lerp(1f, 0f, warningCount / warningTime[warningIdx]);
			break;
		}
	}

//更新毎に呼び
	void Update() {
		if (warningAction != null) {
 //現在のアクションを実行
			warningAction ();
		}
	}
  #endregion
}
