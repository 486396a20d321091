// Stand-in for UnityEngine.SceneManagement (SceneManager, Scene, LoadSceneMode): a load asked for is carried out at the
// frame's end by the engine loop, which asks the player to build the named scene; the active scene is the last one built.
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
		public bool isLoaded { get { return name != null; } }
		public bool IsValid() { return name != null; }
		public static bool operator ==(Scene a, Scene b) { return a.name == b.name; }
		public static bool operator !=(Scene a, Scene b) { return a.name != b.name; }
		public override bool Equals(object other) { return other is Scene s && s == this; }
		public override int GetHashCode() { return name == null ? 0 : name.GetHashCode(); }
	}

	public static class SceneManager
	{
		static Scene s_Active;
		static readonly List<string> s_Names = new List<string>();   // build indices, in the order scenes are first built

		internal static void AddBuildScene(string name) { if (!s_Names.Contains(name)) s_Names.Add(name); }

		internal static void SetActive(string name)
		{
			AddBuildScene(name);
			s_Active = new Scene { name = name, buildIndex = s_Names.IndexOf(name) };
		}

		public static Scene GetActiveScene() { return s_Active; }
		public static int sceneCount { get { return s_Active.name == null ? 0 : 1; } }

		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { EngineLoop.QueueSceneLoad(sceneName, mode == LoadSceneMode.Additive); }
		public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { LoadScene(NameOf(sceneBuildIndex), mode); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return EngineLoop.QueueSceneLoad(sceneName, mode == LoadSceneMode.Additive); }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(NameOf(sceneBuildIndex)); }

		static string NameOf(int index) { return index >= 0 && index < s_Names.Count ? s_Names[index] : "#" + index; }
	}
}
