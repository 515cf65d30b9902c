/// <summary>
/// Two per-player state machines drive a shot round: a command fires DoShoot, entering Shooting
/// judges the shot from the command's arguments and records it in the player's store, and then a
/// Goaling or Missing state hands goal or miss data to the agent before a round-end state returns
/// to Idle. Trainer queues its own DoGoal or DoMiss and also has Left and Right moves, while
/// Shooter logs every command to its store, mirrors its state there and depends on DoGoal or DoMiss
/// being fired from outside the class. Each instance reaches its PlayerStore through the OGContext
/// registered as "OG", chosen by the agent's play role.
/// </summary>
public class Trainer : FSMTrigger {
	/// <summary>
	/// Starts in Idle; every transition comes from initAttacker.
	/// </summary>
	private TinyStateMachine<PlayerActionState, PlayerActionEvent> machine;
	private PlayerAgent agent = null;
	private PlayerChar playerChar=PlayerChar.None;
	/// <summary>
	/// Only assigned here, so onLeftMovingEnter and onRightMovingEnter always take their Middle
	/// branch.
	/// </summary>
	private PlayerStandState standState=PlayerStandState.Middle;
	/// <summary>
	/// Set in onExec before the event fires, so that onShootingEnter can read the triggering
	/// command's arguments.
	/// </summary>
	private Command currentCmd;
	/// <summary>
	/// Keeps the shot judged in onShootingEnter for onGoalingEnter.
	/// </summary>
	private ShootState currentSS;
	public Trainer (PlayerAgent agent, PlayerChar r) {
		playerChar = r;
		machine = new TinyStateMachine<PlayerActionState, PlayerActionEvent>(PlayerActionState.Idle);
		this.agent = agent;
		// GetPlayerStore below needs the "OG" OGContext to be registered with MainLoopManager
		// already, with its stores set.
		initAttacker ();

		GetPlayerStore ().Reset ();
		// Registers this instance with the store as its FSMTrigger.
		GetPlayerStore ().SetFSM ((FSMTrigger)this);
	}
	protected override void onReset() {
		machine.Reset ();
	}
	public override PlayerChar GetPlayerChar() {
		return playerChar;
	}
	public override string who() {
		// Produces a debug label such as "Trainer:Idle:MainPlayer".
		return playerChar.ToString () + ":" + machine.State + ":" + agent.playRole.ToString ();
	}
	public override void _Update() {
	}
	protected override void onExec (Command cmd)
	{
		currentCmd=cmd;
		// Commands are ignored unless this instance plays the Trainer character; Up fires DoShoot
		// whether or not the command is local.
		switch(playerChar){
		case PlayerChar.Trainer:
			switch (cmd.CType) {
			case CMDType.None:
				break;
			case CMDType.Up:
				FSM (PlayerActionEvent.DoShoot);
				break;
			}
			break;
		}
	}
	public override void OnLocalExec(Command cmd){
	}
	public override void FSM(PlayerActionEvent e) {
		machine.Fire (e);
	}
	public override PlayerActionState GetActiveState() {
		return machine.State;
	}
	public override PlayerStandState GetStandState(){
		return PlayerStandState.Middle;
	}

	/// <summary>
	/// MainPlayer maps to RemotePlayer, and any other role maps to MainPlayer.
	/// </summary>
	private PlayerRole getOpponent(){
		PlayerRole opponentRole = PlayerRole.MainPlayer;
		if (agent.playRole == PlayerRole.MainPlayer)
			opponentRole = PlayerRole.RemotePlayer;
		return opponentRole;
	}

