/*
 * Runs one single-player career level: it counts misses, swishes, bank shots, blocks, steals,
 * dunks, scores and balls used, and compares them with the current task's comma-separated
 * conditions and operators against the level's mission numbers, matched by index. A round ends
 * with RoundEnd, which calls DoAction: SendMain updates the UI, and _JudgeEnd may call GameOver.
 * Once the game has ended, _JudgeCompleted reports success or failure and sets SuccessWin.
 * NextToCompletedOneCareer or BackToCareer later read SuccessWin to advance and save career
 * progress. SetTask must run before SetInitData and GameBegin, because both of those read
 * CurrentTask. The class also dresses robot opponents and derives an AI level from the player's
 * win rate.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using UnityEngine;

public class SingleGame : MonoBehaviour
{
    public static bool newDay = false;
    /// <summary>
    /// Holds the result of AILevel; it stays 2 until that method has run.
    /// </summary>
    private int AiLevel = 2;

    /// <summary>
    /// Selects the career slot. The career record has UID CardNum - 1, and cards 1–2 follow a
    /// different completion path from cards 3–4.
    /// </summary>
    public int CardNum;

    /// <summary>
    /// Its mission_num is a comma-separated list whose entries line up by index with
    /// CurrentTask.condition and task_operator.
    /// </summary>
    public LevelInfoPart CurrentLevelId = new();

    public TaskInfoPart CurrentTask = new();

    /// <summary>
    /// Stays true until GameBegin, and while true it blocks SendMain, _JudgeEnd, DoAction and the
    /// countdown.
    /// </summary>
    public bool SingleGameEnd = true;
    /// <summary>
    /// The value -2 marks that no countdown is running; SetInitData replaces it only when the task
    /// has a "time" condition.
    /// </summary>
    private float time = -2;

    public List<string> Points = new();

    /// <summary>
    /// Pool of clothing subclasses for random robot outfits. Callers copy it before removing
    /// entries, so the pool itself is never consumed.
    /// </summary>
    private List<string> Subclazzs = new()
    {
        "head", "hair", "beard", "coat", "pant", "shoe", "headgear", "up_right", "up_left", "down_left", "down_right",
        "ball"
    };

    public List<ItemInfoPart> RobotCloth = new();

    /// <summary>
    /// Per-level counters, all reset by SetInitData and read through _JudgeCondition.
    /// </summary>
    private int og_win_count = 0, og_miss_count = 0, use_ball_count = 0, swish_shot_count = 0, backboard_shot_count = 0, block_count = 0, steal_count = 0, Main_score_count = 0, Remote_score_count = 0, Dunk_count = 0;

    /// <summary>
    /// InSingleGame gates RoundEnd, ThisRoundIsSet lets only one shot result count per round, and
    /// SuccessWin carries the outcome of _JudgeCompleted over to the career-progress methods.
    /// </summary>
    private bool InSingleGame, ThisRoundIsSet, SuccessWin = false;

    public static int cloth_self = 1;
    public static SingleGame Instance { get; private set; }

    private void Awake()
    {
        // The most recently awakened instance becomes the shared Instance.
        Instance = this;
    }

    private void FixedUpdate()
    {
        // Counts down only while a level is running and a time limit exists.
        if (!SingleGameEnd && time != -2)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so the countdown follows
            // game time and stops while timeScale is 0.
            time -= Time.deltaTime;
            // The cast truncates, so 4.7 remaining seconds shows as 4.
            Game.Current._GameCountDownChange((int)time);
            if (time <= 0)
            {
                Skynet.From<UIService>().To<UIService>(s => s.DisallowTouch());
                StartCoroutine(LateEnd());
                // Setting the sentinel stops this branch from firing again and starting a second
                // LateEnd.
                time = -2;
            }
        }
    }

    /// <summary>
    /// Waits three seconds of scaled time after the timer runs out. If a round result already ended
    /// the game in the meantime, it stops, so completion is not judged twice.
    /// </summary>
    public IEnumerator LateEnd()
    {
        yield return new WaitForSeconds(3);
        if (SingleGameEnd)
            yield break;
        GameOver();
        _JudgeCompleted();
    }


    /// <summary>
    /// Called at the end of each round to push progress to the UI and then check whether the task
    /// is already decided.
    /// </summary>
    public void DoAction()
    {
        if (!SingleGameEnd)
        {
            SendMain();
            _JudgeEnd();
        }
    }


    /// <summary>
    /// For cards 1 and 2, a won level always adds one to progress before moving on. Cards 3 and 4
    /// credit the win only while GameNetService reports a server connection; otherwise the player
    /// is sent back to the Career view, the main player is hidden and the game stops. SuccessWin is
    /// cleared on every path, so one win is never credited twice.
    /// </summary>
    public void NextToCompletedOneCareer(string BackOrNext)
    {
        var CareerGroup = StaticStore<LevelInfo>.Load().Infos.Where(e => e.group == CurrentLevelId.group).ToList();
        var career = ActiveStore.ASModel<CareerInfo>.Repository.Where(e => e.UID == CardNum - 1).FirstOrDefault();
        if (CardNum == 1 || CardNum == 2)
        {
            if (SuccessWin)
            {
                career.Pro++;
                SuccessWin = false;
            }

            _JudgeEnterNextCareer(career, CareerGroup, BackOrNext);
        }
        else if (CardNum == 3 || CardNum == 4)
        {
            if (Skynet.ServiceRef<GameNetService>().GameServerConnected && SuccessWin)
            {
                career.Pro++;
                SuccessWin = false;
                _JudgeEnterNextCareer(career, CareerGroup, BackOrNext);
            }
            else
            {
                SuccessWin = false;
                ViewSwitcher.GetSwitcher("Change").SwitchTo("Career");
                Skynet.From<SingleGameService>().To<PlayerService>("MainPlayer", s => s.Hide());
                Skynet.From<SingleGameService>().To<GameContextService>(s => s.StopGame());
            }
        }
    }


    /// <summary>
    /// When progress equals the number of levels in the current group, the group is finished. The
    /// reward item and count come from the first level of the career's group and are passed to the
    /// lottery wheel, and the Lottery view opens over Career. Otherwise "Next" loads the level
    /// whose roll is progress + 1 (progress 2 loads roll 3), and any other value returns to the
    /// Career view.
    /// </summary>
    public void _JudgeEnterNextCareer(CareerInfo career, List<LevelInfoPart> CareerGroup, string BackOrNext)
    {
        if (career.Pro == CareerGroup.Count)
        {
            var level = StaticStore<LevelInfo>.Load().Infos.Where(e => e.group == career.Group).First();
            var reward = StaticStore<ItemInfo>.Load().Infos
                .Where(e => e.id == level.reward_id).First();
            Lottery.Current.Rew = reward;
            var reward_count = level.reward_count;
            Lottery.Current.Rew_Amout = reward_count;
            LotteryContext.Instance.WheelLucky(reward, reward_count, "Career");

        FlurryLogger.Instance.Career_Complete(career.Group.ToString());
            // Only cards 1 and 2 reset the group to 0 when it is completed.
            if (CardNum == 1 || CardNum == 2)
            {
                career.Group = 0;
            }

            ViewSwitcher.GetSwitcher("Change").SwitchTo("Career");
            ViewSwitcher.GetSwitcher("Change").Show("Lottery");
            Lottery.Current.PrePage = "Career";
            Skynet.From<SingleGameService>().To<PlayerService>("MainPlayer", s => s.Hide());
            Skynet.From<SingleGameService>().To<GameContextService>(s => s.StopGame());
        }
        else
        {
            if (BackOrNext == "Next")
            {
                    CurrentLevelId = StaticStore<LevelInfo>.Load().Infos.Where(e => e.group == career.Group)
                        .Where(e => e.roll == career.Pro + 1).FirstOrDefault();
                SetTask();
                Skynet.From<SingleGameService>().To<GameContextService>(s => s.Career(CurrentLevelId));
            }
            else
            {
                ViewSwitcher.GetSwitcher("Change").SwitchTo("Career");
                Skynet.From<SingleGameService>().To<GameContextService>(s => s.StopGame());
            }
        }

        // Saves on every path, so the Pro and Group changes made above are persisted.
        career.Save();
    }


    /// <summary>
    /// Restarts the level in CurrentLevelId as it is; the counters are not reset here.
    /// </summary>
    public void RetryThisCareer()
    {
        Skynet.From<SingleGameService>().To<GameContextService>(s => s.Career(CurrentLevelId));
    }


    /// <summary>
    /// Leaves to the Career view. A pending win is first added to progress, as in
    /// NextToCompletedOneCareer but without the server check. A completed group sets up the lottery
    /// reward and resets the group to 0 for every card, and the wheel is not started here.
    /// </summary>
    public void BackToCareer()
    {
        var CareerGroup = StaticStore<LevelInfo>.Load().Infos.Where(e => e.group == CurrentLevelId.group).ToList();
        var career = ActiveStore.ASModel<CareerInfo>.Repository.Where(e => e.UID == (CardNum-1)).FirstOrDefault();
        if (SuccessWin)
        {
            career.Pro++;
            SuccessWin = false;
        }
        if (career.Pro == CareerGroup.Count)
        {
            var level = StaticStore<LevelInfo>.Load().Infos.Where(e => e.group == career.Group).First();
            var reward = StaticStore<ItemInfo>.Load().Infos
                .Where(e => e.id == level.reward_id).First();
            Lottery.Current.Rew = reward;
            var reward_count = level.reward_count;
            Lottery.Current.Rew_Amout = reward_count;
            career.Group = 0;
            ViewSwitcher.GetSwitcher("Change").SwitchTo("Career");
            ViewSwitcher.GetSwitcher("Change").Show("Lottery");
            Lottery.Current.PrePage = "Career";
        }
        else
        {
            ViewSwitcher.GetSwitcher("Change").SwitchTo("Career");
        }

        Skynet.From<SingleGameService>().To<GameContextService>(s => s.StopGame());
        career.Save();
    }


    /// <summary>
    /// Checks whether the level can end early. "win_robot" never ends early and is decided only
    /// when the timer runs out or a round ends the game. The pair "og_miss,use_ball" ends on the
    /// first miss or when the ball limit is reached. For "score,use_ball" with operators
    /// "&gt;=,&gt;=" and mission "10,5", the game ends once the score reaches 10 or five balls have
    /// been used.
    /// </summary>
    public void _JudgeEnd()
    {
        if (SingleGameEnd)
            return;
        var Condidtions = CurrentTask.condition.Split(',');
        var Operators = CurrentTask.task_operator.Split(',');
        var numbers = CurrentLevelId.mission_num.Split(',');
        if (Condidtions[0] == "win_robot")
            return;
        if (Condidtions[0] == "og_miss" && Condidtions.Length > 1 && Condidtions[1] == "use_ball")
        {
            if (_JudgeAmount(_JudgeCondition(Condidtions[0]), ">=", 1) ||
                _JudgeAmount(_JudgeCondition(Condidtions[1]), Operators[1], int.Parse(numbers[1])))
            {
                GameOver();
            }
        }else if (Condidtions[0] == "score" && Condidtions.Length > 1 && Condidtions[1] == "use_ball")
        {
            if (_JudgeAmount(_JudgeCondition(Condidtions[0]), Operators[0], int.Parse(numbers[0]))||
                _JudgeAmount(_JudgeCondition(Condidtions[1]), Operators[1], int.Parse(numbers[1])))
            {
                GameOver();
            }
        }else if(Condidtions[0] == "first_score")
        {
            // Ends as soon as either side's score meets the target; for example, with ">=" and 11,
            // a remote score of 11 also ends it.
            if(_JudgeAmount(Mathf.Max(Main_score_count, Remote_score_count), Operators[0], int.Parse(numbers[0])))
            {
                GameOver();
            }
        }else if (_JudgeAmount(_JudgeCondition(Condidtions[0]), Operators[0], int.Parse(numbers[0])))
        {
            GameOver();
        }
    }


    public void GameBegin()
    {
        // Clears a leftover SuccessWin so an earlier win cannot be credited to this level.
        SingleGameEnd = false;
        SuccessWin = false;
        InSingleGame = true;
    }


    /// <summary>
    /// Stops the countdown and asks the UI to show the career end screen; it does not decide
    /// success itself.
    /// </summary>
    public void GameOver()
    {
        SingleGameEnd = true;
        ClearPointList();
        time = -2;
        Skynet.From<SingleGameService>().To<UIService>(s => s.CareerEnd());
    }

    /// <summary>
    /// Each round uses one ball. Clearing ThisRoundIsSet lets the next shot result be recorded.
    /// </summary>
    public void RoundEnd()
    {
        if(!InSingleGame)
            return;

        use_ball_count += 1;
        ThisRoundIsSet = false;
        DoAction();
        if (SingleGameEnd)
        {
            // Completion is judged only when this round actually ended the game.
            _JudgeCompleted();
        }
    }

    /// <summary>
    /// Ends the level silently, with no UI call or judgement. Clearing InSingleGame makes later
    /// RoundEnd calls do nothing.
    /// </summary>
    public void ForceGameOver()
    {
        SingleGameEnd = true;
        InSingleGame = false;
        ClearPointList();
        time = -2;
    }

    /// <summary>
    /// Applies the first operator to the first condition's value and the first mission number. For
    /// "win_robot" the value is 1 only when the main score is higher, so "==" with 1 means winning.
    /// For "first_score" the two scores are compared directly; with "&gt;" a result of 11 to 9
    /// succeeds.
    /// </summary>
    public void _JudgeCompleted()
    {
        // Cleared first, so rounds that arrive after the result are ignored.
        InSingleGame = false;
        var Condidtions = CurrentTask.condition.Split(',');
        var condition = Condidtions[0];
        var a = _JudgeCondition(condition);
        var b = int.Parse(CurrentLevelId.mission_num.Split(',')[0]);
        var Operator = CurrentTask.task_operator.Split(',');

        if (condition == "first_score")
        {
            a = Main_score_count;
            b = Remote_score_count;
        }

        if (_JudgeAmount(a, Operator[0], b))
        {
            Debug.Log("Success!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
            SuccessWin = true;
            Skynet.From<SingleGameService>().To<GameContextService>(s => s.EndCareer(true));
            if (condition == "og_miss")
            {
                SendMain(true);
            }
        }
        else
        {
            Debug.Log("Show_Fail!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
            Skynet.From<SingleGameService>().To<GameContextService>(s => s.EndCareer(false));
        }
    }


    /// <summary>
    /// Reads the time limit from the mission number at the same index as the "time" condition. For
    /// condition "score,time" and mission "10,60", the countdown starts at 60 seconds. Without a
    /// "time" entry, time stays at -2 and no countdown runs.
    /// </summary>
    public void SetInitData()
    {
        var t = CurrentTask.condition.Split(',');
        time = -2;
        for (int i = 0; i < t.Length; i++)
        {
            if (t[i] == "time")
            {
                time = int.Parse(CurrentLevelId.mission_num.Split(',')[i]);
                break;
            }
        }

        og_win_count = 0;
        og_miss_count = 0;
        use_ball_count = 0;
        swish_shot_count = 0;
        backboard_shot_count = 0;
        block_count = 0;
        steal_count = 0;
        Main_score_count = 0;
        Remote_score_count = 0;
        Dunk_count = 0;

        ThisRoundIsSet = false;
    }

    /// <summary>
    /// Only the first shot result in a round is counted, until RoundEnd or SetInitData clears the
    /// flag.
    /// </summary>
    public void _ThisRoundData(ShootState st)
    {
        if (ThisRoundIsSet)
            return;
        ThisRoundIsSet = true;
        if (st == ShootState.Miss)
        {
            og_miss_count++;
        }
        else if (st == ShootState.Net)
        {
            swish_shot_count++;
        }
        else if (st == ShootState.BankShot)
        {
            backboard_shot_count++;
        }
        // The dunk count is copied from the main player's running total rather than incremented
        // here.
        Dunk_count = MainLoopManager.Instance.GetAgent<OGContext>("OG").MainPlayer.DunkGoals;
    }


    public void _BlockBall()
    {
        block_count++;
    }


    public void _StealBall()
    {
        steal_count++;
    }


    /// <summary>
    /// Finds the task whose id equals the level's mission. If none matches, CurrentTask becomes
    /// null.
    /// </summary>
    public void SetTask()
    {
        CurrentTask = StaticStore<TaskInfo>.Load().Infos.Where(e => e.id == CurrentLevelId.mission).FirstOrDefault();
    }


    /// <summary>
    /// Returns the current value of the task's first condition, as _JudgeCondition computes it.
    /// </summary>
    public int BackMainVal()
    {
        var condition = CurrentTask.condition.Split(',')[0];
        return _JudgeCondition(condition);
    }


    /// <summary>
    /// For "og_miss", the UI shows 0, or 1 when success is passed in, instead of a count. When the
    /// task uses balls, the remaining count is the second mission number minus balls used: 5 − 2
    /// shows 3.
    /// </summary>
    public void SendMain(bool og_missSuccess = false)
    {
        if (SingleGameEnd)
        {
            return;
        }

        var needUpdateCondition = CurrentTask.condition;
        var condition = needUpdateCondition.Split(',')[0];
        if (condition == "og_miss")
        {
            if (!og_missSuccess)
            {
                Skynet.From<SingleGameService>().To<UIService>(s => s.UpdateCareerData(0));
            }else
            {
                Skynet.From<SingleGameService>().To<UIService>(s => s.UpdateCareerData(1));
            }
            
        }else
        {
            Skynet.From<SingleGameService>().To<UIService>(s => s.UpdateCareerData(_JudgeCondition(condition)));
        }
        if (needUpdateCondition.Contains("use_ball"))
        {
            Skynet.From<SingleGameService>().To<UIService>(s =>
                s.UpdateBallUse(int.Parse(CurrentLevelId.mission_num.Split(',')[1]) - _JudgeCondition("use_ball")));
        }
    }


    /// <summary>
    /// An unknown operator string leaves flag false, so the comparison fails.
    /// </summary>
    public bool _JudgeAmount(int a, string op, int b)
    {
        var flag = false;
        switch (op)
        {
            case ">=":
                flag = a >= b ? true : false;
                break;
            case "<=":
                flag = a <= b ? true : false;
                break;
            case "==":
                flag = a == b ? true : false;
                break;
            case ">":
                flag = a > b ? true : false;
                break;
            case "<":
                flag = a < b ? true : false;
                break;
        }

        return flag;
    }


    /// <summary>
    /// Maps a condition name to its current value. "og_win" is always 1, "score" and "first_score"
    /// both return the main score, and unknown names return 0.
    /// </summary>
    public int _JudgeCondition(string cod)
    {
        int cnt = 0;
        switch (cod)
        {
            case "og_win":
                cnt = 1;
                break;
            case "og_miss":
                cnt = og_miss_count;
                break;
            case "use_ball":
                cnt = use_ball_count;
                break;
            case "swish_shot":
                cnt = swish_shot_count;
                break;
            case "backboard_shot":
                cnt = backboard_shot_count;
                break;
            case "block":
                cnt = block_count;
                break;
            case "steal":
                cnt = steal_count;
                break;
            case "score":
                cnt = Main_score_count;
                break;
            case "win_robot":
                // A tie or a loss gives 0; only a lead gives 1.
                var temp_score = Main_score_count - Remote_score_count;
                if (temp_score > 0)
                {
                    cnt = 1;
                }else
                {
                    cnt = 0;
                }
                break;
            case "first_score":
                cnt = Main_score_count;
                break;
            case "dunk":
                cnt = Dunk_count;
                break;
        }

        return cnt;
    }


    /// <summary>
    /// A robot outfit is either "random_N", which picks N distinct subclasses from the pool, or a
    /// comma list of part_id pairs that is applied directly. Among random picks, ball items change
    /// the robot's ball and the rest are collected and applied in one call. Does nothing when the
    /// level has no robot.
    /// </summary>
    public void ChangeRobotCloth()
    {
        if(CurrentLevelId.robot == string.Empty || CurrentLevelId.robot == null)
        {
            return;
        }
        var clothes = StaticStore<Robot>.Load().Infos.Where(e => e.id == CurrentLevelId.robot)
            .FirstOrDefault().cloth;
        var ThCloths = new List<ItemInfoPart>();
        List<string> temp = new();
        RobotCloth.Clear();
        if (clothes.Contains("random"))
        {
            string[] strings = new string[Subclazzs.Count];
            Subclazzs.CopyTo(strings);
            temp = strings.ToList();
            // The number after the underscore sets how many subclasses are drawn; each draw
            // removes its subclass, so none repeats.
            var type_num = int.Parse(clothes.Split('_')[1]);
            RobotCloth.Clear();
            for (var j = 0; j < type_num; j++)
            {
                var rand = Random.Range(0, temp.Count);
                string subc = temp[rand];
                temp.RemoveAt(rand);
                ThCloths = StaticStore<ItemInfo>.Load().Infos.Where(e => e.subclazz == subc).ToList();
                var cloth = ThCloths[Random.Range(0, ThCloths.Count)];
                if (cloth.clazz == "ball")
                {
                    Skynet.From<SingleGameService>().To<PlayerService>("RemotePlayer", s => s.ChangeRobotBall(cloth.name));
                }
                else
                {
                    RobotCloth.Add(cloth);
                }
            }

            Skynet.From<SingleGameService>().To<PlayerService>("RemotePlayer", s => s.ChangeRobotCloth(RobotCloth));
        }
        else
        {
            string[] ClothArr = clothes.Split(',');
            for (var z = 0; z < ClothArr.Length; z++)
            {
                string[] clot = ClothArr[z].Split('_');
                Skynet.From<SingleGameService>().To<PlayerService>("RemotePlayer", s => s.ChangeRobotClothDire(clot[0], clot[1], true));
            }
        }
    }


    /// <summary>
    /// Random.Range with integer bounds excludes the upper bound, so this picks one of robot_1 to
    /// robot_6. Candidate items are limited to those whose rank, as text, appears in the robot's
    /// range string.
    /// </summary>
    public void RandomNetAI()
    {
        int l = Random.Range(1, 7);
        var rob = StaticStore<Robot>.Load().Infos.Where(e => e.id == "robot_" + l).FirstOrDefault();
        var temp = new List<string>();
        var ThCloth = new List<ItemInfoPart>();
        var ThCloths = StaticStore<ItemInfo>.Load().Infos.Where(e => rob.range.Contains(e.rank.ToString())).ToList();
        RobotCloth.Clear();
        if (rob.cloth.Contains("random"))
        {
            string[] strings = new string[Subclazzs.Count];
            Subclazzs.CopyTo(strings);
            temp = strings.ToList();
            var type_num = int.Parse(rob.cloth.Split('_')[1]);
            for (var j = 0; j < type_num; j++)
            {
                // Draws subclasses until one has items of an allowed rank. Every tried subclass is
                // removed, so each is tried at most once across the whole outfit.
                do
                {
                    int rand = Random.Range(0, temp.Count);
                    ThCloth = ThCloths.Where(e => e.subclazz == temp[rand]).ToList();
                    temp.RemoveAt(rand);
                } while (ThCloth.Count == 0);

                var cloth = ThCloth[Random.Range(0, ThCloth.Count)];
                if (cloth.clazz == "ball")
                {
                    Skynet.From<SingleGameService>().To<PlayerService>("RemotePlayer", s => s.ChangeRobotBall(cloth.name));
                }
                else
                {
                    RobotCloth.Add(cloth);
                }
            }

            Skynet.From<SingleGameService>().To<PlayerService>("RemotePlayer", s => s.ChangeRobotCloth(RobotCloth));
        }
        else
        {
            string[] ClothArr = rob.cloth.Split(',');
            for (var z = 0; z < ClothArr.Length; z++)
            {
                string[] clot = ClothArr[z].Split('_');
                Skynet.From<SingleGameService>().To<PlayerService>("RemotePlayer", s => s.ChangeRobotClothDire(clot[0], clot[1], true));
            }
        }
    }


    public int GetUseBall()
    {
        return use_ball_count;
    }


    /// <summary>
    /// Replaces the stored total instead of adding to it; _JudgeCondition and _JudgeEnd read it.
    /// </summary>
    public void Set_Main_Score(int Goal)
    {
        Main_score_count = Goal;
    }


    public void Set_Remote_Score(int Goal)
    {
        Remote_score_count = Goal;
    }

    /// <summary>
    /// The first call on an empty repository creates a GameData record marked as first play and
    /// returns true. Later calls read the record with UID 0.
    /// </summary>
    public bool GetFirst()
    {
        if (ActiveStore.ASModel<GameData>.Repository.Count == 0)
        {
            GameData gd = new GameData()
            {
                FirstPlayGame = true
            };
            gd.Save();
            return true;
        }

        return ActiveStore.ASModel<GameData>.Repository.Where(e => e.UID == 0).FirstOrDefault().FirstPlayGame;
    }


    /// <summary>
    /// Persists the flag straight away on the record with UID 0.
    /// </summary>
    public void SetFirst(bool fir)
    {
        var gd = ActiveStore.ASModel<GameData>.Repository.Where(e => e.UID == 0).FirstOrDefault();
        gd.FirstPlayGame = fir;
        gd.Save();
    }


    public void PauseGame()
    {
        // A timeScale of 0 also stops FixedUpdate and freezes WaitForSeconds, so the countdown and
        // LateEnd pause too.
        Time.timeScale = 0;
        CarAnimation.Instance.PauseCar();
    }


    public void ResumeGame()
    {
        Time.timeScale = 1;
        CarAnimation.Instance.ResumeCar();
    }

    public void SetPointList()
    {
        // The list is rebuilt from the level's comma-separated points, one string per entry.
        Points.Clear();
        Points = CurrentLevelId.point.Split(',').ToList();
    }
    public void ClearPointList()
    {
        Points.Clear();
    }

    /// <summary>
    /// Applies a fixed outfit to the remote player. The ball entry goes through ChangeRobotBall and
    /// every other part through ChangeRobotClothDire with false, where level robots pass true.
    /// </summary>
    public void ChangeTeachRobotCloth()
    {
        var clothes = "body_00,eye_00,head_02,hair_12,coat_32,beard_10,pants_39,shoe_10,bracerL_00,bracerR_00,headband_00,headgear_00,headphone_00,armbandL_00,armbandR_00,kneepadL_00,kneepadR_00,kneebraceL_00,kneebraceR_00,elbowpadL_00,elbowpadR_00,necklace_00,glass_03,cap_00,tattoo_00,ball_10";
            string[] ClothArr = clothes.Split(',');
            for (var z = 0; z < ClothArr.Length; z++)
            {
                string[] clot = ClothArr[z].Split('_');
                if (clot[0] == "ball")
                {
                    Skynet.From<SingleGameService>().To<PlayerService>("RemotePlayer", s => s.ChangeRobotBall("ball_10"));
                }
                else
                {
                    Skynet.From<SingleGameService>().To<PlayerService>("RemotePlayer", s => s.ChangeRobotClothDire(clot[0], clot[1], false));
                }
            }
    }
    /// <summary>
    /// The same fixed-outfit routine as ChangeTeachRobotCloth, applied to the main player.
    /// </summary>
    public void ChangeTeachCloth()
    {
        var clothes = "body_00,eye_00,head_00,hair_11,coat_09,beard_16,pants_09,shoe_06,bracerL_00,bracerR_00,headband_00,headgear_00,headphone_00,armbandL_00,armbandR_00,kneepadL_00,kneepadR_00,kneebraceL_00,kneebraceR_00,elbowpadL_00,elbowpadR_09,necklace_00,glass_00,cap_00,tattoo_00,ball_01";
        string[] ClothArr = clothes.Split(',');
        for (var z = 0; z < ClothArr.Length; z++)
        {
            string[] clot = ClothArr[z].Split('_');
            if (clot[0] == "ball")
            {
                Skynet.From<SingleGameService>().To<PlayerService>("MainPlayer", s => s.ChangeRobotBall("ball_01"));
            }
            else
            {
                Skynet.From<SingleGameService>().To<PlayerService>("MainPlayer", s => s.ChangeRobotClothDire(clot[0], clot[1], false));
            }
        }
    }

    /// <summary>
    /// Shows the Rate view only once: the first call marks FirstWinGame and saves it, whether or
    /// not the game was won. The win flag sets which page Rate returns to.
    /// </summary>
    public void ShowRate(bool win)
    {
        var gd = ActiveStore.ASModel<GameData>.Repository.Where(e => e.UID == 0).FirstOrDefault();
        if (!gd.FirstWinGame)
        {
            if (win)
            {
                Rate.PrePage = "CareerEndWindow";
            }
            else
            {
                Rate.PrePage = "GameResult";
            }
            ViewSwitcher.GetSwitcher("Change").Show("Rate");
            gd.FirstWinGame = true;
            gd.Save();
        }
    }

    /// <summary>
    /// With 5 or fewer matches in mode 0, or no matches at all, the win rate is taken as 0.5.
    /// Otherwise it is wins over matches; for example, 7 of 10 is 0.7, which gives level 5. The
    /// mode is then added and the result is capped at 6.
    /// </summary>
    public void AILevel()
    {
        // Reads the stored match totals of the user record with UID 0.
        var userinfo = ActiveStore.ASModel<UserInfo>.Repository.Where(e => e.UID == 0).FirstOrDefault();
        float win_rate = 0f;
        var mode = OneOneMode.Current.getMode();
        // In mode 0, up to five matches use the neutral rate. In any other mode, the real rate
        // applies as soon as one match has been played.
        if((userinfo.shoot_matchs + userinfo.battle_matchs <= 5 && mode == 0) || userinfo.shoot_matchs + userinfo.battle_matchs == 0)
        {
            win_rate = 0.5f;
        }else
        {
            win_rate = (float)(userinfo.shoot_wins + userinfo.battle_wins) / (float)(userinfo.shoot_matchs + userinfo.battle_matchs);
        }
        // Each threshold includes its upper bound, so 0.4 gives 2 and 0.5 gives 3. A rate of 0.55
        // gives 4, and adding mode 1 makes it 5.
        if (win_rate <= 0.4f)
        {
            AiLevel = 2;
        }else if(win_rate <= 0.5f)
        {
            AiLevel = 3;
        }else if (win_rate <= 0.6f)
        {
            AiLevel = 4;
        }else if(win_rate <= 0.7f)
        {
            AiLevel = 5;
        }else
        {
            AiLevel = 6;
        }
        AiLevel += mode;
        if (AiLevel > 6)
        {
            AiLevel = 6;
        }
    }

    /// <summary>
    /// Returns the value from the last AILevel call, or 2 if it has not run yet.
    /// </summary>
    public int GetAILevel()
    {
        return AiLevel;
    }
}
