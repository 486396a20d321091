/*
 * Static wrappers that forward the app lifecycle commands OnDestroy, Exit, KillProcess and OnPause
 * to the Android plugin class through the singleton's CallStaticAction. Each one does nothing when
 * no instance is found. Each one also swallows any exception, so a missing or failing plugin does
 * not stop the caller.
 */
namespace ObveZa.Android
{
    using UnityEngine;

    using ObveZa.MonoBehaviour.Singleton;

    /// <summary>
    /// Android コマンド制御
    /// </summary>
    public class AndroidCommandManager : DontDestroyAndroidSingleton<AndroidCommandManager>
    {
        public static void OnDestroy()
        {
            if (Instance == null) return;
            try
            {
                // The empty argument array makes the plugin's static method get called with no
                // arguments.
                Instance.CallStaticAction("OnDestroy", new object[] { });
            }
            catch { }
        }
        
        public static void Exit()
        {
            if (Instance == null) return;
            try
            {
                Instance.CallStaticAction("Exit", new object[] { });
            }
            catch { }
        }

        public static void KillProcess()
        {
            if (Instance == null) return;
            try
            {
                Instance.CallStaticAction("KillProcess", new object[] { });
            }
            catch { }
        }

        public static void OnPause()
        {
            if (Instance == null) return;
            try
            {
                Instance.CallStaticAction("OnPause", new object[] { });
            }
            catch { }
        }
    }

}
