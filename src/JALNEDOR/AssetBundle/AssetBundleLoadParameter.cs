/*
 * Describes one asset bundle request: the URL, a version, the asset names to load and the
 * callbacks to notify. AssetBundleLoader merges several of these into one shared load, reading
 * Events for its notify list and AssetNames for the assets to hand out.
 */
namespace JALNEDOR.AssetBundle
{
    using System.Collections.Generic;

    /// <summary>
    /// アセットバンドルロードパラメータ
    /// </summary>
    public sealed class AssetBundleLoadParameter
    {
        /// <summary>
        /// Holds each callback once. Null callbacks are never stored.
        /// </summary>
        private readonly List<IAssetBundleLoadEvent> _eventList = new List<IAssetBundleLoadEvent>();

        #region プロパティ

        /// <summary>
        /// アセットバンドルのURL取得プロパティ
        /// </summary>
        public string Url { get; private set; }

        /// <summary>
        /// バージョン取得プロパティ(キャッシュより新しければダウンロードする)
        /// </summary>
        public int Version { get; private set; }

        /// <summary>
        /// 読み込むアセット名取得プロパティ
        /// </summary>
        public string[] AssetNames { get; private set; }

        /// <summary>
        /// イベント取得プロパティ
        /// </summary>
        public IAssetBundleLoadEvent[] Events
        {
            // Returns a new array on each read, so callers iterating it are unaffected by later
            // AddEvent calls.
            get { return _eventList.ToArray(); }
        }
        #endregion プロパティ

        #region メソッド
        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="url">アセットバンドルのURL</param>
        /// <param name="version">バージョン</param>
        /// <param name="assetNames">読み込むアセット名</param>
        public AssetBundleLoadParameter(string url, int version, params string[] assetNames)
            : this(null, url, version, assetNames)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="iAssetBundleLoadEvent">アセットバンドルロードイベント</param>
        /// <param name="url">アセットバンドルのURL</param>
        /// <param name="version">バージョン</param>
        /// <param name="assetNames">読み込むアセット名</param>
        public AssetBundleLoadParameter(IAssetBundleLoadEvent iAssetBundleLoadEvent, string url, int version, params string[] assetNames)
        {
            Url = url;
            Version = version;
            // A null name array becomes empty, so loops over AssetNames need no null check.
            AssetNames = assetNames ?? new string[0];

            // The URL-only constructor passes null here, which adds no event.
            AddEvent(iAssetBundleLoadEvent);
        }
        #endregion コンストラクタ

        /// <summary>
        /// イベント追加メソッド(同じイベントは一度だけ)
        /// </summary>
        /// <param name="iAssetBundleLoadEvent">アセットバンドルロードイベント</param>
        public void AddEvent(IAssetBundleLoadEvent iAssetBundleLoadEvent)
        {
            // Reference equality of the listed objects decides duplicates, so adding the same
            // object twice keeps one entry.
            if (iAssetBundleLoadEvent == null || _eventList.Contains(iAssetBundleLoadEvent)) return;

            _eventList.Add(iAssetBundleLoadEvent);
        }
        #endregion メソッド
    }
}
