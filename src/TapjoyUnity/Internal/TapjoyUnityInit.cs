/*
 * Unity component that installs the Tapjoy Android API binding when its Awake runs.
 */
using TapjoyUnity;
using TapjoyUnity.Internal;
using UnityEngine;

namespace TapjoyUnity.Internal
{
    public sealed class TapjoyUnityInit : MonoBehaviour
    {
        private void Awake()
        {
            ApiBindingAndroid.Install();
        }
    }
}
