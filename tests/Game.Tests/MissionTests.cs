/*
 * Daily mission tests on the default harness. The first opens a pack from the shop, opens the bag,
 * claims two completed missions and opens the 20 DP pack. The second claims the login mission,
 * moves the saved entering date back one day, and checks that DP, the missions and the TwentyPack
 * flag reset.
 */
using System.Linq;
using Xunit;

/// <summary>
/// Daily missions counted from the start, a completed one paid, the 20 DP pack opened; the
/// new day's reset.
/// </summary>
public class MissionTests
{
	static int Coins()
	{
		return ActiveStore.ASModel<UserInfo>.Repository.Single(e => e.UID == 0).coin;
	}

	static GameData Data()
	{
		return ActiveStore.ASModel<GameData>.Repository.Single(e => e.UID == 0);
	}

	[Fact]
	public void LoginAndBagCountedPaidAndTwentyPackOpens()
	{
		using (TestGame g = new TestGame())
		{
			g.Do("click HomePageBtm5");
			g.Step(1);
			g.Do("click pack_01");
			Assert.True(g.Until(() => g.Screen.Contains("\nBoosters\n"), 5), g.Screen);
			g.OpenBag();
			g.Step(1);
			g.Do("click Back");
			g.Step(1);
			g.Do("click HomePageBtm2");
			Assert.True(g.Until(() => g.Screen.Contains("Open [496C94]1[-] pack"), 3), g.Screen);
			Assert.Contains("Log in today [496C94]1[-]", g.Screen);
			int coins = Coins();
			// Two claims pay both completed missions, login and pack: 200 coins together and 10 DP
			// each, for 20 DP.
			g.Do("click Receive");
			g.Do("click Receive");
			Assert.True(g.Until(() => Coins() == coins + 200, 3), g.Screen);
			Assert.Contains("TotalDp = 20", g.Screen);
			// The Twenty_Bag shine is shown once 20 DP are reached, so the pack can be opened.
			Assert.DoesNotContain("Twenty_Bag_shine hidden", g.Screen);
			g.Do("click Twenty_Bag");
			Assert.True(g.Until(() => g.Screen.Contains("\nBoosters\n"), 3), g.Screen);
			Assert.True(Data().TwentyPack);
		}
	}

	[Fact]
	public void NewDayResetsMissionsAndPacks()
	{
		using (TestGame g = new TestGame())
		{
			g.Do("click HomePageBtm2");
			g.Do("click Receive");
			Assert.True(g.Until(() => g.Screen.Contains("TotalDp = 10"), 3), g.Screen);
			g.Step(1);
			g.Do("click HomePageBtm1");
			g.Step(1);
			Data().TwentyPack = true;
			// Moving the saved entering date back a day makes the next visit to the missions count
			// as a new day.
			Data().currentEntering = Data().currentEntering.AddDays(-1);
			g.Do("click HomePageBtm2");
			// After the reset DP is 0, and the login mission counts again, so one claim brings it
			// back to 10.
			Assert.True(g.Until(() => g.Screen.Contains("TotalDp = 0"), 3), g.Screen);
			g.Do("click Receive");
			Assert.True(g.Until(() => g.Screen.Contains("TotalDp = 10"), 3), g.Screen);
			Assert.False(Data().TwentyPack);
		}
	}
}
