// Stand-in for UnityEngine.JsonUtility (with System.Text.Json): the fields Unity's serializer keeps (public or
// [SerializeField]), nested [Serializable] objects, arrays and lists. A reference to an asset given as a string is the
// asset of that Resources path (how the player's scene data files name a TextAsset); one given as null is left unassigned;
// one given as an object is the data's own child object (a prefab's copy, or a new one with those values), or as
// {"ref": "Type"} the component of that type on the object, its parents or else in the scene (for a GameObject, its object),
// or one on the scene's object of that name; with "field": name, what that component holds in that field.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class JsonUtility
	{
		public static string ToJson(object obj) { return ToJson(obj, false); }
		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null) return "";
			var ms = new MemoryStream();
			using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = prettyPrint, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
			{
				WriteObject(w, obj, 0);
			}
			return Encoding.UTF8.GetString(ms.ToArray());
		}

		public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json)) return null;
			if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
			object obj = Serialization.NewInstance(type);
			using (JsonDocument doc = JsonDocument.Parse(json))
			{
				ReadObject(doc.RootElement, obj);
			}
			return obj;
		}

		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			if (string.IsNullOrEmpty(json) || objectToOverwrite == null) return;
			Component owner = s_Owner;
			s_Owner = objectToOverwrite as Component;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
				{
					ReadObject(doc.RootElement, objectToOverwrite);
					// "m_Enabled": false, the component's own check box as Unity's scene file keeps it (no Start, no Update)
					if (objectToOverwrite is Behaviour b && IsFalse(doc.RootElement, "m_Enabled")) b.enabled = false;
					// "m_IsActive": false, its object's own flag (a window laid inactive: its Awake, OnEnable and Start come when it opens)
					if (objectToOverwrite is Component oc && IsFalse(doc.RootElement, "m_IsActive")) oc.gameObject.SetActive(false);
					// "m_LocalPosition": {x, y, z}, its object's place under its parent as Unity's scene file keeps it (a town's floor)
					if (objectToOverwrite is Component pc && doc.RootElement.ValueKind == JsonValueKind.Object && doc.RootElement.TryGetProperty("m_LocalPosition", out JsonElement p)
						&& ReadValue(p, typeof(Vector3), null, out object v)) pc.transform.localPosition = (Vector3)v;
				}
			}
			finally { s_Owner = owner; }
		}

		/// A flag of Unity's own that the data sets to false ("m_Enabled", "m_IsActive").
		static bool IsFalse(JsonElement e, string flag)
		{
			return e.ValueKind == JsonValueKind.Object && e.TryGetProperty(flag, out JsonElement value) && value.ValueKind == JsonValueKind.False;
		}

		/// The component whose values a data file gives: the objects it holds as its own ({...} for a reference) are its children.
		[ThreadStatic] static Component s_Owner;

		/// A reference a scene data file gives as an object: the scene's own child, a copy of a prefab ({"prefab": path}) or a
		/// new object with the component, then the object's other values as that component's fields.
		static Object SceneChild(JsonElement e, Type type)
		{
			GameObject go;
			if (e.TryGetProperty("prefab", out JsonElement path))
			{
				Object prefab = Resources.Load(path.GetString(), typeof(GameObject));
				if (prefab == null) return null;
				go = (GameObject)Object.Instantiate(prefab, s_Owner.transform);
			}
			else
			{
				go = new GameObject(type.Name);
				go.transform.SetParent(s_Owner.transform, false);
				if (typeof(Component).IsAssignableFrom(type) && type != typeof(Transform)) go.AddComponent(type);
			}
			// "m_IsActive": false, the object's own flag as Unity's scene file keeps it (a check mark hidden until chosen)
			if (IsFalse(e, "m_IsActive")) go.SetActive(false);
			if (type == typeof(GameObject)) return go;
			Component c = go.GetComponent(type);
			if (c == null) return null;
			Component owner = s_Owner;
			s_Owner = c;
			try { ReadObject(e, c); }
			finally { s_Owner = owner; }
			return c;
		}

		/// A reference a scene data file gives as {"ref": "Type"}: the component of that type (its name or full name) on the
		/// owner's object or its nearest parent, else the scene's one (how a bar's onChange names the window that handles it);
		/// or a component on the scene's object of that name (a root the player names, as a button).
		static Object SceneRef(string name, Type type)
		{
			Func<Component, bool> named = x => x != null && type.IsInstanceOfType(x) && (x.GetType().Name == name || x.GetType().FullName == name || x.gameObject.name == name);
			for (Transform t = s_Owner.transform; t != null; t = t.parent)
			{
				foreach (Component c in t.gameObject.GetComponents<Component>()) if (named(c)) return c;
			}
			foreach (GameObject go in EngineLoop.SceneObjects())
			{
				foreach (Component c in go.GetComponents<Component>()) if (named(c)) return c;
			}
			return null;
		}

		// ---- writing ----
		static void WriteObject(Utf8JsonWriter w, object obj, int depth)
		{
			w.WriteStartObject();
			foreach (FieldInfo f in Serialization.SerializedFields(obj.GetType()))
			{
				w.WritePropertyName(f.Name);
				WriteValue(w, f.GetValue(obj), f.FieldType, depth);
			}
			w.WriteEndObject();
		}

		static void WriteValue(Utf8JsonWriter w, object v, Type type, int depth)
		{
			if (typeof(Object).IsAssignableFrom(type))
			{
				w.WriteStartObject();
				w.WriteNumber("instanceID", v is Object o && o ? o.GetInstanceID() : 0);
				w.WriteEndObject();
				return;
			}
			switch (v)
			{
				case null:
					if (type == typeof(string)) w.WriteStringValue("");
					else if (Serialization.ElementType(type) != null) { w.WriteStartArray(); w.WriteEndArray(); }
					else if (depth < 7 && !type.IsAbstract && Serialization.IsSerializableType(type)) WriteObject(w, Serialization.NewInstance(type), depth + 1);
					else w.WriteNullValue();
					return;
				case string s: w.WriteStringValue(s); return;
				case bool b: w.WriteBooleanValue(b); return;
				case Enum e: w.WriteNumberValue(Convert.ToInt64(e)); return;
				case float f: w.WriteNumberValue(f); return;
				case double d: w.WriteNumberValue(d); return;
				case decimal m: w.WriteNumberValue(m); return;
				case char c: w.WriteNumberValue(c); return;
				case ulong u: w.WriteNumberValue(u); return;
			}
			if (type.IsPrimitive) { w.WriteNumberValue(Convert.ToInt64(v)); return; }
			Type e2 = Serialization.ElementType(type);
			if (e2 != null)
			{
				w.WriteStartArray();
				foreach (object x in (IEnumerable)v) WriteValue(w, x, e2, depth + 1);
				w.WriteEndArray();
				return;
			}
			if (depth < 7) WriteObject(w, v, depth + 1);
			else w.WriteNullValue();
		}

		// ---- reading ----
		static void ReadObject(JsonElement e, object obj)
		{
			if (e.ValueKind != JsonValueKind.Object) return;
			foreach (FieldInfo f in Serialization.SerializedFields(obj.GetType()))
			{
				if (!e.TryGetProperty(f.Name, out JsonElement v)) continue;
				if (v.ValueKind == JsonValueKind.Null && typeof(Object).IsAssignableFrom(f.FieldType))
				{
					// a reference named null is left unassigned (a scene data file: no placeholder either)
					f.SetValue(obj, null);
					Serialization.MarkUnassigned(obj, f.Name);
					continue;
				}
				if (ReadValue(v, f.FieldType, f.GetValue(obj), out object value)) f.SetValue(obj, value);
			}
		}

		static bool ReadValue(JsonElement e, Type type, object current, out object value)
		{
			value = null;
			try
			{
				if (typeof(Object).IsAssignableFrom(type))
				{
					if (e.ValueKind == JsonValueKind.String) { value = Resources.Load(e.GetString(), type); return true; }
					if (e.ValueKind == JsonValueKind.Object && s_Owner != null && e.TryGetProperty("ref", out JsonElement name)
						&& (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)))
					{
						// {"ref": "Type", "field": name}: what that script holds in its field (a window that two managers open; for a
						// GameObject field, its object), or a path of fields ("confirmationWindow.textMesh": a label in a window of its own)
						if (e.TryGetProperty("field", out JsonElement field))
						{
							value = SceneRef(name.GetString(), typeof(MonoBehaviour)) as Component;
							foreach (string part in field.GetString().Split('.'))
							{
								FieldInfo held = value == null ? null : Array.Find(Serialization.SerializedFields(value.GetType()), f => f.Name == part);
								value = held?.GetValue(value);
							}
							if (type == typeof(GameObject) && value is Component heldComponent) value = heldComponent.gameObject;
							return value is Object o && o && type.IsInstanceOfType(value);
						}
						// for a GameObject field, the object that component is on
						value = type == typeof(GameObject) ? (SceneRef(name.GetString(), typeof(Component)) as Component)?.gameObject : SceneRef(name.GetString(), type);
						return value != null;
					}
					if (e.ValueKind == JsonValueKind.Object && s_Owner != null && !e.TryGetProperty("instanceID", out _)
						&& (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))) { value = SceneChild(e, type); return value != null; }
					return false;
				}
				if (type == typeof(string))
				{
					if (e.ValueKind == JsonValueKind.Null) return false;
					value = e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
					return true;
				}
				if (type == typeof(bool))
				{
					value = e.ValueKind == JsonValueKind.True || (e.ValueKind == JsonValueKind.Number && e.GetDouble() != 0);
					return e.ValueKind != JsonValueKind.Null;
				}
				if (type.IsEnum)
				{
					value = e.ValueKind == JsonValueKind.String ? Enum.Parse(type, e.GetString(), true) : Enum.ToObject(type, e.GetInt64());
					return true;
				}
				if (type.IsPrimitive || type == typeof(decimal))
				{
					if (e.ValueKind != JsonValueKind.Number) return false;
					value = type == typeof(float) || type == typeof(double) || type == typeof(decimal)
						? Convert.ChangeType(e.GetDouble(), type) : Convert.ChangeType(e.TryGetInt64(out long n) ? n : (long)e.GetDouble(), type);
					return true;
				}
				Type et = Serialization.ElementType(type);
				if (et != null)
				{
					if (e.ValueKind != JsonValueKind.Array) return false;
					var items = new System.Collections.Generic.List<object>();
					foreach (JsonElement x in e.EnumerateArray())
					{
						items.Add(ReadValue(x, et, null, out object item) ? item : (et.IsValueType ? Activator.CreateInstance(et) : null));
					}
					if (type.IsArray)
					{
						Array a = Array.CreateInstance(et, items.Count);
						for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
						value = a;
					}
					else
					{
						var list = (IList)Activator.CreateInstance(type);
						foreach (object x in items) list.Add(x);
						value = list;
					}
					return true;
				}
				if (e.ValueKind != JsonValueKind.Object) return false;
				object target = current ?? Serialization.NewInstance(type);
				ReadObject(e, target);   // a boxed struct is changed in place
				value = target;
				return true;
			}
			catch (Exception ex) when (ex is FormatException || ex is InvalidOperationException || ex is OverflowException || ex is ArgumentException)
			{
				throw new ArgumentException("JSON parse error: " + ex.Message, ex);
			}
		}
	}
}
