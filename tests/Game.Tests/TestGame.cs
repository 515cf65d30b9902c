extern alias server;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;
using GameServer = server::GameServer.Server;

/// <summary>
/// The start's scene run against the server stand-in in-process on a free port, with its own
/// PlayerPrefs file and the log captured. Frames are stepped at 0.02 s, in real time where the
/// server is involved, since its pushes come by the clock.
/// </summary>
public sealed class TestGame : IDisposable
{
	public readonly GameServer Server;
	public readonly StringWriter Log = new StringWriter();
	public readonly string Prefs;
	readonly bool ownServer;
	readonly TextWriter console = Console.Out;

	/// <summary>
	/// Builds the scene; with no server given, starts one. prefs reuses a PlayerPrefs file (a
	/// restart); by default each game gets a new one.
	/// </summary>
	public TestGame(GameServer server = null, string prefs = null, bool login = true)
	{
		ownServer = server == null;
		Server = server ?? new GameServer().Start(0);
		Prefs = prefs ?? Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Prefs);
		Environment.SetEnvironmentVariable("GAME_SERVER_PORT", Server.Port.ToString());
		Console.SetOut(Log);
		foreach (var s in firstStatics)
			s.field.SetValue(null, s.value);
		Host.Reset();
		Scene.Build();
		if (login && !Until(() => Skynet.ServiceRef<GameNetService>().GameServerConnected, 10))
			throw new TimeoutException("no login\n" + Log);
	}

	static (FieldInfo field, object value)[] firstStatics;

	/// <summary>
	/// The game's static fields as a new program start has them, read when the tests load, before
	/// any test runs; each TestGame puts them back, since the tests share one process.
	/// </summary>
	[ModuleInitializer]
	internal static void ReadFirstStatics()
	{
		firstStatics = typeof(GameContext).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
			.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			.Where(f => !f.IsInitOnly && !f.IsLiteral)
			.Select(f => (f, f.GetValue(null))).ToArray();
	}

	/// <summary>The player's saved GameData.</summary>
	public static GameData Data { get { return ActiveStore.ASModel<GameData>.Repository.Single(e => e.UID == 0); } }

	/// <summary>
	/// A PlayerPrefs file whose saved tutorial step is the last (the tutorial finished); with
	/// playedBefore, the first game's name and nation window is behind the player too.
	/// </summary>
	public static string PastTutorial(bool playedBefore = false)
	{
		using (TestGame g = new TestGame(login: false))
		{
			Data.TeachStep = 29;
			Data.FirstPlayGame = !playedBefore;
			Data.Save();
			return g.Prefs;
		}
	}

	public string Screen { get { return Scene.Screen(); } }

	/// <summary>Steps frames for the given seconds of game time.</summary>
	public void Step(float seconds, bool realTime = true)
	{
		for (float t = 0; t < seconds; t += 0.02f)
		{
			if (realTime)
				Thread.Sleep(20);
			Host.Step(0.02f);
		}
	}

	/// <summary>Steps until cond holds or the seconds run out; says whether it held.</summary>
	public bool Until(Func<bool> cond, float seconds, bool realTime = true)
	{
		for (float t = 0; t < seconds; t += 0.02f)
		{
			if (cond())
				return true;
			Step(0.02f, realTime);
		}
		return cond();
	}

	/// <summary>One typed command of the start (click, drag, key, ...), then one frame.</summary>
	public void Do(string command)
	{
		Scene.Do(command);
		Step(0.02f);
	}

	/// <summary>Taps the bag Boosters shows, then its four cards as they come out.</summary>
	public void OpenBag()
	{
		Do("click Pack");
		Step(2.5f);
		for (int i = 1; i <= 4; i++)
			Do("click card" + i);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Environment.SetEnvironmentVariable("GAME_SERVER_PORT", null);
		if (ownServer)
			Server.Stop();
	}
}
