/*
 * Runs one player's attacking and defending actions as a table-driven state machine over
 * PlayerActionState and PlayerActionEvent. Commands arrive two ways. OnLocalExec fires only the
 * "pending" events for local input, which start an animation at once. onExec stores the command in
 * the player's PlayerStore and fires the events that commit the action. Every event passes through
 * FSM, which copies the machine state into the store, and entry handlers chain later steps by
 * firing events directly or after a delay. Each outcome ends in a WaitingChange state, then a
 * Changing state that swaps the player's role and returns to Idle.
 */
using System;
using UnityEngine;
using Proto3;

public class Gladiatus : FSMTrigger
{
    /// <summary>
    /// Command captured when a shot or dunk starts; read again by the dunking and goaling handlers
    /// after the store may have moved on to newer commands.
    /// </summary>
    private Command currentShootCMD;
    /// <summary>
    /// Shot result from agent.Judge, computed when the hand is raised and passed to the store only
    /// later in onAttackerShootingEnter; starts as Close.
    /// </summary>
    private ShootState currentSS = ShootState.Close;
    /// <summary>
    /// Single machine that holds both the attacking and the defending transitions; which ones can
    /// fire depends on the events onExec picks from playerChar.
    /// </summary>
    private TinyStateMachine<PlayerActionState, PlayerActionEvent> machine = null;
    private PlayerAgent agent;
    private PlayerChar playerChar;
    /// <summary>
    /// Lane the pending (early) movement animation has already gone to, which can run ahead of the
    /// store's committed lane; reset to Middle on every role change.
    /// </summary>
    private PlayerStandState pendingStandState;
    /// <summary>
    /// Set by each pending handler and cleared by the matching commit handler or a role change, so
    /// an action already animated by local input is not animated a second time when the stored
    /// command commits it.
    /// </summary>
    private bool pending = false;
    /// <summary>
    /// Counts _Update calls and is stamped on every FSMLog entry, so logged transitions can be
    /// lined up by logic frame.
    /// </summary>
    private int frameCount = 0;
    /// <summary>
    /// Copied from each command in onExec and cleared when the shot becomes ready; the tutorial
    /// timing below reads NewPlayerTeach directly instead.
    /// </summary>
    private bool isTeach = false;

    /// <summary>
    /// Builds the machine in Idle, registers both transition tables, then resets this player's
    /// store and links it back to this object so the store can drive the machine.
    /// </summary>
    public Gladiatus(PlayerAgent agent, PlayerChar r)
    {
        playerChar = r;
        pendingStandState = PlayerStandState.Middle;
        machine = new TinyStateMachine<PlayerActionState, PlayerActionEvent>(PlayerActionState.Idle);
        this.agent = agent;
        // Both tables go on the same machine and share states such as Idle and the
        // WaitingChange/Changing states, so they must be registered before any event is fired.
        initAttacker();
        initDefender();
        GetPlayerStore().Reset();
        GetPlayerStore().SetFSM(this);
        // The log for this role is cleared and then seeded with an Idle-to-Idle entry at frame 0,
        // which gives a fresh log a known starting state.
        FSMLog.Instance.Clear(agent.playRole);
        FSMLog.Instance.Push(agent.playRole, playerChar, machine.State , PlayerActionEvent.DoIdle, machine.State, frameCount);

        // Every later transition, including self-transitions such as Idle to Idle on a pending
        // event, is logged with its source, event and target.
        machine.OnAny((s, e, t) =>
        {
            FSMLog.Instance.Push(agent.playRole, playerChar,s, e, t, frameCount);
        });
    }

    private void onAttackerPendingRaiseHandleEnter()
    {
    }

    /// <summary>
    /// Entered on Idle→Dunk. The store records the dunk, and the animation index comes from the
    /// game context's random generator, not from UnityEngine.Random, so its draw is tied to the
    /// shared game random.
    /// </summary>
    private void onAttackerDunkEnter()
    {   
        
        GetPlayerStore().Dunk();
        RandomWELL random = Skynet.ServiceRef<GameContextService>().GetRandom();
        int anim = random.Range(0, 4);
        agent.Action_Select_Dunk(anim);
    }

    /// <summary>
    /// Entered on Dunk→DunkSlow (BeginRange). Slows the animation and schedules DoRange after a
    /// delay of 120, which moves DunkSlow→Dunking even if no Range command arrives; onExec also
    /// fires DoRange when one does.
    /// </summary>
    private void onAttackerDunkSlowEnter()
    {   
        agent.Action_SetSpeedSlow();
        SendEventDelay(PlayerActionEvent.DoRange, 120);
    }

    /// <summary>
    /// Entered on DunkSlow→Dunking. The command's Arg1 is passed as the range, and the store
    /// decides whether it scores; with no current command the range is 0 and the dunk is shown as a
    /// miss. Normal speed is restored here after DunkSlow slowed it.
    /// </summary>
    private void onAttackerDunkingEnter()
    {   
        
        currentShootCMD = GetPlayerStore().CurrentCmd;

        if(currentShootCMD != null)
        {
            long range = currentShootCMD.Arg1;
            bool isGoal = GetPlayerStore().Dunking(range);
            agent.Action_SetDunkGoal(isGoal);
        }else{
            GetPlayerStore().Dunking(0);
            agent.Action_SetDunkGoal(false);
        }

        agent.Action_SetSpeedNormal();
    }

    /// <summary>
    /// Timeout ends the attack: the role swap is started and the machine is pushed straight on to
    /// WaitingChangeToDefender from inside this entry handler.
    /// </summary>
    private void onAttackerTimeoutEnter()
    {
        agent.Action_Attack_Timout();
        agent.SoloChangeP();
        FSM(PlayerActionEvent.DoWaitingChangeToDefender);
    }

    /// <summary>
    /// Entered on Idle→RaiseHand. The same current command is kept in currentShootCMD for the
    /// goaling handler, filled into ShootData for the shot animation, and judged on Arg1 and Arg2
    /// to get currentSS. There is no null branch here, unlike the dunking handler, so the store
    /// must hold a command when this runs.
    /// </summary>
    private void onAttackerRaiseHandleEnter()
    {   
        _.Log("@@@@@onAttackerRaiseHandleEnter:",Time.frameCount);

        currentShootCMD = GetPlayerStore().CurrentCmd;
        Command shootCMD = GetPlayerStore().CurrentCmd;
        var shootData = new ShootData();
        agent.handleShootData(shootData, shootCMD);

        //播放投篮动画
        agent.Action_Shoot(shootData);

        currentSS = agent.Judge(shootCMD.Arg1,shootCMD.Arg2);

        // The shot moves on to ReadyToShoot after a delay of 2 in the tutorial and 10 otherwise.
        if (NewPlayerTeach.Instance.IsInTeach())
        {
            SendEventDelay(PlayerActionEvent.DoReadyToShoot, 2);
        }else
        {
            SendEventDelay(PlayerActionEvent.DoReadyToShoot, 10);
        }
    }

