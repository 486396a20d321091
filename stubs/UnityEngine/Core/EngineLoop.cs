// Stand-in for Unity's player loop (no Unity class of its own; the hooks the player uses): scenes and prefab assets built
// whole before their Awake/OnEnable, placeholders for the references a scene file would have set, one Frame in Unity's
// order (Start, FixedUpdate, 2D contacts, Update, coroutines, Invoke, LateUpdate, end of frame, Destroy, scene load), pause and quit.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		public static float FixedStep = 1f / 30f;
		public static Func<string, bool> SceneLoader;
		public static Func<string, GameObject> PrefabLoader;
		/// <summary>Set by the player: the build's scenes in build-index order (Application.LoadLevel(int)).</summary>
		public static IEnumerable<string> BuildScenes { set { foreach (string name in value) SceneManagement.SceneManager.AddBuildScene(name); } }
		public static string ResourcesPath = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
		public static int FrameCount;
		public static bool QuitRequested;
		public static Action<string> LogHandler = Console.WriteLine;

		// ---- registries ----
		static readonly List<GameObject> s_GameObjects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();

		/// Objects and components made between a Begin and its End (a scene, an asset, or the copy an Instantiate makes).
		class Build
		{
			public bool asset;
			public string scene;
			public bool additive;
			public readonly List<GameObject> objects = new List<GameObject>();
			public readonly List<Component> components = new List<Component>();
		}
		static readonly Stack<Build> s_Builds = new Stack<Build>();
		static bool s_FirstSceneDone;

		internal static IEnumerable<GameObject> AllGameObjects()
		{
			for (int i = 0; i < s_GameObjects.Count; i++)
			{
				if (!s_GameObjects[i].m_Destroyed) yield return s_GameObjects[i];
			}
		}

		/// All live GameObjects of the scenes (not assets, not destroyed).
		public static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject go in AllGameObjects())
			{
				if (!go.m_IsAsset) yield return go;
			}
		}

		internal static void RegisterGameObject(GameObject go)
		{
			s_GameObjects.Add(go);
			if (s_Builds.Count == 0) return;
			Build b = s_Builds.Peek();
			go.m_Loading = true;
			go.m_IsAsset = b.asset;
			b.objects.Add(go);
		}

		internal static void RegisterComponent(Component c)
		{
			GameObject go = c.m_GameObject;
			if (c is MonoBehaviour mb && !go.m_IsAsset) s_Behaviours.Add(mb);
			if (go.m_Loading)
			{
				if (s_Builds.Count > 0) s_Builds.Peek().components.Add(c);
			}
			else if (c is MonoBehaviour m && !go.m_IsAsset && go.activeInHierarchy)
			{
				Wake(m);
			}
		}

		// ---- building scenes and assets ----
		public static void BeginScene(string name) { s_Builds.Push(new Build { scene = name, additive = s_LoadingAdditive }); }

		public static void EndScene()
		{
			Build b = s_Builds.Peek();
			foreach (Component c in b.components.ToArray()) FillPlaceholders(c, 0);
			s_Builds.Pop();
			foreach (GameObject go in b.objects) go.m_Loading = false;
			bool first = !s_FirstSceneDone;
			s_FirstSceneDone = true;
			if (!b.additive) SceneManagement.SceneManager.SetActive(b.scene);
			if (first) RunInitializers(RuntimeInitializeLoadType.BeforeSceneLoad);
			foreach (Component c in b.components)
			{
				if (c is MonoBehaviour mb && !mb.m_Destroyed && !mb.m_GameObject.m_Loading) Wake(mb);
			}
			if (first) RunInitializers(RuntimeInitializeLoadType.AfterSceneLoad);
		}

		public static void BeginAsset() { s_Builds.Push(new Build { asset = true }); }

		public static void EndAsset()
		{
			Build b = s_Builds.Peek();
			foreach (Component c in b.components.ToArray()) FillPlaceholders(c, 0);
			s_Builds.Pop();
			foreach (GameObject go in b.objects) go.m_Loading = false;
		}

		/// Instantiate builds its copy inside this, so no Awake runs on a half-made copy; Awake/OnEnable come after.
		internal static void BeginCopy() { s_Builds.Push(new Build { asset = s_Builds.Count > 0 && s_Builds.Peek().asset }); }

		internal static void EndCopy()
		{
			Build b = s_Builds.Pop();
			if (s_Builds.Count > 0)
			{
				s_Builds.Peek().objects.AddRange(b.objects);
				s_Builds.Peek().components.AddRange(b.components);
				return;
			}
			foreach (GameObject go in b.objects) go.m_Loading = false;
		}

		internal static void WakeCopy(GameObject root)
		{
			if (!root.m_Loading && !root.m_IsAsset && root.activeInHierarchy) ActiveChanged(root, true);
		}

		static void RunInitializers(RuntimeInitializeLoadType when)
		{
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (!Array.Exists(asm.GetReferencedAssemblies(), n => n.Name == "UnityEngine")) continue;
				Type[] types;
				try { types = asm.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = Array.FindAll(e.Types, t => t != null); }
				foreach (Type t in types)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						var a = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
						if (a == null || a.loadType != when || m.GetParameters().Length != 0) continue;
						try { m.Invoke(null, BindingFlags.DoNotWrapExceptions, null, null, null); }
						catch (Exception ex) { Debug.LogException(ex); }
					}
				}
			}
		}

		// ---- placeholders ----
		public static void FillPlaceholders(Component c) { FillPlaceholders(c, 0); }

		/// <summary>
		/// Unity leaves a reference field that the scene does not set as null. This stub fills it
		/// in one of three ways, tried in order: a component of the same object or of its nearest
		/// parent; failing that, the one matching behaviour on a scene root; failing that, a new
		/// child object that carries a new component, whose own fields are filled in turn, up to
		/// three levels deep.
		/// </summary>
		static void FillPlaceholders(Component c, int depth)
		{
			if (c is null || c.m_Destroyed) return;
			foreach (FieldInfo f in Serialization.SerializedFields(c.GetType()))
			{
				Type ft = f.FieldType;
				object v = f.GetValue(c);
				if (typeof(GameObject) == ft || typeof(Component).IsAssignableFrom(ft))
				{
					// a reference to a destroyed object (a prefab's copy naming the last scene's manager) is one the scene left unset
					if ((v is Object o ? (bool)o : v != null) || Serialization.IsUnassigned(c, f.Name) || !Placeholder(f, ft, depth)) continue;
					// a MessageWindow whose scene leaves its window unset opens and closes its own object (MessageWindow.openFlag)
					f.SetValue(c, c.GetType().Name == "MessageWindow" && f.Name == "window" ? c.m_GameObject : NewPlaceholder(c, ft, f.Name, depth, true));
				}
				else if (v == null)
				{
					f.SetValue(c, Serialization.EmptyValue(ft, 0));
				}
				else if (v is System.Collections.IList slots && Placeholder(f, Serialization.ElementType(ft), depth))
				{
					// a list the scene data gave with empty slots (null): a blank child in each, as the scene's own
					for (int i = 0; i < slots.Count; i++)
					{
						if (slots[i] == null) slots[i] = NewPlaceholder(c, Serialization.ElementType(ft), f.Name + i, depth, false);
					}
				}
			}
		}

		static bool Placeholder(FieldInfo f, Type ft, int depth)
		{
			return ft != null && (typeof(GameObject) == ft || typeof(Component).IsAssignableFrom(ft)) && depth < 3 && !Serialization.IsStub(f.DeclaringType.Assembly)
				&& !ft.IsAbstract && ft != typeof(Component) && ft != typeof(Behaviour) && ft != typeof(MonoBehaviour);
		}

		static Object NewPlaceholder(Component c, Type ft, string name, int depth, bool single)
		{
			Object found = null;
			// a component of the same object or of the nearest parent: the reference a scene or prefab file sets to its owner
			for (Transform t = c.m_GameObject.m_Transform; single && found is null && t != null && typeof(Component).IsAssignableFrom(ft) && ft != typeof(Transform); t = t.m_Parent)
			{
				Component own = t.m_GameObject.GetComponent(ft);
				if (!ReferenceEquals(own, c)) found = own;
			}
			if (found is null && single && typeof(MonoBehaviour).IsAssignableFrom(ft) && !Serialization.IsStub(ft.Assembly))
			{
				found = SingleInstance(ft);
				// an asset that takes a scene's manager is that scene's: built again for the next scene (RunSceneLoads)
				if (!(found is null) && c.m_GameObject.m_IsAsset) s_SceneBoundAssets.Add(c.m_GameObject.m_Transform.root.m_GameObject);
			}
			if (found is null)
			{
				var child = new GameObject(name);
				child.m_Transform.SetParent(c.transform, false);
				if (ft == typeof(GameObject)) found = child;
				else if (ft == typeof(Transform)) found = child.m_Transform;
				else
				{
					Component nc = child.AddComponent(ft);
					found = nc;
					FillPlaceholders(nc, depth + 1);
				}
			}
			return found;
		}

		static readonly List<GameObject> s_SceneBoundAssets = new List<GameObject>();

		static Object SingleInstance(Type type)
		{
			Object found = null;
			foreach (GameObject go in AllGameObjects())
			{
				// only a scene's root objects (its managers): a blank placeholder made for one field is no one else's
				if (go.m_IsAsset || go.m_Transform.m_Parent != null) continue;
				foreach (Component c in go.m_Components)
				{
					if (!type.IsInstanceOfType(c)) continue;
					// With two or more matching root behaviours there is no single manager, so
					// null is returned and the caller falls back to a new child placeholder.
					if (!(found is null)) return null;
					found = c;
				}
			}
			return found;
		}

		// ---- lifecycle ----
		static bool Live(MonoBehaviour mb) { return !mb.m_Destroyed && !mb.m_GameObject.m_IsAsset && !mb.m_GameObject.m_Loading; }

		/// Awake (once) and OnEnable, on an object that is active.
		internal static void Wake(MonoBehaviour mb)
		{
			if (!Live(mb) || !mb.m_GameObject.activeInHierarchy) return;
			if (!mb.m_Awoken)
			{
				mb.m_Awoken = true;
				Messages.Call(mb, "Awake");
				if (!Live(mb) || !mb.m_GameObject.activeInHierarchy) return;
			}
			if (mb.m_Enabled && !mb.m_EnableCalled)
			{
				mb.m_EnableCalled = true;
				Messages.Call(mb, "OnEnable");
			}
		}

		static void Disable(MonoBehaviour mb)
		{
			if (!mb.m_EnableCalled) return;
			mb.m_EnableCalled = false;
			Messages.Call(mb, "OnDisable");
		}

		static List<MonoBehaviour> BehavioursIn(GameObject root)
		{
			var list = new List<MonoBehaviour>();
			var stack = new List<GameObject> { root };
			for (int i = 0; i < stack.Count; i++)
			{
				foreach (Component c in stack[i].m_Components)
				{
					if (c is MonoBehaviour mb) list.Add(mb);
				}
				foreach (Transform t in stack[i].m_Transform.m_Children) stack.Add(t.m_GameObject);
			}
			return list;
		}

		internal static void ActiveChanged(GameObject root, bool active)
		{
			if (root.m_IsAsset || root.m_Loading) return;
			foreach (MonoBehaviour mb in BehavioursIn(root))
			{
				if (active) Wake(mb);
				else if (!mb.m_GameObject.activeInHierarchy)
				{
					Disable(mb);
					Coroutines.Stop(mb, c => true);
				}
			}
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (!Live(mb) || !mb.m_Awoken) return;
			if (mb.m_Enabled) Wake(mb);
			else Disable(mb);
		}

		// ---- destroy ----
		static readonly List<KeyValuePair<Object, float>> s_ToDestroy = new List<KeyValuePair<Object, float>>();

		internal static void QueueDestroy(Object obj, float delay) { s_ToDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay)); }

		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.m_Destroyed) return;
			if (obj is Transform t)
			{
				Debug.LogError("Can't destroy Transform component of '" + t.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
				return;
			}
			if (obj is GameObject root)
			{
				List<MonoBehaviour> list = BehavioursIn(root);
				foreach (MonoBehaviour mb in list) if (Live(mb)) Disable(mb);
				foreach (MonoBehaviour mb in list) if (Live(mb) && mb.m_Awoken) Messages.Call(mb, "OnDestroy");
				root.m_Transform.m_Parent?.m_Children.Remove(root.m_Transform);
				root.m_Transform.m_Parent = null;
				var stack = new List<GameObject> { root };
				for (int i = 0; i < stack.Count; i++)
				{
					stack[i].m_Destroyed = true;
					foreach (Component c in stack[i].m_Components) c.m_Destroyed = true;
					foreach (Transform ch in stack[i].m_Transform.m_Children) stack.Add(ch.m_GameObject);
				}
			}
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb && Live(mb))
				{
					Disable(mb);
					if (mb.m_Awoken) Messages.Call(mb, "OnDestroy");
				}
				c.m_GameObject?.m_Components.Remove(c);
				c.m_Destroyed = true;
			}
			else
			{
				obj.m_Destroyed = true;
			}
		}

		static void RunDestroys()
		{
			for (int i = 0; i < s_ToDestroy.Count; i++)
			{
				if (s_ToDestroy[i].Value > Time.time) continue;
				Object o = s_ToDestroy[i].Key;
				s_ToDestroy.RemoveAt(i--);
				DestroyNow(o);
			}
			s_GameObjects.RemoveAll(g => g.m_Destroyed);
			s_Behaviours.RemoveAll(b => b.m_Destroyed);
		}

		// ---- scene loads ----
		class SceneLoad { public string name; public bool additive; public AsyncOperation op; }
		static readonly List<SceneLoad> s_SceneLoads = new List<SceneLoad>();
		static bool s_LoadingAdditive;

		internal static AsyncOperation QueueSceneLoad(string name, bool additive)
		{
			var load = new SceneLoad { name = name, additive = additive, op = new AsyncOperation() };
			s_SceneLoads.Add(load);
			return load.op;
		}

		static void RunSceneLoads()
		{
			while (s_SceneLoads.Count > 0)
			{
				SceneLoad load = s_SceneLoads[0];
				s_SceneLoads.RemoveAt(0);
				if (!load.additive)
				{
					foreach (GameObject go in s_GameObjects.ToArray())
					{
						if (!go.m_Destroyed && !go.m_IsAsset && go.m_Transform.m_Parent == null && !go.m_DontDestroy) DestroyNow(go);
					}
					foreach (GameObject asset in s_SceneBoundAssets) DestroyNow(asset);
					s_SceneBoundAssets.Clear();
					s_GameObjects.RemoveAll(g => g.m_Destroyed);
					s_Behaviours.RemoveAll(b => b.m_Destroyed);
				}
				s_LoadingAdditive = load.additive;
				bool ok = false;
				try { ok = SceneLoader != null && SceneLoader(load.name); }
				catch (Exception ex) { Debug.LogException(ex); }
				finally { s_LoadingAdditive = false; }
				if (!ok) Debug.LogError("Scene '" + load.name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
				load.op.m_Done = true;
			}
		}

		// ---- the frame ----
		public static void Frame()
		{
			FrameCount++;
			Time.Advance(FixedStep);

			// Start, for those enabled before their first Update (again for ones that a Start made).
			for (int pass = 0; pass < 10; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				{
					if (mb.m_Started || !mb.m_Awoken || !mb.m_Enabled || !Live(mb) || !mb.m_GameObject.activeInHierarchy) continue;
					mb.m_Started = true;
					any = true;
					Messages.Call(mb, "Start");
				}
				if (!any) break;
			}

			// Each frame runs exactly one FixedUpdate. Unity runs as many FixedUpdate steps as the
			// elapsed time calls for, which may be zero or several.
			Update("FixedUpdate");
			Physics2D.Contacts();
			Update("Update");
			WWW.WaitForAll(15f);
			Coroutines.Resume(false);
			Invokes.Run();
			Update("LateUpdate");
			Coroutines.Resume(true);
			RunDestroys();
			RunSceneLoads();
			Input.EndFrame();
		}

		static void Update(string message)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				if (mb.m_Started && mb.m_Enabled && Live(mb) && mb.m_GameObject.activeInHierarchy) Messages.Call(mb, message);
			}
		}

		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				if (Live(mb)) Messages.Call(mb, "OnApplicationPause", paused);
			}
		}

		public static void Quit()
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				if (Live(mb)) Messages.Call(mb, "OnApplicationQuit");
			}
		}

		internal static void Log(string line)
		{
			(LogHandler ?? Console.WriteLine)(line);
		}
	}
}
