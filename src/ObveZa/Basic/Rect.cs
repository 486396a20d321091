/*
 * Holds one static, mutable UnityEngine.Rect shared by all callers.
 */
namespace ObveZa.Basic {
    public static class Rect {

        public static UnityEngine.Rect temporary;
    }
}
