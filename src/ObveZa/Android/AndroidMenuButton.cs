/*
 * Watches for the Android Menu key each frame and opens a native Yes/No exit dialog. The text is
 * Japanese or English, chosen from the user data flag. It extends SimpleDialog, running that
 * class's Start and Update first. Positive quits through the main manager, while Neutral and
 * Negative do nothing.
 */
namespace ObveZa.Android
{
    using UnityEngine;

    using ObveZa.Android.Dialog;

    /// <summary>
    /// Andoroidメニューボタンを押した時制御
    /// </summary>
    public class AndroidMenuButton : SimpleDialog
    {
        void Start()
        {
            base.Start();
        }

        void Update()
        {
            // ボタンを押されたらダイアログを開く
            base.Update();

            // Menuボタンチェック
            if (AndroidManager.AndroidButton(KeyCode.Menu))
            {
                // ダイアログの設定
                if (Cross.Android.UserData.IsJapanese)
                {
                    title = "終了しますか？";
                    positiveText = "はい";
                    negativeText = "いいえ";
                }
                else
                {
                    title = "Exit the app?";
                    positiveText = "Yes";
                    negativeText = "No";
                }

                // The texts must be set before Open, which reads these fields to build the dialog
                // request.
                base.Open();
            }
        }

        // OKボタン
        void Positive()
        {
            MainManager.instance.ApplicationQuit();
        }

        // Neutralボタン
        void Neutral()
        {
        }

        // NoButton
        void Negative()
        {
        }
    }
}
