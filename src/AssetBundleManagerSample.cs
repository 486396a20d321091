/*
 * Downloads one sprite bundle and shows each requested sprite as a cloned UI icon, while six Text
 * fields track the batch counters. Start builds an AssetBundleManager for a single URL with the
 * eight names in _fileName and enables asset loading. The manager reports each stage through the
 * IAssetBundleManagerEvent methods. The status callbacks all share Text. OnLoadAsset fetches one
 * Sprite per AssetLoader and hands it to CreateIcon, which clones the _icon template beside it.
 */
using System.Collections.Generic;
using JALNEDOR.AssetBundle;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The manager is given this object as its single listener for counts, completion and per-asset
/// loading.
/// </summary>
public class AssetBundleManagerSample : MonoBehaviour, IAssetBundleManagerEvent
{
    /// <summary>
    /// Every Text and the icon template must be assigned in the Inspector; none is null-checked.
    /// </summary>
    [SerializeField]
    private Text _success;
    [SerializeField]
    private Text _failure;
    [SerializeField]
    private Text _current;
    [SerializeField]
    private Text _all;
    [SerializeField]
    private Text _progress;
    [SerializeField]
    private Text _time;
    [SerializeField]
    private Image _icon;

    private AssetBundleManager _assetBundleManager;

    /// <summary>
    /// These asset names are passed to the load parameter. A name the bundle lacks yields a null
    /// sprite, which CreateIcon skips.
    /// </summary>
    string[] _fileName = new string[]{
        "Wall",
        "hamster_3_16",
        "hamster_5_23",
        "hamster_1_7",
        "hamster_1_8",
        "Monster1",
        "Monster2",
        "Monster3"
    };

    #region メソッド

    /// <summary>
    /// 起動メソッド
    /// </summary>
    private void Start()
    {
        // With one parameter, CountMax is 1, so Progress is simply that bundle's accumulated
        // delta.
        _assetBundleManager = new AssetBundleManager(this, new AssetBundleLoadParameter("http://203.0.113.10/Test/Android/image1", 1, _fileName));
        // Passing true is what makes OnLoadAsset run after the bundle succeeds.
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
    public void OnLoadProgress(int success, int failure, int current, int all, float progress, float time)
    {
        // Exceptions thrown here are swallowed by the manager.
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
    public void OnLoadSuccess(AssetBundleLoader assetBundleLoader, int success, int failure, int current, int all, float progress, float time)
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
    public void OnLoadFailure(AssetBundleLoader assetBundleLoader, int success, int failure, int current, int all, float progress, float time)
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
    public void OnComplete(List<AssetBundleLoader> assetBundleLoaderList, int success, int failure, int current, int all, float progress, float time)
    {
        // Exceptions thrown here are not swallowed by the manager, unlike those from the other
        // status callbacks.
        Text(success, failure, current, all, progress, time);
    }

    /// <summary>
    /// アセット読み込みイベントメソッド
    /// </summary>
    /// <param name="assetLoader">アセットローダー</param>
    public void OnLoadAsset(AssetLoader assetLoader)
    {
        // Returns null if the name is absent from the bundle, is not a Sprite, or the loader has
        // been disposed.
        Sprite sprite = assetLoader.LoadAsset<Sprite>();
        CreateIcon(sprite);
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
    private void Text(int success, int failure, int current, int all, float progress, float time)
    {
        _success.text = "Success : " + success;
        _failure.text = "Failure : " + failure;
        _current.text = "Current : " + current;
        _all.text = "All : " + all;
        _progress.text = "Progress : " + progress;
        _time.text = "Time : " + time;
    }

    /// <summary>
    /// アイコン生成メソッド
    /// </summary>
    /// <param name="sprite">スプライト</param>
    private void CreateIcon(Sprite sprite)
    {
        // Missing assets produce no icon rather than an empty clone.
        if (sprite == null) return;

        // The clone copies the template's components and active state; the SetActive call below
        // makes it visible even when the template is inactive.
        Image icon = Instantiate(_icon);

        // The one-argument SetParent keeps world position, rotation and scale while placing the
        // clone under the template's parent.
        icon.transform.SetParent(_icon.transform.parent);
        icon.gameObject.SetActive(true);
        icon.sprite = sprite;
        // Naming the object after the sprite makes each icon identifiable in the hierarchy;
        // repeated sprites give repeated names.
        icon.gameObject.name = sprite.name;
    }
    #endregion メソッド
}
