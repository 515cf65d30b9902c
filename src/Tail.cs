/*
 * Bottom navigation bar with five tabs (career, mission, home, clothes and shop), stored as 0 to 4
 * in Page. Each tab handler resets the previously selected tab, widens its own button, enlarges
 * and lifts its icon, and replays the run-once effects. It then slides the HomeLight highlight to
 * the tab's offset, switches the "Change" view switcher and sets the header page name. Selection
 * lives in the UI itself: the selected button is the one whose width is 0.37. The shop tab first
 * waits for server time, which LateUpdate polls for up to five seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ActiveStore;
using System.Reflection.Emit;
using com.Zenvozo.zombieio;

public class Tail : View
{
    public Image HomePageBtm1;
    public Image HomePageBtm2;
    public Image HomePageBtm3;
    public Image HomePageBtm4;
    public Image HomePageBtm5;
    public Image BtmIcon1;
    public Image BtmIcon2;
    public Image BtmIcon3;
    public Image BtmIcon4;
    public Image BtmIcon5;
	public Image RedPoint2;
	public Image RedPoint4;
	public Image LeftAnchor;
	public Image RightAnchor;
	public Image HomeLight;

    /// <summary>
    /// Collects buttons, icons and red points by public field name. RunOneTime and FindPreBtm index
    /// these lists in step, so button i and icon i must belong to the same tab; Initialize runs
    /// this before Init.
    /// </summary>
    public void GetAllList()
    {
        HomeBtm.Clear();
        HomeIcon.Clear();
        HomeRedPoint.Clear();
        FieldInfo[] all = this.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance);
        for (int i = 0; i < all.Length; i++)
        {
            if (all[i].Name.Contains("HomePageBtm"))
            {
                HomeBtm.Add(all[i].GetValue(this) as Image);
            }
            else if (all[i].Name.Contains("BtmIcon"))
            {
                HomeIcon.Add(all[i].GetValue(this) as Image);
            }
			else if(all[i].Name.Contains("RedPoint"))
			{
				HomeRedPoint.Add(all[i].GetValue(this) as Image);
			}
        }

    }

    public bool Can_Touch = true;
    /// <summary>
    /// Unselected icons are drawn at 0.8 of their selected size; selecting a tab divides by this
    /// rate and deselecting multiplies by it again.
    /// </summary>
    float ChangeSizeRate = 0.8f;
	public int Page=2;
    public static Tail Current;

    List<Image> HomeBtm = new List<Image>();
    List<Image> HomeIcon = new List<Image>();
	List<Image> HomeRedPoint = new List<Image>();
	/// <summary>
	/// Highlight anchor x offsets for tabs 0 to 4, passed to JudgeMove by the matching tab handler.
	/// </summary>
	float[] LightOffset = new float[]{-0.00625f,0.152f,0.311f,0.469f,0.6256f};

    public override void OnViewEnabled()
    {
        base.OnViewEnabled();
        // Hiding the bar mid-slide stops anim before it clears the flag, which would lock the tabs.
        anim_is_running = false;
        SetRedPoint();
        Init();
    }

    // Use this for initialization
    public override void Initialize()
    {
        base.Initialize();
        Current = this;
		GetAllList();
        // Home starts selected, so every icon except BtmIcon3 is shrunk by ChangeSizeRate; setting
        // Page = 2 below matches that.
        StartChangeSize();
		Init();
		Page = 2;

        SetRedPoint();
    }

    public override void LateUpdate()
    {
        base.LateUpdate();
        // For up to 5 seconds after ShopClick resets CountDown, the shop opens as soon as server
        // time arrives.
        if (CountDown <= 5.0f)
        {
            CountDown += Time.deltaTime;
            if (UnityConnectJava.HaveGetServerTime && Gate_Shop)
            {
                doShop();
                Gate_Shop = false;
                SelfUIManager.Instance.HideWait();
            }
        }
        else
        {

            // On timeout the shop opens anyway, and HaveGetServerTime is cleared so the next
            // ShopClick requests the time again.
            if (Gate_Shop)
            {
                Gate_Shop = false;
                UnityConnectJava.HaveGetServerTime = false;
                doShop();
                SelfUIManager.Instance.HideWait();
            }
        }
    }

	bool Gate_Shop = false;
	float CountDown = 0;


	public override void SetDefaultValues ()
	{
		base.SetDefaultValues ();
		RedPoint2.Deactivate (false);
		RedPoint4.Deactivate (false);
	}

	

	public void Init()
	{
		RunOneTime ();
	}

	public void StartChangeSize()
    {
		BtmIcon1.GetComponent<UIStretch>().relativeSize*=ChangeSizeRate;
		BtmIcon2.GetComponent<UIStretch>().relativeSize*=ChangeSizeRate;
		BtmIcon4.GetComponent<UIStretch>().relativeSize*=ChangeSizeRate;
		BtmIcon5.GetComponent<UIStretch>().relativeSize*=ChangeSizeRate;
    }

    public void CareerClick()
    {
		if (anim_is_running) {
			return;
		}

        if (!Can_Touch)
        {
            return;
        }
		// Career is the only tab that ignores a click on itself; the other tabs rerun their
		// selection.
		if (Page == 0) {
			return;	
		}

        MusicManager.Instance.ClickButton();
		FindPreBtm ();
        // The 0.37 width marks this button as selected for the next FindPreBtm.
        HomePageBtm1.GetComponent<UIStretch>().relativeSize.x = 0.37f;
		BtmIcon1.GetComponent<UIAnchor>().relativeOffset.y = 0.1f;
		BtmIcon1.GetComponent<UIStretch>().relativeSize/=ChangeSizeRate;
		RunOneTime ();
		JudgeMove (LightOffset[0]);
        ViewSwitcher.GetSwitcher("Change").SwitchTo("Career", true, true);
		Skynet.From<UIService>().To<PlayerService>("MainPlayer", s => s.Hide());
		Head.Current.SetPageName("Career");
		Page = 0;
    }

    public void MissionClick()
    {
		if (anim_is_running)
		{
			return;
		}

		if (!Can_Touch)
        {
            return;
        }

        MusicManager.Instance.ClickButton();
		FindPreBtm ();
		HomePageBtm2.GetComponent<UIStretch>().relativeSize.x = 0.37f;
		BtmIcon2.GetComponent<UIAnchor>().relativeOffset.y = 0.1f;
		BtmIcon2.GetComponent<UIStretch>().relativeSize/=ChangeSizeRate;
		RunOneTime ();
		JudgeMove (LightOffset[1]);
        ViewSwitcher.GetSwitcher("Change").SwitchTo("Mission", true, true);
		Skynet.From<UIService>().To<PlayerService>("MainPlayer", s => s.Hide());
		Head.Current.SetPageName("Mission");
        Page = 1;
    }

    public void HomeClick()
    {
		if (anim_is_running) {
			return;
		}
		if (!Can_Touch) {
			return;
		}

        MusicManager.Instance.ClickButton();
		FindPreBtm ();
		HomePageBtm3.GetComponent<UIStretch>().relativeSize.x = 0.37f;
		BtmIcon3.GetComponent<UIAnchor>().relativeOffset.y = 0.1f;
		BtmIcon3.GetComponent<UIStretch>().relativeSize/=ChangeSizeRate;
		RunOneTime ();
		JudgeMove (LightOffset[2]);
        ViewSwitcher.GetSwitcher("Change").SwitchTo("MainPage", true, true);
		Skynet.From<UIService>().To<PlayerService>("MainPlayer", s => s.Hide());
		Head.Current.SetPageName("Home");
        Page = 2;
    }

    public void ClothClick()
    {
		if (anim_is_running) {
			return;
		}
		if (!Can_Touch) {
			return;
		}

        MusicManager.Instance.ClickButton();
		FindPreBtm ();
		HomePageBtm4.GetComponent<UIStretch>().relativeSize.x = 0.37f;
		BtmIcon4.GetComponent<UIAnchor>().relativeOffset.y = 0.1f;
		BtmIcon4.GetComponent<UIStretch>().relativeSize/=ChangeSizeRate;
		RunOneTime ();
		JudgeMove (LightOffset[3]);
        ViewSwitcher.GetSwitcher("Change").SwitchTo("Item", true, true);
		// Clothes is the only tab that shows the main player model and moves it to its stand
		// point; every other tab hides it.
		Skynet.From<UIService>().To<PlayerService>("MainPlayer", s => s.Show());
		Skynet.From<UIService>().To<PlayerService>("MainPlayer", s => s.StandShowPoint());
		Head.Current.SetPageName("Clothes");
		Page = 3;
    }

    public void ShopClick()
    {
		if (anim_is_running) {
			return;
		}

		if (!Can_Touch)
        {
            return;
        }
        // Without server time the shop is deferred: a wait indicator is shown and the time is
        // requested. LateUpdate then opens the shop through Gate_Shop.
        if (UnityConnectJava.HaveGetServerTime)
        {
			doShop();
        }
        else
        {
            SelfUIManager.Instance.WaitToDo();
            UnityConnectJava.Instance.GetTime();
            Gate_Shop = true;
            CountDown = 0;
        }
    }

	public void doShop()
	{
		if (anim_is_running) {
			return;
		}
		if (!Can_Touch) {
			return;
		}

		MusicManager.Instance.ClickButton();
		FindPreBtm ();
		HomePageBtm5.GetComponent<UIStretch>().relativeSize.x = 0.37f;
		BtmIcon5.GetComponent<UIAnchor>().relativeOffset.y = 0.1f;
		BtmIcon5.GetComponent<UIStretch>().relativeSize/=ChangeSizeRate;
		RunOneTime ();
		JudgeMove (LightOffset[4]);
		FocusOnPart.Instance.Focus(-1);
		ViewSwitcher.GetSwitcher("Change").SwitchTo("Shop", true, true);
		Skynet.From<UIService>().To<PlayerService>("MainPlayer", s => s.Hide());
		Head.Current.SetPageName("Shop");
		Page = 4;
	}

	public void RunOneTime()
	{
		// Switching each effect off and on again replays it once. HomeIcon is indexed by the
		// button count, and the i <= 1 guard keeps indexing of HomeRedPoint, which holds two
		// images, in range.
		for(int i=0;i<HomeBtm.Count;++i)
		{
			HomeBtm[i].SetRunOnlyOnce(false);
			HomeIcon[i].SetRunOnlyOnce(false);

			HomeBtm[i].SetRunOnlyOnce(true);
			HomeIcon[i].SetRunOnlyOnce(true);
			if(i>=0&&i<=1)
			{
				HomeRedPoint[i].SetRunOnlyOnce(false);
				HomeRedPoint[i].SetRunOnlyOnce(true);
			}
		}
	}

	public void FindPreBtm()
	{
		int where = 0;
		for(int i=0;i<HomeBtm.Count;++i)
		{
			// The exact float comparison works because the selected width is always assigned from
			// the same 0.37f literal. If no button matches, where stays 0 and the first icon is
			// still reset and shrunk.
			if(HomeBtm[i].GetComponent<UIStretch>().relativeSize.x == 0.37f)
			{
				HomeBtm[i].GetComponent<UIStretch>().relativeSize.x = 0.16f;
				where = i;
				break;
			}	
		}
		HomeIcon [where].GetComponent<UIAnchor> ().relativeOffset.y = 0;
		HomeIcon [where].GetComponent<UIStretch> ().relativeSize *= ChangeSizeRate;
	}


	public void JudgeMove(float offset)
	{
		// A slide starts only when the highlight is not already at the target and no slide is
		// running.
		if (HomeLight.GetComponent<UIAnchor>().relativeOffset.x > offset)
		{
			if (!anim_is_running) {
				StartCoroutine (anim (offset));
			}
		} 
		else if (HomeLight.GetComponent<UIAnchor>().relativeOffset.x < offset)
		{
			if (!anim_is_running) {
				StartCoroutine (anim (offset));
			}
		}

	}

	bool anim_is_running = false;

	IEnumerator anim(float end_point)
	{
		if (anim_is_running) {
			yield break;
		}
		anim_is_running = true;
		float start_point = HomeLight.GetComponent<UIAnchor>().relativeOffset.x;
		float length = end_point - start_point;
		float t = 0f;

		UIAnchor uia = HomeLight.GetComponent<UIAnchor>();
		HomeLight.SetRunOnlyOnce(false);

		// t grows by three per second, so the slide lasts about a third of a second. Pow(t, 0.1)
		// front-loads the motion: at t = 0.1 about 79% of the distance is covered. Because t can
		// pass 1, the end point is assigned exactly after the loop.
		while (t < 1f) {
			t += Time.deltaTime * 3;
			uia.relativeOffset.x = start_point + length * Mathf.Pow(t, 0.1f);
			yield return null;
		}
		HomeLight.GetComponent<UIAnchor> ().relativeOffset.x = end_point;
		HomeLight.SetRunOnlyOnce(true);
		anim_is_running = false;

	}

	public void show()
	{
		// Hands RunOneTime and a red-point refresh to StartAnim3.
		AnimationContext.Instance.StartAnim3 (this, RunOneTime, () => {
			SetRedPoint();
		});
	}

	public void hide()
	{
		AnimationContext.Instance.StartAnim4 (this, null);
	}

	public void SetRedPoint()
	{
		// Red points follow the GameData record with UID 0; when that record is missing they are
		// left unchanged.
		GameData info = ActiveStore.ASModel<GameData>.Repository.Where (e => e.UID == 0).FirstOrDefault ();
		if (info == null) {
			return;
		}
		SetRedPointN (RedPoint2, info.NewMission);
		SetRedPointN (RedPoint4, info.NewCloth);
	}

	public void RefreshClothRed()
	{
		GameData info = ActiveStore.ASModel<GameData>.Repository.Where (e => e.UID == 0).FirstOrDefault ();
		// NewCloth is recomputed as the OR of the seven per-slot flags and saved back.
		if (info.Newhair || info.Newcoat || info.Newpant || info.Newshoe || info.Newheadgear || info.Newprotect || info.Newball) {
			info.NewCloth = true;
		} else {
			info.NewCloth = false;
		}
		SetRedPointN (RedPoint4, info.NewCloth);
		info.Save ();
	}

	public void RefreshMissionRed()
	{
		SetRedPointN (RedPoint2, RedPointManager.Instance.Gate_NewMission);
	}


	public void RefreshDailyRed()
	{
	}

	public void SetRedPointN(Image red,bool show)
	{
		if (show) {
			red.Activate (false);
		} else {
			red.Enabled = true;
			red.Deactivate (false);
		}
	}

}
