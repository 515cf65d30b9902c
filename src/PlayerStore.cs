/*
 * Keeps one player's match statistics and a per-round history, and drives both players' state
 * machines as actions resolve. Each PlayerStore holds its opponent's store, so Shoot, Dunking,
 * Block and Steal read both sides' states, update counters, send paired events to the actor's and
 * the opponent's FSM, then report totals through sendData. Next archives the current
 * PlayerRoundStore and starts a fresh one, while Reset clears the whole match. SetOpponentStore
 * and SetFSM must run before any action or Step, since those dereference both. PlayerRoundStore
 * records one round's stand position, last shot, scores, frame count and commands.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

[Serializable]
public class PlayerStore {

    /// <summary>
    /// Finished rounds, appended by Next and emptied by Reset.
    /// </summary>
    public List<PlayerRoundStore> Rounds = new List<PlayerRoundStore>();
    public string name;
    /// <summary>
    /// Match-wide frame count, advanced by both Step and Shooter_Step; Next leaves it alone and
    /// only Reset zeroes it.
    /// </summary>
    public int Frames;
    public int ShootCount = 0;
    public int Goals = 0;
    public int Score = 0;
    public int Blocks = 0;
    public int Steals = 0;
    public int DunkCount = 0;
    public int DunkGoals = 0;
    /// <summary>
    /// Points from the most recent shot only, because handleScore zeroes it at the start of every
    /// call.
    /// </summary>
    public int ScoreDiff = 0;
    public int Diamond = 0;
    public int ShootGoalCount = 0;
    /// <summary>
    /// Set on every scored or missed shot; when both bonuses apply, Double overwrites Special.
    /// </summary>
    public ThisBall BallKind = ThisBall.None;
    public Command CurrentCmd;
    public PlayerActionState State;
    /// <summary>
    /// Replaced by the game context's generator each time StealHitRate runs.
    /// </summary>
    public RandomWELL random = new RandomWELL();
    public GameType gameType;
    public PlayerRoundStore currentRoundStore;
    private PlayerStore opponentStore;
    private FSMTrigger FSM;
    /// <summary>
    /// Ensures timeout events fire at most once per round; Next and Reset clear it.
    /// </summary>
    private bool isTimeout = false;
    #region 記錄資料
    public PlayerStore()
    {
        currentRoundStore = new PlayerRoundStore();
    }
    public void SetOpponentStore(PlayerStore opponentStore)
    {
        this.opponentStore = opponentStore;
    }

    public void GetGameType() {
        // Caches the type in gameType, but sendData queries the service again rather than reading
        // this field.
        gameType = Skynet.ServiceRef<GameContextService>().GetGameType();
    }

    public void SetFSM(FSMTrigger fsm){
        FSM = fsm;
    }
    public void AddCMD(Command cmd){
        // CurrentCmd is updated even when the round store discards an empty command.
        CurrentCmd = cmd;
        currentRoundStore.AddCMD(cmd);
    }
    #endregion
    
    #region 取得資料    
    public FSMTrigger GetFSM(){
        return FSM;
    }
    public PlayerStore GetOpponentStore(){
        return opponentStore;
    }
    public PlayerRoundStore GetCurrentRoundStore(){
        return currentRoundStore;
    }
    public PlayerStandState GetCurrentStandState(){
        return currentRoundStore.CurrentStandState;
    }
    public ShootState GetCurrentShootState(){
        return currentRoundStore.CurrentShootState;
    }
    #endregion

    #region 累積分數
    public void Reset()
    {
        isTimeout = false;
        ShootCount = 0;
        Goals = 0;
        Score = 0;
        Blocks = 0;
        Steals = 0;
        ScoreDiff = 0;
        Diamond = 0;
        Frames = 0;
        ShootGoalCount = 0;
        DunkCount = 0;
        DunkGoals = 0;
        State = PlayerActionState.Idle;
        Rounds.Clear();
        // Name, gameType, FSM and opponent links survive Reset; only statistics and rounds are
        // cleared.
        currentRoundStore = new PlayerRoundStore();
    }
    public void Next()
    {
        isTimeout = false;
        // The same round object is stored, not a copy, and later rounds start with zero frames and
        // moves.
        Rounds.Add(currentRoundStore);
        currentRoundStore = new PlayerRoundStore();
    }
    #endregion
    #region 動作
    bool timeout()
    {
        // Timeouts are disabled during the tutorial.
        if (NewPlayerTeach.Instance.IsInTeach()) return false;
        // Fires only when both FSMs are idle and returns true so Step latches isTimeout; if either
        // side is busy, Step retries on the next frame.
        if (GetFSM().GetActiveState() == PlayerActionState.Idle && GetOpponentStore().GetFSM().GetActiveState() == PlayerActionState.Idle)
        {
            GetFSM().FSM(PlayerActionEvent.DoAttacker_Timeout);
            GetOpponentStore().GetFSM().FSM(PlayerActionEvent.DoDefender_Timeouted);
            return true;
        }
        return false;
    }
    public void Dunk()
    {
        // Checks the opponent's State field rather than its FSM's active state; within this class,
        // only Reset assigns State.
        if(GetOpponentStore().State == PlayerActionState.Idle)
        {
            GetOpponentStore().GetFSM().FSM(PlayerActionEvent.DoDunked);
        }
    }
    public bool Dunking(long v)
    {
        // Attempts are counted before the state check, so a dunk from any state other than Dunking
        // is still recorded as a missed attempt.
        ShootCount++;
        DunkCount++;
        ShootState ss = ShootState.None;
        if(GetFSM().GetActiveState() == PlayerActionState.Dunking)
        {
            // Distance from 670 picks the result: v=690 (off by 20) is Net, v=750 (off by 80) is
            // NormalShot, v=820 (off by 150) is Miss.
            if(Mathf.Abs(v-670) <= 30)
            {
                DunkGoals++;
                ss = ShootState.Net;
            }
            else if(Mathf.Abs(v-670) <= 130)
            {
                DunkGoals++;
                ss = ShootState.NormalShot;
            }
            else
            {
                ss = ShootState.Miss;
            }
        }
        else
        {
            ss = ShootState.Miss;
        }
        // Dunks never count as three-pointers or special balls, so a Net dunk scores 3 and a
        // NormalShot dunk scores 2.
        handleScore(ss, false, false);
        currentRoundStore.Shoot(ss);

        if(ss == ShootState.Miss || ss == ShootState.None)
        {
            FSM.FSM(PlayerActionEvent.DoMiss);
            GetOpponentStore().GetFSM().FSM(PlayerActionEvent.DoMissed);
        }
        else
        {
            GetFSM().FSM(PlayerActionEvent.DoGoal);
            GetOpponentStore().GetFSM().FSM(PlayerActionEvent.DoGoaled);
        }
        sendData();
        // Returns true for any scoring dunk; ShootGoalCount is not incremented here, unlike Shoot.
        if(ss == ShootState.Miss) return false;
        return true;
    }
    public void Block()
    {
        bool success = false;
        // A block needs the opponent in ReadyToShoot and mirrored stances (Left against Right,
        // Right against Left, or both None).
        if(GetOpponentStore().State == PlayerActionState.ReadyToShoot)
        {
            if(currentRoundStore.CurrentStandState == PlayerStandState.Left && GetOpponentStore().GetCurrentRoundStore().CurrentStandState == PlayerStandState.Right ||
               currentRoundStore.CurrentStandState == PlayerStandState.Right && GetOpponentStore().GetCurrentRoundStore().CurrentStandState == PlayerStandState.Left ||
               currentRoundStore.CurrentStandState == PlayerStandState.None && GetOpponentStore().GetCurrentRoundStore().CurrentStandState == PlayerStandState.None
              )
            {
                GetFSM().FSM(PlayerActionEvent.DoBlockSuccess);
                GetOpponentStore().GetFSM().FSM(PlayerActionEvent.DoBlocked);
                Blocks++;
                success = true;
            }
        }
        // A failed block notifies only this player's FSM, so the opponent receives no event.
        if(!success)
        {
             GetFSM().FSM(PlayerActionEvent.DoBlockFail);
        }
        sendData();
    }
    public void Steal()
    {
        bool success = false;
        // A steal needs an idle opponent, the same mirrored stance rule as Block, and then a
        // successful roll.
        if(GetOpponentStore().State == PlayerActionState.Idle)
        {
            if(currentRoundStore.CurrentStandState == PlayerStandState.Left && GetOpponentStore().GetCurrentRoundStore().CurrentStandState == PlayerStandState.Right ||
               currentRoundStore.CurrentStandState == PlayerStandState.Right && GetOpponentStore().GetCurrentRoundStore().CurrentStandState == PlayerStandState.Left ||
               currentRoundStore.CurrentStandState == PlayerStandState.None && GetOpponentStore().GetCurrentRoundStore().CurrentStandState == PlayerStandState.None
              )
            {
                if(StealHitRate())
                {
                    GetFSM().FSM(PlayerActionEvent.DoStealSuccess);
                    GetOpponentStore().GetFSM().FSM(PlayerActionEvent.DoStealed);
                    Steals++;
                    success = true;
                }
            }
        }
        if(!success)
        {
             GetFSM().FSM(PlayerActionEvent.DoStealFail);
        }
        sendData();
    }

    public bool StealHitRate(){
        if(NewPlayerTeach.Instance.IsInTeach()) return true;
        
        bool hit = false;
        // Reads the steal ability of the record with UID 0; First throws if no such record exists.
        int StealVal = ActiveStore.ASModel<SelfAbilityInfo>.Repository.Where((e)=>e.UID == 0).First().steal;
        // Worked examples: steal 20 gives 80, 50 gives 90, 80 gives 100, 5 gives 75, and 21 gives
        // 80.33, which truncates to 80.
        int hitValue = (int)(80f + (StealVal-20)/3f);
        random = Skynet.ServiceRef<GameContextService>().GetRandom();
        var random_val = random.Range(0,101);
        // The steal hits when the rolled value is at or below hitValue.
        if(hitValue >= random_val){
            hit = true;
        } else{
            hit = false;
        }
        _.Log("Your Steal Is "+StealVal + " Real Steal Is " +hitValue +   " random Val Is " + random_val + " Is Hit" +hit );
        return hit;        
    }
    public void Move(PlayerStandState standstate)
    {
        currentRoundStore.Move(standstate);
    }
    public void Shooter_Step(){
        // Advances only the match frame count, so it drives neither the round countdown nor the
        // timeout check.
        Frames++;
    }
    public void Step()
    {
        Frames++;
        currentRoundStore.Step();
        // Timeouts apply only to the Shooter and Attacker_postup roles, after 300 round frames,
        // which is where the round countdown reaches 0 (15 - 300/20).
        if(GetFSM().GetPlayerChar() == PlayerChar.Shooter || GetFSM().GetPlayerChar() == PlayerChar.Attacker_postup)
        {
            if(currentRoundStore.Frames > 300 && !isTimeout)
            {
                if(timeout())
                {
                    isTimeout = true;
                }
            }
        }
    }
    #endregion
    #region Store 分數判斷
    private void handleScore(ShootState ss, bool IsThree, bool IsSpecialBall)
    {
        // Every call resets ScoreDiff and BallKind, so they describe this shot alone.
        ScoreDiff = 0;
        BallKind = ThisBall.None;
        bool DoubleBackRate = false;
        if(ss != ShootState.Miss && ss != ShootState.None)
        {
            Goals++;
            // A three adds its extra point only on a goal: a three-point NormalShot scores 3 and a
            // three-point Net scores 4.
            if(IsThree)
            {
                ScoreDiff++;
            }
        }
        switch (ss)
        {
            case ShootState.BankShot:
                ScoreDiff += 2;
                BoardAgent ba = MainLoopManager.Instance.GetAgent<BoardAgent>("Board");
                // Only bank shots consult the board: result 1 awards a Diamond and result 2
                // doubles the points.
                if (ba.CanBoard())
                {
                    int result = ba.GetReselt();
                    switch (result)
                    {
                        case 1:
                            Diamond++;
                            break;
                        case 2:
                            DoubleBackRate = true;
                            break;
                    }
                }
                break;
            case ShootState.Net:
                ScoreDiff += 3;
                break;
            case ShootState.NormalShot:
                ScoreDiff += 2;
                break;
        }
        if (IsSpecialBall)
        {
            BallKind = ThisBall.Special;
            // The two bonuses stack: a three-point bank shot that is special and doubled scores
            // (1+2)*2*2 = 12.
            ScoreDiff *= 2;
        }
        if (DoubleBackRate)
        {
            BallKind = ThisBall.Double;
            ScoreDiff *= 2;
        }
        
        // The round store receives this shot's points and the running match total, not a round
        // total.
        currentRoundStore.ScoreDiffs(ScoreDiff);
        Score += ScoreDiff;
        currentRoundStore.Scores(Score);
    }
    #endregion

    #region 向服務管理員紀錄由Store存下來的得分狀態
    private void sendData()
    {
        GameType gameType = Skynet.ServiceRef<GameContextService>().GetGameType(); // 由服務管理員取得類型
        if (gameType == GameType.Remote_Battle)
        {
            // Only the store named "MainPlayer" reports; Remote_Battle sends the full stat set,
            // Remote_Shoot_2 sends shot count, goals and score, and other game types send nothing.
            if (name == "MainPlayer")
            {
                var battleInfo = new CurrentBattleInfo
                {
                    battle_block = Blocks,
                    battle_count = ShootCount,
                    battle_goal = Goals,
                    battle_score = Score,
                    battle_steal = Steals,
                    battle_dunkcount = DunkCount,
                    battle_dunkgoal = DunkGoals
                };
                Action<CurrentBattleInfo> action = 
    (CurrentBattleInfo info) => {
        Skynet.From<FrameService>().To<GameContextService>(s => s.SendCurrentBattleInfo(info));
    };
                action(battleInfo);
            }
        }
        else if (gameType == GameType.Remote_Shoot_2) {
            if (name == "MainPlayer")
            {
                var shootInfo = new CurrentShootInfo
                {
                    shoot_count = ShootCount,
                    shoot_goal = Goals,
                    shoot_score = Score
                };
                Action<CurrentShootInfo> action =
    (CurrentShootInfo info) => {
        Skynet.From<FrameService>().To<GameContextService>(s => s.SendCurrentShootInfo(info));
    };
                    action(shootInfo);
            }
        }
    }
    #endregion

    #region 投籃處理
    /// <summary>
    /// 紀錄使用者投出的資訊
    /// </summary>
    /// <param name="ss">投出 得分 還是沒投中</param>
    /// <param name="IsThree">是否量三</param>
    /// <param name="IsSpecalBall">是否特殊球匣</param>
    public void Shoot(ShootState ss, bool IsThree, bool IsSpecalBall, bool single = false)
    {
        // With single set, the opponent's FSM receives no Missed or Goaled event, while this
        // player's stats and events are handled as usual.
        ShootCount++;
        handleScore(ss, IsThree, IsSpecalBall);
        currentRoundStore.Shoot(ss);
        if (ss == ShootState.Miss || ss == ShootState.None)
        {
            FSM.FSM(PlayerActionEvent.DoMiss);
            if (!single)
                GetOpponentStore().GetFSM().FSM(PlayerActionEvent.DoMissed);
        }
        else
        {
            GetFSM().FSM(PlayerActionEvent.DoGoal);
            if (!single)
                GetOpponentStore().GetFSM().FSM(PlayerActionEvent.DoGoaled);
            ShootGoalCount++;
        }
        sendData();
    }
    #endregion
}

[Serializable]
public class PlayerRoundStore{
    public int MoveCount;
    public PlayerStandState CurrentStandState;
    public ShootState CurrentShootState;
    /// <summary>
    /// Match running total as of this round's last shot.
    /// </summary>
    public int Score;
    /// <summary>
    /// Points earned by this round's last shot.
    /// </summary>
    public int SorceDiff;
    public int Frames;
    public List<OGCmd> Cmds = new List<OGCmd>();
    #region Round 重置
    public PlayerRoundStore()
    {
    }
    #endregion
    #region 動作紀錄區
    public void Move(PlayerStandState standstate)
    {
        CurrentStandState = standstate;
        MoveCount++;
    }

    public void Shoot(ShootState ss)
    {
        CurrentShootState = ss;
    }

    public void Scores(int score)
    {
        Score = score;
    }

    public void ScoreDiffs(int diff)
    {
        SorceDiff = diff;
    }

    public void Step()
    {
        Frames++;

        // Countdown in 20-frame steps from 15: frames 1 to 19 show 15, frame 20 shows 14, frame
        // 300 shows 0, and frame 320 shows -1, because nothing clamps it.
        int time = 15 - (Frames / 20);
        Game.Current._GameCountDownChange(time);
    }
#endregion
    public void AddCMD(Command cmd){
        // Commands with both arguments zero and type None are dropped.
        if(cmd.Arg1 == 0 && cmd.Arg2 == 0 && cmd.CType == CMDType.None) return;
        // Arg1 and Arg2 are cast to int for the compact record.
        Cmds.Add(new OGCmd{x = (int)cmd.Arg1, y=(int)cmd.Arg2, action = cmd.CType});
    }
}

[Serializable]
public class OGCmd{
    public int x;
    public int y;
    public CMDType action;
}
