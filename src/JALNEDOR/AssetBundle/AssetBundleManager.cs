/*
 * Coordinates downloading several bundles as one batch and reports aggregate counts, progress and
 * elapsed time to a single IAssetBundleManagerEvent listener. The constructor drops null and
 * duplicate-URL parameters and registers itself on each kept one. Start resets the counters and
 * hands the whole list to AssetBundleLoaderManager. Loaders then call back through the
 * IAssetBundleLoadEvent methods here. Each success or failure goes through Result, which counts
 * it, forwards it to the listener, optionally triggers per-asset loading, and fires OnComplete
 * exactly once when every bundle has finished.
 */
namespace JALNEDOR.AssetBundle
{
    using System.Collections.Generic;

    /// <summary>
    /// アセットバンドルマネージャー
    /// </summary>
    public sealed class AssetBundleManager : IAssetBundleLoadEvent
    {
        /// <summary>
        /// Holds the unique, non-null parameters in the order they were given; its count fixes
        /// CountMax.
        /// </summary>
        private List<AssetBundleLoadParameter> _assetBundleLoadParameterList;
        /// <summary>
        /// Collects every loader that reported a result during the current run; it is recreated by
        /// Start and released after OnComplete.
        /// </summary>
        private List<AssetBundleLoader> _assetBundleLoaderFinishList;
        /// <summary>
        /// The loaders of the current run, finished or not, so that Stop reaches those still loading.
        /// </summary>
        private AssetBundleLoader[] _assetBundleLoaderArray = new AssetBundleLoader[0];
        private IAssetBundleManagerEvent _iAssetBundleManagerEvent;

        /// <summary>
        /// This stays null until Start; it is never cleared afterwards, so Time keeps growing after
        /// completion.
        /// </summary>
        private System.DateTime? startDateTime = null;
        /// <summary>
        /// This is the sum of every loader's deltaProgress; it is forced to CountMax on completion.
        /// </summary>
        private float _progress = 0f;

        #region プロパティ

        /// <summary>
        /// ローディン中取得プロパティ
        /// </summary>
        public bool IsLoading { get; private set; }

        /// <summary>
        /// 全ロード完了取得プロパティ
        /// </summary>
        public bool IsComplete { get; private set; }

        /// <summary>
        /// アセット読み込み中取得プロパティ
        /// </summary>
        public bool IsLoadAsset { get; private set; }

        /// <summary>
        /// ロード最大数取得プロパティ
        /// </summary>
        public int CountMax { get; private set; }

        /// <summary>
        /// ロード終了数取得プロパティ
        /// </summary>
        public int FinishCount
        {
            // A bundle counts as finished once it has either succeeded or failed, e.g. 2 successes
            // and 1 failure give 3.
            get { return SuccessCount + FailureCount; }
        }

        /// <summary>
        /// ロード成功数取得プロパティ
        /// </summary>
        public int SuccessCount { get; private set; }

        /// <summary>
        /// ロード失敗数取得プロパティ
        /// </summary>
        public int FailureCount { get; private set; }

        /// <summary>
        /// 経過時間取得プロパティ
        /// </summary>
        public float Time
        {
            get
            {
                // Before the first Start the elapsed time reads 0.
                if (!startDateTime.HasValue) return 0f;

                // Wall-clock time via DateTime.Now, so it is unaffected by Time.timeScale.
                System.TimeSpan timeSpan = System.DateTime.Now - startDateTime.Value;

                return (float)timeSpan.TotalSeconds;
            }
        }

        /// <summary>
        /// 進捗取得プロパティ
        /// </summary>
        public float Progress
        {
            // This is the mean progress per bundle: e.g. deltas totalling 1.5 over 3 bundles read
            // 0.5. With no kept parameters, CountMax is 0 and the float division gives NaN.
            get { return _progress / CountMax; }
        }
        #endregion プロパティ

        #region メソッド
        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="iAssetBundleManagerEvent">アセットバンドルマネージャーイベントインスタンス</param>
        /// <param name="assetBundleLoadParameterArray">アセットバンドルロードパラメータ配列</param>
        public AssetBundleManager(IAssetBundleManagerEvent iAssetBundleManagerEvent, params AssetBundleLoadParameter[] assetBundleLoadParameterArray)
        {
            _iAssetBundleManagerEvent = iAssetBundleManagerEvent;
            _assetBundleLoadParameterList = new List<AssetBundleLoadParameter>();

            // Null entries are skipped, and a URL equal by ordinal string comparison to an earlier
            // one is ignored. For example, passing A, null, A, B keeps A and B, so CountMax is 2.
            for (int i = 0, iMax = assetBundleLoadParameterArray.Length; i < iMax; i++)
            {
                AssetBundleLoadParameter assetBundleLoadParameter = assetBundleLoadParameterArray[i];
                if (assetBundleLoadParameter == null) continue;

                bool isDup = false;
                for (int j = 0, jMax = _assetBundleLoadParameterList.Count; j < jMax; j++)
                {
                    AssetBundleLoadParameter existsParameter = _assetBundleLoadParameterList[j];

                    if (existsParameter.Url != assetBundleLoadParameter.Url) continue;

                    isDup = true;
                    break;
                }

                if (isDup) continue;

                // Only kept parameters get this manager attached, so a skipped duplicate never
                // reports here.
                assetBundleLoadParameter.AddEvent(this);
                _assetBundleLoadParameterList.Add(assetBundleLoadParameter);
            }

            CountMax = _assetBundleLoadParameterList.Count;
        }
        #endregion コンストラクタ

