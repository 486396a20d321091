using UnityEngine;

/// <summary>
/// フィーリングチェック説明ウィンドウ
/// </summary>
public class FeelingCheckWindow : MonoBehaviour {

	// メッセージウィンドウ
	[SerializeField]
	private MessageWindow messageWindow;

	// 家具ショップウィンドウ
	public ShopWindow furnitureShopWindow;

	private void Update () {

		// 文字列変更
		if (messageWindow != null) {

			// 説明文
			messageWindow.text = LocalizationCustom.Get ("483", LocalizationCustom.LocalizeType.Normal);

		}

	}

	/// <summary>
	/// ウィンドウを開く。
	/// </summary>
	public void OpenWindow () {

		if (messageWindow != null) {

			// ウィンドウを開く
			messageWindow.Open ();

		}

	}

	/// <summary>
	/// ウィンドウを閉じる。
	/// </summary>
	public void CloseWindow () {

		// 家具の購入情報を初期化
		CatManager.CheckHaveItemCount = 0;

		// ウィンドウを閉じる
		if (messageWindow != null) {

			// ウィンドウを閉じる
			messageWindow.Close ();

		}

	}

	/// <summary>
	/// タブを解放する。
	/// </summary>
	public void SetTabOpen () {

		// 家具ショップウィンドウが未設定の場合
		if (furnitureShopWindow == null) {

			// 処理を終了する
			return;

		}

		// タブを解放する
		furnitureShopWindow.SetTabOpen ();

	}

}
