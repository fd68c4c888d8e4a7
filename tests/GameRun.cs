// Test helpers: the server stand-in on a free local port, and the example host run with the player's input.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class GameServerProcess : IDisposable
{
	readonly Process process;
	public readonly string Url;
	public readonly string Data;   // the data folder it serves: data/, or a copy of its own that edit changed (another player), deleted with it

	public GameServerProcess(Action<string> edit = null)
	{
		Data = GameRun.DataFolder;
		if (edit != null)
		{
			Data = Path.Combine(Path.GetTempPath(), "game-data-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Data);
			foreach (string file in Directory.GetFiles(GameRun.DataFolder)) File.Copy(file, Path.Combine(Data, Path.GetFileName(file)));
			edit(Data);
		}
		// Port 0 lets the system pick a free port. The listener is stopped at once so
		// GameServer.exe can bind that port.
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		process = GameRun.Mono("GameServer.exe", "--port " + port + " --data \"" + Data + "\"");
		// Waits for the server's first line, so no client connects before it listens.
		Assert.StartsWith("GameServer listening", process.StandardOutput.ReadLine());
		Url = "http://127.0.0.1:" + port + "/";
	}

	/// <summary>The server on a copy of data/ whose user.json (the seeded player) is changed by user.</summary>
	public GameServerProcess(Func<string, string> user) : this(data => GameRun.Edit(data, "user.json", user)) { }

	public void Dispose()
	{
		if (!process.HasExited) process.Kill();
		process.Dispose();
		// Only a copied folder is deleted. With no edit, Data is data/ itself and is kept.
		if (Data != GameRun.DataFolder) Directory.Delete(Data, true);
	}
}

public static class GameRun
{
	public static string DataFolder
	{
		get
		{
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(dir, "data", "schema.sql"))) dir = Path.GetDirectoryName(dir);
			return Path.Combine(dir, "data");
		}
	}

	/// <summary>Changes a file of a data folder.</summary>
	public static void Edit(string data, string file, Func<string, string> edit)
	{
		string path = Path.Combine(data, file);
		// The edit receives the whole file as text and its result replaces the whole file.
		File.WriteAllText(path, edit(File.ReadAllText(path)));
	}

	public static Process Mono(string exe, string arguments)
	{
		var start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exe) + "\" " + arguments)
		{
			UseShellExecute = false,
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
		};
		Process process = Process.Start(start);
		// Standard error is drained in the background, so a full error pipe cannot stall the child
		// while stdout is read.
		process.ErrorDataReceived += (sender, e) => { };
		process.BeginErrorReadLine();
		return process;
	}

	/// <summary>Runs the example host against the server with these input lines; returns what it printed.</summary>
	public static string Example(GameServerProcess server, params string[] input) { return Example(null, server, input); }

	/// <summary>The same, with the phone's storage in the given folder, kept for a later run (null: a fresh one, deleted after).</summary>
	public static string Example(string saveFolder, GameServerProcess server, params string[] input)
	{
		string save = saveFolder ?? Path.Combine(Path.GetTempPath(), "game-save-" + Guid.NewGuid().ToString("N"));
		using (Process example = Mono("Example.exe", "--server " + server.Url + " --data \"" + DataFolder + "\" --save \"" + save + "\""))
		{
			foreach (string line in input) example.StandardInput.WriteLine(line);
			// Closing input ends the commands: the example exits after the last line, so ReadToEnd
			// returns.
			example.StandardInput.Close();
			// Read fully before WaitForExit: waiting first could block on a full output pipe.
			string output = example.StandardOutput.ReadToEnd();
			// 120000 ms gives the whole run two minutes.
			Assert.True(example.WaitForExit(120000), "the example did not finish");
			// Only a fresh folder is deleted; a given one is kept for the next run.
			if (saveFolder == null) Directory.Delete(save, true);
			return output;
		}
	}
}
