/*
 * Checks the daily sign-in. Claiming day one raises coins from 1000 to 1300 and records one
 * sign-in at the server's day time. A restart on the same day keeps the coins and shows no SignIn.
 * A claim for day two changes nothing.
 */
extern alias server;
using System.Linq;
using Xunit;
using GameServer = server::GameServer.Server;

/// <summary>
/// The daily sign-in shown after login to a player past the tutorial.
/// </summary>
public class SignInTests
{
	[Fact]
	public void DayOneClaimedCreditsItsCoinsOnceADay()
	{
		GameServer server = new GameServer().Start(0);
		// Disposed by hand before the restart, which reuses this server and this PlayerPrefs file.
		TestGame g = new TestGame(server, TestGame.PastTutorial());
		Assert.True(g.Until(() => g.Screen.Contains("\nSignIn\n") && g.Screen.Contains("coins 1000"), 5), g.Screen);
		g.Do("click day1");
		Assert.True(g.Until(() => g.Screen.Contains("coins 1300,"), 5), g.Screen);
		Assert.Equal(1, TestGame.Data.SignInTimes);
		Assert.Equal(UnityConnectJava.Instance.GetServerDayTime(), TestGame.Data.SignInTime);
		g.Dispose();
		using (TestGame again = new TestGame(server, g.Prefs))
		{
			Assert.True(again.Until(() => again.Screen.Contains("coins 1300,"), 5), again.Screen);
			again.Step(0.5f);
			Assert.DoesNotContain("SignIn", again.Screen);
		}
		server.Stop();
	}

	[Fact]
	public void ClaimForTheWrongDayIsIgnored()
	{
		using (TestGame g = new TestGame(prefs: TestGame.PastTutorial()))
		{
			Assert.True(g.Until(() => g.Screen.Contains("\nSignIn\n") && g.Screen.Contains("coins 1000"), 5), g.Screen);
			g.Do("click day2");
			g.Step(0.5f);
			Assert.Equal(0, TestGame.Data.SignInTimes);
			Assert.Contains("\nSignIn\n", g.Screen);
			Assert.Contains("coins 1000,", g.Screen);
		}
	}
}
