using System;
using System.Diagnostics;
using System.IO;

namespace Tests
{
	/// <summary>Runs the player as a person does: a script in, what the game prints out; a fresh data folder each run.</summary>
	public static class Run
	{
		public static string Player(string script, string dataPath = null, string serverStore = null)
		{
			dataPath = dataPath ?? NewFolder();
			var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll"))
			{
				RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
			};
			info.Environment["GAME_DATA_PATH"] = dataPath;
			info.Environment["GAME_SERVER_STORE"] = serverStore ?? Path.Combine(dataPath, "server.json");
			info.Environment.Remove("GAME_SERVER_URL");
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
