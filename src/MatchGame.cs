/*
 * Runs a matchmaking screen. On enable it resets the view, fills five opponent slots with
 * placeholder names and nations, and starts a timer and a looping name roll that advance each
 * LateUpdate. The player's name, nation and cups arrive later through a UIService callback, and
 * the stake is split evenly from the current one-on-one mode. After _MatchSuccess, the roll slows
 * down, writes the opponent into one slot and stops when that slot reaches zero, while the coin
 * animation merges both halves into the total. Reflection builds the group, name and nation lists
 * once, and these lists must line up by index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UReact;

public class MatchGame : View
{
    //==================匹配界面==================
    public UReact._string ID1;

    //========================part1========================
    public UReact._string ID2;
    public Image Cancal;
    public Label MatchingLabel;
    public Label CountdownLabel;


    //========================part2========================
    public UReact._string player1Nation; // 队伍1国家icon

    public UReact._int Shoot_1_value;

    public UReact._int Block_1_value;

    public UReact._int Steal_1_value;

    public UReact._int Player1Cup;
    public UReact._int Player1Cash;

    public Image ValueImage_1_1;
    public Image ValueImage_1_2;
    public Image ValueImage_1_3;

    //========================part3========================
    public UReact._int Shoot_2_value;

    public UReact._int Block_2_value;

    public UReact._int Steal_2_value;

    public UReact._int Player2Cup;
    public UReact._int Player2Cash;
    public Image ValueImage_2_1;
    public Image ValueImage_2_2;
    public Image ValueImage_2_3;
    //========================part4========================
    public UReact._int TotalCash;

    public UReact._string MatchTime;
    public UReact._string MatchDot;

    //========================part5========================
    public Group ID2Group1;
    public Group ID2Group2;
    public Group ID2Group3;
    public Group ID2Group4;
    public Group ID2Group5;

    public UReact._string ID2Name1;
    public UReact._string ID2Name2;
    public UReact._string ID2Name3;
    public UReact._string ID2Name4;
    public UReact._string ID2Name5;
    public UReact._string player2Nation1;
    public UReact._string player2Nation2;
    public UReact._string player2Nation3;
    public UReact._string player2Nation4;
    public UReact._string player2Nation5;
    /// <summary>
    /// Guards the one-time part of init, so the reflection lookups, slot spacing and start
    /// positions are captured only on the first enable.
    /// </summary>
    private bool Have_init = false;

    //========================part6========================

	string[] DefaultName = {"Peter","Johnm","LuoLi","Kitty","Cicic"};
	/// <summary>
	/// This array and DefaultName are copied by index into the slots, so each must have at least as
	/// many entries as its slot list, or setNameAndNation throws.
	/// </summary>
	string[] DefaultNation = {"UnitedStates","UnitedKingdom","France","Portugal","Australia"};

    List<Group> nameList;
    List<UReact._string> ID2Name = null;
    List<UReact._string> ID2Nation = null;
    bool StartMatch = false;
    float speed = 0f;
    float NameOffset = 0;
    /// <summary>
    /// Filled once by GetInitPos and restored by index by setInitPos on every enable, so it must
    /// stay parallel to nameList.
    /// </summary>
    public List<Vector3> InitPso = new List<Vector3>();


    //========================part7========================
    bool matchSuccess = false;
    /// <summary>
    /// Subtracted from speed for each group on every frame after a match; init resets it to 4, and
    /// it drops to 0 once speed is clamped at 150.
    /// </summary>
    float deceleration = 4;
    /// <summary>
    /// Once true, LateUpdate stops calling nameMatchAnim, which freezes the roll where StopRoll
    /// left it.
    /// </summary>
    bool Gate_Matched = false;
    bool IFindIt = false;
    /// <summary>
    /// Slot index that received the opponent's data; the roll stops when this slot's group comes
    /// back to zero.
    /// </summary>
    int FirstMatch = 0;
    /// <summary>
    /// Height of one slot, taken from the vertical gap between the first two name groups.
    /// </summary>
    float offset;
    public Image LeftCoin;
    public Image RightCoin;
    public Image TotalCoin;
    public Image shine;
    public Image AbilityPanel2;
    bool Isplaying;

    UserInfo Oppo;
    public float time = 0f;
    public static MatchGame Current;



    //==============================================匹配界面==============================================
    //==================part1=============================
    public override void Initialize()
    {
        base.Initialize();
        // Points the static Current at the latest initialized instance.
        Current = this;
        Player2Cup.Value = 0;
        TotalCash.Value = 1000;
    }
    public override void OnViewDisabled()
    {
        base.OnViewDisabled();
        // Clearing speed and StartMatch halts the timer and the roll while the view is hidden.
        speed = 0;
        StartMatch = false;
    }

    public override void OnViewEnabled()
    {
        CountdownLabel.Activate(false); ;
        MatchingLabel.Activate(false);

        time = 0f;
        // Runs before StartMatch is set, so the first LateUpdate sees restored positions and the
        // starting speed of 400.
        init();

        StartMatch = true;

        // The reply is asynchronous, so the player's fields can stay stale for a few frames after
        // the roll starts.
        Skynet.ServiceRef<UIService>("UIService").sendcb("GameContextService", "GetUserInfo",
               (objs) =>
               {
                   UserInfo Curren = objs[0] as UserInfo;
                   ID1.Value = Curren.name;
                   player1Nation.Value = Curren.nation;
                   Player1Cup.Value = Curren.cup;
               });
        
		// Example: a mode value of 1000 gives 500 to each side. A value of 1001 also gives 500
		// each by integer division, while the total still shows 1001.
		int	ModeCash = OneOneMode.Current.GetCurrentMode();
		Player1Cash.Value = ModeCash/2;
		Player2Cash.Value = ModeCash/2;
		TotalCash.Value = ModeCash;
        Player2Cup.Value = 0;
    }


    private void init()
    {
        if (!Have_init)
        {
            // getNameList must come first, because GetOffset and GetInitPos both index nameList.
            // GetInitPos appends, so it must not run twice.
            getNameList();
            getID2Nation();
            GetOffset();
            GetInitPos();
            Have_init = true;
        }

        // The coins, names and positions are reset on every enable, so a previous match's opponent
        // and final positions are cleared.
        SetInit();
        setNameAndNation();
        setInitPos();

        speed = 400f;
        Gate_Matched = false;
        matchSuccess = false;
        IFindIt = false;
        FirstMatch = 0;
        deceleration = 4;
    }

    private List<Group> getNameList()
    {
        if (nameList == null)
        {
            // Only public instance fields are scanned. That is why the private list fields ID2Name
            // and ID2Nation are not picked up by the name filters, and why player1Nation does not
            // match "player2Nation".
            nameList = GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)
                     .Where(e => e.Name.Contains("ID2Group"))
                     .Select(e => e.GetValue(this) as Group).ToList();
        }
        return nameList;

    }

    private List<UReact._string> getID2Name()
    {
        if (ID2Name == null)
        {
            ID2Name = GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)
                     .Where(e => e.Name.Contains("ID2Name"))
                     .Select(e => e.GetValue(this) as UReact._string).ToList();
        }
        return ID2Name;
    }

    private List<UReact._string> getID2Nation()
    {
        if (ID2Nation == null)
        {
            ID2Nation = GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)
                     .Where(e => e.Name.Contains("player2Nation"))
                     .Select(e => e.GetValue(this) as UReact._string).ToList();
        }
        return ID2Nation;
    }

    /// <summary>
    /// Appends rather than replacing, which is why init calls it only once.
    /// </summary>
    public void GetInitPos()
    {
        for (int i = 0; i < nameList.Count; i++)
        {
            InitPso.Add(nameList[i].transform.localPosition);
        }
    }
    public void setInitPos()
    {
        for (int i = 0; i < nameList.Count; i++)
        {
            nameList[i].transform.localPosition = InitPso[i];
        }
    }


    /// <summary>
    /// Setting matchSuccess switches nameMatchAnim to its slowing branch. The call also shows the
    /// opponent's ability bars and starts the coin merge.
    /// </summary>
    public void _MatchSuccess(UserInfo CurrentUserInfo, UserInfo CurrentOpponent)
    {
        Oppo = CurrentOpponent;

        MatchingLabel.Deactivate(false);
        CountdownLabel.Deactivate(false);
        Cancal.Deactivate(false);

        matchSuccess = true;

        Player1Cup.Value = CurrentUserInfo.cup;

        AcRemoteAbility(true);
        SetCurrentAddSlip(false, CurrentOpponent.shoot, CurrentOpponent.block, CurrentOpponent.steal);
        SetMoney();
    }

    public override void LateUpdate()
    {
        base.LateUpdate();
       
        if(!StartMatch)
        {
            return;
        }
        time += Time.deltaTime;
        // Whole seconds elapsed: 7 shows "00:07" and 42 shows "00:42".
        int subTime = (int)time;
        if (subTime < 10)
            MatchTime.Value = "00:0" + subTime.ToString();
        else if (subTime >= 10)
            MatchTime.Value = "00:" + subTime;



        // The dots cycle once per second: second 0 shows ".", second 1 shows "..", second 2 shows
        // "...", and second 3 shows "." again.
        if (subTime % 3 == 0)
            MatchDot.Value = ".";
        else if (subTime % 3 == 1)
            MatchDot.Value = "..";
        else
            MatchDot.Value = "...";
        if (!Gate_Matched)
        {
            nameMatchAnim();
        }
        
    }

    /// <summary>
    /// Sends the same CancelMatch message in the Matching and Normal states; in any other state the
    /// call does nothing.
    /// </summary>
    public void CancelMatch()
    {
        if (Skynet.ServiceRef<GameNetService>().gameNet.gameNetState == GameNetState.Matching)//取消匹配
        {
            MusicManager.Instance.ClickButton();
            
            Skynet.ServiceRef("UIService").send("GameContextService", "CancelMatch");

        }
        else if (Skynet.ServiceRef<GameNetService>().gameNet.gameNetState == GameNetState.Normal)
        {
            MusicManager.Instance.ClickButton();
            Skynet.ServiceRef("UIService").send("GameContextService", "CancelMatch");
        }
    }

    /// <summary>
    /// Moves every group up by speed × deltaTime. A group above 2 × offset also gets −5 × offset,
    /// which wraps it to the bottom so the five groups loop. Example: with offset 40, a group at y
    /// 85 is past 80, so it moves down by 200, to about −108 at 60 fps and speed 400.
    /// </summary>
    void nameMatchAnim()
    {
        Vector3 temp = new Vector3();
        if (!matchSuccess)
        {
            for (int i = 0; i < nameList.Count; i++)
            {
                if (nameList[i].transform.localPosition.y > offset * 2)
                {
                    NameOffset = -5 * offset;
                }
                else
                {
                    NameOffset = 0;
                }
                temp = nameList[i].transform.localPosition;
                temp.y += Time.deltaTime * speed + NameOffset;
                nameList[i].transform.localPosition = temp;
            }
        }
        else
        {
            for (int i = 0; i < nameList.Count; i++)
            {

                // A group counts as arriving when its y lies in (−offset, 0], because the
                // truncated ratio is then 0.
                if (nameList[i].transform.localPosition.y <= 0f)
                {
                    if ((int)(Mathf.Abs(nameList[i].transform.localPosition.y) / offset) == 0)
                    {
                        if (!IFindIt)
                        {
                            // Picks the slot two places ahead in the five-slot ring: i 0 gives 2,
                            // i 3 gives 0 and i 4 gives 1. This gives the roll time to bring the
                            // opponent into view.
                            int matchIndex = ((i + 2) > 4) ? (i - 3) : (i + 2);
                            ID2Name[matchIndex].Value = Oppo.name;
                            ID2Nation[matchIndex].Value = Oppo.nation;
                            Player2Cup.Value = Oppo.cup;
                            IFindIt = true;
                            FirstMatch = matchIndex;
                        }
                        else if (FirstMatch == i)
                        {
                            // The slot stops only once it is within 5 units of zero, so the jump
                            // that StopRoll makes to 0 stays small.
                            if (Mathf.Abs(nameList[i].transform.localPosition.y) <= 5)
                            {
                                speed = 0;
                                Gate_Matched = true;
                                IFindIt = false;
                                StopRoll(i);
                            }
                        }
                    }
                }
                if (nameList[i].transform.localPosition.y > offset * 2)
                {
                    NameOffset = -5 * offset;
                }
                else
                {
                    NameOffset = 0;
                }
                temp = nameList[i].transform.localPosition;
                temp.y += Time.deltaTime * speed + NameOffset;
                nameList[i].transform.localPosition = temp;
                // Speed drops after each group, not once per frame. At deceleration 4 with five
                // groups it falls 20 per frame, from 400 to the 150 floor in about 13 frames, and
                // groups later in the list move slightly less.
                speed -= deceleration;
                if (speed < 150)
                {
                    speed = 150;
                    deceleration = 0;
                }

            }
        }
    }

    /// <summary>
    /// Snaps group i to y 0 and parks every other group at y −200.
    /// </summary>
    public void StopRoll(int i)
    {
        Vector3 temp = new Vector3();
        for (int now = 0; now < nameList.Count; now++)
        {
            if (i == now)
            {
                temp = nameList[i].transform.localPosition;
                temp.y = 0;
                nameList[i].transform.localPosition = temp;
            }
            else
            {
                temp = nameList[now].transform.localPosition;
                temp.y = -200;
                nameList[now].transform.localPosition = temp;
            }
        }
    }
    /// <summary>
    /// Overwrites the slot the previous match filled with the opponent's name and nation.
    /// </summary>
    void setNameAndNation()
    {
        getID2Name();
        for (int i = 0; i < ID2Name.Count; i++)
        {
            ID2Name[i].Value = DefaultName[i];
        }
        getID2Nation();
        for (int j = 0; j < ID2Nation.Count; j++)
        {
            ID2Nation[j].Value = DefaultNation[j];
        }
    }

    /// <summary>
    /// Example: groups at y 0 and −40 give an offset of 40. The order of the first two groups does
    /// not matter because the absolute value is used.
    /// </summary>
    public void GetOffset()
    {
        offset = nameList[1].transform.localPosition.y - nameList[0].transform.localPosition.y;
        offset = Mathf.Abs(offset);
    }
    /// <summary>
    /// t grows by half of deltaTime, so the blend lasts about two seconds. Both coins slide from
    /// ±0.22 to the centre and fade out while the total and the shine fade in.
    /// </summary>
    public IEnumerator CoinAnim()
    {
        float t = 0;
        LeftCoin.SetRunOnlyOnce(false);
        RightCoin.SetRunOnlyOnce(false);
        Isplaying = true;
        while (t < 1)
        {

            LeftCoin.GetComponent<UIAnchor>().relativeOffset.x = -0.22f + (0.22f) * t;
            LeftCoin.GetComponent<UIWidget>().alpha = 1 - t;
            RightCoin.GetComponent<UIAnchor>().relativeOffset.x = 0.22f + (-0.22f) * t;
            RightCoin.GetComponent<UIWidget>().alpha = 1 - t;
            TotalCoin.GetComponent<UIWidget>().alpha = t;
            shine.GetComponent<UIWidget>().alpha = t;
            t += Time.deltaTime / 2;
            yield return null;
        }

        Isplaying = true;
        LeftCoin.SetRunOnlyOnce(true);
        RightCoin.SetRunOnlyOnce(true);
    }

    public void SetMoney()
    {
        StartCoroutine(CoinAnim());
    }

    /// <summary>
    /// Puts the coins in the same state as CoinAnim at t = 0, so replaying the animation starts
    /// cleanly.
    /// </summary>
    public void SetInit()
    {
        LeftCoin.GetComponent<UIAnchor>().relativeOffset.x = -0.22f;
        LeftCoin.GetComponent<UIAnchor>().enabled = true;
        RightCoin.GetComponent<UIAnchor>().relativeOffset.x = 0.22f;
        RightCoin.GetComponent<UIAnchor>().enabled = true;
        LeftCoin.GetComponent<UIWidget>().alpha = 1f;
        RightCoin.GetComponent<UIWidget>().alpha = 1f;
        TotalCoin.GetComponent<UIWidget>().alpha = 0f;
        shine.GetComponent<UIWidget>().alpha = 0f;
    }


    public void AcRemoteAbility(bool vis)
    {
        if (vis)
        {
            AbilityPanel2.Activate(false);
        }
        else
        {
            AbilityPanel2.Deactivate(false);
        }
    }

    #region MyAbility
    /// <summary>
    /// Reads the repository entry with UID 0 (First throws if there is none), shows its values, and
    /// sends the same three values to GameContextService as PersonData.
    /// </summary>
    public void SetCurrentAddSlip(bool my)//True代表是当前玩家的道具
    {
        SelfAbilityInfo Model = ActiveStore.ASModel<SelfAbilityInfo>.Repository.First(e => e.UID == 0);
        SetCurrentAddSlip(my, Model.shoot, Model.block, Model.steal);


        PersonData Pd = new PersonData();
        Pd.shoot = Model.shoot;
        Pd.block = Model.block;
        Pd.steal = Model.steal;
        Skynet.From<UIService>().To<GameContextService>(s => s.SendPersonData(Pd));
    }

    public void SetCurrentAddSlip(bool my, int shoot, int block, int steal)//True代表是当前玩家的道具
    {
        if (my)
        {
            Shoot_1_value.Value = shoot;
            Block_1_value.Value = block;
            Steal_1_value.Value = steal;
            // Bar width is 0.04 plus one tenth of the curve value at (value − 20) / 50. A value of
            // 20 samples the curve at 0 and 70 samples it at 1, so if the curve gives 0.6 at shoot
            // 50, the width is 0.1.
            ValueImage_1_1.GetComponent<UIStretch>().relativeSize.x = 0.04f + PlayerStaticData.Instance.ItemCurve.Evaluate((shoot - 20) / 50f) / 10;
            ValueImage_1_1.GetComponent<UIStretch>().enabled = true;
            ValueImage_1_2.GetComponent<UIStretch>().relativeSize.x = 0.04f + PlayerStaticData.Instance.ItemCurve.Evaluate((block - 20) / 50f) / 10;
            ValueImage_1_2.GetComponent<UIStretch>().enabled = true;
            ValueImage_1_3.GetComponent<UIStretch>().relativeSize.x = 0.04f + PlayerStaticData.Instance.ItemCurve.Evaluate((steal - 20) / 50f) / 10;
            ValueImage_1_3.GetComponent<UIStretch>().enabled = true;
        }
        else
        {
            Shoot_2_value.Value = shoot;
            Block_2_value.Value = block;
            Steal_2_value.Value = steal;
            ValueImage_2_1.GetComponent<UIStretch>().relativeSize.x = 0.04f + PlayerStaticData.Instance.ItemCurve.Evaluate((shoot - 20) / 50f) / 10;
            ValueImage_2_1.GetComponent<UIStretch>().enabled = true;
            ValueImage_2_2.GetComponent<UIStretch>().relativeSize.x = 0.04f + PlayerStaticData.Instance.ItemCurve.Evaluate((block - 20) / 50f) / 10;
            ValueImage_2_2.GetComponent<UIStretch>().enabled = true;
            ValueImage_2_3.GetComponent<UIStretch>().relativeSize.x = 0.04f + PlayerStaticData.Instance.ItemCurve.Evaluate((steal - 20) / 50f) / 10;
            ValueImage_2_3.GetComponent<UIStretch>().enabled = true;
        }
    }

    #endregion




    /// <summary>
    /// Repeats the reset part of OnViewEnabled without its labels, player query or stake split.
    /// </summary>
    private void StartMatchGame()
    {
        init();
        StartMatch = true;
    }

    /// <summary>
    /// Sets only the flag, so the roll slows down and later writes Oppo into a slot, with none of
    /// the other steps of _MatchSuccess.
    /// </summary>
    private void MatchSuccessGame()
    {
        matchSuccess = true;
    }
}
