/*
 * Drives a career screen of four task cards, backed by CareerInfo records with UID 0 to 3. Cards 1
 * and 2 are offline: when their record has no group, the next level group in their hundred range
 * is picked locally. Cards 3 and 4 take their group and deadline from the game server. SetTime
 * shows a wait panel, fetches server time, then runs PullCareer3And4, whose callback stores any
 * changed deadline, redraws cards 3 and 4 and hides the panel. LateUpdate counts the local clock
 * down against those deadlines, resyncs every five seconds and, while the panel is up, polls the
 * connection every three seconds.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using UReact;


public class Career : View
{

    /// <summary>
    /// Set in Initialize so other code can reach the live instance.
    /// </summary>
    public static Career Current = null;

    public UReact._string Career_1_Title;
    public UReact._string Career_1_Pro;
    public UReact._string Career_1_Pic;
    public UReact._int Career_1_Reward;
    public Image SingleProgress1;

    public UReact._string Career_2_Title;
    public UReact._string Career_2_Pro;
    public UReact._string Career_2_Pic;
    public UReact._int Career_2_Reward;
    public Image SingleProgress2;

    public UReact._string Career_3_Title;
    public UReact._string Career_3_Bg;
    public UReact._string Career_3_Pro;
    public UReact._string Career_3_Pic;
    public UReact._string Career_3_Time;
    public UReact._int Career_3_Reward;
    public Image NetProgress1;
    public Image ProBg3;
    public Label ProBgFinish3;

    public UReact._string Career_4_Title;
    public UReact._string Career_4_Bg;
    public UReact._string Career_4_Pro;
    public UReact._string Career_4_Pic;
    public UReact._string Career_4_Time;
    public UReact._int Career_4_Reward;
    public Image NetProgress2;
    public Image ProBg4;
    public Label ProBgFinish4;

    public Image Reward_1;
    public Image Reward_2;
    public Image Reward_3;
    public Image Reward_4;
    public Image WaitPanel;
    public Image WaitLogo;

    /// <summary>
    /// Last group picked for card 1 and card 2. These are kept only in memory, so they restart at 0
    /// after a restart.
    /// </summary>
    int Group1 = 0;
    int Group2 = 0;
    /// <summary>
    /// True while the view is enabled; lets LateUpdate run the countdown block.
    /// </summary>
    bool Gate_RefreshTime = false;
    bool IsConnected = false;
    /// <summary>
    /// Server time in seconds, written by the GetTime callback and advanced by frame time in
    /// between, then compared with the CareerInfo DeadLine values.
    /// </summary>
    public double clock = 0;
    /// <summary>
    /// Blocks a second entry into a level until OnViewEnabled clears it again.
    /// </summary>
    bool Gate_EnterCareer = false;
    /// <summary>
    /// True while the wait panel is shown; LateUpdate then spins WaitLogo and polls the connection.
    /// </summary>
    bool Gate_You = false;
    /// <summary>
    /// Seconds since the last server time resync; it resets at 5.
    /// </summary>
    float countdown = 0;
    float ConnectNetCountDown = 0;

    public override void Initialize()
    {
        base.Initialize();
        Career.Current = this;
    }

    public override void OnViewEnabled()
    {
        base.OnViewEnabled();
        // SetTime handles cards 3 and 4; the loop below draws only cards 1 and 2.
        SetTime();
        Gate_RefreshTime = true;
        countdown = 0;
        for (int i = 0; i < 2; i++ )
        {
            RefreshCards(i+1);
        }
        Gate_EnterCareer = false;
        ProBgFinish3.Deactivate();
        ProBgFinish4.Deactivate();
    }

    public override void OnViewDisabled()
    {
        base.OnViewDisabled();
        Gate_RefreshTime = false;
    }

    public void EnterShoot()
    {
        if (Gate_EnterCareer)
            return;
        Gate_EnterCareer = true;
        MusicManager.Instance.ClickButton();
        // Card 1 reads record UID 0 and loads the level whose roll is one past the stored
        // progress. For example, Pro 2 loads roll 3 of the record's group.
        var CurrentCareer = ActiveStore.ASModel<CareerInfo>.Repository.Where(e => e.UID == 0).FirstOrDefault();

        var tem = StaticStore<LevelInfo>.Load().Infos.Where(e => e.group == CurrentCareer.Group).Where(e => e.roll == (CurrentCareer.Pro + 1)).FirstOrDefault();
        // The second argument to ClickSet follows the card number: 1 here, 2 in EnterOneOne, 3 and
        // 4 in EnterNet.
        Skynet.From<UIService>().To<SingleGameService>(s => s.ClickSet(tem, 1));
        Skynet.From<UIService>().To<GameContextService>(s => s.Career(tem));
    }

    public void EnterOneOne()
    {
        if (Gate_EnterCareer)
            return;
        Gate_EnterCareer = true;
        MusicManager.Instance.ClickButton();
        var CurrentCareer = ActiveStore.ASModel<CareerInfo>.Repository.Where(e => e.UID == 1).FirstOrDefault();
        var tem = StaticStore<LevelInfo>.Load().Infos.Where(e => e.group == CurrentCareer.Group).Where(e => e.roll == (CurrentCareer.Pro + 1)).FirstOrDefault();
        Skynet.From<UIService>().To<SingleGameService>(s => s.ClickSet(tem, 2));
        Skynet.From<UIService>().To<GameContextService>(s => s.Career(tem));
    }

    /// <summary>
    /// Unlike the offline entries, the gate is not set when there is no connection or when the
    /// card's group is already complete, so the player can tap again. A view with any other name
    /// does nothing, but still closes the gate at the end.
    /// </summary>
    public void EnterNet(View v)
    {
        if (Gate_EnterCareer)
            return;
        MusicManager.Instance.ClickButton();
        if (!IsConnected)
        {
            SelfUIManager.Instance.ShowNoNet();
            return;
        }
        if (v.name == "FirstNetCard")
        {
            var CurrentCareer = ActiveStore.ASModel<CareerInfo>.Repository.Where(e => e.UID == 2).FirstOrDefault();
            var Li = StaticStore<LevelInfo>.Load().Infos.Where(e => e.group == CurrentCareer.Group).ToList();
            // Progress equal to the number of levels in the group means every level is done, so
            // there is no roll Pro + 1 to start.
            if (CurrentCareer.Pro == Li.Count)
                return;
            var tem = Li.Where(e => e.roll == (CurrentCareer.Pro + 1)).FirstOrDefault();
            Skynet.From<UIService>().To<SingleGameService>(s => s.ClickSet(tem, 3));
            Skynet.From<UIService>().To<GameContextService>(s => s.Career(tem));
        }
        else if (v.name == "SecondNetCard")
        {
            var CurrentCareer = ActiveStore.ASModel<CareerInfo>.Repository.Where(e => e.UID == 3).FirstOrDefault();
            var Li = StaticStore<LevelInfo>.Load().Infos.Where(e => e.group == CurrentCareer.Group).ToList();

            if (CurrentCareer.Pro == Li.Count)
                return;
            var tem = Li.Where(e => e.roll == (CurrentCareer.Pro + 1)).FirstOrDefault();
            Skynet.From<UIService>().To<SingleGameService>(s => s.ClickSet(tem, 4));
            Skynet.From<UIService>().To<GameContextService>(s => s.Career(tem));
        }
        Gate_EnterCareer = true;
    }

    public override void LateUpdate()
    {
        base.LateUpdate();

        if (Gate_RefreshTime)
        {
            if (IsConnected)
            {
                // Every five seconds of countdown, time is re-fetched from the server. If the
                // connection is lost instead, both timers show zero and the wait panel starts
                // polling.
                if (countdown >= 5)
                {
                    if (Skynet.ServiceRef<GameNetService>().GameServerConnected == true)
                    {
                        Skynet.From<UIService>().To<GameContextService>(ss => ss.GetTime(t => { clock = t; }));
                    }
                    else
                    {
                        RefreshTime(0, -1);
                        IsConnected = false;
                        WaitYou();
                    }
                    countdown = 0;
                }
                else
                {
                    countdown += Time.deltaTime;
                    clock += Time.deltaTime;
                    // Once either network deadline is reached, SetTime fetches fresh deadlines.
                    // PullCareer3And4 resets a card's progress only when the server returns a
                    // different deadline.
                    if (ActiveStore.ASModel<CareerInfo>.Repository.Where(e => e.UID == 2).FirstOrDefault().DeadLine <= clock || ActiveStore.ASModel<CareerInfo>.Repository.Where(e => e.UID == 3).FirstOrDefault().DeadLine <= clock)
                    {
                        SetTime();
                    }
                    var CS = ActiveStore.ASModel<CareerInfo>.Repository;
                    // Remaining seconds for card 3 (UID 2); ti 1 writes Career_3_Time. The clock
                    // is truncated to whole seconds.
                    RefreshTime(1, CS.Where(e => e.UID == 2).FirstOrDefault().DeadLine - (int)clock);
                    RefreshTime(0, CS.Where(e => e.UID == 3).FirstOrDefault().DeadLine - (int)clock);
                }
            }
        }
        if (Gate_You)
        {
            Vector3 t = WaitLogo.transform.localEulerAngles;
            // Spins the wait logo by 100 degrees per second around z.
            t.z -= Time.deltaTime * 100;
            WaitLogo.transform.localEulerAngles = t;

            ConnectNetCountDown += Time.deltaTime;
            // Every three seconds the connection is checked. On success, SetTime runs again; the
            // wait panel is hidden only when the deadline callback arrives.
            if (ConnectNetCountDown >= 3)
            {
                if (Skynet.ServiceRef<GameNetService>().GameServerConnected == true)
                {
                    IsConnected = true;
                    SetTime();
                }
                else
                {
                    IsConnected = false;
                }
                ConnectNetCountDown = 0;
            }
        }
    }

    public void SetTime()
    {
        // The wait panel goes up first. When the server is unreachable it stays up, and the
        // LateUpdate poll keeps retrying.
        WaitYou();
        if (Skynet.ServiceRef<GameNetService>().GameServerConnected == true)
        {
            Skynet.From<UIService>().To<GameContextService>(ss => ss.GetTime(t => { clock = t; }));
            IsConnected = true;
            PullCareer3And4();
        }
        else
        {
            // With no server, both timers show 00:00:00, and cards 3 and 4 are drawn from whatever
            // is stored locally.
            RefreshTime(0, -1);
            IsConnected = false;
            for (int i = 2; i < 4; i++)
            {
                RefreshCards(i + 1);
            }
        }
    }

    /// <summary>
    /// Asks the server for both network deadlines. In the callback, each card whose stored deadline
    /// differs gets the new deadline and task group, with progress reset to 0, and is saved. If the
    /// deadline is unchanged, progress is kept. Both cards are then redrawn and the wait panel is
    /// hidden.
    /// </summary>
    public void PullCareer3And4()
    {
        var ca = ActiveStore.ASModel<CareerInfo>.Repository;
        Skynet.From<UIService>().To<GameContextService>(ss => ss.GetCareerDeadline(state =>
        {
            var tem = ca.Where(e => e.UID == 2).FirstOrDefault();
            if (state.career1_deadline != tem.DeadLine)
            {
                tem.DeadLine = state.career1_deadline;
                tem.Pro = 0;
                tem.Group = state.career1_task_id;
                tem.Save();
            }

            var tem2 = ca.Where(e => e.UID == 3).FirstOrDefault();
            if (state.career2_deadline != tem2.DeadLine)
            {
                tem2.DeadLine = state.career2_deadline;
                tem2.Pro = 0;
                tem2.Group = state.career2_task_id;
                tem2.Save();
            }

            for (int i = 2; i < 4; i++)
            {
                RefreshCards(i + 1);
            }
            YouCome();
        }));
    }

    /// <summary>
    /// Formats a remaining-seconds value as hh:mm:ss. ti 1 updates card 3 and any other ti updates
    /// card 4, while time -1 clears both labels whatever ti is. For example, 3725 gives min 62, sec
    /// 5, hour 1, min 2, so "01:02:05".
    /// </summary>
    public void RefreshTime(int ti, int time)
    {
        if (time == -1)
        {
            Career_3_Time.Value = "00:00:00";
            Career_4_Time.Value = "00:00:00";
        }
        else
        {
            int hour = 0;
            int min = 0;
            int sec = 0;
            min = time / 60;
            sec = time % 60;
            hour = min / 60;
            min %= 60;

            if (ti == 1)
                Career_3_Time.Value = AddZero(hour) + ":" + AddZero(min) + ":" + AddZero(sec);
            else
                Career_4_Time.Value = AddZero(hour) + ":" + AddZero(min) + ":" + AddZero(sec);
        }
    }

    /// <summary>
    /// Draws one card from its CareerInfo record: card n reads UID n-1. Title, reward count and
    /// reward icon come from the first level of the group, and progress reads "Pro/levels", with
    /// the bar filled to the same fraction. It returns quietly if the record does not exist.
    /// </summary>
    public void RefreshCards(int card)
    {
        if (card == 1)
        {
            List<LevelInfoPart> Li = new List<LevelInfoPart>();
            var Levels = StaticStore<LevelInfo>.Load();
            var c = ActiveStore.ASModel<CareerInfo>.Repository.Where(e => e.UID == 0).FirstOrDefault();
            if (c == null)
                return;
            // Group 0 means no series assigned: move to the next group number and wrap to 101 once
            // past the highest group in the 1xx range. Group1 starts at 0 after a restart, so the
            // first pick is below 101 and wraps to 101 too.
            if (c.Group == 0)
            {
                // Max covers the groups 100 to 199, and needs at least one of them, since Max of
                // an empty sequence throws.
                var Max = Levels.Infos.Where(e => e.group / 100 == 1).Select(e1 => e1.group).Max();
                Group1 ++;
                if (Group1 > Max || Group1 < 101)
                    Group1 = 101;
                Li = Levels.Infos.Where(e => e.group == Group1).ToList();
                // Saving the chosen group means later redraws take the else branch and keep this
                // series until the group is set back to 0.
                c.Group = Group1;
                c.Pro = 0;
                c.Save();
            }
            else
            {
                Li = Levels.Infos.Where(e => e.group == c.Group).ToList();
                // Keeps the rotation counter in step with the stored group, so the next pick
                // follows it.
                Group1 = c.Group;
            }
            Career_1_Title.Value = Li[0].name;
            Career_1_Pro.Value = c.Pro.ToString() + "/" + Li.Count.ToString();
            Career_1_Reward.Value = Li[0].reward_count;

            var ite = StaticStore<ItemInfo>.Load().Infos.Where(e => e.id == Li[0].reward_id).FirstOrDefault().icon;
            Reward_1.GetComponent<UISprite>().atlas = GetAlta(ite);
            Career_1_Pic.Value = ite;
            SetPro(SingleProgress1, (float)c.Pro / (float)Li.Count);
        }
        else if (card == 2)
        {
            List<LevelInfoPart> Li = new List<LevelInfoPart>();
            var Levels = StaticStore<LevelInfo>.Load();
            var c = ActiveStore.ASModel<CareerInfo>.Repository.Where(e => e.UID == 1).FirstOrDefault();
            if (c == null)
                return;
            if (c.Group == 0)
            {
                // Same rotation as card 1, but over groups 200 to 299, wrapping to 201.
                var Max = Levels.Infos.Where(e => e.group / 100 == 2).Select(e1 => e1.group).Max();
                Group2++;
                if (Group2 > Max || Group2 < 201)
                    Group2 = 201;
                Li = Levels.Infos.Where(e => e.group == Group2).ToList();
                c.Group = Group2;
                c.Pro = 0;
                c.Save();
            }
            else
            {
                Li = Levels.Infos.Where(e => e.group == c.Group).ToList();
                Group2 = c.Group;
            }
            Career_2_Title.Value = Li[0].name;
            Career_2_Pro.Value = c.Pro.ToString() + "/" + Li.Count.ToString();
            Career_2_Reward.Value = Li[0].reward_count;

            var ite = StaticStore<ItemInfo>.Load().Infos.Where(e => e.id == Li[0].reward_id).FirstOrDefault().icon;
            Reward_2.GetComponent<UISprite>().atlas = GetAlta(ite);
            Career_2_Pic.Value = ite;
            SetPro(SingleProgress2, (float)c.Pro / (float)Li.Count);
        }
        else if (card == 3)
        {
            List<LevelInfoPart> Li = new List<LevelInfoPart>();
            var Levels = StaticStore<LevelInfo>.Load();
            var c = ActiveStore.ASModel<CareerInfo>.Repository.Where(e => e.UID == 2).FirstOrDefault();
            if (c == null)
                return;
            // Group 0 means the server has assigned no task yet, so fixed placeholder content is
            // shown with an empty bar.
            if (c.Group == 0)
            {
                ProBg3.Activate();
                ProBgFinish3.Deactivate();
                Career_3_Title.Value = "3H Event";
                Career_3_Pro.Value = "0/1";
                Career_3_Reward.Value = 1;
                Reward_3.GetComponent<UISprite>().atlas = GetAlta("gold2");
                Career_3_Pic.Value = "gold2";

                Career_3_Bg.Value = "coin_02";

                SetPro(NetProgress1, 0);
            }
            else
            {
                Li = Levels.Infos.Where(e => e.group == c.Group).ToList();
                // When the group is finished, the progress background is swapped for the finish
                // label and the other card fields are left as they were.
                if (c.Pro == Li.Count)
                {
                    ProBg3.Deactivate();
                    ProBgFinish3.Activate();
                }
                else
                {
                    ProBg3.Activate();
                    ProBgFinish3.Deactivate();

                    Career_3_Title.Value = Li[0].name;
                    Career_3_Pro.Value = c.Pro.ToString() + "/" + Li.Count.ToString();
                    Career_3_Reward.Value = Li[0].reward_count;
                    var ite = StaticStore<ItemInfo>.Load().Infos.Where(e => e.id == Li[0].reward_id).FirstOrDefault().icon;
                    Reward_3.GetComponent<UISprite>().atlas = GetAlta(ite);
                    Career_3_Pic.Value = ite;

                    Career_3_Bg.Value = Li[0].pic_id;
                    SetPro(NetProgress1, (float)c.Pro / (float)Li.Count);
                }
            }
        }
        else if (card == 4)
        {
            List<LevelInfoPart> Li = new List<LevelInfoPart>();
            var Levels = StaticStore<LevelInfo>.Load();
            var c = ActiveStore.ASModel<CareerInfo>.Repository.Where(e => e.UID == 3).FirstOrDefault();
            if (c == null)
                return;
            if (c.Group == 0)
            {
                ProBg4.Activate();
                ProBgFinish4.Deactivate();

                Career_4_Title.Value = "8H Event";
                Career_4_Pro.Value = "0/1";
                Career_4_Reward.Value = 1;
                Reward_4.GetComponent<UISprite>().atlas = GetAlta("jewel2");
                Career_4_Pic.Value = "jewel2";

                Career_4_Bg.Value = "stone_03";

                SetPro(NetProgress2, 0);
            }
            else
            {
                Li = Levels.Infos.Where(e => e.group == c.Group).ToList();
                if (c.Pro == Li.Count)
                {
                    ProBg4.Deactivate();
                    ProBgFinish4.Activate();
                }
                else
                {
                    ProBg4.Activate();
                    ProBgFinish4.Deactivate();

                    Career_4_Title.Value = Li[0].name;
                    Career_4_Pro.Value = c.Pro.ToString() + "/" + Li.Count.ToString();
                    Career_4_Reward.Value = Li[0].reward_count;
                    var ite = StaticStore<ItemInfo>.Load().Infos.Where(e => e.id == Li[0].reward_id).FirstOrDefault().icon;
                    Reward_4.GetComponent<UISprite>().atlas = GetAlta(ite);
                    Career_4_Pic.Value = ite;

                    Career_4_Bg.Value = Li[0].pic_id;
                    SetPro(NetProgress2, (float)c.Pro / (float)Li.Count);
                }
            }
        }
    }

    /// <summary>
    /// Picks the atlas for an icon name: the two placeholder icons use UIGen slot 5 and every other
    /// name uses slot 6.
    /// </summary>
    public UIAtlas GetAlta(string name)
    {
        if (name == "jewel2" || name == "gold2")
        {
            return LuckyResourcesPool.Instance.UIGen[5];
        }
        return LuckyResourcesPool.Instance.UIGen[6];
    }

    /// <summary>
    /// Sets the bar's UIStretch width to the fraction we and enables it so the width is applied.
    /// For example, Pro 3 of 10 gives 0.3.
    /// </summary>
    public void SetPro(Image go, float we)
    {
        go.GetComponent<UIStretch>().relativeSize.x = we;
        go.GetComponent<UIStretch>().enabled = true;
    }

    /// <summary>
    /// Pads only 0 to 9 to two digits. Larger and negative numbers are returned unchanged.
    /// </summary>
    public string AddZero(int num)
    {
        if (num >= 0 && num <= 9)
        {
            return "0" + num;
        }

        return num.ToString();
    }

    public void WaitYou()
    {
        WaitPanel.Activate();
        Gate_You = true;
        // Restarts the three-second poll from zero each time the panel is shown.
        ConnectNetCountDown = 0;
    }

    public void YouCome()
    {
        WaitPanel.Deactivate();
        Gate_You = false;
    }
}
