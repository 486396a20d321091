/*
 * Keeps one AssetBundleLoader per URL so that repeated requests share one download. Each load runs
 * as a coroutine on a hidden GameObject that persists across scenes. Load checks three cases in
 * order: it reuses a loaded bundle if the cached one is new enough, joins a load already running
 * for the URL, or otherwise creates and starts a new loader. Loaders report back through Complete,
 * which moves them from the loading table to the loaded table, or Remove, which only drops them
 * from the loading table. The next request after a Remove therefore starts over. Both tables are
 * static and shared by every caller.
 */
namespace JALNEDOR.AssetBundle
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// アセットバンドルローダーマネージャー
    /// 同じURLのアセットバンドルは一度だけ読み込み、読み込み中なら同じローダーに、読み込み済みならそのアセットバンドルで結果を返す
    /// </summary>
    public static class AssetBundleLoaderManager
    {
        /// <summary>
        /// 読み込み中のローダー(URLごと)
        /// </summary>
        private static readonly Dictionary<string, AssetBundleLoader> _loadingDictionary = new Dictionary<string, AssetBundleLoader>();

        /// <summary>
        /// 読み込み済みのローダー(URLごと)
        /// </summary>
        private static readonly Dictionary<string, AssetBundleLoader> _loadedDictionary = new Dictionary<string, AssetBundleLoader>();

        /// <summary>
        /// ロードスレッド
        /// </summary>
        private static UnityEngine.MonoBehaviour _monoBehaviour;

        /// <summary>
        /// Created lazily on first use. Unity's overloaded == also treats a destroyed component as
        /// null, so a lost host is replaced with a fresh one.
        /// </summary>
        private static UnityEngine.MonoBehaviour Thread
        {
            get
            {
                if (_monoBehaviour == null)
                {
                    GameObject go = new GameObject("AssetBundleLoaderManager Thread");
                    // Keeps the coroutine host alive across scene loads, so a scene change does
                    // not stop a running load.
                    GameObject.DontDestroyOnLoad(go);
                    _monoBehaviour = go.AddComponent<AssetBundleLoaderThread>();
                }
                return _monoBehaviour;
            }
        }

        #region メソッド

        /// <summary>
        /// キャッシュまたはダウンロードでアセットバンドルを読み込む
        /// </summary>
        /// <param name="iAssetBundleLoadEvent">アセットバンドルロードイベント</param>
        /// <param name="url">アセットバンドルのURL</param>
        /// <param name="version">バージョン</param>
        /// <param name="assetNames">読み込むアセット名</param>
        /// <returns>アセットバンドルローダー</returns>
        public static AssetBundleLoader LoadAssetBundleFromCacheOrDownload(IAssetBundleLoadEvent iAssetBundleLoadEvent, string url, int version, params string[] assetNames)
        {
            return Load(new AssetBundleLoadParameter(iAssetBundleLoadEvent, url, version, assetNames));
        }

        /// <summary>
        /// キャッシュまたはダウンロードでアセットバンドルを読み込む
        /// </summary>
        /// <param name="assetBundleLoadParameterArray">アセットバンドルロードパラメータ配列</param>
        /// <returns>アセットバンドルローダー配列(パラメータと同じ並び)</returns>
        public static AssetBundleLoader[] LoadAssetBundleFromCacheOrDownload(params AssetBundleLoadParameter[] assetBundleLoadParameterArray)
        {
            // A null array yields an empty array. A null element yields a null loader at that
            // index, so results stay aligned with the parameters.
            if (assetBundleLoadParameterArray == null) return new AssetBundleLoader[0];

            AssetBundleLoader[] loaders = new AssetBundleLoader[assetBundleLoadParameterArray.Length];
            for (int i = 0, iMax = assetBundleLoadParameterArray.Length; i < iMax; i++)
            {
                loaders[i] = Load(assetBundleLoadParameterArray[i]);
            }
            return loaders;
        }

        /// <summary>
        /// 1つのパラメータを読み込む
        /// </summary>
        private static AssetBundleLoader Load(AssetBundleLoadParameter parameter)
        {
            if (parameter == null) return null;

            string url = parameter.Url;
            // An empty URL gets its own loader that is never entered in either table. Complete and
            // Remove also return early on an empty URL.
            if (string.IsNullOrEmpty(url))
            {
                // URLがなければ読み込まずに失敗させる
                AssetBundleLoader emptyLoader = new AssetBundleLoader(url, parameter.Version);
                emptyLoader.AddParameter(parameter);
                Thread.StartCoroutine(emptyLoader.Load());
                return emptyLoader;
            }

            AssetBundleLoader loader;

            // 読み込み済み
            if (_loadedDictionary.TryGetValue(url, out loader))
            {
                // A cached bundle is reused only if it still exists and its version is at least
                // the one requested. For example, cached version 3 serves requests for 1 to 3, but
                // a request for 4 drops the entry and starts a new download.
                if (loader.AssetBundle != null && loader.Version >= parameter.Version)
                {
                    loader.AddParameter(parameter);
                    // Each added parameter gets its own LoadFromMemory coroutine on the shared
                    // loader.
                    Thread.StartCoroutine(loader.LoadFromMemory(parameter));
                    return loader;
                }
                _loadedDictionary.Remove(url);
            }

            // 読み込み中
            if (_loadingDictionary.TryGetValue(url, out loader))
            {
                // Attaches the parameter to the running loader instead of starting a second
                // download. The running loader's version is not compared on this path.
                loader.AddParameter(parameter);
                loader.NotifyStart(parameter);
                return loader;
            }

            loader = new AssetBundleLoader(url, parameter.Version);
            loader.AddParameter(parameter);
            // Registered before the coroutine starts, so any request for this URL that arrives
            // while it runs joins this loader.
            _loadingDictionary[url] = loader;
            Thread.StartCoroutine(loader.Load());

            return loader;
        }

        /// <summary>
        /// 読み込み成功(読み込み済みに移す)
        /// </summary>
        internal static void Complete(AssetBundleLoader loader)
        {
            if (loader == null || string.IsNullOrEmpty(loader.Url)) return;

            AssetBundleLoader current;
            // The identity check stops a loader from removing a different loader that is
            // registered for the same URL.
            if (_loadingDictionary.TryGetValue(loader.Url, out current) && current == loader)
            {
                _loadingDictionary.Remove(loader.Url);
            }

            // Overwrites any earlier loaded entry for the URL.
            _loadedDictionary[loader.Url] = loader;
        }

        /// <summary>
        /// 読み込み失敗、停止(次は読み込み直す)
        /// </summary>
        internal static void Remove(AssetBundleLoader loader)
        {
            if (loader == null || string.IsNullOrEmpty(loader.Url)) return;

            AssetBundleLoader current;
            // Removing from the loading table leaves the loaded table untouched.
            if (_loadingDictionary.TryGetValue(loader.Url, out current) && current == loader)
            {
                _loadingDictionary.Remove(loader.Url);
            }
        }
        #endregion メソッド
    }

    /// <summary>
    /// AssetBundleLoaderManagerのコルーチンを動かすためだけのコンポーネント
    /// </summary>
    public class AssetBundleLoaderThread : MonoBehaviour { }
}
