using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PauseTests
{
	[Fact]
	public void Scratch()
	{
		using (TestGame g = new TestGame())
		{
			TestData.Instance.IsDebug = true;
			GameData d = ActiveStore.ASModel<GameData>.Repository.Single(e => e.UID == 0); d.TeachStep = 29; d.Save();
			Action<string> S = t => Console.WriteLine("SCREEN " + t + "\n" + g.Screen);
			g.Do("click HomePageBtm1"); g.Step(1); S("career");
			g.Do("click EnterOneOne"); g.Step(3); S("enter");
			g.Do("click CareerBeginWindow"); g.Step(2); S("begun");
			g.Do("key Escape"); g.Step(0.1f); S("paused"); g.Step(2); S("paused2");
			g.Do("click ResumeBtm"); g.Step(2); S("resumed");
			g.Do("key Escape"); g.Step(0.1f);
			g.Do("click Retrybg"); g.Step(3); S("retried");
			g.Do("click CareerBeginWindow"); g.Step(2); S("begun2");
			g.Do("click Back"); g.Step(0.1f);
			g.Do("click QuitBtm"); g.Step(1); S("quit");
			System.IO.File.WriteAllText("/tmp/job22/scratch.log", g.Log.ToString());
		}
	}
}
public class PauseOnlineTests
{
	[Fact]
	public void Scratch()
	{
		using (TestGame g = new TestGame())
		{
			g.Server.RobotWait = 0.5;
			TestData.Instance.IsDebug = true;
			GameData d = ActiveStore.ASModel<GameData>.Repository.Single(e => e.UID == 0);
			d.TeachStep = 29; d.FirstPlayGame = false; d.Save();
			Action<string> S = t => Console.WriteLine("SCREEN " + t + "\n" + g.Screen);
			g.Do("click StartBtm");
			g.Do("click StartShoot");
			bool ok = g.Until(() => g.Screen.Contains("GameCountdownLabel: 00:4"), 15);
			S("started " + ok);
			g.Do("key Escape"); g.Step(0.5f); S("esc");
			g.Do("click No"); g.Step(1); S("no");
			g.Do("click Back"); g.Step(0.5f);
			g.Do("click Yes"); g.Step(0.5f); S("yes1");
			g.Do("click Yes"); g.Step(2); S("yes2");
			g.Do("click ShowPersonalInfo"); g.Step(0.5f); S("profile");
			System.IO.File.WriteAllText("/tmp/job22/online.log", g.Log.ToString());
		}
	}
}
