// Part of the engine stand-in (Unity's Object.Instantiate): copies a GameObject with its children and components, the
// serialized fields copied as Unity's serializer would, and references into the original (also inside arrays, lists
// and [Serializable] objects) pointed at the matching part of the copy. Other objects are copied field by field.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		static readonly object Skip = new object();   // "not serialized": the copy keeps its constructor's value
		static readonly Dictionary<Type, bool> s_HasRefs = new Dictionary<Type, bool>();

		internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
		{
			if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.m_GameObject;
			if (src is null)
			{
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}

			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			EngineLoop.BeginCopy();
			GameObject root;
			try
			{
				root = CopyTree(src, null, map);
				foreach (KeyValuePair<Object, Object> pair in map)
				{
					if (pair.Key is Component c && !(c is Transform)) { CopyFields(c, pair.Value, map); Serialization.CopyUnassigned(c, pair.Value); }
				}
				root.name = src.name + "(Clone)";
				Transform t = root.m_Transform, s = src.m_Transform;
				// The copy starts where the original is in the world, then goes under the parent.
				t.position = s.position;
				t.rotation = s.rotation;
				t.m_LocalScale = s.lossyScale;
				if (s.m_Parent == null) { t.m_LocalRotation = s.m_LocalRotation; t.m_EulerHint = s.m_EulerHint; t.m_HasHint = s.m_HasHint; t.m_LocalScale = s.m_LocalScale; }
				if (parent != null)
				{
					if (worldStays) t.SetParent(parent, true);
					else
					{
						t.SetParent(parent, false);
						t.m_LocalPosition = s.m_LocalPosition;
						t.m_LocalRotation = s.m_LocalRotation;
						t.m_EulerHint = s.m_EulerHint;
						t.m_HasHint = s.m_HasHint;
						t.m_LocalScale = s.m_LocalScale;
					}
				}
				if (position.HasValue) t.position = position.Value;
				if (rotation.HasValue) t.rotation = rotation.Value;
			}
			finally
			{
				EngineLoop.EndCopy();
			}
			EngineLoop.WakeCopy(root);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name);
			go.m_ActiveSelf = src.m_ActiveSelf;
			go.tag = src.tag;
			go.layer = src.layer;
			map[src] = go;
			Transform t = go.m_Transform, s = src.m_Transform;
			map[s] = t;
			t.m_LocalPosition = s.m_LocalPosition;
			t.m_LocalRotation = s.m_LocalRotation;
			t.m_LocalScale = s.m_LocalScale;
			t.m_EulerHint = s.m_EulerHint;
			t.m_HasHint = s.m_HasHint;
			if (parent != null) { t.m_Parent = parent; parent.m_Children.Add(t); }
			foreach (Component c in src.m_Components)
			{
				if (c is Transform) continue;
				var nc = (Component)Serialization.NewInstance(c.GetType());
				if (c is Behaviour b) ((Behaviour)nc).m_Enabled = b.m_Enabled;
				go.Attach(nc);
				map[c] = nc;
			}
			foreach (Transform child in s.m_Children) CopyTree(child.m_GameObject, t, map);
			return go;
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in Serialization.CopiedFields(src.GetType()))
			{
				object v = CopyValue(f.GetValue(src), map, 0);
				if (v != Skip) f.SetValue(dst, v);
			}
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
			if (v is Delegate || depth > 7) return Skip;
			Type e = Serialization.ElementType(t);
			if (e != null)
			{
				if (typeof(Delegate).IsAssignableFrom(e) || (t.IsArray && t.GetArrayRank() != 1)) return Skip;
				if (t.IsArray)
				{
					var a = (Array)v;
					Array copy = Array.CreateInstance(e, a.Length);
					for (int i = 0; i < a.Length; i++) copy.SetValue(Element(a.GetValue(i), map, depth), i);
					return copy;
				}
				var list = (IList)Activator.CreateInstance(t);
				foreach (object x in (IList)v) list.Add(Element(x, map, depth));
				return list;
			}
			if (t.IsValueType)
			{
				// A struct with no reference fields is kept whole, every field included; Unity
				// copies only serialized fields, so fields marked [NonSerialized], or a struct
				// type that is not [Serializable], would be left at their defaults in Unity's
				// copy.
				if (!HasRefs(t)) return v;
				CopyFields(v, v, map);   // v is a boxed copy of its own
				return v;
			}
			if (!Serialization.IsSerializableType(t)) return Skip;
			object n = Serialization.NewInstance(t);
			foreach (FieldInfo f in Serialization.CopiedFields(t))
			{
				object fv = CopyValue(f.GetValue(v), map, depth + 1);
				if (fv != Skip) f.SetValue(n, fv);
			}
			return n;
		}

		static object Element(object x, Dictionary<Object, Object> map, int depth)
		{
			object c = CopyValue(x, map, depth + 1);
			return c == Skip ? null : c;
		}

		static bool HasRefs(Type t)
		{
			lock (s_HasRefs)
			{
				if (s_HasRefs.TryGetValue(t, out bool has)) return has;
				s_HasRefs[t] = false;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (!f.FieldType.IsPrimitive && !f.FieldType.IsEnum && (!f.FieldType.IsValueType || HasRefs(f.FieldType))) has = true;
				}
				return s_HasRefs[t] = has;
			}
		}
	}
}
