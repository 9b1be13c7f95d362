extern alias server;
using System.Diagnostics;
using System.Text;
using Xunit;
using GameServer = server::GameServer;

// One stand-in server for the tests that need its fixed ports; they run one at a time.
public sealed class ServerFixture : IDisposable
{
	public GameServer Server { get; private set; }
	public ServerFixture() { Start(); }
	public void Start() { Server = new GameServer(GameServer.FindResources(null)) { Log = _ => { } }; Server.Start(); }
	public void Stop() { Server?.Stop(); Server = null; }
	public void Dispose() { Stop(); }
}

[CollectionDefinition("Server", DisableParallelization = true)]
public class ServerCollection : ICollectionFixture<ServerFixture> { }

// Runs the start (Play) as a child process with its own data folder, feeding it console lines.
public static class PlayRunner
{
	static readonly string Dll = Path.Combine(AppContext.BaseDirectory.Replace(Path.Combine("tests", "Game.Tests"), "Play"), "Play.dll");

	public static string NewData() => Directory.CreateTempSubdirectory("play").FullName;

	public static string Run(string data, params string[] lines) => RunOn(null, data, lines);

	// platform: a platform name, then any more settings ("Android --signin name:pwd").
	public static string RunOn(string platform, string data, params string[] lines)
	{
		var psi = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
		psi.ArgumentList.Add(Dll);
		psi.ArgumentList.Add("--data"); psi.ArgumentList.Add(data);
		if (platform != null) { psi.ArgumentList.Add("--platform"); foreach (string a in platform.Split(' ')) psi.ArgumentList.Add(a); }
		var output = new StringBuilder();
		using var p = Process.Start(psi);
		DataReceivedEventHandler add = (s, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
		p.OutputDataReceived += add; p.ErrorDataReceived += add;
		p.BeginOutputReadLine(); p.BeginErrorReadLine();
		foreach (string line in lines) p.StandardInput.WriteLine(line);
		p.StandardInput.WriteLine("quit");
		p.StandardInput.Close();
		if (!p.WaitForExit(180000)) { p.Kill(true); Assert.Fail("Play did not end:\n" + output); }
		p.WaitForExit();
		lock (output) return output.ToString();
	}

	// The last screen that `show` printed.
	public static string Screen(string output)
	{
		int start = output.LastIndexOf("== screen ==\n", StringComparison.Ordinal);
		Assert.True(start >= 0, "no screen shown:\n" + output);
		int end = output.IndexOf("\n--\n", start, StringComparison.Ordinal);
		return output.Substring(start, (end < 0 ? output.Length : end) - start);
	}

	public static void NoException(string output) => Assert.DoesNotContain("Exception:", output);
}
