/*
 * Scripted opponent that plays both attack and defence, choosing each pass from its own and the
 * opponent's player state and issuing input commands into the current frame. A skill rate drawn
 * once from the level sets shot accuracy, how often it acts against an idle attacker and how it
 * answers fakes, and it shortens the wait between decisions. As attacker it picks shoot, move or
 * fake from weights that shift toward shooting after each move or fake and reset after a shot.
 */
using UnityEngine;
using System.Collections;

public class GladiatusAI : BaseAI {
    /// <summary>
    /// Skill in [0, 1], fixed at construction. Levels outside 1 to 6 leave it at the field default
    /// 0, the same as level 1.
    /// </summary>
    float rate;

    /// <summary>
    /// Attacker action weights. GetAction compares a roll against shoot and against shoot + move,
    /// so Fake gets whatever is left: with the starting 0.3 and 0.45, Fake's share is 0.25.
    /// </summary>
    float shoot;
    float move;
    float fake;

    public GladiatusAI(PlayerRole role, int level, long playerId)
        : base(role, level, playerId) {
        // Each level maps to a range with one random draw, so two AIs of the same level can
        // differ, for example 0.62 and 0.51 at level 3.
        switch (level) {
            case 1:
                rate = 0f;
                break;
            case 2:
                rate = UnityEngine.Random.Range(0.4f, 0.6f);
                break;
            case 3:
                rate = UnityEngine.Random.Range(0.5f,0.7f);
                break;
            case 4:
                rate = UnityEngine.Random.Range(0.6f, 0.8f);
                break;
            case 5:
                rate = UnityEngine.Random.Range(0.8f, 1f);
                break;
            case 6:
                rate = 1f;
                break;
        }
        resetProbability();
    }

    /// <summary>
    /// After a move or fake, 0.1 moves toward shoot, with shoot clamped at 1 and the spent weight
    /// at 0; a shot restores the start weights. Example: from 0.3/0.45, two moves give shoot 0.5
    /// and move 0.25. A fake raises shoot but leaves move, so the Fake share falls by 0.1.
    /// </summary>
    void handleProbability(_action a){
        switch (a)
        {
            case _action.Move:
                shoot += 0.1f;
                move -= 0.1f;
                if (shoot > 1)
                    shoot = 1;
                if (move < 0)
                    move = 0;
                break;
            case _action.Fake:
                shoot += 0.1f;
                fake -= 0.1f;
                if (shoot > 1)
                    shoot = 1;
                if (fake < 0)
                    fake = 0;
                break;
            case _action.Shoot:
                resetProbability();
                break;
        }
    }

    void resetProbability() {
        shoot = 0.3f;
        move = 0.45f;
        fake = 0.05f;
    }

    /// <summary>
    /// One roll in [0, 1] is split into bands: below shoot it is Shoot, below shoot + move it is
    /// Move, and the rest is Fake. Once shoot reaches 1, every roll below 1 picks Shoot.
    /// </summary>
    _action GetAction() {
        float a = UnityEngine.Random.value;
        if (a < shoot) {
            return _action.Shoot;
        } else if (a < shoot + move) {
            return _action.Move;
        } else {
            return _action.Fake;
        }
    }

