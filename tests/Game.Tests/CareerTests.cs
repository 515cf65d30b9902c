using System;
using UnityEngine;
using Xunit;

public class CareerTests
{
	[Fact]
	public void Scratch()
	{
		using (TestGame g = new TestGame(null, SignInTests.PastTutorial()))
		{
			TestData.Instance.IsDebug = true;
			g.Do("click HomePageBtm1");
			g.Step(1);
			g.Do("click EnterShoot");
			g.Step(2);
			g.Do("click CareerBeginWindow");
			g.Step(2);
			for (int i = 0; i < 6; i++)
			{
				g.Do("drag Game 0 216");
				g.Step(4, false);
				Console.WriteLine("AFTER\n" + g.Screen);
			}
			g.Step(6, false);
			Console.WriteLine("END\n" + g.Screen);
			System.IO.File.WriteAllText("/tmp/job18/scratch.log", g.Log.ToString());
		}
	}
}
