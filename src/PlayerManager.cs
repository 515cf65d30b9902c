/*
 * Drives one player by forwarding animation requests to PAM, ball state to BM, the ball's shadow
 * layer to Shadow and hoop setup to Hoop. _Init places the player; Play (or CareerReady then
 * CareerPlay) puts the ball in hand. The shoot, hook and dunk coroutines start an animation whose
 * callback releases the ball, and RoundEnd takes the ball back and moves to the next point. The
 * blocked and ballShot flags are cleared at each shot, set by _Blocked and _BallShot, and read by
 * PAM through delegates. Side-step coroutines target CurrentLocalPos or a point 0.7 units to one
 * side.
 */
using FMath;
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>
/// PlayerManager is player hand down ball manager
/// </summary>
public class PlayerManager : MonoBehaviour
{
	/// <summary>
	/// Set true by Play and CareerPlay and false by Stop; RoundEnd does nothing while it is false.
	/// </summary>
	public bool Playing;
	/// <summary>
	/// Cleared when each shot or hook starts and set by _Blocked, so a block from an earlier shot
	/// is not seen by the next one.
	/// </summary>
	public bool blocked;
	public bool ballShot;
	public Transform Target;
	/// <summary>
	/// True from the start of a shot or hook until RoundEnd, Play or CareerPlay clears it.
	/// </summary>
	public bool IsShooting;
	public AvatarManager AM;
	public BallManager BM;
	public PlayerAnimManager PAM;
	public ProjectorManager Shadow;
	public BasketHoopManager Hoop;
	public GameObject ShowPoint;
	public GameObject AnimPoint;
	public GameObject MatchPoint;
	public GameObject DunkAttackPoint;
	public GameObject DunkGuardPoint;
	public GameObject CurrentPoint;
	/// <summary>
	/// Local position stored by _Init and RoundEnd; every side-step and post-up turn computes its
	/// target from it, not from the current transform.
	/// </summary>
	public Vector3 CurrentLocalPos;
	/// <summary>
	/// Read by the dunk callbacks to pick FlyDown (true) or FlyUp (false), then reset to false, so
	/// it must be set again before each dunk.
	/// </summary>
	public bool IsDunkGoal;
	public GameObject StealedPartical;

	// Has blocked
	private bool _blocked()
	{ return blocked; }

	/// <summary>
	/// Passed with _blocked to PAM as method delegates, so each call reads the field as it is at
	/// that moment rather than its value when the shot began.
	/// </summary>
	private bool _ballShot()
	{ return ballShot; }

	/// <summary>
	/// Init
	/// </summary>
	private void Awake()
	{

	}

	/// <summary>
	/// Re-Init current scene is playing
	/// </summary>
	private void Start()
	{
		// Same ball reset as Play, Stop and RoundEnd: physics off before the ball goes back to the
		// hand, then the ball is added to the shadow's layer.
		BM.ClosePhysical();
		BM.BallInHand();
		Shadow.AddBallLayer(BM);
		ShadowPosition("Head");
	}

	// Coroutine Shoot();
	private IEnumerator Shoot(FMath.Fix32 t, FMath.Vector3F shootStartPoint, Vector3F shootDropPoint, Action ballOut, float moveUp)
	{
		// init
		blocked = false;
		// Both flags persist on the component, so they are reset here before PAM can read them
		// through the delegates.
		ballShot = false;
		IsShooting = true;

		// start shoot player anim
		PAM.Attack_Shoot(delegate
		{
			// Runs only when PAM invokes it: first the caller's ballOut, then the hand ball is
			// hidden and the ball leaves the shadow layer, and only then does the flight start.
			@_.Log("shooting!!!!!");
			// throw out ball
			if (ballOut != null)
				ballOut();

			// hide hand ball
			BM.BallOutHand();

			// remove ball layer
			Shadow.RemoveBallLayer(BM);

			// Ball Play
			Fix32 sec = t;
			// Starts the ball's flight from the start point to the drop point, passing t on as the
			// time argument.
			BM.Play(shootStartPoint, shootDropPoint, sec);
		}, _blocked, _ballShot, moveUp);
		// Yields a single frame, so the coroutine finishes one frame after the animation starts,
		// not when the shot ends; _Shoot resumes at that point.
		yield return null;
	}

