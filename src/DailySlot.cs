/*
 * Drives the daily slot page, and Current points to the last initialized instance. On enable the
 * page resets to SlotMode.None, and _JudgeCanSlot compares server time with the saved SlotTime.
 * Twelve or more hours since the last free spin gives Free, less gives Pay with a countdown, and
 * no connection gives NoNet. If no time reply arrives within three seconds, the page also falls
 * back to NoNet. LuckyNow spends the current mode. StartLucky starts the roll and, for a free
 * spin, stores the SlotTime that the next check reads.
 */
using UnityEngine;
using UReact;
using System.Linq;
public enum SlotMode {
	Free,Pay,NoNet,None
}
public class DailySlot : View {
	public static DailySlot Current;
	public bool DailyTouch=true;
	public SlotMode mode;
	private bool refreshTime=false;
	private double clock=0;
	/// <summary>
	/// Countdown length in seconds: 12*60*60, matching the twelve-hour free-spin threshold in
	/// _JudgeCanSlot.
	/// </summary>
	private const int round=43200;
	public UReact._string SlotWord;
	public UReact._string CountDownTime;
	public Image LuckyButtom;
	public Image LuckyButtom2;
	public Image BackBtm;
	public Group CountDownLabel;

	private bool WaitCount=false;
	private float t;
	public DailySlot(){}
	public override void Initialize(){
		base.Initialize ();
		Current = this;
	}
	public override void OnViewEnabled(){
		base.OnViewEnabled ();
		DailyTouch=false;
		mode=SlotMode.None;
		LuckyButtom.Deactivate ();
		LuckyButtom2.Deactivate();
		CountDownLabel.Deactivate ();
		AcLucky ();
		t=0f;
		WaitCount = true;
	}
	public override void OnViewDisabled(){
		base.OnViewDisabled ();
		WaitCount = false;
	}
	public override void LateUpdate(){
		base.LateUpdate ();
		if (refreshTime) {
			clock=clock+Time.deltaTime;
			// clock holds the seconds since the last free spin, so the label shows what remains:
			// clock 43000 shows "00:03:20".
			CountDownTime.Value=GetTime(round-(int)clock);
			// When the count reaches zero, the check runs again so the page can switch to Free.
			// The daily red point and the notification are also raised.
			if(round-(int)clock<=0){
				_JudgeCanSlot();
				if(!TestData.Instance.Computer){
					AndroidJavaManager.SetNotiReady(1,true);
				}
				RedPointManager.Instance.Gate_NewDaily=true;
			}
		}
		// Every branch of _JudgeCanSlot clears WaitCount, so this timeout fires only when no time
		// reply came within three seconds of enabling.
		if (WaitCount && mode == SlotMode.None) {
			t=t+Time.deltaTime;
			if(t>3.0f){
				mode=SlotMode.NoNet;
				DailyTouch=false;
				refreshTime=false;
				SelfUIManager.Instance.HideWait();
				LuckyButtom.Activate();
				LuckyButtom2.Deactivate();
				CountDownLabel.Deactivate();
				SlotWord.Value="No Net";
				WaitCount=false;
				t=0f;
			}
				}
	}
	/// <summary>
	/// In NoNet mode DailyTouch is false, so the no-net notice shows and the method then returns.
	/// Clearing DailyTouch before spending makes repeated taps do nothing.
	/// </summary>
	public void LuckyNow(){
		if(mode==SlotMode.NoNet){
			SelfUIManager.Instance.ShowNoNet();
				}
		if (!DailyTouch) {
			return;		
		}
		DailyTouch=false;
		if (mode == SlotMode.Free) {
			RollAndRoll.Instance.SetRollKind("free");
			StartLucky("Free");
			FlurryLogger.Instance.Btn_Spin("Free");
			RedPointManager.Instance.Gate_NewDaily=false;
			if(!TestData.Instance.Computer){
				AndroidJavaManager.SetNotiReady(1,false);
			}
		} else if (mode == SlotMode.Pay) {
			// A paid spin costs 20 diamonds through GameContextService. If the purchase fails, the
			// no-money window opens and taps are allowed again.
			Skynet.From<UIService> ().To<GameContextService> (s => s.Purchase ("diamond",20,state=>{
				if(state){
					RollAndRoll.Instance.SetRollKind("paid");
					StartLucky("Pay");
					FlurryLogger.Instance.Diamond_Spent("Spin","20");
					FlurryLogger.Instance.Btn_Spin("Pay");
				}else{
					ViewSwitcher.GetSwitcher("Change").Show("NoMoneyWindow",true,true);
					NoMoneyWindow.Current.NoGens();
					DailyTouch=true;
				}
			}));
		}
	}
	public void StartLucky(string kind){
		// Without a server connection nothing rolls, and only the no-net notice appears.
		if (Skynet.ServiceRef<GameNetService> ().GameServerConnected) {
			MusicManager.Instance.ClickButton();
			Tail.Current.Can_Touch=false;
			DailyTouch=false;
			Head.Current.hide();
			BackBtm.Deactivate();
			RollAndRoll.Instance.RandomTH();
			if(kind=="Free"){
				// Only a free spin stores the server time as SlotTime on the GameData record with
				// UID 0, which restarts the twelve-hour wait.
				GameData gd=ActiveStore.ASModel<GameData>.Repository.Where(e=>e.UID==0).First();
				Skynet.From<UIService> ().To<GameContextService> (s => s.GetTime (t=>{
						gd.SlotTime=t;
						gd.Save();
				}));
				}
		}
		else{
			SelfUIManager.Instance.ShowNoNet();
			}
	}
	public void DeAcLucky(){
		LotteryContext.Instance.SlotGO.GetComponentInChildren<SlotShining>().CloseShine();
		LotteryContext.Instance.SlotGO.SetActive (false);
	}
	public void AcLucky(){
		SelfUIManager.Instance.WaitToDo ();
		_JudgeCanSlot ();
		LotteryContext.Instance.SlotGO.SetActive (true);
		LotteryContext.Instance.SlotGO.GetComponentInChildren<SlotShining>().BeginShine();
	}
	public void _JudgeCanSlot(){
		// First() requires a GameData record with UID 0 to exist.
		int PreTime=ActiveStore.ASModel<GameData>.Repository.Where(e=>e.UID==0).First().SlotTime;
		if (Skynet.ServiceRef<GameNetService> ().GameServerConnected) {
						Skynet.From<UIService> ().To<GameContextService> (s => s.GetTime (t => {
								// The gap between now and the last free spin is turned into hours:
								// a gap of 50000 reaches 12 and gives Free, while 40000 stays
								// under 12 and gives Pay.
								if ((t - PreTime) / 60 / 60 >= (double)12) {
										mode = SlotMode.Free;
										refreshTime = false;
										DailyTouch = true;
										LuckyButtom.Activate ();
										LuckyButtom2.Deactivate ();
										CountDownLabel.Deactivate ();
										SlotWord.Value = "FREE SPIN";
										WaitCount = false;
										if(!TestData.Instance.Computer){
											AndroidJavaManager.SetNotiReady(1,true);
										}
								} else {
										mode = SlotMode.Pay;
										// Seeding clock with the elapsed gap lets LateUpdate count
										// down what is left of the twelve hours.
										clock = (double)(t - PreTime);
										refreshTime = true;
										DailyTouch = true;
										LuckyButtom2.Activate ();
										CountDownLabel.Activate ();
										LuckyButtom.Deactivate ();
										CountDownTime.Value = "00:00:00";
										WaitCount = false;
								}
						SelfUIManager.Instance.HideWait ();
						}));
				} else {
						mode = SlotMode.NoNet;
						DailyTouch = false;
						refreshTime = false;
						LuckyButtom.Activate ();
						LuckyButtom2.Deactivate ();
						CountDownLabel.Deactivate ();
						SlotWord.Value = "No Net";
				SelfUIManager.Instance.HideWait();
				WaitCount = false;
			}
	}
	/// <summary>
	/// Splits seconds into hours, minutes and seconds: 3725 gives "01:02:05". Hours do not wrap,
	/// and AddZero only pads values 0 to 9.
	/// </summary>
	public string GetTime(int time){
		int hour = 0;
		int min = 0;
		int second = 0;
		min = time / 60;
		second = time % 60;
		hour = min / 60;
		min = min % 60;
		return AddZero(hour)+":"+AddZero(min)+":"+AddZero(second);
	}
	public string AddZero(int num){
		if (num >= 0 && num <= 9) {
			return "0"+num.ToString();
		}
		return num.ToString();
	}
	/// <summary>
	/// Updates only the daily red point, using the same twelve-hour test, and leaves the page mode
	/// unchanged. When offline it does nothing.
	/// </summary>
	public void IsFree(){
		int PreTime=ActiveStore.ASModel<GameData>.Repository.Where(e=>e.UID==0).First().SlotTime;
		if (Skynet.ServiceRef<GameNetService> ().GameServerConnected) {
						Tail.Current.RefreshDailyRed ();
						Skynet.From<UIService> ().To<GameContextService> (s => s.GetTime (t => {
								if ((t - PreTime) / 60 / 60 >= (double)12) {
										RedPointManager.Instance.Gate_NewDaily = true;
										Tail.Current.RefreshDailyRed ();
								} else {
										RedPointManager.Instance.Gate_NewDaily = false;
										Tail.Current.RefreshDailyRed ();
								}
						}));
				}
	}
	/// <summary>
	/// Returns to the main page and hides the slot object along with its shine effect.
	/// </summary>
	public void Back(){
		Tail.Current.show ();
		ViewSwitcher.GetSwitcher ("Change").SwitchTo ("MainPage", true, true);
		DeAcLucky ();
		Head.Current.SetPageName ("Home");
	}
}