    /// <summary>
    /// Sets how long ReadyToShoot lasts before DoShoot. That is the window in which DoBlocked can
    /// move ReadyToShoot→Blocked instead. The length comes from the game context's per-round value,
    /// or in the tutorial is 30 on steps 6 and 11 and 12 on every other step.
    /// </summary>
    private void onAttackerReayToShootEnter()
    {
        int blockTime = Skynet.ServiceRef<GameContextService>().GetThisRoundBlock();
        if(NewPlayerTeach.Instance.IsInTeach())
        {
            if(NewPlayerTeach.Instance.GetStep()==6||NewPlayerTeach.Instance.GetStep()==11)
            {
                blockTime = 30;
            }else
            {
                blockTime = 12;
            }

        }
        isTeach=false;
        SendEventDelay(PlayerActionEvent.DoShoot, blockTime);
    }
    /// <summary>
    /// Entered on ReadyToShoot→Shooting. The shot result judged at raise-hand time is handed to the
    /// store; the outcome returns later as DoGoal or DoMiss.
    /// </summary>
    private void onAttackerShootingEnter()
    {   
        _.Log("onAttackerShootingEnter");

        agent.Action_Attacker_BallShot(agent.playChar);
        GetPlayerStore().Shoot(currentSS,false,false,false);
    }
    /// <summary>
    /// Runs as an Idle→Idle self-transition, so it animates the fake without leaving Idle. The
    /// pending guard means a fake already animated locally is not replayed when onExec fires this
    /// event again.
    /// </summary>
    private void onAttackerPendingFakingEnter()
    {   
        if (pending)
        {
            return;
        }
        pending = true;
        agent.Action_Fake();
    }

    /// <summary>
    /// Committing the fake clears the pending guard and returns to Idle after a delay of 5.
    /// </summary>
    private void onAttackerFakingEnter()
    {   
        pending = false;
        SendEventDelay(PlayerActionEvent.DoIdle, 5);
    }
    /// <summary>
    /// The blocked animation is deferred by 0.3 through Skynet.Timeout, while the role swap and the
    /// move to WaitingChangeToDefender happen immediately.
    /// </summary>
    private void onAttackerBlockedEnter()
    {   

        Skynet.Timeout(0.3f,()=>{
            agent.Action_Attack_Blocked();
        });
        
        agent.SoloChangeP();
        FSM(PlayerActionEvent.DoWaitingChangeToDefender);
    }

    /// <summary>
    /// Same pattern as blocked: the stolen animation waits 0.1, and the swap and state change
    /// happen now.
    /// </summary>
    private void onAttackerStealedEnter()
    {   
        _.Log("@@@@onAttackerStealedEnter");

        Skynet.Timeout(0.1f,()=>{
            agent.Action_Attack_Stealed();
        });
        
        agent.SoloChangeP();
        FSM(PlayerActionEvent.DoWaitingChangeToDefender);
    }
    /// <summary>
    /// Builds the goal display from the store's score, score difference and the current round's
    /// shoot state. A scoring player stays on attack, so this goes to WaitingChangeToAttacker, not
    /// to the defender path.
    /// </summary>
    private void onAttackerGoalingEnter()
    {
        _.Log("@@@@onAttackerGoalingEnter");
        
        Command goalcmd = currentShootCMD;
        var goalData = new GoalData();
        goalData.Score = GetPlayerStore().Score;
        goalData.ScoreDiff = GetPlayerStore().ScoreDiff;
        goalData.SS = GetPlayerStore().GetCurrentRoundStore().CurrentShootState;

        agent.Action_SetGoalData(goalData);
        FSM(PlayerActionEvent.DoWaitingChangeToAttcker);
    }
    /// <summary>
    /// A missed shot or dunk swaps roles and heads to WaitingChangeToDefender.
    /// </summary>
    private void onAttackerMissingEnter()
    {
        agent.SoloChangeP();
        agent.Action_SetMiss(ShootState.Miss);
        FSM(PlayerActionEvent.DoWaitingChangeToDefender);
    }
    /// <summary>
    /// Moves the pending lane one step left and plays the left animation: Middle→Left,
    /// Right→Middle. When already Left, nothing plays, but pending is still set, so later pending
    /// moves are ignored until a commit clears it.
    /// </summary>
    private void onAttacker_PendingLeft_MovingEnter()
    {
        if (pending)
        {
            return;
        }
        pending = true;
        switch (pendingStandState)
        {
            case PlayerStandState.Middle:
                pendingStandState = PlayerStandState.Left;
                agent.Action_Left();
                break;
            case PlayerStandState.Right:
                pendingStandState = PlayerStandState.Middle;
                agent.Action_Left();
                break;
        }
    }

    private void onAttacker_PendingRight_MovingEnter()
    {
        if (pending)
        {
            return;
        }
        pending = true;
        switch (pendingStandState)
        {
            case PlayerStandState.Middle:
                pendingStandState = PlayerStandState.Right;
                agent.Action_Right();
                break;
            case PlayerStandState.Left:
                pendingStandState = PlayerStandState.Middle;
                agent.Action_Right();
                break;
        }
    }

    /// <summary>
    /// Commits a left move from the store's lane, not from pendingStandState. Example: store
    /// Middle, no local input yet (pendingStandState Middle): the store moves to Left, Left ≠
    /// Middle, so the pending handler runs now and plays the animation. With local input already
    /// applied, pendingStandState is Left, the lanes match and nothing replays. A store lane of
    /// Left falls through unchanged.
    /// </summary>
    private void onAttacker_Left_MovingEnter()
    {
        PlayerStandState state = GetPlayerStore().GetCurrentStandState();
        switch (state)
        {
            case PlayerStandState.Middle:
                state = PlayerStandState.Left;
                GetPlayerStore().Move(PlayerStandState.Left);
                break;
            case PlayerStandState.Right:
                state = PlayerStandState.Middle;
                GetPlayerStore().Move(PlayerStandState.Middle);
                break;
        }
        // The catch-up animation only plays if pending is false; when it runs, it sets pending,
        // and the next line clears it again.
        if (state != pendingStandState)
        {
            onAttacker_PendingLeft_MovingEnter();
        }
        pending = false;
        // Every commit returns to Idle after a delay of 2, which also ends the Left state that
        // blocks further Idle-only events.
        SendEventDelay(PlayerActionEvent.DoIdle, 2);
    }

    /// <summary>
    /// Mirror of the left commit: Middle→Right, Left→Middle, and an already-Right store lane is
    /// left alone. The pending right handler runs only when the committed lane differs from the
    /// animated one.
    /// </summary>
    private void onAttacker_Right_MovingEnter()
    {
        PlayerStandState state = GetPlayerStore().GetCurrentStandState();
        switch (state)
        {
            case PlayerStandState.Middle:
                state = PlayerStandState.Right;
                GetPlayerStore().Move(PlayerStandState.Right);
                break;
            case PlayerStandState.Left:
                state = PlayerStandState.Middle;
                GetPlayerStore().Move(PlayerStandState.Middle);
                break;
        }
        if (state != pendingStandState)
        {
            onAttacker_PendingRight_MovingEnter();
        }
        pending = false;
        SendEventDelay(PlayerActionEvent.DoIdle, 2);
    }

    /// <summary>
    /// When the opponent's attack times out, this player swaps roles and heads toward attacking.
    /// </summary>
    private void onDefender_TimeoutedEnter()
    {
        agent.SoloChangeP();
        FSM(PlayerActionEvent.DoWaitingChangeToAttcker);
    }

