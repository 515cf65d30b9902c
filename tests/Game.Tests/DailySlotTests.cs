/*
 * Tests the daily slot through the harness's clicks and screen text. The first test trims the
 * static Reward table to its coin prizes, so each spin credits a known coin amount. It then plays
 * the free spin and a paid spin, checking coins and diamonds after each, and restores the table
 * and stops the server in finally. The second test marks the free spin as used and checks that a
 * paid spin with only the default diamonds is refused.
 */
extern alias server;
using System;
using System.Collections.Generic;
using Xunit;
using GameServer = server::GameServer.Server;

/// <summary>
/// The daily slot from MainPage, its reward shown in Lottery.
/// </summary>
public class DailySlotTests
{
	[Fact]
	public void FreeSpinCreditsItsRewardAndTheNextCostsTwentyDiamonds()
	{
		// The wheel's rows kept to its coin prizes, so that each spin's credit is known.
		List<RewardPart> rows = StaticStore<Reward>.Load().Infos, all = new List<RewardPart>(rows);
		// RemoveAll edits the Infos list itself; all was copied from it first, so the finally
		// block can put every row back even when an assertion fails.
		rows.RemoveAll(r => r.key.StartsWith("daily_slot") && r.name != "coin_01");
		GameServer server = new GameServer { StartDiamond = 100 }.Start(0);
		try
		{
			using (TestGame g = new TestGame(server))
			{
				g.Do("click SlotRoll");
				Assert.True(g.Until(() => g.Screen.Contains("SlotWord = FREE SPIN"), 3), g.Screen);
				g.Do("click LuckyButtom");
				Assert.True(g.Until(() => g.Screen.Contains("\nLottery\n"), 6), g.Screen);
				int won = Lottery.Current.Rew_Amout;
				Assert.Contains("  Label: x" + won + "\n", g.Screen);
				g.Do("click Comfirm");
				// Start is 1000 coins and 100 diamonds; a free win of 300 must show coins 1300
				// with diamonds still 100, while the countdown shows that the wait for the next
				// free spin has begun.
				Assert.True(g.Until(() => g.Screen.Contains("coins " + (1000 + won) + ", diamonds 100") && g.Screen.Contains("CountDownTime = 11:59:"), 3), g.Screen);
				g.Do("click LuckyButtom2");
				Assert.True(g.Until(() => g.Screen.Contains("\nLottery\n"), 6), g.Screen);
				int paid = Lottery.Current.Rew_Amout;
				g.Do("click Comfirm");
				// The paid spin takes 20 diamonds (100 to 80) and adds its own win on top of the
				// first, so coins are 1000 + won + paid.
				Assert.True(g.Until(() => g.Screen.Contains("coins " + (1000 + won + paid) + ", diamonds 80"), 3), g.Screen);
			}
		}
		finally
		{
			rows.Clear();
			rows.AddRange(all);
			server.Stop();
		}
	}

	[Fact]
	public void PaidSpinRefusedWithTooFewDiamonds()
	{
		using (TestGame g = new TestGame())
		{
			// Saving the slot time as now makes the free spin count as already taken, so the slot
			// opens on its countdown and only the paid button is left.
			TestGame.Data.SlotTime = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			g.Do("click SlotRoll");
			Assert.True(g.Until(() => g.Screen.Contains("CountDownTime = 11:59:"), 3), g.Screen);
			g.Do("click LuckyButtom2");
			Assert.True(g.Until(() => g.Screen.Contains("NOT ENOUGH GEMS"), 3), g.Screen);
			// After five seconds no Lottery window may have opened and the balance must still be
			// the default 1000 coins and 10 diamonds.
			g.Step(5);
			Assert.DoesNotContain("Lottery", g.Screen);
			Assert.Contains("coins 1000, diamonds 10", g.Screen);
		}
	}
}
