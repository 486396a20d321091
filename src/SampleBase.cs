/*
 * Base component for sample scenes: Awake fetches the required SampleUI, and Start passes it the
 * help text that subclasses supply by overriding GetHelpText.
 */
using UnityEngine;
// Helper script serving as a base for most sample scenes.
[RequireComponent(typeof(SampleUI))]
public class SampleBase : MonoBehaviour
{
    protected virtual string GetHelpText() { return string.Empty; }

    SampleUI ui;

    // expose local UI instance to subclasses
    public SampleUI UI { get { return ui; } }

    protected virtual void Awake()
    {
        ui = GetComponent<SampleUI>();
    }

    protected virtual void Start()
    {
        ui.helpText = GetHelpText();
    }

    // helper function to get the World position of a 2D Screen position at z=0
    public static Vector3 GetWorldPos(Vector2 screenPos)
    {
        var ray = Camera.main.ScreenPointToRay(screenPos);
        // Distance along the ray to the z=0 plane; a ray parallel to that plane gives an infinite
        // or NaN distance.
        float dist = -ray.origin.z / ray.direction.z;
        return ray.GetPoint(dist);
    }
}
