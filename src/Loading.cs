/*
 * Shows and hides a shared loading overlay through the singleton instance. On activates the root,
 * plays the tweener forward, can swap the spinner sprite, can raise the panel depth and sets the
 * background, while Off undoes these except the tween. The original sprite name and panel depth
 * are saved only on the first On after an Off, so repeated On calls keep the values that Off
 * restores. Both methods return without effect if the instance or its root is missing.
 */
using UnityEngine;
using Cross;

/// <summary>
/// ローディング.
/// </summary>
public class Loading : Singleton<Loading>
{
    /// <summary>
    /// ローディングのルートオブジェクト.
    /// </summary>
    [SerializeField]
    private GameObject root;

    /// <summary>
    /// ローディングに使われている UIPanel
    /// </summary>
    [SerializeField]
    private UIPanel panel;

    /// <summary>
    /// ローディングに使われている UITweener
    /// </summary>
    [SerializeField]
    private UITweener tweener;

    /// <summary>
    /// ローディングのスプライト
    /// </summary>
    [SerializeField]
    private UISprite loadingSprite;

    /// <summary>
    /// ローディングの背景スプライト.
    /// </summary>
    [SerializeField]
    private UISprite backgroundSprite;

    /// <summary>
    /// ローディングの depth.
    /// </summary>
    private int depth = 0;

    /// <summary>
    /// ローディングのスプライト名.
    /// </summary>
    private string loadingSpriteName = string.Empty;

    /// <summary>
    /// ローディングがオンになっているか.
    /// </summary>
    private bool isOn = false;

    /// <summary>
    /// ローディングをオンにします.
    /// </summary>
    /// <param name="force">強制オンフラグ。</param>
    /// <param name="background">背景を使うか。</param>
    /// <param name="spriteName">スプライト名.</param>
    public static void On(bool force = false, bool background = false, string spriteName = null)
    {
        if(Loading.Instance == null)
        {
            return;
        }

        if(Loading.Instance.root == null)
        {
            return;
        }

        if(Loading.Instance.root.gameObject.activeSelf == false)
        {
            Loading.Instance.root.gameObject.SetActive(true);
        }

        if(Loading.Instance.tweener != null)
        {
            Loading.Instance.tweener.PlayForward();
        }

        if(Loading.Instance.loadingSprite != null)
        {
            // Saved only while not already on; otherwise a second On with a new sprite name would
            // save the replaced name, and Off could not restore the original.
            if(Loading.Instance.isOn == false)
            {
                Loading.Instance.loadingSpriteName = Loading.Instance.loadingSprite.spriteName;
            }

            if(string.IsNullOrEmpty(spriteName) == false)
            {
                Loading.Instance.loadingSprite.spriteName = spriteName;
            }
        }

        if(Loading.Instance.panel != null)
        {
            if(Loading.Instance.isOn == false)
            {
                Loading.Instance.depth = Loading.Instance.panel.depth;
            }

            // With force the depth becomes 99999 so the overlay draws above other panels; a later
            // On without force leaves that raised depth in place until Off restores the saved one.
            if(force)
            {
                Loading.Instance.panel.depth = 99999;
            }
        }

        Loading.Instance.isOn = true;

        if(Loading.Instance.backgroundSprite != null)
        {
            // Background visibility follows the latest call: an On with background false hides a
            // background shown by an earlier On.
            if(Loading.Instance.backgroundSprite.gameObject.activeSelf != background)
            {
                Loading.Instance.backgroundSprite.gameObject.SetActive(background);
            }
        }
    }

    /// <summary>
    /// ローディングをオフにします.
    /// </summary>
    public static void Off()
    {
        if(Loading.Instance == null)
        {
            return;
        }

        if(Loading.Instance.root == null)
        {
            return;
        }

        if(Loading.Instance.root.gameObject.activeSelf == true)
        {
            // Off deactivates the root directly rather than playing the tweener back.
            Loading.Instance.root.gameObject.SetActive(false);
        }

        if(Loading.Instance.loadingSprite != null)
        {
            Loading.Instance.loadingSprite.spriteName = Loading.Instance.loadingSpriteName;
        }

        if(Loading.Instance.panel != null)
        {
            Loading.Instance.panel.depth = Loading.Instance.depth;
        }

        Loading.Instance.isOn = false;

        if(Loading.Instance.backgroundSprite != null)
        {
            if(Loading.Instance.backgroundSprite.gameObject.activeSelf == true)
            {
                Loading.Instance.backgroundSprite.gameObject.SetActive(false);
            }
        }
    }
}
