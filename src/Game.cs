/*
 * Drives the in-game HUD of a basketball shooting game, turning touch drags into a shot vector and
 * relaying slides, double taps and dunk ranges to GameContextService. A press calls StartForce,
 * Force adds drag deltas into forceX/forceY, and ReleaseForce scales them by 1000 and sends them.
 * That send happens on release, on a sideways flick, or from a polling timer. The _ChangeTo* and
 * _Career* handlers switch AllowTouch and the GestureManager together as the game state moves on.
 * Dunks run in stages: CanDunk fills Dunk_Energy, DoDunk arms a clock read in FixedUpdate,
 * StartDunkMoving slides a marker, and StopDunkMoving sends the marker position. Flags such as
 * Isp, player1Playing, IsFireShaking and maskAniming keep a second copy of an animation from
 * starting while one runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UReact;
using UReact.Views;
public class Game : View
{
	/// <summary>
	/// Set to the instance in Initialize, so it refers to whichever Game initialized last.
	/// </summary>
	public static Game Current;
	public ViewAction DragStart;
	public ViewAction Drag;
	public ViewAction Click;
	public float tLimited=0.8f;
	public bool AllowForce=true;
	/// <summary>
	/// Cleared by _CareerEnd and restored in OnViewEnabled; Back does nothing while it is false.
	/// </summary>
	private bool AllowBack=true;
	public ViewAction Press;
	public bool canDoubleClick=true;
	public ViewAction DoubleClick;
	
	public _int Countdown;
	public _int Goals1;
	public _int Goals2;
	/// <summary>
	/// Holds "MM:SS" text written by _GameCountDownChange, or "99:99" after _TrainStart.
	/// </summary>
	public _string GameCountdown;
	public _int AddGoal1;
	public _int AddGoal2;
	public _string FlyWord;

	public Label CountdownLabel;
	public Image ForceProgress;
	public Image ForceProgressLimited;
	public Label Player1AddScores;
	public Label Player2AddScores;
	public Label NetWord;
	public Label GameCountdownLabel;
	public Group NetGame;
	public Group PlaySingleGame;
	public UTexture Mask;
	public Image TeachPerfect;
	public Image ClockIcon;

	public _string info_Main_complete;
	public _string info_Main_completed;
	public Label info_Main_completeness;
	public _string info_Main_condition;
	public _int BallAmount;
	public Image TimeGroup;
	public Group BallGroup;

	public Label StolenLabel;
	public Label BlockedLabel;
	public Label TimeOutLabel;
	public Label DunkLabel;

	public _string MainPlayerName;
	public _string MainPlayerNation;
	public _string RemotePlayerName;
	public _string RemotePlayerNation;

	public Image ForceProgressBg;
	public Image Firing;
	public Image DunkLimitMove;
	public Image Firebg;
	public Image DunkProgressBg;

	public Image EmotionGroup;
	public Image Btn_Send_Emotion;
	public Label AddPercentLabel;
	public _int PercentValue;

	//===
	float _y = 0;
	/// <summary>
	/// Raw horizontal drag in pixels since StartForce; _y above is the vertical one, and
	/// ReleaseForce zeroes both.
	/// </summary>
	float _x = 0;
	/// <summary>
	/// Vertical drag scaled so that three quarters of the screen height gives 1, e.g. 405 px on a
	/// 1080 px screen gives 405/1080/3*4 = 0.5; it is capped at 1 but has no lower bound.
	/// </summary>
	public float forceY=0;
	/// <summary>
	/// Horizontal drag divided by screen width, clamped to [-1, 1].
	/// </summary>
	public float forceX=0;
	public float t=0;
	/// <summary>
	/// Grows by 34 per normal or bank shot and 50 per net shot in CanDunk; three normal shots give
	/// 102, which reaches the 100 needed to dunk.
	/// </summary>
	public int Dunk_Energy = 0;


	ShootForce shootForce;

	public bool AllowTouch=false;
	public bool AllowDown=false;
	/// <summary>
	/// Set by _DisallowTouch and cleared by _ChangeToStart, _CareerStart and _AllowTouch; it blocks
	/// StartForce and Force even while AllowTouch is true.
	/// </summary>
	public bool ForceStopTouch=false;
	bool canDunk=false;
	bool DunkLimitMoving=false;
	bool Dunking=false;
	/// <summary>
	/// Shoot ability of the repository entry with UID 0, loaded at start and used as a multiplier
	/// in SetAddPerCent.
	/// </summary>
	int Shoot=0;
	/// <summary>
	/// Once |forceY| passes 0.08 within a gesture, downward deltas are ignored, so vertical power
	/// can only grow.
	/// </summary>
	bool OnlyAcceptUp=false;
	public bool fastMode=false;
	/// <summary>
	/// Handle from Skynet.CancelableTimeout for the pending poll scheduled by StartForce;
	/// ReleaseForce calls and clears it.
	/// </summary>
	System.Action cancel=null;

	bool Isp=false;

	bool	BeginDunk=false;
	/// <summary>
	/// FixedUpdate adds 0.02 per step while BeginDunk is set and starts the marker at 0.6.
	/// </summary>
	float	DunkClock =0.0f;
	bool	IsMainDunk =false;

	
	public override void Initialize ()
	{
		base.Initialize ();
		Current=this;
		GameCountdown.DirectValue="00:00";
		GameCountdownLabel.Color=Color.white;
		ForceProgress.SetRunOnlyOnce(false);
		// Collapses the force bar to zero height while keeping its width.
		ForceProgress.GetComponent<UIStretch>().relativeSize=new Vector2(ForceProgress.GetComponent<UIStretch>().relativeSize.x,0.0f);
		Mask.Deactivate(false);
		DunkProgressBg.Deactivate(false);
	}
	
	public override void OnViewEnabled ()
	{
		base.OnViewEnabled ();
		Player1AddScores.Deactivate(false);
		Player2AddScores.Deactivate(false);
		NetWord.Deactivate(false);
		StolenLabel.Deactivate(false);
		BlockedLabel.Deactivate(false);
		TimeOutLabel.Deactivate(false);
		DunkLabel.Deactivate(false);
		NetGame.Activate(false);
		PlaySingleGame.Deactivate(false);
		Firebg.Deactivate(false);
		DunkProgressBg.Deactivate(false);
		Skynet.ServiceRef("UIService").send("PeopleCameraService","ClosePeopleCamera");
		Skynet.From<UIService>().To<LightService>(s=>s.IMOutDoor());
		ForceProgress.SetRunOnlyOnce(false);
		ForceProgress.GetComponent<UIStretch>().relativeSize=new Vector2(ForceProgress.GetComponent<UIStretch>().relativeSize.x,0.0f);
		StartCoroutine(WaitOpenSound());
		Mask.Deactivate(false);
		AllowBack=true;
		canDunk = false;
		Dunk_Energy = 0;
		EmotionGroup.Deactivate(false);
		Btn_Send_Emotion.Deactivate(false);
		// The TeachPerfect hint stays visible only while the teaching flow runs.
		if(!(NewPlayerTeach.Instance.IsInTeach())){
			TeachPerfect.Deactivate(false);
		}
	}

	public override void OnViewDisabled ()
	{
		base.OnViewDisabled ();
		// Leaving the view switches back to menu music, marks the mission complete and disables
		// gestures.
		MusicManager.Instance.StopAll();
		MusicManager.Instance.PlayMusic("startmenu");
		Mission.Current.SetIHaveCompleted();
		_CloseGesture();
		Gate_Juge = false;
		SelfUIManager.Instance.DunkFire.SetActive(false);
	}
	void Update(){
	}	

	IEnumerator WaitOpenSound()
	{
		// The 0.2 s wait delays the switch to game music after the view is enabled.
		yield return new WaitForSeconds(0.2f);
		MusicManager.Instance.StopAll();
		MusicManager.Instance.PlayMusic("game1");
	}
	
	public void Force(Vector2ActionData data)
	{
		if(ForceStopTouch)
			return;
		if(!AllowTouch)
			return;
		if(!AllowForce)
			return;

		// After OnlyAcceptUp is set, negative vertical deltas are dropped but horizontal deltas
		// still add up.
		if(OnlyAcceptUp){
			if(data.delta.y>0){
				_y+=data.delta.y;
				forceY=_y/Screen.height/3*4;
			}
		}else{
			_y+=data.delta.y;
			forceY=_y/Screen.height/3*4;
		}
		_x+=data.delta.x;
		forceX=_x/Screen.width;
		if(forceY > 1) forceY = 1;
		if(forceX > 1) forceX = 1;
		if(forceX < -1) forceX = -1;
		ForceProgress.GetComponent<UIStretch>().relativeSize=new Vector2(ForceProgress.GetComponent<UIStretch>().relativeSize.x,forceY);
		// A sideways flick with vertical under 0.05 and horizontal over 0.03 is sent at once;
		// clearing AllowForce keeps the later release in _onPress from sending again.
		if(Mathf.Abs(forceX)>0.03f && Mathf.Abs(forceY)<0.05f)
		{
			ReleaseForce();
			AllowForce=false;
		}

		if(Mathf.Abs(forceY)>0.08f)
		{
			OnlyAcceptUp=true;
		}

	}
	
	public void StartForce()
	{
		if(ForceStopTouch)
			return;
		
		if(!AllowTouch)
			return;

		// The poll below first fires after 0.5 s, then every 0.1 s, and sends as soon as |forceY|
		// passes 0.08; func is declared before it is assigned so the lambda can reschedule itself,
		// and each reschedule replaces cancel so ReleaseForce stops the latest timer.
		t=0;
		forceX=0;
		forceY=0;
		_x=_y=0;
		OnlyAcceptUp=false;
		ForceProgress.GetComponent<UIStretch>().relativeSize=new Vector2(ForceProgress.GetComponent<UIStretch>().relativeSize.x,0.0f);
		System.Action func=null;
		func=()=> {
			if(Mathf.Abs(forceY)>0.08f){
				ReleaseForce();
				AllowForce=false;
			}else{
				cancel=Skynet.CancelableTimeout(0.1f,()=>func());
			}
		};
		cancel=Skynet.CancelableTimeout(0.5f,()=>func());
	}
	/// <summary>
	/// Inputs are in thousandths; under 50 vertical the slide is Left or Right if |x| is at least
	/// 30, else None, otherwise the sign of y decides: (-40, 20) gives Left, (10, 20) gives None,
	/// (0, 60) gives Up.
	/// </summary>
	private SlideDir checkDir(long x, long y){
		 
		if (Mathf.Abs ((float)(y)) < 50f) {
			if (x <= -30) {
				return SlideDir.Left;
			} else if (x >= 30) {
				return SlideDir.Right;
			}
		} else {
			if(y<=0)
				return SlideDir.Down;
			else if (y>0)
				return SlideDir.Up;
		}
		return SlideDir.None;
	}
	
	public void ReleaseForce()
	{
		if(!AllowTouch)
			return;
		_x=_y=0;
		GameType a = Skynet.ServiceRef<GameContextService>().GetGameType();
		// Floors to thousandths, e.g. forceX 0.4567 becomes 456 and forceY -0.0012 becomes -2.
		long fx = Mathf.FloorToInt (forceX * 1000);
		long fy = Mathf.FloorToInt (forceY * 1000);
		// Outside teaching, an upward slide locks touch in shoot and training modes; in battle
		// modes it does so only when the main player is an attacker or attacker_postup; a later
		// state handler such as _RoundEnd reopens touch.
		if (NewPlayerTeach.Instance && !(NewPlayerTeach.Instance.IsInTeach ())) {
			if (a == GameType.Local_Shoot_2 || a == GameType.Remote_Shoot_2 || a == GameType.Train || a==GameType.Shoot_1) {
					if((Skynet.ServiceRef<GameContextService>().checkDir(fx,fy))==SlideDir.Up){
					AllowTouch = false;
					}
			}else if(a == GameType.Local_Battle || a == GameType.Remote_Battle){
					if((Skynet.ServiceRef<GameContextService>().checkDir(fx,fy))==SlideDir.Up){
					if(Skynet.ServiceRef<PlayerService>("MainPlayer").playerChar == PlayerChar.Attacker || Skynet.ServiceRef<PlayerService>("MainPlayer").playerChar == PlayerChar.Attacker_postup){
						AllowTouch = false;
					}
				}
			}
		}
		Skynet.From<UIService>().To<GameContextService>(s=>s.SendSlide(fx,fy));
		_.Log("@@@@@@@@@ReleaseForce:",fx,":",fy);
		// Stops the polling timer so it cannot send a second slide for the same gesture.
		if(cancel!=null){
			cancel();
			cancel=null;
		}
	}
	public void SetAddPerCent(long y){
		int temp = 0;
		// Maps y in (-150, 30] to a bucket near 0..9 that rises then falls: y = -40 gives
		// floor(75/150*9) = 4, y = 10 gives 7, folded to 9 - 7 = 2; the peak of 5 is for y from
		// about -31.7 to -15.
		if (y <= -150 || y > 30) {
			temp = 0;
		} else {
			temp = Mathf.FloorToInt((y- -115)/150.0f * 9);
		}
		if(temp > 5){
			temp = (9 - temp);
		}
		// Scales by ceil(Shoot/20), e.g. Shoot 45 gives 3 and bucket 4 becomes 12; Shoot 0 gives
		// 0; negative buckets, e.g. y = -140 gives -2, are clamped to 0 after the multiplication.
		temp *= Mathf.CeilToInt(Shoot/20.0f);
		if(temp < 0) temp = 0;
		PercentValue.Value = temp;
		StartCoroutine(PercentAnim());
	}
	/// <summary>
	/// Over about one second it slides the label anchor offset from 1.0 to 2.6 and fades alpha as 1
	/// - t after the first 0.02; at the end the offset goes back to 1.0 with alpha 0, and Isp skips
	/// overlapping runs.
	/// </summary>
	public IEnumerator PercentAnim(){
		if(Isp)
			yield break;
		Isp = true;
		float t=0;
		AddPercentLabel.SetRunOnlyOnce(false);
		while(t<=1){
			AddPercentLabel.GetComponent<UIAnchor>().relativeOffset.x = 1.6f*t+1.0f;
			if(t>=0.02f){
				AddPercentLabel.GetComponent<UIWidget>().alpha=1-t;
			}
			t+=Time.deltaTime;
			yield return null;
		}
		AddPercentLabel.GetComponent<UIAnchor>().relativeOffset.x = 1.0f;
		AddPercentLabel.GetComponent<UIWidget>().alpha=0;
		AddPercentLabel.SetRunOnlyOnce(true);
		Isp = false;
	}

	
	public void _onPress(BoolActionData data)
	{
		if(!AllowTouch)
			return;
		// Press down starts a gesture and re-arms AllowForce; release sends only if neither a
		// flick nor the poll has already sent and cleared AllowForce.
		if(data.state)
		{
			StartForce();
			AllowForce=true;
		}
		else
		{
			if(AllowForce)
			{
				ReleaseForce();
				AllowForce=false;
			}
		}
	}
	
	public void _onDoubleClick()
	{
		// Without dunk energy a double tap only shakes the fire meter; with it, a double tap is
		// sent unless a dunk is already under way.
		if(!canDunk){
			StartCoroutine(FireShakeAnim());
		}else{
			if(Dunking){
				return;
			}
			Skynet.From<UIService>().To<GameContextService>(s => s.SendDoubleTap());
		}
	}

	bool IsInTeach;
	bool IsFireShaking;

	public void _onClick()
	{
		// During teaching, clicks do not stop the marker; FixedUpdate's teaching branch pauses it
		// instead.
		if(NewPlayerTeach.Instance.IsInTeach())
		{
			return;
		}
		if(DunkLimitMoving)
		{
			StopDunkMoving();
		}
	}
	/// <summary>
	/// Records teaching mode for StopDunkMoving and FixedUpdate; for the main player it spends the
	/// energy, drains the meter and hides the force bar, and in every case sets BeginDunk so
	/// FixedUpdate starts the marker after 0.6 s.
	/// </summary>
	public void DoDunk(bool isMain){
		if(NewPlayerTeach.Instance.IsInTeach()){
			IsInTeach = true;
		}else{
			IsInTeach = false;
		}
		IsMainDunk = isMain;
		if(isMain){
			canDoubleClick = true;
			canDunk = false;
			Dunk_Energy = 0;
			StartCoroutine(FiringDisappearAnim());
			SelfUIManager.Instance.DunkFire.SetActive(false);
			DunkClock = 0.0f;
			HideForceProgress();
		}
		BeginDunk = true;


	}
	public void CanDunk(ShootState sst){
		if(Dunking){
			return;
		}
		// Have_SetDunk limits energy gain to one call per round; _RoundEnd and _ChangeToStart
		// clear it, and states other than net, normal or bank shots still use up the call while
		// adding nothing.
		if(Have_SetDunk){
			return;
		}
		Have_SetDunk = true;
		if(sst == ShootState.BankShot || sst == ShootState.NormalShot){
			Dunk_Energy += 34;
		}else if (sst == ShootState.Net){
			Dunk_Energy += 50;
		}
		if(Dunk_Energy >= 100){
			 canDunk = true;
			// Crossing 100 lights the dunk fire particles and enables the double tap dunk.
			SelfUIManager.Instance.DunkFire.SetActive(true);
			SelfUIManager.Instance.DunkFire.GetComponent<ParticleSystem>().Play();

		}
		SetFireProgress();
	}
	public void DunkMiss(){
		if(Dunking){
			DunkLabel.Activate(false);
			StartCoroutine(PlayLabelAnim(DunkLabel));
			if(NewPlayerTeach.Instance.IsInTeach()){
				NewPlayerTeach.Instance.DunkMiss();
			}
		}
	}
	internal void GetEmotion(string type){
		Debug.Log("GET EMOTION");
		EmotionGroup.Activate(false);
		// Stopping the previous hide coroutine means each new emotion gets its own full second on
		// screen.
		if(DelayHide != null){
			StopCoroutine(DelayHide);
		}
		DelayHide = StartCoroutine(DelayHideEmotion());
	}
	private Coroutine DelayHide;

	IEnumerator DelayHideEmotion(){
		yield return new WaitForSeconds(1);
		EmotionGroup.Deactivate(false);
	}
	
	public void Back()
	{
		if(NewPlayerTeach.Instance.IsInTeach())
			return;
		if(!AllowBack){
			return;
		}
		MusicManager.Instance.ClickButton();
		Skynet.From<UIService>().To<GameContextService>(s=>s.PauseGame());
	}
	
	public void _ChangeToStart()
	{
		ForceStopTouch = false;
		CountdownLabel.Deactivate(false);
		Goals1.Value = 0;
		Goals2.Value = 0;
		AllowTouch = true;
		_OpenGesture();
		//获取投篮能力值 shoot
		Shoot = ActiveStore.ASModel<SelfAbilityInfo>.Repository.Where(e=>e.UID==0).First().shoot;
		Dunking = false;;
		Have_SetDunk = false;
	}
	
	public void _ChangeToCountdown()
	{
		Goals1.Value = 0;
		Goals2.Value = 0;
		CountdownLabel.Activate(false);
		Countdown.Value = 3;
		ChangeCoundDownLabel();
		// The main player's name arrives through a callback, while the opponent's is read
		// directly, so the two can fill at different times.
		Skynet.ServiceRef<UIService>("UIService").sendcb("GameContextService","GetUserInfo",(objs)=> {
			var userInfo = objs[0] as UserInfo;
			MainPlayerName.Value = userInfo.name;
			MainPlayerNation.Value = userInfo.nation;
		});
		var remoteInfo = Skynet.ServiceRef<GameContextService>().GetOpponentInfo();
		RemotePlayerName.Value = remoteInfo.name;
		RemotePlayerNation.Value = remoteInfo.nation;
		
	}
	
	//example: _CareerSetPersonInfo(true)==PlayerOne  ;  _CareerSetPersonInfo(false)==PlayerTwo
	
	public void _CareerSetPersonInfo(bool one){
		// Both branches fill the main player from GetUserInfo; for player two the opponent gets a
		// random name at index 0..599, since the integer Random.Range excludes its maximum, so the
		// RandomName store needs at least 600 entries, and the nation is set to "Default".
		if(one){
			Skynet.ServiceRef<UIService>("UIService").sendcb("GameContextService","GetUserInfo",(objs)=> {
				var userInfo = objs[0] as UserInfo;
				MainPlayerName.Value = userInfo.name;
				MainPlayerNation.Value = userInfo.nation;
			});

		}else{
			Skynet.ServiceRef<UIService>("UIService").sendcb("GameContextService","GetUserInfo",(objs)=> {
				var userInfo = objs[0] as UserInfo;
				MainPlayerName.Value = userInfo.name;
				MainPlayerNation.Value = userInfo.nation;
				int a = Random.Range(0,600);
				RemotePlayerName.Value = StaticStore<RandomName>.Load().Infos[a].name.ToString();
				RemotePlayerNation.Value = "Default";
			});
		}
	}
	
	public void _CountDownChange(int countdown)
	{
		Countdown.Value=countdown;
		StartCoroutine(CoundDownAnim());
	}

	/// <summary>
	/// t advances at twice real time, so the scale and alpha curves play over about half a second,
	/// ending at scale 1.4.
	/// </summary>
	public IEnumerator CoundDownAnim()
	{
		float t=0;
		while(t<1.0f){
			CountdownLabel.transform.localScale= Vector3.one*1.4f*AnimationContext.Instance.CountDownScale.Evaluate(t);
			CountdownLabel.GetComponent<UIWidget>().alpha=AnimationContext.Instance.CountDownAlpha.Evaluate(t);
			t+=Time.deltaTime*2;
			yield return null;
		}
		CountdownLabel.transform.localScale= Vector3.one*1.4f;
	}
	
	public void _GameCountDownChange(int countdown)
	{
		// -2 leaves the displayed time unchanged.
		if(countdown == -2){
			return;
		}
		string minute;
		// Zero-pads minutes and seconds: 125 gives "02:05" and 605 gives "10:05"; any negative
		// value is overwritten to "00:00" below.
		if(countdown/60 >= 0 && countdown/60 <= 9){
			minute = "0" + (countdown/60).ToString();
		}else{
			minute = (countdown/60).ToString();
		}
		string second;
		if(countdown%60 >=0 && countdown%60 <= 9){
			second = "0" + (countdown%60).ToString();
		}else{
			second = (countdown%60).ToString();
		}
		if(countdown< 0){
			minute = "00";
			second = "00";
		}
		GameCountdown.Value= minute + ":" + second;
		// The timer turns red at 10 seconds and below and is white from 11 up.
		if(countdown > 10){
			GameCountdownLabel.Color = Color.white;
		}else{
			GameCountdownLabel.Color = Color.red;
		}
	}
	
	public void _ChangeToRoundStart()
	{
		// Each state handler pairs AllowTouch with enabling or disabling the GestureManager, so
		// touch and gestures switch together.
		AllowTouch=false;
		_CloseGesture();
	}
	

	
	public void _ChangeToPlaying()
	{
		AllowTouch=true;
		_OpenGesture();

	}
	
	public void _ChangeToResume()
	{
		AllowTouch = true;
		_OpenGesture();
	}
	
	public void _ChangeToPause()
	{
		AllowTouch = false;
		_CloseGesture();
	}

	public void _ChangeToEnd()
	{
		AllowTouch = false;
		_CloseGesture();
	}
	
	public void _ChangeToGameOver()
	{

		AllowTouch=false;
		_CloseGesture();
	}
	
	public void _TrainStart()
	{
		GameCountdown.Value = "99:99";
		GameCountdownLabel.Color = Color.white;
	}
	
	public void _CloseGesture()
	{
		// Clearing gestures as well as disabling drops any gesture still pending.
		GestureManager.Instance.isEnabled=false;
		GestureManager.Instance.ClearGesture();
	}
	
	public void _OpenGesture()
	{
		GestureManager.Instance.isEnabled=true;
	}
	
	public void _ChangeForceLevel(ShootForce sf)
	{
		shootForce=sf;
		switch(sf)
		{
		// Level_1 and Level_2 place the limit marker at 0.36 or 0.56 of the bar height; other
		// levels keep the previous offset but still enable the anchor.
		case ShootForce.Level_1:ForceProgressLimited.GetComponent<UIAnchor>().relativeOffset=new Vector2(0,0.36f);break;
		case ShootForce.Level_2:ForceProgressLimited.GetComponent<UIAnchor>().relativeOffset=new Vector2(0,0.56f);break;
		}
		ForceProgressLimited.GetComponent<UIAnchor>().enabled=true;
		
	}

	public void HideForceProgress() {
		ForceProgressBg.Deactivate(false);
		Firebg.GetComponent<UIWidget>().alpha=0;
		SelfUIManager.Instance.DunkFire.SetActive(false);
	}

	public void ShowForceProgress() {
		ForceProgressBg.Activate(false);
		Firebg.GetComponent<UIWidget>().alpha=1;
		if(Dunk_Energy >= 100){
			SelfUIManager.Instance.DunkFire.SetActive(true);
		}else{
			SelfUIManager.Instance.DunkFire.SetActive(false);
		}
		// Before teaching step 4 the TeachPerfect hint stays visible.
		if(NewPlayerTeach.Instance.IsInTeach()&&NewPlayerTeach.Instance.GetStep()<4){
			return;
		}
		TeachPerfect.Deactivate(false);
	}
	
	public void _StartShoot(string player)
	{
		// Only the main player's shot locks input; _RoundEnd for that player reopens it.
		if(player=="MainPlayer")
		{
			AllowTouch=false;
			_CloseGesture();
		}
	}
	
	public void _Shoot()
	{
	}
	
	public void _Goal(int player,int score)
	{
		if(player==1)
		{
			Goals1.Value = score;
		}
		else
		{
			Goals2.Value = score;
		}
	}
	bool Have_SetDunk=false;
	/// <summary>
	/// For the main player, ending a round reopens touch, empties the force bar, ends any dunk and
	/// allows energy gain again.
	/// </summary>
	public void _RoundEnd(string player,int score)
	{
		if(player=="MainPlayer")
		{
			AllowTouch=true;
			_OpenGesture();
			Goals1.Value = score;
			ForceProgress.GetComponent<UIStretch>().relativeSize=new Vector2(ForceProgress.GetComponent<UIStretch>().relativeSize.x,0.0f);
			if(Dunking){
				Dunking = false;
			}
			Have_SetDunk = false;
		}
		else
		{
			Goals2.Value = score;
		}
	}
	
	public void _StolenBall()
	{
		StolenLabel.Activate(false);
		StartCoroutine(PlayLabelAnim(StolenLabel));
		
	}
	
	public void _BlockBall()
	{
		BlockedLabel.Activate(false);
		StartCoroutine(PlayLabelAnim(BlockedLabel));
		
	}
	public void _TimeOut()
	{
		TimeOutLabel.Activate(false);
		StartCoroutine(PlayLabelAnim(TimeOutLabel));	
	}
	
	public void _HandleLockTouch(bool enable)
	{
		AllowTouch = enable;
	}

	public void InitGameUI(GameType type){
		Dunk_Energy = 0;
		// Battle modes use the clock2 sprite and show an empty fire meter; other modes hide the
		// meter.
		if(type == GameType.Local_Battle || type == GameType.Remote_Battle){
			ClockIcon.GetComponent<UISprite>().spriteName = "clock2";
			Firebg.Activate(false);
			Firing.GetComponent<UISprite>().fillAmount = 0;
		}else{
			ClockIcon.GetComponent<UISprite>().spriteName = "clock";
			Firebg.Deactivate(false);
		}
		SelfUIManager.Instance.DunkFire.SetActive(false);
	}


	public void TeachInitGameUI(GameType type,float temp){
		// temp is the fill fraction, e.g. 0.5 gives energy 50 and a half-filled meter; exactly 1.0
		// also arms the dunk through TeachShowFire.
		Dunk_Energy = (int)(temp * 100);
		if(type == GameType.Local_Battle || type == GameType.Remote_Battle){
			ClockIcon.GetComponent<UISprite>().spriteName = "clock2";
			Firebg.Activate(false);
			Firing.GetComponent<UISprite>().fillAmount = temp;
		}else{
			ClockIcon.GetComponent<UISprite>().spriteName = "clock";
			Firebg.Deactivate(false);
		}
		if(temp==1.0f){
			TeachShowFire(true);
		}else{
			SelfUIManager.Instance.DunkFire.SetActive(false);
		}
	}
	
	public void TeachShowFire(bool ac){
		if(ac){
			Firebg.Activate(false);
			Firing.GetComponent<UISprite>().fillAmount = 1;
			canDunk = true;
			SelfUIManager.Instance.DunkFire.SetActive(true);
			SelfUIManager.Instance.DunkFire.GetComponent<ParticleSystem>().Play();
		}else{
			Firebg.Deactivate(false);
		}
	}
	
	/// <summary>
	/// Scores for a player are ignored until ResumeAnim clears that player's flag one second after
	/// the previous popup.
	/// </summary>
	public void _AddGoal(int player,int addscore,ShootState sst,ThisBall tb)
	{
		if(addscore==0)
			return;

		if(player == 1)
		{
			if(player1Playing){
				return;
			}
			player1Playing=true;
			Player1AddScores.Activate(false);
			// Net shots use green gradients and a fly word chosen in priority order: special ball
			// "Score x2", then "PERFECT DUNK" while dunking, else "PERFECT SHOOT".
			if(sst == ShootState.Net){
				Player1AddScores.GetComponent<UILabel>().gradientTop = new Color(0.62f, 0.99f, 0.72f);
				Player1AddScores.GradientTopColor = new Color(0.62f, 0.99f, 0.72f);
				Player1AddScores.GetComponent<UILabel>().gradientBottom = new Color(0.16f, 0.90f, 0.0f);
				Player1AddScores.GradientBottomColor = new Color(0.16f, 0.90f, 0.0f);
				NetWord.Activate(false);
				if(tb == ThisBall.Special){
					FlyWord.Value = "Score x2";
				}else if (Dunking){
					FlyWord.Value = "PERFECT DUNK";
				}else{
					FlyWord.Value = "PERFECT SHOOT";
				}
				StartCoroutine(PlayLabelAnim(NetWord));
			}else if(sst == ShootState.NormalShot || sst == ShootState.BankShot){
				Player1AddScores.GetComponent<UILabel>().gradientTop = new Color(0.99f, 1f, 0.71f);
				Player1AddScores.GradientTopColor = new Color(0.99f, 1f, 0.71f);
				Player1AddScores.GetComponent<UILabel>().gradientBottom = new Color(0.88f, 0.58f, 0.02f);
				Player1AddScores.GradientBottomColor = new Color(0.88f, 0.58f, 0.02f);
				if(tb == ThisBall.Double || tb == ThisBall.Special){
					NetWord.Activate(false);
					FlyWord.Value = "Score x2";
					StartCoroutine(PlayLabelAnim(NetWord));
				}
				if(Dunking){
					NetWord.Activate(false);
					FlyWord.Value = "NICE";
					StartCoroutine(PlayLabelAnim(NetWord));
				}
			}
			AddGoal1.Value = addscore;
			StartCoroutine(PlayLabelAnim(Player1AddScores));
			
			StartCoroutine(ResumeAnim(Player1AddScores));
		}
		else
		{
			if(player2Playing){
				return;
			}
			player2Playing=true;
			Player2AddScores.Activate(false);
			AddGoal2.Value = addscore;
			StartCoroutine(PlayLabelAnim(Player2AddScores));
			StartCoroutine(ResumeAnim(Player2AddScores));
		}
	}
	bool player1Playing=false;
	bool player2Playing=false;
	
	/// <summary>
	/// Each label's start position is captured the first time its position window runs and reused
	/// later, so repeated popups start from the same spot instead of from wherever the last one
	/// ended.
	/// </summary>
	bool first1;
	bool first2;
	bool first3;

	Vector3 BeginPos1;
	Vector3 EndPos1;
	Vector3 BeginPos2;
	Vector3 EndPos2;
	Vector3 BeginPos3;
	Vector3 EndPos3;
	
	/// <summary>
	/// Time runs at 1.2 times real speed up to TotleChangeTime, with separate scale, position and
	/// alpha windows driven by PlayerStaticData curves; the position target is chosen by the
	/// label's GameObject name, and the label is deactivated when done.
	/// </summary>
	IEnumerator PlayLabelAnim(Label player)
	{
		float t=0.0f;
		Vector4 co=player.GetComponent<UIWidget>().color;
		player.transform.localScale=PlayerStaticData.Instance.BeginScale;
		co.w=1;
		while(t<PlayerStaticData.Instance.TotleChangeTime)
		{
			t+=Time.deltaTime*1.2f;
			if(t>=PlayerStaticData.Instance.ScStartTime && t<=PlayerStaticData.Instance.ScStartTime+PlayerStaticData.Instance.ScDuration)
			{
				player.transform.localScale=PlayerStaticData.Instance.BeginScale+(PlayerStaticData.Instance.EndScale1-PlayerStaticData.Instance.BeginScale)*PlayerStaticData.Instance.GetGoalSize.Evaluate(t);
			}
			if(t>=PlayerStaticData.Instance.PosStartTime && t<=PlayerStaticData.Instance.PosStartTime+PlayerStaticData.Instance.PosDuration)
			{
				if(player.name=="Player1AddScores")
				{
					if(!first1)
					{
						BeginPos1=player.transform.localPosition;
						EndPos1=BeginPos1+PlayerStaticData.Instance.EndPosition1-PlayerStaticData.Instance.BeginPosition1;
						first1=true;
					}
					player.transform.localPosition=BeginPos1+(EndPos1-BeginPos1)*PlayerStaticData.Instance.GetGoalOffset.Evaluate(t);
				}
				else if(player.name=="Player2AddScores")
				{
					if(!first2)
					{
						BeginPos2=player.transform.localPosition;
						EndPos2=BeginPos2+PlayerStaticData.Instance.EndPosition2-PlayerStaticData.Instance.BeginPosition2;
						first2=true;
					}
					player.transform.localPosition=BeginPos2+(EndPos2-BeginPos2)*PlayerStaticData.Instance.GetGoalOffset.Evaluate(t);
				}
				else if(player.name=="NetWord")
				{
					if(!first3)
					{
						BeginPos3=player.transform.localPosition;
						EndPos3=BeginPos3+PlayerStaticData.Instance.EndPosition3-PlayerStaticData.Instance.BeginPosition3;
						first3=true;
					}
					player.transform.localPosition=BeginPos3+(EndPos3-BeginPos3)*PlayerStaticData.Instance.GetGoalOffset.Evaluate(t);
				}
			}
			if(t>=PlayerStaticData.Instance.AlphaStartTime && t<=PlayerStaticData.Instance.AlphaStartTime+PlayerStaticData.Instance.AlphaDuration)
			{
				co.w=PlayerStaticData.Instance.GetGoalAlpha.Evaluate(t);
				player.GetComponent<UIWidget>().color=co;
			}
			yield return null;
		}
		player.Deactivate(false);
		
	}
	
	/// <summary>
	/// Releases the per-player popup guard after one second; labels with other names change no
	/// flag.
	/// </summary>
	public IEnumerator ResumeAnim(Label player)
	{
		yield return new WaitForSeconds(1.0f);
		if(player.name=="Player1AddScores")
		{
			player1Playing=false;
		}else if(player.name =="Player2AddScores")
		{
			player2Playing=false;
		}
	}
	
	public void _SetCareerInfo(LevelInfoPart Level){
		CountdownLabel.Deactivate(false);
		ForceProgress.GetComponent<UIStretch>().relativeSize=new Vector2(ForceProgress.GetComponent<UIStretch>().relativeSize.x,0.0f);
		ForceProgress.enabled=true;
		bool time=false,ball = false;
		PlaySingleGame.Activate(false);
		// Mode 1 hides the network group; any other mode shows it.
		if (Level.mode == 1) {
			NetGame.Deactivate(false);
		}else{
			NetGame.Activate(false);
		}
		// Condition and mission_num are parallel comma lists, e.g. "time,use_ball" with "60,10"
		// gives a 01:00 timer and 10 balls; a missing task, a shorter mission_num or a non-numeric
		// entry makes this throw.
		var TaskInfo=StaticStore<TaskInfo>.Load().Infos.Where(e=>e.id==Level.mission).FirstOrDefault();
		string[] s1 = TaskInfo.condition.Split(',');
		string[] s2 = Level.mission_num.Split(',');
		for (int i = 0; i < s1.Length; i++) {
			if(s1[i] == "time")
			{
				TimeGroup.Activate(false);
				_GameCountDownChange(int.Parse(s2[i]));
				time = true;
			}else if(s1[i] == "use_ball")
			{
				BallGroup.Activate(false);
				BallAmount.Value=int.Parse(s2[i]);
				ball = true;
			}
		}
		if(!ball){
			BallGroup.Deactivate(false);
		}
		if(!time){
			TimeGroup.Deactivate(false);
		}
		
		SetInitValue();
		
		string[] s = Level.mission_num.Split(',');
		// The task description is a format string filled from the mission_num parts, and the first
		// part is shown as the target.
		info_Main_condition.Value =  string.Format(TaskInfo.description,s);
		info_Main_complete.Value= SingleGame.Instance.BackMainVal().ToString() ;
		
		info_Main_completed.Value=Level.mission_num.Split(',')[0];
		
	}
	
	public void UpdateCareerData(int val){
info_Main_complete.Value= val.ToString() ;
	}
	
	public void UpdateBallUse(int val){
		// Negative ball counts show as 0.
		if(val<0)
			val=0;
		BallAmount.Value=val;
	}
	
	public void _CareerStart()
	{
		ForceStopTouch = false;
		AllowTouch = true;
		_OpenGesture();
		Shoot = ActiveStore.ASModel<SelfAbilityInfo>.Repository.Where(e=>e.UID==0).First().shoot;
	}

	public void _CareerEnd()
	{
		AllowTouch = false;
		_CloseGesture();
		// Ending a career round also blocks Back until the view is enabled again.
		AllowBack = false;
	}
	public void _AllowTouch(){
		ForceStopTouch = false;
		_CareerStart();
	}

	public void _DisallowTouch(){
		ForceStopTouch = true;
		_CareerEnd();
	}
	
	public void SetInitValue(){
		Goals1.Value = 0;
		Goals2.Value = 0; 
	}
	
	/// <summary>
	/// Escape is blocked for the whole mask fade; maskAniming keeps a second fade from starting.
	/// </summary>
	public void _AnimMask()
	{
		if(maskAniming)
			return;
		ListenEscape.Instance.Forbid=true;
		Skynet.Fork(maskBody());
	}
	
	bool maskAniming=false;
	IEnumerator maskBody()
	{
		maskAniming=true;
		Mask.Activate(false);
		AllowTouch=false;
		// Alpha falls from 1.4 to 0 at 1/1.2 per second, taking about 1.68 s; touch is turned off
		// here and not restored by this coroutine.
		float t=1.4f;
		Mask.GetComponent<UITexture>().enabled=true;
		while(t>0)
		{
			t-=Time.deltaTime/1.2f;
			Mask.GetComponent<UITexture>().alpha=t;
			yield return null;
		}
		maskAniming=false;
		Mask.Activate(false);
		ListenEscape.Instance.Forbid=false;
	}
	
	public bool MaskIsShowing()
	{
		return maskAniming;
	}
	

	public void ChangeCoundDownLabel(){
		CountdownLabel.transform.localScale= Vector3.one*1.4f;
	}

	public void SetTeachGamePanel(){
		CountdownLabel.Deactivate(false);
		ForceProgress.GetComponent<UIStretch>().relativeSize = new Vector2(ForceProgress.GetComponent<UIStretch>().relativeSize.x,0);
		ForceProgress.enabled=true;
		PlaySingleGame.Deactivate(false);
		NetGame.Deactivate(false);
		TimeGroup.Deactivate(false);
		BallGroup.Deactivate(false);
		Goals1.Value = 0;
		Goals2.Value = 0; 
		MainPlayerName.Value = "PLAYER";
		MainPlayerNation.Value = "Default";
	}

	bool Gate_Juge=false;
	public void BeginNetGame(){
		Gate_Juge = true;
	}
	public void SetFireProgress(){
		// Energy 68 fills the meter to 0.68; values of 100 and above cap at 1.
		float temp = ((float)(Dunk_Energy))/100;
		if(temp >= 1.0f){
			temp = 1.0f;
		}
		Firing.GetComponent<UISprite>().fillAmount = temp;
	}
	public void StartDunkMoving(){
		// The begin-range message is always sent, but only the main player's dunk sets Dunking and
		// shows the moving marker from offset 0.
		Skynet.From<UIService>().To<GameContextService>(s=>s.SendBeginRange());
		if(IsMainDunk){
			Dunking = true;
			DunkLimitMove.SetRunOnlyOnce(false);
			DunkProgressBg.Activate(false);
			DunkLimitMove.GetComponent<UIAnchor>().relativeOffset.x = 0f;
			DunkLimitMove.GetComponent<UIAnchor>().enabled = true;
			DunkLimitMoving = true;
		}

	}
	
	public void StopDunkMoving(){
		DunkLimitMoving = false;
		DunkLimitMove.SetRunOnlyOnce(true);
		// The marker offset is sent in thousandths, e.g. 0.62 becomes 620; in teaching a fixed 670
		// is sent, matching the 0.66 to 0.68 pause window in FixedUpdate.
		long x = (long)(DunkLimitMove.GetComponent<UIAnchor>().relativeOffset.x*1000);
		if(IsInTeach){
			Skynet.From<UIService>().To<GameContextService>(s=>s.SendRange(670L));
		}else{
			if(Dunking){
				Skynet.From<UIService>().To<GameContextService>(s=>s.SendRange(x));
			}
		}
		DunkProgressBg.Deactivate(false);
		// The click particle plays only for positions from 540 to 800.
		if(x >= 540 && x <= 800){
			SelfUIManager.Instance.ClickParticle.GetComponent<ParticleSystem>().Play();
		}



	}

	public IEnumerator FiringDisappearAnim()
	{
		float t=0.0f;
		while(t<=1)
		{
			// Drains the fill from 1 to 0 over about one second.
			Firing.GetComponent<UISprite>().fillAmount=1+(-1*t);
			t+=Time.deltaTime;
			yield return null;
		}
		Firing.GetComponent<UISprite>().fillAmount=0;
	}
	public IEnumerator FireShakeAnim()
	{
		if(IsFireShaking){
			yield break;
		}
		// Alpha 0 means HideForceProgress has hidden the meter, so no shake is shown.
		if(Firebg.GetComponent<UIWidget>().alpha==0){
			yield break;
		}
		IsFireShaking = true;
		Firebg.SetRunOnlyOnce(false);
		Firing.SetRunOnlyOnce(false);
		float t=0.0f;
		while(t<=1)
		{
			if(t<=0.5f){
				// Scale pulses from 1 up to 1.5 and back to 1 over about 0.2 s, since t advances
				// at five times real time.
				Firebg.transform.localScale=  Vector3.one*(1+t);
			}else{
				Firebg.transform.localScale=  Vector3.one*(2-t);
			}
			t+=Time.deltaTime*5;
			yield return null;
		}
		Firebg.SetRunOnlyOnce(true);
		Firing.SetRunOnlyOnce(true);
		IsFireShaking = false;
	}

	public void FixedUpdate(){
		if(DunkLimitMoving)
		{
			if(IsInTeach){
				// In teaching the marker moves 0.019 per step and reaches the window on step 35
				// (0.665), where time is frozen and the tutorial advances; with timeScale 0
				// FixedUpdate no longer runs until it is restored.
				DunkLimitMove.GetComponent<UIAnchor>().relativeOffset.x +=0.019f;
				float a = DunkLimitMove.GetComponent<UIAnchor>().relativeOffset.x;
				if(a < 0.68f && a > 0.66f){
					Time.timeScale = 0.0f;
					DunkLimitMoving = false;
					NewPlayerTeach.Instance.NextStep();
				}
				if(a >= 1.0f){
					StopDunkMoving();
				}
			}else{
				// Outside teaching the marker moves 0.01 per fixed step, so it reaches 1.0 after
				// 100 steps (2 s at a 0.02 s step) and stops on its own if nobody clicks.
				DunkLimitMove.GetComponent<UIAnchor>().relativeOffset.x +=0.01f;
				float a = DunkLimitMove.GetComponent<UIAnchor>().relativeOffset.x;
				if(a >= 1.0f){
					StopDunkMoving();
				}
			}
		}
		if(BeginDunk){
			// 0.6 is reached after 30 fixed steps.
			DunkClock += 0.02f;
			if(DunkClock >= 0.6f){
				StartDunkMoving();
				BeginDunk = false;
			}
		}
	}

	public void SendEmotion(){
		Debug.Log("Send Emotion");
		// Every call sends emotion "0".
		Skynet.From<FrameService>().To<GameNetService>(s=>s.SendEmotion("0"));
	}
}
