/*
 * Profile view that fills reactive string and int bindings with a player's combined shoot and
 * battle statistics and animates the panel in. SetContents picks the record to show: either the
 * one passed in, or the stored UserInfo with UID 0. It also remembers whether the call came from
 * the ranking screen, then hands the record to SetContent. Close reads that remembered flag to
 * decide whether to reopen the Rank overlay over the main page.
 */
using UnityEngine;
using System.Collections;
using ActiveStore;
using System.Linq;

public class Profile : View {

    public static Profile Current;

    public UReact._string Left1;
    public UReact._string Left2;
    public UReact._string Left3;
    public UReact._string Left4;
    public UReact._string Left5;
    public UReact._string Right1;
    public UReact._string Right2;
    public UReact._string Right3;
    public UReact._string Right4;
    public UReact._string Right5;
    public UReact._string Nation;
    public UReact._string Name;
    public UReact._int Cup;
    public Label ProflieName;
    public Image Profilet;

    bool RankProfile;

    public override void OnViewEnabled()
    {
        base.OnViewEnabled();
    }

    // Use this for initialization
    public override void Initialize()
    {
        base.Initialize();
        Current = this;
    }

    public void Close()
    {
        MusicManager.Instance.ClickButton();
        if (RankProfile)
        {
            // When opened from the ranking list, the main page is switched in first, then Rank is
            // shown over it and restarted with StartShow(false).
            ViewSwitcher.GetSwitcher("Change").SwitchTo("MainPage", true,true);
            ViewSwitcher.GetSwitcher("Change").Show("Rank",true,true);
            Rank.Current.StartShow(false);
        }
        else
        {
            ViewSwitcher.GetSwitcher("Change").SwitchTo("MainPage", true, true);
        }
    }

    public void StartShow()
    {
        // Alpha is zeroed before the coroutine so the panel starts fully transparent during the
        // 0.1 s wait before StartAnim2 runs.
        Alpha = 0;
        StartCoroutine(GOAnim());
    }

    public IEnumerator GOAnim()
    {
        yield return new WaitForSeconds(0.1f);
        AnimationContext.Instance.StartAnim2(this.gameObject, Profilet.gameObject);
        ProflieName.GetComponent<UIAnchor>().enabled = true;
    }

    public void SetContents(bool isRank, UserInfo User = null)
    {
		UserInfo user = new UserInfo ();
        RankProfile = isRank;
        if (User == null)
        {
            user = ActiveStore.ASModel<UserInfo>.Repository.Where(e => e.UID == 0).FirstOrDefault();
        }
        else
        {
            user = User;
        }
        SetContent(user);
    }



    public void SetContent(UserInfo user)
    {
        Left1.Value = (user.shoot_matchs + user.battle_matchs).ToString();
        Left2.Value = (user.shoot_wins + user.battle_wins).ToString();
        
        // Each ratio is guarded against a zero denominator and then shows a bare "0" with no
        // percent sign. Example: 3 wins over 4 matches gives 0.75 * 100, shown as "75.0%".
        if (user.shoot_matchs == 0 && user.battle_matchs == 0)
        {
            Left3.Value = "0";
        }
        else
        {
            Left3.Value = (((float)(user.shoot_wins + user.battle_wins)) / ((float)(user.shoot_matchs + user.battle_matchs)) * 100).ToString("#0.0") + "%";
        }
        if (user.battle_matchs == 0)
        {
            Left4.Value = "0";
        }
        else
        {
			// Blocks per battle match to one decimal: 5 blocks in 2 matches shows "2.5".
			Left4.Value =  ((float)user.battle_block / (float)user.battle_matchs).ToString("#0.0"); 
        }
        Left5.Value = user.shoot_score_top.ToString();

        Right1.Value = (user.shoot_count + user.battle_count).ToString();
        Right2.Value = (user.shoot_coins + user.battle_coins).ToString();
        if (user.shoot_count == 0 && user.battle_count == 0)
        {
            Right3.Value = "0";
        }
        else
        {
            // The goal rate divides goals by shoot_count + battle_count rather than by matches;
            // for example, 6 goals over a count of 8 shows "75.0%".
            Right3.Value = (((float)(user.battle_goal + user.shoot_goal)) / ((float)(user.shoot_count + user.battle_count)) * 100).ToString("#0.0") + "%";
        }

        if (user.battle_matchs == 0)
        {
            Right4.Value = "0";
        }
        else
        {
            Right4.Value = ((float)user.battle_steal/(float)user.battle_matchs).ToString("#0.0");
        }
        Right5.Value = user.battle_score_top;
        Nation.Value = user.nation;
        Name.Value = user.name;
        Cup.Value = user.cup;
    }
}
