using System.Linq;
using com.unity3d.player;
using Xunit;

/// <summary>
/// The main page's sale opens the offers with their time left; buying asks the store, and an
/// offer the store marks paid credits both currencies and is bought.
/// </summary>
public class OfferTests
{
	[Fact]
	public void OfferPaidInTheStoreCreditsBothCurrenciesAndIsBought()
	{
		UnityPlayer.activity = new UnityPlayerActivity();
		using (TestGame g = new TestGame())
		{
			g.Do("click Sale");
			Assert.True(g.Until(() => g.Screen.Contains("\nShop\n"), 5), g.Screen);
			Assert.Contains("10000 coin_01 + 50 diamond_01\n  Label: $4.99 (was $9.99)", g.Screen);
			g.Do("click sale1");
			g.Step(0.5f);
			Assert.Contains("purchase 14 (unpaid)", UnityPlayer.activity.Calls);
			Assert.Contains("coins 1000, diamonds 10", g.Screen);
			UnityPlayer.activity.MarkPaid("offer4_99");
			Assert.True(g.Until(() => g.Screen.Contains("coins 11000, diamonds 60") && UnityPlayer.activity.Calls.Contains("comsumedPurchase offer4_99"), 5), g.Screen);
			Assert.True(ActiveStore.ASModel<GameData>.Repository.Single(e => e.UID == 0).FirstLimitBought);
			g.Do("click HomePageBtm3");
			Assert.True(g.Until(() => g.Screen.Contains("SaleCountDown = 23H,59M,"), 5), g.Screen);
		}
	}
}
