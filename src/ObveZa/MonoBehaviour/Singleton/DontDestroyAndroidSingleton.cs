/*
 * Extends the persistent singleton with access to a Java class through Unity's AndroidJavaClass.
 * The class object is cached in a static field, and statics of a generic type are separate for
 * each closed type, so each T keeps its own cache. The parameterless GetPlugin loads the class
 * named by the plugin package, a dot and T's name. CallStaticAction and CallStaticFunc go through
 * it, catch any exception, log it, and return false or the given default.
 */
namespace ObveZa.MonoBehaviour.Singleton
{
    using System;

    using UnityEngine;

    using ObveZa.Basic;

    /// <summary>
    /// Generic for the Singleton pattern based on derived classes
    /// </summary>
    /// <typeparam name="T">type of the derived class</typeparam>
    public class DontDestroyAndroidSingleton<T> : DontDestroySingleton<T> where T : UnityEngine.MonoBehaviour
    {
        /// <summary>
        /// Androidプラグイン
        /// </summary>
        static AndroidJavaClass plugin;

        /// <summary>
        /// クラス名
        /// </summary>
        static string className;

        /// <summary>
        /// AndroidプラグインのJavaクラスを取得する
        /// </summary>
        /// <returns>AndroidプラグインのJavaクラス</returns>
        protected AndroidJavaClass GetPlugin(string name)
        {
            // A different name replaces the cached class, and the parameterless GetPlugin and the
            // call helpers then use that class too.
            if (plugin == null || name != className)
            {
                className = name;
                // Android プラグインを扱いやすいようにキャッシュを参照する
                try
                {
                    plugin = new AndroidJavaClass(className);
                }
                catch
                {
                    // On failure the cache is set to null, so the next call with the same name
                    // tries the load again.
                    plugin = null;
                    Debug.Log(ObveZa.Basic.String.Append(className, "は存在しません。"));
                }
            }
            return plugin;
        }

        /// <summary>
        /// AndroidプラグインのJavaクラスを取得する
        /// </summary>
        /// <returns>AndroidプラグインのJavaクラス</returns>
        protected AndroidJavaClass GetPlugin()
        {
            // A failed load leaves plugin null, so every later call retries the load and logs
            // again.
            if (plugin == null)
            {
                // Android プラグインを扱いやすいようにキャッシュを参照する
                try
                {
                    plugin = new AndroidJavaClass(ObveZa.Basic.String.Append(ObveZa.Android.AndroidManager.PluginPackage, ".", typeof(T).Name));
                }
                catch
                {
                    Debug.Log(ObveZa.Basic.String.Append(ObveZa.Android.AndroidManager.PluginPackage, ".", typeof(T).Name, "は存在しません。"));
                }
            }
            return plugin;
        }

        /// <summary>
        /// AndroidプラグインのJavaクラスを処理したもの参照する
        /// </summary>
        /// <param name="methodName">javaのクラスメソッド名</param>
        /// <param name="args">引数</param>
        /// <returns>成功時true、失敗false</returns>
        protected bool CallStaticAction(string methodName, params object[] args)
        {
            // クラスが存在していない場合
            if (GetPlugin() == null) return false;
            // 処理
            bool result;
            try
            {
                // The second GetPlugin call returns the class cached by the check above.
                GetPlugin().CallStatic(methodName, args);
                result = true;
            }
            catch
            {
                Debug.Log("GetPlugin().CallStatic(methodName, args)の実行に失敗しました。");
                result = false;
            }
            return result;
        }

        /// <summary>
        /// AndroidプラグインのJavaクラスを処理したものの結果を参照する
        /// </summary>
        /// <param name="methodName">javaのクラスメソッド名</param>
        /// <param name="args">引数</param>
        /// <returns>取得した値</returns>
        protected Return CallStaticFunc<Return>(string methodName, Return defaultReturn, params object[] args)
        {
            // クラスが存在していない場合
            if (GetPlugin() == null) return defaultReturn;
            // 処理
            try
            {
                // Any exception is logged and defaultReturn comes back, so a caller cannot tell a
                // failure from a Java result equal to the default.
                return GetPlugin().CallStatic<Return>(methodName, args);
            }
            catch
            {
                Debug.Log("GetPlugin().CallStatic<T>(methodName, args)の実行に失敗しました。");
            }
            return defaultReturn;
        }
    }

}
