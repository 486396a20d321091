/*
 * Pairs one loaded bundle with one asset name so a callback can later pull out that single asset
 * by type. The bundle reference is held until Dispose clears it. After that, LoadAsset returns
 * null instead of touching the bundle.
 */
namespace JALNEDOR.AssetBundle
{
    using UnityEngine;

    /// <summary>
    /// Assetローダー
    /// </summary>
    public sealed class AssetLoader : System.IDisposable
    {
        private UnityEngine.AssetBundle _assetBundle;

        #region プロパティ

        /// <summary>
        /// Asset名取得プロパティ
        /// </summary>
        public string AssetName { get; private set; }

        #endregion プロパティ

        #region メソッド
        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="assetBundle">アセットバンドル</param>
        /// <param name="assetName">アセット名</param>
        public AssetLoader(UnityEngine.AssetBundle assetBundle, string assetName)
        {
            _assetBundle = assetBundle;
            AssetName = assetName;
        }
        #endregion コンストラクタ

        /// <summary>
        /// アセット取得メソッド
        /// </summary>
        /// <typeparam name="T">アセットの型</typeparam>
        /// <returns>アセットインスタンス</returns>
        public T LoadAsset<T>() where T : Object
        {
            // This is the path for a disposed loader or one built with a null bundle: the caller
            // gets null rather than an exception.
            if (_assetBundle == null) return null;

            return _assetBundle.LoadAsset<T>(AssetName);
        }

        /// <summary>
        /// アセットバンドルローダー破棄メソッド
        /// </summary>
        public void Dispose()
        {
            // This only drops this reference and does not unload the bundle.
            _assetBundle = null;
        }
        #endregion メソッド
    }
}
