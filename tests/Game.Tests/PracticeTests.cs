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
			Console.WriteLine("shootForce " + GameObject.Find("GameContextService").GetComponent<GameContext>().shootForce);
			foreach (string root in new[] { "P1", "P1_Shoot" })
			{
				pa.P = GameObject.Find(root);
				for (int sp = 0; sp < 10; sp++)
				{
					pa.SP = (ShootPoint)sp; pa.PIndex = sp;
					foreach (int T in new[] { 1000, 1100 })
					{
						pa.T = T;
						string r = root + " " + sp + " T" + T + ":";
						for (int y = -300; y <= 100; y += 20)
							r += " " + y + "=" + pa.Judge(0, y).ToString().Substring(0, 2);
						Console.WriteLine("JUDGE " + r);
					}
				}
			}
			pa.P = GameObject.Find("P1"); pa.SP = 0; pa.PIndex = 0; pa.T = 1000;
			foreach (int dy in new[] { 200, 400, 190, 100, 210 })
			{
				g.Do("drag Game 0 " + dy);
				g.Step(4);
				Console.WriteLine("AFTER " + dy + "\n" + g.Screen);
			}
			System.IO.File.WriteAllText("/tmp/job17/scratch.log", g.Log.ToString());
		}
	}
}
