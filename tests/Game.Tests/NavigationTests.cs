/*
 * Walks a player past the tutorial through each bottom tab and both currency shortcuts, checking
 * the Change switcher after every click. It then checks that more games and rating reach the
 * activity stub, that the back key opens and closes GameExit, and that Yes on GameExit makes
 * Host.Run return.
 */
using System;
using System.Linq;
using com.unity3d.player;
using UnityEngine;
using Xunit;

/// <summary>
/// Tabs, Head's shop shortcuts, more games, the back key, GameExit, and Rate after the first
/// win, for a player past the tutorial.
/// </summary>
public class NavigationTests
{
	[Fact]
	public void TabsBackKeyRateAndGameExitYesEndsTheProgram()
	{
		UnityPlayer.activity = new UnityPlayerActivity();
		using (TestGame g = new TestGame(prefs: TestGame.PastTutorial()))
		{
			// The loop and the later back-key check both read CurrentViewId from this one
			// switcher.
			ViewSwitcher change = ViewSwitcher.GetSwitcher("Change");
			g.Step(0.5f);
			foreach (string[] tab in new[] { new[] { "HomePageBtm1", "Career" }, new[] { "HomePageBtm2", "Mission" }, new[] { "HomePageBtm4", "Item" },
				new[] { "ToAddGold", "Shop" }, new[] { "HomePageBtm3", "MainPage" }, new[] { "ToAddDiamond", "Shop" }, new[] { "HomePageBtm3", "MainPage" } })
			{
				g.Do("click " + tab[0]);
				// Waits up to 3 s of game time without sleeping; the button name is the failure
				// message, so a failing tab names itself.
				Assert.True(g.Until(() => change.CurrentViewId == tab[1], 3, false), tab[0]);
				g.Step(1, false);
			}
			g.Do("click MoreGameBtm");
			g.Do("key Escape");
			Assert.Contains("\nGameExit\n", g.Screen);
			g.Do("click NoImage");
			Assert.DoesNotContain("GameExit", g.Screen);

			g.Do("click HomePageBtm1");
			g.Do("click EnterShoot");
			g.Do("click CareerBeginWindow");
			// Ends the career as a win through the service bus, which should bring up Rate within
			// 6 s.
			Skynet.From<SingleGameService>().To<GameContextService>(s => s.EndCareer(true));
			Assert.True(g.Until(() => g.Screen.Contains("\nRate\n"), 6, false), g.Screen);
			g.Do("click RateUs");
			g.Do("click RateBack");
			Assert.Contains("\nCareerEndWindow\n", g.Screen);
			SingleGame.Instance.ShowRate(true);
			Assert.DoesNotContain("\nRate\n", g.Screen);
			// Only the MoreGames and Rate calls are kept, in order, so the later ShowRate(true)
			// must have added no second Rate call.
			Assert.Equal(new[] { "MoreGames", "Rate" }, UnityPlayer.activity.Calls.Where(c => c == "MoreGames" || c == "Rate"));

			g.Do("click BackToCareer");
			g.Step(1, false);
			g.Do("key Escape");
			Assert.Equal("MainPage", change.CurrentViewId);
			g.Do("key Escape");
			g.Do("click YesImage");
			int frames = 0;
			// Run must return after Yes; on its sixth frame the callback throws, so a game that
			// keeps running fails instead of hanging.
			Host.Run(() => { if (++frames > 5) throw new TimeoutException("still running"); });
		}
	}
}
