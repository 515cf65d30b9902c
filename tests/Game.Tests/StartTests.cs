extern alias server;
using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;
using GameServer = server::GameServer.Server;

/// <summary>
/// The scene the start builds, stepped against the server stand-in in-process on a free port.
/// </summary>
public class StartTests
{
	[Fact]
	public void StartLogsInAndShowsMainPage()
	{
		GameServer game = new GameServer().Start(0);
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		try
		{
			Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json"));
			Environment.SetEnvironmentVariable("GAME_SERVER_PORT", game.Port.ToString());
			Console.SetOut(log);
			Host.Reset();
			Scene.Build();
			for (int i = 0; i < 300 && !Scene.Screen().Contains("coins " + game.StartCoin); i++)
			{
				Thread.Sleep(10);
				Host.Step(0.02f);
			}
		}
		finally
		{
			Console.SetOut(console);
			Environment.SetEnvironmentVariable("GAME_SERVER_PORT", null);
			game.Stop();
		}
		string screen = Scene.Screen();
		Assert.Contains("\nMainPage\n", "\n" + screen);
		Assert.Contains("coins " + game.StartCoin + ", diamonds " + game.StartDiamond, screen);
		Assert.DoesNotContain("Exception", log.ToString());
	}
}
