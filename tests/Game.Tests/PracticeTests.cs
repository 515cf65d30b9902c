using Xunit;

/// <summary>
/// Head's Setting, then Settings' Practice: a swipe shoots through SendSlide, sendSlideLoop,
/// LocalService and the Shooter machine, the physics judges it and Game's goals change.
/// </summary>
public class PracticeTests
{
	[Fact]
	public void SwipesShootScoreAndMiss()
	{
		using (TestGame g = new TestGame(prefs: TestGame.PastTutorial()))
		{
			g.Do("click Setting");
			g.Do("click Practice");
			g.Step(0.5f, false);
			PlayerStore store = MainLoopManager.Instance.GetAgent<OGContext>("OG").MainPlayer;
			// The near spots take 400 of 1000 off: 200 or 205 pixels of the 720 high screen give
			// about 370, a swish; 450 gives 833, too long. A goal moves on to the next spot.
			int[] dy = { 200, 450, 205 }, goals = { 1, 1, 2 };
			for (int i = 0; i < dy.Length; i++)
			{
				Assert.True(g.Until(() => Game.Current.AllowTouch, 5, false));
				g.Do("drag Game 0 " + dy[i]);
				Assert.True(g.Until(() => store.ShootCount == i + 1, 3, false));
				g.Step(0.5f, false);
				Assert.Equal(goals[i], store.Goals);
				Assert.True(g.Until(() => g.Screen.Contains("Goals1 = " + 3 * goals[i] + "\n"), 2, false), i + g.Screen);
			}
		}
	}
}
