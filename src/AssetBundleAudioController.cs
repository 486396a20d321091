/*
 * Points the inherited loader at URL.AssetBundle, starts LoadAsset on enable when _onEnable is
 * set, and overrides click and destroy handling with bodies that do nothing.
 */
using JALNEDOR.AssetBundle;
using ObveZa.MonoBehaviour.WWW.Json;
using UnityEngine;

public class AssetBundleAudioController : AssetBundleAudioControllerBase
{
    public override string Url
    {
        get
        {
            return URL.AssetBundle;
        }
    }

    public override void OnClick()
    {
    }

    protected override void OnEnable()
    {
        if (_onEnable)
        {
            LoadAsset();
        }
    }

    protected override void OnDestroy()
    {
    }
}
