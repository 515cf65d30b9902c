using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MatchTests
{
	[Fact]
	public void Scratch()
	{
		using (TestGame g = new TestGame())
		{
			g.Server.RobotWait = 0.5;
			TestData.Instance.IsDebug = true;
			GameData d = ActiveStore.ASModel<GameData>.Repository.Single(e => e.UID == 0);
			d.TeachStep = 29;
			d.FirstPlayGame = false;
			d.Save();
			g.Do("click StartBtm");
			g.Do("click StartShoot");
			Assert.True(g.Until(() => g.Screen.Contains("GameCountdownLabel: 00:44"), 15), g.Screen);
			PlayerAgent pa = MainLoopManager.Instance.GetAgent<PlayerAgent>("MainPlayer");
			Console.WriteLine("AGENT " + pa.ID + " " + Game.Current.AllowTouch);
			for (int y = -200; y <= 1400; y += 20)
				Console.WriteLine("JUDGE " + y + " " + pa.Judge(0, y));
			foreach (int dy in new[] { 250, 250, 250, 250 })
			{
				Console.WriteLine("DRAG " + dy + " " + Game.Current.AllowTouch);
				g.Do("drag Game 0 " + dy);
				g.Step(4);
				Console.WriteLine("AFTER " + dy + "\n" + g.Screen);
			}
			System.IO.File.WriteAllText("/tmp/job20/scratch.log", g.Log.ToString());
		}
	}
}
