/*
 * Declares a check camera, a check object and a private flag, with no methods.
 */
using UnityEngine;

public class iOSBackground : MonoBehaviour {
    [SerializeField]
    Camera activeCheckCamera;
    [SerializeField]
    GameObject activeCheckObject;

    private bool titleOkFlag;
}