    /// <summary>
    /// Only plays the hit animation; the machine stays in Dunked until DoGoaled or DoMissed
    /// resolves the opponent's dunk.
    /// </summary>
    private void onDefenderDunkedEnter()
    {   
        agent.Action_Guard_Hited();
    }
    /// <summary>
    /// Entered on Idle→Blocking. It clears the pending guard and asks the store to resolve the
    /// block; the result comes back as DoBlockSuccess or DoBlockFail.
    /// </summary>
    private void onDefenderBlockingEnter()
    {   
        pending = false;
        GetPlayerStore().Block();
    }
    /// <summary>
    /// Registered as a self-transition on Idle and on both WaitingChange states, so a block press
    /// still animates during the end-of-round wait. The animation index uses
    /// UnityEngine.Random.Range(0, 3), the int overload, giving 0, 1 or 2 from Unity's global
    /// generator.
    /// </summary>
    private void onDefenderPendingBlockingEnter()
    {
        if (pending) return;
        
        pending = true;

        agent.Action_Guard_Block(UnityEngine.Random.Range(0, 3));
    }
    /// <summary>
    /// A successful block swaps roles and moves on toward attacking.
    /// </summary>
    private void onDefenderBlockSuccessingEnter()
    {
        agent.SoloChangeP();
        FSM(PlayerActionEvent.DoWaitingChangeToAttcker);
    }
    /// <summary>
    /// A failed block returns to Idle after a delay of 12, unless DoGoaled, DoMissed or DoDunked
    /// arrives first; all three have transitions out of BlockFailing.
    /// </summary>
    private void onDefenderBlockFailingEnter()
    {
        SendEventDelay(PlayerActionEvent.DoIdle, 12);
    }
    /// <summary>
    /// Stealing lasts a delay of 5 before DoStealingFinish, and DoGoaled, DoMissed and DoDunked can
    /// also leave Stealing during that time.
    /// </summary>
    private void onDefenderStealingEnter()
    {
        _.Log("*********************onDefenderStealingEnter");
        //设置状态
        pending = false;//结束ready状态
        SendEventDelay(PlayerActionEvent.DoStealingFinish, 5);//持续时间   
    }
    /// <summary>
    /// The store resolves the steal here, after the Stealing delay; the result returns as
    /// DoStealSuccess or DoStealFail.
    /// </summary>
    private void onDefenderStealingFinishEnter()
    {
        _.Log("*********************onDefenderStealingFinishEnter");
        GetPlayerStore().Steal();
    }
    /// <summary>
    /// Pending steal animation, guarded like the other pending handlers; it runs as an Idle→Idle
    /// self-transition.
    /// </summary>
    private void onDefenderPendingStealingEnter()
    {
        _.Log("*********************onDefenderPendingStealingEnter1");
        if (pending)
        {
            return;
        }
        pending = true;
        _.Log("*********************onDefenderPendingStealingEnter2");
        agent.Action_Guard_Steal();
    }

    /// <summary>
    /// A successful steal swaps roles toward attacking, the same way a successful block does.
    /// </summary>
    private void onDefenderStealSuccessingEnter()
    {
        agent.SoloChangeP();
        FSM(PlayerActionEvent.DoWaitingChangeToAttcker);
    }

    /// <summary>
    /// A failed steal returns to Idle after a delay of 5 unless the opponent's shot resolves first.
    /// </summary>
    private void onDefenderStealFailingEnter()
    {
        SendEventDelay(PlayerActionEvent.DoIdle, 5);
    }

    /// <summary>
    /// When the opponent scores, this player stays on defence. Unlike onDefenderMissedEnter, no
    /// SoloChangeP call is made before moving to WaitingChangeToDefender.
    /// </summary>
    private void onDefenderGoaledEnter()
    {   
        FSM(PlayerActionEvent.DoWaitingChangeToDefender);
    }
    /// <summary>
    /// When the opponent misses, this player swaps roles and heads toward attacking.
    /// </summary>
    private void onDefenderMissedEnter()
    {
        agent.SoloChangeP();
        FSM(PlayerActionEvent.DoWaitingChangeToAttcker);
    }

    /// <summary>
    /// Defensive counterpart of the left commit: it moves the store lane one step left and plays
    /// the guard-left animation only if the pending lane does not already match.
    /// </summary>
    private void onDefender_GuardLeft_MovingEnter()
    {
        PlayerStandState state = GetPlayerStore().GetCurrentStandState();
        switch (state)
        {
            case PlayerStandState.Middle:
                state = PlayerStandState.Left;
                GetPlayerStore().Move(PlayerStandState.Left);
                break;
            case PlayerStandState.Right:
                state = PlayerStandState.Middle;
                GetPlayerStore().Move(PlayerStandState.Middle);
                break;
        }
        if (state != pendingStandState)
        {
            onDefender_PendingGuardLeft_MovingEnter();
        }
        pending = false;
        SendEventDelay(PlayerActionEvent.DoIdle, 2);
    }
    /// <summary>
    /// Defensive counterpart of the right commit, with the same lane steps and catch-up rule.
    /// </summary>
    private void onDefender_GuardRight_MovingEnter()
    {
        PlayerStandState state = GetPlayerStore().GetCurrentStandState();
        switch (state)
        {
            case PlayerStandState.Middle:
                state = PlayerStandState.Right;
                GetPlayerStore().Move(PlayerStandState.Right);
                break;
            case PlayerStandState.Left:
                state = PlayerStandState.Middle;
                GetPlayerStore().Move(PlayerStandState.Middle);
                break;
        }
        if (state != pendingStandState)
        {
            onDefender_PendingGuardRight_MovingEnter();
        }
        pending = false;
        SendEventDelay(PlayerActionEvent.DoIdle, 2);
    }
    /// <summary>
    /// Same lane stepping as the attacking pending-left handler, but plays the guard animation. It
    /// is also registered on both WaitingChange states, so lanes can shift during the round-end
    /// wait.
    /// </summary>
    private void onDefender_PendingGuardLeft_MovingEnter()
    {
        if (pending)
        {
            return;
        }
        pending = true;
        switch (pendingStandState)
        {
            case PlayerStandState.Middle:
                pendingStandState = PlayerStandState.Left;
                agent.Action_Guard_Left();
                break;
            case PlayerStandState.Right:
                pendingStandState = PlayerStandState.Middle;
                agent.Action_Guard_Left();
                break;
        }
    }

    /// <summary>
    /// Same lane stepping as the attacking pending-right handler, using the guard-right animation,
    /// and also reachable from both WaitingChange states.
    /// </summary>
    private void onDefender_PendingGuardRight_MovingEnter()
    {
        if (pending)
        {
            return;
        }
        pending = true;
        switch (pendingStandState)
        {
            case PlayerStandState.Middle:
                pendingStandState = PlayerStandState.Right;
                agent.Action_Guard_Right();
                break;
            case PlayerStandState.Left:
                pendingStandState = PlayerStandState.Middle;
                agent.Action_Guard_Right();
                break;
        }
    }
    /// <summary>
    /// Starts a new attacking round: it clears the pending guard and queued animations and puts the
    /// store back in Middle. pendingStandState is set to match so the lane catch-up compares
    /// against Middle.
    /// </summary>
    private void onChangingToAttackerEnter()
    {   
        pending = false;
        agent.Action_ClearActionQueue();
        GetPlayerStore().Move(PlayerStandState.Middle);


        // Picks the attacking style with Range(0, 2) from the game context's generator: 0 gives
        // Attacker_postup, any other value gives Attacker. The choice is written to both this
        // object and the agent.
        RandomWELL random = Skynet.ServiceRef<GameContextService>().GetRandom();
        int anim = random.Range(0, 2);
        if(anim==0)
        {
            playerChar = PlayerChar.Attacker_postup;
            agent.playChar = playerChar;
        }else
        {
            playerChar = PlayerChar.Attacker;
            agent.playChar = playerChar;
        }

        agent.Action_SetPlayerChar(playerChar);
        pendingStandState = PlayerStandState.Middle;

        //我方攻防换位
        Skynet
             .From<FrameService>()
             .To<RoundService>(s => s.PlayerEndCurrentRound(agent.playRole.ToString()));

        GetPlayerStore().Next();

        // The Changing state returns to Idle after a delay of 10; that transition has no entry
        // handler.
        SendEventDelay(PlayerActionEvent.DoIdle, 10);
        _.Log("@@@@@@@@@@@@@@@@@@@@@onChangingToAttackerEnter");
    }
    /// <summary>
    /// Starts a new defending round with the same resets as onChangingToAttackerEnter. Instead of a
    /// random pick, a postup player of either kind stays postup (Defender_postup) and every other
    /// player becomes Defender.
    /// </summary>
    private void onChangingToDefenderEnter()
    {
        pending = false;
        agent.Action_ClearActionQueue();
        GetPlayerStore().Move(PlayerStandState.Middle);
        
        if(playerChar== PlayerChar.Attacker_postup|| playerChar== PlayerChar.Defender_postup)
        {
            playerChar = PlayerChar.Defender_postup;
            agent.playChar = playerChar;
        }else
        {
            playerChar = PlayerChar.Defender;
            agent.playChar = playerChar;
        }

        agent.Action_SetPlayerChar(playerChar);
        pendingStandState = PlayerStandState.Middle;

        //我方攻防换位
        Skynet
             .From<FrameService>()
             .To<RoundService>(s => s.PlayerEndCurrentRound(agent.playRole.ToString()));

        GetPlayerStore().Next();

        SendEventDelay(PlayerActionEvent.DoIdle, 10);
        _.Log("@@@@@@@@@@@@@@@@@@@@@onChangingToDefenderEnter");
    }