	// Coroutine Front_Shoot();
	private IEnumerator Front_Shoot(FMath.Fix32 t, FMath.Vector3F shootStartPoint, Vector3F shootDropPoint, Action ballOut, float moveUp)
	{
		// init
		blocked = false;
		// Same reset as Shoot; only the PAM animation differs.
		ballShot = false;
		IsShooting = true;

		// start shoot player anim
		PAM.Attack_Shoot_Front(delegate
		{
			// Same release sequence as in Shoot.
			@_.Log("shooting!!!!!");
			// throw out ball
			if (ballOut != null)
				ballOut();

			// hide hand ball
			BM.BallOutHand();

			// remove ball layer
			Shadow.RemoveBallLayer(BM);

			// Ball Play
			Fix32 sec = t;
			BM.Play(shootStartPoint, shootDropPoint, sec);

		}, _blocked, _ballShot, moveUp);
		yield return null;
	}

	// Coroutine Hook();
	private IEnumerator Hook(FMath.Fix32 t, FMath.Vector3F shootStartPoint, Vector3F shootDropPoint, Action ballOut, float moveUp)
	{
		// init
		blocked = false;
		// Same reset as Shoot, used by _Hook.
		ballShot = false;
		IsShooting = true;

		// start shoot player anim
		PAM.PostUp_Hook(delegate
		{
			// Same release sequence as in Shoot, triggered by PAM's hook animation.
			@_.Log("hook!!!!!");
			// throw out ball
			if (ballOut != null)
				ballOut();

			// hide hand ball
			BM.BallOutHand();

			// remove ball layer
			Shadow.RemoveBallLayer(BM);

			// Ball Play
			Fix32 sec = t;
			BM.Play(shootStartPoint, shootDropPoint, sec);

		}, _blocked, _ballShot, moveUp);
		yield return null;
	}

	// Coroutine Hook2();
	private IEnumerator Hook2(FMath.Fix32 t, FMath.Vector3F shootStartPoint, Vector3F shootDropPoint, Action ballOut, float moveUp)
	{
		// init
		blocked = false;
		// Same reset as Shoot, used by _Hook2.
		ballShot = false;
		IsShooting = true;

		// start shoot player anim
		PAM.PostUp_Hook2(delegate
		{
			// Same release sequence as in Shoot, triggered by the second hook animation.
			@_.Log("hook2!!!!!");
			// throw out ball
			if (ballOut != null)
				ballOut();

			// hide hand ball
			BM.BallOutHand();

			// remove ball layer
			Shadow.RemoveBallLayer(BM);

			// Ball Play
			Fix32 sec = t;
			BM.Play(shootStartPoint, shootDropPoint, sec);

		}, _blocked, _ballShot, moveUp);
		yield return null;
	}

	/// <summary>
	/// Stop()
	/// </summary>
	public void Stop()
	{
		// Clearing Playing makes later RoundEnd calls return early; StopAllCoroutines then cancels
		// every coroutine started on this component, including running shots and side-steps.
		Playing = false;
		PAM.Stop();
		// 每次重启一下球
		BM.ClosePhysical();
		BM.BallInHand();
		Shadow.AddBallLayer(BM);
		StopAllCoroutines();
	}

	/// <summary>
	/// StopAnim() PAM.Stop()
	/// </summary>
	public void StopAnim()
	{
		PAM.Stop();
	}

	// PAM.Attack_Idle()
	public void Attack_Idle()
	{
		// No completion callback is passed.
		PAM.Attack_Idle(null);
	}

	// PAM.Show_Idle()
	public void Show_Idle()
	{
		PAM.Show_Idle();
	}

	public void Show_TurnRound()
	{
		PAM.Show_TurnRound();
	}

	#region swith hand ball
	/// <summary>
	/// SelectParent2()
	/// </summary>
	public void SelectParent2()
	{
		BM.SelectParent2();
	}

	/// <summary>
	/// BallInHand()
	/// </summary>
	public void SelectParent1()
	{
		// Counterpart to SelectParent2: it returns the ball to the hand through BM.BallInHand.
		BM.BallInHand();
	}
	#endregion

