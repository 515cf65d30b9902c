/*
 * Runs the main menu screen: it shows the local player's name, flag and cup count from the stored
 * UserInfo with UID 0, and sends button presses on to other views and services. Each time the view
 * is enabled it refreshes the user data, badges, slot and sale state, any pending network-broken
 * popup, and the entry animations. JudgeSlot gets a time through GameContextService and seeds
 * clock, which LateUpdate then advances to show how long remains until the twelve-hour slot spin.
 * ShowSale and LateUpdate share Gate_Limit and CountDown to wait up to about five seconds for
 * server time before opening the shop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Evlalio;

public class MainPage : View
{
    public Image Wireless;
    public Label NameLabel;
    public Image Flag;
	public Label CupNum;
	public Image SlotRedPoint;
    public Image MoreGameRedPoint;
    public Image StartBtm;
    public Image SlotRoll;
    public Image Sale;
    public Image StartBall;
    public Image StartShadow;
    public Image MoreGameBtm;
    public Image ProfileBtm1;
    public Image ProfileBtm2;
    public UReact._Color ButtonPressColor;
    private float PositionOne;
    private float PositionTwo;
	public bool NetBroken;
    /// <summary>
    /// Seconds elapsed since the stored SlotTime. JudgeSlot seeds it, and LateUpdate adds frame
    /// time to it while Gate_RefreshSlot is true.
    /// </summary>
    private double clock;
    /// <summary>
    /// 43200 seconds is twelve hours, the same threshold JudgeSlot uses to decide that a spin is
    /// ready.
    /// </summary>
    private readonly static int round = 43200;

    public UReact._string SaleCountDown;
    public UReact._string SlotCountDown;

    /// <summary>
    /// Set by ShowSale and never cleared here. JudgeLimit reads it to pick the sale icon atlas.
    /// </summary>
    private bool FirstClickOnsale = false;

    /// <summary>
    /// Invoked in OnViewDisabled only when it is non-null.
    /// </summary>
    private System.Action anim_cancel;
    public int anim_count;
    /// <summary>
    /// True after a sale click while server time is still unknown. LateUpdate clears it once the
    /// shop has been opened.
    /// </summary>
    private bool Gate_Limit;
    /// <summary>
    /// Seconds since ShowSale reset it to zero. It grows only while it is at or below 5, so it
    /// stays above 5 until the next reset.
    /// </summary>
    private float CountDown;
    /// <summary>
    /// True while the slot countdown should tick, meaning a server time was obtained and the spin
    /// is not yet ready.
    /// </summary>
    private bool Gate_RefreshSlot;

	public static MainPage Current;

	public override void Initialize()
	{
		base.Initialize();
        Current = this;
		// Uses the first UserInfo with UID 0. If there is none, the same placeholder values as in
		// UpdateUser are shown.
		var xUser = ActiveStore.ASModel<UserInfo>.Repository.Where(e => e.UID == 0).FirstOrDefault();
		if(xUser == null)
		{
			NameLabel.GetComponent<UILabel>().text = "PLAYER";
			Flag.GetComponent<UISprite>().spriteName = "Default";
			CupNum.GetComponent<UILabel>().text = "1000";
		}
		else
		{
			UpdateUser(xUser);
		}
        StartCoroutine(WaitSetRed());
        ButtonPressColor.DirectValue = Color.white;
	}

	public override void SetDefaultValues()
	{
		base.SetDefaultValues();
		SlotRedPoint.Deactivate();
	}

	public override void OnViewEnabled()
    {
		base.OnViewEnabled();
        // FirstOrDefault may pass null here, and UpdateUser falls back to placeholders in that
        // case.
        UpdateUser(ActiveStore.ASModel<UserInfo>.Repository.Where(e => e.UID == 0).FirstOrDefault());
		SlotRedPoint.Deactivate();
        StartCoroutine(WaitSetRed());
		Skynet.From<UIService>().To<PlayerService>("MainPlayer" , s => s.SelectParent2());
        JudgeSlot();
		JudgeLimit();
		GameNetBroken();
        EnterMainPageAnim();
	}

    public override void OnViewDisabled()
    {
        base.OnViewDisabled();
        if (anim_cancel != null)
            anim_cancel();
    }

    public void UpdateUser(UserInfo user)
    {
		// A stored user named "Default" is shown the same way as a missing user.
		if(user == null || user.name == "Default")
		{
			NameLabel.GetComponent<UILabel>().text = "PLAYER";
			Flag.GetComponent<UISprite>().spriteName = "Default";
			CupNum.GetComponent<UILabel>().text = "1000";
		}
		else
		{
			NameLabel.GetComponent<UILabel>().text = user.name;
			Flag.GetComponent<UISprite>().spriteName = user.nation;
			CupNum.GetComponent<UILabel>().text = user.cup.ToString();
		}

    }

    public void StartGame()
    {
        MusicManager.Instance.ClickButton();
        // The tutorial step takes priority, and the first-play info window comes next. Only after
        // both are ruled out does the mode switch happen.
        if (NewPlayerTeach.Instance.IsInTeach())
        {
            Skynet.From<UIService>().To<GameContextService>(e => e.TeachShoot());
            NewPlayerTeach.Instance.NextStep();
            return;
        }
        if (SingleGame.Instance.GetFirst())
        {
            ViewSwitcher.GetSwitcher("Change").Show("InfoChangeWindow", true, true);
            InfoChangeWindow.Current.StartShow();
            return;
        }
        MusicManager.Instance.ClickButton();
        ViewSwitcher.GetSwitcher("Change").SwitchTo("OneOneMode", true, true);
    }

    public void StartRoll()
    {
        MusicManager.Instance.ClickButton();
        ViewSwitcher.GetSwitcher("Change").SwitchTo("DailySlot", true, true);
        DailySlot.Current.AcLucky();
        Tail.Current.hide();
		Head.Current.SetPageName("spin");
    }

    public void MoreGame()
    {
        MusicManager.Instance.ClickButton();
        GameData h = ActiveStore.ASModel<GameData>.Repository.Where(e => e.UID == 0).FirstOrDefault();
        // In the TestData Computer mode this sends "Train" instead of opening the Android
        // more-games page. Both branches clear NewMoreGame and save it.
        if (TestData.Instance.Computer)
        {
            Skynet.ServiceRef<UIService>("UIService").send("GameContextService", "Train");
            h.NewMoreGame = false;
        }
        else
        {
            h.NewMoreGame = false;
            MoreGameRedPoint.GetComponent<UISprite>().enabled = false;
            AndroidJavaManager.MoreGames();
        }
        h.Save();
    }

    public void ShowPersonalInfo()
    {
        MusicManager.Instance.ClickButton();
        ViewSwitcher.GetSwitcher("Change").Show("Profile", true, true);
        Profile.Current.StartShow();
        Profile.Current.SetContents(false);
    }

    public void ShowRank()
    {
        MusicManager.Instance.ClickButton();
		ViewSwitcher.GetSwitcher("Change").Show("Rank", true, true);
		Rank.Current.StartShow(true);
    }

    public void ShowSale()
    {
        MusicManager.Instance.ClickButton();
		// Without server time, this shows a wait indicator, requests the time and arms Gate_Limit
		// with a fresh five-second window. LateUpdate then opens the shop.
		if (!UnityConnectJava.HaveGetServerTime)
		{
			SelfUIManager.Instance.WaitToDo();
			UnityConnectJava.Instance.GetTime();
			Gate_Limit = true;
			CountDown = 0;
		}
		else
		{
			Tail.Current.doShop();
			Shop.Current.LimitPos(true);
		}
		FirstClickOnsale = true;
    }

    public void SetFirst()
    {
        // Starts a drag with both samples equal, so the next Spin measures from this point.
        PositionOne = PositionTwo = Input.mousePosition.x;
    }

    public void Spin()
    {
        // The rotation is the previous x minus the current x. For example, 300 followed by 280
        // passes 20 to Spin.
        PositionOne = PositionTwo;
        PositionTwo = Input.mousePosition.x;
		Skynet.From<UIService>().To<PlayerService>("MainPlayer" , s => s.Spin(PositionOne - PositionTwo));
    }

    public void OpenAllThings()
    {
        // The flag stays set only while the Role repository is rebuilt by GetAllThings and
        // InitRole. The player's parts are refreshed afterwards.
        TestData.Instance.IsGetAllThings = true;
		ActiveStore.ASModel<Role>.Repository.Clear();
        TestData.Instance.GetAllThings();
		Skynet.From<UIService>().To<GameContextService>(e => e.InitRole());
        TestData.Instance.IsGetAllThings = false;
		Skynet.From<UIService>().To<PlayerService>("MainPlayer" , s => s.ChangeParts());
    }

    public IEnumerator WaitSetRed()
    {
        // Waits 0.02 seconds before reading badge data and playing the entry animation, which is
        // skipped during the tutorial.
        yield return new WaitForSeconds(0.02f);
        SetMainPageRedPoint();
        if (!NewPlayerTeach.Instance.IsInTeach())
        {
            EnterMainPageAnim();
        }
    }

    public void SetMainPageRedPoint()
    {
        GameData h = ActiveStore.ASModel<GameData>.Repository.Where(e => e.UID == 0).FirstOrDefault();
        MoreGameRedPoint.GetComponent<UISprite>().enabled = h.NewMoreGame;
    }

	public void GameNetBroken()
	{
		// The flag is consumed, so the popup appears once per setting.
		if(NetBroken == false)
			return;
		NetBroken = false;
		ViewSwitcher.GetSwitcher("Change").Show("NetBroken", true, true);
	}

    public override void LateUpdate()
    {
        base.LateUpdate();
        if (Gate_RefreshSlot)
        {
            // Remaining time is 43200 minus the whole seconds of clock. For example, clock 40000.5
            // gives 3200, shown as "00H,53M,20S". At zero or less, JudgeSlot queries the time
            // again.
            clock += Time.deltaTime;
            SlotCountDown.Value = GetTime(round - (int)clock);
            if (round <= (int)clock)
            {
                JudgeSlot();
            }
        }
        if (CountDown <= 5)
        {
            CountDown += Time.deltaTime;
            // The shop opens as soon as server time arrives within the five-second window.
            if (UnityConnectJava.HaveGetServerTime && Gate_Limit)
            {
                Tail.Current.doShop();
                Shop.Current.LimitPos(true);
                Gate_Limit = false;
                SelfUIManager.Instance.HideWait();
            }
        }
        else
        {
            // Once the window has passed, the shop opens anyway, and HaveGetServerTime is reset to
            // false.
            if (Gate_Limit)
            {
                Gate_Limit = false;
                UnityConnectJava.HaveGetServerTime = false;
                Tail.Current.doShop();
                Shop.Current.LimitPos(true);
                SelfUIManager.Instance.HideWait();
            }
        }
        // Pressing G replays the entry animations.
        if (Input.GetKeyDown(KeyCode.G))
        {
            EnterMainPageAnim();
        }
    }
    public void JudgeSlot()
    {
        SlotCountDown.Value = "--H,--M,--S";
        // First requires a GameData with UID 0 to exist.
        int PreTime = ActiveStore.ASModel<GameData>.Repository.Where(e => e.UID == 0).First().SlotTime;
        if (Skynet.ServiceRef<GameNetService>().GameServerConnected)
        {
            Skynet.From<UIService>().To<GameContextService>(s => s.GetTime(t =>
            {
                // A gap of 43200 seconds or more counts as ready. With whole-second values, 43199
                // gives 11 after the divisions, so the spin is not ready, while 43200 gives 12, so
                // it is.
                if ((t - PreTime) / 60 / 60 >= 12)
                {
                    Gate_RefreshSlot = false;
                    SlotCountDown.Value = "Ready To Spin";
                    SlotRedPoint.Activate();
                    // The ready state uses the Flow_UIGen atlas and the other states use UIGen[6].
                    // JudgeLimit uses the same pairing for the sale icon.
                    SlotRoll.GetComponent<UISprite>().atlas = LuckyResourcesPool.Instance.Flow_UIGen;
                }
                else
                {
                    // Seeds the elapsed seconds so that LateUpdate continues the countdown from
                    // here.
                    clock = t - PreTime;
                    Gate_RefreshSlot = true;
                    SlotRedPoint.Deactivate();
                    SlotRoll.GetComponent<UISprite>().atlas = LuckyResourcesPool.Instance.UIGen[6];
                }
            }));
        }
        else
        {
            // When disconnected, the countdown stops and shows the placeholder text.
            Gate_RefreshSlot = false;
            SlotCountDown.Value = "--H,--M,--S";
            SlotRedPoint.Deactivate();
            SlotRoll.GetComponent<UISprite>().atlas = LuckyResourcesPool.Instance.UIGen[6];
        }
    }

    public string GetTime(int time)
    {
        int h = 0;
        int m = 0;
        int s = 0;
        // Splits seconds into hours, minutes and seconds. For example, 3725 gives m=62 and s=5,
        // then h=1 and m=2, shown as "01H,02M,05S".
        m = time / 60;
        s = time % 60;
        h = m / 60;
        m = m % 60;
        return AddZero(h) + "H," + AddZero(m) + "M," + AddZero(s) + "S";
    }

    public string AddZero(int num)
    {
        // Pads only 0 through 9. Values of 10 or more and negative values are returned unchanged.
        if (num >= 0 && num <= 9)
        {
            return "0" + num;
        }
        return num.ToString();
    }

    public void JudgeLimit()
    {
		// Unity object truthiness is used here, so a missing or destroyed Shop skips these calls.
		if(Shop.Current)
		{
			Shop.Current.EnterShop();
			OnSale.Current.CountDowm();
		}

		if (!FirstClickOnsale)
		{
			Sale.GetComponent<UISprite>().atlas = LuckyResourcesPool.Instance.Flow_UIGen;
		}
		else
		{
			Sale.GetComponent<UISprite>().atlas = LuckyResourcesPool.Instance.UIGen[6];
		}
    }

    public void SetLimitTime(int salenum, int one = 0, int two = 0)
    {
        SaleCountDown.Value = "--H,--M,--S";
        // Case 1 shows fixed text, case 2 shows one, and case 3 shows the smaller of one and two.
        // Any other value keeps the placeholder. For example, one=100 and two=50 shows
        // "00H,00M,50S".
        switch (salenum)
        {
            case 1:
                SaleCountDown.Value = "Up To 75% Off";
                break;
            case 2:
                SaleCountDown.Value = GetTime(one);
                break;
            case 3:
                if (one > two)
                    SaleCountDown.Value = GetTime(two);
                else
                    SaleCountDown.Value = GetTime(one);
                break;
        }
		var d = ActiveStore.ASModel<GameData>.Repository.Where(e => e.UID == 0).First();
		// If neither limit show time has been set, the placeholder replaces whatever the switch
		// wrote.
		if(d.SecondLimitShowTime == default(System.DateTime) && d.ThirdLimitShowTime == default(System.DateTime))
		{
			SaleCountDown.Value = "--H,--M,--S";
			return;
		}
    }

    public void EnterMainPageAnim()
    {
        // This runs only when an AnimationContext exists and the view is enabled. On enable it can
        // run twice: once directly and once after WaitSetRed's delay.
        if (AnimationContext.Instance != null && Enabled)
        {
            BallMove();
            AnimationContext.Instance.StartAnim12(StartBtm);
            AnimationContext.Instance.StartAnim13(Sale, SlotRoll);
            AnimationContext.Instance.StartAnim14(MoreGameBtm, ProfileBtm2);
            AnimationContext.Instance.StartAnim15(ProfileBtm1);
        }
    }

    public void BallMove()
    {
        AnimationContext.Instance.StartAnim11(StartBall, StartShadow);
    }
}
