/*
 * Gives the audio sample base a single bundle to load at a fixed server path, with the number 1
 * and an empty array of asset names.
 */
using JALNEDOR.AssetBundle;

public class AssetBundleAudioSample : AssetBundleAudioSampleBase
{
    protected override AssetBundleLoadParameter[] GetAssetBundleLoadParameter()
    {
        return new[]
        {
            new AssetBundleLoadParameter("http://203.0.113.10/Test/Android/sound",   1,new string[0])
        };
    }
}