	private void initAttacker() {
		// Each Tr adds a from-state, event and to-state, and On attaches a handler to that
		// transition. The Missing branch reaches ChangingToAttacker through
		// onChangingToDefenderEnter.
		machine
			.Tr(PlayerActionState.Idle, PlayerActionEvent.DoShoot, PlayerActionState.Shooting).On(onShootingEnter)
			.Tr(PlayerActionState.Shooting, PlayerActionEvent.DoGoal, PlayerActionState.Goaling).On(onGoalingEnter)
			.Tr (PlayerActionState.Goaling, PlayerActionEvent.DoChangeToAttacker, PlayerActionState.ChangingToAttacker).On(onChangingToAttackerEnter)
			.Tr (PlayerActionState.ChangingToAttacker, PlayerActionEvent.DoIdle, PlayerActionState.Idle)
			.Tr(PlayerActionState.Shooting, PlayerActionEvent.DoMiss, PlayerActionState.Missing).On(onMissingEnter)
			.Tr (PlayerActionState.Missing, PlayerActionEvent.DoChangeToAttacker, PlayerActionState.ChangingToAttacker).On(onChangingToDefenderEnter)
			.Tr (PlayerActionState.ChangingToAttacker, PlayerActionEvent.DoIdle, PlayerActionState.Idle)

			.Tr(PlayerActionState.Idle, PlayerActionEvent.DoLeft, PlayerActionState.Left).On(onLeftMovingEnter)
			.Tr (PlayerActionState.Left, PlayerActionEvent.DoIdle, PlayerActionState.Idle)
			.Tr(PlayerActionState.Idle, PlayerActionEvent.DoRight, PlayerActionState.Right).On(onRightMovingEnter)
			.Tr (PlayerActionState.Right, PlayerActionEvent.DoIdle, PlayerActionState.Idle)
			;
	}

	public OGContext GetOGContext(){
		return MainLoopManager.Instance.GetAgent<OGContext> ("OG");
	}
	public PlayerStore GetPlayerStore() {
		return GetOGContext ().GetPlayerStore (agent.playRole.ToString ());
	}

	/// <summary>
	/// Both branches queue DoIdle with delay 5 and then move. DoIdle with delay 1 is queued in
	/// every case, so a stand state other than Middle or Right still leads back to Idle.
	/// </summary>
	private void onLeftMovingEnter(){
		if (standState == PlayerStandState.Middle) {
			SendEventDelay (PlayerActionEvent.DoIdle, 5);
			agent.Action_Left ();
		} else if (standState == PlayerStandState.Right) {
			SendEventDelay (PlayerActionEvent.DoIdle, 5);
			agent.Action_Left();
		}
		SendEventDelay(PlayerActionEvent.DoIdle, 1);
	}

	private void onRightMovingEnter(){
		if (standState == PlayerStandState.Middle) {
			SendEventDelay (PlayerActionEvent.DoIdle, 5);
			agent.Action_Right ();
		} else if (standState == PlayerStandState.Left) {
			SendEventDelay (PlayerActionEvent.DoIdle, 5);
			agent.Action_Right ();
		}
		SendEventDelay(PlayerActionEvent.DoIdle, 1);
	}
	private void onShootingEnter() {
		Command cmd = currentCmd;
		// Arg1 and Arg2 of the Up command decide the ShootState. Miss or None queues DoMiss below;
		// any other result queues DoGoal.
		ShootState ss = agent.Judge (cmd.Arg1, cmd.Arg2);
		currentSS=ss;
		ShootData sd=new ShootData ();
		agent.handleShootData (sd, cmd);
		// The shot is recorded in the store before the agent's shot actions run, with both of the
		// last two flags false.
		GetPlayerStore ().Shoot (ss, sd.IsThree, false, false);

		agent.Action_Shoot(sd);
		agent.Action_Attacker_BallShot (agent.playChar);
		if (ss == ShootState.Miss || ss==ShootState.None) {
			SendEventDelay (PlayerActionEvent.DoMiss, 1);
		} else
			SendEventDelay (PlayerActionEvent.DoGoal, 1);
	}

