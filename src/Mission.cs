/*
 * Runs the daily-mission screen. It reads mission definitions from a static store and per-mission
 * Daily records from ActiveStore, sorts them into claimable, in-progress and claimed groups, and
 * fills the MissionItem slots in that order. Claiming a mission adds its dp to a progress total,
 * and three reward packs unlock at 20, 50 and 100; opening an unlocked pack runs a lottery and
 * marks it claimed in GameData. Each visit runs InMissionPage, which does the new-day reset, the
 * completion check, the progress rebuild and the slot fill, then recounts `rec`, the unclaimed
 * total used to clear the mission red dot.
 */
using System.Linq;
using UnityEngine;
using System.Reflection;
using System.Collections.Generic;
using System;
using UReact;

public class MissionData
{
    public int id;
    public string info;
    public int coin_reward;
    public int dp_reward;
    /// <summary>
    /// Holds "Receive", "Go" or "Complete". SetDatas sets it and MissionItem.SetState reads it.
    /// </summary>
    public string CompleteState;
    public string Goto;
    public string icon;
    public int target;
}

public class Mission : View
{
    /// <summary>
    /// Set in Initialize. MissionItem.MissionClick calls back through it.
    /// </summary>
    public static Mission Current;

    /// <summary>
    /// getMission finds slots by reflection: every public instance field whose name contains
    /// "mission". Renaming these fields, or adding another public field with that text, changes the
    /// slot list.
    /// </summary>
    public MissionItem mission1;
    public MissionItem mission2;
    public MissionItem mission3;
    public MissionItem mission4;
    public MissionItem mission5;
    public MissionItem mission6;
    public MissionItem mission7;
    public MissionItem mission8;
    public MissionItem mission9;
    public MissionItem mission10;
    public MissionItem mission11;
    public MissionItem mission12;

    public Image Twenty_Bag;
    public Image Fifty_Bag;
    public Image Hundred_Bag;
    public Image Twenty_Bag_shine;
    public Image Fifty_Bag_shine;
    public Image Hundred_Bag_shine;
    public Image Twenty_Bag_Recd;
    public Image Fifty_Bag_Recd;
    public Image Hundred_Bag_Recd;
    public Image Twenty_Bag_Check;
    public Image Fifty_Bag_Check;
    public Image Hundred_Bag_Check;

    public Image YellowPro;
    /// <summary>
    /// Shows the progress sum before ChangePro caps it at 100, so it can read above 100.
    /// </summary>
    public _string TotalDp;

    public override void OnViewEnabled()
    {
        base.OnViewEnabled();

        rec = 0;

        InMissionPage();
        UnityConnectJava.Instance.GetTime();
    }

    public override void OnViewDisabled()
    {
        base.OnViewDisabled();

        // Stops the shine rotation in LateUpdate while the page is hidden.
        Gate_OpenLight = false;
    }

    /// <summary>
    /// Sum of dp from received missions, capped at 100 by ChangePro. InMissionPage zeroes it before
    /// SetCurrentProgress rebuilds it.
    /// </summary>
    int progress = 0;
    /// <summary>
    /// Slot local positions, captured on the first visit and restored on later ones.
    /// </summary>
    List<Vector3> MissionPos = new List<Vector3>();
    bool FirstIn = true;

    /// <summary>
    /// Packs unlocked by progress since the last SetNewDay. They are compared by XOR with the
    /// claimed flags in GameData to decide the shine and the unclaimed count.
    /// </summary>
    bool Gate_OpenTwenty = false;
    bool Gate_OpenFifty = false;
    bool Gate_OpenHundred = false;
    /// <summary>
    /// Number of thresholds already fired. Because ChangePro runs again on every visit, this keeps
    /// each pack from unlocking, and adding to rec, more than once per day.
    /// </summary>
    int ProCount = 0;

    bool Gate_OpenLight = false;

    public override void Initialize()
    {
        base.Initialize();

        Current = this;

        rec = 0;
    }

