/*
 * Base for components that swap an asset on a target component with one from an asset bundle.
 * LoadAsset notes the file name and the current asset to restore, then asks
 * AssetBundleLoaderManager for a loader and registers this object for its callbacks. The held
 * loader reference marks a load in progress. Success, failure, stop and StopLoad each clear it,
 * and a success or failure that arrives after it was cleared is ignored. A success that yields the
 * named asset sets it through SetAsset. A failure or a missing asset restores the saved asset, and
 * so does destruction after a successful load.
 */
namespace JALNEDOR.AssetBundle
{
    using UnityEngine;

    /// <summary>
    /// アセットバンドルのアセットを対象コンポーネントにセットする制御の基本
    /// Url + アセットバンドル名 のアセットバンドルからファイル名のアセットを読み込み、SetAssetで対象にセットする
    /// 読み込めなかった時は読み込み前のアセットに戻す
    /// </summary>
    /// <typeparam name="TTarget">対象コンポーネントの型</typeparam>
    /// <typeparam name="TAsset">アセットの型</typeparam>
    public abstract class AssetBundleControllerBase<TTarget, TAsset> : MonoBehaviour, IAssetBundleLoadEvent
        where TTarget : Component
        where TAsset : Object
    {
        /// <summary>
        /// アセットバンドル名
        /// </summary>
        [SerializeField]
        protected string _assetBundleName = string.Empty;

        /// <summary>
        /// アセットのファイル名(空なら対象に今セットされているアセットの名前)
        /// </summary>
        [SerializeField]
        protected string _fileName = string.Empty;

        /// <summary>
        /// アセットバンドルのバージョン
        /// </summary>
        [SerializeField]
        protected int _version = 1;

        /// <summary>
        /// 有効になった時に読み込むか
        /// </summary>
        [SerializeField]
        protected bool _onEnable = true;

        /// <summary>
        /// 対象
        /// </summary>
        protected TTarget _target;

        /// <summary>
        /// 読み込み中のローダー
        /// </summary>
        private AssetBundleLoader _assetBundleLoader;

        /// <summary>
        /// 読み込み前のアセット
        /// </summary>
        private Object _resetAsset;

        /// <summary>
        /// 読み込み中のファイル名
        /// </summary>
        private string _loadFileName;

        #region プロパティ

        /// <summary>
        /// アセットバンドルのあるフォルダのURL取得プロパティ
        /// </summary>
        public abstract string Url { get; }

        /// <summary>
        /// 対象取得プロパティ
        /// </summary>
        public virtual TTarget Target
        {
            get
            {
                // The lookup runs until a component is found, then the result is cached.
                if (_target == null)
                {
                    _target = gameObject.GetComponent<TTarget>();
                }
                return _target;
            }
        }

        /// <summary>
        /// 読み込み中取得プロパティ
        /// </summary>
        public bool IsLoading
        {
            // True while a loader reference is held. StopLoad, OnStop, OnSuccess and OnFailure
            // clear it.
            get { return _assetBundleLoader != null; }
        }

        /// <summary>
        /// 最後に読み込んだアセット取得プロパティ
        /// </summary>
        public TAsset Asset { get; private set; }
        #endregion プロパティ

        #region メソッド
        #region コンストラクタ

        protected AssetBundleControllerBase()
        {
        }
        #endregion コンストラクタ

        /// <summary>
        /// 有効化メソッド
        /// </summary>
        protected virtual void OnEnable()
        {
            // When _onEnable is false, loading waits for OnClick or a direct LoadAsset call.
            if (_onEnable)
            {
                LoadAsset();
            }
        }

        /// <summary>
        /// クリックメソッド(NGUI)
        /// </summary>
        public virtual void OnClick()
        {
            LoadAsset();
        }

        /// <summary>
        /// 破棄メソッド(読み込みを止めて読み込み前のアセットに戻す)
        /// </summary>
        protected virtual void OnDestroy()
        {
            // StopLoad runs first so a late loader callback is ignored. The asset is restored only
            // if one was actually set.
            StopLoad();

            if (Asset != null)
            {
                Restore();
            }
        }

        /// <summary>
        /// 読み込み開始メソッド
        /// </summary>
        public void LoadAsset()
        {
            // Calls made while a load is in progress are ignored rather than queued.
            if (IsLoading) return;

            // With no _fileName, the name of the asset on the target is used, as given by the
            // subclass.
            _loadFileName = string.IsNullOrEmpty(_fileName) ? ResetFileName() : _fileName;
            // The restore asset is captured even when the early return below follows, so it always
            // matches the latest call.
            _resetAsset = ResetAsset();

            // Without a file name or a bundle name, no loader is started and IsLoading stays
            // false.
            if (string.IsNullOrEmpty(_loadFileName) || string.IsNullOrEmpty(_assetBundleName))
            {
                return;
            }

            string url = Url ?? string.Empty;
            // Adds a slash only when needed. For example, Url "a/b" and bundle "c" give "a/b/c".
            // An empty Url leaves the bundle name alone.
            if (url.Length > 0 && !url.EndsWith("/")) url += "/";

            // The returned loader is kept so that its callbacks can be matched and ignored after
            // StopLoad.
            _assetBundleLoader = AssetBundleLoaderManager.LoadAssetBundleFromCacheOrDownload(this, url + _assetBundleName, _version, _loadFileName);
        }

        /// <summary>
        /// 読み込み停止メソッド
        /// </summary>
        public void StopLoad()
        {
            // 同じアセットバンドルを他でも読み込んでいることがあるので、ローダー自体は止めずに結果を受け取らないようにする
            _assetBundleLoader = null;
        }

        /// <summary>
        /// 読み込み前のアセットに戻す
        /// </summary>
        private void Restore()
        {
            // Asset is cleared first. If the saved object is not a TAsset, the cast yields null
            // and the target's asset is removed.
            Asset = null;

            if (Target == null) return;

            SetAsset(Target, _resetAsset as TAsset);
        }

        public void OnStart(AssetBundleLoader assetBundleLoader)
        {
        }

        public void OnStop(AssetBundleLoader assetBundleLoader)
        {
            // Only a stop of the loader this component holds clears it.
            if (assetBundleLoader != _assetBundleLoader) return;

            _assetBundleLoader = null;
        }

        public void OnLoading(AssetBundleLoader assetBundleLoader, float currentProgress, float deltaProgress, float time)
        {
        }

        public void OnSuccess(AssetBundleLoader assetBundleLoader)
        {
            // A null reference means StopLoad already ran or the result was handled, so late
            // results change nothing.
            if (_assetBundleLoader == null) return;
            _assetBundleLoader = null;

            TAsset asset = null;
            if (assetBundleLoader != null && assetBundleLoader.AssetBundle != null)
            {
                // The asset is looked up by the name captured when loading began, not the current
                // _fileName.
                asset = assetBundleLoader.AssetBundle.LoadAsset<TAsset>(_loadFileName);
            }

            // A missing bundle or asset is treated like a failure and puts back the earlier asset.
            if (asset == null)
            {
                Restore();
                return;
            }

            Asset = asset;

            // Asset is still recorded when there is no target, so OnDestroy can restore later.
            if (Target == null) return;

            SetAsset(Target, asset);
        }

        public void OnFailure(AssetBundleLoader assetBundleLoader, string error)
        {
            // Ignored after StopLoad, so a stopped component's target is not touched.
            if (_assetBundleLoader == null) return;
            _assetBundleLoader = null;

            Restore();
        }

        /// <summary>
        /// アセットセットメソッド
        /// </summary>
        /// <param name="target">対象</param>
        /// <param name="asset">アセット(nullなら外す)</param>
        protected abstract void SetAsset(TTarget target, TAsset asset);

        /// <summary>
        /// ファイル名リセットメソッド
        /// </summary>
        /// <returns>対象に今セットされているアセットの名前</returns>
        protected abstract string ResetFileName();

        /// <summary>
        /// アセットリセットメソッド
        /// </summary>
        /// <returns>対象に今セットされているアセット</returns>
        protected abstract Object ResetAsset();
        #endregion メソッド
    }
}
