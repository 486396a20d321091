/*
 * Downloads one sprite bundle directly through AssetBundleLoaderManager, without an
 * AssetBundleManager, and handles the loader's own IAssetBundleLoadEvent callbacks. Progress
 * callbacks show the loader's current progress and time. On success it fills the counters with
 * fixed single-bundle values and creates an icon for every Sprite in the bundle. Text takes
 * nullable arguments, so each call updates only the fields it passes.
 */
using JALNEDOR.AssetBundle;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Implements the per-loader event interface, so there are no batch totals; the counts shown are
/// fixed for one bundle.
/// </summary>
public class AssetBundleSample : MonoBehaviour, IAssetBundleLoadEvent
{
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

    /// <summary>
    /// These names go to the loader, but OnSuccess loads every sprite in the bundle regardless of
    /// this list.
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
        // Static call with this object as the listener; nothing is kept, so the loader is
        // reachable only through the callbacks.
        AssetBundleLoaderManager.LoadAssetBundleFromCacheOrDownload(this, "http://203.0.113.10/Test/Android/image1", 1, _fileName);
    }

    /// <summary>
    /// 開始イベントメソッド
    /// </summary>
    /// <param name="assetBundleLoader">アセットバンドルローダー</param>
    public void OnStart(AssetBundleLoader assetBundleLoader)
    {
    }

    /// <summary>
    /// 終了イベントメソッド
    /// </summary>
    /// <param name="assetBundleLoader">アセットバンドルローダー</param>
    public void OnStop(AssetBundleLoader assetBundleLoader)
    {
    }

    /// <summary>
    /// ロード進捗イベントメソッド
    /// </summary>
    /// <param name="assetBundleLoader">アセットバンドルローダー</param>
    /// <param name="currentProgress">現在進捗</param>
    /// <param name="deltaProgress">差分進捗</param>
    /// <param name="time">経過時間</param>
    public void OnLoading(AssetBundleLoader assetBundleLoader, float currentProgress, float deltaProgress, float time)
    {
        // Counters are hard-coded for one bundle in flight (0 success, 0 failure, current 1 of 1),
        // and currentProgress is shown as is rather than summed.
        Text(0, 0, 1, 1, currentProgress, time);
    }

    /// <summary>
    /// 成功イベントメソッド
    /// </summary>
    /// <param name="assetBundleLoader">アセットバンドルローダー</param>
    public void OnSuccess(AssetBundleLoader assetBundleLoader)
    {
        // Time is left out, so the Time field keeps the last value OnLoading wrote.
        Text(1, 0, 1, 1, 1f);

        // LoadAllAssets returns every sprite in the bundle, so an empty bundle gives an empty
        // array and no icons.
        Sprite[] sprites = assetBundleLoader.AssetBundle.LoadAllAssets<Sprite>();

        for (int i = 0, iMax = sprites.Length; i < iMax; i++)
        {
            CreateIcon(sprites[i]);
        }
    }

    /// <summary>
    /// 失敗イベントメソッド
    /// </summary>
    /// <param name="assetBundleLoader">アセットバンドルローダー</param>
    /// <param name="error">エラー</param>
    public void OnFailure(AssetBundleLoader assetBundleLoader, string error)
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
    private void Text(int? success = null, int? failure = null, int? current = null, int? all = null, float? progress = null, float? time = null)
    {
        // Each null argument leaves its field untouched; for example, Text(1, 0, 1, 1, 1f) changes
        // five fields and leaves Time alone.
        if (success.HasValue)
        {
            _success.text = "Success : " + success;
        }
        if (failure.HasValue)
        {
            _failure.text = "Failure : " + failure;
        }
        if (current.HasValue)
        {
            _current.text = "Current : " + current;
        }
        if (all.HasValue)
        {
            _all.text = "All : " + all;
        }
        if (progress.HasValue)
        {
            // A nullable float concatenates as its value, e.g. Progress : 0.25.
            _progress.text = "Progress : " + progress;
        }
        if (time.HasValue)
        {
            _time.text = "Time : " + time;
        }
    }

    /// <summary>
    /// アイコン生成メソッド
    /// </summary>
    /// <param name="sprite">スプライト</param>
    private void CreateIcon(Sprite sprite)
    {
        // A null sprite produces no icon.
        if (sprite == null) return;

        Image icon = Instantiate(_icon);

        // The clone keeps its world transform while joining the template's parent.
        icon.transform.SetParent(_icon.transform.parent);
        icon.gameObject.SetActive(true);
        icon.sprite = sprite;
        icon.gameObject.name = sprite.name;
    }
    #endregion メソッド
}
