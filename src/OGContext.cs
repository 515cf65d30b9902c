/*
 * Holds the two player stores of a match and builds end-of-match results from them. _Start must
 * run before the stores are used together: it names them, links each to the other as its opponent,
 * then asks each for its game type.
 */
using System;

public class OGContext:Agent {
	public PlayerStore MainPlayer;
	public PlayerStore RemotePlayer;

	public OGContext():base() {
	}

	public override void _Start() {
		MainPlayer.name = "MainPlayer";
		RemotePlayer.name = "RemotePlayer";
		MainPlayer.SetOpponentStore (RemotePlayer);
		RemotePlayer.SetOpponentStore (MainPlayer);

		MainPlayer.GetGameType ();
		RemotePlayer.GetGameType ();
	}

	public override void _Update() {
	}

	public override void _LateUpdate() {
	}

	public override void Exec(Command cmd) {
	}

	public override void LocalExec(Command cmd) {
	}

	/// <summary>
	/// Matches "MainPlayer" exactly and case-sensitively; any other string, including
	/// "RemotePlayer" or a typo, yields RemotePlayer, and a null name throws.
	/// </summary>
	public PlayerStore GetPlayerStore(string name) {
		if (name.Equals ("MainPlayer"))
			return MainPlayer;
		return RemotePlayer;
	}

	public void GetShootResult(ShootResult r) {
		r.shoot_count = MainPlayer.ShootCount;
		r.shoot_goal = MainPlayer.Goals;
		r.shoot_score = MainPlayer.Score;
		// The result code compares final scores: main player ahead is 1, a tie is 2, behind is 3.
		// For example, 10 against 8 gives 1.
		if (MainPlayer.Score > RemotePlayer.Score)
			r.result = 1;
		else if (MainPlayer.Score == RemotePlayer.Score)
			r.result = 2;
		else
			r.result = 3;
	}

	public void GetBattleResult(BattleResult r) {
		r.battle_block = MainPlayer.Blocks;
		r.battle_count = MainPlayer.ShootCount;
		r.battle_score = MainPlayer.Score;
		r.battle_steal = MainPlayer.Steals;
		r.battle_goal = MainPlayer.Goals;
		r.battle_oppo_score = RemotePlayer.Score;
		r.battle_dunkcount=MainPlayer.DunkCount;
		r.battle_dunkgoal = MainPlayer.DunkGoals;
		// Uses the same 1/2/3 code as GetShootResult.
		if (MainPlayer.Score > RemotePlayer.Score)
			r.result = 1;
		else if (MainPlayer.Score == RemotePlayer.Score)
			r.result = 2;
		else
			r.result = 3;
	}
}
