/*
 * Singleton bridge to the Android dialog plugin class, whose name is built from the plugin package
 * and this type's name. OpenDialog forwards thirteen strings: the title, the text, three buttons
 * with the object and method names to call back, an icon id and a parameter. CloseDialog and
 * CloseAllDialog call the matching close methods with no arguments. Every call goes through
 * CallStaticAction, so a missing plugin or a failed call is logged and ignored rather than thrown.
 */
namespace ObveZa.Android.Dialog
{
    using UnityEngine;

    using ObveZa.MonoBehaviour.Singleton;

    /// <summary>
    /// AndroidのDailogPlugin制御
    /// </summary>
    public class DialogManager : DontDestroyAndroidSingleton<DialogManager>
    {
        private void Start()
        {
        }

        /// <summary>
        /// Android ダイアログ 開く
        /// </summary>
        /// <param name="title">タイトル</param>
        /// <param name="text">テキスト</param>
        /// <param name="positiveText">OKボタン名</param>
        /// <param name="positiveGameObject">OKボタンが押された時のゲームオブジェクト</param>
        /// <param name="positiveMethod">OKボタンが押された時のメソッド</param>
        /// <param name="neutralText">真ん中ボタン名</param>
        /// <param name="neutralGameObject">真ん中ボタンが押された時のゲームオブジェクト</param>
        /// <param name="neutralMethod">真ん中ボタンが押された時のメソッド</param>
        /// <param name="negativeText">NOボタン名</param>
        /// <param name="negativeGameObject">NOボタンが押された時のゲームオブジェクト</param>
        /// <param name="negativeMethod">NOボタンが押された時のメソッド</param>
        /// <param name="icon">アイコンID</param>
        /// <param name="parameter">付加データ</param>
        public void OpenDialog(
            string title,
            string text,
            string positiveText,
            string positiveGameObject,
            string positiveMethod,
            string neutralText,
            string neutralGameObject,
            string neutralMethod,
            string negativeText,
            string negativeGameObject,
            string negativeMethod,
            string icon,
            string parameter
        )
        {
            // The array order is the contract with the Java openDialog method. Inserting or
            // reordering one entry shifts every later value to the wrong parameter.
            CallStaticAction("openDialog", new object[] {
                title,
                text,
                positiveText,
                positiveGameObject,
                positiveMethod,
                neutralText,
                neutralGameObject,
                neutralMethod,
                negativeText,
                negativeGameObject,
                negativeMethod,
                icon,
                parameter
            });
        }

        /// <summary>
        /// 呼び出したダイアログを閉じる
        /// </summary>
        public void CloseDialog()
        {
            // The bool from CallStaticAction is dropped here and in CloseAllDialog, so callers
            // cannot tell whether closing failed.
            CallStaticAction("closeDialog", new object[] { });
        }

        /// <summary>
        /// アプリケーションで使用していた外部のダイアログを閉じる
        /// </summary>
        public void CloseAllDialog()
        {
            CallStaticAction("closeAllDialog", new object[] { });
        }
    }

}
