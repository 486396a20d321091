using System;
using System.Diagnostics;
using System.IO;
using System.Text.Json.Nodes;

namespace Tests
{
	/// <summary>Runs the player as a person does: a script in, what the game prints out; a fresh data folder each run.</summary>
	public static class Run
	{
		public static string Player(string script, string dataPath = null, string serverStore = null)
		{
			return Output(StartInfo(dataPath ?? NewFolder(), serverStore), script);
		}

		/// <summary>Run.Player with one more environment variable for this run only (GAME_SERVER_SETTINGS, or GAME_SERVER_URL=none).</summary>
		public static string WithEnvironment(string script, string dataPath, string name, string value)
		{
			ProcessStartInfo info = StartInfo(dataPath, null);
			info.Environment[name] = value;
			return Output(info, script);
		}

		/// <summary>The server stand-in's settings with a change, written in the data folder for GAME_SERVER_SETTINGS.</summary>
		public static string Settings(string dataPath, Action<JsonObject> change)
		{
			JsonObject all;
			using (Stream s = typeof(Server.GameServer).Assembly.GetManifestResourceStream("server-settings.json"))
			using (var reader = new StreamReader(s)) all = JsonNode.Parse(reader.ReadToEnd()).AsObject();
			change(all);
			string path = Path.Combine(dataPath, "settings.json");
			File.WriteAllText(path, all.ToJsonString());
			return path;
		}

		/// <summary>The player's process with its data folder and server store (the in-process server, whatever GAME_SERVER_URL says here).</summary>
		public static ProcessStartInfo StartInfo(string dataPath, string serverStore)
		{
			var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll"))
			{
				RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
			};
			info.Environment["GAME_DATA_PATH"] = dataPath;
			info.Environment["GAME_SERVER_STORE"] = serverStore ?? Path.Combine(dataPath, "server.json");
			info.Environment.Remove("GAME_SERVER_URL");
			return info;
		}

		static string Output(ProcessStartInfo info, string script)
		{
			using (var p = Process.Start(info))
			{
				var err = p.StandardError.ReadToEndAsync();
				p.StandardInput.Write(script);
				p.StandardInput.Close();
				string output = p.StandardOutput.ReadToEnd();
				p.WaitForExit();
				return output + err.Result;
			}
		}

		public static string NewFolder()
		{
			string path = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(path);
			return path;
		}
	}
}
