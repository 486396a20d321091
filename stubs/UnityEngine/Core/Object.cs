// Stand-in for UnityEngine.Object: name, instance id, Instantiate (a deep copy), Destroy (at the frame's end),
// DontDestroyOnLoad, FindObject(s)OfType, and Unity's null test: a destroyed object compares equal to null.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;
		int m_Id;
		string m_Name;
		internal bool m_Destroyed;

		public virtual string name { get { return m_Name ?? ""; } set { m_Name = value; } }

		public int GetInstanceID()
		{
			// IDs here start at 1 and are handed out on the first call, so they follow the order
			// of the calls; Unity gives each object its ID when the object is created.
			if (m_Id == 0) m_Id = ++s_NextId;
			return m_Id;
		}

		public override int GetHashCode() { return GetInstanceID(); }
		public override bool Equals(object other) { return (other == null || other is Object) && Same(this, other as Object); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		static bool Same(Object a, Object b)
		{
			if (ReferenceEquals(a, b)) return true;
			if (a is null) return b.m_Destroyed;
			if (b is null) return a.m_Destroyed;
			return false;
		}

		public static bool operator ==(Object a, Object b) { return Same(a, b); }
		public static bool operator !=(Object a, Object b) { return !Same(a, b); }
		public static implicit operator bool(Object o) { return !(o is null) && !o.m_Destroyed; }

		/// A copy that keeps only the value fields (used for assets such as materials).
		internal Object ShallowCopy()
		{
			Object copy = (Object)MemberwiseClone();
			copy.m_Id = 0;
			copy.m_Destroyed = false;
			return copy;
		}

		// ---- Instantiate ----
		public static Object Instantiate(Object original) { return Cloner.Clone(original, null, false, null, null); }
		public static Object Instantiate(Object original, Transform parent) { return Cloner.Clone(original, parent, false, null, null); }
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Cloner.Clone(original, parent, instantiateInWorldSpace, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, null, true, position, rotation); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Cloner.Clone(original, parent, true, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, false, null, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent, false, null, null); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Cloner.Clone(original, parent, worldPositionStays, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Cloner.Clone(original, null, true, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent, true, position, rotation); }

		// ---- Destroy ----
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (!(obj is null) && !obj.m_Destroyed) EngineLoop.QueueDestroy(obj, t); }
		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
		public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { EngineLoop.DestroyNow(obj); }
		/// <summary>
		/// allowDestroyingAssets is ignored here, so both overloads do the same thing; Unity
		/// refuses to destroy an asset unless it is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { EngineLoop.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go is null) return;
			// A child object marks its root here, with no warning; Unity warns that
			// DontDestroyOnLoad works only for root objects.
			go.transform.root.gameObject.m_DontDestroy = true;
		}

		// ---- Find ----
		/// The components (or GameObjects) of a type on live objects; active ones only unless includeInactive, assets too if includeAssets.
		internal static Object[] FindAll(Type type, bool includeInactive, bool includeAssets, bool firstOnly)
		{
			var found = new List<Object>();
			foreach (GameObject go in EngineLoop.AllGameObjects())
			{
				if ((go.m_IsAsset && !includeAssets) || (!includeInactive && !go.activeInHierarchy)) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.m_Components)
				{
					if (type.IsInstanceOfType(c)) found.Add(c);
				}
				if (firstOnly && found.Count > 0) break;
			}
			Array result = Array.CreateInstance(type.IsSubclassOf(typeof(Object)) || type == typeof(Object) ? type : typeof(Object), found.Count);
			for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
			return (Object[])result;
		}

		public static Object FindObjectOfType(Type type) { Object[] a = FindAll(type, false, false, true); return a.Length > 0 ? a[0] : null; }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type) { return FindAll(type, false, false, false); }
		public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindAll(typeof(T), false, false, false); }
		public static Object[] FindObjectsOfTypeIncludingAssets(Type type) { return FindAll(type, true, true, false); }
	}
}