    /// <summary>
    /// Entered from every outcome that leads to attacking. The round-end data is built for the
    /// attacking style that matches the current postup/non-postup kind, while the agent is still
    /// given the current playerChar. After a delay of 50, DoChangeToAttacker moves on to
    /// ChangingToAttacker.
    /// </summary>
    private void onWaitingChangeToAttackerEnter()
    {   
        //回合结束
        var roundEndData = new RoundEndData();

        if (playerChar == PlayerChar.Attacker_postup || playerChar == PlayerChar.Defender_postup)
        {
            agent.handleRoundEndData(roundEndData, PlayerChar.Attacker_postup);
        }
        else
        {
            agent.handleRoundEndData(roundEndData, PlayerChar.Attacker);
        }

        agent.Action_SetPlayerChar(playerChar);
        agent.Action_SetRoundEndData(roundEndData);

        SendEventDelay(PlayerActionEvent.DoChangeToAttacker, 50);
        _.Log("@@@@@@@@@@@@@@@@@@@@@onWaitingChangeToAttackerEnter");
    }

    /// <summary>
    /// Mirror of the attacking wait: the round-end data uses Defender_postup for either postup kind
    /// and Defender otherwise, then DoChangeToDefender fires after a delay of 50.
    /// </summary>
    private void onWaitingChangeToDefenderEnter()
    {   
        //回合结束
        var roundEndData = new RoundEndData();

        if (playerChar == PlayerChar.Attacker_postup || playerChar == PlayerChar.Defender_postup)
        {
            agent.handleRoundEndData(roundEndData, PlayerChar.Defender_postup);
        }
        else
        {
            agent.handleRoundEndData(roundEndData, PlayerChar.Defender);
        }

        agent.Action_SetPlayerChar(playerChar);
        agent.Action_SetRoundEndData(roundEndData);

        SendEventDelay(PlayerActionEvent.DoChangeToDefender, 50);
        _.Log("@@@@@@@@@@@@@@@@@@@@@onWaitingChangeToDefenderEnter");
    }


    /// <summary>
    /// Only the machine is reset here; playerChar, pending and the lane fields keep their values.
    /// </summary>
    protected override void onReset()
    {
        machine.Reset();
    }

    public override PlayerChar GetPlayerChar()
    {
        return playerChar;
    }

    /// <summary>
    /// Debug label made of character, state and role, for example "Attacker:Idle:PlayerRole_Home".
    /// </summary>
    public override string who()
    {
        return playerChar.ToString() + ":" + machine.State + ":" + agent.playRole.ToString();
    }

    public OGContext GetOGContext()
    {
        return MainLoopManager.Instance.GetAgent<OGContext>("OG");
    }

    /// <summary>
    /// The store is looked up through the OG context on every call by the role's name, so each role
    /// has its own store and nothing is cached here.
    /// </summary>
    public PlayerStore GetPlayerStore()
    {
        return GetOGContext().GetPlayerStore(agent.playRole.ToString());
    }

    //逻辑状态机,需要与update同步
    public override void _Update()
    {
        // frameCount advances once per logic update; FSMLog entries use it instead of
        // Time.frameCount.
        frameCount += 1;
    }

    /*CMDType type Up, Down, Left, Right, DoubleTap*/
    protected override void onExec(Command cmd)
    {
        // The command is added to the store and the store stepped before any event fires, so
        // handlers reading CurrentCmd run after this command is stored.
        isTeach=cmd.IsTeach;
            
        GetPlayerStore().AddCMD(cmd);
        GetPlayerStore().Step();
        
        // Both styles of a side share one dispatch. For Up and Down, the pending event fires first
        // as a self-transition on Idle: if local input already animated it, the pending guard
        // skips it; otherwise it animates now. Then the commit event leaves Idle. Left and Right
        // fire only the commit, because the commit handler calls its pending handler itself when
        // the lanes differ.
        switch (playerChar)
        {
            case PlayerChar.Attacker:
            case PlayerChar.Attacker_postup:
                switch (cmd.CType)
                {
                    case CMDType.Up:
                        if(agent.playRole== PlayerRole.PlayerRole_Home)
                        {
                            _.Log("!!!!!!!!!!!!!!!!!!!!!!!onExec:", Time.frameCount, pending);
                        }
                        FSM(PlayerActionEvent.DoPendingRaiseHand);
                        FSM(PlayerActionEvent.DoRaiseHand);
                        break;
                    case CMDType.Down:
                        if(agent.playRole== PlayerRole.PlayerRole_Home)
                        {
                            _.Log("!!!!!!!!!!!!!!!!!!!!!!!onExec:", Time.frameCount, pending);
                        }
                        FSM(PlayerActionEvent.DoPendingFake);
                        FSM(PlayerActionEvent.DoFake);
                        break;
                    case CMDType.Left:
                        if(agent.playRole== PlayerRole.PlayerRole_Home)
                        {
                            _.Log("!!!!!!!!!!!!!!!!!!!!!!!onExec:", Time.frameCount, pending);
                        }
                        FSM(PlayerActionEvent.DoLeft);
                        break;
                    case CMDType.Right:
                        if(agent.playRole== PlayerRole.PlayerRole_Home)
                        {
                            _.Log("!!!!!!!!!!!!!!!!!!!!!!!onExec:", Time.frameCount, pending);
                        }               
                        FSM(PlayerActionEvent.DoRight);
                        break;
                    case CMDType.DoubleTap:
                        if(agent.playRole== PlayerRole.PlayerRole_Home)
                        {
                            _.Log("!!!!!!!!!!!!!!!!!!!!!!!onExec:", Time.frameCount, pending);
                        }
                        FSM(PlayerActionEvent.DoDunk);
                        break;
                    // Range and BeginRange drive the dunk chain: BeginRange moves Dunk→DunkSlow
                    // and Range moves DunkSlow→Dunking, the same event the DunkSlow delay also
                    // fires.
                    case CMDType.Range:
                        if(agent.playRole== PlayerRole.PlayerRole_Home)
                        {
                            _.Log("!!!!!!!!!!!!!!!!!!!!!!!onExec:"+GetActiveState());
                        }    
                        FSM(PlayerActionEvent.DoRange);
                        break;
                    case CMDType.BeginRange:
                        if(agent.playRole== PlayerRole.PlayerRole_Home)
                        {
                            _.Log("!!!!!!!!!!!!!!!!!!!!!!!onExec:", Time.frameCount, pending);
                        }  
                        FSM(PlayerActionEvent.DoBeginRange);
                        break;
                }
                break;
            case PlayerChar.Defender:
            case PlayerChar.Defender_postup:
                // The defending side handles only the four directions, so DoubleTap, Range and
                // BeginRange commands change nothing here while defending, apart from being
                // stored.
                switch (cmd.CType)
                {
                    case CMDType.Up:
                        if(agent.playRole== PlayerRole.PlayerRole_Home)
                        {
                            _.Log("!!!!!!!!!!!!!!!!!!!!!!!onExec:", Time.frameCount, pending);
                        }    
                        FSM(PlayerActionEvent.DoPendingBlock);
                        FSM(PlayerActionEvent.DoBlock);
                        break;
                    case CMDType.Down:
                        if(agent.playRole== PlayerRole.PlayerRole_Home)
                        {
                            _.Log("!!!!!!!!!!!!!!!!!!!!!!!onExec:pending_steal", Time.frameCount, pending);
                        }   
                        FSM(PlayerActionEvent.DoPendingSteal);
                        FSM(PlayerActionEvent.DoSteal);
                        break;
                    case CMDType.Left:
                        if(agent.playRole== PlayerRole.PlayerRole_Home)
                        {
                            _.Log("!!!!!!!!!!!!!!!!!!!!!!!onExec:", Time.frameCount, pending);
                        }  
                        FSM(PlayerActionEvent.DoGuardLeft);
                        break;
                    case CMDType.Right:
                        if(agent.playRole== PlayerRole.PlayerRole_Home)
                        {
                            _.Log("!!!!!!!!!!!!!!!!!!!!!!!onExec:", Time.frameCount, pending);
                        }  
                        FSM(PlayerActionEvent.DoGuardRight);
                        break;
                }
                break;
        }
    }

