/*
 * Drives the booster screen shown after a pack is opened or bought: it slides a bottom bar in and
 * out, marks new clothing, and, when entered from a pack purchase, offers a discounted repeat
 * purchase. Show and Hide share the IsPlaying flag, so a second slide request is ignored until
 * SetFalse clears it. BuyAgain charges the price and currency that SetAgainPanel stored, then
 * reopens this view and runs the pack lottery. LeavePage resets the pack display and the purchase
 * entry flag whenever the page is left.
 */
using UnityEngine;
using UReact;

public class Boosters : View {
	public static Boosters Current;
    public Group BoosterTail;
	
	public Image RedPoint;
	public Image ClothBtm;
	public Image Buy_Ag;
	
	public _string Pack_Icon;
	
	public Group AgainGroup;
	public _string AgainMoney;
	public _string AgainIcon;
	
	/// <summary>
	/// True while a slide animation runs; set by Show or Hide and cleared only when SetFalse is
	/// invoked through the animation callback.
	/// </summary>
	private bool IsPlaying;
	/// <summary>
	/// Must be set again before every Show because LeavePage clears it; it decides whether the
	/// repeat-purchase panel is filled and shown.
	/// </summary>
	public bool InByBuyPack;
	public int moneyVal;
	public string moneyKind;
	
	public override void Initialize () {
		base.Initialize ();
		Current = this;	
	}
	
	public override void OnViewEnabled () {
		base.OnViewEnabled();
		Skynet.From<UIService>().To<PlayerService>("MainPlayer", s => s.Hide());
		BoosterTail.GetComponent<UIAnchor>().relativeOffset.y = -0.14f;
		BoosterTail.GetComponent<UIAnchor>().enabled = true;
	}
	
	public override void OnViewDisabled () {
		base.OnViewDisabled ();
		LeavePage();
	}
	
	
	public void Show(){
		if(IsPlaying){
			return;
		}
		IsPlaying = true;
		
		SetRedPoint();
		AnimationContext.Instance.StartAnim3(BoosterTail, SetFalse);
		
		if(InByBuyPack){
			Buy_Ag.Activate();
			AgainGroup.Activate();
			SetAgainPanel();
		}else{
			Buy_Ag.Deactivate();
			AgainGroup.Deactivate();
		}
	}
	
	public void Hide(){
		if(IsPlaying){
			return;
		}
		IsPlaying = true;
		AnimationContext.Instance.StartAnim4(BoosterTail,SetFalse);
		
	}
	
	public void SetFalse(){
		IsPlaying = false;
	}
	
	
	public void Back(){
		MusicManager.Instance.ClickButton();
		LeavePage();
		// Shows the bottom bar unless the previous view was DailySlot; if the view two steps back
		// is Career, it jumps straight there instead of going back one step.
		if(ViewSwitcher.GetSwitcher("Change").PrevViewId != "DailySlot"){
			Tail.Current.show();
		}
		if(ViewSwitcher.GetSwitcher("Change").PrevPrevViewId == "Career"){
			ViewSwitcher.GetSwitcher("Change").SwitchToPrevPrev();
		}else{
			ViewSwitcher.GetSwitcher("Change").SwitchToPrev();
		}
	}
	
	public void ToCloth(){
		MusicManager.Instance.ClickButton();
		LeavePage();
		Tail.Current.show();
		ViewSwitcher.GetSwitcher("Change").SwitchTo("MainPage", true, true);
		Tail.Current.ClothClick();
		
		if(NewPlayerTeach.Instance.IsInTeach()){
			NewPlayerTeach.Instance.Tocloth();
		}
		
	}
	
	
	public void BuyAgain(){
		
		if(BuyPack.IsShowingPack)
		{
			return;	
		}
		if(IsPlaying){
			return;	
		}
		MusicManager.Instance.ClickButton();
		// Set before the asynchronous purchase so repeated taps are rejected; it is reset on
		// failure or when there is no connection, and stays set on success.
		BuyPack.IsShowingPack = true;
		Hide();
		OpenBag.Instance.SetInit();
		LotteryContext.Instance.Pack.SetActive(false);
		// Captured before the purchase callback so the lottery uses the pack that was current when
		// the player tapped.
		string PackKind = BuyPack.Current.ThisPack;
		if(Skynet.ServiceRef<GameNetService>().GameServerConnected){
			Skynet.From<UIService>().To<GameContextService>(ss => ss.Purchase(moneyKind, moneyVal, (bool state) => {
			if(state){
				ViewSwitcher.GetSwitcher("Change").SwitchTo("Boosters", true,true);
				// Drops the first five characters of the pack name and hands the rest to the
				// lottery view.
				string bag = PackKind.Remove(0,5);
				LotteryContext.Instance.SetInView(bag, true);
				Head.Current.hide();
				LotteryLogic.Instance.PackLottery(PackKind);
				Skynet.From<UIService>().To<DailyDataService>(sss => sss._OpenBag());
				if(moneyKind == "coin"){
					FlurryLogger.Instance.Gold_Spent("BuyPack", moneyVal.ToString());
				}else{
					FlurryLogger.Instance.Diamond_Spent("BuyPack", moneyVal.ToString());
				}
			}else{
				BuyPack.IsShowingPack = false;
				// A failed coin purchase opens the shop on the gold top-up; any other currency
				// opens it on the diamond top-up.
				if(moneyKind == "coin"){
					Tail.Current.ShopClick();
					Tail.Current.show();
					Head.Current.ToAddGold();
				}else{
					Tail.Current.ShopClick();
					Tail.Current.show();
					Head.Current.ToAddDiamond();
				}
			}								
			}));
		}else{
			SelfUIManager.Instance.ShowNoNet();
			BuyPack.IsShowingPack = false;
		}
	}
	
	public void LeavePage(){
		Hide();
		OpenBag.Instance.SetInit();
		LotteryContext.Instance.Pack.SetActive(false);
		InByBuyPack = false;
	}
	
	public void SetRedPoint(){
		bool m = RedPointManager.Instance.Gate_NewCloth;
		if(m){
			RedPoint.Activate();
		}else{
			RedPoint.Deactivate();
		}
	}
	
	public void SetAgainPanel(){
		// The repeat price is 80% of the pack price truncated to an int, e.g. 250 becomes 200 and
		// 99 becomes 79.
		moneyVal = (int)(BuyPack.Current.PackVal*0.8f);
		moneyKind = BuyPack.Current.PackMode;
		AgainMoney.Value = moneyVal.ToString();
		if(moneyKind == "coin"){
			AgainIcon.Value = "gold";
		}else{
			AgainIcon.Value = "jewel";
		}
		Pack_Icon.Value = BuyPack.Current.ThisPack;
	}
		
	
	
}
