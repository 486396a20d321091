// Stand-in for UnityEngine.Resources, ScriptableObject, AssetBundle and Caching. Resources.Load asks the player's
// PrefabLoader for a prefab, reads a TextAsset from a file under EngineLoop.ResourcesPath (any extension), and answers
// art (sprites, textures, sounds, materials …) with blank placeholders named after the path; an asset bundle's assets
// are blank placeholders too, by the name asked.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	internal static class Placeholders
	{
		/// A blank asset of a type: a GameObject (with the component) built as an asset, or an empty object of that type.
		internal static Object Blank(Type type, string name)
		{
			if (type == typeof(Object)) type = typeof(Texture2D);
			if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				EngineLoop.BeginAsset();
				var go = new GameObject(name);
				Component c = type == typeof(GameObject) ? null : go.AddComponent(type);
				EngineLoop.EndAsset();
				return type == typeof(GameObject) ? go : (Object)c;
			}
			if (typeof(ScriptableObject).IsAssignableFrom(type))
			{
				ScriptableObject so = ScriptableObject.CreateInstance(type);
				so.name = name;
				return so;
			}
			var o = (Object)Serialization.NewInstance(type);
			o.name = name;
			return o;
		}

		internal static string AssetName(string path)
		{
			path = path.Replace('\\', '/');
			string n = path.Substring(path.LastIndexOf('/') + 1);
			int dot = n.LastIndexOf('.');
			return dot > 0 ? n.Substring(0, dot) : n;
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
		static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance ?? typeof(Object);
			path = (path ?? "").Replace('\\', '/').Trim('/');
			string key = type.FullName + "|" + path.ToLowerInvariant();
			if (s_Cache.TryGetValue(key, out Object cached) && cached) return cached;

			Object found = null;
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				string pkey = path.ToLowerInvariant();
				if (!s_Prefabs.TryGetValue(pkey, out GameObject prefab) || !prefab)
				{
					prefab = EngineLoop.PrefabLoader?.Invoke(path);
					if (prefab != null) s_Prefabs[pkey] = prefab;
				}
				if (prefab != null) found = type == typeof(Object) || type == typeof(GameObject) ? prefab : (Object)prefab.GetComponent(type);
				if (type != typeof(Object)) return Remember(key, found);
			}
			if (found is null && (type == typeof(Object) || typeof(TextAsset).IsAssignableFrom(type)))
			{
				string file = FindFile(path);
				if (file != null) found = new TextAsset(File.ReadAllBytes(file)) { name = Placeholders.AssetName(file) };
				if (found is null) return null;
			}
			// For any type other than Object, GameObject, a component or a text asset, a path with
			// nothing behind it still gives a blank of that type, where Unity's Resources.Load
			// gives null.
			return Remember(key, found ?? Placeholders.Blank(type, Placeholders.AssetName(path)));
		}

		static Object Remember(string key, Object o)
		{
			if (!(o is null)) s_Cache[key] = o;
			return o;
		}

		/// The file for a resource path: that path with any extension (matched without regard to case), or the exact file.
		static string FindFile(string path)
		{
			string dir = EngineLoop.ResourcesPath;
			string[] parts = path.Split('/');
			for (int i = 0; i < parts.Length; i++)
			{
				if (!Directory.Exists(dir)) return null;
				bool last = i == parts.Length - 1;
				string next = null;
				foreach (string entry in Directory.EnumerateFileSystemEntries(dir))
				{
					string n = Path.GetFileName(entry);
					if (last && File.Exists(entry) && !n.EndsWith(".meta")
						&& (string.Equals(n, parts[i], StringComparison.OrdinalIgnoreCase) || string.Equals(Placeholders.AssetName(n), parts[i], StringComparison.OrdinalIgnoreCase)))
					{
						if (n == parts[i] || Placeholders.AssetName(n) == parts[i]) return entry;
						next = next ?? entry;
					}
					else if (!last && Directory.Exists(entry) && string.Equals(n, parts[i], StringComparison.OrdinalIgnoreCase))
					{
						if (n == parts[i]) { next = entry; break; }
						next = next ?? entry;
					}
				}
				if (next == null) return null;
				if (last) return next;
				dir = next;
			}
			return null;
		}

		public static Object[] FindObjectsOfTypeAll(Type type) { return Object.FindAll(type, true, true, false); }
		public static T[] FindObjectsOfTypeAll<T>() where T : Object { return (T[])Object.FindAll(typeof(T), true, true, false); }
		/// <summary>
		/// Frees nothing and is finished at once, whereas Unity unloads the assets no longer
		/// referenced and completes asynchronously.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_Done = true }; }
		/// <summary>
		/// Does nothing in this stub; Unity unloads the asset from memory.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload) { }
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Serialization.NewInstance(type);
			// its serialized fields as Unity's serializer leaves them ("", empty lists, new [Serializable] objects)
			foreach (FieldInfo f in Serialization.SerializedFields(type))
			{
				if (f.GetValue(so) == null) f.SetValue(so, Serialization.EmptyValue(f.FieldType, 0));
			}
			foreach (string message in new[] { "Awake", "OnEnable" })
			{
				MethodInfo m = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				try { m?.Invoke(so, BindingFlags.DoNotWrapExceptions, null, null, null); }
				catch (Exception e) { Debug.LogException(e); }
			}
			return so;
		}
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}

	/// A bundle whose bytes list its asset names, one a line (none when the bytes are not text); every asset is blank.
	public class AssetBundle : Object
	{
		readonly List<string> m_Names = new List<string>();
		readonly Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>();

		internal AssetBundle(string name, byte[] bytes)
		{
			this.name = name ?? "";
			if (bytes == null || Array.IndexOf(bytes, (byte)0) >= 0) return;
			try
			{
				string text = new UTF8Encoding(false, true).GetString(bytes);
				foreach (string line in text.Split('\n'))
				{
					if (line.Trim().Length > 0) m_Names.Add(line.Trim());
				}
			}
			catch (ArgumentException) { }
		}

		public static AssetBundle LoadFromMemory(byte[] binary) { return new AssetBundle("", binary); }
		public static AssetBundle LoadFromFile(string path) { return File.Exists(path) ? new AssetBundle(Path.GetFileName(path), File.ReadAllBytes(path)) : null; }

		bool Has(string n)
		{
			return m_Names.Exists(x => string.Equals(x, n, StringComparison.OrdinalIgnoreCase) || string.Equals(Placeholders.AssetName(x), n, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>
		/// A bundle that lists no names answers true for any name, where Unity answers false for a
		/// name that is not in the bundle.
		/// </summary>
		public bool Contains(string name) { return m_Names.Count == 0 || Has(name); }
		public string[] GetAllAssetNames() { return m_Names.ToArray(); }

		public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
		public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }
		public Object LoadAsset(string name, Type type)
		{
			string key = type.FullName + "|" + name.ToLowerInvariant();
			if (m_Loaded.TryGetValue(key, out Object o) && o) return o;
			// Any name gives a blank, even one the bundle does not list, unlike Unity, which gives
			// null for an asset that is not in the bundle; a request for a plain Object gets a 2D
			// texture blank.
			return m_Loaded[key] = Placeholders.Blank(type, Placeholders.AssetName(name));
		}

		public Object[] LoadAllAssets() { return LoadAllAssets(typeof(Object)); }
		public T[] LoadAllAssets<T>() where T : Object { return Array.ConvertAll(LoadAllAssets(typeof(T)), x => (T)x); }
		public Object[] LoadAllAssets(Type type) { return m_Names.ConvertAll(n => LoadAsset(n, type)).ToArray(); }

		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
			{
				foreach (Object o in m_Loaded.Values) EngineLoop.DestroyNow(o);
			}
			m_Destroyed = true;
		}
	}

	public static class Caching
	{
		static readonly HashSet<string> s_Cached = new HashSet<string>();
		public static bool ready { get { return true; } }
		public static bool enabled { get; set; } = true;
		public static bool CleanCache() { s_Cached.Clear(); return true; }
		/// <summary>
		/// Only versions marked in this run count, and nothing survives a restart, unlike Unity's
		/// cache on disk.
		/// </summary>
		public static bool IsVersionCached(string url, int version) { return s_Cached.Contains(url + "#" + version); }
		internal static void MarkCached(string url, int version) { s_Cached.Add(url + "#" + version); }
	}
}
