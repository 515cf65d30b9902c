/*
 * Leaderboard view backed by an EndlessList that recycles a fixed set of RankItem rows across up
 * to 50 entries. StartShow(true) fades in, arms a 3-second fallback timer and calls Init, which
 * requests the rank list from GameContextService. The callback stores the players, fills the rows
 * and shows the local user's rank, cups and name. If no reply arrives before the timer ends,
 * LateUpdate sizes the list from whatever PlayerRank holds and fills it anyway.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UReact;


public class Rank : View 
{
	const int RankNum = 50;

	public static Rank Current;

	public RankItem rankItem1;
	public RankItem rankItem2;
	public RankItem rankItem3;
	public RankItem rankItem4;
	public RankItem rankItem5;
	public RankItem rankItem6;


	
	public _int MyRank;
	public _int MyCup;
	public _string MyName;
	public EndlessList RankItem;

	bool Have_init = false;
	bool InSetting = false;
	public int count;
	
	public Image Rankt;

	List<RankItem> Ranks;

	bool Gate_CountDown =false;
	float CoundDown = 0f;

	/// <summary>
	/// Gathers the rankItem fields and sorts them by order so that list index matches on-screen
	/// position; cached after the first call.
	/// </summary>
	List<RankItem> GetRanks()
	{
		
		if (Ranks == null) {
			Ranks = (from e in this.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)
			         where e.Name.Contains("rankItem") select e.GetValue(this) as RankItem).OrderBy(e=>e.order).ToList();			
		}
		
		return Ranks;
	}
	
	
	

	List<UserInfo> PlayerRank = new List<UserInfo>();

	public override void OnViewEnabled ()
	{
		base.OnViewEnabled ();
		RankItem.GetComponent<UIPanel>().depth = 16;

	}
	
	public override void OnViewDisabled ()
	{
		base.OnViewDisabled ();
		Gate_CountDown = false;
	}

	public override void LateUpdate ()
	{
		base.LateUpdate ();
		// Fallback path: after 3 s without SetContent, which clears the gate, the list is resized
		// from PlayerRank and filled.
		if (Gate_CountDown) {
			if (CoundDown < 3f) {
				CoundDown += Time.deltaTime;
			}else{
				if(PlayerRank.Count==0)
				{
					RankItem.ItemAmount = 0;	
				}else{
					RankItem.ItemAmount = Math.Min(RankNum, PlayerRank.Count);
				}

				SetContent();
				CoundDown = 0f;
				Gate_CountDown = false;
			}
		}
	}

	override public void Initialize ()
	{
		base.Initialize ();
		Current = this;
	}

	/// <summary>
	/// Subscribes UpdateItem only when no handler is set and builds the EndlessList only once;
	/// later calls just show the wait indicator, scroll to top and fetch again.
	/// </summary>
	public void Init()
	{
		if (RankItem.UpIt == null) {
			RankItem.UpIt += UpdateItem;
		}

			if (!Have_init) {
				RankItem.GetListData ();
				RankItem.SortBasedOnScrollMovement ();
				RankItem.Init();
				RankItem.ItemAmount = RankNum;
				Have_init = true;		
			}

		SelfUIManager.Instance.WaitToDo ();
		
		RankItem.ScrollToTop ();

		Skynet.From<UIService>().To<GameContextService>(s=>s.GetRankList(ranks=>
		                                                                 {
			// Callback: caps the list at 50, copies the ranks, fills the rows, then reads the
			// local user record (UID 0).
			RankItem.ItemAmount = Math.Min(RankNum, ranks.Count);
			PlayerRank.Clear();
			ranks.ForEach(e=>{PlayerRank.Add(e);});
			SetContent();
			UserInfo self = ActiveStore.ASModel<UserInfo>.Repository.Where(e=>e.UID == 0).FirstOrDefault();
			// The stored rank is zero-based, so it is shown as rank+1.
			MyRank.Value = self.rank+1;

			// A cup value of -1 is shown as 0.
			if(self.cup == -1)
			{
				MyCup.Value = 0;
			}else{
				MyCup.Value = self.cup;
			}

			MyName.Value = self.name;
		}));
	}

	/// <summary>
	/// InSetting drops updates fired while Init builds the list. Trace with 6 rows: after
	/// SetContent count is 6; a "GoUp" makes count 7 and writes rank 7 (PlayerRank[6]) into the
	/// recycled row; the other direction writes rank count-6 (1 when count is 7), then decrements
	/// count.
	/// </summary>
	public void UpdateItem(Transform trans,int index,string direction)
	{
		if (InSetting) {
			return;		
		}
		if (direction == "GoUp") {
			count ++;
			Ranks[index].SetContent(count,PlayerRank[count-1]);
		}else{
			
			Ranks[index].SetContent(count-Ranks.Count,PlayerRank[count-Ranks.Count-1]);
			count --;
		}
	}
	/// <summary>
	/// Clears the fallback gate even for an empty list, so the timer does not fire afterwards; rows
	/// are filled from rank 1 and count is reset to the row count.
	/// </summary>
	public void SetContent()
	{
		SelfUIManager.Instance.HideWait ();

		Gate_CountDown = false;
		
		if(PlayerRank.Count==0)
		{
			return;
		}

		GetRanks();
		count = Ranks.Count();

		RankItem.ScrollToTop ();
		for (int i = 0; i < Math.Min(Ranks.Count(), PlayerRank.Count); i++) {
			Ranks[i].SetContent(i+1,PlayerRank[i]);
		}
	}

	/// <summary>
	/// v.name must equal a rankItem field name; a row with no user yet does nothing.
	/// </summary>
	public void ShowProfile(View v)
	{
		UserInfo user = (GetType().GetField (v.name).GetValue (this) as RankItem).User;
			
		if (user != null) {
			ViewSwitcher.GetSwitcher ("Change").Show("Profile");
			Profile.Current.StartShow();
			
			Profile.Current.SetContents(true,user);
		}
	}

	public void Close()
	{
		MusicManager.Instance.ClickButton();
		ViewSwitcher.GetSwitcher ("Change").SwitchTo("MainPage");
	}

	public void StartShow(bool Wait)
	{
		if (Wait) {
			Alpha = 0;
			StartCoroutine(GOAnim());
			CoundDown = 0f;
			Gate_CountDown = true;
			InSetting = true;
			Init ();
			InSetting = false;
		}else{
			Alpha = 1;
		}

	}

	public IEnumerator GOAnim()
	{
		yield return new WaitForSeconds(0.1f);
		AnimationContext.Instance.StartAnim2(gameObject,Rankt.gameObject);
	}
}
