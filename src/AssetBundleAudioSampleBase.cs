/*
 * Runs a batch bundle download from a MonoBehaviour and mirrors its counters into six UI Text
 * fields. On Start it builds an AssetBundleManager with this object as the listener, using the
 * parameters a subclass returns, and starts it with asset loading on. Every progress, success,
 * failure and completion callback funnels into one virtual Text method, so subclasses can change
 * the display in one place. OnLoadAsset is left empty for subclasses that want to consume the
 * loaded assets.
 */
using System.Collections.Generic;
using JALNEDOR.AssetBundle;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// アセットバンドルサンプル基本
/// </summary>
public abstract class AssetBundleAudioSampleBase : MonoBehaviour, IAssetBundleManagerEvent
{
    /// <summary>
    /// All six Text references must be assigned in the Inspector, because Text writes to each one
    /// without null checks.
    /// </summary>
    [SerializeField]
    protected Text _success;
    [SerializeField]
    protected Text _failure;
    [SerializeField]
    protected Text _current;
    [SerializeField]
    protected Text _all;
    [SerializeField]
    protected Text _progress;
    [SerializeField]
    protected Text _time;

    /// <summary>
    /// Kept as a field so subclasses can query IsLoading, Progress or Stop after Start.
    /// </summary>
    protected AssetBundleManager _assetBundleManager;

    /// <summary>
    /// Called once per Start. Null entries and repeated URLs in the result are dropped by the
    /// manager, which also determines the All count.
    /// </summary>
    protected abstract AssetBundleLoadParameter[] GetAssetBundleLoadParameter();

    #region メソッド

    /// <summary>
    /// 起動メソッド
    /// </summary>
    protected virtual void Start()
    {
        _assetBundleManager = new AssetBundleManager(this, GetAssetBundleLoadParameter());
        // Passing true makes the manager ask each successful loader to call OnLoadAsset.
        _assetBundleManager.Start(true);
    }

    /// <summary>
    /// 進捗イベントメソッド
    /// </summary>
    /// <param name="success">ロード成功数</param>
    /// <param name="failure">ロード失敗数</param>
    /// <param name="current">ロード終了数</param>
    /// <param name="progress">進捗</param>
    /// <param name="all">ロード最大数</param>
    /// <param name="time">経過時間</param>
    public virtual void OnLoadProgress(int success, int failure, int current, int all, float progress, float time)
    {
        // The manager catches exceptions from this callback, so a missing Text stops the display
        // update but not the download.
        Text(success, failure, current, all, progress, time);
    }

    /// <summary>
    /// 成功イベントメソッド
    /// </summary>
    /// <param name="assetBundleLoader">アセットバンドルローダー</param>
    /// <param name="success">ロード成功数</param>
    /// <param name="failure">ロード失敗数</param>
    /// <param name="current">ロード終了数</param>
    /// <param name="progress">進捗</param>
    /// <param name="all">ロード最大数</param>
    /// <param name="time">経過時間</param>
    public virtual void OnLoadSuccess(AssetBundleLoader assetBundleLoader, int success, int failure, int current, int all, float progress, float time)
    {
        Text(success, failure, current, all, progress, time);
    }

    /// <summary>
    /// 失敗イベントメソッド
    /// </summary>
    /// <param name="assetBundleLoader">アセットバンドルローダー</param>
    /// <param name="success">ロード成功数</param>
    /// <param name="failure">ロード失敗数</param>
    /// <param name="current">ロード終了数</param>
    /// <param name="progress">進捗</param>
    /// <param name="all">ロード最大数</param>
    /// <param name="time">経過時間</param>
    public virtual void OnLoadFailure(AssetBundleLoader assetBundleLoader, int success, int failure, int current, int all, float progress, float time)
    {
        Text(success, failure, current, all, progress, time);
    }

    /// <summary>
    /// 終了イベントメソッド
    /// </summary>
    /// <param name="assetBundleLoaderList">アセットバンドルローダーリスト</param>
    /// <param name="success">ロード成功数</param>
    /// <param name="failure">ロード失敗数</param>
    /// <param name="current">ロード終了数</param>
    /// <param name="progress">進捗</param>
    /// <param name="all">ロード最大数</param>
    /// <param name="time">経過時間</param>
    public virtual void OnComplete(List<AssetBundleLoader> assetBundleLoaderList, int success, int failure, int current, int all, float progress, float time)
    {
        // Unlike the other callbacks, an exception thrown here is not caught by the manager and
        // propagates to the loader.
        Text(success, failure, current, all, progress, time);
    }

    /// <summary>
    /// アセット読み込みイベントメソッド
    /// </summary>
    /// <param name="assetLoader">アセットローダー</param>
    public virtual void OnLoadAsset(AssetLoader assetLoader)
    {
    }

    /// <summary>
    /// テキストメソッド
    /// </summary>
    /// <param name="success">ロード成功数</param>
    /// <param name="failure">ロード失敗数</param>
    /// <param name="current">ロード終了数</param>
    /// <param name="progress">進捗</param>
    /// <param name="all">ロード最大数</param>
    /// <param name="time">経過時間</param>
    protected virtual void Text(int success, int failure, int current, int all, float progress, float time)
    {
        // The values are printed raw: progress is the manager's 0–1 fraction, e.g. Progress : 0.5,
        // and time is in seconds as a float.
        _success.text = "Success : " + success;
        _failure.text = "Failure : " + failure;
        _current.text = "Current : " + current;
        _all.text = "All : " + all;
        _progress.text = "Progress : " + progress;
        _time.text = "Time : " + time;
    }
    #endregion メソッド
}
