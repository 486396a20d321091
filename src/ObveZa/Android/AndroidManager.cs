/*
 * Holds the package prefix for Android plugin classes and a throttled key check; Start also keeps
 * the screen from sleeping. AndroidButton shares one static wait counter across every key and
 * every caller.
 */
namespace ObveZa.Android
{
    using UnityEngine;

    using ObveZa.MonoBehaviour.Singleton;

    /// <summary>
    /// AndroidのPlugin制御 
    /// </summary>
    public class AndroidManager : DontDestroyAndroidSingleton<AndroidManager>
    {
        /// <summary>
        /// GetPlugin joins this with a dot and the singleton's type name, so DialogManager loads
        /// com.obveza.unityplugin.DialogManager.
        /// </summary>
        public const string PluginPackage = "com.obveza.unityplugin";

        /// <summary>
        /// AndroidManager　処理をする間隔時間
        /// </summary>
        public const float WaitTime = 1.0f;

        /// <summary>
        /// 経過時間
        /// </summary>
        public static float waitTime = 0;

        void Start()
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }

        void Update()
        {
        }

        public static bool AndroidButton(KeyCode key)
        {
            // 1秒毎に実行させる
            if (waitTime < WaitTime)
            {
                // waitTime only grows while this is called, once per frame for a caller in Update.
                // After a true result the next true comes about one second later. Off Android it
                // is always false.
                waitTime += Time.deltaTime;
                return false;
            }

            if (Application.platform == RuntimePlatform.Android)
            {
                if (Input.GetKey(key))
                {
                    waitTime = 0;
                    return true;
                }
            }
            return false;
        }
    }
}
