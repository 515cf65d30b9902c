using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// J20: the project's own test tools, run as a developer would call them.
/// </summary>
public class ToolTests
{
	[Fact]
	public void MoreGameWithTheComputerPresetTrainsEachTestMode()
	{
		var modes = new[] { TestMode.Shooter1, TestMode.Shooter2, TestMode.Battle1, TestMode.Battle2, TestMode.PostBattle };
		var types = new[] { GameType.Shoot_1, GameType.Local_Shoot_2, GameType.Local_Battle, GameType.Local_Battle, GameType.Local_Battle };
		for (int i = 0; i < modes.Length; i++)
			using (TestGame g = new TestGame(login: false))
			{
				g.Step(0.5f, false);
				GameObject.Find("BuildAPKPreparation").GetComponent<BuildAPKPreparation>().AfterReloadUI2();
				TestData.Instance.testMode = modes[i];
				g.Do("click MoreGameBtm");
				g.Step(0.5f, false);
				Assert.Equal(types[i], GameObject.Find("GameContextService").GetComponent<GameContext>().gameType);
				Assert.Contains("99:99", g.Screen);
			}
	}
}