    /*CMDType type Up, Down, Left, Right, DoubleTap*/
    public override void OnLocalExec(Command cmd)
    {
        // Local input only fires pending events and never touches the store, so it affects
        // animation and the pending fields only until onExec commits the same command.
        if(agent.playRole== PlayerRole.PlayerRole_Home)
        {
            _.Log("!!!!!!!!!!!!!!!!!!!!!!!OnLocalExec:", Time.frameCount, pending);
        }

        // Commands without IsLocal set are ignored here. Unlike onExec, left and right fire the
        // pending move events, and DoubleTap has no local case.
        switch (playerChar)
        {
            case PlayerChar.Attacker:
            case PlayerChar.Attacker_postup:
                switch (cmd.CType)
                {
                    case CMDType.Up:
                        if (cmd.IsLocal)
                        {
                            FSM(PlayerActionEvent.DoPendingRaiseHand);
                        }
                        break;
                    case CMDType.Down:
                        if (cmd.IsLocal)
                        {
                            FSM(PlayerActionEvent.DoPendingFake);
                        }
                        break;
                    case CMDType.Left:
                        if (cmd.IsLocal)
                        {
                            FSM(PlayerActionEvent.DoPendingLeft);
                        }
                        break;
                    case CMDType.Right:
                        if (cmd.IsLocal)
                        {
                            FSM(PlayerActionEvent.DoPendingRight);
                        }
                        break;
                }
                break;
            case PlayerChar.Defender:
            case PlayerChar.Defender_postup:
                switch (cmd.CType)
                {
                    case CMDType.Up:
                        if (cmd.IsLocal)
                        {
                            FSM(PlayerActionEvent.DoPendingBlock);
                        }
                        break;
                    case CMDType.Down:
                        if (cmd.IsLocal)
                        {
                            FSM(PlayerActionEvent.DoPendingSteal);
                        }
                        break;
                    case CMDType.Left:
                        if (cmd.IsLocal)
                        {
                            FSM(PlayerActionEvent.DoPendingGuardLeft);
                        }
                        break;
                    case CMDType.Right:
                        if (cmd.IsLocal)
                        {
                            FSM(PlayerActionEvent.DoPendingGuardRight);
                        }
                        break;
                }
                break;
        }

    }

    public override void FSM(PlayerActionEvent e)
    {  
        // The store's State is written before and after Fire. Entry handlers that call FSM again
        // (role swaps, timeouts) update it in the nested call, and the outer call's final write
        // then leaves the store on the machine's final state.
        GetPlayerStore().State = machine.State;
        machine.Fire(e);
        GetPlayerStore().State = machine.State;
    }

    public override PlayerStandState GetStandState()
    {
        return GetPlayerStore().GetCurrentStandState();
    }

    public override PlayerActionState GetActiveState()
    {
        return machine.State;
    }

