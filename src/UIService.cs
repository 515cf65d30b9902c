/*
 * Serves as the Skynet endpoint for UI messages: each IEnumerator handler, reached through
 * Skynet's To calls, forwards to a screen singleton such as Game, Head, Tail, MatchGame, MainPage,
 * Item or GameResult and finishes after one frame. Most handlers first check that the singleton
 * exists and is enabled and otherwise do nothing, so a message arriving while its screen is absent
 * is ignored. Some handlers call their singleton without a check and expect it to exist. At
 * start-up the service prepares and hides the main player, hides the remote player, then sends
 * itself StartGame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Entitas;

public class UIService : SkynetService {

	// Use this for initialization
	void Awake () {
		Skynet.ServiceOf (this);
	}

	// Use this for initialization
	void Start () {
		// These four messages go to MainPlayer in this order: parts and ball are applied and the
		// idle pose shown before the model is hidden, so it is ready when later shown.
		Skynet.From<UIService>().To<PlayerService>("MainPlayer",s => s.ChangeParts());
		Skynet.From<UIService>().To<PlayerService>("MainPlayer",s => s.ChangeBall());
		Skynet.From<UIService>().To<PlayerService>("MainPlayer",s => s.Show_Idle());
		Skynet.From<UIService>().To<PlayerService>("MainPlayer",s => s.Hide());

		// The remote player is hidden through the string-based send, and StartGame is then routed
		// back to this same service through Skynet rather than called directly.
		send ("RemotePlayer", "Hide");
		this.To<UIService>(s => s.StartGame());
	}

	// GAME-NET MANAGER MESSAGE

	public IEnumerator StartGame(){

		// The sign-in screen appears only when GameNetService reports a connected game server;
		// otherwise this message does nothing.
		if(Skynet.ServiceRef<GameNetService> ().GameServerConnected)
			SignIn.ShowSignIn ();
		yield return null;
	}

	// GAME CONTEXT MANAGER MESSAGE
	#region 
	public IEnumerator ChangeToStart(){
		// ChangeToStart Method
		if(Game.Current && Game.Current.Enabled)
		{	
			Game.Current._ChangeToStart();
		}
		yield return null;
	}

	public IEnumerator BeginNetGame(){
		if(Game.Current && Game.Current.Enabled)
		{	
			Game.Current.BeginNetGame();
		}
		yield return null;
	}

	public IEnumerator ChangeToEnd(){
		if(Game.Current && Game.Current.Enabled)
		{	
			Game.Current._ChangeToEnd();
		}
		yield return null;
	}

	public IEnumerator SwitchTo(string view_name)
	{
		// Views are switched through the switcher registered as "Change"; Show and SwitchToPre
		// below use the same switcher.
		ViewSwitcher switcher = ViewSwitcher.GetSwitcher("Change");
		switcher.SwitchTo(view_name, true,true);
		yield return null;
	}
	
	public IEnumerator Show(string view_name)
	{
		ViewSwitcher.GetSwitcher("Change").Show(view_name, true,true);
		yield return null;
	}
	
	public IEnumerator SwitchToPre()
	{
		ViewSwitcher.GetSwitcher("Change").SwitchToPrev();
		yield return null;
	}

	public IEnumerator ChangeToCountdown(){
		// ChangeToCountdown Method
		if(Game.Current && Game.Current.Enabled)
		{
			Game.Current._ChangeToCountdown();
		}
		yield return null;
	}
	
	public IEnumerator CountDownChange(int countdown){
		if(Game.Current && Game.Current.Enabled)
		{
			Game.Current._CountDownChange(countdown);
		}
		yield return null;
	}

	public IEnumerator GameCountDownChange(int countdown){
		// GameCountdown Method
		if(Game.Current && Game.Current.Enabled)
		{
			Game.Current._GameCountDownChange(countdown);
		}
		yield return null;
	}

	public IEnumerator ChangeToRoundStart(){
		// ChangeToRoundStart Method
		if(Game.Current && Game.Current.Enabled)
		{
			Game.Current._ChangeToRoundStart();
		}
		yield return null;
	}
	
	public IEnumerator ChangeToPlaying(){
		// ChangeToPlaying Method
		if(Game.Current && Game.Current.Enabled)
		{
			Game.Current._ChangeToPlaying();
		}
		yield return null;
	}
	
	public IEnumerator ChangeToResume(){
		// ChangeToResume Method
		if(Game.Current && Game.Current.Enabled)
		{
			Game.Current._ChangeToResume();
		}
		yield return null;
	}

	public IEnumerator ChangeToPause(){
		// ChangeToPause Method
		if(Game.Current && Game.Current.Enabled)
		{
			Game.Current._ChangeToPause();
		}
		yield return null;
	}

	public IEnumerator ChangeToGameOver(){
		// ChangeToGameOver Method
		Game.Current._ChangeToGameOver();
		yield return null;
	}

	public IEnumerator ChangeForceLevel(ShootForce sf){
		// ChangeForceLevel Method
		if(Game.Current)
		{
			Game.Current._ChangeForceLevel(sf);
		}
		yield return null;
	}
	
	public IEnumerator StartShoot(string player){
		// StartShoot Method
		if(Game.Current && Game.Current.Enabled)
		{
			Game.Current._StartShoot(player);
		}
		yield return null;
	}

	public IEnumerator Shoot(){
		// Shoot Method
		if(Game.Current && Game.Current.Enabled)
		{
			Game.Current._Shoot();
		}
		yield return null;
	}
	
	public IEnumerator Goal(int player, int score){
		// Goal Method
		if(Game.Current && Game.Current.Enabled)
		{
			Game.Current._Goal(player, score);
		}
		yield return null;
	}
	
	public IEnumerator RoundEnd(string player,int score){
		// RoundEnd Method
		if(Game.Current && Game.Current.Enabled)
		{
			Game.Current._RoundEnd(player, score);
		}
		yield return null;
	}

	public IEnumerator MatchSuccess(UserInfo CurrentUserInfo, UserInfo CurrentOpponent){
		// Matched When Start Game
		if(MatchGame.Current && MatchGame.Current.Enabled)
		{
			MatchGame.Current._MatchSuccess(CurrentUserInfo, CurrentOpponent);
		}
		yield return null;
	}

	public IEnumerator UserInfoUpdate(UserInfo userInfo){
		// Update
		Head.currentUserInfo = userInfo;
		if(Head.Current && Head.Current.Enabled)
		{
			Head.Current._UserInfoUpdate(userInfo);
		}
		yield return null;
	}

	public IEnumerator UpdateUser(UserInfo userInfo)
	{
		// Updates only the stored user info without refreshing any screen, unlike UserInfoUpdate
		// above.
		Head.currentUserInfo = userInfo;
		yield return null;
	}

	public IEnumerator UpdateUserNameNation(UserInfo userinfo)
	{
		MainPage.Current.UpdateUser (userinfo);
		yield return null;
	}

	public IEnumerator AddGoal(int player, int addscore,ShootState sst,ThisBall tb){
		if(Game.Current && Game.Current.Enabled)
		{
			Game.Current._AddGoal(player, addscore,sst,tb);
		}
		yield return null;
	}

	public IEnumerator HandleLockTouch(bool active)
	{
		// HandleLockTouch Method
		if (Game.Current && Game.Current.Enabled) {
			Game.Current._HandleLockTouch(active);
		}
		
		yield return null;
	}
	
	public IEnumerator HandleHead(bool active)
	{
		// true activates and false deactivates the Head screen, passing false to either call; a
		// missing Head is skipped. HandleTail below follows the same pattern.
		if (active) {
			if (Head.Current) {
				Head.Current.Activate (false);
			}
		} else {
			if (Head.Current) {
				Head.Current.Deactivate (false);
			}
		}
		yield return null;
	}
	
	public IEnumerator HandleTail(bool active)
	{
		if (active) {
			if (Tail.Current) {
					Tail.Current.Activate (false);
			}
		} else {
			if (Tail.Current) {
				Tail.Current.Deactivate (false);
			}
		}
		yield return null;
	}

	public IEnumerator TrainStart()
	{
		// Train Method
		if(Game.Current && Game.Current.Enabled)
		{
			Game.Current._TrainStart();
		}
		yield return null;
	}

	public IEnumerator SetGoalValue()
	{
		// Goal values are set on the End and GameResult screens before money is added, and both
		// screens must exist.
		End.Current.SetGoalValue ();
		GameResult.Current.SetGoalValue ();
		GameResult.Current.AddMoney ();
		yield return null;
	}

	public IEnumerator GameResultEnd(int main,int remote)
	{
		GameResult.Current.ShowWin (main, remote);
		yield return null;
	}

	public IEnumerator AnimMask(){
		// AnimMask Method
		if(Game.Current && Game.Current.Enabled)
		{
			Game.Current._AnimMask();
		}
		yield return null;
	}

	public IEnumerator CareerEnd(){
		// CareerEnd Method
		if(Game.Current && Game.Current.Enabled)
		{
			Game.Current._CareerEnd();
		}
		yield return null;
	}

	public IEnumerator DisallowTouch(){
		// Disallow Method
		if(Game.Current && Game.Current.Enabled)
		{
			Game.Current._DisallowTouch();
		}
		yield return null;
	}
	
	public IEnumerator AllowTouch(){
		// Allow Method
		if(Game.Current && Game.Current.Enabled)
		{
			Game.Current._AllowTouch();
		}
		yield return null;
	}

	public IEnumerator SetAbilityData()
	{
		if (Item.Current && Item.Current.Enabled) {
			Item.Current.StatisticsAbility();
		}
		yield return null;
	}

	public IEnumerator SetCareerBeginData(LevelInfoPart Level)
	{
		CareerBeginWindow.Current.SetContent (Level);
		Game.Current._SetCareerInfo (Level);
		yield return null;
	}

	public IEnumerator UpdateCareerData(int val)
	{
		Game.Current.UpdateCareerData (val);
		yield return null;
	}

	public IEnumerator UpdateBallUse(int val)
	{
		Game.Current.UpdateBallUse (val);
		yield return null;
	}

	public IEnumerator SetWireless(float delay)
	{
		if (Head.Current) {
			Head.Current.SetWireless (delay);
		}						
		yield return null;
	}

	public IEnumerator SetInitAbilityValue()
	{
		// Item.Current is used without a check here, unlike SetAbilityData above, which needs Item
		// to exist and be enabled.
		Item.Current.SetInitAbilityValue ();
		yield return null;
	}

	public IEnumerator SetCurrentAbility(bool my)
	{
		MatchGame.Current.SetCurrentAddSlip (my);
		yield return null;
	}

	public IEnumerator SetRemoteAbility(bool vis)
	{
		MatchGame.Current.AcRemoteAbility (vis);
		yield return null;
	}

	public IEnumerator StolenBall()
	{
		if (Game.Current && Game.Current.Enabled) {
			// The tutorial hears about the steal only after Game has handled it, and only while
			// Game is active and the tutorial reports it is running; BlockBall below does the same
			// for blocks.
			Game.Current._StolenBall();
            if (NewPlayerTeach.Instance.IsInTeach())
            {
                NewPlayerTeach.Instance.Stealed();
            }
		}
		yield return null;
	}

	public IEnumerator BlockBall()
	{
		if (Game.Current && Game.Current.Enabled) {
			Game.Current._BlockBall();
            if (NewPlayerTeach.Instance.IsInTeach())
            {
                NewPlayerTeach.Instance.Blocked();
            }
		}
		yield return null;
	}

	public IEnumerator ShowTimeout()
	{
		if (Game.Current && Game.Current.Enabled) {
			Game.Current._TimeOut();
		}
		yield return null;
	}

	public IEnumerator SetAddPerCent(long y)
	{
		if (Game.Current && Game.Current.Enabled) {
			Game.Current.SetAddPerCent(y);
		}
		yield return null;
	}

	public IEnumerator AddDiamond(int val,int Dir)
	{
		// The diamond change is passed to Head with an empty string as its last argument, and Head
		// must exist.
		Head.Current.AddDimond (val, Dir, string.Empty);
		yield return null;
	}

	public IEnumerator DailyRefresh()
	{
		// Mission must exist here, while the Tail red point is refreshed only when a Tail screen
		// is present.
		Mission.Current.SetIHaveCompleted ();
		if(Tail.Current)Tail.Current.SetRedPoint ();
		yield return null;
	}

	public IEnumerator HideForceProgress()
	{
		if (Game.Current && Game.Current.Enabled) {
			Game.Current.HideForceProgress();
		}
		yield return null;
	}
	
	public IEnumerator ShowForceProgress()
	{
		if (Game.Current && Game.Current.Enabled) {
			Game.Current.ShowForceProgress();
		}
		yield return null;
	}

	public IEnumerator UseMoney()
	{
		OneOneMode.Current.UseMoneyToMatch ();
		yield return null;
	}

	public IEnumerator CareerSetPersonInfo(bool one)
	{
		Game.Current._CareerSetPersonInfo (one);
		yield return null;
	}

	public IEnumerator SetTeachGamePanel()
	{
		Game.Current.SetTeachGamePanel ();
		yield return null;
	}

	public IEnumerator SlotTime()
	{
		if (MainPage.Current && MainPage.Current.Enabled) {
			// Both slot and limit checks run only when the main page exists and is enabled.
			MainPage.Current.JudgeSlot();
			MainPage.Current.JudgeLimit();
		}
		yield return null;
	}

	public IEnumerator SavePreMode()
	{
		OneOneMode.Current.SavePreMode ();
		yield return null;
	}

	public IEnumerator WaitServerceConfirm(string name)
	{
		InfoChangeWindow.Current.WaitServerceConfirm (name);
		yield return null;
	}

	public IEnumerator InitGameUI(GameType type){
		// InitGameUI, TeachInitGameUI, JudgeCanDunk and GetEmotion all call Game.Current unchecked
		// and expect it to exist.
		Game.Current.InitGameUI (type);
		yield return null;
	}

	public IEnumerator TeachInitGameUI(GameType type,float temp){
		Game.Current.TeachInitGameUI (type, temp);
		yield return null;
	}

	public IEnumerator JudgeCanDunk(ShootState sst){
		Game.Current.CanDunk(sst);
		yield return null;
	}

	public IEnumerator HideDunkFireParticle()
	{
		// The dunk fire effect lives on the SelfUIManager attached to this object, not on a screen
		// singleton.
		GetComponent<SelfUIManager> ().DunkFire.SetActive (false);
		yield return null;
	}

	public IEnumerator GetEmotion(string type)
	{
		Game.Current.GetEmotion (type);
		yield return null;
	}
	#endregion
}