    public override void LateUpdate()
    {
        base.LateUpdate();

        if (!Gate_OpenLight) return;

        // Each shine turns 10 degrees per second around z.
        var eu = Twenty_Bag_shine.transform.localEulerAngles;
        eu.z += Time.deltaTime* 10;
        Twenty_Bag_shine.transform.localEulerAngles = eu;

        var eu1 = Fifty_Bag_shine.transform.localEulerAngles;
        eu1.z += Time.deltaTime * 10;
        Fifty_Bag_shine.transform.localEulerAngles = eu1;

        var eu2 = Hundred_Bag_shine.transform.localEulerAngles;
        eu2.z += Time.deltaTime * 10;
        Hundred_Bag_shine.transform.localEulerAngles = eu2;
    }
    List<MissionItem> mission;
    List<MissionItem> getMission()
    {
        // Slot index follows MissionItem.order. The list is cached after the first call, so
        // GetMissionListPos and SetMissionListPos need SetContent to have run first, as
        // InMissionPage ensures.
        if (mission == null)
            mission = GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(e => e.Name.Contains("mission")).Select(e => e.GetValue(this) as MissionItem).OrderBy(e => e.order).ToList(); ;
        return mission;
    }

    private List<MissionInfoPart> MissionDatas;
    List<MissionInfoPart> GetMissionDatas()
    {
        if (MissionDatas == null)
        {
            MissionDatas = StaticStore<MissionInfo>.Load().Infos; ;
        }
        return MissionDatas;
    }

    public void InMissionPage()
    {
        Gate_OpenLight = true;

        // The new-day reset rebuilds the mission data before SetIHaveCompleted marks completions,
        // and progress is rebuilt before the slots are filled.
        if (SingleGame.newDay)
            SetNewDay();
        SetIHaveCompleted();

        progress = 0;
        SetCurrentProgress();

        SetContent();
        // The first visit records slot positions. Later visits put the slots back there, undoing
        // any movement since.
        if (FirstIn)
        {
            GetMissionListPos();
            FirstIn = false;
        }
        else
        {
            SetMissionListPos();
        }

        CountUnReceived();

        SetPackstatement();
    }

    public void SetPackstatement()
    {
        var CurGameData = ActiveStore.ASModel<GameData>.Repository.Where(e => e.UID == 0).FirstOrDefault();

        // The shine shows when unlocked XOR claimed. For example, unlocked and unclaimed gives
        // true, so it shows; once claimed, both are true, so it hides.
        SetAcOrDe(Twenty_Bag_shine, Gate_OpenTwenty ^ CurGameData.TwentyPack);
        SetAcOrDe(Twenty_Bag_Recd, CurGameData.TwentyPack);
        // An unclaimed pack is drawn white; a claimed one is dimmed grey.
        SetColor(Twenty_Bag, !CurGameData.TwentyPack);

        SetAcOrDe(Fifty_Bag_shine, Gate_OpenFifty ^ CurGameData.FiftyPack);
        SetAcOrDe(Fifty_Bag_Recd, CurGameData.FiftyPack);
        SetColor(Fifty_Bag, !CurGameData.FiftyPack);

        SetAcOrDe(Hundred_Bag_shine, Gate_OpenHundred ^ CurGameData.HundredPack);
        SetAcOrDe(Hundred_Bag_Recd, CurGameData.HundredPack);
        SetColor(Hundred_Bag, !CurGameData.HundredPack);
    }

    public void SetCurrentProgress()
    {
        var daily = ActiveStore.ASModel<Daily>.Repository.ToList();
        for (int i = 0; i < daily.Count; i++)
        {
            // Only received missions count toward dp. Completed but unclaimed ones do not.
            if(daily[i].received)
                progress += daily[i].dp;
        }


        // Passing 0 adds nothing; it applies the rebuilt total to the label, the bar and the
        // thresholds.
        ChangePro(0);

    }

    public void GetMissionListPos()
    {
        MissionPos.Clear();
        for (int i = 0; i < mission.Count; i++)
        {
            MissionPos.Add(mission[i].transform.localPosition);
        }
    }

    public void SetMissionListPos()
    {
        for (int i = 0; i < mission.Count; i++)
        {
            mission[i].transform.localPosition = MissionPos[i];
        }
    }

    List<MissionData> Go = new List<MissionData>();
    List<MissionData> Receive = new List<MissionData>();
    List<MissionData> Complete = new List<MissionData>();