	private void onGoalingEnter() {
		agent.ShootChangeP (true);
		ShootState ss = currentSS;

		GoalData goalData = new GoalData ();
		// Score and ScoreDiff are read after the shot was recorded in onShootingEnter.
		goalData.Score = GetPlayerStore ().Score;
		goalData.ScoreDiff = GetPlayerStore ().ScoreDiff;
		goalData.SS = ss;
		agent.Action_SetGoalData(goalData);

		SendEventDelay (PlayerActionEvent.DoChangeToAttacker, 1);
	}

	private void onChangingToAttackerEnter() {
		RoundEndData roundEndData = new RoundEndData ();
		agent.handleRoundEndData (roundEndData, PlayerChar.Trainer);
		agent.Action_SetRoundEndData (roundEndData);

		playerChar=PlayerChar.Trainer;
		agent.playChar=playerChar;
		// Sets the character back to Trainer on both the agent and this object, then schedules
		// Action_RoundEnd after 2.0 while queuing the return to Idle.
		Skynet.Timeout (2.0f, () => { agent.Action_RoundEnd();});
		SendEventDelay (PlayerActionEvent.DoIdle, 1);
	}

	/// <summary>
	/// Runs the same steps as onChangingToAttackerEnter and is reached from Missing.
	/// </summary>
	private void onChangingToDefenderEnter(){
		RoundEndData roundEndData = new RoundEndData ();
		agent.handleRoundEndData (roundEndData, PlayerChar.Trainer);
		agent.Action_SetRoundEndData (roundEndData);

		playerChar=PlayerChar.Trainer;
		agent.playChar=playerChar;
		Skynet.Timeout (2.0f, () => { agent.Action_RoundEnd();});
		SendEventDelay (PlayerActionEvent.DoIdle, 1);
	}

	private void onMissingEnter() {
		// ShootChangeP gets false here and true in onGoalingEnter.
		agent.ShootChangeP (false);

		agent.Action_SetMiss (ShootState.Miss);
		SendEventDelay (PlayerActionEvent.DoChangeToAttacker, 1);
	}
}

public class Shooter : FSMTrigger{
	private TinyStateMachine<PlayerActionState, PlayerActionEvent> machine;
	private PlayerAgent agent = null;
	private PlayerChar playerChar=PlayerChar.Shooter;
	private Command currentCmd;
	private ShootState currentSS;

	public Shooter (PlayerAgent agent, PlayerChar r) {
		playerChar = r;
		machine = new TinyStateMachine<PlayerActionState, PlayerActionEvent>(PlayerActionState.Idle);
		this.agent = agent;
		initAttacker ();

		GetPlayerStore ().Reset ();
		GetPlayerStore ().SetFSM ((FSMTrigger)this);
	}
	protected override void onReset() {
		machine.Reset ();
	}
	public override PlayerChar GetPlayerChar() {
		return playerChar;
	}
	public override string who() {
		return playerChar.ToString () + ":" + machine.State + ":" + agent.playRole.ToString ();
	}
	public override void _Update() {
	}
	protected override void onExec (Command cmd)
	{
		// Every command is appended to the store and steps it, whatever its type and whatever
		// character this instance plays.
		currentCmd=cmd;
		GetPlayerStore ().AddCMD (cmd);
		GetPlayerStore ().Shooter_Step ();

		switch(playerChar){
		case PlayerChar.Shooter:
			switch (cmd.CType) {
			case CMDType.None:
				break;
			case CMDType.Up:
				// Only non-local Up commands start a shot, and only while this instance plays
				// Shooter.
				if (!cmd.IsLocal)
					FSM (PlayerActionEvent.DoShoot);
				break;
			}
			break;
		}
	}
	public override void OnLocalExec(Command cmd){
	}
	public override void FSM(PlayerActionEvent e) {
		// While the handlers inside Fire run, the store still shows the state held before the
		// event; the second write records the state that was reached.
		GetPlayerStore ().State = machine.State;
		machine.Fire (e);
		GetPlayerStore ().State = machine.State;
	}
	public override PlayerActionState GetActiveState() {
		return machine.State;
	}
	public override PlayerStandState GetStandState(){
		return PlayerStandState.Middle;
	}

