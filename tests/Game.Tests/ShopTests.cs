/*
 * Buys a coin pack from the shop and works out the expected balances from the four drawn items and
 * the item table. A dearer pack must be refused with nothing changed. A tap after the server stops
 * shows a NoNet window that soon closes.
 */
using System.Linq;
using Xunit;

/// <summary>
/// A pack bought with coins in the shop, its bag and cards opened; a pack too dear or
/// tapped with no connection.
/// </summary>
public class ShopTests
{
	/// <summary>
	/// Counts all OwnThingsInfo records, so the tests compare before and after instead of fixed
	/// numbers.
	/// </summary>
	static int Owned()
	{
		return ActiveStore.ASModel<OwnThingsInfo>.Repository.Count;
	}

	static TestGame InShop()
	{
		TestGame g = new TestGame();
		g.Do("click HomePageBtm5");
		Assert.True(g.Until(() => g.Screen.Contains("\nShop\n"), 5), g.Screen);
		return g;
	}

	[Fact]
	public void PackBoughtOpensIntoFourItemsOwnedOrCredited()
	{
		using (TestGame g = InShop())
		{
			int owned = Owned();
			g.Do("click pack_01");
			Assert.True(g.Until(() => g.Screen.Contains("\nBoosters\n"), 5), g.Screen);
			g.OpenBag();
			// Splitting on "\ncard " gives five pieces when four cards are on screen;
			// IsShowingPack false means the reveal has ended.
			Assert.True(g.Until(() => g.Screen.Split("\ncard ").Length == 5 && BuyPack.IsShowingPack == false, 5), g.Screen);
			// Pairs each drawn result with its ItemInfo row by parsed id; Single throws if the id
			// is missing or repeated.
			var items = LotteryLogic.Instance.GetItem.Select(r => (r, StaticStore<ItemInfo>.Load().Infos.Single(e => e.id == int.Parse(r.id)))).ToList();
			int coins = items.Where(x => x.Item2.name.Contains("coin")).Sum(x => x.r.value);
			int diamonds = items.Where(x => x.Item2.name.Contains("diamond")).Sum(x => x.r.value);
			Assert.True(coins > 0);
			// The expected coin balance is just the drawn coins, while drawn diamonds add to the
			// starting 10.
			Assert.True(g.Until(() => g.Screen.Contains("coins " + coins + ", diamonds " + (10 + diamonds)), 5), g.Screen);
			// Items of clazz money go to the balance, not into owned things.
			Assert.Equal(owned + items.Count(x => x.Item2.clazz != "money"), Owned());
			Assert.Contains("AgainMoney = 800", g.Screen);
		}
	}

	[Fact]
	public void PackTooDearIsRefusedAndChangesNothing()
	{
		using (TestGame g = InShop())
		{
			int owned = Owned();
			float scroll = Shop.Current.ShopList.transform.localPosition.y;
			g.Do("click pack_02");
			g.Step(1.5f);
			Assert.Contains("\nShop\n", g.Screen);
			Assert.Contains("coins 1000, diamonds 10", g.Screen);
			Assert.Equal(10, ActiveStore.ASModel<UserInfo>.Repository.Single(e => e.UID == 0).diamond);
			Assert.Equal(owned, Owned());
			Assert.NotEqual(scroll, Shop.Current.ShopList.transform.localPosition.y);
			g.Server.Stop();
			// Waits for the client to see the stopped server before the next tap.
			Assert.True(g.Until(() => !Skynet.ServiceRef<GameNetService>().GameServerConnected, 5));
			g.Do("click pack_01");
			Assert.NotNull(UnityEngine.GameObject.Find("NoNetWindow(Clone)"));
			g.Step(1.5f);
			Assert.Null(UnityEngine.GameObject.Find("NoNetWindow(Clone)"));
			Assert.Contains("coins 1000, diamonds 10", g.Screen);
			Assert.DoesNotContain("Exception", g.Log.ToString());
		}
	}
}