    public void SetContent()
    {
        getMission();
        var count = 0;
        SetDatas();
        mission.ForEach(e => e.Activate());

        // Claimable missions fill the first slots, then in-progress ones, then claimed ones. count
        // runs on across all three groups.
        for (int i = 0; i < Receive.Count; i++)
        {
            mission[count].SetContent(Receive[i]);
            count++;
        }

        for (int i = 0; i < Go.Count; i++)
        {
            mission[count].SetContent(Go[i]);
            count++;
        }

        for (int i = 0; i < Complete.Count; i++)
        {
            mission[count].SetContent(Complete[i]);
            count++;
        }

        // Slots whose order exceeds the number filled are hidden. For example, with 9 missions
        // filled, slots ordered 10 to 12 go inactive.
        mission.Where(e => e.order > count).ToList().ForEach(e => e.Deactivate());
    }


    public void SetDatas()
    {
        Go.Clear();
        Receive.Clear();
        Complete.Clear();
        GetMissionDatas();

        for (int i = 0; i < MissionDatas.Count; i++)
        {
            MissionData Me = new MissionData();

            int M_id = MissionDatas[i].id;

            // The flags are checked in priority received, completed, uncompleted. A record with
            // none set joins no group and gets no slot.
            var test = ActiveStore.ASModel<Daily>.Repository.Where(e => e.ID.Equals(M_id)).FirstOrDefault();

            Me.id = M_id;
            Me.info = MissionDatas[i].mission_info;
            Me.coin_reward = MissionDatas[i].coin_reward;
            Me.dp_reward = MissionDatas[i].dp_reward;
            Me.Goto = MissionDatas[i].jump;
            Me.icon = MissionDatas[i].icon;
            Me.target = MissionDatas[i].value;

            if (test.received)
            {
                Me.CompleteState = "Complete";
                Complete.Add(Me);
            }
            else if (test.completed)
            {
                Me.CompleteState = "Receive";
                Receive.Add(Me);
            }
            else if (test.uncompleted)
            {
                Me.CompleteState = "Go";
                Go.Add(Me);
            }
        }
    }

    int IGoDoIt = -1;

    public void MissionClick(MissionItem miss)
    {
        // Without a server connection it only shows the no-network notice and changes nothing.
        if (Skynet.ServiceRef<GameNetService>().GameServerConnected)
        {
            int id = miss.ID.Value;

            Daily daily = ActiveStore.ASModel<Daily>.Repository.Where(e => e.ID == id).First();


            // A received mission ignores the click. A completed one is claimed: it is marked
            // received, its dp and coins are granted, and rec drops via RefreshRed. An uncompleted
            // one jumps to the page named by Goto.
            if (daily.received)
                return;
            else if (daily.completed)
            {
                daily.received = true;

                ChangePro(miss.dp_reward.Value);
                Head.Current.AddGold((int)miss.coin_reward, 1, string.Empty);

                LotteryContext.Instance.Coins.GetComponent<ParticleSystem>().Play();
                MusicManager.Instance.PlaySound("coin");
                FlurryLogger.Instance.Gold_Out("Daily_Task", (int)miss.coin_reward);
                FlurryLogger.Instance.Daily_Mission(id.ToString());

                RefreshRed();
            }
            else if (daily.uncompleted)
            {
                JumpPage(miss.Goto);
                IGoDoIt = id;
            }

            // After saving, the slots are refilled, so a just-claimed mission moves to the claimed
            // group.
            daily.Save();
            SetContent();
        }
        else
        {
            SelfUIManager.Instance.ShowNoNet();
        }
    }

