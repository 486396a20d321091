// The player's entry: starts the server stand-in when none runs, builds the first scene (the permission request before Start) and runs the script's lines
// (a file named on the command line, else standard input), printing what the game logs.
using System;
using System.IO;
using System.Net.Http;
using UnityEngine;

namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			TextReader script = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
			using (var server = StartServer())
			{
				EngineLoop.SceneLoader = Player.BuildScene;
				EngineLoop.PrefabLoader = Player.BuildPrefab;
				EngineLoop.BuildScenes = Player.Scenes.Keys;
				Player.BuildScene("Permission");
				string line;
				while ((line = script.ReadLine()) != null)
				{
					if (!Player.Run(line, Console.Out)) break;
				}
				if (!EngineLoop.QuitRequested) EngineLoop.Quit();
			}
			Console.Out.Flush();
			return 0;
		}

		/// <summary>Uses the server at GAME_SERVER_URL when it answers; otherwise starts the stand-in on a free loopback port.</summary>
		static IDisposable StartServer()
		{
			string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
			// "none": no server at all, so the game's server addresses reach nothing, as with no network.
			if (url == "none") { Environment.SetEnvironmentVariable("GAME_SERVER_URL", null); return null; }
			if (!string.IsNullOrEmpty(url))
			{
				try
				{
					using (var http = new HttpClient { Timeout = TimeSpan.FromSeconds(2) })
						http.GetAsync(url).Wait();
					return null;
				}
				catch (Exception) { }
			}
			string store = Environment.GetEnvironmentVariable("GAME_SERVER_STORE") ?? Path.Combine(AppContext.BaseDirectory, "server", "store.json");
			var server = new Server.GameServer(store);
			server.Start();
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.BaseUrl);
			return server;
		}
	}
}