        /// <summary>
        /// 開始メソッド
        /// </summary>
        /// <param name="isLoadAsset">アセット読み込みするか</param>
        public void Start(bool isLoadAsset = false)
        {
            // A second Start while loading is ignored; Start is allowed again after Stop or
            // completion.
            if (IsLoading) return;

            IsLoadAsset = isLoadAsset;
            IsLoading = true;
            IsComplete = false;

            _progress = 0f;
            SuccessCount = 0;
            FailureCount = 0;
            startDateTime = System.DateTime.Now;

            // A fresh list per run, so an earlier run's completion (which nulls it) cannot affect
            // this one.
            _assetBundleLoaderFinishList = new List<AssetBundleLoader>();

            if (CountMax == 0)
            {
                Complete();
                return;
            }

            // The array is a copy of the list, so the loader manager receives a snapshot.
            _assetBundleLoaderArray = AssetBundleLoaderManager.LoadAssetBundleFromCacheOrDownload(_assetBundleLoadParameterList.ToArray());
        }

        /// <summary>
        /// 停止メソッド
        /// </summary>
        public void Stop()
        {
            if (IsLoading == false) return;

            // Walks backwards so removing null entries does not shift indices that are still to be
            // visited.
            for (int i = _assetBundleLoaderFinishList.Count - 1; i >= 0; i--)
            {
                AssetBundleLoader assetBundleLoader = _assetBundleLoaderFinishList[i];

                if (assetBundleLoader == null)
                {
                    _assetBundleLoaderFinishList.RemoveAt(i);
                }
                else
                {
                    assetBundleLoader.Stop();
                }
            }
            for (int i = 0, iMax = _assetBundleLoaderArray.Length; i < iMax; i++)
            {
                if (_assetBundleLoaderArray[i] != null) _assetBundleLoaderArray[i].Stop();
            }

            // Clearing this lets Start run again; the counters keep their values until then.
            IsLoading = false;
        }
        /// <summary>
        /// Start and stop notices from individual loaders carry nothing the batch totals need, so
        /// they are ignored.
        /// </summary>
        public void OnStart(AssetBundleLoader assetBundleLoader)
        {
        }

        public void OnStop(AssetBundleLoader assetBundleLoader)
        {
        }

        public void OnLoading(AssetBundleLoader assetBundleLoader, float currentProgress, float deltaProgress, float time)
        {
            // The delta, not the current value, is accumulated, so progress from different loaders
            // adds up without tracking each one separately.
            _progress += deltaProgress;

            if (_iAssetBundleManagerEvent != null)
            {
                // Listener exceptions are swallowed so a faulty UI handler cannot break the
                // loader's progress reporting.
                try
                {
                    _iAssetBundleManagerEvent.OnLoadProgress(SuccessCount, FailureCount, FinishCount, CountMax, Progress, Time);
                }
                catch
                {
                }
            }
        }

        public void OnSuccess(AssetBundleLoader assetBundleLoader)
        {
            Result(assetBundleLoader, true);
        }

        public void OnFailure(AssetBundleLoader assetBundleLoader, string error)
        {
            Result(assetBundleLoader, false);
        }

        /// <summary>
        /// 終了メソッド
        /// </summary>
        /// <param name="assetBundleLoader">アセットバンドルローダー</param>
        /// <param name="result">成功か</param>
        private void Result(AssetBundleLoader assetBundleLoader, bool result)
        {
            // The loader is added before the counters change, so the list passed to OnComplete
            // includes the bundle that finished last.
            _assetBundleLoaderFinishList.Add(assetBundleLoader);

            if (result)
            {
                // Counters are updated before the listener is called, so it sees totals that
                // include this bundle.
                SuccessCount += 1;
                if (_iAssetBundleManagerEvent != null)
                {
                    try
                    {
                        _iAssetBundleManagerEvent.OnLoadSuccess(assetBundleLoader, SuccessCount, FailureCount, FinishCount, CountMax, Progress, Time);
                    }
                    catch
                    {
                    }

                    // Per-asset loading only runs when a listener exists, because the listener's
                    // OnLoadAsset is the callback handed to the loader.
                    if (IsLoadAsset && assetBundleLoader != null)
                    {
                        try
                        {
                            assetBundleLoader.LoadAssetLoader(_iAssetBundleManagerEvent.OnLoadAsset);
                        }
                        catch
                        {
                        }
                    }
                }
            }
            else
            {
                // For example, with 2 bundles where the first fails, the listener receives success
                // 0, failure 1, finish 1, max 2.
                FailureCount += 1;
                if (_iAssetBundleManagerEvent != null)
                {
                    try
                    {
                        _iAssetBundleManagerEvent.OnLoadFailure(assetBundleLoader, SuccessCount, FailureCount, FinishCount, CountMax, Progress, Time);
                    }
                    catch
                    {
                    }
                }
            }

            // The IsComplete test makes this fire once even if extra results arrive. Completion
            // needs FinishCount to reach CountMax exactly.
            if (IsComplete == false && FinishCount == CountMax)
            {
                Complete();
            }
        }

        /// <summary>
        /// 完了: 読み込み中を終え、リスナーに OnComplete を渡して完了リストを手放す.
        /// </summary>
        private void Complete()
        {
            // This forces Progress to exactly 1 at completion, whatever the deltas added up
            // to.
            _progress = CountMax;
            IsLoading = false;
            IsComplete = true;

            if (_iAssetBundleManagerEvent != null)
            {
                try
                {
                    // There is no catch here, so an exception from OnComplete propagates to
                    // the reporting loader; the finally block still releases the list.
                    _iAssetBundleManagerEvent.OnComplete(_assetBundleLoaderFinishList, SuccessCount, FailureCount, FinishCount, CountMax, Progress, Time);
                }
                finally
                {
                    _assetBundleLoaderFinishList = null;
                }
            }
        }
        #endregion メソッド
    }
}