	private void initAttacker() {
		// Goaling and Missing both lead to ChangingToAttacker through the same handler.
		machine
			.Tr(PlayerActionState.Idle, PlayerActionEvent.DoShoot, PlayerActionState.Shooting).On(onShootingEnter)
			.Tr(PlayerActionState.Shooting, PlayerActionEvent.DoGoal, PlayerActionState.Goaling).On(onGoalingEnter)
			.Tr (PlayerActionState.Goaling, PlayerActionEvent.DoChangeToAttacker, PlayerActionState.ChangingToAttacker).On(onChangingToAttackerEnter)
			.Tr (PlayerActionState.ChangingToAttacker, PlayerActionEvent.DoIdle, PlayerActionState.Idle)
			.Tr(PlayerActionState.Shooting, PlayerActionEvent.DoMiss, PlayerActionState.Missing).On(onMissingEnter)
			.Tr (PlayerActionState.Missing, PlayerActionEvent.DoChangeToAttacker, PlayerActionState.ChangingToAttacker).On(onChangingToAttackerEnter)
			.Tr (PlayerActionState.ChangingToAttacker, PlayerActionEvent.DoIdle, PlayerActionState.Idle)

			;
	}
	private void onShootingEnter() {
		Command cmd = currentCmd;
		ShootState ss = agent.Judge (cmd.Arg1, cmd.Arg2);
		currentSS=ss;

		ShootData sd=new ShootData ();
		agent.handleShootData (sd, cmd);
		agent.Action_Shoot(sd);
		agent.Action_Attacker_BallShot (agent.playChar);
		// Unlike Trainer, no DoGoal or DoMiss is queued here. The store records the shot after the
		// agent actions, passing IsSpecialBall and true.
		GetPlayerStore ().Shoot (ss, sd.IsThree, sd.IsSpecialBall, true);
	}

	public OGContext GetOGContext(){
		return MainLoopManager.Instance.GetAgent<OGContext> ("OG");
	}
	public PlayerStore GetPlayerStore() {
		return GetOGContext ().GetPlayerStore (agent.playRole.ToString ());
	}

	private void onGoalingEnter() {
		agent.ShootChangeP (true);
		ShootState ss =currentSS;

		GoalData goalData = new GoalData ();
		goalData.Score = GetPlayerStore ().Score;
		goalData.ScoreDiff = GetPlayerStore ().ScoreDiff;
		goalData.SS = ss;
		agent.Action_SetGoalData(goalData);

		// Waits with delay 20 before the round-end transition, where Trainer uses 1.
		SendEventDelay (PlayerActionEvent.DoChangeToAttacker, 20);
	}

	private void onChangingToAttackerEnter() {
		RoundEndData roundEndData = new RoundEndData ();
		agent.handleRoundEndData (roundEndData, PlayerChar.Shooter);
		agent.Action_SetRoundEndData (roundEndData);

		playerChar=PlayerChar.Shooter;
		agent.playChar=playerChar;
		// When agent.GetThree is true, Action_RoundEnd waits 2.5; otherwise it waits 2.0.
		float delay = agent.GetThree () ? 2.5f : 2.0f;
		Skynet.Timeout (delay, () => { agent.Action_RoundEnd();});
		// Next advances the store, then DoIdle is fired directly through FSM instead of being
		// queued with SendEventDelay.
		GetPlayerStore ().Next ();

		FSM (PlayerActionEvent.DoIdle);
	}

	private void onMissingEnter() {
		agent.ShootChangeP (false);
		agent.Action_SetMiss (ShootState.Miss);
		// Uses the same delay of 20 as the goal path before ending the round.
		SendEventDelay (PlayerActionEvent.DoChangeToAttacker, 20);
	}
}
