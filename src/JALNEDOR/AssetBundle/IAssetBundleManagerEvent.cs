/*
 * Callbacks for a batch of bundle loads: overall progress, each loader's success or failure,
 * completion with the full loader list, and each loaded asset. Most of them carry success,
 * failure, current and all counts along with progress and time.
 */
using System.Collections.Generic;

namespace JALNEDOR.AssetBundle {

    public interface IAssetBundleManagerEvent {

        void              OnLoadProgress(int success, int failure, int current, int all, float progress, float time);

        void              OnLoadSuccess(AssetBundleLoader assetBundleLoader, int success, int failure, int current, int all, float progress, float time);

        void              OnLoadFailure(AssetBundleLoader assetBundleLoader, int success, int failure, int current, int all, float progress, float time);

        void              OnComplete(List<AssetBundleLoader> assetBundleLoaderList, int success, int failure, int current, int all, float progress, float time);

        void              OnLoadAsset(AssetLoader assetLoader);
    }
}
