// The start: does the engine's part and no more. It builds the Start scene and each scene the game loads from a table
// of that scene's root components (and the scene's data file, src/Resources/Scenes/<name>.json), runs the player loop,
// and takes input as a person gives it, as lines of a script.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Player
{
	public static class Player
	{
		/// <summary>
		/// Each scene's root objects: one entry a root GameObject, its components joined by '+'.
		/// </summary>
		public static readonly Dictionary<string, string[]> Scenes = new Dictionary<string, string[]>
		{
			{ "Start", new[] { "StartManager", "SaveData+MainManager+ORMAccess+Cross.Android.Ad.AdManager+TapjoyUnity.Internal.TapjoyUnityInit+TapjoyPlacement+Cross.Android.AlertDialog", "ORMAccessMst", "ORMAccessDeviceId", "SceneManager2",
				"ObveZa.MonoBehaviour.WWW.Json.JsonManager", "Cross.JsonManager" } },
			{ "AssetBundleLoad", new[] { "ResourcesManager", "AssetBundleLoadManager" } },
			{ "Babyroom", new[] { "ResourcesManager", "BabyroomManager", "BabyroomBaitButton", "Cross.JsonManager" } },
			{ "Title", new[] { "ResourcesManager", "TitleManager", "AccountCooperationWindow" } },
			{ "Cage", new[] { "TouchMove", "DailyMissionManager", "RouletteManager", "CityMissionManager", "AnimalSelectWindow", "InitialAnimalWindow", "HelpManager", "CatInfoWindow",
				"CageManager", "CatManager", "CageWindowManager", "CityHeader", "CityFooter", "CityTutorial",
				"FriendManager", "PostManager", "VisitHeader", "GiftWinodw", "NewsManager", "SendStampManager", "StampShopWindow", "ExhibitionSaleManager", "CommentInputWindow", "DeviceChangeCode",
				"TVManager", "TapjoyShowOfferButton", "TweetButtonCustom", "InviteShareButton", "ScreenShotButton", "AlbumManager", "Setting", "Cross.Android.AndroidButtonDialogQuitCustom",
				"CoinShop", "DiamondShop", "BuyDiamondWindow", "SaleManager", "Cross.JsonManager", "ResourcesManager" } },
			{ "Showroom", new[] { "ShowroomManager", "CreateShowroomFurniture", "Cross.JsonManager", "ResourcesManager" } },
		};

		/// <summary>
		/// Prefabs that the game loads by path and looks into: their root components.
		/// </summary>
		public static readonly Dictionary<string, string[]> Prefabs = new Dictionary<string, string[]>
		{
			{ "Database/MasterDB", new[] { "SimpleSQL.SimpleSQLManager" } },
			{ "Database/UserDB", new[] { "SimpleSQL.SimpleSQLManager" } },
			{ "Database/DeviceDB", new[] { "SimpleSQL.SimpleSQLManager" } },
			{ "Stamp/Stamp_1", new[] { "UISprite" } },
			{ "Stamp/Stamp_2", new[] { "UISprite" } },
		};

		static readonly Assembly[] assemblies = { typeof(SaveData).Assembly, typeof(SimpleSQL.SimpleSQLManager).Assembly };

		public static Type FindType(string name)
		{
			return assemblies.Select(a => a.GetType(name)).FirstOrDefault(t => t != null)
				?? assemblies.SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t))
				?? assemblies.SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == name);
		}

		/// <summary>Builds the named scene whole: its objects, their data, then Awake and OnEnable (EngineLoop.EndScene).</summary>
		public static bool BuildScene(string name)
		{
			string[] roots;
			if (!Scenes.TryGetValue(name, out roots))
			{
				Debug.LogError("The player has no scene named " + name);
				return false;
			}
			EngineLoop.BeginScene(name);
			var built = Build(roots);
			ApplyData("Scenes/" + name, built);
			EngineLoop.EndScene();
			return true;
		}

		/// <summary>Builds a prefab that the game loads by path, as an asset.</summary>
		public static GameObject BuildPrefab(string path)
		{
			string[] roots;
			if (!Prefabs.TryGetValue(path, out roots)) return null;
			EngineLoop.BeginAsset();
			var built = Build(roots);
			ApplyData("Prefabs/" + path, built);
			EngineLoop.EndAsset();
			return built.Values.First().gameObject;
		}

		static Dictionary<string, Component> Build(string[] roots)
		{
			var built = new Dictionary<string, Component>();
			foreach (var root in roots)
			{
				string[] names = root.Split('+');
				var go = new GameObject(names[0].Substring(names[0].LastIndexOf('.') + 1));
				foreach (var typeName in names)
				{
					Type type = FindType(typeName);
					if (type == null) { Debug.LogError("The player finds no component " + typeName); continue; }
					built[type.Name] = go.AddComponent(type);
				}
			}
			return built;
		}

		/// <summary>The values a scene would hold: {"Type": {fields}} applied with JsonUtility.FromJsonOverwrite.</summary>
		static void ApplyData(string file, Dictionary<string, Component> built)
		{
			string path = Path.Combine(EngineLoop.ResourcesPath, file + ".json");
			if (!File.Exists(path)) return;
			var doc = System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(path)).AsObject();
			foreach (var entry in doc)
			{
				Component c;
				if (built.TryGetValue(entry.Key, out c)) JsonUtility.FromJsonOverwrite(entry.Value.ToJsonString(), c);
				else Debug.LogError("No root component " + entry.Key + " for " + file);
			}
		}

		/// <summary>The live instance of a component named in a script (active ones first).</summary>
		public static Component Find(string typeName)
		{
			Type type = FindType(typeName);
			if (type == null) return null;
			var all = EngineLoop.SceneObjects().SelectMany(go => go.GetComponents(type)).ToList();
			return all.FirstOrDefault(c => c.gameObject.activeInHierarchy) ?? all.FirstOrDefault();
		}

		/// <summary>Runs one line of a script; false when the script asks to end.</summary>
		public static bool Run(string line, TextWriter output)
		{
			string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) return true;
			switch (words[0])
			{
				case "frames":
					int n = words.Length > 1 ? int.Parse(words[1]) : 1;
					for (int i = 0; i < n && !EngineLoop.QuitRequested; i++) EngineLoop.Frame();
					break;
				case "until":
					// until <scene> [max frames]: runs frames until the scene is the active one.
					int max = words.Length > 2 ? int.Parse(words[2]) : 2000;
					for (int i = 0; i < max && UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != words[1] && !EngineLoop.QuitRequested; i++) EngineLoop.Frame();
					output.WriteLine("scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
					break;
				case "tap":
					Tap(words[1], words.Length > 2 ? words[2].Split(' ', StringSplitOptions.RemoveEmptyEntries) : new string[0], output);
					EngineLoop.Frame();
					break;
				case "show":
					output.WriteLine(words[1] + " = " + Show(words[1]));
					break;
				case "type":
					// type Component.member… [text]: what a person types into the input field (UIInput) that the path reaches.
					if (Show(words[1]) is UIInput input) input.value = words.Length > 2 ? words[2] : "";
					else output.WriteLine("type: no input " + words[1]);
					EngineLoop.Frame();
					break;
				case "key":
					Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
					EngineLoop.Frame();
					break;
				case "labels":
					foreach (var go in EngineLoop.SceneObjects())
						foreach (var label in go.GetComponents<UILabel>())
							if (go.activeInHierarchy && !string.IsNullOrEmpty(label.text)) output.WriteLine("label " + PathOf(go.transform) + ": " + label.text);
					break;
				case "scene":
					output.WriteLine("scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
					break;
				case "pause":
					EngineLoop.Pause(true);
					break;
				case "resume":
					EngineLoop.Pause(false);
					break;
				case "quit":
					EngineLoop.Quit();
					return false;
				default:
					output.WriteLine("unknown command: " + line);
					break;
			}
			return !EngineLoop.QuitRequested;
		}

		const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;

		/// <summary>tap Component.Method [args]: the message an NGUI button sends to the scene's instance.</summary>
		static void Tap(string target, string[] words, TextWriter output)
		{
			int dot = target.LastIndexOf('.');
			Component c = Find(target.Substring(0, dot));
			if (c == null) { output.WriteLine("tap: no " + target.Substring(0, dot) + " in the scene"); return; }
			string name = target.Substring(dot + 1);
			var method = c.GetType().GetMethods(Members).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == words.Length);
			if (method == null) { output.WriteLine("tap: no method " + target); return; }
			var parameters = method.GetParameters();
			method.Invoke(c, words.Select((w, i) => Convert(w, parameters[i].ParameterType)).ToArray());
		}

		/// <summary>show Component.member[.member…]: a value of the scene's instance (or a static one), as the game holds it.</summary>
		static object Show(string path)
		{
			string[] names = path.Split('.');
			object value = Find(names[0]);
			Type type = value == null ? FindType(names[0]) : value.GetType();
			if (type == null) return "(no " + names[0] + ")";
			foreach (var name in names.Skip(1))
			{
				if (type == null) return null;
				var field = type.GetField(name, Members);
				var property = field == null ? type.GetProperty(name, Members) : null;
				if (field == null && property == null) return "(no member " + name + ")";
				value = field != null ? field.GetValue(value) : property.GetValue(value);
				type = value?.GetType();
			}
			return value is System.Collections.IEnumerable list && !(value is string) ? "[" + string.Join(", ", list.Cast<object>()) + "]" : value;
		}

		static object Convert(string text, Type type)
		{
			if (type.IsEnum) return Enum.Parse(type, text);
			if (type == typeof(GameObject)) return Find(text)?.gameObject;
			if (typeof(Component).IsAssignableFrom(type)) return Find(text);
			return System.Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
		}

		static string PathOf(Transform t)
		{
			return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
		}
	}
}
