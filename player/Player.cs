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
		/// Each scene's root objects: one entry a root GameObject, its components joined by '+'; "Name=Type" names a root
		/// that is one of several of a type (a button, a palette): its data and taps go by that name.
		/// </summary>
		public static readonly Dictionary<string, string[]> Scenes = new Dictionary<string, string[]>
		{
			{ "Permission", new[] { "JALNEDOR.PermissionControllerExtentions" } },
			{ "Start", new[] { "StartManager", "SaveData+MainManager+ORMAccess+Cross.Android.Ad.AdManager+TapjoyUnity.Internal.TapjoyUnityInit+TapjoyPlacement+Cross.Android.AlertDialog", "ORMAccessMst", "ORMAccessDeviceId", "SceneManager2",
				"ObveZa.MonoBehaviour.WWW.Json.JsonManager", "Cross.JsonManager", "ObveZa.Android.AndroidManager+ObveZa.Android.Dialog.DialogManager+ObveZa.Android.AndroidMenuButton" } },
			{ "AssetBundleLoad", new[] { "ResourcesManager", "AssetBundleLoadManager" } },
			{ "Babyroom", new[] { "ResourcesManager", "BabyroomManager", "BabyroomListWindow", "CatManager", "BabyroomBaitButton", "Cross.JsonManager" } },
			{ "StageSelect000", new[] { "ResourcesManager", "StageSelectManager", "UnlockManager", "Heart", "StageSelectObjects", "CityHeader", "RankingManager", "EventRankingManager", "BattleEventRankingManager", "GuildEventRankingManager", "AndroidBackButtonCustom", "UserStageManager", "Cross.JsonManager",
				"NextWorldButton=TouchMessage", "PrevWorldButton=TouchMessage", "DifficultWorldButton=TouchMessage", "SundayWorldButton=TouchMessage", "MondayWorldButton=TouchMessage",
				"TuesdayWorldButton=TouchMessage", "WednesdayWorldButton=TouchMessage", "ThursdayWorldButton=TouchMessage", "FridayWorldButton=TouchMessage", "CreateStageButton=TouchMessage", "PlayLockButton=TouchMessage" } },
			{ "StageMap1", new[] { "StageMapManager", "StageIconManager" } },
			{ "StageMapDifficult1", new[] { "StageMapManager", "StageIconManager" } },
			{ "StageMapOld", new[] { "StageMapManager", "StageIconManager" } },
			{ "Stage", new[] { "ResourcesManager", "StageModeManager", "BlockManager", "BlockEffectManager", "TimeGauge", "Score", "ResultWindow", "StarManager", "MissionWindow", "TalkEvent" } },
			{ "CreateStage", new[] { "CreateStageModeManager", "CreateBlockManager", "TryButton=TouchMessage" }.Concat(Enumerable.Range(0, 24).Select(mode => "Palette" + mode + "=Palette")).ToArray() },
			{ "ModeSelect", new[] { "ModeSelectManager", "RankingManager", "Cross.JsonManager" } },
			{ "Title", new[] { "ResourcesManager", "TitleManager", "AccountCooperationWindow", "Cross.Android.Analytics.AnalyticsButton" } },
			{ "Cage", new[] { "ResourcesManager", "TouchMove", "DailyMissionManager", "RouletteManager", "CityMissionManager", "CollectionListWindow", "CollectionWindow", "AnimalSelectWindow", "InitialAnimalWindow", "HelpManager", "CatInfoWindow",
				"CageManager", "ExtensionManager", "NameInputWindow", "CatSelectWindow", "CatIcon", "BoxWindow", "AchieveManager", "EmergencyOrderManager", "ShopWindow", "DecorationManager", "CreateFurniture", "VisitManager", "CageWindowManager", "CityHeader", "CityFooter", "CityTutorial",
				"FriendManager", "PostManager", "VisitHeader", "GiftWinodw", "NewsManager", "SendStampManager", "StampShopWindow", "ExhibitionSaleManager", "CommentInputWindow", "DeviceChangeCode",
				"TVManager+Cross.Android.Ad.AdController", "TapjoyShowOfferButton", "TweetButtonCustom", "InviteShareButton", "ScreenShotButton", "AlbumManager", "Setting", "Cross.Android.AndroidButtonDialogQuitCustom",
				"CoinShop", "DiamondShop", "BuyDiamondWindow", "SaleManager", "RankingManager", "GuildEventRankingManager", "Cross.JsonManager",
				"SelectBuilding", "RecipeWindow", "RecipeMenuWindow", "RestaurantManager", "OrderManager", "CareSelectWindow", "SelectVegetables", "FortuneTellingManager", "ObstacleRemovalWindow", "ShorterWorkingWindow", "BuyCheckWindow", "HarvestEffect", "CollectionManager" } },
			{ "Showroom", new[] { "ShowroomManager", "CreateShowroomFurniture", "Cross.JsonManager", "ResourcesManager" } },
		};

		/// <summary>
		/// Prefabs that the game loads by path and looks into, or that a scene's data copies: their root components.
		/// </summary>
		public static readonly Dictionary<string, string[]> Prefabs = new Dictionary<string, string[]>
		{
			{ "Database/MasterDB", new[] { "SimpleSQL.SimpleSQLManager" } },
			{ "Database/UserDB", new[] { "SimpleSQL.SimpleSQLManager" } },
			{ "Database/DeviceDB", new[] { "SimpleSQL.SimpleSQLManager" } },
			{ "Stamp/Stamp_1", new[] { "UISprite" } },
			{ "Stamp/Stamp_2", new[] { "UISprite" } },
			{ "Showroom/Cat", new[] { "CatManager" } },
			{ "Showroom/Building", new[] { "ShowroomFurnitureManager+EditPolygonColliderCity+PolygonCollider2D" } },
			{ "Animation/Building_1", new[] { "FurnitureAnimation" } },
			{ "Animation/Building_2", new[] { "FurnitureAnimation" } },
			{ "Animation/Building_3", new[] { "FurnitureAnimation" } },
			{ "Animation/Building_4", new[] { "FurnitureAnimation" } },
			{ "Animation/Building_5", new[] { "FurnitureAnimation" } },
			{ "Animation/Building_6", new[] { "FurnitureAnimation" } },
			{ "Animation/Building_7", new[] { "FurnitureAnimation" } },
			{ "Animation/Building_8", new[] { "FurnitureAnimation" } },
			{ "Animation/Building_9", new[] { "FurnitureAnimation" } },
			{ "Animation/Building_21", new[] { "FurnitureAnimation" } },
			{ "Animation/Building_22", new[] { "FurnitureAnimation" } },
			{ "Animation/Building_23", new[] { "FurnitureAnimation" } },
			{ "Animation/Building_24", new[] { "FurnitureAnimation" } },
			{ "Animation/Building_31", new[] { "FurnitureAnimation" } },
			{ "Animation/Building_32", new[] { "FurnitureAnimation" } },
			{ "Animation/Building_33", new[] { "FurnitureAnimation" } },
			{ "Animation/Building_35", new[] { "FurnitureAnimation" } },
			{ "Animation/Building_36", new[] { "FurnitureAnimation" } },
			{ "Animation/Building_37", new[] { "FurnitureAnimation" } },
			{ "Animation/Building_38", new[] { "FurnitureAnimation" } },
			{ "Animation/Building_39", new[] { "FurnitureAnimation" } },
			{ "Animation/Building_40", new[] { "FurnitureAnimation" } },
			{ "Animation/Building_41", new[] { "FurnitureAnimation" } },
			{ "Animation/Building_42", new[] { "FurnitureAnimation" } },
			{ "Animation/Building_43", new[] { "FurnitureAnimation" } },
			{ "Animation/Building_44", new[] { "FurnitureAnimation" } },
			{ "Animation/Building_59", new[] { "FurnitureAnimation" } },
			{ "Animation/Building_113", new[] { "FurnitureAnimation" } },
			{ "Animation/Building_117", new[] { "FurnitureAnimation" } },
			{ "Animation/Building_228", new[] { "FurnitureAnimation" } },
			{ "Animation/Building_267", new[] { "FurnitureAnimation" } },
			{ "Animation/Building_268", new[] { "FurnitureAnimation" } },
			{ "Animation/Building_269", new[] { "FurnitureAnimation" } },
			{ "Animation/Building_270", new[] { "FurnitureAnimation" } },
			{ "Animation/Building_Seed", new[] { "DecorationSeedAnimation+FurnitureAnimation" } },
			{ "Cage/Kitchen", new[] { "FurnitureManager+StationaryMove+EditPolygonColliderCity+PolygonCollider2D" } },
			{ "Cage/Table", new[] { "FurnitureManager+StationaryMove+EditPolygonColliderCity+PolygonCollider2D" } },
			{ "Cage/Obstacle", new[] { "FurnitureManager+StationaryMove+EditPolygonColliderCity+PolygonCollider2D" } },
			{ "Cage/Decoration", new[] { "FurnitureManager+StationaryMove+EditPolygonColliderCity+PolygonCollider2D" } },
			{ "Cage/Floor1", new[] { "FloorManager" } },
			{ "Cage/Floor2", new[] { "FloorManager" } },
			{ "Cage/Floor3", new[] { "FloorManager" } },
			{ "Cage/Floor4", new[] { "FloorManager" } },
			{ "Cage/Floor5", new[] { "FloorManager" } },
			{ "Cage/Floor6", new[] { "FloorManager" } },
			{ "Cage/Floor8", new[] { "FloorManager" } },
			{ "Cage/Floor9", new[] { "FloorManager" } },
			{ "Cage/Floor7", new[] { "FloorManager" } },
			{ "Cage/Floor10", new[] { "FloorManager" } },
			{ "Cage/Floor11", new[] { "FloorManager" } },
			{ "Cage/Floor12", new[] { "FloorManager" } },
			{ "Start/InformationDialogNegative", new[] { "TouchMessage" } },
			{ "Stage1", new[] { "StageIconPack" } },
			{ "Stage2", new[] { "StageIconPack" } },
			{ "Stage3", new[] { "StageIconPack" } },
			{ "Stage4", new[] { "StageIconPack" } },
			{ "Stage5", new[] { "StageIconPack" } },
			{ "Stage6", new[] { "StageIconPack" } },
			{ "Stage7", new[] { "StageIconPack" } },
			{ "Stage8", new[] { "StageIconPack" } },
			{ "Stage9", new[] { "StageIconPack" } },
			{ "Stage10", new[] { "StageIconPack" } },
			{ "Stage11", new[] { "StageIconPack" } },
			{ "Stage12", new[] { "StageIconPack" } },
			{ "Stage13", new[] { "StageIconPack" } },
			{ "Stage14", new[] { "StageIconPack" } },
			{ "Stage15", new[] { "StageIconPack" } },
			{ "Stage16", new[] { "StageIconPack" } },
		};

		static readonly Assembly[] assemblies = { typeof(SaveData).Assembly, typeof(SimpleSQL.SimpleSQLManager).Assembly, typeof(GameObject).Assembly };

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
			// a window's end filter shows only while it opens or closes: the scene holds it hidden,
			// and a window that its scripts have not opened is laid in the scene closed
			foreach (var window in built.Values.SelectMany(c => c.GetComponentsInChildren<MessageWindow>(true)))
			{
				if (window.endMyFillter != null) window.endMyFillter.SetActive(false);
				if (window.window != null && !window.openFlag) window.window.SetActive(false);
			}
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
				string[] named = names[0].Split('=');
				if (named.Length > 1) names[0] = named[1];
				var go = new GameObject(named.Length > 1 ? named[0] : names[0].Substring(names[0].LastIndexOf('.') + 1));
				foreach (var typeName in names)
				{
					Type type = FindType(typeName);
					if (type == null) { Debug.LogError("The player finds no component " + typeName); continue; }
					built[named.Length > 1 ? named[0] : type.Name] = go.AddComponent(type);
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

		/// <summary>The live instance of a component named in a script (active ones first), or the component of a named root.</summary>
		public static Component Find(string typeName)
		{
			Type type = FindType(typeName);
			if (type == null) return EngineLoop.SceneObjects().FirstOrDefault(go => go.name == typeName && go.transform.parent == null)?.GetComponent<MonoBehaviour>();
			if (!typeof(Component).IsAssignableFrom(type)) return null;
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
				case "while":
					// while Component.member… value [max frames]: runs frames while the value shown is that one.
					string[] wait = words.Length > 2 ? words[2].Split(' ') : new[] { "" };
					for (int i = 0; i < (wait.Length > 1 ? int.Parse(wait[1]) : 2000) && "" + Show(words[1]) == wait[0] && !EngineLoop.QuitRequested; i++) EngineLoop.Frame();
					break;
				case "tap":
					Tap(words[1], words.Length > 2 ? words[2].Split(' ', StringSplitOptions.RemoveEmptyEntries) : new string[0], output);
					EngineLoop.Frame();
					break;
				case "show":
					output.WriteLine(words[1] + " = " + Show(words[1]));
					break;
				case "type":
					// type Component.member… [text]: what a person types into the input field (UIInput) that the path reaches,
					// or the value (0…1) to which a person drags the bar or slider (UIProgressBar).
					if (Show(words[1]) is UIInput input) input.value = words.Length > 2 ? words[2] : "";
					else if (Show(words[1]) is UIProgressBar bar && words.Length > 2) bar.value = float.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture);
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
				case "board":
					// the puzzle board as a person sees it: a letter a colour (A…), a digit another block type
					if (Find("BlockManager") is BlockManager board && board.blocks != null)
						for (int y = 0; y < board.blocks.GetLength(0); y++)
							output.WriteLine("board " + string.Concat(Enumerable.Range(0, board.blocks.GetLength(1)).Select(x => board.blocks[y, x] == null ? '.' : board.blocks[y, x].type == 0 ? (char)('A' + board.blocks[y, x].blockColor) : (char)('0' + board.blocks[y, x].type % 10))));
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
			object c = Resolve(target.Substring(0, dot), out _);
			if (c == null || c is string) { output.WriteLine("tap: no " + target.Substring(0, dot) + " in the scene"); return; }
			// a tap, like a touch, reaches only an active object
			if (c is Component shown && !shown.gameObject.activeInHierarchy) { output.WriteLine("tap: " + target.Substring(0, dot) + " is not active"); return; }
			string name = target.Substring(dot + 1);
			var method = c.GetType().GetMethods(Members).FirstOrDefault(m => m.Name == name && m.GetParameters().Length >= words.Length
				&& m.GetParameters().Skip(words.Length).All(p => p.IsOptional));
			if (method == null) { output.WriteLine("tap: no method " + target); return; }
			var parameters = method.GetParameters();
			try
			{
				method.Invoke(c, parameters.Select((p, i) => i < words.Length ? Convert(words[i], p.ParameterType) : p.DefaultValue).ToArray());
			}
			catch (TargetInvocationException e)
			{
				// As in Unity, an exception in the game's handler is logged and play goes on.
				UnityEngine.Debug.LogException(e.InnerException);
			}
		}

		/// <summary>show Component.member[.member|.index…]: a value of the scene's instance (or a static one), as the game holds it.</summary>
		static object Show(string path)
		{
			Type type;
			object value = Resolve(path, out type);
			return value is System.Collections.IEnumerable list && !(value is string) ? "[" + string.Join(", ", list.Cast<object>()) + "]" : value;
		}

		/// <summary>Follows a path from the scene's instance of a component (or a type's statics) through members and list indexes.</summary>
		static object Resolve(string path, out Type type)
		{
			string[] names = path.Split('.');
			object value = Find(names[0]);
			type = value == null ? FindType(names[0]) : value.GetType();
			if (type == null) return "(no " + names[0] + ")";
			foreach (var name in names.Skip(1))
			{
				if (type == null) return null;
				int index;
				if (value is System.Collections.IList list && int.TryParse(name, out index))
				{
					value = index < list.Count ? list[index] : null;
				}
				else
				{
					var field = type.GetField(name, Members);
					var property = field == null ? type.GetProperty(name, Members) : null;
					if (field == null && property == null) return "(no member " + name + ")";
					if (value == null && !(field != null ? field.IsStatic : property.GetMethod.IsStatic)) return "(no " + names[0] + " in the scene)";
					value = field != null ? field.GetValue(value) : property.GetValue(value);
				}
				type = value?.GetType();
			}
			return value;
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
