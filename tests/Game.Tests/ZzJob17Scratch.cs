using System;
using System.Linq;
using Xunit;

public class ZzJob17Scratch
{
	[Fact]
	public void Run()
	{
		using (TestGame g = new TestGame())
		{
			GameData d = ActiveStore.ASModel<GameData>.Repository.Single(e => e.UID == 0);
			d.TeachStep = 29; d.Save();
			g.Do("click Setting"); g.Do("click Practice"); g.Step(1);
			Console.WriteLine("GUARDS " + ListenEscape.Instance.Forbid + Tail.Current.Can_Touch + NewPlayerTeach.Instance.IsInTeach() + SelfUIManager.Instance.IsWaiting + ViewSwitcher.GetSwitcher("Change").CurrentViewId);
			g.Do("key Escape"); g.Step(1);
			Console.WriteLine("PAUSED " + UnityEngine.Time.timeScale + "\n" + g.Screen);
			g.Do("click ResumeBtm"); g.Step(1);
			Console.WriteLine("RESUMED " + UnityEngine.Time.timeScale + "\n" + g.Screen);
			g.Do("key Escape"); g.Step(1);
			g.Do("click Retrybg"); g.Step(2);
			Console.WriteLine("RETRY " + UnityEngine.Time.timeScale + " " + Skynet.ServiceRef<GameContextService>().GetGameType() + "\n" + g.Screen);
			System.IO.File.WriteAllText("/tmp/job17/scratch.log", g.Log.ToString());
		}
	}
}