	/// <summary>
	/// PAM.Show_Win(); BallMeshManage(false); WinHandBall(); SelectParent2(); BallMeshManage(true);
	/// </summary>
	public void Show_Win()
	{
		// The ball mesh stays hidden until PAM invokes the WinHandBall callback, which reparents
		// the ball and shows it again.
		PAM.Show_Win(null, null);
		BM.BallMeshManage(false);
		PAM.WinHandBall(delegate
			{
				BM.SelectParent2();
				BM.BallMeshManage(true);
			});
	}

	/// <summary>
	/// PAM.Show_Fail(); BallMeshManage(false); FailHandBall(); SelectParent2(); BallMeshManage(true);
	/// </summary>
	public void Show_Fail()
	{
		// Same hide-then-reparent sequence as Show_Win, driven by the fail animation.
		PAM.Show_Fail(null, null);
		BM.BallMeshManage(false);
		PAM.FailHandBall(delegate
			{
				BM.SelectParent2();
				BM.BallMeshManage(true);
			});
	}

	#region animation prefare
	/// <summary>
	/// set position to show animation
	/// </summary>
	public void StandShowPoint()
	{
		// Each Stand method copies world position and rotation from its anchor object;
		// CurrentPoint and CurrentLocalPos are left unchanged.
		gameObject.transform.position = ShowPoint.transform.position;
		gameObject.transform.eulerAngles = ShowPoint.transform.eulerAngles;
	}

	/// <summary>
	/// set position to normal animation
	/// </summary>
	public void StandAnimPoint()
	{
		gameObject.transform.position = AnimPoint.transform.position;
		gameObject.transform.eulerAngles = AnimPoint.transform.eulerAngles;
	}

	/// <summary>
	/// set position to remote animation
	/// </summary>
	public void StandMatchPoint()
	{
		gameObject.transform.position = MatchPoint.transform.position;
		gameObject.transform.eulerAngles = MatchPoint.transform.eulerAngles;
	}

	/// <summary>
	/// set position to dunk animation
	/// </summary>
	public void StandDunkAttackPoint()
	{
		gameObject.transform.position = DunkAttackPoint.transform.position;
		gameObject.transform.eulerAngles = DunkAttackPoint.transform.eulerAngles;
	}

	public void StandDunkGuardPoint()
	{
		gameObject.transform.position = DunkGuardPoint.transform.position;
		gameObject.transform.eulerAngles = DunkGuardPoint.transform.eulerAngles;
	}

	public void RemoteTurnaround()
	{
		// The move to the match point and the shadow's switch to behind the player wait until PAM
		// invokes the callback.
		PAM.SetOnMatchPoint(delegate
		{
			StandMatchPoint();
			ShadowPosition("Behind");
		});
	}
	#endregion

	#region Public User Functions

	/// <summary>
	/// place player on the start point and init the hoop
	/// </summary>
	public IEnumerator _Init(GameObject point, GameType gt)
	{
		// CurrentLocalPos is read after the move, so it holds this spot in the parent's local
		// space for later side-step targets.
		transform.position = point.transform.position;
		transform.eulerAngles = point.transform.eulerAngles;
		CurrentPoint = point;
		CurrentLocalPos = transform.localPosition;
		AM.BonesRoot.transform.localPosition = Vector3.zero;
		// The bone root offset is zeroed before the hoop is initialised with this player's object
		// and the game type.
		Hoop.Init(gameObject, gt);
		yield return null;
	}

	/// <summary>
	/// shoot with main or front animation
	/// </summary>
	public IEnumerator _Shoot(ShootData sd, Action ballOut, float moveUp, bool IsMain)
	{
		// IsMain picks the main or the front shooting animation; both inner coroutines last one
		// frame.
		ShootData data = sd;
		if (IsMain)
			yield return StartCoroutine(Shoot(data.T, data.ShootStartPoint, data.ShootDropPoint, ballOut, moveUp));
		else
			yield return StartCoroutine(Front_Shoot(data.T, data.ShootStartPoint, data.ShootDropPoint, ballOut, moveUp));
		// The bone root is zeroed once the inner coroutine ends; _Init, _Hook and _Hook2 do the
		// same.
		AM.BonesRoot.transform.localPosition = Vector3.zero;
	}

	public IEnumerator _Hook(ShootData sd, Action ballOut, float moveUp)
	{
		ShootData data = sd;
		// Same wait-then-zero pattern as _Shoot, using the hook animation.
		yield return StartCoroutine(Hook(data.T, data.ShootStartPoint, data.ShootDropPoint, ballOut, moveUp));
		AM.BonesRoot.transform.localPosition = Vector3.zero;
	}

