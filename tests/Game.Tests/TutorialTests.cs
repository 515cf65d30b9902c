/*
 * Walks the new-player tutorial through a test game by issuing UI commands and checking the
 * tutorial step after each. Go issues each command, waits up to 6 s for the expected step, then
 * lets 3 s of game time pass. SavedAt builds a game whose stored prefs already hold a given step,
 * so a test can start mid-tutorial.
 */
extern alias server;
using Xunit;
using GameServer = server::GameServer.Server;

/// <summary>
/// The tutorial from a new player's first StartGame, step by step on the expected swipes and
/// taps (kept in GameData.TeachStep) to its end.
/// </summary>
public class TutorialTests
{
	static int Step { get { return NewPlayerTeach.Instance.GetStep(); } }

	/// <summary>Each command and the step it leads to, in game time with 3 s to settle.</summary>
	static void Go(TestGame g, int step, params string[] commands)
	{
		foreach (string c in commands)
		{
			g.Do(c);
			// On failure, the message names the command and the step actually reached.
			Assert.True(g.Until(() => Step == step, 6, false), c + ": step " + Step);
			g.Step(3, false);
		}
	}

	/// <summary>A run whose saved step is the given one.</summary>
	static TestGame SavedAt(int step)
	{
		string prefs;
		// This first game only writes the step into its data and hands back its prefs.
		using (TestGame g = new TestGame(login: false))
		{
			TestGame.Data.TeachStep = step;
			TestGame.Data.Save();
			prefs = g.Prefs;
		}
		// The returned game starts from those prefs, with no server passed.
		return new TestGame(null, prefs);
	}

	[Fact]
	public void NewPlayerGoesThroughEveryStepAndResumesAfterARestart()
	{
		GameServer server = new GameServer().Start(0);
		TestGame g = new TestGame(server);
		Go(g, 2, "click StartBtm");
		Go(g, 3, "click NewPlayerTeach");
		Go(g, 4, "click NewPlayerTeach");
		Go(g, 5, "drag Game 0 216");
		Go(g, 6, "click NewPlayerTeach");
		Go(g, 7, "drag Game 0 216");
		Go(g, 8, "click NewPlayerTeach");
		Go(g, 9, "drag Game -100 0");
		g.Dispose();
		// Rebuilding on the same server from the first run's prefs checks that step 9 survives a
		// restart.
		using (g = new TestGame(server, g.Prefs))
		{
			Assert.Equal(9, Step);
			// StartBtm resumes play without advancing, so the expected step stays 9.
			Go(g, 9, "click StartBtm");
			Go(g, 10, "drag Game 0 216");
			Go(g, 11, "click NewPlayerTeach");
			Go(g, 12, "drag Game 0 216");
			Go(g, 13, "click NewPlayerTeach");
			Go(g, 14, "drag Game 0 -200");
			Go(g, 15, "click NewPlayerTeach");
			Go(g, 16, "drag Game 0 -200");
			Go(g, 17, "drag Game 0 216");
			Go(g, 18, "click NewPlayerTeach");
			Go(g, 19, "doubleclick Game");
			Go(g, 21, "click NewPlayerTeach");
			Go(g, 23, "click Pack");
			// Only the fourth card tap moves the step, from 23 to 24.
			g.Do("click card1"); g.Do("click card2"); g.Do("click card3");
			Go(g, 24, "click card4");
			g.Do("click ClothBtm");
			g.Step(1, false);
			Go(g, 25, "click thing1");
			Go(g, 26, "click ChangeCompound");
			Go(g, 27, "click thing1");
			Go(g, 28, "click Compound");
			Go(g, 29, "click ConfirmBtm");
			Assert.False(NewPlayerTeach.Instance.IsInTeach());
			g.Do("click HomePageBtm3");
			g.Step(1, false);
			g.Do("click StartBtm");
			Assert.True(g.Until(() => g.Screen.Contains("\nInfoChangeWindow\n"), 3, false), g.Screen);
			Assert.Contains("coins ", g.Screen);
		}
		server.Stop();
	}

	[Fact]
	public void ASwipeUpIsHeldBackWhereTheStepExpectsASideStep()
	{
		using (TestGame g = SavedAt(8))
		{
			Go(g, 8, "click StartBtm");
			// At step 8, a swipe up leaves the step at 8 and Goals1 at 0.
			Go(g, 8, "drag Game 0 216");
			g.Step(3, false);
			Assert.Equal(8, Step);
			Assert.Contains("Goals1 = 0\n", g.Screen);
			Go(g, 9, "drag Game -100 0");
		}
	}
}
