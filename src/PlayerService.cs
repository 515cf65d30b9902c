/*
 * Drives one player on the court, either the local main player or the remote one, as a Skynet
 * service that other services reach by name. Commands such as moving, guarding, blocking,
 * stealing, faking and shooting first stop the running animation and then queue a message on a
 * channel. A single coroutine started in Start takes these messages one at a time and runs the
 * matching animation body, so queued moves never overlap. The bodies and round handlers share the
 * stand position, role, score and shot state held in fields, and RoundEnd reads round data that
 * SetRoundEndData must store first. Animation, ball and camera work is handed to PlayerManager,
 * HeadMove and other services.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayerService : SkynetService {
    /// <summary>
    /// Running total, set only by SetGoalData; Goal and RoundEnd pass it to the UI, and Init resets
    /// it to 0.
    /// </summary>
    public int score;
    /// <summary>
    /// Points gained by the latest goal, taken from GoalData.ScoreDiff; AddGoal shows it and, in
    /// remote modes, passes it to _Get50Points.
    /// </summary>
    public int addscore;
    /// <summary>
    /// Result of the last shot, set by SetGoalData or SetMiss; Goal, AddGoal, RoundEnd,
    /// SingleRoundData and OpenBaskeryPartical all read it.
    /// </summary>
    public ShootState sst;
    /// <summary>
    /// Chooses the service name and many branches below; it has to be set before Awake runs,
    /// because Awake reads it once to register the service.
    /// </summary>
    public bool IsMain;
    /// <summary>
    /// Round data stored by SetRoundEndData and consumed by RoundEnd, which clears it afterwards;
    /// while it is null, RoundEnd skips all role-based resets.
    /// </summary>
    RoundEndData red;
    string oppo;
    /// <summary>
    /// Set by Attack_Blocked and cleared by RoundEnd; while true, Attacker_BallShot starts no
    /// camera path.
    /// </summary>
    public bool blocked;
    public bool ballShot;
    /// <summary>
    /// Left, Middle or Right; the movement bodies update it before their animation runs, and Init
    /// and RoundEnd put it back to Middle.
    /// </summary>
    public PlayerStandState standState;
    public PlayerChar playerChar;
    public GameType gameType;
    /// <summary>
    /// Starts true, so RoundEnd does nothing until Play or CareerPlay clears it; Stop sets it
    /// again.
    /// </summary>
    public bool GameOver = true;
    /// <summary>
    /// Queue of pending action messages; the command methods send to it, action_loop takes messages
    /// off one at a time, and ClearActionQueue empties it.
    /// </summary>
    SkynetChannel action_chan = new SkynetChannel();

    void Awake() {
        // Registers under "MainPlayer" or "RemotePlayer", the same names RoundEnd passes to the
        // UI, and keeps the other name in oppo.
        Skynet.ServiceOf(this, IsMain ? "MainPlayer" : "RemotePlayer");
        oppo = IsMain ? "RemotePlayer" : "MainPlayer";
    }
    void Start() {
        // Starts the loop that consumes action_chan for the life of the component.
        fork(action_loop());
    }
    /// <summary>
    /// Name of the body action_loop is running, or null between bodies; Guard_Block and Guard_Steal
    /// check it so that repeating the same move does not cut the current one off.
    /// </summary>
    public string CurrentAnim;
    /// <summary>
    /// Loops forever: each pass yields on the channel's enumerator, takes the next message with
    /// Get, and yields on the forked body before clearing CurrentAnim, so bodies run strictly one
    /// after another. A message type with no case below is taken and nothing runs for it.
    /// </summary>
    IEnumerator action_loop() {
        while (true) {
            yield return fork(action_chan.GetEnumerator());
            var msg = action_chan.Get();
            switch (msg.Type) {
                case "Shoot":
                    CurrentAnim = "Shoot";
                    // The shot data travels as the message's first argument and is cast back here;
                    // an argument of any other type becomes null through the as cast.
                    yield return fork(Shoot_body(msg.Args[0] as ShootData));
                    CurrentAnim = null;
                    break;
                case "Left":
                    CurrentAnim = "Left";
                    yield return fork(Left_body());
                    CurrentAnim = null;
                    break;
                case "Right":
                    CurrentAnim = "Right";
                    yield return fork(Right_body());
                    CurrentAnim = null;
                    break;
                case "Guard_Left":
                    CurrentAnim = "Guard_Left";
                    yield return fork(Guard_Left_body());
                    CurrentAnim = null;
                    break;
                case "Guard_Right":
                    CurrentAnim = "Guard_Right";
                    yield return fork(Guard_Right_body());
                    CurrentAnim = null;
                    break;
                case "Guard_Block":
                    CurrentAnim = "Guard_Block";
                    yield return fork(Guard_Block_body());
                    CurrentAnim = null;
                    break;
                case "Guard_Block2":
                    CurrentAnim = "Guard_Block2";
                    yield return fork(Guard_Block_body2());
                    CurrentAnim = null;
                    break;
                case "Guard_Block3":
                    CurrentAnim = "Guard_Block3";
                    yield return fork(Guard_Block_body3());
                    CurrentAnim = null;
                    break;
                case "Attack_Stealed":
                    CurrentAnim = "Attack_Stealed";
                    yield return fork(Attack_Stealed_body());
                    CurrentAnim = null;
                    break;
                case "Guard_Steal":
                    CurrentAnim = "Guard_Steal";
                    yield return fork(Guard_Steal_body());
                    CurrentAnim = null;
                    break;
                case "Fake":
                    CurrentAnim = "Fake";
                    yield return fork(Fake_body());
                    CurrentAnim = null;
                    break;
            }
        }
    }
    /// <summary>
    /// Drops queued actions that have not yet started and stops the animation via
    /// PlayerManager.StopAnim; CurrentAnim and standState are left unchanged.
    /// </summary>
    public IEnumerator ClearActionQueue() {
        action_chan.Clear();
        GetComponent<PlayerManager>().StopAnim();
        yield return null;
    }

    /// <summary>
    /// Prepares the player for a new game. It resets score and stand position, records role and
    /// game type, and waits for PlayerManager._Init at the given point. It then sets shadow, and
    /// for the main player also camera and UI, by role, and finally starts the role's idle pose.
    /// </summary>
    public IEnumerator Init(GameObject point, PlayerChar pc, GameType gt) {
        if (IsMain) {
            // Only the main player re-enables command sending in the game context, and it does so
            // before any other setup.
            Skynet.From<GameContextService>().To<GameContextService>((s) => s.SendCanSendCmd(true));
        }

        standState = PlayerStandState.Middle;
        gameType = gt;
        score = 0;
        addscore = 0;
        playerChar = pc;

        // Lets the first goal of the game reach the daily-data calls in AddGoal, which clears this
        // flag.
        roundEnd = true;

        // Everything below runs only after PlayerManager._Init has finished.
        yield return GetComponent<PlayerManager>()._Init(point, gt);
        if (IsMain) {
            if (pc == PlayerChar.Shooter) {
                this.To<MainCameraService>((s) => s.CameraResetToMainPlayer2Path());
                // Sent to this same service by its own name, so ShadowPosition runs as a separate
                // message rather than inline.
                this.To<PlayerService>(self_name, (s) => s.ShadowPosition("Behind"));
                this.To<UIService>((s) => s.ShowForceProgress());
            } else if (pc == PlayerChar.Attacker) {
                this.To<MainCameraService>((s) => s.CameraResetToMainPlayerAttackerPath());
                this.To<PlayerService>(self_name, (s) => s.ShadowPosition("Behind"));
                this.To<UIService>((s) => s.ShowForceProgress());
                // Attacking roles pass 2 to SetThisRoundBlock and defending roles pass 1; Shooter,
                // Trainer and any other role set nothing.
                this.To<GameContextService>((s) => s.SetThisRoundBlock(2));
            } else if (pc == PlayerChar.Defender) {
                this.To<MainCameraService>((s) => s.CameraResetToMainPlayerDefenderPath());
                this.To<PlayerService>(self_name, (s) => s.ShadowPosition("Head"));
                this.To<UIService>((s) => s.HideForceProgress());
                this.To<GameContextService>((s) => s.SetThisRoundBlock(1));
            } else if (pc == PlayerChar.Attacker_postup) {
                this.To<MainCameraService>((s) => s.CameraResetToMainPlayerAttackerPath());
                this.To<PlayerService>(self_name, (s) => s.ShadowPosition("Behind"));
                this.To<UIService>((s) => s.ShowForceProgress());
                this.To<GameContextService>((s) => s.SetThisRoundBlock(2));
            } else if (pc == PlayerChar.Defender_postup) {
                this.To<MainCameraService>((s) => s.CameraResetToMainPlayerDefenderPath());
                this.To<PlayerService>(self_name, (s) => s.ShadowPosition("Head"));
                this.To<UIService>((s) => s.HideForceProgress());
                this.To<GameContextService>((s) => s.SetThisRoundBlock(1));
            } else {
                this.To<MainCameraService>((s) => s.CameraResetToMainPlayer2Path());
                this.To<PlayerService>(self_name, (s) => s.ShadowPosition("Behind"));
                this.To<UIService>((s) => s.ShowForceProgress());
            }
        } else {
            // The remote player only gets a shadow placement: Defender at the head, every other
            // role behind, including Defender_postup, which the main player places at the head.
            if (pc == PlayerChar.Defender) {
                this.To<PlayerService>(self_name, (s) => s.ShadowPosition("Head"));
            } else {
                this.To<PlayerService>(self_name, (s) => s.ShadowPosition("Behind"));
            }
        }
        // Trainer and Shooter share the attack idle; a role with no case starts no idle pose.
        switch (pc) {
            case PlayerChar.Attacker:
                yield return Attack_Idle();
                break;
            case PlayerChar.Defender:
                yield return Guard_Idle();
                break;
            case PlayerChar.Attacker_postup:
                yield return PostUp_Idle();
                break;
            case PlayerChar.Defender_postup:
                yield return Guard_Idle();
                break;
            case PlayerChar.Shooter:
                yield return Attack_Idle();
                break;
            case PlayerChar.Trainer:
                yield return Attack_Idle();
                break;
        }
        // The ball's collision sound is on for both players in battle modes, and otherwise only
        // for the main player.
        if (gameType == GameType.Local_Battle || gameType == GameType.Remote_Battle) {
            GetComponent<PlayerManager>().BM.GetComponent<BallCollision>().IsOpenSound = true;
        } else {
            if (IsMain) {
                GetComponent<PlayerManager>().BM.GetComponent<BallCollision>().IsOpenSound = true;
            } else {
                GetComponent<PlayerManager>().BM.GetComponent<BallCollision>().IsOpenSound = false;
            }
        }
    }
    /// <summary>
    /// Changes only the role field; camera, pose, shadow and block count stay as they are.
    /// </summary>
    public IEnumerator SetPlayerChar(PlayerChar pc) {
        playerChar = pc;
        yield return null;
    }
    /// <summary>
    /// Public entry for a shot: it cuts the running animation and queues the shot, so Shoot_body
    /// runs in turn inside action_loop. The main player also asks the game context for the percent
    /// label and notifies the tutorial when one is active.
    /// </summary>
    public IEnumerator Shoot(ShootData sd) {
        GetComponent<PlayerManager>().StopCurrentAnim();
        action_chan.Send("Shoot", sd);
        if (IsMain) {
            this.To<GameContextService>((s) => s.SendPerCentLabel());
            if (NewPlayerTeach.Instance.IsInTeach()) {
                NewPlayerTeach.Instance.MainShoot();
            }
        }
        yield return null;
    }
    /// <summary>
    /// Picks the shot animation from role and position. Attacker, Shooter and Trainer, and a
    /// post-up attacker standing Left or Right, use PlayerManager._Shoot. A post-up attacker in the
    /// Middle picks one of two hook shots. Any other role, such as a defender, starts no animation,
    /// though the UI shot start and head target still run.
    /// </summary>
    public IEnumerator Shoot_body(ShootData sd) {
        this.To<UIService>((s) => s.StartShoot(self_name));
        GetComponent<HeadMove>().BasketryToTarget();
        if (playerChar == PlayerChar.Attacker || playerChar == PlayerChar.Shooter || playerChar == PlayerChar.Trainer
            || (playerChar == PlayerChar.Attacker_postup && (standState == PlayerStandState.Left || standState == PlayerStandState.Right))) {
            yield return fork(GetComponent<PlayerManager>()._Shoot(sd, () => {
                // The callback tests the role stored in the ShootData, not playerChar; only the
                // main Shooter gets a camera path, chosen as three-point or two-point by
                // sd.IsThree.
                if (sd.playerChar == PlayerChar.Shooter && IsMain) {
                    if (sd.IsThree) {
                        this.To<MainCameraService>(s => s.PlayMainPlayer3Path());
                    } else {
                        this.To<MainCameraService>(s => s.PlayMainPlayer2Path());
                    }
                }
            }, 0.0f, IsMain));
        } else if (playerChar == PlayerChar.Attacker_postup && standState == PlayerStandState.Middle) {
            // Random.value lies between 0 and 1, so the test below 0.5 picks _Hook about half the
            // time and _Hook2 otherwise.
            if (UnityEngine.Random.value < 0.5f) {
                yield return fork(GetComponent<PlayerManager>()._Hook(sd, () => { }, 0.0f));
            } else {
                yield return fork(GetComponent<PlayerManager>()._Hook2(sd, () => { }, 0.0f));
            }
        }
        yield return null;
    }
    /// <summary>
    /// Copies shot result, running score and points just scored from the goal data; Goal and
    /// AddGoal display these fields later, so this has to be called before them.
    /// </summary>
    public IEnumerator SetGoalData(GoalData gd) {
        sst = gd.SS;
        score = gd.Score;
        addscore = gd.ScoreDiff;
        yield return null;
    }
    /// <summary>
    /// Records the shot state of a miss; in battle modes the main player also reports a dunk miss
    /// to the current game.
    /// </summary>
    public IEnumerator SetMiss(ShootState st) {
        sst = st;
        if (IsMain) {
            if (gameType == GameType.Remote_Battle || gameType == GameType.Local_Battle) {
                Game.Current.DunkMiss();
            }
        }
        yield return null;
    }
    /// <summary>
    /// Shows the score as side 1 when main and side 0 when remote, in both the UI and the
    /// single-game service. In battle modes the main player also has the UI judge from sst whether
    /// a dunk may follow. Local_Battle, Local_Shoot_2 and Shoot_1 then let the single-game service
    /// take its next action.
    /// </summary>
    public IEnumerator Goal() {
        if (IsMain) {
            this.To<UIService>((s) => s.Goal(1, score));
            this.To<SingleGameService>(s => s.SetGoals(1, score));
            if (gameType == GameType.Remote_Battle || gameType == GameType.Local_Battle) {
                this.To<UIService>(s => s.JudgeCanDunk(sst));
            }
        } else {
            this.To<SingleGameService>(s => s.SetGoals(0, score));
            this.To<UIService>((s) => s.Goal(0, score));
        }
        if (gameType == GameType.Local_Battle || gameType == GameType.Local_Shoot_2 || gameType == GameType.Shoot_1) {
            this.To<SingleGameService>(s => s.DoAction());
        }
        yield return null;
    }
    /// <summary>
    /// Cuts the running animation and queues a step left; for the main player the tutorial is told,
    /// and unlike in Shoot this call is not guarded by IsInTeach.
    /// </summary>
    public IEnumerator Left() {
        GetComponent<PlayerManager>().StopCurrentAnim();
        action_chan.Send("Left");
        if (IsMain) {
            NewPlayerTeach.Instance.MainLeft();
        }
        yield return null;
    }
    /// <summary>
    /// Moves one place left. For an Attacker, Middle goes to Left and Right to Middle, while Left
    /// stays put. A post-up attacker makes the same moves with turn animations, and other roles do
    /// nothing. standState changes before the animation, which receives the previous position; for
    /// example, an Attacker at Right becomes Middle and plays Attack_Left(name, Right).
    /// </summary>
    public IEnumerator Left_body() {
        @_.Log("Left 1");
        if (playerChar == PlayerChar.Attacker) {
            if (standState == PlayerStandState.Middle || standState == PlayerStandState.Right) {
                if (standState == PlayerStandState.Middle) {
                    standState = PlayerStandState.Left;
                    yield return fork(GetComponent<PlayerManager>().Attack_Left(self_name, PlayerStandState.Middle));
                } else if (standState == PlayerStandState.Right) {
                    standState = PlayerStandState.Middle;
                    yield return fork(GetComponent<PlayerManager>().Attack_Left(self_name, PlayerStandState.Right));
                }
            }
        } else if (playerChar == PlayerChar.Attacker_postup) {
            if (standState == PlayerStandState.Middle) {
                standState = PlayerStandState.Left;
                yield return fork(GetComponent<PlayerManager>().PostUp_TurnLeft(self_name, PlayerStandState.Middle));
            } else if (standState == PlayerStandState.Right) {
                standState = PlayerStandState.Middle;
                yield return fork(GetComponent<PlayerManager>().PostUp_TurnRightReverse(self_name, PlayerStandState.Right));
            }
        }
        @_.Log("Left 2");
    }
    /// <summary>
    /// Mirror of Left: cuts the running animation, queues a step right and notifies the tutorial
    /// for the main player.
    /// </summary>
    public IEnumerator Right() {
        GetComponent<PlayerManager>().StopCurrentAnim();
        action_chan.Send("Right");
        if (IsMain) {
            NewPlayerTeach.Instance.MainRight();
        }
        yield return null;
    }
    /// <summary>
    /// Mirror of Left_body: Middle goes to Right and Left to Middle, and Right stays put; a post-up
    /// attacker coming back from Left plays PostUp_TurnLeftReverse.
    /// </summary>
    public IEnumerator Right_body() {
        @_.Log("Right 1");
        if (playerChar == PlayerChar.Attacker) {
            if (standState == PlayerStandState.Middle || standState == PlayerStandState.Left) {
                if (standState == PlayerStandState.Middle) {
                    standState = PlayerStandState.Right;
                    yield return fork(GetComponent<PlayerManager>().Attack_Right(self_name, PlayerStandState.Middle));
                } else if (standState == PlayerStandState.Left) {
                    standState = PlayerStandState.Middle;
                    yield return fork(GetComponent<PlayerManager>().Attack_Right(self_name, PlayerStandState.Left));
                }
            }
        } else if (playerChar == PlayerChar.Attacker_postup) {
            if (standState == PlayerStandState.Middle) {
                standState = PlayerStandState.Right;
                yield return fork(GetComponent<PlayerManager>().PostUp_TurnRight(self_name, PlayerStandState.Middle));
            } else if (standState == PlayerStandState.Left) {
                standState = PlayerStandState.Middle;
                yield return fork(GetComponent<PlayerManager>().PostUp_TurnLeftReverse(self_name, PlayerStandState.Left));
            }
        }
        @_.Log("Right 2");
    }
    /// <summary>
    /// Queues a defensive step left; no tutorial call is made.
    /// </summary>
    public IEnumerator Guard_Left() {
        GetComponent<PlayerManager>().StopCurrentAnim();
        action_chan.Send("Guard_Left");
        yield return null;
    }
    /// <summary>
    /// Same stepping rule as Left_body, but for any role; the head turns back to the other player
    /// only after an actual step has finished.
    /// </summary>
    public IEnumerator Guard_Left_body() {
        if (standState == PlayerStandState.Middle || standState == PlayerStandState.Right) {
            if (standState == PlayerStandState.Middle) {
                standState = PlayerStandState.Left;
                yield return fork(GetComponent<PlayerManager>().Guard_Left(self_name, PlayerStandState.Middle));
            } else if (standState == PlayerStandState.Right) {
                standState = PlayerStandState.Middle;
                yield return fork(GetComponent<PlayerManager>().Guard_Left(self_name, PlayerStandState.Right));
            }
            GetComponent<HeadMove>().RemoteHeadToTarget();
        }
    }
    /// <summary>
    /// Queues a defensive step right after cutting the running animation.
    /// </summary>
    public IEnumerator Guard_Right() {
        GetComponent<PlayerManager>().StopCurrentAnim();
        action_chan.Send("Guard_Right");
        yield return null;
    }
    /// <summary>
    /// Mirror of Guard_Left_body: Middle goes to Right and Left to Middle, and from Right nothing
    /// happens, not even the head turn.
    /// </summary>
    public IEnumerator Guard_Right_body() {
        if (standState == PlayerStandState.Middle || standState == PlayerStandState.Left) {
            if (standState == PlayerStandState.Middle) {
                standState = PlayerStandState.Right;
                yield return fork(GetComponent<PlayerManager>().Guard_Right(self_name, PlayerStandState.Middle));
            } else if (standState == PlayerStandState.Left) {
                standState = PlayerStandState.Middle;
                yield return fork(GetComponent<PlayerManager>().Guard_Right(self_name, PlayerStandState.Left));
            }
            GetComponent<HeadMove>().RemoteHeadToTarget();
        }
    }
    /// <summary>
    /// Queues one of three blocks by index 0, 1 or 2; any other index queues nothing. While any of
    /// the three block animations is running it is not stopped, so the new block waits in the queue
    /// instead of cutting the running one off.
    /// </summary>
    public IEnumerator Guard_Block(int i) {
        if (CurrentAnim == "Guard_Block" || CurrentAnim == "Guard_Block2" || CurrentAnim == "Guard_Block3") {
        } else {
            GetComponent<PlayerManager>().StopCurrentAnim();
        }
        switch (i) {
            case 0:
                action_chan.Send("Guard_Block");
                break;
            case 1:
                action_chan.Send("Guard_Block2");
                break;
            case 2:
                action_chan.Send("Guard_Block3");
                break;
        }
        yield return null;
    }
    /// <summary>
    /// Turns the head to the other player, then waits for PlayerManager's block; the three block
    /// bodies differ only in the variant they call.
    /// </summary>
    public IEnumerator Guard_Block_body() {
        GetComponent<HeadMove>().RemoteHeadToTarget();
        yield return fork(GetComponent<PlayerManager>().Guard_Block(() => { }));
    }
    public IEnumerator Guard_Block_body2() {
        GetComponent<HeadMove>().RemoteHeadToTarget();
        yield return fork(GetComponent<PlayerManager>().Guard_Block2(() => { }));
    }
    public IEnumerator Guard_Block_body3() {
        GetComponent<HeadMove>().RemoteHeadToTarget();
        yield return fork(GetComponent<PlayerManager>().Guard_Block3(() => { }));
    }
    /// <summary>
    /// Cuts the running animation and queues the stolen-ball reaction. Only the non-main instance
    /// reports it: in Local_Battle, Local_Shoot_2 and Shoot_1 to the single-game service, which
    /// then takes its next action, and in remote modes through _Steal5Times on DailyDataService.
    /// </summary>
    public IEnumerator Attack_Stealed() {
        GetComponent<PlayerManager>().StopCurrentAnim();
        action_chan.Send("Attack_Stealed");
        if (!IsMain) {
            if (gameType == GameType.Local_Battle || gameType == GameType.Local_Shoot_2 || gameType == GameType.Shoot_1) {
                this.To<SingleGameService>(s => s.StealBall());
                this.To<SingleGameService>(s => s.DoAction());
            }
            if (gameType == GameType.Remote_Battle || gameType == GameType.Remote_Shoot_2) {
                Skynet.From<FrameService>().To<DailyDataService>(s => s._Steal5Times());
            }
        }
        yield return null;
    }
    /// <summary>
    /// The UI shows the stolen-ball message when this body starts, not when the command arrives.
    /// </summary>
    public IEnumerator Attack_Stealed_body() {
        GetComponent<HeadMove>().RemoteHeadToTarget();
        this.To<UIService>(s => s.StolenBall());
        yield return fork(GetComponent<PlayerManager>().Attack_Stealed());
    }
    /// <summary>
    /// Runs at once without the queue: it speeds the animation up, sets blocked, marks the ball as
    /// blocked and tells the UI and PlayerManager. As with Attack_Stealed, only the non-main
    /// instance reports, through _Block5Times in remote modes or to the single-game service in
    /// local modes and Shoot_1.
    /// </summary>
    public IEnumerator Attack_Blocked() {
        GetComponent<PlayerManager>().SpeedUp();
        blocked = true;
        GetComponent<PlayerManager>().BM.Blocked();
        this.To<UIService>(s => s.BlockBall());
        GetComponent<PlayerManager>()._Blocked();
        if (!IsMain) {
            if (gameType == GameType.Remote_Battle || gameType == GameType.Remote_Shoot_2) {
                Skynet.From<FrameService>().To<DailyDataService>(s => s._Block5Times());
            }
            if (gameType == GameType.Local_Battle || gameType == GameType.Local_Shoot_2 || gameType == GameType.Shoot_1) {
                this.To<SingleGameService>(s=>s.BlockBall());
                this.To<SingleGameService>(s => s.DoAction());
            }
        }
        yield return null;
    }
   
    /// <summary>
    /// Marks the ball as released and lets PlayerManager react. For every role but Shooter, and
    /// only when no block happened this round, a camera path starts with 0.5; post-up roles get
    /// post-up paths, and the main and remote instances each get their own path.
    /// </summary>
    public IEnumerator Attacker_BallShot(PlayerChar pc) {
        ballShot = true;
        GetComponent<PlayerManager>()._BallShot();
        if (pc != PlayerChar.Shooter) {
            if (!blocked) {
                if (IsMain) {
                    if (pc == PlayerChar.Attacker_postup || pc == PlayerChar.Defender_postup) {
                        this.To<MainCameraService>(s => s.PlayMainPlayerPostupAttackerPath(0.5f));
                    } else {
                        this.To<MainCameraService>(s => s.PlayMainPlayerAttackerPath(0.5f));
                    }
                } else {
                    if (pc == PlayerChar.Attacker_postup || pc == PlayerChar.Defender_postup) {
                        this.To<MainCameraService>(s => s.PlayRemotePlayerPostupShootFollow(0.5f));
                    } else {
                        this.To<MainCameraService>(s => s.PlayRemotePlayerShootFollow(0.5f));
                    }
                }
            }
        }
        yield return null;
    }
    /// <summary>
    /// Both branches queue a steal; the running animation is stopped first only when it is not
    /// already a steal, so repeated steals follow each other without cutting the current one short.
    /// </summary>
    public IEnumerator Guard_Steal() {
        if (CurrentAnim == "Guard_Steal") {
            action_chan.Send("Guard_Steal");
        } else {
            GetComponent<PlayerManager>().StopCurrentAnim();
            action_chan.Send("Guard_Steal");
        }
        yield return null;
    }
    public IEnumerator Guard_Steal_body() {
        GetComponent<HeadMove>().RemoteHeadToTarget();
        yield return fork(GetComponent<PlayerManager>().Guard_Steal());
    }
    /// <summary>
    /// Queues a fake only while Count("Fake") on the channel is below 1, so repeated presses add at
    /// most one; the running animation is not stopped.
    /// </summary>
    public IEnumerator Fake() {
        if (action_chan.Count("Fake") < 1) {
            action_chan.Send("Fake");
        }
        yield return null;
    }
    /// <summary>
    /// Picks the fake by role and position. A post-up attacker plays PostUp_Fake in the Middle and
    /// the left-right fake at the sides, and the remote instance uses the front variant only at
    /// Right. An Attacker plays Attack_Fake, or Attack_FakeFront when remote. Other roles play no
    /// fake, yet the head turn and tutorial call still run.
    /// </summary>
    public IEnumerator Fake_body() {
        GetComponent<HeadMove>().RemoteHeadToTarget();
        if (playerChar == PlayerChar.Attacker_postup && (standState == PlayerStandState.Middle)) {
            yield return fork(GetComponent<PlayerManager>().PostUp_Fake());
        } else if (playerChar == PlayerChar.Attacker_postup && (standState == PlayerStandState.Right)) {
            if (IsMain) {
                yield return fork(GetComponent<PlayerManager>().PostUp_LeftRightFake());
            } else {
                yield return fork(GetComponent<PlayerManager>().PostUp_LeftRightFakeFront());
            }
        } else if (playerChar == PlayerChar.Attacker_postup && (standState == PlayerStandState.Left)) {
            yield return fork(GetComponent<PlayerManager>().PostUp_LeftRightFake());
        } else if (playerChar == PlayerChar.Attacker) {
            if (IsMain) {
                yield return fork(GetComponent<PlayerManager>().Attack_Fake());
            } else {
                yield return fork(GetComponent<PlayerManager>().Attack_FakeFront());
            }
        }
        if (NewPlayerTeach.Instance.IsInTeach() && IsMain) {
            NewPlayerTeach.Instance.Fake();
        }
    }
    /// <summary>
    /// Set true by Init and RoundEnd and cleared by AddGoal, so the daily-data calls in AddGoal
    /// happen at most once per round.
    /// </summary>
    public bool roundEnd;
    /// <summary>
    /// Resets the player between rounds, and is skipped entirely while GameOver is true. It clears
    /// blocked, ballShot and the stand position. Using any data from SetRoundEndData, it sets
    /// camera and UI for the main player, moves the player through PlayerManager.RoundEnd, and
    /// restores idle pose, ball and shadow for the next role. Finally it reports to single-game
    /// modes and clears red, so each round needs fresh data.
    /// </summary>
    public IEnumerator RoundEnd() {
        if (GameOver)
            yield break;
        blocked = false;
        ballShot = false;
        standState = PlayerStandState.Middle;
        roundEnd = true;
        if (IsMain && red != null) {
            @_.Log("red.role:", red.role);
            if (red.role == PlayerChar.Shooter) {
                this.To<MainCameraService>(s => s.CameraResetToMainPlayer2Path());
                this.To<UIService>((s) => s.ShowForceProgress());
            } else if (red.role == PlayerChar.Attacker) {
                this.To<MainCameraService>(s => s.CameraResetToMainPlayerAttackerPath());
                this.To<UIService>((s) => s.ShowForceProgress());
                this.To<GameContextService>(s => s.SetThisRoundBlock(2));
            } else if (red.role == PlayerChar.Defender) {
                this.To<MainCameraService>(s => s.CameraResetToMainPlayerDefenderPath());
                this.To<UIService>((s) => s.HideForceProgress());
                this.To<GameContextService>(s => s.SetThisRoundBlock(1));
            } else if (red.role == PlayerChar.Attacker_postup) {
                // Unlike Init, the post-up roles here use the dedicated post-up camera paths.
                this.To<MainCameraService>(s => s.CameraResetToMainPlayerPostupAttackerPath());
                this.To<UIService>((s) => s.ShowForceProgress());
                this.To<GameContextService>(s => s.SetThisRoundBlock(2));
            } else if (red.role == PlayerChar.Defender_postup) {
                this.To<MainCameraService>(s => s.CameraResetToMainPlayerPostupDefenderPath());
                this.To<UIService>((s) => s.HideForceProgress());
                this.To<GameContextService>(s => s.SetThisRoundBlock(1));
            } else {
                this.To<MainCameraService>(s => s.CameraResetToMainPlayer2Path());
            }
        }
        if (IsMain) {
            this.To<UIService>((s) => s.RoundEnd("MainPlayer", score));
            // Hides the dunk effect that Select_Dunk turned on.
            GetComponent<PlayerManager>().BM.DunkFly.SetActive(false);
        } else {
            this.To<UIService>((s) => s.RoundEnd("RemotePlayer", score));
        }
        if (red != null) {
            GetComponent<PlayerManager>().RoundEnd(red);
            if (red.role == PlayerChar.Attacker) {
                // Sent through the service's own name, so idle pose, ball visibility and shadow
                // run as separate messages after this method.
                this.To<PlayerService>(self_name, s => s.Attack_Idle());
                this.To<PlayerService>(self_name, s => s.HandleBall(true));
                this.To<PlayerService>(self_name, (s) => s.ShadowPosition("Behind"));
            } else if (red.role == PlayerChar.Defender) {
                this.To<PlayerService>(self_name, s => s.Guard_Idle());
                this.To<PlayerService>(self_name, s => s.HandleBall(false));
                this.To<PlayerService>(self_name, (s) => s.ShadowPosition("Head"));
            } else if (red.role == PlayerChar.Shooter) {
                this.To<PlayerService>(self_name, s => s.Attack_Idle());
                this.To<PlayerService>(self_name, s => s.HandleBall(true));
                this.To<PlayerService>(self_name, (s) => s.ShadowPosition("Behind"));
            } else if (red.role == PlayerChar.Trainer) {
                this.To<PlayerService>(self_name, s => s.Attack_Idle());
                this.To<PlayerService>(self_name, s => s.HandleBall(true));
                this.To<PlayerService>(self_name, (s) => s.ShadowPosition("Behind"));
            } else if (red.role == PlayerChar.Attacker_postup) {
                this.To<PlayerService>(self_name, s => s.PostUp_Idle());
                this.To<PlayerService>(self_name, s => s.HandleBall(true));
                this.To<PlayerService>(self_name, (s) => s.ShadowPosition("Behind"));
            } else if (red.role == PlayerChar.Defender_postup) {
                this.To<PlayerService>(self_name, s => s.Guard_Idle());
                this.To<PlayerService>(self_name, s => s.HandleBall(false));
                this.To<PlayerService>(self_name, (s) => s.ShadowPosition("Head"));
            }
            // In the two-player shoot modes the next point sets the shot level: a name found in
            // "P1P2" gives Level_1 and T = 1000, any other name gives Level_2 and T = 1100. The
            // test is a substring match, so "P2" gives Level_1 and "P3" gives Level_2. Only the
            // main player updates the game context and UI.
            if (gameType == GameType.Local_Shoot_2 || gameType == GameType.Remote_Shoot_2) {
                if ("P1P2".Contains(red.next_point.name)) {
                    if (IsMain) {
                        this.To<GameContextService>(s => s.SetShootLevel(ShootForce.Level_1));
                        this.To<UIService>(s => s.ChangeForceLevel(ShootForce.Level_1));
                    }
                    GetComponent<PlayerAgent>().T = 1000;
                } else {
                    if (IsMain) {
                        this.To<GameContextService>(s => s.SetShootLevel(ShootForce.Level_2));
                        this.To<UIService>(s => s.ChangeForceLevel(ShootForce.Level_2));
                    }
                    GetComponent<PlayerAgent>().T = 1100;
                }
            } else if (gameType == GameType.Shoot_1) {
                // Shoot_1 uses the same rule with points P1 to P5; for example "P4" gives Level_1
                // and T = 1000, while "P6" gives Level_2 and T = 1100.
                if ("P1P2P3P4P5".Contains(red.next_point.name)) {
                    if (IsMain) {
                        this.To<GameContextService>(s => s.SetShootLevel(ShootForce.Level_1));
                        this.To<UIService>(s => s.ChangeForceLevel(ShootForce.Level_1));
                    }
                    GetComponent<PlayerAgent>().T = 1000;
                } else {
                    if (IsMain) {
                        this.To<GameContextService>(s => s.SetShootLevel(ShootForce.Level_2));
                        this.To<UIService>(s => s.ChangeForceLevel(ShootForce.Level_2));
                    }
                    GetComponent<PlayerAgent>().T = 1100;
                }
            }
        }
        // In Shoot_1, Local_Shoot_2 and Local_Battle the main player sends the round's shot state
        // and then ends the round in the single-game service.
        if (gameType == GameType.Shoot_1 || gameType == GameType.Local_Shoot_2 || gameType == GameType.Local_Battle) {
            if (IsMain) {
                this.To<SingleGameService>(s => s.SingleRoundData(sst));
                this.To<SingleGameService>(s => s.RoundEnd());
            }
        }
        GetComponent<HeadMove>().NullToTarget();
        // Cleared so that a later RoundEnd without new data skips the role-based resets.
        red = null;
        yield return null;
    }
    /// <summary>
    /// Stores data for the next RoundEnd; it must arrive before RoundEnd, or that round's
    /// role-based resets are skipped.
    /// </summary>
    public IEnumerator SetRoundEndData(RoundEndData red) {
        this.red = red;
        yield return null;
    }

    /// <summary>
    /// Points the head at the basket before the attack idle starts.
    /// </summary>
    public IEnumerator Attack_Idle() {
        GetComponent<HeadMove>().BasketryToTarget();
        GetComponent<PlayerManager>().Attack_Idle();
        yield return null;
    }
    /// <summary>
    /// Clears the head target before the show idle pose.
    /// </summary>
    public IEnumerator Show_Idle() {
        GetComponent<HeadMove>().NullToTarget();
        GetComponent<PlayerManager>().Show_Idle();
        yield return null;
    }



    /// <summary>
    /// A guard faces the other player while idle.
    /// </summary>
    public IEnumerator Guard_Idle() {
        GetComponent<HeadMove>().RemoteHeadToTarget();
        GetComponent<PlayerManager>().Guard_Idle();
        yield return null;
    }

    public IEnumerator Show_TurnRound() {
        GetComponent<PlayerManager>().Show_TurnRound();
        yield return null;
    }
    /// <summary>
    /// Queues a message of this type on the action channel; unlike the move commands, nothing is
    /// stopped first.
    /// </summary>
    public IEnumerator Show_streetball1() {
        action_chan.Send("Show_streetball1");
        yield return null;
    }
    public IEnumerator Show_streetball2() {
        action_chan.Send("Show_streetball2");
        yield return null;
    }
    public IEnumerator SelectParent1() {
        GetComponent<PlayerManager>().SelectParent1();
        yield return null;
    }
    public IEnumerator SelectParent2() {
        GetComponent<PlayerManager>().SelectParent2();
        yield return null;
    }
    /// <summary>
    /// Compares both players' scores from the OG context agent. A player shows the win pose only
    /// when its own score is higher, so a tie shows the fail pose on both sides; only the main
    /// player sends the final scores to the UI. Example: main 12 and remote 12 give Show_Fail for
    /// both instances.
    /// </summary>
    public IEnumerator WinOrFail() {
        int m = MainLoopManager.Instance.GetAgent<OGContext>("OG").MainPlayer.Score;
        int r = MainLoopManager.Instance.GetAgent<OGContext>("OG").RemotePlayer.Score;

        if (IsMain) {
            if (m > r) {
                GetComponent<PlayerManager>().Show_Win();
                this.To<UIService>(s => s.GameResultEnd(m, r));
            } else if (m == r) {
                GetComponent<PlayerManager>().Show_Fail();
                this.To<UIService>(s => s.GameResultEnd(m, r));
            } else {
                GetComponent<PlayerManager>().Show_Fail();
                this.To<UIService>(s => s.GameResultEnd(m, r));
            }
        } else {
            if (m < r) {
                GetComponent<PlayerManager>().Show_Win();
            } else if (m == r) {
                GetComponent<PlayerManager>().Show_Fail();
            } else {
                GetComponent<PlayerManager>().Show_Fail();
            }
        }
        yield return null;
    }
    /// <summary>
    /// Plays the win or fail pose from the flag alone, without looking at scores.
    /// </summary>
    public IEnumerator WinOrFail2(bool win) {
        if (win) {
            GetComponent<PlayerManager>().Show_Win();
        } else {
            GetComponent<PlayerManager>().Show_Fail();
        }
        yield return null;
    }
    /// <summary>
    /// Starts play and clears GameOver, so RoundEnd takes effect again.
    /// </summary>
    public IEnumerator Play() {
        GetComponent<PlayerManager>().Play();
        GameOver = false;
        yield return null;
    }
    public IEnumerator CareerReady() {
        GetComponent<PlayerManager>().CareerReady();
        yield return null;
    }
    /// <summary>
    /// Career counterpart of Play, which also clears GameOver.
    /// </summary>
    public IEnumerator CareerPlay() {
        GetComponent<PlayerManager>().CareerPlay();
        GameOver = false;
        yield return null;
    }
    /// <summary>
    /// Sets GameOver, after which RoundEnd returns at once.
    /// </summary>
    public IEnumerator Stop() {
        GetComponent<PlayerManager>().Stop();
        GameOver = true;
        yield return null;
    }
    /// <summary>
    /// Enables every skinned mesh under the avatar and the first mesh renderer found on the ball,
    /// then turns off the fire effect; Hide disables the same renderers and leaves fire as it is.
    /// </summary>
    public IEnumerator Show() {
        GetComponent<PlayerManager>().AM.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>().ToList().ForEach((SkinnedMeshRenderer e) => { e.enabled = true; });
        GetComponent<PlayerManager>().BM.GetComponentInChildren<MeshRenderer>().enabled = true;
        GetComponent<PlayerManager>().DeactiveFire();
        yield return null;
    }
    public IEnumerator Hide() {
        GetComponent<PlayerManager>().AM.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>().ToList().ForEach((SkinnedMeshRenderer e) => { e.enabled = false; });
        GetComponent<PlayerManager>().BM.GetComponentInChildren<MeshRenderer>().enabled = false;
        yield return null;
    }
    /// <summary>
    /// Applies parts with argument 0 and refreshes the ability data in the UI.
    /// </summary>
    public IEnumerator ChangeParts() {
        GetComponent<PlayerManager>().AM.ChangeParts(0);
        this.To<UIService>(s => s.SetAbilityData());
        yield return null;
    }
    /// <summary>
    /// Dresses the avatar from the role and gives both the player and the hoop the role's ball.
    /// </summary>
    public IEnumerator ChangePartsWithRole(Role r) {
        GetComponent<PlayerManager>().AM.ChangeParts(r);
        GetComponent<PlayerManager>().ChangeBall(r.ball);
        GetComponent<PlayerManager>().Hoop.SetRobotBall(r.ball);
        yield return null;
    }
    public IEnumerator Spin(float y) {
        GetComponent<PlayerManager>()._Spin(y);
        yield return null;
    }
    public IEnumerator HandleRels(string id, int attr) {
        GetComponent<PlayerManager>().AM.HandleRels(id, attr);
        yield return null;
    }
    public IEnumerator StandShowPoint() {
        GetComponent<PlayerManager>().StandShowPoint();
        GetComponent<PlayerManager>().ShadowPosition("Behind");
        yield return null;
    }
    /// <summary>
    /// Shows the points just scored as side 1 or 0, with shot state and the player's ball kind from
    /// the OG context. For the main player in remote modes, the first call after roundEnd was set
    /// also calls _Get50Points with addscore, then _In5Net for a net shot or _In5Board for a bank
    /// shot; later calls in the same round only update the UI.
    /// </summary>
    IEnumerator AddGoal() {
        if (IsMain) {
            var TB = MainLoopManager.Instance.GetAgent<OGContext>("OG").MainPlayer.BallKind;
            this.To<UIService>((s) => s.AddGoal(1, addscore, sst, TB));
            if (roundEnd) {
                roundEnd = false;
                if (gameType == GameType.Remote_Battle || gameType == GameType.Remote_Shoot_2) {
                    Skynet.From<FrameService>().To<DailyDataService>(s => s._Get50Points(addscore));
                    if (sst == ShootState.Net) {
                        Skynet.From<FrameService>().To<DailyDataService>(s => s._In5Net());
                    } else if (sst == ShootState.BankShot) {
                        Skynet.From<FrameService>().To<DailyDataService>(s => s._In5Board());
                    }
                }
            }
        } else {
            var TB = MainLoopManager.Instance.GetAgent<OGContext>("OG").RemotePlayer.BallKind;
            this.To<UIService>((s) => s.AddGoal(0, addscore, sst, TB));
        }
        yield return null;
    }

    /// <summary>
    /// Sends only the shot state to the single-game service, and only for the main player; RoundEnd
    /// in local modes does this too and also ends the round.
    /// </summary>
    public IEnumerator SingleRoundData() {
        if (IsMain) {
            this.To<SingleGameService>(s => s.SingleRoundData(sst));
        }
        yield return null;
    }

    /// <summary>
    /// Each Stand method places the player at a point through PlayerManager and puts the shadow
    /// behind.
    /// </summary>
    public IEnumerator StandItemPoint() {
        GetComponent<PlayerManager>().ToItemPoint();
        GetComponent<PlayerManager>().ShadowPosition("Behind");
        yield return null;
    }
    public IEnumerator StandAnimPoint() {
        GetComponent<PlayerManager>().StandAnimPoint();
        GetComponent<PlayerManager>().ShadowPosition("Behind");
        yield return null;
    }
    public IEnumerator StandMatchPoint() {
        GetComponent<PlayerManager>().StandMatchPoint();
        GetComponent<PlayerManager>().ShadowPosition("Behind");
        yield return null;
    }
    public IEnumerator StandDunkGuardPoint() {
        GetComponent<PlayerManager>().StandDunkGuardPoint();
        GetComponent<PlayerManager>().ShadowPosition("Behind");
        yield return null;
    }
    public IEnumerator StandDunkAttackPoint() {
        GetComponent<PlayerManager>().StandDunkAttackPoint();
        GetComponent<PlayerManager>().ShadowPosition("Behind");
        yield return null;
    }
    public IEnumerator DeactiveFire() {
        GetComponent<PlayerManager>().DeactiveFire();
        yield return null;
    }
    public IEnumerator ActiveFire() {
        GetComponent<PlayerManager>().ActiveFire();
        yield return null;
    }
    /// <summary>
    /// Passes the last shot state to the basket service for its particle effect.
    /// </summary>
    public IEnumerator OpenBaskeryPartical() {
        this.To<BasketryService>(s => s.OpenPartical(sst));
        yield return null;
    }
    /// <summary>
    /// Shows or hides the ball mesh; RoundEnd shows it for attacking roles and hides it for
    /// defending ones.
    /// </summary>
    public IEnumerator HandleBall(bool active) {
        GetComponent<PlayerManager>().BM.BallMeshManage(active);
        yield return null;
    }
    /// <summary>
    /// Drops stored round data, so the next RoundEnd skips the role-based resets unless new data
    /// arrives first.
    /// </summary>
    public IEnumerator SetRedToNull() {
        red = null;
        yield return null;
    }
    /// <summary>
    /// Clears the current clothes first by default; passing false keeps them while the given part
    /// changes.
    /// </summary>
    public IEnumerator ChangeRobotClothDire(string part, string item, bool needClear = true) {
        if (needClear) {
            GetComponent<PlayerManager>().AM.ClearCurrentCloth();
        }
        GetComponent<PlayerManager>().AM.DirChange(part, item);
        yield return null;
    }
    /// <summary>
    /// Always clears the current clothes before applying the whole list.
    /// </summary>
    public IEnumerator ChangeRobotCloth(List<ItemInfoPart> rob) {
        GetComponent<PlayerManager>().AM.ClearCurrentCloth();
        GetComponent<PlayerManager>().AM.ChangeRobotClothes(rob);
        yield return null;
    }
    public IEnumerator ChangeBall() {
        GetComponent<PlayerManager>().ChangeBall();
        yield return null;
    }
    /// <summary>
    /// Changes the ball by name and key and refreshes the UI ability data, which the argument-free
    /// overload does not do.
    /// </summary>
    public IEnumerator ChangeBall(string ball, int key) {
        GetComponent<PlayerManager>().ChangeBall(ball, key);
        this.To<UIService>(s => s.SetAbilityData());
        yield return null;
    }
    public IEnumerator ChangeRobotBall(string ball) {
        GetComponent<PlayerManager>().RobotChangeBall(ball);
        yield return null;
    }
    public IEnumerator RemoteTurnaround() {
        GetComponent<PlayerManager>().RemoteTurnaround();
        yield return null;
    }
    public IEnumerator HeadTargetToNull() {
        GetComponent<HeadMove>().NullToTarget();
        yield return null;
    }
    /// <summary>
    /// Target of the self-addressed ShadowPosition messages sent by Init and RoundEnd.
    /// </summary>
    public IEnumerator ShadowPosition(string dir) {
        GetComponent<PlayerManager>().ShadowPosition(dir);
        yield return null;
    }

    public IEnumerator PostUp_Idle() {
        GetComponent<PlayerManager>().PostUp_Idle();
        yield return null;
    }
    /// <summary>
    /// The main player asks the tutorial whether to advance; the remote one calls RemoteInBall.
    /// </summary>
    public IEnumerator TeachJudgeNext() {
        if (IsMain) {
            NewPlayerTeach.Instance.JudgeIsNext();
        } else {
            NewPlayerTeach.Instance.RemoteInBall();
        }
        yield return null;
    }
    /// <summary>
    /// Both overloads ask PlayerManager directly and do not look at the action queue or
    /// CurrentAnim.
    /// </summary>
    public bool IsAnimPlaying() {
        return GetComponent<PlayerManager>().IsAnimPlaying();
    }
    public bool IsAnimPlaying(string anim_name) {
        return GetComponent<PlayerManager>().IsAnimPlaying(anim_name);
    }
    public IEnumerator HideHoop() {
        GetComponent<PlayerManager>().HideHoop();
        yield return null;
    }
    /// <summary>
    /// Stops the global move manager's and this player's animation, then forks the dunk without
    /// waiting, so the method returns while the dunk plays; the four dunk methods differ only in
    /// the variant called.
    /// </summary>
    public IEnumerator Attack_Dunk() {
        PlayerMoveManager.Instance.StopCurrentAnim();
        GetComponent<PlayerManager>().StopCurrentAnim();
        fork(GetComponent<PlayerManager>().Attack_Dunk(IsMain));
        yield return null;
    }
    public IEnumerator Attack_Dunk2() {
        PlayerMoveManager.Instance.StopCurrentAnim();
        GetComponent<PlayerManager>().StopCurrentAnim();
        fork(GetComponent<PlayerManager>().Attack_Dunk2(IsMain));
        yield return null;
    }
    public IEnumerator Attack_Dunk4() {
        PlayerMoveManager.Instance.StopCurrentAnim();
        GetComponent<PlayerManager>().StopCurrentAnim();
        fork(GetComponent<PlayerManager>().Attack_Dunk4(IsMain));
        yield return null;
    }
    public IEnumerator Attack_Dunk3() {
        PlayerMoveManager.Instance.StopCurrentAnim();
        GetComponent<PlayerManager>().StopCurrentAnim();
        fork(GetComponent<PlayerManager>().Attack_Dunk3(IsMain));
        yield return null;
    }
    /// <summary>
    /// After SetIgnoreAfter, index 0 maps to Attack_Dunk, 1 to Attack_Dunk2, 2 to Attack_Dunk3 and
    /// 3 to Attack_Dunk4. The game dunk, shine particle and dunk effect follow for any index, even
    /// one with no case, where no dunk animation starts. DunkFly stays on until the main player's
    /// RoundEnd hides it.
    /// </summary>
    public IEnumerator Select_Dunk(int i) {
        GetComponent<PlayerManager>().SetIgnoreAfter();
        switch (i) {
            case 0:
                yield return Attack_Dunk();
                break;
            case 1:
                yield return Attack_Dunk2();
                break;
            case 2:
                yield return Attack_Dunk3();
                break;
            case 3:
                yield return Attack_Dunk4();
                break;
        }
        Game.Current.DoDunk(IsMain);
        GetComponent<PlayerManager>().BM.DunkShine.GetComponent<ParticleSystem>().Play();
        GetComponent<PlayerManager>().BM.DunkFly.SetActive(true);
        yield return null;
    }
    /// <summary>
    /// Coroutine form for message calls; _SetDunkGoal sets the same flag synchronously.
    /// </summary>
    public IEnumerator SetDunkGoal(bool b) {
        GetComponent<PlayerManager>().IsDunkGoal = b;
        yield return null;
    }
    public void _SetDunkGoal(bool b) {
        GetComponent<PlayerManager>().IsDunkGoal = b;
    }
    /// <summary>
    /// Cuts the running animation and forks the hit reaction without waiting; it does not go
    /// through action_chan.
    /// </summary>
    public IEnumerator Guard_Hited() {
        GetComponent<PlayerManager>().StopCurrentAnim();
        fork(GetComponent<PlayerManager>().Guard_Hited());
        yield return null;
    }

    /// <summary>
    /// The speed switches go straight to PlayerManager, outside the action queue.
    /// </summary>
    public IEnumerator SetSpeedNormal() {
        GetComponent<PlayerManager>().SetSpeedNormal();
        yield return null;
    }
    public IEnumerator SetSpeedSlow() {
        GetComponent<PlayerManager>().SetSpeedSlow();
        yield return null;
    }
}
