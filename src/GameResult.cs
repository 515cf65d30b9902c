using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UReact;

/// <summary>
/// Game result.
/// </summary>
public class GameResult : View
{
    /// <summary>
    /// The current.
    /// </summary>
    static public GameResult Current;

    /// <summary>
    /// The type.
    /// </summary>
    public string[] Type
			= { "SHOOT RACE MODE", "SHOOT & DEFEND MODE" };
    /// <summary>
    /// The total cash.
    /// </summary>
    public _int TotalCash;

    /// <summary>
    /// The winner.
    /// </summary>
    public Group winner;//Group

    /// <summary>
    /// The total group.
    /// </summary>
    public Image TotalGroup;//group

    /// <summary>
    /// The fly gold1.
    /// </summary>
    public Image FlyGold1;
    /// <summary>
    /// The fly gold2.
    /// </summary>
    public Image FlyGold2;
    /// <summary>
    /// The fly gold3.
    /// </summary>
    public Image FlyGold3;
    /// <summary>
    /// The fly gold4.
    /// </summary>
    public Image FlyGold4;

    /// <summary>
    /// The result_ shine.
    /// </summary>
    public Image Result_Shine;

    /// <summary>
    /// The gate_ shine.
    /// </summary>
    bool Gate_Shine = false;

    /// <summary>
    /// The player1 goal.
    /// </summary>
    public _int Player1Goal;//玩家1进球数

    /// <summary>
    /// The player1 nation.
    /// </summary>
    public _string Player1Nation;//玩家1的国家

    /// <summary>
    /// The player1 name.
    /// </summary>
    public _string Player1Name;//玩家1的名字

    /// <summary>
    /// The main_ cup add.
    /// </summary>
    public _string Main_CupAdd;

    /// <summary>
    /// The player2 goal.
    /// </summary>
    public _int Player2Goal;//玩家2进球数

    /// <summary>
    /// The player2 nation.
    /// </summary>
    public _string Player2Nation;//玩家2的国家

    /// <summary>
    /// The player2 name.
    /// </summary>
    public _string Player2Name;//玩家2的名字

    /// <summary>
    /// The remote_ cup add.
    /// </summary>
    public _string Remote_CupAdd;

    /// <summary>
    /// The game mode.
    /// </summary>
    public _string GameMode;//游戏模式

    /// <summary>
    /// My state ment.
    /// </summary>
    public string myStateMent = string.Empty;

    /// <summary>
    /// My win.
    /// </summary>
    bool MyWin;

    /// <summary>
    /// The bag coins.
    /// </summary>
    List<Image> BagCoins;
    /// <summary>
    /// The gate_ I_ can_ fly.
    /// </summary>
    bool Gate_I_Can_Fly;
    /// <summary>
    /// The fly time.
    /// </summary>
    int FlyTime;
    /// <summary>
    /// The tt.
    /// </summary>
    float tt;

