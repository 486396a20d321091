/*
 * Singleton keeps one instance per type. The first component to run Awake becomes Instance, and
 * later ones are disabled and destroyed.
 */
namespace Cross
{
	using UnityEngine;

	public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
		protected static T instance = null;
		
		public static T Instance
		{
			get {
				if (Singleton<T>.instance == null) {
					Debug.Log(typeof(T).Name + " is not exist.");
				}

				return Singleton<T>.instance;
			}
		}
		
		/// <summary>
		/// Returns true when the caller should skip its own setup (a duplicate or a repeat call).
		/// It returns false only for the instance just registered.
		/// </summary>
		protected virtual bool Awake()
		{
			if (Singleton<T>.instance == this) {
				return true;
			}

			// 誰もinstanceを持っていなかった場合
			if (Singleton<T>.instance == null) {
				Singleton<T>.instance = this as T;
				return false;
			
			} else {
				this.enabled = false;
				GameObject.Destroy(this.gameObject);
			}
			
			return true;
		}
	}
}