    /// <summary>
    /// Adds dp, shows the uncapped sum, then caps it for the bar. For example, 40 + 15 = 55 sets
    /// the bar to 0.55; with ProCount 1 the fifty pack unlocks and ProCount becomes 2. The checks
    /// run in order, so one call going from 0 to 100 unlocks all three packs.
    /// </summary>
    public void ChangePro(int dp)
    {
        progress += dp;

        TotalDp.Value = progress.ToString();

        if (progress > 100)
        {
            progress = 100;
        }

        YellowPro.GetComponent<UIStretch>().relativeSize.x = (float)progress / 100f;
        YellowPro.GetComponent<UIStretch>().enabled = true;

        if (progress >= 20 && ProCount < 1)
        {
            Twenty_Bag_shine.Activate();
            Gate_OpenTwenty = true;

            rec += 1;
            ProCount += 1;
        }
        if (progress >= 50 && ProCount < 2)
        {
            Fifty_Bag_shine.Activate();
            Gate_OpenFifty = true;

            rec += 1;
            ProCount += 1;
        }
        // Equality with 100 works because progress was just capped.
        if (progress == 100 && ProCount < 3)
        {
            Hundred_Bag_shine.Activate();
            Gate_OpenHundred = true;

            rec += 1;
            ProCount += 1;
        }
    }

    /// <summary>
    /// v.name picks the pack. A locked or already claimed pack returns before anything is saved.
    /// Any other name, or a successful claim, saves GameData and switches to Boosters with the head
    /// and tail hidden.
    /// </summary>
    public void OpenPack(View v)
    {
        var CurGameData = ActiveStore.ASModel<GameData>.Repository.Where(e => e.UID == 0).FirstOrDefault();

        if (v.name == "Twenty_Bag")
        {
            if (!Gate_OpenTwenty || CurGameData.TwentyPack)
                return; //没解锁不能领取

            LotteryLogic.Instance.PackLottery("pack_01");
            LotteryContext.Instance.SetInView("01", true);

            Twenty_Bag_shine.Deactivate();
            Twenty_Bag_Recd.Activate();
            SetColor(Twenty_Bag, false);

            CurGameData.TwentyPack = true;

            RefreshRed();
        }
        else if (v.name == "Fifty_Bag")
        {
            if (!Gate_OpenFifty || CurGameData.FiftyPack)
                return; //没解锁不能领取

            LotteryLogic.Instance.PackLottery("pack_02");
            LotteryContext.Instance.SetInView("02", true);

            Fifty_Bag_shine.Deactivate();
            Fifty_Bag_Recd.Activate();
            SetColor(Fifty_Bag, false);

            CurGameData.FiftyPack = true;

            RefreshRed();
        }
        else if (v.name == "Hundred_Bag")
        {
            if (!Gate_OpenHundred || CurGameData.HundredPack)
                return; //没解锁不能领取

            LotteryLogic.Instance.PackLottery("pack_03");
            LotteryContext.Instance.SetInView("03", true);

            Hundred_Bag_shine.Deactivate();
            Hundred_Bag_Recd.Activate();
            SetColor(Hundred_Bag, false);

            CurGameData.HundredPack = true;

            RefreshRed();
        }

        CurGameData.Save();
                
        ViewSwitcher.GetSwitcher("Change").SwitchTo("Boosters", true, true);
        Tail.Current.hide();
        Head.Current.hide();
    }

    /// <summary>
    /// Clears the session gates, the counters and the claimed-pack flags, then rebuilds the mission
    /// data through TestData with the reset flag raised only around the call. It also clears
    /// newDay, writes DailyAmount 1 to DailyDate id 1, and tells UIService to refresh.
    /// </summary>
    public void SetNewDay()
    {
        {
            ProCount = 0;
            rec = 0;

            Gate_OpenTwenty = false;
            Gate_OpenFifty = false;
            Gate_OpenHundred = false;

            var CurGameData = ActiveStore.ASModel<GameData>.Repository.Where(e => e.UID == 0).FirstOrDefault();

            CurGameData.TwentyPack = false;
            CurGameData.FiftyPack = false;
            CurGameData.HundredPack = false;

            CurGameData.Save();
        }

        TestData.Instance.IsResetMissionData = true;
        TestData.Instance.CreateMissionData();
        TestData.Instance.IsResetMissionData = false;

        SingleGame.newDay = false;
        var dd = ActiveStore.ASModel<DailyDate>.Repository.Where(e => e.id == 1).FirstOrDefault();
        dd.DailyAmount = 1;
        dd.Save();


        Skynet.From<UIService>().To<UIService>(s=>s.DailyRefresh());
    }

