using System;
using System.Diagnostics;
using System.IO;
using System.Text.Json;
using Xunit;

// Starts the game through the host, as a user would, in a data folder of the test's own, and gives it commands.
public class GameRun
{
	public readonly string Data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	public GameRun()
	{
		Directory.CreateDirectory(Data);
	}

	public string Run(params string[] commands)
	{
		ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\" --data \"" + Data + "\"");
		info.RedirectStandardInput = info.RedirectStandardOutput = true;
		info.RedirectStandardError = true;
		info.WorkingDirectory = AppContext.BaseDirectory;
		using (Process process = Process.Start(info))
		{
			System.Threading.Tasks.Task<string> error = process.StandardError.ReadToEndAsync();
			System.Threading.Tasks.Task<string> output = process.StandardOutput.ReadToEndAsync();
			foreach (string command in commands)
				process.StandardInput.WriteLine(command);
			process.StandardInput.Close();
			if (!process.WaitForExit(120000))
			{
				process.Kill(true);
				throw new TimeoutException("the game did not end: " + output.Result);
			}
			return output.Result + error.Result;
		}
	}

	public JsonElement Prefs()
	{
		return JsonDocument.Parse(File.ReadAllText(Path.Combine(Data, "PlayerPrefs.json"))).RootElement;
	}

	public void WriteFile(string relativePath, string text)
	{
		string path = Path.Combine(Data, relativePath);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, text);
	}
}

// Tests that run the game inside the test process share the engine's static world: one at a time.
[CollectionDefinition("InProcess", DisableParallelization = true)]
public class InProcessCollection
{
}
