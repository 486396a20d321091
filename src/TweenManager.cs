/*
 * Switches on animation for an object and its hierarchy. OnActiveAll enables every TweenPosition,
 * TweenScale and UILabel on this object and plays each particle system below it. OnActiveTweenAll
 * runs OnActiveAll on each descendant that has its own TweenManager. The static TweenSkipAll walks
 * a given object's descendants and zeroes the duration of their first position and scale tweens.
 * The recursive walks visit a child's subtree before acting on the child itself, and none of them
 * acts on the root.
 */
using UnityEngine;

public class TweenManager : MonoBehaviour {

    public void OnActiveAll()
    {
        OnActivePosition();
        OnActiveScale();
        OnActiveLabel();
        OnActiveParticleAllPlay();
    }

    public void OnActivePosition()
    {
        // Only components on this GameObject are enabled, not those on its children.
        TweenPosition[] positions = GetComponents<TweenPosition>();
        if (positions != null)
        {
            for (int i = 0; i < positions.Length; i++)
            {
                if (positions[i] != null)
                {
                    positions[i].enabled = true;
                }
            }
        }
    }

    public void OnActiveScale()
    {
        TweenScale[] scales = GetComponents<TweenScale>();
        if (scales != null)
        {
            for (int i = 0; i < scales.Length; i++)
            {
                if (scales[i] != null)
                {
                    scales[i].enabled = true;
                }
            }
        }
    }

    public void OnActiveLabel()
    {
        UILabel[] label = GetComponents<UILabel>();
        if (label != null)
        {
            for (int i = 0; i < label.Length; i++)
            {
                if (label[i] != null)
                {
                    label[i].enabled = true;
                }
            }
        }
    }

    public void OnActiveParticleAllPlay()
    {
        // Starts from this object, but only its descendants' particle systems are played.
        OnActiveParticleAllPlayRoop(gameObject);
    }

    /// <summary>
    /// The parameter shadows the inherited gameObject, so the recursion follows the passed object
    /// rather than this component's own.
    /// </summary>
    public void OnActiveParticleAllPlayRoop(GameObject gameObject)
    {
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            Transform child = gameObject.transform.GetChild(i);
            if (child != null)
            {
                // Because recursion comes before Play, the deepest particle systems start first.
                OnActiveParticleAllPlayRoop(child.gameObject);
                if (child.GetComponent<ParticleSystem>() != null)
                {
                    child.GetComponent<ParticleSystem>().Play();
                }
            }
        }
    }

    public void OnActiveTweenAll()
    {
        OnActiveTweenAllRoop(gameObject);
    }

    public void OnActiveTweenAllRoop(GameObject gameObject)
    {
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            Transform child = gameObject.transform.GetChild(i);
            if (child != null)
            {
                OnActiveTweenAllRoop(child.gameObject);
                // Each descendant manager's OnActiveAll also plays the particles below it, so
                // nested particle systems can receive Play more than once.
                TweenManager childTweenManager = child.GetComponent<TweenManager>();
                if (childTweenManager != null)
                {
                    childTweenManager.OnActiveAll();
                }
            }
        }
    }

    /// <summary>
    /// Needs no TweenManager instance and works on any GameObject's hierarchy.
    /// </summary>
    public static void TweenSkipAll(GameObject gameObject)
    {
        TweenSkipAllRoop(gameObject);
    }

    public static void TweenSkipAllRoop(GameObject gameObject)
    {
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            Transform child = gameObject.transform.GetChild(i);
            if (child != null)
            {
                TweenSkipAllRoop(child.gameObject);
                PositionSkip(child);
                ScaleSkip(child);
            }
        }
    }

    public static void ScaleSkip(Transform transform)
    {
        if (transform == null) return;
        // GetComponent returns a single component, so only the first TweenScale on an object is
        // changed.
        TweenScale tween = transform.GetComponent<TweenScale>();
        if (tween == null) return;
        // Only the duration changes; the tween is neither restarted nor disabled here.
        tween.duration = 0;
    }

    public static void PositionSkip(Transform transform)
    {
        if (transform == null) return;
        TweenPosition tween = transform.GetComponent<TweenPosition>();
        if (tween == null) return;
        tween.duration = 0;
    }
}