    /// <summary>
    /// "0" and unknown names do nothing. OneOneMode goes home and starts a game.
    /// </summary>
    public void JumpPage(string page)
    {
        switch (page)
        {
            case "0":
                break;
            case "OneOneMode":
                Tail.Current.HomeClick();
                MainPage.Current.StartGame();
                break;
            case "Career":
                Tail.Current.CareerClick();
                break;
            case "Shop":
                Tail.Current.ShopClick();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Pairs the i-th DailyDate row and the Daily with ID i+1 with the i-th mission definition, so
    /// row order and ids must line up with the definitions. It returns early when there are no
    /// DailyDate rows.
    /// </summary>
    public void SetIHaveCompleted()
    {
        GetMissionDatas();

        var dd = ActiveStore.ASModel<DailyDate>.Repository.ToList();

        if (dd.Count == 0)
            return;

        for (int i = 0; i < MissionDatas.Count; i++)
        {
            if (_JudgeFinished(dd[i].DailyAmount, MissionDatas[i].task_operator, MissionDatas[i].value))
            {
                Daily daily = ActiveStore.ASModel<Daily>.Repository.Where(e => e.ID == i + 1).FirstOrDefault();

                if (daily != null)
                {
                    // Newly met missions move to completed. Met but still unclaimed ones only
                    // raise the red-dot gate again.
                    if (!daily.completed)
                    {
                        daily.completed = true;
                        daily.uncompleted = false;
                        daily.received = false;

                        RedPointManager.Instance.Gate_NewMission = true;
                    }
                    else if (!daily.received && daily.completed)
                    {
                        RedPointManager.Instance.Gate_NewMission = true;
                    }

                    daily.Save();
                }
            }
        }

        Tail.Current.RefreshMissionRed();
    }

    /// <summary>
    /// Unknown operators count as unfinished. For example, my 3, "&gt;=", tar 3 gives true; "=="
    /// with tar 5 gives false.
    /// </summary>
    public bool _JudgeFinished(int my, string op, int tar)
    {
        switch (op)
        {
            case "==":
                return my == tar;

            case ">=":
                return my >= tar;

            default:
                return false;
        }
    }

    public void SetAcOrDe(View go, bool gate)
    {
        if (gate)
            go.Activate();
        else
            go.Deactivate();
    }

    public void SetColor(Image go, bool gate)
    {
        if (gate)
        {
            go.GetComponent<UIWidget>().color = Color.white;
            go.Color = Color.white;
        }
        else
        {
            // The same grey is applied to both the widget and the Image colour.
            go.GetComponent<UIWidget>().color = new Color(0.58f, 0.58f, 0.58f);
            go.Color = new Color(0.58f, 0.58f, 0.58f);
        }
    }

    public int rec = 0; //Mission页面内的没有领取情况 个数

    /// <summary>
    /// rec counts completed but unclaimed missions plus each pack whose claimed flag differs from
    /// its unlock gate.
    /// </summary>
    public void CountUnReceived()
    {
        rec = 0;
        var daily = ActiveStore.ASModel<Daily>.Repository.ToList();
        for (int i = 0; i < daily.Count; i++)
        {
            if (daily[i].completed && !daily[i].received)
            {
                rec++;
            }
        }

        var CurGameData = ActiveStore.ASModel<GameData>.Repository.Where(e => e.UID == 0).FirstOrDefault();
        if (CurGameData != null)
        {
            if (CurGameData.TwentyPack ^ Gate_OpenTwenty) rec++;
            if (CurGameData.FiftyPack ^ Gate_OpenFifty) rec++;
            if (CurGameData.HundredPack ^ Gate_OpenHundred) rec++;
        }
    }

    /// <summary>
    /// Runs after each claim. Only when rec reaches exactly 0 does it clear NewMission and refresh
    /// the tail red dot.
    /// </summary>
    public void RefreshRed()
    {
        rec--;

        if (rec == 0)
        {
            var CurGameData = ActiveStore.ASModel<GameData>.Repository.Where(e => e.UID == 0).FirstOrDefault();
            CurGameData.NewMission = false;

            CurGameData.Save();

            Tail.Current.RefreshMissionRed();
        }
    }
}
