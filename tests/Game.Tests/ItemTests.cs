/*
 * Tests the wardrobe's coat upgrade. WearAndUpgrade is shared by all three tests: it grants a coat
 * and three items through the wheel, wears the coat and picks the three as the upgrade's material.
 * The tests differ only in the starting state. With 5000 starting coins the upgrade succeeds and
 * the worn coat survives a restart. With the default 1000 coins it is refused and nothing changes.
 * Without the tutorial's finished step, the upgrade window closes on confirm.
 */
extern alias server;
using System.Linq;
using Xunit;
using GameServer = server::GameServer.Server;

/// <summary>
/// The wardrobe (Tail's ClothClick → Item): wearing a coat and upgrading it with three others.
/// </summary>
public class ItemTests
{
	static OwnThingsInfo Coat()
	{
		// Single throws unless exactly one owned item has id 121002, so each test must grant the
		// coat once.
		return ActiveStore.ASModel<OwnThingsInfo>.Repository.Single(e => e.id == 121002);
	}

	/// <summary>
	/// Wins coat_02 and three coat_32 as the wheel gives items; with nothing selected the upgrade
	/// button is hidden; wears coat_02 (the last of the coat
	/// tab, which lists the higher rank first), opens its upgrade, picks the three and upgrades.
	/// </summary>
	static void WearAndUpgrade(TestGame g)
	{
		foreach (int id in new[] { 121002, 124032, 124032, 124032 })
			LotteryContext.Instance.WheelLucky(StaticStore<ItemInfo>.Load().Infos.Single(e => e.id == id), 1, "Spin");
		g.Do("click HomePageBtm4");
		g.Do("click ChangeCompound");
		// With nothing selected the click reaches no active object; the harness only logs that,
		// and the test reads the log.
		Assert.Contains("no active object ChangeCompound", g.Log.ToString());
		g.Do("click coat");
		Assert.True(g.Until(() => g.Screen.Contains("Label: coat_02\n"), 2), g.Screen);
		g.Do("click thing4");
		g.Step(0.2f);
		g.Do("click ChangeCompound");
		g.Step(1.5f);
		g.Do("click coat");
		g.Step(0.2f);
		foreach (string t in new[] { "thing1", "thing2", "thing3" })
			g.Do("click " + t);
		// 1200 coins is the upgrade's price for the three selected items; the coin checks below
		// derive from it.
		Assert.Contains("UpdateNeedMoney = 1200", g.Screen);
		g.Do("click Compound");
	}

	[Fact]
	public void WornCoatIsSavedAndItsUpgradeSpendsCoins()
	{
		GameServer server = new GameServer { StartCoin = 5000 }.Start(0);
		TestGame g = new TestGame(server, TestGame.PastTutorial());
		WearAndUpgrade(g);
		// 5000 starting coins minus the 1200 price gives 3800.
		Assert.True(g.Until(() => g.Screen.Contains("UpgateThing = coat_02") && g.Screen.Contains("coins 3800,"), 3), g.Screen);
		int ability = Coat().attribute;
		// The coat alone has 10 experience (see the refused case), so the three items add 120, for
		// 130.
		Assert.Equal(130, Coat().exp);
		Assert.InRange(ability, 4, 5);
		Assert.Contains("Select_expword = 20/200", g.Screen);
		Assert.True(g.Until(() => g.Screen.Contains("AddAbility = " + ability + "\n"), 3), g.Screen);
		g.Step(1);
		g.Do("click ConfirmBtm");
		g.Do("click HomePageBtm3");
		// The player's shoot ability is the base 23 plus the upgraded coat's attribute, 4 or 5, so
		// 27 or 28.
		Assert.Equal(23 + ability, ActiveStore.ASModel<SelfAbilityInfo>.Repository.Single(e => e.UID == 0).shoot);
		g.Dispose();
		using (TestGame again = new TestGame(server, g.Prefs))
		{
			again.Step(0.5f);
			// After a restart with the same prefs, UID 0 keeps the coat by its name, while UID 1's
			// role holds it by the owned item's Key_id.
			Assert.Equal("coat_02", ActiveStore.ASModel<Role>.Repository.Single(e => e.UID == 0).coat);
			Assert.Equal(Coat().Key_id.ToString(), ActiveStore.ASModel<Role>.Repository.Single(e => e.UID == 1).coat);
		}
		server.Stop();
	}

	[Fact]
	public void UpgradeRefusedWithoutTheCoins()
	{
		using (TestGame g = new TestGame(prefs: TestGame.PastTutorial()))
		{
			WearAndUpgrade(g);
			Assert.True(g.Until(() => g.Screen.Contains("NOT ENOUGH COINS"), 3), g.Screen);
			// A refused upgrade leaves the coat's experience at 10, keeps all three material items
			// and spends no coins.
			Assert.Equal(10, Coat().exp);
			Assert.Equal(3, ActiveStore.ASModel<OwnThingsInfo>.Repository.Count(e => e.id == 124032));
			Assert.Contains("coins 1000,", g.Screen);
		}
	}

	[Fact]
	public void UpgradeWindowClosesBeforeTheTutorialIsDone()
	{
		GameServer server = new GameServer { StartCoin = 5000 }.Start(0);
		using (TestGame g = new TestGame(server))
		{
			WearAndUpgrade(g);
			Assert.True(g.Until(() => g.Screen.Contains("\nUpgrateWindow\n") && !g.Screen.Contains("ConfirmBtm hidden"), 4), g.Screen);
			g.Do("click ConfirmBtm");
			Assert.DoesNotContain("\nUpgrateWindow\n", g.Screen);
		}
		server.Stop();
	}
}