    /// <summary>
    /// Registers the attacking transitions. Each Tr(from, event, to) is followed by On with that
    /// transition's entry handler; transitions with no On, such as Changing→Idle on DoIdle, just
    /// change state.
    /// </summary>
    private void initAttacker()
    {
        // Dunk: Idle→Dunk→DunkSlow→Dunking, then DoGoal or DoMiss. Shot:
        // Idle→RaiseHand→ReadyToShoot→Shooting, then DoGoal or DoMiss, with DoBlocked able to
        // leave ReadyToShoot. Timeout and steals by the opponent leave from Idle only, and pending
        // events are Idle→Idle self-transitions.
        machine
        //Dunk
            .Tr(PlayerActionState.Idle, PlayerActionEvent.DoDunk, PlayerActionState.Dunk)
            .On(onAttackerDunkEnter)
            .Tr(PlayerActionState.Dunk, PlayerActionEvent.DoBeginRange, PlayerActionState.DunkSlow)
            .On(onAttackerDunkSlowEnter)
            .Tr(PlayerActionState.DunkSlow, PlayerActionEvent.DoRange, PlayerActionState.Dunking)
            .On(onAttackerDunkingEnter)
            .Tr(PlayerActionState.Dunking, PlayerActionEvent.DoGoal, PlayerActionState.Goaling)
            .On(onAttackerGoalingEnter)
            .Tr(PlayerActionState.Goaling, PlayerActionEvent.DoWaitingChangeToAttcker, PlayerActionState.WaitingChangeToAttacker)
            .On(onWaitingChangeToAttackerEnter)
            .Tr(PlayerActionState.WaitingChangeToAttacker,PlayerActionEvent.DoChangeToAttacker,PlayerActionState.ChangingToAttacker)
            .On(onChangingToAttackerEnter)
            .Tr(PlayerActionState.ChangingToAttacker, PlayerActionEvent.DoIdle, PlayerActionState.Idle)

            .Tr(PlayerActionState.Dunking, PlayerActionEvent.DoMiss, PlayerActionState.Missing)
            .On(onAttackerMissingEnter)
            .Tr(PlayerActionState.Missing, PlayerActionEvent.DoWaitingChangeToDefender, PlayerActionState.WaitingChangeToDefender)
            .On(onWaitingChangeToDefenderEnter)
            .Tr(PlayerActionState.WaitingChangeToDefender,PlayerActionEvent.DoChangeToDefender,PlayerActionState.ChangingToDefender)
            .On(onChangingToDefenderEnter)
            .Tr(PlayerActionState.ChangingToDefender, PlayerActionEvent.DoIdle, PlayerActionState.Idle)
        
        //Timeout
            .Tr(PlayerActionState.Idle, PlayerActionEvent.DoAttacker_Timeout, PlayerActionState.Attacker_Timeout)
            .On(onAttackerTimeoutEnter)
            .Tr(PlayerActionState.Attacker_Timeout, PlayerActionEvent.DoWaitingChangeToDefender, PlayerActionState.WaitingChangeToDefender)
            .On(onWaitingChangeToDefenderEnter)
            .Tr(PlayerActionState.WaitingChangeToDefender,PlayerActionEvent.DoChangeToDefender,PlayerActionState.ChangingToDefender)
            .On(onChangingToDefenderEnter)
            .Tr(PlayerActionState.ChangingToDefender, PlayerActionEvent.DoIdle, PlayerActionState.Idle)

        //Raise Hand
            .Tr(PlayerActionState.Idle, PlayerActionEvent.DoPendingRaiseHand, PlayerActionState.Idle)
            .On(onAttackerPendingRaiseHandleEnter)
            .Tr(PlayerActionState.Idle, PlayerActionEvent.DoRaiseHand, PlayerActionState.RaiseHand)
            .On(onAttackerRaiseHandleEnter)
            .Tr(PlayerActionState.RaiseHand, PlayerActionEvent.DoReadyToShoot, PlayerActionState.ReadyToShoot)
            .On(onAttackerReayToShootEnter)
            .Tr(PlayerActionState.ReadyToShoot, PlayerActionEvent.DoShoot, PlayerActionState.Shooting)
            .On(onAttackerShootingEnter)
            .Tr(PlayerActionState.Shooting, PlayerActionEvent.DoGoal, PlayerActionState.Goaling)
            .On(onAttackerGoalingEnter)
            .Tr(PlayerActionState.Goaling, PlayerActionEvent.DoWaitingChangeToAttcker, PlayerActionState.WaitingChangeToAttacker)
            .On(onWaitingChangeToAttackerEnter)
            .Tr(PlayerActionState.WaitingChangeToAttacker,PlayerActionEvent.DoChangeToAttacker,PlayerActionState.ChangingToAttacker)
            .On(onChangingToAttackerEnter)
            .Tr(PlayerActionState.ChangingToAttacker, PlayerActionEvent.DoIdle, PlayerActionState.Idle)

            .Tr(PlayerActionState.Shooting, PlayerActionEvent.DoMiss, PlayerActionState.Missing)
            .On(onAttackerMissingEnter)
            .Tr(PlayerActionState.Missing, PlayerActionEvent.DoWaitingChangeToDefender, PlayerActionState.WaitingChangeToDefender)
            .On(onWaitingChangeToDefenderEnter)
            .Tr(PlayerActionState.WaitingChangeToDefender,PlayerActionEvent.DoChangeToDefender,PlayerActionState.ChangingToDefender)
            .On(onChangingToDefenderEnter)
            .Tr(PlayerActionState.ChangingToDefender, PlayerActionEvent.DoIdle, PlayerActionState.Idle)

            .Tr(PlayerActionState.ReadyToShoot, PlayerActionEvent.DoBlocked, PlayerActionState.Blocked)
            .On(onAttackerBlockedEnter)
            .Tr(PlayerActionState.Blocked, PlayerActionEvent.DoWaitingChangeToDefender, PlayerActionState.WaitingChangeToDefender)
            .On(onWaitingChangeToDefenderEnter)
            .Tr(PlayerActionState.WaitingChangeToDefender,PlayerActionEvent.DoChangeToDefender,PlayerActionState.ChangingToDefender)
            .On(onChangingToDefenderEnter)
            .Tr(PlayerActionState.ChangingToDefender, PlayerActionEvent.DoIdle, PlayerActionState.Idle)

        //Fake
            .Tr(PlayerActionState.Idle, PlayerActionEvent.DoPendingFake, PlayerActionState.Idle)
            .On(onAttackerPendingFakingEnter)
            .Tr(PlayerActionState.Idle, PlayerActionEvent.DoFake, PlayerActionState.Faking)
            .On(onAttackerFakingEnter)
            .Tr(PlayerActionState.Faking, PlayerActionEvent.DoIdle, PlayerActionState.Idle)
        //Left
            .Tr(PlayerActionState.Idle, PlayerActionEvent.DoPendingLeft, PlayerActionState.Idle)
            .On(onAttacker_PendingLeft_MovingEnter)
            .Tr(PlayerActionState.Idle, PlayerActionEvent.DoLeft, PlayerActionState.Left)
            .On(onAttacker_Left_MovingEnter)
            .Tr(PlayerActionState.Left, PlayerActionEvent.DoIdle, PlayerActionState.Idle)
        //Right
            .Tr(PlayerActionState.Idle, PlayerActionEvent.DoPendingRight, PlayerActionState.Idle)
            .On(onAttacker_PendingRight_MovingEnter)
            .Tr(PlayerActionState.Idle, PlayerActionEvent.DoRight, PlayerActionState.Right)
            .On(onAttacker_Right_MovingEnter)
            .Tr(PlayerActionState.Right, PlayerActionEvent.DoIdle, PlayerActionState.Idle)
            
            .Tr(PlayerActionState.Idle, PlayerActionEvent.DoStealed, PlayerActionState.Stealed)
            .On(onAttackerStealedEnter)
            .Tr(PlayerActionState.Stealed, PlayerActionEvent.DoWaitingChangeToDefender, PlayerActionState.WaitingChangeToDefender)
            .On(onWaitingChangeToDefenderEnter)
            .Tr(PlayerActionState.WaitingChangeToDefender,PlayerActionEvent.DoWaitingChangeToDefender,PlayerActionState.ChangingToDefender)
            .On(onChangingToDefenderEnter)
            .Tr(PlayerActionState.ChangingToDefender, PlayerActionEvent.DoIdle, PlayerActionState.Idle)
            ;
    }

