/*
 * Points the audio controller base at a fixed server folder through Url; all loading is left to
 * the base class.
 */
using JALNEDOR.AssetBundle;

public class AssetBundleAudioControllerSample : AssetBundleAudioControllerBase
{
    public override string Url
    {
        get
        {
            return "http://203.0.113.10/Test/Android";
        }
    }
}
