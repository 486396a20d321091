// Part of the engine stand-in (no Unity class of its own): which fields Unity's serializer keeps — public or
// [SerializeField], not static, readonly or [NonSerialized], of a type it can store — used by Instantiate, the scene
// placeholders and JsonUtility. The engine's own native types (the UnityEngine assembly) keep all their fields.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Serialization
	{
		const BindingFlags Flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly Assembly s_Engine = typeof(Object).Assembly;
		static readonly Dictionary<Type, FieldInfo[]> s_Serialized = new Dictionary<Type, FieldInfo[]>();
		static readonly Dictionary<Type, FieldInfo[]> s_Copied = new Dictionary<Type, FieldInfo[]>();

		internal static bool IsStub(Assembly a) { return a == s_Engine || a.GetName().Name == "Plugins"; }

		static bool IsBcl(Assembly a)
		{
			string n = a.GetName().Name;
			return a == typeof(object).Assembly || n.StartsWith("System") || n.StartsWith("Microsoft") || n == "mscorlib" || n == "netstandard";
		}

		/// The engine stand-in's own object classes, whose state the engine copies itself.
		internal static bool IsCore(Type t)
		{
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
				|| t == typeof(Transform) || t == typeof(GameObject) || t == typeof(ScriptableObject);
		}

		internal static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		internal static Type ElementType(Type t) { return t.IsArray ? t.GetElementType() : IsList(t) ? t.GetGenericArguments()[0] : null; }

		internal static bool IsSerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsPointer) return false;
			Type e = ElementType(t);
			if (e != null) return (!t.IsArray || t.GetArrayRank() == 1) && ElementType(e) == null && IsSerializableType(e);
			if (t.IsArray || IsBcl(t.Assembly) || t.IsAbstract) return false;
			return t.Assembly == s_Engine || t.IsSerializable;
		}

		internal static bool IsSerialized(FieldInfo f)
		{
			return !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized
				&& (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializableType(f.FieldType);
		}

		/// The serialized fields of a type and its bases (the engine's object classes left out), base fields first.
		internal static FieldInfo[] SerializedFields(Type type)
		{
			lock (s_Serialized)
			{
				if (s_Serialized.TryGetValue(type, out FieldInfo[] found)) return found;
				var list = new List<FieldInfo>();
				for (Type t = type; t != null && !IsCore(t) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
				{
					list.InsertRange(0, Array.FindAll(t.GetFields(Flags), IsSerialized));
				}
				return s_Serialized[type] = list.ToArray();
			}
		}

		/// The fields Instantiate copies: the serialized ones, and every field (but delegates) of the engine's native types.
		internal static FieldInfo[] CopiedFields(Type type)
		{
			if (s_Copied.TryGetValue(type, out FieldInfo[] found)) return found;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && !IsCore(t) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
			{
				list.AddRange(Array.FindAll(t.GetFields(Flags), f => t.Assembly == s_Engine
					? !f.IsStatic && !f.IsLiteral && !f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType)
					: IsSerialized(f)));
			}
			return s_Copied[type] = list.ToArray();
		}

		/// What Unity's deserializer leaves in a serialized field that had no value: "", an empty array or list, a new
		/// instance of a [Serializable] class (its own fields so too); null for anything else.
		internal static object EmptyValue(Type t, int depth)
		{
			if (t == typeof(string)) return "";
			if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
			if (IsList(t)) return Activator.CreateInstance(t);
			if (depth >= 3 || t.IsValueType || typeof(Object).IsAssignableFrom(t) || !IsSerializableType(t)
				|| t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
			object o = Activator.CreateInstance(t, true);
			foreach (FieldInfo f in SerializedFields(t))
			{
				if (f.GetValue(o) == null) f.SetValue(o, EmptyValue(f.FieldType, depth + 1));
			}
			return o;
		}

		/// Reference fields that a scene's data names null: the scene leaves them unassigned, so no placeholder fills them.
		static readonly System.Runtime.CompilerServices.ConditionalWeakTable<object, HashSet<string>> s_Unassigned = new System.Runtime.CompilerServices.ConditionalWeakTable<object, HashSet<string>>();

		internal static void MarkUnassigned(object obj, string field) { lock (s_Unassigned) s_Unassigned.GetOrCreateValue(obj).Add(field); }

		/// A copy (Instantiate) keeps the original's unassigned references unassigned, as a prefab's copy keeps its nulls.
		internal static void CopyUnassigned(object src, object dst)
		{
			lock (s_Unassigned) if (s_Unassigned.TryGetValue(src, out HashSet<string> fields)) s_Unassigned.AddOrUpdate(dst, new HashSet<string>(fields));
		}

		internal static bool IsUnassigned(object obj, string field)
		{
			lock (s_Unassigned) return s_Unassigned.TryGetValue(obj, out HashSet<string> fields) && fields.Contains(field);
		}

		internal static object NewInstance(Type t)
		{
			if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return Activator.CreateInstance(t, true);
			return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
		}
	}
}