    /// <summary>
    /// Registers the defending transitions on the same machine. DoDunked is accepted from Idle,
    /// Stealing, GuardLeft, GuardRight, BlockFailing and StealFailing. DoGoaled and DoMissed are
    /// accepted from those same states plus Dunked, so a defender in the middle of a move, a steal
    /// or a failed block still reaches the round end.
    /// </summary>
    private void initDefender()
    {
        // Pending block and pending guard moves are also registered as self-transitions on both
        // WaitingChange states. Blocking and StealingFinish have no goal or miss exits and must
        // first resolve through their success or fail events.
        machine
        //OpponentDunkedSuccess
            .Tr(PlayerActionState.Idle, PlayerActionEvent.DoDunked, PlayerActionState.Dunked)
            .On(onDefenderDunkedEnter)
            .Tr(PlayerActionState.Stealing, PlayerActionEvent.DoDunked, PlayerActionState.Dunked)
            .On(onDefenderDunkedEnter)
            .Tr(PlayerActionState.GuardLeft, PlayerActionEvent.DoDunked, PlayerActionState.Dunked)
            .On(onDefenderDunkedEnter)
            .Tr(PlayerActionState.GuardRight, PlayerActionEvent.DoDunked, PlayerActionState.Dunked)
            .On(onDefenderDunkedEnter)
            .Tr(PlayerActionState.BlockFailing, PlayerActionEvent.DoDunked, PlayerActionState.Dunked)
            .On(onDefenderDunkedEnter)
            .Tr(PlayerActionState.StealFailing, PlayerActionEvent.DoDunked, PlayerActionState.Dunked)
            .On(onDefenderDunkedEnter)
        //Timeout
            .Tr(PlayerActionState.Idle, PlayerActionEvent.DoDefender_Timeouted, PlayerActionState.Defender_Timeouted)
            .On(onDefender_TimeoutedEnter)
            .Tr(PlayerActionState.Defender_Timeouted, PlayerActionEvent.DoWaitingChangeToAttcker, PlayerActionState.WaitingChangeToAttacker)
            .On(onWaitingChangeToAttackerEnter)
            .Tr(PlayerActionState.WaitingChangeToAttacker,PlayerActionEvent.DoChangeToAttacker,PlayerActionState.ChangingToAttacker)
            .On(onChangingToAttackerEnter)
            .Tr(PlayerActionState.ChangingToAttacker, PlayerActionEvent.DoIdle, PlayerActionState.Idle)
        //Block
            .Tr(PlayerActionState.Idle, PlayerActionEvent.DoPendingBlock, PlayerActionState.Idle)
            .On(onDefenderPendingBlockingEnter)
            .Tr(PlayerActionState.WaitingChangeToAttacker, PlayerActionEvent.DoPendingBlock, PlayerActionState.WaitingChangeToAttacker)
            .On(onDefenderPendingBlockingEnter)
            .Tr(PlayerActionState.WaitingChangeToDefender, PlayerActionEvent.DoPendingBlock, PlayerActionState.WaitingChangeToDefender)
            .On(onDefenderPendingBlockingEnter)

            .Tr(PlayerActionState.WaitingChangeToAttacker, PlayerActionEvent.DoPendingGuardLeft, PlayerActionState.WaitingChangeToAttacker)
            .On(onDefender_PendingGuardLeft_MovingEnter)
            .Tr(PlayerActionState.WaitingChangeToDefender, PlayerActionEvent.DoPendingGuardLeft, PlayerActionState.WaitingChangeToDefender)
            .On(onDefender_PendingGuardLeft_MovingEnter)

            .Tr(PlayerActionState.WaitingChangeToAttacker, PlayerActionEvent.DoPendingGuardRight, PlayerActionState.WaitingChangeToAttacker)
            .On(onDefender_PendingGuardRight_MovingEnter)
            .Tr(PlayerActionState.WaitingChangeToDefender, PlayerActionEvent.DoPendingGuardRight, PlayerActionState.WaitingChangeToDefender)
            .On(onDefender_PendingGuardRight_MovingEnter)
        

            .Tr(PlayerActionState.Idle, PlayerActionEvent.DoBlock, PlayerActionState.Blocking)
            .On(onDefenderBlockingEnter)
            .Tr(PlayerActionState.Blocking, PlayerActionEvent.DoBlockSuccess, PlayerActionState.BlockSuccessing)
            .On(onDefenderBlockSuccessingEnter)
            .Tr(PlayerActionState.BlockSuccessing, PlayerActionEvent.DoWaitingChangeToAttcker, PlayerActionState.WaitingChangeToAttacker)
            .On(onWaitingChangeToAttackerEnter)
            .Tr(PlayerActionState.WaitingChangeToAttacker,PlayerActionEvent.DoChangeToAttacker,PlayerActionState.ChangingToAttacker)
            .On(onChangingToAttackerEnter)
            .Tr(PlayerActionState.ChangingToAttacker, PlayerActionEvent.DoIdle, PlayerActionState.Idle)

            .Tr(PlayerActionState.Blocking, PlayerActionEvent.DoBlockFail, PlayerActionState.BlockFailing)
            .On(onDefenderBlockFailingEnter)
            .Tr(PlayerActionState.BlockFailing, PlayerActionEvent.DoIdle, PlayerActionState.Idle)
        //Steal
            .Tr(PlayerActionState.Idle, PlayerActionEvent.DoPendingSteal, PlayerActionState.Idle)
            .On(onDefenderPendingStealingEnter)
            .Tr(PlayerActionState.Idle, PlayerActionEvent.DoSteal, PlayerActionState.Stealing)
            .On(onDefenderStealingEnter)
            .Tr(PlayerActionState.Stealing, PlayerActionEvent.DoStealingFinish, PlayerActionState.StealingFinish)
            .On(onDefenderStealingFinishEnter)
            .Tr(PlayerActionState.StealingFinish, PlayerActionEvent.DoStealSuccess, PlayerActionState.StealSuccessing)
            .On(onDefenderStealSuccessingEnter)
            .Tr(PlayerActionState.StealSuccessing, PlayerActionEvent.DoWaitingChangeToAttcker, PlayerActionState.WaitingChangeToAttacker)
            .On(onWaitingChangeToAttackerEnter)
            .Tr(PlayerActionState.WaitingChangeToAttacker,PlayerActionEvent.DoChangeToAttacker,PlayerActionState.ChangingToAttacker)
            .On(onChangingToAttackerEnter)
            .Tr(PlayerActionState.ChangingToAttacker, PlayerActionEvent.DoIdle, PlayerActionState.Idle)
            
            .Tr(PlayerActionState.StealingFinish, PlayerActionEvent.DoStealFail, PlayerActionState.StealFailing)
            .On(onDefenderStealFailingEnter)
            .Tr(PlayerActionState.StealFailing, PlayerActionEvent.DoIdle, PlayerActionState.Idle)
        //Left
            .Tr(PlayerActionState.Idle, PlayerActionEvent.DoPendingGuardLeft, PlayerActionState.Idle)
            .On(onDefender_PendingGuardLeft_MovingEnter)
            .Tr(PlayerActionState.Idle, PlayerActionEvent.DoGuardLeft, PlayerActionState.GuardLeft)
            .On(onDefender_GuardLeft_MovingEnter)
            .Tr(PlayerActionState.GuardLeft, PlayerActionEvent.DoIdle, PlayerActionState.Idle)
        //Right
            .Tr(PlayerActionState.Idle, PlayerActionEvent.DoPendingGuardRight, PlayerActionState.Idle)
            .On(onDefender_PendingGuardRight_MovingEnter)
            .Tr(PlayerActionState.Idle, PlayerActionEvent.DoGuardRight, PlayerActionState.GuardRight)
            .On(onDefender_GuardRight_MovingEnter)
            .Tr(PlayerActionState.GuardRight, PlayerActionEvent.DoIdle, PlayerActionState.Idle)
        //Goal
            .Tr(PlayerActionState.Stealing, PlayerActionEvent.DoGoaled, PlayerActionState.Goaled)
            .On(onDefenderGoaledEnter)
            .Tr(PlayerActionState.Goaled, PlayerActionEvent.DoWaitingChangeToDefender, PlayerActionState.WaitingChangeToDefender)
            .On(onWaitingChangeToDefenderEnter)
            .Tr(PlayerActionState.WaitingChangeToDefender,PlayerActionEvent.DoChangeToDefender,PlayerActionState.ChangingToDefender)
            .On(onChangingToDefenderEnter)
            .Tr(PlayerActionState.ChangingToDefender, PlayerActionEvent.DoIdle, PlayerActionState.Idle)
        //Miss
            .Tr(PlayerActionState.Stealing, PlayerActionEvent.DoMissed, PlayerActionState.Missed)
            .On(onDefenderMissedEnter)
            .Tr(PlayerActionState.Missed, PlayerActionEvent.DoWaitingChangeToAttcker, PlayerActionState.WaitingChangeToAttacker)
            .On(onWaitingChangeToAttackerEnter)
            .Tr(PlayerActionState.WaitingChangeToAttacker,PlayerActionEvent.DoChangeToAttacker,PlayerActionState.ChangingToAttacker)
            .On(onChangingToAttackerEnter)
            .Tr(PlayerActionState.ChangingToAttacker, PlayerActionEvent.DoIdle, PlayerActionState.Idle)

        //OpponentGoaled
            .Tr(PlayerActionState.Idle, PlayerActionEvent.DoGoaled, PlayerActionState.Goaled)
            .On(onDefenderGoaledEnter)
            .Tr(PlayerActionState.Goaled, PlayerActionEvent.DoWaitingChangeToDefender, PlayerActionState.WaitingChangeToDefender)
            .On(onWaitingChangeToDefenderEnter)
            .Tr(PlayerActionState.WaitingChangeToDefender,PlayerActionEvent.DoChangeToDefender,PlayerActionState.ChangingToDefender)
            .On(onChangingToDefenderEnter)
            .Tr(PlayerActionState.ChangingToDefender, PlayerActionEvent.DoIdle, PlayerActionState.Idle)
        //Miss
            .Tr(PlayerActionState.Idle, PlayerActionEvent.DoMissed, PlayerActionState.Missed)
            .On(onDefenderMissedEnter)
            .Tr(PlayerActionState.Missed, PlayerActionEvent.DoWaitingChangeToAttcker, PlayerActionState.WaitingChangeToAttacker)
            .On(onWaitingChangeToAttackerEnter)
            .Tr(PlayerActionState.WaitingChangeToAttacker,PlayerActionEvent.DoChangeToAttacker,PlayerActionState.ChangingToAttacker)
            .On(onChangingToAttackerEnter)
            .Tr(PlayerActionState.ChangingToAttacker, PlayerActionEvent.DoIdle, PlayerActionState.Idle)
            
            .Tr(PlayerActionState.Dunked, PlayerActionEvent.DoGoaled, PlayerActionState.Goaled)
            .On(onDefenderGoaledEnter)
            .Tr(PlayerActionState.Goaled, PlayerActionEvent.DoWaitingChangeToDefender, PlayerActionState.WaitingChangeToDefender)
            .On(onWaitingChangeToDefenderEnter)
            .Tr(PlayerActionState.WaitingChangeToDefender,PlayerActionEvent.DoChangeToDefender,PlayerActionState.ChangingToDefender)
            .On(onChangingToDefenderEnter)
            .Tr(PlayerActionState.ChangingToDefender, PlayerActionEvent.DoIdle, PlayerActionState.Idle)
            //Miss
            .Tr(PlayerActionState.Dunked, PlayerActionEvent.DoMissed, PlayerActionState.Missed)
            .On(onDefenderMissedEnter)
            .Tr(PlayerActionState.Missed, PlayerActionEvent.DoWaitingChangeToAttcker, PlayerActionState.WaitingChangeToAttacker)
            .On(onWaitingChangeToAttackerEnter)
            .Tr(PlayerActionState.WaitingChangeToAttacker,PlayerActionEvent.DoChangeToAttacker,PlayerActionState.ChangingToAttacker)
            .On(onChangingToAttackerEnter)
            .Tr(PlayerActionState.ChangingToAttacker, PlayerActionEvent.DoIdle, PlayerActionState.Idle)
        
        
            .Tr(PlayerActionState.GuardLeft, PlayerActionEvent.DoGoaled, PlayerActionState.Goaled)
            .On(onDefenderGoaledEnter)
            .Tr(PlayerActionState.Goaled, PlayerActionEvent.DoWaitingChangeToDefender, PlayerActionState.WaitingChangeToDefender)
            .On(onWaitingChangeToDefenderEnter)
            .Tr(PlayerActionState.WaitingChangeToDefender,PlayerActionEvent.DoChangeToDefender,PlayerActionState.ChangingToDefender)
            .On(onChangingToDefenderEnter)
            .Tr(PlayerActionState.ChangingToDefender, PlayerActionEvent.DoIdle, PlayerActionState.Idle)
            
            .Tr(PlayerActionState.GuardLeft, PlayerActionEvent.DoMissed, PlayerActionState.Missed)
            .On(onDefenderMissedEnter)
            .Tr(PlayerActionState.Missed, PlayerActionEvent.DoWaitingChangeToAttcker, PlayerActionState.WaitingChangeToAttacker)
            .On(onWaitingChangeToAttackerEnter)
            .Tr(PlayerActionState.WaitingChangeToAttacker,PlayerActionEvent.DoChangeToAttacker,PlayerActionState.ChangingToAttacker)
            .On(onChangingToAttackerEnter)
            .Tr(PlayerActionState.ChangingToAttacker, PlayerActionEvent.DoIdle, PlayerActionState.Idle)
        //GuardRight
            .Tr(PlayerActionState.GuardRight, PlayerActionEvent.DoGoaled, PlayerActionState.Goaled)
            .On(onDefenderGoaledEnter)
            .Tr(PlayerActionState.Goaled, PlayerActionEvent.DoWaitingChangeToDefender, PlayerActionState.WaitingChangeToDefender)
            .On(onWaitingChangeToDefenderEnter)
            .Tr(PlayerActionState.WaitingChangeToDefender,PlayerActionEvent.DoChangeToDefender,PlayerActionState.ChangingToDefender)
            .On(onChangingToDefenderEnter)
            .Tr(PlayerActionState.ChangingToDefender, PlayerActionEvent.DoIdle, PlayerActionState.Idle)
            
            .Tr(PlayerActionState.GuardRight, PlayerActionEvent.DoMissed, PlayerActionState.Missed)
            .On(onDefenderMissedEnter)
            .Tr(PlayerActionState.Missed, PlayerActionEvent.DoWaitingChangeToAttcker, PlayerActionState.WaitingChangeToAttacker)
            .On(onWaitingChangeToAttackerEnter)
            .Tr(PlayerActionState.WaitingChangeToAttacker,PlayerActionEvent.DoChangeToAttacker,PlayerActionState.ChangingToAttacker)
            .On(onChangingToAttackerEnter)
            .Tr(PlayerActionState.ChangingToAttacker, PlayerActionEvent.DoIdle, PlayerActionState.Idle)
        //BlockFailed
            .Tr(PlayerActionState.BlockFailing, PlayerActionEvent.DoGoaled, PlayerActionState.Goaled)
            .On(onDefenderGoaledEnter)
            .Tr(PlayerActionState.Goaled, PlayerActionEvent.DoWaitingChangeToDefender, PlayerActionState.WaitingChangeToDefender)
            .On(onWaitingChangeToDefenderEnter)
            .Tr(PlayerActionState.WaitingChangeToDefender,PlayerActionEvent.DoChangeToDefender,PlayerActionState.ChangingToDefender)
            .On(onChangingToDefenderEnter)
            .Tr(PlayerActionState.ChangingToDefender, PlayerActionEvent.DoIdle, PlayerActionState.Idle)
            
            .Tr(PlayerActionState.BlockFailing, PlayerActionEvent.DoMissed, PlayerActionState.Missed)
            .On(onDefenderMissedEnter)
            .Tr(PlayerActionState.Missed, PlayerActionEvent.DoWaitingChangeToAttcker, PlayerActionState.WaitingChangeToAttacker)
            .On(onWaitingChangeToAttackerEnter)
            .Tr(PlayerActionState.WaitingChangeToAttacker,PlayerActionEvent.DoChangeToAttacker,PlayerActionState.ChangingToAttacker)
            .On(onChangingToAttackerEnter)
            .Tr(PlayerActionState.ChangingToAttacker, PlayerActionEvent.DoIdle, PlayerActionState.Idle)
            
        //StealFailed
            .Tr(PlayerActionState.StealFailing, PlayerActionEvent.DoGoaled, PlayerActionState.Goaled)
            .On(onDefenderGoaledEnter)
            .Tr(PlayerActionState.Goaled, PlayerActionEvent.DoWaitingChangeToDefender, PlayerActionState.WaitingChangeToDefender)
            .On(onWaitingChangeToDefenderEnter)
            .Tr(PlayerActionState.WaitingChangeToDefender,PlayerActionEvent.DoChangeToDefender,PlayerActionState.ChangingToDefender)
            .On(onChangingToDefenderEnter)
            .Tr(PlayerActionState.ChangingToDefender, PlayerActionEvent.DoIdle, PlayerActionState.Idle)
            
            .Tr(PlayerActionState.StealFailing, PlayerActionEvent.DoMissed, PlayerActionState.Missed)
            .On(onDefenderMissedEnter)
            .Tr(PlayerActionState.Missed, PlayerActionEvent.DoWaitingChangeToAttcker, PlayerActionState.WaitingChangeToAttacker)
            .On(onWaitingChangeToAttackerEnter)
            .Tr(PlayerActionState.WaitingChangeToAttacker,PlayerActionEvent.DoChangeToAttacker,PlayerActionState.ChangingToAttacker)
            .On(onChangingToAttackerEnter)
            .Tr(PlayerActionState.ChangingToAttacker, PlayerActionEvent.DoIdle, PlayerActionState.Idle)
        ;
    }
}