    /// <summary>
    /// Each pass reads fresh state, issues at most one command and then yields a rate-dependent
    /// number of times, so the gap between decisions is counted in Next calls.
    /// </summary>
    protected override IEnumerator exec() {
        while (true) {
            @_.Log("@@@@@@@@@@exec");
            bool b = Game.Current ? Game.Current.AllowTouch : false;

            PlayerStore self = GetSelfPlayerStore();
            PlayerStore target = GetOpponentPlayerStore();
            // The postup variants behave like the plain roles. Any other value sends nothing this
            // pass.
            switch (self.GetFSM().GetPlayerChar()) {
                case PlayerChar.Attacker:
                case PlayerChar.Attacker_postup:
                    PlayerActionState state = self.GetFSM().GetActiveState();
                    // The attacker acts only from Idle, so a pass taken mid-action goes straight
                    // to the wait and leaves the weights untouched.
                    if (state != PlayerActionState.Idle)
                        break;
                    _action action = GetAction();
                    // The action is already chosen, so the weight change only affects later picks.
                    handleProbability(action);
                    switch (action) {
                        case _action.Fake:
                            Skynet.From<FrameService>().To<FrameService>(s => s.AddCmdToCurrentFrame(new Command().AddArg1(0).AddArg2(0).AddType(CMDType.Down).AddPlayerID(playerId)));
                            break;
                        case _action.Move:
                            // From either edge it steps toward the other side. From the middle it
                            // picks a side with even odds.
                            switch (self.GetFSM().GetStandState())
                            {
                                case PlayerStandState.Left:
                                    Skynet.From<FrameService>().To<FrameService>(s => s.AddCmdToCurrentFrame(new Command().AddArg1(0).AddArg2(0).AddType(CMDType.Right).AddPlayerID(playerId)));
                                    break;
                                case PlayerStandState.Middle:
                                    if (UnityEngine.Random.value < 0.5)
                                    {
                                        Skynet.From<FrameService>().To<FrameService>(s => s.AddCmdToCurrentFrame(new Command().AddArg1(0).AddArg2(0).AddType(CMDType.Right).AddPlayerID(playerId)));
                                    }
                                    else
                                    {
                                        Skynet.From<FrameService>().To<FrameService>(s => s.AddCmdToCurrentFrame(new Command().AddArg1(0).AddArg2(0).AddType(CMDType.Left).AddPlayerID(playerId)));
                                    }
                                    break;
                                case PlayerStandState.Right:
                                    Skynet.From<FrameService>().To<FrameService>(s => s.AddCmdToCurrentFrame(new Command().AddArg1(0).AddArg2(0).AddType(CMDType.Left).AddPlayerID(playerId)));
                                    break;
                            }
                            break;
                        case _action.Shoot:
                            // Accuracy starts from rate and doubles when the opponent leads by
                            // more than 4. With rate 0.6, opponent 12 and self 7, the chance
                            // becomes 1.2, so every roll takes the aimed branch.
                            float thisrate = rate;
                            if (GetOpponentPlayerStore().Score - GetSelfPlayerStore().Score > 4)
                            {
                                thisrate = thisrate * 2;
                            }
                            else if (GetOpponentPlayerStore().Score - GetSelfPlayerStore().Score < -4)
                            {
                            }
                            @_.Log("Rate:",thisrate);
                            float v = UnityEngine.Random.value;
                            @_.Log("v:", v);
                            // On success it aims inside x -10..9 and y 0..99, because integer
                            // Range excludes its upper bound. It keeps the point only if its own
                            // agent judges it not a miss; otherwise it sends the fixed point (0,
                            // 0).
                            if (v < thisrate)
                            {
                                long x = UnityEngine.Random.Range(-10, 10);
                                long y = UnityEngine.Random.Range(0, 100);
                                if (GetSelf().Judge(x, y) != ShootState.Miss)
                                {
                                    Skynet.From<FrameService>().To<FrameService>(s => s.AddCmdToCurrentFrame(new Command().AddArg1(x).AddArg2(y).AddType(CMDType.Up).AddPlayerID(playerId)));
                                }
                                else
                                {
                                    Skynet.From<FrameService>().To<FrameService>(s => s.AddCmdToCurrentFrame(new Command().AddArg1(0).AddArg2(0).AddType(CMDType.Up).AddPlayerID(playerId)));
                                }
                            }
                            else
                            {
                                // On failure it aims across -500..499 on both axes and keeps the
                                // point only if it is judged a miss. A random point that would
                                // score is replaced by the fixed point (0, -500).
                                long x = UnityEngine.Random.Range(-500, 500);
                                long y = UnityEngine.Random.Range(-500, 500);
                                if (GetSelf().Judge(x, y) == ShootState.Miss)
                                {
                                    Skynet.From<FrameService>().To<FrameService>(s => s.AddCmdToCurrentFrame(new Command().AddArg1(x).AddArg2(y).AddType(CMDType.Up).AddPlayerID(playerId)));
                                }
                                else
                                {
                                    Skynet.From<FrameService>().To<FrameService>(s => s.AddCmdToCurrentFrame(new Command().AddArg1(0).AddArg2(-500).AddType(CMDType.Up).AddPlayerID(playerId)));
                                }
                            }
                            break;
                    }
                    break;
                case PlayerChar.Defender:
                case PlayerChar.Defender_postup:

                    // When both players share a stand position, the defender reacts to the
                    // attacker's action state; otherwise it spends the pass changing its own
                    // position.
                    if (target.GetFSM().GetStandState() == self.GetFSM().GetStandState())
                    {
                        switch (target.GetFSM().GetActiveState())
                        {
                            case PlayerActionState.Idle:
                                float idler = UnityEngine.Random.value;
                                // Sends Down against an idle attacker with probability rate / 2,
                                // which is 0 at level 1 and 0.5 at level 6.
                                if (idler < rate / 2)
                                {
                                    Skynet.From<FrameService>().To<FrameService>(s => s.AddCmdToCurrentFrame(new Command().AddArg1(0).AddArg2(0).AddType(CMDType.Down).AddPlayerID(playerId)));
                                }
                                break;
                            case PlayerActionState.ReadyToShoot:
                                float shooter = UnityEngine.Random.value;
                                if (shooter < 1f)
                                {
                                    Skynet.From<FrameService>().To<FrameService>(s => s.AddCmdToCurrentFrame(new Command().AddArg1(0).AddArg2(0).AddType(CMDType.Up).AddPlayerID(playerId)));
                                }
                                break;
                            case PlayerActionState.Faking:
                                float faker = UnityEngine.Random.value;
                                // A fake draws Up with probability 1 - rate, so higher levels
                                // answer fakes less often: about 30% of the time at rate 0.7, and
                                // never at rate 1.
                                if (faker < 1f - rate)
                                {
                                    Skynet.From<FrameService>().To<FrameService>(s => s.AddCmdToCurrentFrame(new Command().AddArg1(0).AddArg2(0).AddType(CMDType.Up).AddPlayerID(playerId)));
                                }
                                break;
                        }
                    }
                    else {
                        // Sends one step per pass by target and own position: target Left with
                        // self Middle or Right gives Right; target Middle with self Left gives
                        // Right and with self Right gives Left; target Right with self Left or
                        // Middle gives Left.
                        switch (target.GetFSM().GetStandState())
                        {
                            case PlayerStandState.Left:
                                switch (self.GetFSM().GetStandState())
                                {
                                    case PlayerStandState.Left:
                                        break;
                                    case PlayerStandState.Middle:
                                        Skynet.From<FrameService>().To<FrameService>(s => s.AddCmdToCurrentFrame(new Command().AddArg1(0).AddArg2(0).AddType(CMDType.Right).AddPlayerID(playerId)));
                                        break;
                                    case PlayerStandState.Right:
                                        Skynet.From<FrameService>().To<FrameService>(s => s.AddCmdToCurrentFrame(new Command().AddArg1(0).AddArg2(0).AddType(CMDType.Right).AddPlayerID(playerId)));
                                        break;
                                }
                                break;
                            case PlayerStandState.Middle:
                                switch (self.GetFSM().GetStandState())
                                {
                                    case PlayerStandState.Left:
                                        Skynet.From<FrameService>().To<FrameService>(s => s.AddCmdToCurrentFrame(new Command().AddArg1(0).AddArg2(0).AddType(CMDType.Right).AddPlayerID(playerId)));
                                        break;
                                    case PlayerStandState.Middle:
                                        break;
                                    case PlayerStandState.Right:
                                        Skynet.From<FrameService>().To<FrameService>(s => s.AddCmdToCurrentFrame(new Command().AddArg1(0).AddArg2(0).AddType(CMDType.Left).AddPlayerID(playerId)));
                                        break;
                                }
                                break;
                            case PlayerStandState.Right:
                                switch (self.GetFSM().GetStandState())
                                {
                                    case PlayerStandState.Left:
                                        Skynet.From<FrameService>().To<FrameService>(s => s.AddCmdToCurrentFrame(new Command().AddArg1(0).AddArg2(0).AddType(CMDType.Left).AddPlayerID(playerId)));
                                        break;
                                    case PlayerStandState.Middle:
                                        Skynet.From<FrameService>().To<FrameService>(s => s.AddCmdToCurrentFrame(new Command().AddArg1(0).AddArg2(0).AddType(CMDType.Left).AddPlayerID(playerId)));
                                        break;
                                    case PlayerStandState.Right:
                                        break;
                                }
                                break;
                        }
                    }
                    break;
            }
            // Waits 20 * (1 - rate) + 10 steps plus the extra yield below. One pass therefore
            // spans 31 Next calls at rate 0, 21 at rate 0.5 and 11 at rate 1.
            for (int i = 0; i < 20 * (1 - rate) + 10; i++)
            {
                yield return 0;
            }
            yield return 0;
        }
    }
}
