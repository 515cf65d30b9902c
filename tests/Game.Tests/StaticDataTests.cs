using System.Linq;
using Xunit;

public class StaticDataTests
{
	[Fact]
	public void EveryTableLoadsWithTheRowsItsCallersIndex()
	{
		var items = StaticStore<ItemInfo>.Load().Infos;
		Assert.Contains(items, e => e.name == "hair_03");
		Assert.Contains(items, e => e.clazz == "head");
		Assert.Contains(items, e => e.id == 121002);
		var levels = StaticStore<LevelInfo>.Load().Infos;
		Assert.Contains(levels, e => e.group == 101 && e.roll == 1);
		Assert.Contains(levels, e => e.group == 201 && e.roll == 1);
		Assert.All(levels, e => Assert.Contains(StaticStore<TaskInfo>.Load().Infos, t => t.id == e.mission));
		for (int i = 1; i <= 6; i++)
			Assert.Contains(StaticStore<Robot>.Load().Infos, e => e.id == "robot_" + i);
		var currency = StaticStore<Currency>.Load().Infos;
		Assert.Equal(12, currency.Count);
		Assert.True(currency.Take(6).All(e => e.id.Contains("cash")) && currency.Skip(6).All(e => e.id.Contains("gold")));
		Assert.Equal(new[] { "offer1", "offer2", "offer3" }, StaticStore<Offer>.Load().Infos.Select(e => e.id));
		Assert.Contains(StaticStore<Flag>.Load().Infos, e => e.flag == "Default");
		Assert.True(StaticStore<RandomName>.Load().Infos.Count >= 600);
		Assert.Equal(Enumerable.Range(1, 10), StaticStore<MissionInfo>.Load().Infos.Select(e => e.id));
		Assert.All(StaticStore<DailyReward>.Load().Infos.Take(7), e => Assert.Contains(items, i => i.id == e.item_id));
		Assert.Equal(new[] { "pack_01", "pack_02", "pack_03" }, StaticStore<BuyInfo>.Load().Infos.Where(e => e.clazz == "PACK").Select(e => e.id));
		var rewards = StaticStore<Reward>.Load().Infos;
		Assert.Equal(8, rewards.Count(e => e.key.Contains("daily_slot_free")));
		Assert.Equal(8, rewards.Count(e => e.key.Contains("daily_slot_paid")));
		Assert.Equal(4, StaticStore<LightMaps>.Load().LightMapInfos.Count);
	}
}
