/*
 * Drives the lockstep without the game's start scene. Build makes the services, the loop, the OG
 * context and two player agents sharing one ball. Tests then advance it either by 0.05 s host
 * steps through the services or by calling each agent's Exec once per tick. Every test calls Build
 * first, because it resets the Host and replaces the static fields; GameView is added where the
 * duel updates the countdown. The checks cover the order of local frames, a shot's length in
 * ticks, a delayed event dropped by an FSM reset, and a steal decided alike from a shared seed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FMath;
using UnityEngine;
using Xunit;

public class LockstepTests
{
	/// <summary>
	/// Static and overwritten by each Build, so a test sees only the scene it built; xUnit runs one
	/// class's tests one after another, so they do not clash.
	/// </summary>
	static MainLoopManager loop;
	static OGContext og;
	static PlayerAgent main, remote;

	static SerializableVector3F V(int x, int y, int z)
	{
		var v = new SerializableVector3F();
		v.Set(new Fix32(x), new Fix32(y), new Fix32(z));
		return v;
	}

	// A shooting spot facing the basket 5 m away along -z.
	static GameObject Point(string name, GameObject parent)
	{
		var p = new GameObject(name).AddComponent<PointInfo>();
		if (parent != null)
			p.transform.parent = parent.transform;
		p.Pos = V(0, 0, 5);
		p.Forward = V(0, 0, -1);
		p.Right = V(-1, 0, 0);
		p.Up = V(0, 1, 0);
		return p.gameObject;
	}

	static PlayerAgent Agent(string name, PlayerRole role, long id, BallManager ball)
	{
		var a = new GameObject(name).AddComponent<PlayerAgent>();
		a.Name = name;
		a.playRole = role;
		a.ID = id;
		a.Ball = ball;
		a.P = new GameObject("P");
		Point("P1", a.P);
		Point("P2", a.P);
		// The hoop manager sits on the same object as the agent and is wired into its
		// PlayerManager.
		a.gameObject.AddComponent<PlayerManager>().Hoop = a.gameObject.AddComponent<BasketHoopManager>();
		// The loop's agent list ends up in this order: og first, then MainPlayer, then
		// RemotePlayer.
		loop.Agents.Add(a);
		return a;
	}

	// The part of the scene the lockstep uses: the services, the loop with "OG", "MainPlayer"
	// (user 7) and "RemotePlayer" (0) and their spots, and a ball with nothing to hit, so every
	// shot misses.
	static void Build()
	{
		// Each Build points PLAYERPREFS_FILE at a new temporary file name, so prefs saved by one
		// build never reach the next.
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json"));
		Host.Reset();
		var go = new GameObject("Root");
		go.AddComponent<PlayerStaticData>();
		go.AddComponent<TestData>();
		go.AddComponent<GameContext>();
		go.AddComponent<GameContextService>();
		go.AddComponent<FrameService>();
		go.AddComponent<LocalService>();
		FSMLog log = go.AddComponent<FSMLog>();
		log.MainPlayer = new List<string>();
		log.RemotePlayer = new List<string>();
		go.AddComponent<LockStepManager>();
		go.AddComponent<BasketryManager>().Center = Point("Center", null);
		loop = go.AddComponent<MainLoopManager>();
		og = go.AddComponent<OGContext>();
		og.Name = "OG";
		og.MainPlayer = new PlayerStore();
		og.RemotePlayer = new PlayerStore();
		loop.Agents.Add(og);
		BallManager bm = PhysicsTests.Ball();
		main = Agent("MainPlayer", PlayerRole.MainPlayer, 7, bm);
		remote = Agent("RemotePlayer", PlayerRole.RemotePlayer, 0, bm);
		Host.Step(0.05f);
	}

	// The Game view's countdown, which every duel tick updates.
	static void GameView()
	{
		Game.Current = new GameObject("Game").AddComponent<Game>();
		Game.Current.GameCountdown = new UReact._string();
		Game.Current.GameCountdownLabel = Game.Current.gameObject.AddComponent<Label>();
	}

	static Command Cmd(CMDType t, long id)
	{
		return new Command().AddArg1(0).AddArg2(0).AddType(t).AddPlayerID(id);
	}

	static void Steps(int n)
	{
		for (int i = 0; i < n; i++)
			Host.Step(0.05f);
	}

	[Fact]
	public void LocalFramesReachAgentsInOrderWithNoActionFillers()
	{
		Build();
		var from = Skynet.From<FrameService>();
		// Both agents are set up before the game starts for users 7 and 0, and only then does the
		// main loop begin.
		from.To<FrameService>(s => s.InitAgent("MainPlayer", GameMode.Shoot, PlayerChar.Shooter, GameType.Train));
		from.To<FrameService>(s => s.InitAgent("RemotePlayer", GameMode.Shoot, PlayerChar.Shooter, GameType.Train));
		from.To<LocalService>(s => s.StartGame(7, 0));
		from.To<FrameService>(s => s.StartMainLoop());
		Steps(5);
		from.To<LocalService>(s => s.SendCmd(Cmd(CMDType.Left, 7)));
		Steps(5);
		from.To<LocalService>(s => s.SendCmd(Cmd(CMDType.Right, 7)));
		Steps(5);
		from.To<LocalService>(s => s.StopGame());
		Steps(5);
		// Only the two sent commands appear in the round; steps without input add no NoAction
		// entries.
		Assert.Equal(new[] { CMDType.Left, CMDType.Right }, og.MainPlayer.GetCurrentRoundStore().Cmds.Select(c => c.action));
		Assert.Empty(og.RemotePlayer.GetCurrentRoundStore().Cmds);
		// Three blocks of 5 steps run before StopGame, one frame per step, so 5 + 5 + 5 = 15; the
		// last 5 steps add none.
		Assert.Equal(15, og.MainPlayer.Frames);
		Assert.Equal(15, og.RemotePlayer.Frames);
		Assert.Equal(CMDType.NoAction, og.MainPlayer.CurrentCmd.CType);
	}

	static void Ticks(PlayerAgent a, int n, CMDType t = CMDType.NoAction)
	{
		// Exec is called directly with the agent's own ID, without FrameService, so one call is
		// one tick.
		for (int i = 0; i < n; i++)
			a.Exec(Cmd(t, a.ID));
	}

	[Fact]
	public void UpTakesShooterThroughItsShot()
	{
		Build();
		main.InitGame(GameMode.Shoot, PlayerChar.Shooter, GameType.Train);
		Ticks(main, 1, CMDType.Up);
		// The ball has nothing to hit, so the shot begun by Up misses at once.
		Assert.Equal(PlayerActionState.Missing, og.MainPlayer.State);
		Assert.Equal(1, og.MainPlayer.ShootCount);
		// After the Up tick and 19 more, the shot is still Missing; the 21st tick returns to Idle
		// with one round recorded.
		Ticks(main, 19);
		Assert.Equal(PlayerActionState.Missing, main.GetActiveState());
		Ticks(main, 1);
		Assert.Equal(PlayerActionState.Idle, og.MainPlayer.State);
		Assert.Single(og.MainPlayer.Rounds);
	}

	[Fact]
	public void DelayedEventFiresAfterItsTicksAndNotAfterReset()
	{
		Build();
		GameView();
		main.InitGame(GameMode.Combat, PlayerChar.Attacker, GameType.Local_Battle);
		Ticks(main, 1, CMDType.Down);
		Ticks(main, 4);
		// A Down fake lasts 5 ticks: after 1 + 4 ticks it is still Faking, and the sixth tick
		// returns it to Idle.
		Assert.Equal(PlayerActionState.Faking, main.GetActiveState());
		Ticks(main, 1);
		Assert.Equal(PlayerActionState.Idle, main.GetActiveState());
		Ticks(main, 1, CMDType.Down);
		Ticks(main, 2);
		// The first fake's end was due 6 ticks after its Down, inside the next 1 + 3 ticks. Still
		// Faking afterwards shows that the reset dropped it, and Idle 6 ticks after the second
		// Down shows that the new one fired.
		og.MainPlayer.GetFSM().Reset();
		Ticks(main, 1, CMDType.Down);
		Ticks(main, 3);
		Assert.Equal(PlayerActionState.Faking, main.GetActiveState());
		Ticks(main, 2);
		Assert.Equal(PlayerActionState.Idle, main.GetActiveState());
	}

	// One frame of the duel: the attacker's command, then the defender's.
	static void Frame(CMDType attack, CMDType guard, int n = 1)
	{
		// Within each frame the attacker ticks before the defender.
		for (int i = 0; i < n; i++) {
			Ticks(main, 1, attack);
			Ticks(remote, 1, guard);
		}
	}

	[Fact]
	public void StealRollGivesTheSameOutcomeForAgentsSeededAlike()
	{
		// Seed 1 draws a hit and seed 2 a miss for the steal value 20 (hit chance 80).
		foreach (int seed in new[] { 1, 2 }) {
			// The whole scene is rebuilt for each seed, so both runs start from the same state.
			Build();
			GameView();
			new GameObject("Teach").AddComponent<NewPlayerTeach>();
			TestData.Instance.CloseNewTeach = true;
			main.InitGame(GameMode.Combat, PlayerChar.Attacker, GameType.Local_Battle);
			remote.InitGame(GameMode.Combat, PlayerChar.Defender, GameType.Local_Battle);
			loop.StartMainLoop();
			// The seed is set after the loop starts and before any command, so the steal's roll is
			// the generator's first draw, which other repeats.
			Skynet.ServiceRef<GameContextService>().GetRandom().srand(seed);
			// Opposite sides, then a steal, resolved 5 ticks later.
			Frame(CMDType.Left, CMDType.NoAction);
			Frame(CMDType.NoAction, CMDType.Right);
			Frame(CMDType.NoAction, CMDType.NoAction, 3);
			Frame(CMDType.NoAction, CMDType.Down);
			Frame(CMDType.NoAction, CMDType.NoAction, 5);
			RandomWELL other = new RandomWELL();
			other.srand(seed);
			int steal = ActiveStore.ASModel<SelfAbilityInfo>.Repository.First(e => e.UID == 0).steal;
			// The chance is 80 plus (steal - 20) / 3 in integer division, so steal 20 gives 80 and
			// steal 26 gives 82. A first draw from 0 to 100 at or below the chance means exactly
			// one steal.
			Assert.Equal(80 + (steal - 20) / 3 >= other.Range(0, 101) ? 1 : 0, og.RemotePlayer.Steals);
		}
	}
}
