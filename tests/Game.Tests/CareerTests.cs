using System;
using UnityEngine;
using Xunit;

public class CareerTests
{
	[Fact]
	public void Scratch()
	{
		using (TestGame g = new TestGame())
		{
			TestData.Instance.IsDebug = true; TestData.Instance.CloseNewTeach = true;
			g.Do("click HomePageBtm1");
			g.Step(1);
			g.Do("click EnterOneOne");
			g.Step(2);
			g.Do("click CareerBeginWindow");
			g.Step(2);
			for (int i = 0; i < 10; i++)
			{
				g.Do("drag Game 0 600");
				g.Step(3, false);
				Console.WriteLine("AFTER\n" + g.Screen);
			}
			g.Step(60, false);
			Console.WriteLine("END\n" + g.Screen);
			System.IO.File.WriteAllText("/tmp/job18/scratch.log", g.Log.ToString());
		}
	}
}
