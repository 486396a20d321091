// Stand-in for UnityEngine.GameObject: its components (a Transform first), name, tag, layer, active state (OnEnable/OnDisable
// through the engine loop), component lookup in itself, children and parents, Find by name or tag, and SendMessage by name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal bool m_IsAsset;      // a prefab or bundle asset: no lifecycle, not found by Find
		internal bool m_Loading;      // built between BeginScene/BeginAsset and their End: lifecycle deferred
		internal bool m_DontDestroy;
		string m_Tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			EngineLoop.RegisterGameObject(this);
			m_Transform = new Transform();
			Attach(m_Transform);
		}
		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components) AddComponent(t);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_Transform; } }
		/// <summary>
		/// Any string is kept as the tag here, with null turned into "Untagged"; Unity throws when
		/// the tag is not defined in the project's tag list.
		/// </summary>
		public string tag { get { return m_Tag; } set { m_Tag = value ?? "Untagged"; } }
		/// <summary>
		/// Any int is stored as the layer here; Unity accepts only layers 0 to 31 and logs an error
		/// for any other value.
		/// </summary>
		public int layer { get; set; }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
				{
					if (!t.m_GameObject.m_ActiveSelf) return false;
				}
				return true;
			}
		}
		/// <summary>
		/// This is a plain string comparison, so a tag that is not defined simply gives false here,
		/// where Unity reports that the tag is not defined.
		/// </summary>
		public bool CompareTag(string tag) { return m_Tag == tag; }

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			if (was != activeInHierarchy) EngineLoop.ActiveChanged(this, !was);
		}

		// ---- components ----
		internal void Attach(Component c)
		{
			c.m_GameObject = this;
			m_Components.Add(c);
			EngineLoop.RegisterComponent(c);
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == null || componentType.IsAbstract || !typeof(Component).IsAssignableFrom(componentType))
			{
				Debug.LogError("AddComponent: '" + componentType + "' is not a component type that can be added.");
				return null;
			}
			if (componentType == typeof(Transform)) return m_Transform;
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type r in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
				{
					if (r != null && GetComponent(r) == null) AddComponent(r);
				}
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
			{
				if (type.IsInstanceOfType(c)) return c;
			}
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			foreach (Component c in m_Components)
			{
				for (Type t = c.GetType(); t != null; t = t.BaseType)
				{
					if (t.Name == type || t.FullName == type) return c;
				}
			}
			return null;
		}

		public Component[] GetComponents(Type type) { return (Component[])Collect(type, false, false, false); }
		public T[] GetComponents<T>() { return (T[])Collect(typeof(T), false, false, false); }
		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
		public Component GetComponentInChildren(Type type, bool includeInactive) { Array a = Collect(type, true, includeInactive, true); return a.Length > 0 ? (Component)a.GetValue(0) : null; }
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
		public Component[] GetComponentsInChildren(Type type) { return (Component[])Collect(type, true, false, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return (Component[])Collect(type, true, includeInactive, false); }
		public T[] GetComponentsInChildren<T>() { return (T[])Collect(typeof(T), true, false, false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return (T[])Collect(typeof(T), true, includeInactive, false); }
		public Component GetComponentInParent(Type type) { return GetComponentInParent(type, false); }
		public Component GetComponentInParent(Type type, bool includeInactive) { Array a = CollectUp(type, includeInactive, true); return a.Length > 0 ? (Component)a.GetValue(0) : null; }
		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T), false); }
		public T GetComponentInParent<T>(bool includeInactive) { return (T)(object)GetComponentInParent(typeof(T), includeInactive); }
		public Component[] GetComponentsInParent(Type type) { return (Component[])CollectUp(type, false, false); }
		public Component[] GetComponentsInParent(Type type, bool includeInactive) { return (Component[])CollectUp(type, includeInactive, false); }
		public T[] GetComponentsInParent<T>() { return (T[])CollectUp(typeof(T), false, false); }
		public T[] GetComponentsInParent<T>(bool includeInactive) { return (T[])CollectUp(typeof(T), includeInactive, false); }

		/// Components of a type, in this object and (depth first) its children; an array of that type.
		Array Collect(Type type, bool children, bool includeInactive, bool firstOnly)
		{
			var found = new List<Component>();
			CollectInto(found, type, children, includeInactive, firstOnly);
			return ToArray(found, type);
		}

		void CollectInto(List<Component> found, Type type, bool children, bool includeInactive, bool firstOnly)
		{
			if (children && !includeInactive && !activeInHierarchy) return;
			foreach (Component c in m_Components)
			{
				if (type.IsInstanceOfType(c)) { found.Add(c); if (firstOnly) return; }
			}
			if (!children) return;
			foreach (Transform child in m_Transform.m_Children.ToArray())
			{
				child.m_GameObject.CollectInto(found, type, true, includeInactive, firstOnly);
				if (firstOnly && found.Count > 0) return;
			}
		}

		Array CollectUp(Type type, bool includeInactive, bool firstOnly)
		{
			var found = new List<Component>();
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
			{
				GameObject go = t.m_GameObject;
				if (!includeInactive && !go.activeInHierarchy) continue;
				foreach (Component c in go.m_Components)
				{
					if (type.IsInstanceOfType(c)) { found.Add(c); if (firstOnly) return ToArray(found, type); }
				}
			}
			return ToArray(found, type);
		}

		static Array ToArray(List<Component> found, Type type)
		{
			Array a = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) a.SetValue(found[i], i);
			return a;
		}

		// ---- find ----
		/// An active object by name, or by a path of names separated by '/' (a leading '/' for a root).
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			bool rootOnly = name.StartsWith("/");
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject go in EngineLoop.AllGameObjects())
			{
				if (go.m_IsAsset || go.name != path[path.Length - 1] || !go.activeInHierarchy) continue;
				Transform t = go.m_Transform;
				bool ok = true;
				for (int i = path.Length - 2; i >= 0 && ok; i--)
				{
					t = t.m_Parent;
					ok = t != null && t.name == path[i];
				}
				if (ok && (!rootOnly || t.m_Parent == null)) return go;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag) { GameObject[] a = FindGameObjectsWithTag(tag); return a.Length > 0 ? a[0] : null; }
		/// <summary>
		/// A tag that is not defined gives an empty array here, and so null from
		/// FindGameObjectWithTag, unlike Unity, which throws for such a tag.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var found = new List<GameObject>();
			foreach (GameObject go in EngineLoop.AllGameObjects())
			{
				if (!go.m_IsAsset && go.m_Tag == tag && go.activeInHierarchy) found.Add(go);
			}
			return found.ToArray();
		}

		// ---- messages ----
		public void SendMessage(string methodName) { Messages.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Messages.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Messages.Send(this, methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Messages.Send(this, methodName, value, true, options); }
		public void BroadcastMessage(string methodName) { Messages.Broadcast(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { Messages.Broadcast(this, methodName, parameter, true, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { Messages.Broadcast(this, methodName, null, false, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { Messages.Broadcast(this, methodName, parameter, true, options); }
		public void SendMessageUpwards(string methodName) { Messages.Upwards(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value) { Messages.Upwards(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { Messages.Upwards(this, methodName, null, false, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { Messages.Upwards(this, methodName, value, true, options); }
	}
}
