extern alias server;
using com.unity3d.player;
using UnityEngine;
using Xunit;
using GameServer = server::GameServer.Server;

/// <summary>
/// A coin pack asks the store, which charges nothing; one the store marks paid is credited
/// once and consumed, and one left unconsumed is credited at the next login.
/// </summary>
public class RealMoneyTests
{
	[Fact]
	public void CoinPackPaidInTheStoreIsCreditedOnceAndConsumed()
	{
		UnityPlayer.activity = new UnityPlayerActivity();
		GameServer server = new GameServer().Start(0);
		string prefs;
		using (TestGame g = new TestGame(server))
		{
			prefs = g.Prefs;
			g.Do("click HomePageBtm5");
			Assert.True(g.Until(() => g.Screen.Contains("\nShop\n"), 5), g.Screen);
			g.Do("click gold1");
			g.Step(0.5f);
			Assert.Contains("purchase 0 (unpaid)", UnityPlayer.activity.Calls);
			Assert.Contains("coins 1000, diamonds 10", g.Screen);
			UnityPlayer.activity.MarkPaid("coin1_99");
			Assert.True(g.Until(() => g.Screen.Contains("coins 3000, diamonds 10") && UnityPlayer.activity.Calls.Contains("comsumedPurchase coin1_99"), 5), g.Screen);
			g.Step(0.5f);
			Assert.Contains("coins 3000, diamonds 10", g.Screen);
		}
		// Paid while the game was not running: nobody took the store's call.
		Host.Reset();
		UnityPlayer.activity.MarkPaid("gem1_99");
		using (TestGame again = new TestGame(server, prefs))
		{
			Assert.True(again.Until(() => again.Screen.Contains("coins 3000, diamonds 30") && UnityPlayer.activity.Calls.Contains("comsumedPurchase gem1_99"), 5), again.Screen);
			Assert.Equal("", UnityPlayer.activity.getCachedSkuids());
		}
		server.Stop();
	}
}
