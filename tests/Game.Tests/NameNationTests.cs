extern alias server;
using System.Linq;
using Xunit;
using GameServer = server::GameServer.Server;

/// <summary>
/// After the tutorial the first StartGame opens InfoChangeWindow; the name and nation chosen
/// there are kept locally and on the server.
/// </summary>
public class NameNationTests
{
	/// <summary>
	/// A started game whose saved tutorial step is the finished one, as after the tutorial.
	/// </summary>
	static TestGame AfterTutorial(GameServer server)
	{
		TestGame g = new TestGame(server, TestGame.PastTutorial());
		g.Do("click StartBtm");
		return g;
	}

	[Fact]
	public void FirstGameSetsNameAndNationKeptAfterRestartAndOnServer()
	{
		GameServer server = new GameServer().Start(0);
		string prefs;
		using (TestGame g = AfterTutorial(server))
		{
			prefs = g.Prefs;
			g.Do("type NameEditot Al ex!_7");
			g.Do("click Select");
			g.Do("click nation2");
			Assert.Contains("Nation = North", g.Screen);
			g.Do("click Confirm");
			Assert.True(g.Until(() => g.Screen.Contains("\nOneOneMode\n"), 3), g.Screen);
		}
		using (TestGame again = new TestGame(server, prefs))
		{
			Assert.True(again.Until(() => again.Screen.Contains("NameLabel: Alex7"), 3), again.Screen);
			Assert.Contains("Flag: [North]", again.Screen);
			again.Do("click ProfileBtm2");
			Assert.True(again.Until(() => again.Screen.Contains("Label: 1\n  Label: Alex7"), 3), again.Screen);
			again.Do("click Close");
			again.Do("click StartBtm");
			Assert.Contains("\nOneOneMode\n", again.Screen);
		}
		server.Stop();
	}

	[Fact]
	public void NameKeepsOnlyLettersAndDigitsAndAnEmptyOneIsRefused()
	{
		using (TestGame g = AfterTutorial(null))
		{
			g.Do("type NameEditot _Bo b-2!");
			Assert.Contains("InfoChangeWindow\n  Label: Bob2\n", g.Screen);
			g.Do("type NameEditot ?! #");
			g.Do("click Confirm");
			g.Step(0.5f);
			Assert.Contains("\nInfoChangeWindow\n", g.Screen);
			Assert.Equal("Player", ActiveStore.ASModel<UserInfo>.Repository.Single(e => e.UID == 0).name);
		}
	}
}
