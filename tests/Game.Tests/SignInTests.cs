extern alias server;
using System.Linq;
using System.Reflection;
using Xunit;
using GameServer = server::GameServer.Server;

/// <summary>
/// J13: the daily sign-in shown after login to a player past the tutorial.
/// </summary>
public class SignInTests
{
	internal static GameData Data()
	{
		return ActiveStore.ASModel<GameData>.Repository.Single(e => e.UID == 0);
	}

	/// <summary>
	/// The prefs for a new run of the program: SignIn's once-a-session flag cleared.
	/// </summary>
	static string NewRun(string prefs)
	{
		typeof(SignIn).GetField("Have_Show", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		return prefs;
	}

	/// <summary>
	/// A PlayerPrefs file whose saved tutorial step is the last (the tutorial finished).
	/// </summary>
	internal static string PastTutorial()
	{
		using (TestGame g = new TestGame(login: false))
		{
			Data().TeachStep = 29;
			Data().Save();
			return NewRun(g.Prefs);
		}
	}

	[Fact]
	public void DayOneClaimedCreditsItsCoinsOnceADay()
	{
		GameServer server = new GameServer().Start(0);
		TestGame g = new TestGame(server, PastTutorial());
		Assert.True(g.Until(() => g.Screen.Contains("\nSignIn\n") && g.Screen.Contains("coins 1000"), 5), g.Screen);
		g.Do("click day1");
		Assert.True(g.Until(() => g.Screen.Contains("coins 1300,"), 5), g.Screen);
		Assert.Equal(1, Data().SignInTimes);
		Assert.Equal(UnityConnectJava.Instance.GetServerDayTime(), Data().SignInTime);
		g.Dispose();
		using (TestGame again = new TestGame(server, NewRun(g.Prefs)))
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
		using (TestGame g = new TestGame(prefs: PastTutorial()))
		{
			Assert.True(g.Until(() => g.Screen.Contains("\nSignIn\n") && g.Screen.Contains("coins 1000"), 5), g.Screen);
			g.Do("click day2");
			g.Step(0.5f);
			Assert.Equal(0, Data().SignInTimes);
			Assert.Contains("\nSignIn\n", g.Screen);
			Assert.Contains("coins 1000,", g.Screen);
		}
	}
}
