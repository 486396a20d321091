// Part of the engine stand-in (no Unity class of its own): finds and calls a MonoBehaviour's methods by name, as Unity
// does for Awake/Start/Update…, SendMessage, Invoke and StartCoroutine(string). An exception in a call is logged, not thrown.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Name lookups walk the object's class chain up to MonoBehaviour. They keep non-generic
	/// methods with at most one parameter, only the most derived of each override chain, and cache
	/// the result per type and name. Callers pick among these methods by argument count, or by the
	/// sent value's type, and invoke them with exceptions unwrapped. An IEnumerator returned by a
	/// lifecycle call or a sent message starts as a coroutine. Send, Broadcast and Upwards differ
	/// only in which GameObjects they visit before reporting a missing receiver.
	/// </summary>
	internal static class Messages
	{
		const BindingFlags Flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly Dictionary<(Type, string), MethodInfo[]> s_Cache = new Dictionary<(Type, string), MethodInfo[]>();

		/// The methods of that name with 0 or 1 parameter, the most derived first (base-class private ones too).
		static MethodInfo[] Methods(Type type, string name)
		{
			if (s_Cache.TryGetValue((type, name), out MethodInfo[] found)) return found;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Flags))
				{
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1 && !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition())) list.Add(m);
				}
			}
			found = list.ToArray();
			s_Cache[(type, name)] = found;
			return found;
		}

		static object Invoke(MethodInfo m, object target, object[] args)
		{
			return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		/// Calls a lifecycle message (no argument, or one for OnApplicationPause…); a returned IEnumerator runs as a coroutine.
		internal static void Call(MonoBehaviour mb, string name, params object[] args)
		{
			foreach (MethodInfo m in Methods(mb.GetType(), name))
			{
				if (m.GetParameters().Length != args.Length) continue;
				try
				{
					if (Invoke(m, mb, args) is IEnumerator e) mb.StartCoroutine(e);
				}
				catch (Exception ex)
				{
					Debug.LogException(ex);
				}
				return;
			}
		}

		internal static bool Has(MonoBehaviour mb, string name) { return Methods(mb.GetType(), name).Length > 0; }

		/// Calls the method on one component; false when it has none that fits.
		static bool TryCall(Component c, string name, object value, bool hasValue)
		{
			MethodInfo best = null;
			foreach (MethodInfo m in Methods(c.GetType(), name))
			{
				ParameterInfo[] p = m.GetParameters();
				if (p.Length == 1 && hasValue && (value == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(value))) { best = m; break; }
				if (p.Length == 0 && best == null) best = m;
				if (p.Length == 1 && !hasValue && best == null) best = m;
			}
			if (best == null) return false;
			object[] args = null;
			if (best.GetParameters().Length == 1)
			{
				Type pt = best.GetParameters()[0].ParameterType;
				args = new[] { hasValue ? value : (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
			}
			try
			{
				if (Invoke(best, c, args) is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
			}
			catch (Exception ex)
			{
				Debug.LogException(ex);
			}
			return true;
		}

		static bool SendTo(GameObject go, string name, object value, bool hasValue)
		{
			bool any = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (c is MonoBehaviour && !c.m_Destroyed && TryCall(c, name, value, hasValue)) any = true;
			}
			return any;
		}

		static void Report(GameObject go, string name, bool any, SendMessageOptions options)
		{
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver! (" + go.name + ")");
		}

		internal static void Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			Report(go, name, SendTo(go, name, value, hasValue), options);
		}

		internal static void Broadcast(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			bool any = false;
			var stack = new List<GameObject> { go };
			for (int i = 0; i < stack.Count; i++)
			{
				GameObject g = stack[i];
				if (g != go && !g.activeInHierarchy) continue;
				if (SendTo(g, name, value, hasValue)) any = true;
				foreach (Transform t in g.m_Transform.m_Children) stack.Add(t.m_GameObject);
			}
			Report(go, name, any, options);
		}

		internal static void Upwards(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			bool any = false;
			for (Transform t = go.m_Transform; t != null; t = t.m_Parent)
			{
				if (SendTo(t.m_GameObject, name, value, hasValue)) any = true;
			}
			Report(go, name, any, options);
		}

		/// Calls a method that returns an IEnumerator (StartCoroutine by name).
		internal static IEnumerator CallForCoroutine(MonoBehaviour mb, string name, object value)
		{
			foreach (MethodInfo m in Methods(mb.GetType(), name))
			{
				if (!typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) continue;
				object[] args = m.GetParameters().Length == 1 ? new[] { value } : null;
				try
				{
					return (IEnumerator)Invoke(m, mb, args);
				}
				catch (Exception ex)
				{
					Debug.LogException(ex);
					return null;
				}
			}
			Debug.LogError("Coroutine '" + name + "' couldn't be started!");
			return null;
		}

		/// Invoke/InvokeRepeating: the method with no parameters.
		internal static void CallByName(MonoBehaviour mb, string name)
		{
			foreach (MethodInfo m in Methods(mb.GetType(), name))
			{
				if (m.GetParameters().Length != 0) continue;
				try
				{
					Invoke(m, mb, null);
				}
				catch (Exception ex)
				{
					Debug.LogException(ex);
				}
				return;
			}
			Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called.");
		}
	}
}
