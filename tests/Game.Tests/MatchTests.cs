extern alias server;
using System.Linq;
using Xunit;
using GameServer = server::GameServer.Server;

/// <summary>
/// OneOneMode's match against the server's robot pays the fee, plays on the server's frames
/// and shows the cups in GameResult; a cancel while waiting goes back, and too few coins are refused.
/// </summary>
public class MatchTests
{
	/// <summary>
	/// A game past the tutorial and the first game's info window, on OneOneMode.
	/// </summary>
	internal static TestGame OnOneOneMode(GameServer server)
	{
		TestGame g = new TestGame(server, TestGame.PastTutorial(true));
		g.Do("click StartBtm");
		return g;
	}

	[Fact]
	public void BattleAgainstRobotEndsInGameResultWithCups()
	{
		using (TestGame g = OnOneOneMode(new GameServer { RobotWait = 0.5 }.Start(0)))
		{
			g.Do("click StartSolo");
			Assert.True(g.Until(() => g.Screen.Contains("\nMatchGame\n"), 1), g.Screen);
			Assert.True(g.Until(() => ActiveStore.ASModel<UserInfo>.Repository.Single(e => e.UID == 0).coin == 500, 3), "fee paid");
			string robot = Skynet.ServiceRef<GameContextService>().GetOpponentInfo().name;
			Assert.True(g.Until(() => g.Screen.Contains(" = " + robot + "\n"), 2), g.Screen);
			Assert.True(g.Until(() => Skynet.ServiceRef<GameNetService>().gameNet.gameNetState == GameNetState.GamePlaying, 8), g.Screen);
			// The score that ends a battle at this level: the client asks the server to end it.
			MainLoopManager.Instance.GetAgent<OGContext>("OG").MainPlayer.Score = 12;
			Assert.True(g.Until(() => g.Screen.Contains("\nGameResult\n"), 12), g.Screen);
			Assert.Contains("Main_CupAdd = +10", g.Screen);
			g.Server.Stop();
		}
	}

	[Fact]
	public void CancelWhileWaitingAndTooFewCoinsForTheNextMode()
	{
		using (TestGame g = OnOneOneMode(new GameServer { RobotWait = 30 }.Start(0)))
		{
			g.Do("click StartShoot");
			g.Step(0.5f);
			g.Do("click Cancal");
			Assert.True(g.Until(() => g.Screen.Contains("\nOneOneMode\n"), 2), g.Screen);
			g.Do("drag OneOneMode -200 0");
			g.Do("click StartShoot");
			Assert.Contains("\nNoMoneyWindow\n", g.Screen);
			g.Step(1);
			Assert.Contains("coins 1000,", g.Screen);
			g.Server.Stop();
		}
	}
	[Fact]
	public void NewPlayersRobotInTheSecondModeIsOneLevelUp()
	{
		using (TestGame g = OnOneOneMode(new GameServer { RobotWait = 0.5, StartCoin = 2000 }.Start(0)))
		{
			g.Do("drag OneOneMode -200 0");
			g.Do("click StartSolo");
			Assert.True(g.Until(() => Skynet.ServiceRef<GameNetService>().gameNet.gameNetState == GameNetState.GamePlaying, 10), g.Screen);
			g.Step(1);
			// No matches played count as half won (level 3); the second mode adds one.
			Assert.Equal(4, SingleGame.Instance.GetAILevel());
			g.Server.Stop();
		}
	}
}
