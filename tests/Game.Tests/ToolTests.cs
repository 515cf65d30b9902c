using System;
using System.IO;
using System.Linq;
using ActiveStore;
using UnityEngine;
using Xunit;

/// <summary>
/// The project's own test tools, run as a developer would call them.
/// </summary>
public class ToolTests
{
	/// <summary>
	/// Each test mode's session: its game type, and the clock Train's sessions show (shooting
	/// untimed, battles the attack clock).
	/// </summary>
	[Theory]
	[InlineData(TestMode.Shooter1, GameType.Shoot_1, "= 99:99")]
	[InlineData(TestMode.Shooter2, GameType.Local_Shoot_2, "= 99:99")]
	[InlineData(TestMode.Battle1, GameType.Local_Battle, "= 00:1")]
	[InlineData(TestMode.Battle2, GameType.Local_Battle, "= 00:1")]
	[InlineData(TestMode.PostBattle, GameType.Local_Battle, "= 00:1")]
	public void MoreGameWithTheDebugPresetTrains(TestMode mode, GameType type, string clock)
	{
		using (TestGame g = new TestGame(login: false))
		{
			g.Step(0.5f, false);
			// The debug preset, applied with the Game view shown as the editor had it.
			BuildAPKPreparation prep = GameObject.Find("BuildAPKPreparation").GetComponent<BuildAPKPreparation>();
			prep.BeforeRelodaUI();
			Game.Current.gameObject.SetActive(true);
			prep.AfterReloadUI2();
			Game.Current.gameObject.SetActive(false);
			TestData.Instance.testMode = mode;
			g.Do("click MoreGameBtm");
			g.Step(0.5f, false);
			Assert.Equal(type, GameObject.Find("GameContextService").GetComponent<GameContext>().gameType);
			Assert.Equal("Game", ViewSwitcher.GetSwitcher("Change").CurrentViewId);
			Assert.Contains("GameCountdown " + clock, g.Screen);
			Assert.DoesNotContain("xception", g.Log.ToString());
		}
	}

	[Fact]
	public void SkynetCoreTestRunsClientsAtRandomAgainstTheServer()
	{
		using (TestGame g = new TestGame())
		{
			SkynetCoreTest t = SkynetCoreTest.Instance;
			t.num = 4;
			t.Gen();
			// The clients' server, as the inspector would give it.
			t.nets.ForEach(n => { n.login_ip = "127.0.0.1"; n.login_port = g.Server.Port; });
			t.BeginRandomTest();
			g.Step(4);
			// Each logged in, and the tool keeps it in one of its two lists.
			Assert.All(t.nets, n => Assert.True(n.States.Contains(GameNetState.Normal) && t.logins.Contains(n) != t.others.Contains(n)));
			Assert.DoesNotContain("xception", g.Log.ToString());
			t.Del();
		}
	}

	[Fact]
	public void TestConnetRewritesTheClearedStore()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json"));
		Host.Reset();
		PlayerPrefs.SetString("other", "x");
		ASRepository<Fuckee>.PullRepository();
		new GameObject("TestConnet").AddComponent<TestConnet>();
		Host.Step(0.02f);
		Host.Reset();
		ASRepository<Fuckee>.PullRepository();
		Assert.Equal(new[] { "[Fuckee: ID=0, Name=Fucker3]", "[Fuckee: ID=1, Name=Fucker2]" }, ASModel<Fuckee>.Repository.Select(f => f.ToString()));
		Assert.False(PlayerPrefs.HasKey("other"));
	}
}
