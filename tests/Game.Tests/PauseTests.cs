using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Back or the back key pauses a local game (time stops) and offers Quit over an online one;
/// Resume, Retry and Yes, and the server scoring an online quit as a loss.
/// </summary>
public class PauseTests
{
	/// <summary>
	/// A player past the tutorial who has played before (no name and nation window).
	/// </summary>
	static TestGame Past()
	{
		return new TestGame(prefs: TestGame.PastTutorial(true));
	}

	static bool Shows(TestGame g, string view)
	{
		return ("\n" + g.Screen).Contains("\n" + view + "\n");
	}

	static string Clock(TestGame g)
	{
		return Regex.Match(g.Screen, "GameCountdownLabel: (.*)").Groups[1].Value;
	}

	[Fact]
	public void CareerPausesResumesRetriesAndQuits()
	{
		using (TestGame g = Past())
		{
			g.Do("click HomePageBtm1");
			g.Do("click EnterOneOne");
			g.Step(2, false);
			g.Do("click CareerBeginWindow");
			g.Step(1, false);
			g.Do("key Escape");
			string clock = Clock(g);
			g.Step(1, false);
			Assert.True(Shows(g, "Pause"), g.Screen);
			Assert.Equal(0, Time.timeScale);
			Assert.Equal(clock, Clock(g));
			g.Do("click ResumeBtm");
			g.Step(1, false);
			Assert.False(Shows(g, "Pause"), g.Screen);
			Assert.Equal(1, Time.timeScale);
			g.Do("click Back");
			g.Step(0.2f, false);
			g.Do("click Retrybg");
			g.Step(2, false);
			Assert.True(Shows(g, "CareerBeginWindow"), g.Screen);
			Assert.Equal(1, Time.timeScale);
			g.Do("click CareerBeginWindow");
			g.Do("key Escape");
			g.Step(0.2f, false);
			g.Do("click QuitBtm");
			g.Step(0.5f, false);
			Assert.True(Shows(g, "Career"), g.Screen);
			Assert.Equal(GameType.None, Skynet.ServiceRef<GameContextService>().GetGameType());
		}
	}

	[Fact]
	public void OnlineQuitIsScoredAsALoss()
	{
		using (TestGame g = Past())
		{
			g.Server.RobotWait = 0.5;
			g.Do("click StartBtm");
			g.Do("click StartShoot");
			Assert.True(g.Until(() => Shows(g, "Game"), 10), g.Screen);
			g.Step(2);
			g.Do("key Escape");
			g.Step(0.2f);
			g.Do("click Yes");
			g.Step(0.2f);
			g.Do("click Yes");
			Assert.True(g.Until(() => Shows(g, "MainPage"), 5), g.Screen);
			Assert.True(g.Until(() => ActiveStore.ASModel<UserInfo>.Repository.Single().shoot_matchs == 1, 5));
			g.Do("click ProfileBtm1");
			Assert.Contains("MATCHES 1\n", g.Screen);
			Assert.Contains("WINS 0\n", g.Screen);
		}
	}
}