	public IEnumerator _Hook2(ShootData sd, Action ballOut, float moveUp)
	{
		ShootData data = sd;
		// Same as _Hook with the second hook animation.
		yield return StartCoroutine(Hook2(data.T, data.ShootStartPoint, data.ShootDropPoint, ballOut, moveUp));
		AM.BonesRoot.transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// reset ball and move player to the next point
	/// </summary>
	/// <param name="red"></param>
	public void RoundEnd(RoundEndData red)
	{
		// When Playing is false (after Stop or before Play), the ball, position and hoop are all
		// left untouched.
		if (!Playing)
			return;

		IsShooting = false;
		BM.ClosePhysical();
		BM.BallInHand();
		Shadow.AddBallLayer(BM);

		// CurrentLocalPos is recomputed here, so the next round's side-steps are measured from the
		// new point.
		transform.position = red.next_point.transform.position;
		transform.eulerAngles = red.next_point.transform.eulerAngles;
		CurrentPoint = red.next_point;
		CurrentLocalPos = transform.localPosition;

		// hoops rount end
		Hoop._HoopRoundEnd(gameObject);
		// The dunk effects are turned off for the next round.
		BM.DunkFly.SetActive(false);
		BM.DunkShine.GetComponent<ParticleSystem>().Stop();
	}

	public void SpeedUp()
	{
		PAM.SpeedUp();
	}
	public bool IsAnimPlaying(){
		return PAM.IsPlaying();
	}
	public bool IsAnimPlaying(string anim_name){
		return PAM.IsPlaying(anim_name);
	}

	public void SetSpeedNormal(){
		PAM.SetSpeedNormal ();
	}

	public void SetSpeedSlow(){
		PAM.SetSpeedSlow ();
	}

	public void Play()
	{
		// Same ball reset as Stop, but Playing becomes true, IsShooting is cleared and PAM is not
		// stopped.
		Playing = true;
		IsShooting = false;
		BM.ClosePhysical();
		BM.BallInHand();
		Shadow.AddBallLayer(BM);
		StopAllCoroutines();
	}

	/// <summary>
	/// play CareerReady during
	/// </summary>
	public void CareerReady(){
		// Career mode splits Play in two: this resets the ball and stops coroutines, and
		// CareerPlay sets the flags afterwards.
		BM.ClosePhysical();
		BM.BallInHand();
		Shadow.AddBallLayer(BM);
		StopAllCoroutines();
	}

	public void CareerPlay()
	{
		Playing = true;
		IsShooting = false;
	}

	public void StopCurrentAnim()
	{
		PAM.StopCurrentAnim();
	}

	/// <summary>
	///show script pam.Attack_Right
	/// </summary>
	public IEnumerator Attack_Right(string role, PlayerStandState current)
	{
		// The lambda captures end; PAM calls cb when the move completes, and the loop checks it
		// once per frame. If cb is never invoked the loop keeps waiting.
		bool end = false;
		Action cb = () => { end = true; };
		// Moving right from Left returns to CurrentLocalPos; from any other state the target is
		// 0.7 units along transform.right, e.g. (2,0,5) with right (1,0,0) gives (2.7,0,5).
		if (current == PlayerStandState.Left)
			PAM.Attack_Right(role, cb, CurrentLocalPos + Vector3.zero, transform);
		else
			PAM.Attack_Right(role, cb, CurrentLocalPos + transform.right * 0.7f, transform);
		while (!end)
			yield return null;
		yield return null;
	}

	/// <summary>
	/// show script
	/// </summary>
	public IEnumerator Attack_Left(string role, PlayerStandState current)
	{
		bool end = false;
		Action cb = () => { end = true; };
		// Mirror of Attack_Right: from Right the target is CurrentLocalPos, otherwise it is 0.7
		// units against transform.right.
		if (current == PlayerStandState.Right)
			PAM.Attack_Left(role, cb, CurrentLocalPos + Vector3.zero, transform);
		else
			PAM.Attack_Left(role, cb, CurrentLocalPos - transform.right * 0.7f, transform);
		while (!end)
			yield return null;
		yield return null;
	}

	/// <summary>
	/// Show script
	/// </summary>
	public IEnumerator Guard_Right(string role, PlayerStandState current)
	{
		bool end = false;
		Action cb = () => { end = true; }; 
		// Same target rule as Attack_Right.
		if (current == PlayerStandState.Left)
			PAM.Guard_Right(role, cb, CurrentLocalPos + Vector3.zero, transform);
		else
			PAM.Guard_Right(role, cb, CurrentLocalPos + transform.right * 0.7f, transform);
		while (!end)
			yield return null;
		yield return null;
	}

	/// <summary>
	/// show script
	/// </summary>
	public IEnumerator Guard_Left(string role, PlayerStandState current)
	{
		bool end = false;
		Action cb = () => { end = true; }; 
		// Same target rule as Attack_Left.
		if (current == PlayerStandState.Right)
			PAM.Guard_Left(role, cb, CurrentLocalPos + Vector3.zero, transform);
		else
			PAM.Guard_Left(role, cb, CurrentLocalPos - transform.right * 0.7f, transform);
		while (!end)
			yield return null;
		yield return null;
	}

	/// <summary>
	/// show script
	/// </summary>
	public IEnumerator Attack_Fake()
	{
		// Yields whatever PAM.Attack_Fake returns, so this coroutine's length follows that value.
		yield return PAM.Attack_Fake();
	}

	public IEnumerator Attack_FakeFront(){
		yield return PAM.Attack_Fake_Front();
	}

	public IEnumerator PostUp_LeftRightFake()
	{
		yield return PAM.PostUp_LeftRightFake();
	}

	public IEnumerator PostUp_LeftRightFakeFront()
	{
		yield return PAM.PostUp_LeftRightFake_Front();
	}

	/// <summary>
	/// fn is passed to PAM unchanged.
	/// </summary>
	public IEnumerator Guard_Block(Action fn)
	{
		yield return PAM.Guard_Block(fn);
	}

	public IEnumerator Guard_Block2(Action fn)
	{
		yield return PAM.Guard_Block2(fn);
	}

	public IEnumerator Guard_Block3(Action fn)
	{
		yield return PAM.Guard_Block3(fn);
	}

	public IEnumerator Guard_Steal()
	{
		yield return PAM.Guard_Steal();
	}

	public void _Blocked()
	{
		// Sets the flag that the running shot reads through _blocked, then plays the particle
		// effect and the "block" sound.
		blocked = true;
		StealedPartical.GetComponent<ParticleSystem>().Play();
		MusicManager.Instance.PlaySound("block");
	}

	public void _BallShot()
	{
		// Sets the flag that the running shot reads through _ballShot.
		ballShot = true;
	}

	public IEnumerator Attack_Stealed()
	{
		// hide hand ball
		BM.BallOutHand();

		// remove ball layer
		Shadow.RemoveBallLayer(BM);

		// ball play
		BM.OpenPhysical();
		// Unlike a shot, the ball leaves the hand with physics opened instead of through BM.Play;
		// the coroutine then waits on the stolen animation.
		BM.Stealed();
		StealedPartical.GetComponent<ParticleSystem>().Play();
		MusicManager.Instance.PlaySound("steal");

		yield return PAM.Attack_Stealed();
	}

	public void Guard_Idle()
	{
		PAM.Guard_Idle();
	}

	public void _Spin(float y)
	{
		// Adds y degrees to the local yaw, e.g. 170 with y = 30 becomes 200.
		Vector3 angle = transform.localEulerAngles;
		angle.y += y;
		transform.localEulerAngles = angle;
	}

	public void ToItemPoint()
	{
		// Only the world rotation is set, to a yaw of 180 degrees; the position is unchanged.
		gameObject.transform.eulerAngles = new Vector3(0, 180, 0);
	}

	public void DeactiveFire()
	{
		// All three effects are turned off here, but ActiveFire turns only fire back on.
		BM.fire.SetActive(false);
		BM.DunkFly.SetActive(false);
		BM.DunkShine.GetComponent<ParticleSystem>().Stop();
	}

	public void ActiveFire()
	{
		BM.fire.SetActive(true);
	}

	public void ChangeBall()
	{
		// Takes the first stored Role whose UID is 0; if none exists, r is null and reading r.ball
		// throws.
		Role r = ActiveStore
			.ASModel<Role>
			.Repository
			.Where(e => e.UID == 0)
			.FirstOrDefault();
		BM.ChangeBallMaterial(r.ball);
	}

	public void ChangeBall(string ball)
	{
		BM.ChangeBallMaterial(ball);
	}

	public void ChangeBall(string ball,int key)
	{
		// The keyed overload goes through BM.Change instead of ChangeBallMaterial.
		BM.Change(ball,key);
	}

	public void RobotChangeBall(string ball)
	{
		BM.RobotChangeBall(ball);
		// The hoop also gets the ball name.
		Hoop.SetRobotBall(ball);
	}

	public void ShadowPosition(string dir)
	{
		// Only "Behind" and "Head" are handled; any other string leaves the shadow where it is.
		switch(dir){
		case "Behind":
			Shadow.BehindPeople(transform);
			break;
		case "Head":
			Shadow.AheadPeople(transform);
			break;
		}
	}

	public IEnumerator PostUp_Fake()
	{
		yield return PAM.PostUp_Fake();
	}

	public void PostUp_Idle()
	{
		PAM.PostUp_Idle();
	}

	public IEnumerator PostUp_LeftRightHold()
	{
		// Starts the hold animation and yields one frame without waiting for it to finish.
		PAM.PostUp_LeftRightHold();
		yield return null;
	}

	public IEnumerator PostUp_TurnLeft(string role, PlayerStandState current)
	{
		bool end = false;
		Action cb = () => { end = true; }; 
		// From Right the target is CurrentLocalPos; otherwise it is 0.7 units against
		// transform.right, as in Attack_Left.
		if (current == PlayerStandState.Right)
			PAM.PostUp_TurnLeft(role, cb, CurrentLocalPos + Vector3.zero, transform);
		else
			PAM.PostUp_TurnLeft(role, cb, CurrentLocalPos - transform.right * 0.7f, transform);
		while (!end)
			yield return null;
		yield return null;
	}

	public IEnumerator PostUp_TurnRight(string role, PlayerStandState current)
	{
		bool end = false;
		Action cb = () => { end = true; }; 
		// From Left the target is CurrentLocalPos; otherwise it is 0.7 units along
		// transform.right.
		if (current == PlayerStandState.Left)
			PAM.PostUp_TurnRight(role, cb, CurrentLocalPos + Vector3.zero, transform);
		else
			PAM.PostUp_TurnRight(role, cb, CurrentLocalPos + transform.right * 0.7f, transform);
		while (!end)
			yield return null;
		yield return null;
	}


	public IEnumerator PostUp_TurnLeftReverse(string role, PlayerStandState current)
	{
		bool end = false;
		Vector3 move = new Vector3 (0, 0, 0);
		Action cb = () => { end = true; }; 
		// Targets follow the same rule as PostUp_TurnRight: CurrentLocalPos from Left, else 0.7
		// units along transform.right.
		if (current == PlayerStandState.Left)
			PAM.PostUp_TurnLeftReverse(role, cb, CurrentLocalPos + Vector3.zero, transform);
		else
			PAM.PostUp_TurnLeftReverse(role, cb, CurrentLocalPos + transform.right * 0.7f, transform);
		while (!end)
			yield return null;
		yield return null;
	}

	public IEnumerator PostUp_TurnRightReverse(string role, PlayerStandState current)
	{
		bool end = false;
		Action cb = () => { end = true; }; 
		// Targets follow the same rule as PostUp_TurnLeft.
		if (current == PlayerStandState.Right)
			PAM.PostUp_TurnRightReverse(role, cb, CurrentLocalPos + Vector3.zero, transform);
		else
			PAM.PostUp_TurnRightReverse(role, cb, CurrentLocalPos - transform.right * 0.7f, transform);
		while (!end)
			yield return null;
		yield return null;
	}

	/// <summary>
	/// blocked
	/// </summary>
	/// <returns>The block.</returns>
	public IEnumerator PostUp_Blocked()
	{
		yield return PAM.PostUp_Blocked();
	}

	/// <summary>
	/// blocked idle
	/// </summary>
	public IEnumerator PostUp_BlockedIdle()
	{
		// Starts the animation and yields one frame without waiting for it.
		PAM.PostUp_BlockedIdle();
		yield return null;
	}

	/// <summary>
	/// Attack_Dunk
	/// </summary>
	public IEnumerator Attack_Dunk(bool IsMain)
	{
		// After 0.1 seconds the camera is sent to its dunk path for IsMain, the player moves to
		// the dunk attack point, and the coroutine waits on the dunk animation.
		yield return new WaitForSeconds(0.1f);
		//设置相机扣篮动画
		 Skynet
			.From<FrameService>()
			.To<MainCameraService>(s => s.CameraResetToDunkPath(IsMain));

		StandDunkAttackPoint();
		yield return PAM.Attack_Dunk(delegate
			{
				BM.BallOutHand();
				// In the tutorial the ball always flies down; otherwise it flies down only when
				// IsDunkGoal is set. Both paths then clear the flag.
				if(NewPlayerTeach.Instance.IsInTeach()){
					BM.FlyDown();
				}
				else {	//根据是否扣篮成功控制篮球抛物线
					if(!IsDunkGoal){
						BM.FlyUp();
					}else{
						BM.FlyDown();
					}
				}
				IsDunkGoal = false;
				Shadow.RemoveBallLayer(BM);
			});
	}

	/// <summary>
	/// Attack_Dunk_2
	/// </summary>
	public IEnumerator Attack_Dunk2(bool IsMain)
	{
		yield return new WaitForSeconds(0.1f);
		// Same delay, camera and placement sequence as Attack_Dunk, with the second dunk
		// animation.
		Skynet
			.From<FrameService>()
			.To<MainCameraService>(s => s.CameraResetToDunkPath(IsMain));

		StandDunkAttackPoint();
		yield return PAM.Attack_Dunk2(delegate
		{
			BM.BallOutHand();
			if(NewPlayerTeach.Instance.IsInTeach()){
				BM.FlyDown();
			}
			else {	//根据是否扣篮成功控制篮球抛物线
				if(!IsDunkGoal){
					BM.FlyUp();
				}else{
					BM.FlyDown();
				}
			}
			IsDunkGoal = false;
			Shadow.RemoveBallLayer(BM);
		});
	}


	/// <summary>
	/// Attack_Dunk_4
	/// </summary>
	public IEnumerator Attack_Dunk4(bool IsMain)
	{
		yield return new WaitForSeconds(0.1f);
		// Same sequence as Attack_Dunk, with the fourth dunk animation.
		Skynet
			.From<FrameService>()
			.To<MainCameraService>(s => s.CameraResetToDunkPath(IsMain));

		StandDunkAttackPoint();
		yield return PAM.Attack_Dunk4(delegate
		{
			BM.BallOutHand();
			if(NewPlayerTeach.Instance.IsInTeach()){
				BM.FlyDown();
			}
			else {	//根据是否扣篮成功控制篮球抛物线
				if(!IsDunkGoal){
					BM.FlyUp();
				}else{
					BM.FlyDown();
				}
			}
			IsDunkGoal = false;
			Shadow.RemoveBallLayer(BM);
		});
	}


	/// <summary>
	/// Attack_Dunk3
	/// </summary>
	public IEnumerator Attack_Dunk3(bool IsMain)
	{
		yield return new WaitForSeconds(0.1f);
		// Same sequence as Attack_Dunk, with the third dunk animation.
		Skynet
			.From<FrameService>()
			.To<MainCameraService>(s => s.CameraResetToDunkPath(IsMain));

		StandDunkAttackPoint();
		yield return PAM.Attack_Dunk3(delegate
		{
			BM.BallOutHand();
			if(NewPlayerTeach.Instance.IsInTeach()){
				BM.FlyDown();
			}
			else {	//根据是否扣篮成功控制篮球抛物线
				if(!IsDunkGoal){
					BM.FlyUp();
				}else{
					BM.FlyDown();
				}
			}
			IsDunkGoal = false;
			Shadow.RemoveBallLayer(BM);
		});
	}

	/// <summary>
	/// Guard_Hit
	/// </summary>
	public IEnumerator Guard_Hited()
	{
		// Uses the same 0.1 second delay as the dunk coroutines before the defender moves to the
		// guard point.
		yield return new WaitForSeconds(0.1f);
		StandDunkGuardPoint();
		yield return PAM.Guard_Hited();
	}

	public void SetIgnoreAfter(){
		PAM.SetIgnoreAfter ();
	}

	public void HideHoop()
	{
		Hoop.HideAll();
	}

	#endregion
}
