/*
 * Singleton front for an Android exit dialog plugin class, keyed by the id field. Awake runs the
 * singleton check and then asks the plugin to create the dialog for this id. Open passes the
 * button texts, the callback object and method names, a parameter and a neutral-button URL. It is
 * skipped when the plugin class cannot be loaded.
 */
namespace ObveZa.Android
{
    using UnityEngine;

    using ObveZa.MonoBehaviour.Singleton;

    /// <summary>
    /// アプリ終了ダイアログ制御
    /// </summary>
    public class AppExitDialog : DontDestroyAndroidSingleton<AppExitDialog>
    {
        /// <summary>
        /// ID
        /// </summary>
        public string id;

        /// <summary>
        /// Keeps Create from being sent more than once for this component.
        /// </summary>
        bool isCreate = false;

        void Awake()
        {
            base.Awake();

            if (!isCreate)
            {
                isCreate = true;
                // id is read here, so it must already hold its value when Awake runs.
                CallStaticAction("Create", new object[] { id });
            }
        }

        /// <summary>
        /// ダイアログを開く
        /// </summary>
        /// <param name="positiveText">プラスボタンテキスト</param>
        /// <param name="positiveGameObject">プラスボタンを押されたゲームオブジェクト名</param>
        /// <param name="positivelMethod">プラスボタンを押されたメソッド名</param>
        /// <param name="parameter">パラメーター</param>
        /// <param name="neutralText">ニュートラルテキスト</param>
        /// <param name="negativeText">マイナスボタンテキスト</param>
        /// <param name="neutralURL">ニュートラルボタンを押された時のアクセス先URL</param>
        public void Open(string positiveText, string positiveGameObject, string positivelMethod, string parameter, string neutralText, string negativeText, string neutralURL)
        {
            if (GetPlugin() != null) // Java を呼び出し
            {
                CallStaticAction("Open", new object[] { id, positiveText, positiveGameObject, positivelMethod, parameter, neutralText, negativeText, neutralURL });
            }
        }
    }

}
