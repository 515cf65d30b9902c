extern alias server;
using System.Linq;
using UnityEngine;
using Xunit;
using GameServer = server::GameServer.Server;

/// <summary>
/// The Game view's swipes, double tap and tap in a battle against the server's robot. The
/// test holds the robot's AI and plays its side through FrameService, as the AI would.
/// </summary>
public class ControlsTests
{
	static PlayerStore me, robot;

	/// <summary>
	/// A battle against the robot, started, with the robot's AI stopped.
	/// </summary>
	static TestGame Battle()
	{
		TestGame g = MatchTests.OnOneOneMode(new GameServer { RobotWait = 0.5 }.Start(0));
		g.Do("click StartSolo");
		PlayerAgent ai = MainLoopManager.Instance.GetAgent<PlayerAgent>("RemotePlayer");
		Assert.True(g.Until(() => ai.OpenAI && Game.Current.AllowTouch, 10), g.Screen);
		ai.OpenAI = false;
		OGContext og = MainLoopManager.Instance.GetAgent<OGContext>("OG");
		me = og.MainPlayer;
		robot = og.RemotePlayer;
		return g;
	}

	/// <summary>
	/// Plays the robot's swipe of the given type.
	/// </summary>
	static void Robot(CMDType type)
	{
		Skynet.From<FrameService>().To<FrameService>(s => s.AddCmdToCurrentFrame(new Command().AddArg1(0).AddArg2(0).AddType(type).AddPlayerID(0)));
	}

	/// <summary>
	/// Until the local player is the defender, after a shot as the attacker.
	/// </summary>
	static void ToDefence(TestGame g)
	{
		g.Until(() => me.State == PlayerActionState.Idle, 1);
		g.Do("drag Game 0 250");
		// Defender or Defender_postup, by the layout the server picked.
		Assert.True(g.Until(() => me.GetFSM().GetPlayerChar().ToString().StartsWith("Defender") && me.State == PlayerActionState.Idle, 6), me.State + "");
	}

	[Fact]
	public void DunkMoveAndBlockAgainstRobot()
	{
		using (TestGame g = Battle())
		{
			// Full energy (two goals' worth, then a third), a double tap, and a tap in the bar's
			// window: a dunk goal of 2 or 3.
			Game.Current.Dunk_Energy = 68;
			Game.Current.CanDunk(ShootState.NormalShot);
			g.Do("doubleclick Game");
			Transform marker = Game.Current.DunkLimitMove.transform;
			Assert.True(g.Until(() => marker.GetComponent<UIAnchor>().relativeOffset.x >= 0.62f, 4), me.State + "");
			g.Do("click Game");
			Assert.True(g.Until(() => me.DunkGoals == 1 && me.State == PlayerActionState.Idle, 5), me.State + " " + me.Score);
			Assert.InRange(me.Score, 2, 3);
			// A swipe left: the attacker stands on the left.
			g.Do("drag Game -100 0");
			Assert.True(g.Until(() => me.GetCurrentStandState() == PlayerStandState.Left, 1), me.GetCurrentStandState() + "");
			// As the defender, a swipe up while the robot is ready to shoot blocks it.
			ToDefence(g);
			Robot(CMDType.Up);
			Assert.True(g.Until(() => robot.State == PlayerActionState.ReadyToShoot, 2), robot.State + "");
			g.Do("drag Game 0 250");
			Assert.True(g.Until(() => me.Blocks == 1, 2), me.State + " " + robot.State);
			Assert.Equal(PlayerActionState.WaitingChangeToDefender, robot.State);
			g.Server.Stop();
		}
	}

	[Fact]
	public void StealFailsOrSucceedsByTheSharedRoll()
	{
		using (TestGame g = Battle())
		{
			ToDefence(g);
			// The hit chance with steal 20 is 80 of 0..100: seeds whose first roll misses and hits.
			int[] seeds = new int[2];
			for (int s = 1; seeds.Contains(0); s++)
			{
				RandomWELL r = new RandomWELL();
				r.srand(s);
				seeds[r.Range(0, 101) > 80 ? 0 : 1] = s;
			}
			for (int i = 0; i < 2; i++)
			{
				Assert.True(g.Until(() => me.State == PlayerActionState.Idle, 1), me.State + "");
				Skynet.ServiceRef<GameContextService>().GetRandom().srand(seeds[i]);
				g.Do("drag Game 0 -200");
				Assert.True(g.Until(() => i == 0 ? me.State == PlayerActionState.StealFailing : me.Steals == 1, 1), me.State + "");
			}
			g.Server.Stop();
		}
	}
}
