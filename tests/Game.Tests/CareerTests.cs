extern alias server;
using Xunit;
using GameServer = server::GameServer.Server;

/// <summary>
/// Career levels from Tail's career tab, played with swipes against their task (and robot).
/// </summary>
public class CareerTests
{
	/// <summary>Opens the career tab, the card and its level's begin window, and starts the level.</summary>
	static void Begin(TestGame g, string card)
	{
		g.Do("click HomePageBtm1");
		g.Step(1);
		g.Do("click " + card);
		Assert.True(g.Until(() => g.Screen.Contains("\nCareerBeginWindow\n"), 3), g.Screen);
		Start(g);
	}

	/// <summary>Taps the begin window once its mask has gone.</summary>
	static void Start(TestGame g)
	{
		g.Until(() => !Game.Current.MaskIsShowing(), 3, false);
		g.Do("click CareerBeginWindow");
		g.Step(1, false);
	}

	/// <summary>Swipes with dy until the window shows (a round at a time).</summary>
	static void SwipeUntil(TestGame g, int dy, string window)
	{
		for (int i = 0; i < 12 && !g.Screen.Contains("\n" + window + "\n"); i++)
		{
			g.Do("drag Game 0 " + dy);
			g.Until(() => g.Screen.Contains("\n" + window + "\n"), 4, false);
		}
		Assert.Contains("\n" + window + "\n", g.Screen);
	}

	[Fact]
	public void Card1WinIsKeptAfterARestartAndCard2PlaysItsRobot()
	{
		GameServer server = new GameServer().Start(0);
		TestGame g = new TestGame(server, TestGame.PastTutorial());
		Begin(g, "EnterShoot");
		SwipeUntil(g, 216, "CareerEndWindow");
		Assert.Contains("Task_pro = 1/3", g.Screen);
		g.Do("click NextCareer");
		Assert.True(g.Until(() => g.Screen.Contains("Task_Des = Make 2 swish shots in 60 seconds"), 3), g.Screen);
		g.Dispose();
		using (g = new TestGame(server, g.Prefs))
		{
			g.Do("click HomePageBtm1");
			Assert.True(g.Until(() => g.Screen.Contains("Career_1_Pro = 1/3"), 3), g.Screen);
			Begin(g, "EnterOneOne");
			OGContext og = MainLoopManager.Instance.GetAgent<OGContext>("OG");
			g.Do("drag Game 0 216");
			Assert.True(g.Until(() => og.RemotePlayer.ShootCount > 0, 20, false), g.Screen);
		}
		server.Stop();
	}

	[Fact]
	public void LostLevelShowsCareerFailedAndRetryStartsItAgain()
	{
		using (TestGame g = new TestGame(null, TestGame.PastTutorial()))
		{
			Begin(g, "EnterShoot");
			SwipeUntil(g, 600, "CareerFailed");
			Assert.Contains("Fail_Des = Failed", g.Screen);
			g.Do("click Retry");
			Assert.True(g.Until(() => g.Screen.Contains("\nCareerBeginWindow\n"), 3), g.Screen);
			Assert.Contains("BallAmount = 10\n", g.Screen);
			Start(g);
			g.Do("drag Game 0 600");
			Assert.True(g.Until(() => g.Screen.Contains("BallAmount = 9\n"), 4, false), g.Screen);
		}
	}
	[Fact]
	public void ShotLandingAfterTheTimeIsUpJudgesTheLevelOnce()
	{
		GameServer server = new GameServer().Start(0);
		using (TestGame g = new TestGame(server, TestGame.PastTutorial()))
		{
			Begin(g, "EnterShoot");
			SwipeUntil(g, 216, "CareerEndWindow");
			g.Do("click NextCareer");
			Assert.True(g.Until(() => g.Screen.Contains("\nCareerBeginWindow\n"), 3), g.Screen);
			Start(g);
			for (int i = 0; i < 6 && !g.Screen.Contains("completeness: 1/2"); i++)
			{
				g.Do("drag Game 0 216");
				g.Until(() => g.Screen.Contains("completeness: 1/2"), 4, false);
			}
			// The second swish leaves with a second to go and lands in the 3 seconds after the time is up.
			Assert.True(g.Until(() => g.Screen.Contains("GameCountdown = 00:01"), 60, false), g.Screen);
			g.Step(0.7f, false);
			int judged = g.Log.ToString().Split("Success!").Length;
			g.Do("drag Game 0 216");
			Assert.True(g.Until(() => g.Screen.Contains("completeness: 2/2"), 4, false), g.Screen);
			Assert.True(g.Until(() => g.Screen.Contains("\nCareerEndWindow\n"), 10, false), g.Screen);
			g.Step(3, false);
			Assert.Equal(judged + 1, g.Log.ToString().Split("Success!").Length);
		}
		server.Stop();
	}
}
