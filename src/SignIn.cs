/*
 * Runs a seven-day sign-in view. On enable it gathers the seven per-day inspector fields of each
 * kind into lists, loads the daily reward table and the player record, and turns the server day
 * minus the last sign-in day into a state string. That string decides each slot's amount, icon,
 * background, done marker and the red-point flag. ISigningIn accepts only the button for the next
 * day; it saves the new count and day, closes the view and grants the reward by item name. The
 * static ShowSignIn and GetState decide, with their own state rules, whether to pop the view up
 * once on the main page.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;
using UReact;

public class SignIn : View {
	public _int daily1_money;
	public _int daily2_money;
	public _int daily3_money;
	public _int daily4_money;
	public _int daily5_money;
	public _int daily6_money;
	public _int daily7_money;
	/// <summary>
	/// Filled by getMoneyList with day 1 to day 7 at indexes 0 to 6. The other list fields follow
	/// the same pattern.
	/// </summary>
	private List<_int> MoneyList=new List<_int>();
	public _string daily1_Icon;
	public  _string daily2_Icon;
	public  _string daily3_Icon;
	public  _string daily4_Icon;
	public  _string daily5_Icon;
	public  _string daily6_Icon;
	public  _string daily7_Icon;
	private List<_string> IconList=new List<_string>();
	public Image daily1_Finished;
	public Image daily2_Finished;
	public Image daily3_Finished;
	public Image daily4_Finished;
	public Image daily5_Finished;
	public Image daily6_Finished;
	public Image daily7_Finished;
	private List<Image> FinishedList=new List<Image>();
	public _string daily1_bg;
	public  _string daily2_bg;
	public _string daily3_bg;
	public _string daily4_bg;
	public _string daily5_bg;
	public _string daily6_bg;
	public _string daily7_bg;
	private List<_string> BgList=new List<_string>();
	/// <summary>
	/// Holds "NewRound", "CanSignIn", "HaveSignIn" or "0". SetContent sets it and ISigningIn reads
	/// and updates it.
	/// </summary>
	private string todayStatement;
	public Image day1;
	public Image day2;
	public Image day3;
	public Image day4;
	/// <summary>
	/// The fields are declared out of order, but getdaysList adds them in day 1 to day 7 order.
	/// </summary>
	public Image day7;
	public Image day6;
	public Image day5;
	private List<Image> daysList=new List<Image>();
	bool Gate_Build=false;
	/// <summary>
	/// Static, so it outlives this instance. Once the view has been enabled, ShowSignIn stops
	/// auto-showing it.
	/// </summary>
	static bool Have_Show=false;
	public override void OnViewEnabled()
	{
		base.OnViewEnabled();
		SetContent();
		Have_Show=true;
		UnityConnectJava.Instance.GetTime();
		BuildConfirm();
	}
	public override void OnViewDisabled()
	{
		base.OnViewDisabled();
		// Outside the Computer test mode, sends the current red-point gate to Android notification
		// slot 3.
		if(!TestData.Instance.Computer){AndroidJavaManager.SetNotiReady(3,RedPointManager.Instance.Gate_NewSignIn);}
	}
	public override void LateUpdate()
	{
		base.LateUpdate();
		if(Gate_Build)
		{
			for(int i=0;i<FinishedList.Count;i++)
			{
				FinishedList[i].enabled=true;
			}
		}
	}
	private List<_int> getMoneyList()
	{
		// The list is built lazily. A list that does not hold exactly seven entries is cleared and
		// rebuilt, so repeat calls add no duplicates.
		if(MoneyList.Count!=7)
		{
			MoneyList.Clear();
			MoneyList.Add(daily1_money);
			MoneyList.Add(daily2_money);
			MoneyList.Add(daily3_money);
			MoneyList.Add(daily4_money);
			MoneyList.Add(daily5_money);
			MoneyList.Add(daily6_money);
			MoneyList.Add(daily7_money);
		}
		return MoneyList;
	}
	private List<_string> getIconList()
	{
		if(IconList.Count!=7)
		{
			IconList.Clear();
			IconList.Add(daily1_Icon);
			IconList.Add(daily2_Icon);
			IconList.Add(daily3_Icon);
			IconList.Add(daily4_Icon);
			IconList.Add(daily5_Icon);
			IconList.Add(daily6_Icon);
			IconList.Add(daily7_Icon);
		}
		return IconList;
	}
	private List<Image> getFinishedList()
	{
		if(FinishedList.Count!=7)
		{
			FinishedList.Clear();
			FinishedList.Add(daily1_Finished);
			FinishedList.Add(daily2_Finished);
			FinishedList.Add(daily3_Finished);
			FinishedList.Add(daily4_Finished);
			FinishedList.Add(daily5_Finished);
			FinishedList.Add(daily6_Finished);
			FinishedList.Add(daily7_Finished);
		}
		return FinishedList;
	}
	private List<_string> getBgList()
	{
		if(BgList.Count!=7)
		{
			BgList.Clear();
			BgList.Add(daily1_bg);
			BgList.Add(daily2_bg);
			BgList.Add(daily3_bg);
			BgList.Add(daily4_bg);
			BgList.Add(daily5_bg);
			BgList.Add(daily6_bg);
			BgList.Add(daily7_bg);
		}
		return BgList;
	}
	private List<Image> getdaysList()
	{
		if(daysList.Count!=7)
		{
			daysList.Clear();
			daysList.Add(day1);
			daysList.Add(day2);
			daysList.Add(day3);
			daysList.Add(day4);
			daysList.Add(day5);
			daysList.Add(day6);
			daysList.Add(day7);
		}		
		return daysList;
	}
	public void SetContent()
	{
		// FinishedList must be filled before the loop below indexes it.
		getFinishedList();//for _bug
		Gate_Build=true;//for setContent
		//SetMonery
		getMoneyList();
		getIconList();
		getBgList();
		var dailyReward=StaticStore<DailyReward>.Load().Infos;
		//Set iconCounts
		var data=ActiveStore.ASModel<GameData>.Repository.Where(e=>e.UID==0).FirstOrDefault();
		// The number of days claimed in the current round, 0 to 7.
		var SignInTimes=data.SignInTimes;
		todayStatement=GetTodyStateMent(data.SignInTime,SignInTimes);
		// Row i of the reward table drives slot i, so the table needs at least seven rows.
		for(int i=0;i<7;i++)
		{
			var icon=StaticStore<ItemInfo>.Load().Infos.Where(e=>e.id==dailyReward[i].item_id).FirstOrDefault();
			MoneyList[i].Value=dailyReward[i].item_count;
			IconList[i].Value=icon.icon;
			switch(todayStatement)	
			{
			// NewRound clears every marker and highlights only slot 0.
			case "NewRound":FinishedList[i].Deactivate();
				if(i==0){BgList[i].Value="buy_offerbg";}
				else{BgList[i].Value="buy_boxbg";}
				RedPointManager.Instance.Gate_NewSignIn=true;
				break;
			// With SignInTimes=3, slots 0 to 2 are marked done, slot 3 is highlighted and slots 4
			// to 6 are plain.
			case "CanSignIn":if(i<SignInTimes)
				{
					FinishedList[i].Activate();
					BgList[i].Value="buy_boxbg";
				}
				else 
				{
					if(i==SignInTimes){BgList[i].Value="buy_offerbg";}
					else{BgList[i].Value="buy_boxbg";}
					FinishedList[i].Deactivate();
				}
				RedPointManager.Instance.Gate_NewSignIn=true;
				break;
			case "HaveSignIn":BgList[i].Value="buy_boxbg";
				if(i<SignInTimes)
				{
					FinishedList[i].Activate();
				}
				else{FinishedList[i].Deactivate();}
				RedPointManager.Instance.Gate_NewSignIn=false;
				break;
			// State "0", with no server time or a negative day gap, shows every slot as done and
			// clears the red point.
			case "0":BgList[i].Value="buy_boxbg";
				FinishedList[i].Activate();
				RedPointManager.Instance.Gate_NewSignIn=false;
				break;
			}
		}
		Gate_Build=false;
	}
	public string GetTodyStateMent(DateTime pre,int con)
	{
		if(!UnityConnectJava.HaveGetServerTime){return "0";}
		// Whole days between the server day and the stored sign-in day.
		int compare=(int)(UnityConnectJava.Instance.GetServerDayTime()-pre).Days;
		// Checked first, so a round completed today still reads HaveSignIn and not NewRound.
		if(compare==0)//Today is signined in
		{
			return "HaveSignIn";
		}
		else if(con==7)//There're 7 days price should take with end
		{
			return "NewRound";
		}
		else if(compare>0) {//can sign in today
			return "CanSignIn"; 
		}
		return "0";//error state
	}
	public void ISigningIn(View v)
	{
		if(todayStatement=="HaveSignIn"){return;}
		if(!UnityConnectJava.HaveGetServerTime){return;}
		var data=ActiveStore.ASModel<GameData>.Repository.Where(e=>e.UID==0).FirstOrDefault();
		// A new round resets the count first, so only the day-1 button passes the check below.
		if(todayStatement=="NewRound"){data.SignInTimes=0;}
		// Drops the first three characters of the button's name and parses the rest. Any three
		// characters followed by 4 give 4, and a non-numeric rest throws.
		int Now=Int32.Parse(v.name.Remove(0,3));
		// Only the next day is accepted. With SignInTimes=2, only day 3 gets through.
		if(Now!=data.SignInTimes+1){return;}//Break The rough button
		FlurryLogger.Instance.Daily_Reward("day"+Now);//AddFlurry Events
		data.SignInTimes+=1;
		data.SignInTime=UnityConnectJava.Instance.GetServerDayTime();
		data.NewSignIn=false;//local
		data.Save();
		//Local
		todayStatement="HaveSignIn";
		FinishedList[Now-1].Activate();
		BgList[Now-1].Value="buy_boxbg";
		//get reward
		Close();
		GetReward(Now);
	}
	public void Close()
	{
		MusicManager.Instance.ClickButton();
		ViewSwitcher.GetSwitcher("Change").SwitchTo("MainPage",true,true);
	}
	public void Hide(View v)
	{
		v.GetComponent<UIWidget>().alpha=0;
	}
	public void Show(View v)
	{
		v.GetComponent<UIWidget>().alpha=1;
	}
	public void GetReward(int day)
	{
		var dailyReward=StaticStore<DailyReward>.Load().Infos.ToList();
		// day is 1-based, so day 1 reads row 0.
		int Count=dailyReward[day-1].item_count;
		var itemInfo=StaticStore<ItemInfo>.Load().Infos.Where(e=>e.id==dailyReward[day-1].item_id).FirstOrDefault();
		// The reward kind comes from the item name, checked in the order coin, diamond, pack. A
		// name matching none of them grants nothing.
		if(itemInfo.name.Contains("coin"))
		{
			LotteryContext.Instance.Coins.GetComponent<ParticleSystem>().Play ();
			MusicManager.Instance.PlaySound("coin");
			Head.Current.AddGold(Count,1,string.Empty);
			FlurryLogger.Instance.Gold_Out("Daily_Reward",Count);

		}
		else if(itemInfo.name.Contains("diamond"))
		{
			LotteryContext.Instance.Diamonds.GetComponent<ParticleSystem>().Play();
			MusicManager.Instance.PlaySound("coin");
			Head.Current.AddDimond(Count,1,string.Empty);
			FlurryLogger.Instance.Diamond_Out("Daily_Reward",Count);
		}
		else if(itemInfo.name.Contains("pack"))
		{
			ViewSwitcher.GetSwitcher("Change").SwitchTo("Boosters",true,true);//MainPage_Boosters
			// Passes the second underscore-separated segment of the item name.
			LotteryContext.Instance.SetInView(itemInfo.name.Split('_')[1],true);
			Tail.Current.hide();
			Head.Current.hide();
			LotteryLogic.Instance.PackLottery(itemInfo.name);
		}
	}
	public static void ShowSignIn()
	{
		// Only after the tutorial is finished and past step 3.
		if(NewPlayerTeach.Instance && !NewPlayerTeach.Instance.IsInTeach() && NewPlayerTeach.Instance.GetStep()>3)//3- has show 
		{
			var Data=ActiveStore.ASModel<GameData>.Repository.Where(e=>e.UID==0).FirstOrDefault();
			if(UnityConnectJava.HaveGetServerTime && ViewSwitcher.GetSwitcher("Change").CurrentViewId=="MainPage" && !Have_Show)//must in the main page
			{
			  GetState(Data.SignInTime,Data.SignInTimes);	
			  if(State!="HaveSignIn")//show If It Hasn't 
			  {
			  	ViewSwitcher.GetSwitcher("Change").Show("SignIn",true,true);
			  }//Only Show Once
			}
		}
	}
	private static string State;
	/// <summary>
	/// Unlike GetTodyStateMent, a gap of more than one day gives NewRound and exactly one day gives
	/// CanSignIn. A last sign-in 3 days ago is NewRound here but CanSignIn there.
	/// </summary>
	public static void GetState(DateTime pre,int con)
	{
		if(!UnityConnectJava.HaveGetServerTime){State="0";}
		int compare=(int)(UnityConnectJava.Instance.GetServerDayTime()-pre).Days;
		if(compare==0)//Today is signined in
		{
			State = "HaveSignIn";
		}
		else if(con==7 || compare>1)//There're 7 days price should take with end
		{
			State = "NewRound";
		}
		else if(compare==1) {//can sign in today and exclue 2 days above
			State = "CanSignIn"; 
		}
		else{State="0";}//error state
	}
	
	/// <summary>
	/// Lets the day images run repeatedly; waitStop switches them back to run-once after one
	/// second.
	/// </summary>
	public void BuildConfirm()
	{
		getdaysList();
		for(int i=0;i<daysList.Count;i++)
		{
			daysList[i].SetRunOnlyOnce(false);
		}
		StartCoroutine(waitStop());
	}
	public IEnumerator waitStop()
	{
		yield return new WaitForSeconds(1f);
		for(int i=0;i<daysList.Count;i++)
		{
			daysList[i].SetRunOnlyOnce(true);//stop
		}		
	}
}
