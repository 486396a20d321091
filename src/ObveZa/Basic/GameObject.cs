/*
 * Wraps Unity's Destroy in a null check. Unity's overloaded == also treats already-destroyed
 * objects as null, so those are skipped.
 */
namespace ObveZa.Basic
{
    /// <summary>
    /// GameObject関連
    /// </summary>
    public static class GameObject
    {
        /// <summary>
        /// GameObjectの破棄(nullや破棄済みなら何もしない)
        /// </summary>
        /// <param name="gameObject">破棄するGameObject</param>
        public static void Destroy(UnityEngine.GameObject gameObject)
        {
            if (gameObject == null) return;

            UnityEngine.Object.Destroy(gameObject);
        }
    }
}
