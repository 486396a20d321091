/*
 * Callbacks that a single AssetBundleLoader reports to: start, stop, progress while loading with
 * current and delta progress plus time, then success, or failure with an error string.
 */
namespace JALNEDOR.AssetBundle {

    public interface IAssetBundleLoadEvent {

        void              OnStart(AssetBundleLoader assetBundleLoader);

        void              OnStop(AssetBundleLoader assetBundleLoader);

        void              OnLoading(AssetBundleLoader assetBundleLoader, float currentProgress, float deltaProgress, float time);

        void              OnSuccess(AssetBundleLoader assetBundleLoader);

        void              OnFailure(AssetBundleLoader assetBundleLoader, string error);
    }
}
