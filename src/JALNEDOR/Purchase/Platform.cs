/*
 * Purchase platforms: None, Android, iOS or the Editor.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.Purchasing;

namespace JALNEDOR.Purchase {
    public enum Platform {
        None,
        Android,
        iOS,
        Editor
    }
}
