using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PracticeTests
{
	[Fact]
	public void Scratch()
	{
		using (TestGame g = new TestGame())
		{
			TestData.Instance.IsDebug = true;
			ActiveStore.ASModel<GameData>.Repository.Single(e => e.UID == 0).TeachStep = 29;
			g.Do("click Setting");
			g.Do("click Practice");
			g.Step(1);
			PlayerAgent pa = MainLoopManager.Instance.GetAgent<PlayerAgent>("MainPlayer");
			Console.WriteLine("shootForce " + Skynet.ServiceRef<GameContextService>().GetType().GetField("gc", System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Instance).GetValue(Skynet.ServiceRef<GameContextService>()) is GameContext gcx ? gcx.shootForce.ToString() : "?");
			for (int y = -600; y <= 600; y += 20)
				Console.WriteLine("JUDGE " + y + " " + pa.Judge(0, y) + " " + pa.Judge(100, y) + " " + pa.Judge(-100, y));
			foreach (int dy in new[] { 300, 600, 900, 1200 })
			{
				g.Do("drag Game 0 " + dy);
				g.Step(4);
				Console.WriteLine("AFTER " + dy + "\n" + g.Screen);
			}
			System.IO.File.WriteAllText("/tmp/job17/scratch.log", g.Log.ToString());
		}
	}
}
