using System;
using UnityEngine;
using Xunit;

public class TutorialTests
{
	[Fact]
	public void Scratch()
	{
		using (TestGame g = new TestGame())
		{
			TestData.Instance.IsDebug = true;
			Func<string> st = () => "STEP " + NewPlayerTeach.Instance.GetStep();
			Console.WriteLine(st());
			g.Do("click StartBtm");
			g.Step(2);
			Console.WriteLine(st() + "\n" + g.Screen);
			g.Do("click NewPlayerTeach"); g.Step(1); Console.WriteLine(st());
			g.Do("click NewPlayerTeach"); g.Step(1); Console.WriteLine(st());
			for (int i = 0; i < 4; i++)
			{
				g.Do("drag Game 0 216");
				for (int k = 0; k < 150; k++) { g.Step(0.02f); var b = GameObject.Find("Ball"); Console.WriteLine("F " + Time.frameCount + " " + (b ? b.transform.position.ToString() : "-") + " " + string.Join(",", System.Linq.Enumerable.Select(DWorld.Instance.GetContacts(), m => m.GetA().BodyComponent.name + "/" + m.GetB().BodyComponent.name))); }
				Console.WriteLine(st() + "\n" + g.Screen);
			}
			System.IO.File.WriteAllText("/tmp/job19/scratch.log", g.Log.ToString());
		}
	}
}