    /// <summary>
    /// Initialize this instance.
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();
        Current = this;
    }

    /// <summary>
    /// Raises the view enabled event.
    /// </summary>
    public override void OnViewEnabled()
    {
        base.OnViewEnabled();

        SetContent();//设置数值
        SetGoalValue();//设置双方进球
    }

    /// <summary>
    /// Raises the view disabled event.
    /// </summary>
    public override void OnViewDisabled()
    {
        base.OnViewDisabled();
        Gate_Shine = false;
    }

    /// <summary>
    /// Gets the bag coins.
    /// </summary>
    /// <returns>The bag coins.</returns>
    List<Image> getBagCoins()
    {
        // Collects every public instance field whose name contains "FlyGold" by reflection, so a
        // new FlyGoldN field joins the coin pool without further code; renaming one drops it from
        // the pool.
        BagCoins = (from e in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)
                    where e.Name.Contains("FlyGold")
                    select e.GetValue(this) as Image).ToList();
        return BagCoins;
    }

    /// <summary>
    /// Sets the content.
    /// </summary>
    public void SetContent()
    {
        // The callback may run after this method returns, so player 1's name and nation can fill
        // in later than player 2's.
        Skynet.ServiceRef<UIService>("UIService").sendcb("GameContextService", "GetUserInfo", objs =>
        {
            UserInfo userInfo = objs[0] as UserInfo;
            Player1Name.Value = userInfo.name;
            Player1Nation.Value = userInfo.nation;
        });

        UserInfo userInfo2 = Skynet.ServiceRef<GameContextService>().GetOpponentInfo();
        Player2Name.Value = userInfo2.name;
        Player2Nation.Value = userInfo2.nation;

        string current = OneOneMode.Current.GetGameType();

        // Only the "1v1" game type shows Type[1]; any other value, including null, shows Type[0].
        if (current == "1v1")
            GameMode.Value = this.Type[1];
        else
            GameMode.Value = this.Type[0];

        // SetWinStateMent reads myStateMent, so ShowWin must have run before the view is enabled;
        // otherwise no case matches and no gold or cups change.
        SetWinStateMent();
    }

    /// <summary>
    /// Back this instance.
    /// </summary>
    public void Back()
    {
        MusicManager.Instance.ClickButton();

        Skynet.ServiceRef("UIService").send("GameContextService", "SetNormal");
        Skynet.ServiceRef("UIService").send("RemotePlayer", "Hide");
        Skynet.From<UIService>().To<PlayerService>("MainPlayer", s => s.StandShowPoint());
        Skynet.From<UIService>().To<PlayerService>("RemotePlayer", s => s.StandShowPoint());

        Tail.Current.Activate(false);

        // Save the mode before switching so OneOneMode can restore it when shown again.
        OneOneMode.Current.SavePreMode();
        ViewSwitcher.GetSwitcher("Change").SwitchTo("OneOneMode", true, true);
    }

    /// <summary>
    /// Sets the goal value.
    /// </summary>
    public void SetGoalValue()
    {
        // Both players' scores come from the same "OG" agent, fetched anew for each line.
        Player1Goal.Value = MainLoopManager.Instance.GetAgent<OGContext>("OG").MainPlayer.Score;
        Player2Goal.Value = MainLoopManager.Instance.GetAgent<OGContext>("OG").RemotePlayer.Score;
    }

    /// <summary>
    /// Adds the money.
    /// </summary>
    public void AddMoney()
    {
        int diamondNum = MainLoopManager.Instance.GetAgent<OGContext>("OG").MainPlayer.Diamond;
        Skynet.From<UIService>().To<UIService>(s =>
        {
            // The 3 is passed through to AddDiamond unchanged; the diamond log below is only
            // written when the count is not zero.
            return s.AddDiamond(diamondNum, 3);
        }
        );
        if (diamondNum != 0)
        {
            FlurryLogger.Instance.Diamond_Out("Game", diamondNum);
        }
    }

    /// <summary>
    /// Shows the win.
    /// </summary>
    /// <param name="main">Main.</param>
    /// <param name="remote">Remote.</param>
    public void ShowWin(int main, int remote)
    {
        // A draw is decided by equal scores alone, whatever the cup differences are.
        if (main > remote)
        {
            myStateMent = "Win";
        }
        else if (main == remote)
        {
            myStateMent = "Equal";
        }
        else
        {
            myStateMent = "Fail";
        }
    }

    /// <summary>
    /// Sets the win state ment.
    /// </summary>
    public void SetWinStateMent()
    {
        int remoteAdd = Skynet.ServiceRef<GameContextService>().GetOppoCupDiff();
        int mainAdd = Skynet.ServiceRef<GameContextService>().GetSelfCupDiff();

        // The mode value is shown as the total cash and is also the gold awarded: the full amount
        // on a win, half on a draw.
        TotalCash.Value = OneOneMode.Current.GetCurrentMode();

        switch (myStateMent)
        {
            case "Win":
                winner.Activate(false);
                // Anchor offsets ±0.26 place the winner marker over player 1 (−) or player 2 (+).
                winner.GetComponent<UIAnchor>().relativeOffset.x = -0.26f;
                // On a win the signs are forced regardless of what the service returns; Abs only
                // sets the size, e.g. mainAdd −5 still shows "+5".
                Main_CupAdd.Value = "+" + Mathf.Abs(mainAdd);
                Remote_CupAdd.Value = "-" + Mathf.Abs(remoteAdd);
                Head.Current.AddGold(OneOneMode.Current.GetCurrentMode(),
					3, string.Empty);

                //Gold Out
                FlurryLogger.Instance.Gold_Out("Game", OneOneMode.Current.GetCurrentMode());
                //Mode:Win
                FlurryLogger.Instance.Win_Lose(OneOneMode.Current.getType(), "Win", OneOneMode.Current.getType() + "Win");

                WinTheGame();
                Skynet.From<UIService>().To<SingleGameService>(s =>
                {
                    return s.ShowRate(false);
                }
                );

                LotteryContext.Instance.Coins.GetComponent<ParticleSystem>().Play();
                MusicManager.Instance.PlaySound("coin");
                Gate_Shine = true;
                break;
            case "Equal":
                winner.Deactivate(false);

                // On a draw the sign follows the value, but zero shows as "-0".
                if (mainAdd > 0)
                    Main_CupAdd.Value = "+" + Mathf.Abs(mainAdd);
                else
                    Main_CupAdd.Value = "-" + Mathf.Abs(mainAdd);

                if (remoteAdd > 0)
                    Remote_CupAdd.Value = "+" + Mathf.Abs(remoteAdd);
                else
                    Remote_CupAdd.Value = "-" + Mathf.Abs(remoteAdd);

                // Integer division rounds down: a mode value of 25 awards 12 gold on a draw.
                Head.Current.AddGold(OneOneMode.Current.GetCurrentMode() / 2,
					3, string.Empty);

                FlurryLogger.Instance.Win_Lose(OneOneMode.Current.getType(), "Equal", OneOneMode.Current.getType() + "Equal");

                break;
            case "Fail":
                winner.Activate(false);
                winner.GetComponent<UIAnchor>().relativeOffset.x = 0.26f;

                Main_CupAdd.Value = "-" + Mathf.Abs(mainAdd);
                Remote_CupAdd.Value = "+" + Mathf.Abs(remoteAdd);

                LoseTheGame();

                FlurryLogger.Instance.Win_Lose(OneOneMode.Current.getType(), "Lose", OneOneMode.Current.getType() + "Lose");
                break;
        }

        // The anchor is re-enabled after the offset change so the marker moves to the new side.
        winner.GetComponent<UIAnchor>().enabled = true;
    }

    /// <summary>
    /// Moneys the fly.
    /// </summary>
    /// <returns>The fly.</returns>
    /// <param name="MyWin">If set to <c>true</c> my win.</param>
    /// <param name="go">Go.</param>
    public IEnumerator MoneyFly(bool MyWin, Image go)
    {
        float t = 0;

        Vector2 begin = new Vector2(0, -0.1f);
        Vector2 end;
        if (MyWin)
        {
            end = new Vector2(-1.3f, 1.1f);
        }
        else
        {
            end = new Vector2(1.3f, 1.1f);
        }

        go.SetRunOnlyOnce(false);

        go.SetRunOnlyOnce(false);

        // Each coin raises the curve values to its own power in 0.6–2, so coins take different
        // paths.
        float randomx = Random.Range(0.6f, 2f);
        float randomy = Random.Range(0.6f, 2f);

        // Alternate coins swap which curve drives x and which drives y, using the launch count at
        // start.
        int temp = FlyTime % 2;

        while (t <= 1)
        {
            float xtt = PlayerStaticData.Instance.CoinFlyX.Evaluate(t);
            float ytt = PlayerStaticData.Instance.CoinFlyY.Evaluate(t);

            xtt = Mathf.Pow(xtt, randomx);
            ytt = Mathf.Pow(ytt, randomy);

            if (temp == 1)
            {
                go.GetComponent<UIAnchor>().relativeOffset.x = (end.x - begin.x) * xtt + begin.x;
                go.GetComponent<UIAnchor>().relativeOffset.y = (end.y - begin.y) * ytt + begin.y;
            }
            else
            {
                go.GetComponent<UIAnchor>().relativeOffset.x = (end.x - begin.x) * ytt + begin.x;
                go.GetComponent<UIAnchor>().relativeOffset.y = (end.y - begin.y) * xtt + begin.y;
            }

            // Alpha goes from 1.5 down to about 0.5 over the flight; at t += 2·deltaTime the
            // flight lasts about half a second.
            go.GetComponent<UIWidget>().alpha = 1 - t + 0.5f;
            t += Time.deltaTime * 2;
            yield return null;
        }

        go.GetComponent<UIWidget>().alpha = 0;
        // The coin is reset hidden at the start point and returned to the pool, so it can be
        // launched again.
        go.GetComponent<UIAnchor>().relativeOffset = begin;
        go.SetRunOnlyOnce(true);
        BagCoins.Add(go);
    }

    /// <summary>
    /// Wins the game.
    /// </summary>
    public void WinTheGame()
    {
        // The gate blocks a second start while coins are still flying; it opens again only after
        // 20 launches.
        if (!Gate_I_Can_Fly)
        {
            MyWin = true;
            getBagCoins();
            Gate_I_Can_Fly = true;
        }
    }

    /// <summary>
    /// Loses the game.
    /// </summary>
    public void LoseTheGame()
    {
        if (!Gate_I_Can_Fly)
        {
            MyWin = false;
            getBagCoins();
            Gate_I_Can_Fly = true;
        }
    }

    /// <summary>
    /// Raises the late update event.
    /// </summary>
    public override void LateUpdate()
    {
        base.LateUpdate();

        if (Gate_I_Can_Fly)
        {
            // A coin launches each time tt reaches 0.2, that is about every 0.125 s.
            tt += Time.deltaTime * 1.6f;
            if (tt >= 0.2f)
            {
                // With four coins in the pool and each one away about half a second, the pool can
                // run empty; launching then waits until a coin returns.
                if (BagCoins.Count == 0)
                    return;
                else
                {
                    int random = Random.Range(0, BagCoins.Count);
                    Image temp = BagCoins[random];

                    StartCoroutine(MoneyFly(MyWin, temp));

                    BagCoins.RemoveAt(random);

                    FlyTime++;
                    tt = 0;
                }
            }
        }
        // After 20 launches the sequence stops and the counter resets, so about 20 coins fly in
        // total even though only four images are reused.
        if (FlyTime == 20)
        {
            Gate_I_Can_Fly = false;
            FlyTime = 0;
        }

        if (Gate_Shine)
        {
            Vector3 tep = this.Result_Shine.transform.localEulerAngles;
            // The shine turns 10 degrees per second for as long as the win view stays enabled.
            tep.z += Time.deltaTime * 10;
            Result_Shine.transform.localEulerAngles = tep;
        }
    }
}
