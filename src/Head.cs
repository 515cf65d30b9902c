/*
 * Drives the top header bar: coin and diamond counters, the page title, the settings/wireless
 * group and a wireless signal icon. The last enabled instance is kept in the static Current, and
 * the last server user info in the static currentUserInfo, so other views and later re-enables can
 * reach both. Shop shortcuts open the shop at once when server time is known. Otherwise they show
 * a wait screen, request the time, set Gate_ToGoShop and queue delegates in GoGoGo and GoGo, which
 * LateUpdate runs when the time arrives or after about five seconds. The Add methods ask the game
 * context service to credit currency and, on success, update the counters instantly, animate them
 * now, or hand the animation to Lottery to run later.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq;
using UReact;

/// <summary>
/// 头部功能
/// 
/// 提供数据： Cash GOLD
/// 
/// 方法： 设置卡币  设置金币
///        添加卡币  添加金币
///        出现  消失
///        设置名字
/// </summary>
class Head : View
{
    /// <summary>
    /// Assigned in both Initialize and OnViewEnabled, so it points at whichever header was set up
    /// or enabled last.
    /// </summary>
    public static Head Current = null;

    /// <summary>
    /// 卡币
    /// </summary>
    public _int cash;

    /// <summary>
    /// 金币
    /// </summary>
    public _int gold;

    /// <summary>
    /// 无线块
    /// </summary>
    public Image Wireless;
    /// <summary>
    /// 设置与无线
    /// </summary>
    public Group SetAndWire;
    /// <summary>
    /// 标题
    /// </summary>
    public    Label PageTitle;
    /// <summary>
    /// 名称
    /// </summary>
    public    _string PageName;
 

    /// <summary>
    /// 服务器发来的用户信息
    /// </summary>
    public static UserInfo currentUserInfo;

    /// <summary>
    /// Multicast delegate filled with += by DiamondClick and GoldClick. Each += adds another target
    /// until LateUpdate invokes it and sets it back to null.
    /// </summary>
    public GoMarket GoGoGo;

    /// <summary>
    /// Queued the same way as GoGoGo. It receives the bool that tells the shop which position to
    /// use, and LateUpdate always passes true.
    /// </summary>
    public GoMarket2 GoGo;

    //是否有跳转商店的请求
    private bool Gate_ToGoShop;

    //延迟跳转所用的倒计数
    private float CountDown;

    public override void OnViewEnabled()
    {
        Current = this;
        base.OnViewEnabled();

        // Reapplies the last server data so the counters are current after the view is re-enabled.
        // The field is null until the first _UserInfoUpdate, and then the counters keep their
        // bound values.
        if (currentUserInfo != null) 
        {
            _UserInfoUpdate(currentUserInfo);
        }
        PageName.Value = "Home";
        PageTitle.Deactivate();
    }

    public override void Initialize()
    {
        Current = this;
        base.Initialize();
        PageName.Value = "Home";
        PageTitle.Deactivate();
    }

    /// <summary>
    /// 后修间隔
    /// </summary>
    public override void LateUpdate()
    {
        base.LateUpdate();
        // CountDown is reset to 0 by each deferred shop click and grows by frame time. The first
        // branch therefore covers a window of about five seconds, roughly 300 frames at 60 fps.
        // After that, CountDown stops growing just above 5 until the next click.
        if (CountDown <= 5)
        {
            CountDown += Time.deltaTime;
            // Runs the queued shop opening as soon as the server time flag turns true while a
            // request is pending. If nothing is queued, it only drops the request and hides the
            // wait screen.
            if (UnityConnectJava.HaveGetServerTime && Gate_ToGoShop)
            {
                if (GoGoGo != null&&GoGo!=null)
                {
                    GoGoGo();
                    GoGo(true);
                    GoGoGo = null;
                    GoGo = null;
                    Gate_ToGoShop = false;
                    SelfUIManager.Instance.HideWait();
                }
                else
                {
                    Gate_ToGoShop = false;
                    SelfUIManager.Instance.HideWait();
                }
            }
        }
        else 
        {
            // The window has run out and the request is still pending: the shop is opened anyway.
            // Clearing the time flag sends the next click down the deferred path again, so it
            // requests the time afresh.
            if (Gate_ToGoShop)
            {
                Gate_ToGoShop = false;
                UnityConnectJava.HaveGetServerTime = false;
                if (GoGoGo != null)
                {
                    GoGoGo();
                    GoGo(true);
                    GoGoGo = null;
                    GoGo = null;
                }
                SelfUIManager.Instance.HideWait();
            }
        }
    }

    /// <summary>
    ///用户信息更新
    /// </summary>
    /// <param name="ui"></param>
    public void _UserInfoUpdate(UserInfo ui) {
        // Storing the info statically lets OnViewEnabled reapply it. It also gives the Add
        // methods' fallback branch a base value.
        currentUserInfo = ui;
        SetCash(ui.diamond);
        SetGold(ui.coin);
    }

    public override void SetDefaultValues()
    {
        base.SetDefaultValues();
    }

    #region 功能

    public void SetCash(int cash)
    {
        this.cash.Value = cash;
    }

    public void SetGold(int gold)
    {
        this.gold.Value = gold;
    }

    /// <summary>
    /// Acts only when the bottom bar exists, is enabled and accepts touches. On DailySlot or
    /// Boosters the bottom bar is shown first (DailySlot also runs DeAcLucky) before the shop is
    /// opened.
    /// </summary>
    public void ToAddDiamond() 
    {
        if (Tail.Current && Tail.Current.Enabled && Tail.Current.Can_Touch)
        {
            //手表在该页面需要回归原位
            if (ViewSwitcher.GetSwitcher("Change").CurrentViewId == "DailySlot")
            {
                DailySlot.Current.DeAcLucky();
                Tail.Current.show();
            }
            else if(ViewSwitcher.GetSwitcher("Change").CurrentViewId == "Boosters")
            {
                Tail.Current.show();
            }
            DiamondClick();
        }
    }

    public void DiamondClick() 
    {
        
        //如果取得系统时间认为成功 ，没取得系统时间在条用自定义商店协程
        if (UnityConnectJava.HaveGetServerTime)
        {
            // Page 4 is treated as the shop already being open, so only the diamond position is
            // set, with false. Otherwise the shop is opened and then positioned with true.
            if (Tail.Current.Page != 4)
            {
                Tail.Current.doShop();
                Shop.Current.DimondPos(true);
            }
            else
            {
                Shop.Current.DimondPos(false);
            }
        }
        else 
        {
            if (Tail.Current.Page != 4)
            {
                // No server time yet. The wait screen is shown and the time is requested. The same
                // two calls the direct path makes are queued, and LateUpdate polls for them.
                SelfUIManager.Instance.WaitToDo();
                UnityConnectJava.Instance.GetTime();
                Gate_ToGoShop = true;
                CountDown = 0;
                GoGoGo += Tail.Current.doShop;
                GoGo += Shop.Current.DimondPos;
            }
            else
            {
                Shop.Current.DimondPos(false);
            }
        }
        
    }

    /// <summary>
    /// Mirrors ToAddDiamond with the same touch guard and page handling, then goes to the gold
    /// section of the shop.
    /// </summary>
    public void ToAddGold() 
    {

        if (Tail.Current && Tail.Current.Enabled && Tail.Current.Can_Touch)
        {
            if (ViewSwitcher.GetSwitcher("Change").CurrentViewId == "DailySlot")
            {
                DailySlot.Current.DeAcLucky();
                Tail.Current.show();
            }
            else if (ViewSwitcher.GetSwitcher("Change").CurrentViewId == "Boosters")
            {
                Tail.Current.show();
            }
            GoldClick();
        }

    }

    /// <summary>
    /// Same flow as DiamondClick, but it targets GoldPos. Page 4 again only repositions, with
    /// false.
    /// </summary>
    public void GoldClick()
    {
        //如果取得系统时间认为成功 ，没取得系统时间在条用自定义商店协程
        if (UnityConnectJava.HaveGetServerTime)
        {
            if (Tail.Current.Page != 4)
            {
                Tail.Current.doShop();
                Shop.Current.GoldPos(true);

            }
            else
            {
                Shop.Current.GoldPos(false);
            }
        }
        else 
        {
            if (Tail.Current.Page != 4)
            {
                SelfUIManager.Instance.WaitToDo();
                UnityConnectJava.Instance.GetTime();
                Gate_ToGoShop = true;
                CountDown = 0;
                GoGoGo += Tail.Current.doShop;
                GoGo += Shop.Current.GoldPos;
            }
            else
            {
                Shop.Current.GoldPos(false);
            }
        }
    }

    public void AddGold(int val,int dirShow,string skuid) 
    {
        // dirShow picks how the counter changes after the service reports success. With 1 it
        // animates now from the stored user's coin. With 2 the same animation is handed to
        // Lottery.SaveAction to run later. Any other value sets the count to currentUserInfo.coin
        // + val at once. The sound plays on every success, and nothing happens on failure.
        Skynet.From<UIService>().To<GameContextService>(s => s.AddCurrency("coin", val, skuid, state => { 
            if(state)
            {
                // First on the repository query throws if no stored user has UID 0.
                UserInfo user = ActiveStore.ASModel<UserInfo>.Repository.Where(e => e.UID == 0).First();
                if (dirShow == 1)
                {
                    StartCoroutine(MoneyScroll(user.coin,val,gold));
                }
                else if (dirShow == 2)
                {
                    Lottery.Current.SaveAction(() => 
                    {
                        StartShowMoney(user.coin, val, gold);
                    });
                }
                else
                {
                    SetGold(currentUserInfo.coin + val);
                }
                MusicManager.Instance.PlaySound("coin");
            }
        }));
    }

    public void AddDimond(int val, int dirShow, string skuid) 
    {
        // Same three dirShow paths as AddGold, applied to the diamond balance and the cash
        // counter.
        Skynet.From<UIService>().To<GameContextService>(s => s.AddCurrency("diamond", val, skuid, state => 
        {
            if (state)
            {
                UserInfo user = ActiveStore.ASModel<UserInfo>.Repository.Where(e => e.UID == 0).First();
                if (dirShow == 1)
                {
                    StartCoroutine(MoneyScroll(user.diamond,val,cash));
                }
                else if (dirShow == 2)
                {
                    Lottery.Current.SaveAction(() =>
                    {
                        StartShowMoney(user.diamond, val, cash);
                    });
                }
                else
                {
                    SetCash(currentUserInfo.diamond + val);
                }
                MusicManager.Instance.PlaySound("coin");
            }
        }));
    }

    public void AddCoinAndDiamond(int coin,int dimond,int dirShow, string skuid) 
    {
        // One AddOffer request credits both currencies. On success both counters take the same
        // dirShow path, so with 1 the two scrolls animate side by side.
        Skynet.From<UIService>().To<GameContextService>(s => s.AddOffer("diamond", dimond,"coin",coin,skuid, state => 
        {
            if (state)
            {
                UserInfo user = ActiveStore.ASModel<UserInfo>.Repository.Where(e => e.UID == 0).First();
                if (dirShow == 1)
                {
                    StartCoroutine(MoneyScroll(user.diamond, dimond, cash));
                    StartCoroutine(MoneyScroll(user.coin, coin, gold));
                }
                else if (dirShow == 2)
                {
                    Lottery.Current.SaveAction(() =>
                    {
                        StartShowMoney(user.diamond, dimond, cash);
                        StartShowMoney(user.coin, coin, gold);
                    });
                }
                else
                {
                    SetCash(currentUserInfo.diamond + dimond);
                    SetGold(currentUserInfo.coin + coin);
                }
                
                MusicManager.Instance.PlaySound("coin");
            }
        }));
    }

    
    /// <summary>
    /// 出现
    /// </summary>
    public void show() 
    {
        AnimationContext.Instance.StartAnim5(this);
        
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    public void hide()
    {
        AnimationContext.Instance.StartAnim6(this);
    }
    /// <summary>
    /// 其他方向来的值浮动动画
    /// </summary>
    /// <param name="init_money"></param>
    /// <param name="add_money"></param>
    /// <param name="money"></param>
    public void StartShowMoney(int init_money,int add_money,_int money) 
    {
        StartCoroutine(MoneyScroll(init_money,add_money,money));
    }

    /// <summary>
    /// Moves the bound value from init_money toward init_money + add_money in steps of 0.02 per
    /// frame. That takes about 51 frames, whatever the frame rate. For example, init 100 and add 50
    /// shows 125 at t = 0.5. A negative add counts down. The final assignment lands exactly on the
    /// target after the float steps.
    /// </summary>
    public IEnumerator MoneyScroll(int init_money,int add_money,_int money) 
    {
        int target_money = init_money + add_money;

        float t = 0;
        while (t <= 1)
        {
            money.Value = Mathf.FloorToInt(Mathf.Lerp(init_money, target_money, t));
            
            t += 0.02f;
            yield return null;
        }

        money.Value = target_money;
    }

    #endregion   

    /// <summary>
    /// 请求设置
    /// </summary>
    public void Setting() 
    {
        // Uses the same touch guard as the shop shortcuts, so settings cannot open while the
        // bottom bar ignores touches.
        if (Tail.Current && Tail.Current.Enabled && Tail.Current.Can_Touch)
        {
            MusicManager.Instance.ClickButton();

            //展示界面
            ViewSwitcher.GetSwitcher("Change").Show("Settings");

            Settings.Current.StartShow();
        }
        
    }

    #region 页面设置
    /// <summary>
    /// "Home" shows the settings/wireless group and hides the title. The five listed pages do the
    /// reverse and show the uppercased name, e.g. "Shop" becomes "SHOP". Any other name leaves the
    /// header unchanged.
    /// </summary>
    public void SetPageName(string name) {
        switch (name) { 
            case "Home":
                SetAndWire.Activate();
                PageTitle.Deactivate();
                break;
            case "Career":
            case "Mission":
            case "Clothes":
            case "Shop":
            case "spin":
                SetAndWire.Deactivate();
                PageTitle.Activate();
                PageName.Value = name.ToUpper();
                break;

        }
    }
    #endregion

    #region 无线
    /// <summary>
    /// Bands are checked in order. Zero or less gives white and empty. Up to 0.3 gives green and
    /// full. Up to 0.6 gives yellow at 0.6. Above that gives red at 0.3. For example, 0.45 falls in
    /// the yellow band, so the fill shown goes down as amount goes up.
    /// </summary>
    public void SetWireless(float amount) 
    {
        if (amount <= 0)
        {
            Wireless.GetComponent<UIWidget>().color = Color.white;
            Wireless.GetComponent<UISprite>().fillAmount = 0;
        }
        else if (amount <= 0.3f)
        {
            Wireless.GetComponent<UIWidget>().color = new Color(0.117f, 0.957f, 0.125f);
            Wireless.GetComponent<UISprite>().fillAmount = 1;
        }
        else if (amount <= 0.6f)
        {
            Wireless.GetComponent<UIWidget>().color = Color.yellow;
            Wireless.GetComponent<UISprite>().fillAmount = 0.6f;
        }
        else 
        {
            Wireless.GetComponent<UIWidget>().color = Color.red;
            Wireless.GetComponent<UISprite>().fillAmount = 0.3f;
        }
    }
    #endregion
}
