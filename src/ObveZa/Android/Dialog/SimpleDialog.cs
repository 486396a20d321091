/*
 * A component that describes one native dialog through inspector fields and opens it via
 * DialogManager. Setting open to true makes the next Start, OnEnable or Update clear the flag and
 * open the dialog once. With autoClose set, disabling or destroying the component closes all
 * dialogs once. Open turns the GameObject callback targets into names, falling back to this
 * component's own object, before handing everything to DialogManager.OpenDialog. Every Open, Close
 * and CloseAll overload logs and returns when no DialogManager instance exists.
 */
namespace ObveZa.Android.Dialog
{
    using UnityEngine;

    using ObveZa.MonoBehaviour.Singleton;

    /// <summary>
    /// ダイアログ制御
    /// </summary>
    public class SimpleDialog : UnityEngine.MonoBehaviour
    {
        public bool open = false;

        /// <summary>
        /// 自動で閉じるか
        /// </summary>
        public bool autoClose = false;

        /// <summary>
        /// ダイアログタイトル
        /// </summary>
        public string title = "";

        /// <summary>
        /// ダイアログメッセージ
        /// </summary>
        public string text = "";

        /// <summary>
        /// ダイアログOKボタン
        /// </summary>
        public string positiveText = "";

        /// <summary>
        /// ダイアログOKボタンが押された時の呼び出し先(Nullは視点と同じ場所)
        /// </summary>
        public GameObject positiveGameObject;

        /// <summary>
        /// ダイアログOKボタンが押された時の呼び出し先(呼び出し先オブジェクト内のメソッド)
        /// </summary>
        public string positiveMethod = "";

        /// <summary>
        /// ダイアログ真ん中ボタン
        /// </summary>
        public string neutralText = "";

        /// <summary>
        /// ダイアログ真ん中ボタンが押された時の呼び出し先(Nullは視点と同じ場所)
        /// </summary>
        public GameObject neutralGameObject;

        /// <summary>
        /// ダイアログ真ん中ボタンが押された時の呼び出し先(呼び出し先オブジェクト内のメソッド)
        /// </summary>
        public string neutralMethod = "";

        /// <summary>
        /// ダイアログNOボタン
        /// </summary>
        public string negativeText = "";

        /// <summary>
        /// ダイアログNOボタンが押された時の呼び出し先(Nullは視点と同じ場所)
        /// </summary>
        public GameObject negativeGameObject;

        /// <summary>
        /// ダイアログNOボタンが押された時の呼び出し先(呼び出し先オブジェクト内のメソッド)
        /// </summary>
        public string negativeMethod = "";

        /// <summary>
        /// アイコンIDを指定する
        /// </summary>
        public R.drawable icon;

        /// <summary>
        /// 引数
        /// </summary>
        public string parameter = "";

        protected void Start()
        {
            // Clearing the flag before Open stops Update from opening the same dialog again on the
            // next frame.
            if (open)
            {
                open = false;
                Open();
            }

        }

        protected void OnEnable()
        {
            if (open)
            {
                open = false;
                Open();
            }
        }

        protected void Update()
        {
            if (open)
            {
                open = false;
                Open();
            }
        }

        protected void OnDestroy()
        {
            // autoClose is cleared first, so a disable followed by a destroy closes dialogs only
            // once.
            if (autoClose)
            {
                autoClose = false;
                CloseAll();
            }
        }

        protected void OnDisable()
        {
            if (autoClose)
            {
                autoClose = false;
                CloseAll();
            }
        }

        /// <summary>
        /// A null GameObject field falls back to this object, so setting only a method name targets
        /// a method on this component's own GameObject. The icon is cast to int and sent as decimal
        /// text, so a value of 3 becomes "3".
        /// </summary>
        public void Open()
        {
            // 呼び出し先がNullなら自身
            Open(DialogManager.Instance, title, text, positiveText, positiveGameObject != null ? positiveGameObject : gameObject, positiveMethod, neutralText, neutralGameObject != null ? neutralGameObject : gameObject, neutralMethod, negativeText, negativeGameObject != null ? negativeGameObject : gameObject, negativeMethod, ((int)icon).ToString(), parameter);
        }

        /// <summary>
        /// Android ダイアログ 開く
        /// </summary>
        /// <param name="instance">インスタンス</param>
        /// <param name="title">タイトル</param>
        /// <param name="text">テキスト</param>
        /// <param name="positiveText">OKボタン名</param>
        /// <param name="positiveGameObject">OKボタンが押された時のゲームオブジェクト名</param>
        /// <param name="positiveMethod">OKボタンが押された時のメソッド</param>
        /// <param name="neutralText">真ん中ボタン名</param>
        /// <param name="neutralGameObject">真ん中ボタンが押された時のゲームオブジェクト名</param>
        /// <param name="neutralMethod">真ん中ボタンが押された時のメソッド</param>
        /// <param name="negativeText">NOボタン名</param>
        /// <param name="negativeGameObject">NOボタンが押された時のゲームオブジェクト名</param>
        /// <param name="negativeMethod">NOボタンが押された時のメソッド</param>
        public void Open(
                DialogManager instance,
                string title,
                string text,
                string positiveText,
                GameObject positiveGameObject,
                string positiveMethod,
                string neutralText,
                GameObject neutralGameObject,
                string neutralMethod,
                string negativeText,
                GameObject negativeGameObject,
                string negativeMethod,
                string icon,
                string parameter
            )
        {

            // Instance is null when no DialogManager was found in the scene, so nothing is sent.
            if (instance == null)
            {
                Debug.Log("ObveZa.Android.Dialog.DialogManager.Instanceが生成されていません。");
                return;
            }

            // Names default to empty strings, so a null target sends an empty name instead of
            // failing on .name.
            string positiveGameObjectName = string.Empty;
            string neutralGameObjectName = string.Empty;
            string negativeGameObjectName = string.Empty;

            if (positiveGameObject != null)
            {
                positiveGameObjectName = positiveGameObject.name;
            }

            if (neutralGameObject != null)
            {
                neutralGameObjectName = neutralGameObject.name;
            }

            if (negativeGameObject != null)
            {
                negativeGameObjectName = negativeGameObject.name;
            }

            // ダイアログを開く
            instance.OpenDialog(title, text, positiveText, positiveGameObjectName, positiveMethod, neutralText, neutralGameObjectName, neutralMethod, negativeText, negativeGameObjectName, negativeMethod, icon, parameter);
        }

        public void Close()
        {
            // Close and CloseAll differ only in the plugin method they reach: closeDialog or
            // closeAllDialog.
            Close(DialogManager.Instance);
        }

        public void Close(DialogManager instance)
        {
            if (instance == null)
            {
                Debug.Log("ObveZa.Android.Dialog.DialogManager.Instanceが生成されていません。");
                return;
            }
            // ダイアログを閉じる
            instance.CloseDialog();
        }

        public void CloseAll()
        {
            CloseAll(DialogManager.Instance);
        }

        public void CloseAll(DialogManager instance)
        {
            if (instance == null)
            {
                Debug.Log("ObveZa.Android.Dialog.DialogManager.Instanceが生成されていません。");
                return;
            }
            // ダイアログを全て閉じる
            instance.CloseAllDialog();
        }
    }

}
