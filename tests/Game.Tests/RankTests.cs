extern alias server;
using UnityEngine;
using Xunit;
using GameServer = server::GameServer.Server;

/// <summary>
/// MainPage's rank button lists the server's accounts by cups with the player's place; a row
/// opens that player's profile, the name button the player's own.
/// </summary>
public class RankTests
{
	[Fact]
	public void RankListsAccountsByCupsAndRowsOpenProfiles()
	{
		GameServer server = new GameServer().Start(0);
		// Two other accounts: Bob wins once against equals (10 cups), Ann against a stronger one (20).
		foreach (string name in new[] { "Bob", "Ann" })
			using (TestGame other = new TestGame(server))
			{
				GameNetManager net = GameObject.Find("GameNetManager").GetComponent<GameNetManager>();
				net.SendName(name);
				net.SendBattleResult(new BattleResult { result = 1, oppo_cup = name == "Ann" ? 400 : 0, battle_score = 12, battle_oppo_score = 3 });
				other.Step(0.5f);
			}
		using (TestGame g = new TestGame(server))
		{
			g.Do("click ProfileBtm2");
			Assert.True(g.Until(() => g.Screen.Contains("#3 Player 0"), 5), g.Screen);
			Assert.Contains("Label: 1\n  Label: Ann\n  Label: 20\n  Label: 2\n  Label: Bob\n  Label: 10\n  Label: 3\n  Label: Player\n  Label: 0", g.Screen);
			g.Do("click rankItem2");
			Assert.Contains("ProflieName: Bob\n  Label: CUPS 10\n  Label: MATCHES 1\n  Label: WINS 1", g.Screen);
			Assert.Contains("BEST BATTLE 12 - 3", g.Screen);
			g.Do("click Close");
			g.Do("click Close");
			g.Do("click ProfileBtm1");
			Assert.Contains("ProflieName: Player\n  Label: CUPS 0\n  Label: MATCHES 0", g.Screen);
		}
		server.Stop();
	}
}
