/*
 * Turns a key press, Back by default, into an Android alert dialog asking whether to quit, with
 * title, message and button texts picked per language from inspector fields. The yes button sends
 * the Positive method name to this object, so a subclass must implement that method. The no button
 * has no target and only closes the dialog.
 */
using UnityEngine;
using Cross.Android.Dialog;

namespace Cross.Android
{
	/// <summary>
	/// Backキーで終了確認ダイアログを開く.
	/// 「はい」でこのオブジェクトの Positive が呼ばれるので、継承先で処理を書く（「いいえ」は閉じるだけ）.
	/// </summary>
	public abstract class AndroidButtonDialogQuit : AndroidButton
	{
		/// <summary>
		/// タイトル（日本語、英語）.
		/// </summary>
		[SerializeField]
		private string titleJapanese = "終了確認";
		[SerializeField]
		private string titleEnglish = "Confirm";

		/// <summary>
		/// メッセージ（日本語、英語）.
		/// </summary>
		[SerializeField]
		private string messageJapanese = "アプリを終了しますか？";
		[SerializeField]
		private string messageEnglish = "Do you want to quit?";

		/// <summary>
		/// ポジティブボタン（日本語、英語）.
		/// </summary>
		[SerializeField]
		private string positiveJapanese = "はい";
		[SerializeField]
		private string positiveEnglish = "Yes";

		/// <summary>
		/// ネガティブボタン（日本語、英語）.
		/// </summary>
		[SerializeField]
		private string negativeJapanese = "いいえ";
		[SerializeField]
		private string negativeEnglish = "No";

		/// <summary>
		/// Subclasses that override Awake must call this base version, or the Escape default is not
		/// applied.
		/// </summary>
		protected virtual void Awake()
		{
			// 未設定ならBackキー
			if (this.KeyCode == KeyCode.None)
			{
				this.KeyCode = KeyCode.Escape;
			}
		}

		/// <summary>
		/// 終了確認ダイアログを開く.
		/// </summary>
		protected override void Execute()
		{
			// Read once so every text in the dialog comes from the same language.
			bool japanese = Utility.Japanese;

			AlertDialog.Show(new AlertDialog.Paramater(
				R.drawable.ic_dialog_alert,
				japanese ? this.titleJapanese : this.titleEnglish,
				japanese ? this.messageJapanese : this.messageEnglish,
				new AlertDialog.Paramater.Button(japanese ? this.positiveJapanese : this.positiveEnglish, this.gameObject, DialogMethod.Positive, string.Empty),
				null,
				new AlertDialog.Paramater.Button(japanese ? this.negativeJapanese : this.negativeEnglish, null, string.Empty, string.Empty)
			));
		}
	}
}
