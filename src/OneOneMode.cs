/*
 * Shows five 1v1 modes as a swipeable carousel built from two panels that take turns. Parallel
 * arrays indexed by CurrentMode (0 to 4) hold the name, icon, scene, prize, fee, background and
 * rule texts. SetContent fills whichever panel IsMode marks and then flips IsMode. NextMode and
 * PreMode move the incoming panel to the side before Anim slides both by one unit, so even modes
 * sit in the first panel and odd modes in the second. StartSolo and StartShoot check the
 * connection and the fee before asking for a match and record the game type. SavePreMode and
 * JumpToPreMode bring back the last mode after init resets it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UReact;
using System;
using UReact.Views;

/// <summary>
/// 1v1模式管理类
/// 
/// 功能：模式显示  游戏选择              
///       金币模式选择  购买现金检测  币值显示
///       生成比赛信息                          
/// </summary>

public class OneOneMode : View 
{
    /// <summary>
    /// Assigned in Initialize, and used elsewhere to reach this view.
    /// </summary>
    public static OneOneMode Current;

    public ViewAction Press;         //选择

    public ViewAction Drag;

    public Group Mode_one;           //模式外框1
    public Group Mode_two;           //模式外框2
    public Group First_Main;
    public Image First_info;
    public Group Second_Main;
    public Image Second_info;
    public Label First_First_Des;
    public Label First_Second_Des;
    public Label Second_First_Des;
    public Label Second_Second_Des;

    //模式数量
    private int ModeCount = 5;

    //模式名字
    private string[] ModeName = new string[]{ "RUCKER PARK","VENICE BEACH",
                                              "NYC ROOFTOP","DUBROVNIK FORT",
                                              "NYC ROOFTOP"};

    //模式Icon图标
    private string[] ModeIcon = new string[]{ "park","beach",
                                              "roof","fort",
                                              "roof"};
    //游戏模式的场景
    public string[] ModeScene = new string[] { "park", "beach", 
                                              "roof", "fort",
                                              "roof" };

    //模式奖励奖品
    private int[] ModePrize = new int[]{ 1000, 4000, 10000, 20000, 40000};

    //模式奖励费用
    private int[] ModeFee = new int[] {500,2000,5000,10000,20000};

    //模式规则1
    private string[] RuleOne = new string[]{ "Player who scores the most points in 45 seconds wins.",
                                             "Player who scores the most points in 45 seconds wins.",
                                             "Player who scores the most points in 60 seconds wins.",
                                             "Player who scores the most points in 60 seconds wins.",
                                             "Player who scores the most points in 60 seconds wins."
                                            };
    //模式规则2
    private string[] RuleTwo = new string[]{ "First player to score 12 points wins.",
                                             "First player to score 12 points wins.",
                                             "First player to score 14 points wins.",
                                             "First player to score 14 points wins.",
                                             "First player to score 16 points wins."
                                            };
    public Label First_Prize;
    public Label First_Prize_Name;
    public Label First_Mode_Name;
    public Label First_Free;
    public Label First_Fee_Name;
    public Image First_Prize_Coin;
    public Image First_Free_Coin;
    //绑定的数据
    public _string First_name;

    /// <summary>
    /// These bound values are written only by SetContent, the First_ set for the first panel and
    /// the Second_ set for the second.
    /// </summary>
    public _string First_icon;

    public _int First_Pri;

    public _int First_fee;

    public _string First_Modebg;

    public _string Second_name;

    public _string Second_icon;

    public _int Second_Pri;

    public _int Second_fee;

    public _string Second_Modebg;


    //模式背景
    private string[] Modebg = new string[] { "frame_bg4", "frame_bg4", "frame_bg4", "frame_bg4", "frame_bg4" };

    //属性
    private int CurrentMode;

    /// <summary>
    /// Written by SavePreMode and read back by JumpToPreMode.
    /// </summary>
    private int PREMode;

    /// <summary>
    /// Because init resets CurrentMode to 0 on every enable, this flag makes OnViewEnabled restore
    /// PREMode afterwards.
    /// </summary>
    private bool NeedJump;

    //当前是否第一个外框在显示
    private bool IsMode = true;

    //设置显示点
    public Image OneOnePoint1;

    public Image OneOnePoint2;

    public Image OneOnePoint3;

    public Image OneOnePoint4;

    public Image OneOnePoint5;

    /// <summary>
    /// Looked up again by child path in every init. SetContent sets its sprite directly when it
    /// fills the second panel.
    /// </summary>
    public UISprite secondIcon;

    //是否滑动
    private bool have_Moved;


    //设置创建比赛
    private string ShootOrSolo;

    //模式点的列表
    private List<Image> ModePoints;

    #region 通用

    public override void SetDefaultValues()
    {

        base.SetDefaultValues();

        // Resets the carousel to mode 0 and makes sure both main faces are shown.
        init();

        First_Main.Activate();

        Second_Main.Activate();
    }

    public override void Initialize()
    {
        base.Initialize();
        Current = this;
    }

    public override void OnViewEnabled()
    {
        base.OnViewEnabled();

        // init must run first, because it puts the carousel back to mode 0. JumpToPreMode then
        // replaces that with the saved mode.
        init();

        Skynet.From<UIService>().To<PlayerService>("MainPlayer", s => s.Hide());
        if (NeedJump) 
        {
            JumpToPreMode();
        }
    }

    #endregion

    #region Function

    /// <summary>
    /// 获取小模式标记
    /// </summary>
    /// <returns></returns>
    private List<Image> getModePoints()
    {
        if (ModePoints == null)
        {
            // Collects the public OneOnePoint fields by reflection and sorts them by name with the
            // 11-character prefix removed, so "OneOnePoint3" sorts as "3". This is string order,
            // which matches number order only for single-digit suffixes. The list is built once
            // and then cached.
            ModePoints = GetType()
            .GetFields(BindingFlags.Public | BindingFlags.Instance)
            .Where(e => e.Name.Contains("OneOnePoint"))
            .OrderBy(e => e.Name.Remove(0, 11))
            .Select(e => e.GetValue(this) as Image).ToList();
        }
        return ModePoints;
    }

    //初始化
    public void init() {
        // Mode 0 goes in the first panel at offset 0, with the second panel waiting at offset 1.
        // SetContent fills the first panel and flips IsMode, so the next fill goes to the second.
        CurrentMode = 0;
        IsMode = true;
        Mode_one.GetComponent<UIAnchor>().relativeOffset.x = 0;
        Mode_two.GetComponent<UIAnchor>().relativeOffset.x = 1;

        SetOneOneModePoint(CurrentMode);

        OpenOnce();
        CloseOnce();
        SetContent();

        First_info.Deactivate();
        Second_info.Deactivate();

        // Throws if the child path is not found, since GetComponent would then be called on null.
        secondIcon = transform.FindChild("Mode_two/Image/Second_Main/Image").GetComponent<UISprite>();
    }

    //显示info页
    public void ShowInfo(View v) {
        // Chooses the panel by the sender's name. Any other name is ignored.
        switch (v.name) { 
            case "ShowOne":
                First_Main.Deactivate();
                First_info.Activate();
                break;
            case "ShowTwo":
                Second_Main.Deactivate();
                Second_info.Activate();
                break;
        }  
    }

    //关闭info
    public void CloseInfo(View v)
    {
        switch (v.name) 
        {
            case "CloseOne":
                First_info.Deactivate();
                First_Main.Activate();
                break;
            case "CloseTwo":
                Second_info.Deactivate();
                Second_Main.Activate();
                break;
        }
        
    }

    //转换下一个模式
    public void NextMode() 
    {
        // Ignored while a slide is running or when already on the last mode (index 4).
        if (playing)
        {
            return;
        }

        if (CurrentMode >= ModeCount - 1)
        {
            return;
        }

        MusicManager.Instance.ClickButton();
        CurrentMode ++;

        SetOneOneModePoint(CurrentMode);

        // Places the incoming panel one unit to the right. For example, going from 0 to 1 puts
        // Mode_two at 1. SetContent fills it with mode 1, and Anim(-1) slides Mode_one to -1 and
        // Mode_two to 0.
        if (CurrentMode % 2 == 1) 
        {
            
            Mode_one.GetComponent<UIAnchor>().relativeOffset.x = 0;
            Mode_two.GetComponent<UIAnchor>().relativeOffset.x = 1;
        }
        else 
        {
            
            Mode_two.GetComponent<UIAnchor>().relativeOffset.x = 0;
            Mode_one.GetComponent<UIAnchor>().relativeOffset.x = 1;
        }

        SetContent();

        // StartCoroutine runs Anim up to its first yield before returning, so playing is already
        // true when the next input arrives.
        StartCoroutine(Anim(-1f));

        SetToInit();

    }

    public void PreMode() 
    {
        if (playing)
        {
            return;
        }

        if (CurrentMode <= 0)
        {
            return;
        }

        MusicManager.Instance.ClickButton();
        CurrentMode--;

        SetOneOneModePoint(CurrentMode);

        // Places the incoming panel one unit to the left. Anim(+1) then slides it to 0 while the
        // other panel moves to 1.
        if (CurrentMode % 2 == 1)
        {
            Mode_one.GetComponent<UIAnchor>().relativeOffset.x = 0;
            Mode_two.GetComponent<UIAnchor>().relativeOffset.x = -1;
        }
        else 
        {
            Mode_two.GetComponent<UIAnchor>().relativeOffset.x = 0;
            Mode_one.GetComponent<UIAnchor>().relativeOffset.x = -1;
        }

        SetContent();

        StartCoroutine(Anim(1f));

        SetToInit();
    }

    bool playing = false;

    /// <summary>
    /// Starts from the current offsets and follows the shared mode-offset curve. Because t grows by
    /// three times the frame time, a slide lasts about a third of a second. Each panel then snaps
    /// to exactly its start plus ex, whatever value the curve ends on.
    /// </summary>
    IEnumerator Anim(float ex) 
    {
        if (playing)
        {
            yield break;
        }

        playing = true;

        float mode_one_pos = Mode_one.GetComponent<UIAnchor>().relativeOffset.x;
        float mode_two_pos = Mode_two.GetComponent<UIAnchor>().relativeOffset.x;
        float t = 0;
        OpenOnce();
        //动画
        while (t < 1)
        {
            t += Time.deltaTime * 3;

            Mode_one.GetComponent<UIAnchor>().relativeOffset.x = mode_one_pos + PlayerStaticData.Instance.GetModeOffset.Evaluate(t) * ex;
            Mode_two.GetComponent<UIAnchor>().relativeOffset.x = mode_two_pos + PlayerStaticData.Instance.GetModeOffset.Evaluate(t) * ex;

            yield return null;
        }

        Mode_one.GetComponent<UIAnchor>().relativeOffset.x = mode_one_pos + ex;
        Mode_two.GetComponent<UIAnchor>().relativeOffset.x = mode_two_pos + ex;
        CloseOnce();

        playing = false;
    }

    //开始切换
    public void OpenOnce() { 
        Mode_one.SetRunOnlyOnce(false);
        Mode_two.SetRunOnlyOnce(false);
    }
    //关闭切换
    public void CloseOnce() {
        Mode_one.SetRunOnlyOnce(true);
        Mode_two.SetRunOnlyOnce(true);
    }

    //回归原初始
    public void SetToInit() {
        First_info.Deactivate();
        First_Main.Activate();
        Second_info.Deactivate();
        Second_Main.Activate();
    }

    public void SetContent() {
        // Every array is read at CurrentMode, so each needs an entry for indices 0 to 4. For
        // example, index 2 gives fee 5000 and prize 10000. Because IsMode flips on every call,
        // calls must alternate with panel moves, or the wrong panel is filled.
        if (IsMode)
        {
            First_name.Value = ModeName[CurrentMode];
            First_icon.Value = ModeIcon[CurrentMode];
            First_Pri.Value = ModePrize[CurrentMode];
            First_fee.Value = ModeFee[CurrentMode];
            First_Modebg.Value = Modebg[CurrentMode];

            First_First_Des.GetComponent<UILabel>().text = RuleOne[CurrentMode];
            First_Second_Des.GetComponent<UILabel>().text = RuleTwo[CurrentMode];
        }
        else 
        {
            Second_name.Value = ModeName[CurrentMode];
            Second_icon.Value = ModeIcon[CurrentMode];

            secondIcon.spriteName = Second_icon.Value;

            Second_Pri.Value = ModePrize[CurrentMode];
            Second_fee.Value = ModeFee[CurrentMode];
            Second_Modebg.Value = Modebg[CurrentMode];

            Second_First_Des.GetComponent<UILabel>().text = RuleOne[CurrentMode];
            Second_Second_Des.GetComponent<UILabel>().text = RuleTwo[CurrentMode];
        }

        IsMode = !IsMode;
    }

    public void StartSolo() {

        MusicManager.Instance.ClickButton();

        // A match is requested only when connected and the stored coin covers the fee. For
        // example, index 1 needs at least 2000 and sends Match(true, 2), a 1-based mode number.
        // The fee is not taken here; UseMoneyToMatch deducts it.
        if (Skynet.ServiceRef<GameNetService>().GameServerConnected)
        {
            int m = ModeFee[CurrentMode];

            if (Head.currentUserInfo.coin >= m) 
            {
                Skynet.From<UIService>().To<GameContextService>(s => s.Match(true, CurrentMode + 1));
                
                FlurryLogger.Instance.Gold_Spent("Game", m.ToString());
                FlurryLogger.Instance.Btn_Mode("1v1_" + m);

                // Recorded only after the match request is sent. Until one of the start methods
                // runs it is null, so getType returns just "_" plus the fee.
                ShootOrSolo = "1v1";
            }
            else 
            {
                ViewSwitcher.GetSwitcher("Change").Show("NoMoneyWindow");
                NoMoneyWindow.Current.NoCoins();
            }
        }
        else
        {
            SelfUIManager.Instance.ShowNoNet();
        }
    }

    public void StartShoot()
    {
        MusicManager.Instance.ClickButton();

        // Same checks as StartSolo. It passes false to Match and records "shoot", which makes
        // getType return values such as "shoot_500".
        if (Skynet.ServiceRef<GameNetService>().GameServerConnected)
        {
            int m = ModeFee[CurrentMode];

            if (Head.currentUserInfo.coin >= m)
            {
                Skynet.From<UIService>().To<GameContextService>(s => s.Match(false, CurrentMode + 1));
                
                FlurryLogger.Instance.Gold_Spent("Game", m.ToString());
                FlurryLogger.Instance.Btn_Mode("shoot_" + m);

                ShootOrSolo = "shoot";
            }
            else
            {
                ViewSwitcher.GetSwitcher("Change").Show("NoMoneyWindow");
                NoMoneyWindow.Current.NoCoins();
            }
        }
        else
        {
            SelfUIManager.Instance.ShowNoNet();
        }
    }

    //获取当前选择模式
    public int GetCurrentMode() {
        // Returns the prize amount for the selected mode, not its index. For example, index 1
        // gives 4000. getMode returns the index itself.
        return ModePrize[CurrentMode];
    }

    //获取当前类型
    public string getType() 
    {
        return ShootOrSolo + "_" + ModeFee[CurrentMode].ToString();
    }

    public string getScene()
    {
        return ModeScene[CurrentMode];
    }

    public int getMode()
    {
        return CurrentMode;
    }

    public string GetGameType()
    {
        return ShootOrSolo;
    }

    //消费钞票
    public void UseMoneyToMatch() 
    {
        int money = ModeFee[CurrentMode];

        // Deducts the current mode's fee. The callback ignores the result state.
        Skynet.From<UIService>().To<GameContextService>(s => s.Purchase("coin", money, state => { }));

    }

    //保存退出时候的位置
    public void SavePreMode() 
    {
        // Only sets the saved index and the flag. The restore happens on the next OnViewEnabled.
        PREMode = CurrentMode;
        NeedJump = true;
    }

    //跳转到退出时的位置
    public void JumpToPreMode()
    {
        CurrentMode = PREMode;
        // Uses the same parity rule as sliding: even modes show in the first panel and odd modes
        // in the second. IsMode is set so that SetContent fills the panel now at offset 0.
        if (CurrentMode % 2 == 0)
        {
            Mode_one.GetComponent<UIAnchor>().relativeOffset.x = 0;
            Mode_two.GetComponent<UIAnchor>().relativeOffset.x = 1;
            IsMode = true;
        }
        else
        {
            Mode_two.GetComponent<UIAnchor>().relativeOffset.x = 0;
            Mode_one.GetComponent<UIAnchor>().relativeOffset.x = -1;
            IsMode = false;
        }

        SetOneOneModePoint(CurrentMode);

        OpenOnce();
        CloseOnce();

        SetContent();

        NeedJump = false;
    }

    /// <summary>
    /// 1V1 点
    /// </summary>
    /// <param name="mode"></param>
    public void SetOneOneModePoint(int mode)
    {
        // The list is filled here first because ModePoints can still be null on the first call.
        // The selected point is 1.2 times larger (0.024 against 0.02) and orange. All other points
        // are white at 70% alpha. An index outside the list leaves every point small.
        getModePoints();
        for (int i = 0; i < ModePoints.Count; i++)
        {
            if (mode == i)
            {
                //设置大点
                ModePoints[i].GetComponent<UIStretch>().relativeSize = Vector2.one * 0.02f * 1.2f;
                //设置橙色
                ModePoints[i].Color = new Color(1, 0.85f, 0, 1);
                ModePoints[i].GetComponent<UIWidget>().color = new Color(1, 0.85f, 0, 1);

            }
            else
            {
                //设置小点
                ModePoints[i].GetComponent<UIStretch>().relativeSize = Vector2.one * 0.02f;
                //设置白色
                ModePoints[i].Color = new Color(1, 1, 1, 0.7f);
                ModePoints[i].GetComponent<UIWidget>().color = new Color(1, 1, 1, 0.7f);
            }
            // Turned back on for every point on each call, so each new relative size takes effect.
            ModePoints[i].GetComponent<UIStretch>().enabled = true;
        }
        

    }

    #endregion

    /// <summary>
    /// 開始滑動
    /// </summary>
    public void StartMove() 
    {
        // Call this at the start of each drag. It lets the next Moving call fire once more, with a
        // fresh total.
        have_Moved = false;
        sum = 0;
    }

    float sum;
    //滑動
    public void Moving(Vector2ActionData data) 
    {
        if (have_Moved) 
        {
            return;
        }

        // Sums horizontal movement until it passes ±150. For example, deltas of -60, -50 and -45
        // add up to -155, which goes to the next mode, while a rightward total above 150 goes
        // back. have_Moved allows one switch per drag, even when the switch was ignored because a
        // slide was playing.
        sum += data.delta.x;
        if (sum < -150)
        {
            NextMode();
            have_Moved = true;
        }
        else if (sum > 150)
        {
            PreMode();
            have_Moved = true;
        }
    }
}
