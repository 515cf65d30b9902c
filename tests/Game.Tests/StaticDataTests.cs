/*
 * Runs game components on the static tables without a built scene. Each pack draws four items
 * found in ItemInfo, and a won career level moves to the next roll of its group. A level robot
 * wears one item per cloth slot with no subclass repeated. The constructor gives each test its own
 * PlayerPrefs file and empty stored models.
 */
using System;
using System.IO;
using System.Linq;
using ActiveStore;
using UnityEngine;
using Xunit;

public class StaticDataTests
{
	public StaticDataTests()
	{
		// xUnit makes a new instance for each test, so every test gets a fresh prefs file and
		// cleared repositories.
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json"));
		Host.Reset();
		ASModel<CareerInfo>.Repository.Clear();
		ASModel<OwnThingsInfo>.Repository.Clear();
		ASModel<GameData>.Repository.Clear();
	}

	[Fact]
	public void EachPackDrawsFourItemsThatExistInItemInfo()
	{
		var go = new GameObject("Lottery");
		go.AddComponent<PlayerStaticData>();
		go.AddComponent<RedPointManager>();
		// Head is internal to the game; its coin and diamond grants only post to the server.
		Component head = go.AddComponent(typeof(Tail).Assembly.GetType("Head"));
		head.GetType().GetField("Current").SetValue(null, head);
		// Tail.Current and its RedPoint4 image are set up before LotteryLogic is added.
		Tail.Current = go.AddComponent<Tail>();
		Tail.Current.RedPoint4 = new GameObject("RedPoint4").AddComponent<Image>();
		new GameData().Save();
		var lottery = go.AddComponent<LotteryLogic>();
		foreach (string pack in new[] { "pack_01", "pack_02", "pack_03" })
		{
			lottery.PackLottery(pack);
			Assert.Equal(4, lottery.GetItem.Count);
			// Drawn ids are strings, so each table id is compared as text.
			Assert.All(lottery.GetItem, e => Assert.Contains(StaticStore<ItemInfo>.Load().Infos, i => i.id.ToString() == e.id));
		}
	}

	[Fact]
	public void AWonCareerLevelLeadsToTheNextRollOfItsGroup()
	{
		var career = new CareerInfo { Group = 101 };
		career.Save();
		var game = new GameObject("SingleGame").AddComponent<SingleGame>();
		// Starts at roll 1 of group 101, the group saved in the CareerInfo above.
		game.CurrentLevelId = StaticStore<LevelInfo>.Load().Infos.First(e => e.group == 101 && e.roll == 1);
		game.CardNum = 1;
		game.SetTask();
		game.SetInitData();
		game.GameBegin();
		game.Set_Main_Score(5);
		game._JudgeCompleted();
		game.NextToCompletedOneCareer("Next");
		// Completing the level raises the saved career's Pro from 0 to 1 and moves the game to
		// roll 2.
		Assert.Equal(1, career.Pro);
		Assert.Equal((101, 2), (game.CurrentLevelId.group, game.CurrentLevelId.roll));
		Assert.Equal(game.CurrentLevelId.mission, game.CurrentTask.id);
	}

	[Fact]
	public void ALevelRobotWearsOneItemForEachOfItsRandomSlots()
	{
		var game = new GameObject("SingleGame").AddComponent<SingleGame>();
		foreach (var level in StaticStore<LevelInfo>.Load().Infos.Where(e => e.mode > 1))
		{
			game.CurrentLevelId = level;
			game.ChangeRobotCloth();
			// The slot count is the part after the first underscore of the robot's cloth value, so
			// a value like a_3 gives 3.
			int slots = int.Parse(StaticStore<Robot>.Load().Infos.First(e => e.id == level.robot).cloth.Split('_')[1]);
			// A drawn ball goes to the robot's ball, not to its clothes.
			Assert.InRange(game.RobotCloth.Count, slots - 1, slots);
			// Distinct subclasses equal the count, so no slot is filled twice.
			Assert.Equal(game.RobotCloth.Count, game.RobotCloth.Select(e => e.subclazz).Distinct().Count());
		}
	}
}
