/*
 * Coordinates game sessions by sending messages to other services. Each entry point sets
 * gc.gameType and the shooting force, places players through FrameService positions and agents,
 * and sets up PlayerService and UIService. It then starts LocalService and the FrameService main
 * loop, and StopGame, EndCareer, StopTeach and RetryCareer tear those same pieces down. SendSlide
 * turns swipes into commands and parks them in local_cmd and cmd, and the sendSlideLoop coroutine
 * releases them at most once per 0.4 seconds while canSendCmd is true. fake_shoot decides whether
 * commands go to LocalService or GameNetService, while listenConnectLoop applies backend account
 * updates and gameLoop drives one online match from matching to result.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SprotoType;
using Locksync;


/// <summary>
/// Registered with Skynet in Awake so other services can reach it by type. gc is only assigned in
/// Start, so any message that reads gc needs Start to have run first.
/// </summary>
public class GameContextService : SkynetService {

	/// <summary>
	/// Pending local copy of the latest slide command, marked with Local(). sendSlideLoop sends it
	/// only when cmd is also non-null, then clears it.
	/// </summary>
	Command local_cmd;
	/// <summary>
	/// Pending network copy paired with local_cmd. SendSlide can null both to reject a swipe during
	/// the tutorial, and a swipe with no direction leaves an earlier pair in place.
	/// </summary>
	Command cmd ;
	public bool can_send = true;
	/// <summary>
	/// Gate set by SendCanSendCmd. While it is false, pending slides stay parked and newer swipes
	/// replace them.
	/// </summary>
	bool canSendCmd;
	/// <summary>
	/// Last vertical force after GetRealForce, kept so SendPerCentLabel can show it. It is stored
	/// even when the swipe is rejected.
	/// </summary>
	long SendY;

	/// <summary>
	/// Set once gameLoop's match request returns and cleared when the loop ends or onFront sees a
	/// lost connection. Match refuses to start while it is true.
	/// </summary>
	public bool gameLooping;
	/// <summary>
	/// Reseeded with the server's base seed at online battle init, so it starts from the same seed
	/// as FrameService. GetRandom hands it out.
	/// </summary>
	RandomWELL random = new RandomWELL();

	/// <summary>
	/// GameContext component fetched in Start and shared by every method here.
	/// </summary>
	GameContext gc;

	/// <summary>
	/// When true, SendCmd hands commands to LocalService; when false, to GameNetService. Most local
	/// entry points set it true, while Start, Match and the end of an online game set it false.
	/// </summary>
	public bool fake_shoot;

	/// <summary>
	/// Picks a test scenario from TestData.Instance.testMode and waits for it to finish; modes not
	/// listed do nothing. Shooter1 reuses the public Practice routine.
	/// </summary>
	public IEnumerator Train(){
		switch (TestData.Instance.testMode) {
		case TestMode.Battle1:
			yield return testBattle1 ();
			break;
		case TestMode.Battle2:
			yield return testBattle2 ();
			break;
		case TestMode.Shooter1:
			yield return Practice ();
			break;
		case TestMode.Shooter2:
			yield return testShoot1 ();
			break;
		case TestMode.PostBattle:
			yield return testBattle3 ();
			break;
		}
	}

	/// <summary>
	/// Local battle with no AI. MainPlayer attacks from P3_Solo1 and RemotePlayer defends from
	/// P4_Solo2 with user ID 0. The UI and players are set up first, then the agents, then
	/// LocalService starts, and the frame main loop comes last.
	/// </summary>
	IEnumerator testBattle1(){
		fake_shoot = true;
		gc.gameType = GameType.Local_Battle;
		gc.shootForce = ShootForce.Level_1;
		To<UIService>(s=>s.HandleHead(false));
		To<UIService>(s=>s.HandleTail(false));
		To<UIService>(s=>s.SwitchTo("Game"));
		To<UIService>(s=>s.ChangeToStart());
		To<UIService>(s=>s.ChangeForceLevel(gc.shootForce));

		To<UIService>(s=>s.TrainStart ());

		string aname = "MainPlayer";
		string bname = "RemotePlayer";

		To<PlayerService>(aname, s=>s.ChangePartsWithRole(gc.GetCurrentUserRole()));
		To<PlayerService>(aname,s=>s.Show());
		To<PlayerService>(bname,s=>s.Show());

		To<PlayerService>(aname,s=>s.DeactiveFire());
		To<PlayerService>(bname,s=>s.DeactiveFire());
			
		// Only the defender is told not to hold the ball.
		To<PlayerService>(bname,s=>s.HandleBall(false));
		To<PlayerService>(aname,s=>s.Play());
		To<PlayerService>(bname,s=>s.Play());

		// train
		To<FrameService>(actor=>actor.SetUserID(aname, gc.UserID));
		// ID 0 marks the side not owned by the current user.
		To<FrameService>(actor=>actor.SetUserID(bname,0));
		To<FrameService>(actor=>actor.SetP(aname,gc.P3_Solo1));
		To<FrameService>(actor=>actor.SetP(bname,gc.P4_Solo2));
		To<FrameService>(actor=>actor.InitAgent(aname,GameMode.Combat,PlayerChar.Attacker,gc.gameType));	
		To<FrameService>(actor=>actor.InitAgent(bname, GameMode.Combat, PlayerChar.Defender, gc.gameType));

		// Go
		To<LocalService>(actor=>actor.StartGame(gc.UserID, 0));

		To<FrameService>(s=>s.StartMainLoop());

		yield return null;

	}

	/// <summary>
	/// Same as testBattle1, except RemotePlayer gets a level 1 battler AI and block abilities are
	/// set the career way.
	/// </summary>
	IEnumerator testBattle2(){

		fake_shoot = true;
		gc.gameType = GameType.Local_Battle;
		gc.shootForce = ShootForce.Level_1;
		To<UIService>(s=>s.HandleHead(false));
		To<UIService>(s=>s.HandleTail(false));
		To<UIService>(s=>s.SwitchTo("Game"));
		To<UIService>(s=>s.ChangeToStart());
		To<UIService>(s=>s.ChangeForceLevel(gc.shootForce));

		To<UIService>(s=>s.TrainStart ());
		string aname = "MainPlayer";
		string bname = "RemotePlayer";

		To<PlayerService>(aname, s=>s.ChangePartsWithRole(gc.GetCurrentUserRole()));
		To<PlayerService>(aname,s=>s.Show());
		To<PlayerService>(bname,s=>s.Show());

		To<PlayerService>(aname,s=>s.DeactiveFire());
		To<PlayerService>(bname,s=>s.DeactiveFire());


		To<PlayerService>(bname,s=>s.HandleBall(false));
		To<PlayerService>(aname,s=>s.Play());
		To<PlayerService>(bname,s=>s.Play());

		// train
		To<FrameService>(actor=>actor.SetUserID(aname, gc.UserID));
		To<FrameService>(actor=>actor.SetUserID(bname, 0));
		To<FrameService>(actor=>actor.SetP(aname, gc.P3_Solo1));
		To<FrameService>(actor=>actor.SetP(bname, gc.P4_Solo2));
		To<FrameService>(actor=>actor.InitAgent(aname,GameMode.Combat,PlayerChar.Attacker,gc.gameType));	
		To<FrameService>(actor=>actor.InitAgent(bname, GameMode.Combat, PlayerChar.Defender, gc.gameType));

		// Go
		To<LocalService>(actor=>actor.StartGame(gc.UserID, 0));

		// The AI is attached after InitAgent has run for the same name.
		To<FrameService>(actor=>actor.InitAI(bname,AIType.Battler,1));
		// Gives a fixed opponent block of 15 and a main value from the stored ability; see
		// SetCareerBlockAbility.
		To<GameContextService>(s=>s.SetCareerBlockAbility());

		To<FrameService>(s=>s.StartMainLoop());
		yield return null;
	}

	/// <summary>
	/// Post-up variant that uses PostUp_Solo positions and the postup attacker and defender
	/// characters. Idle poses are set before the local game starts.
	/// </summary>
	IEnumerator testBattle3()
	{
		
		fake_shoot = true;
		gc.gameType = GameType.Local_Battle;
		gc.shootForce = ShootForce.Level_1;
		To<UIService>(s=>s.HandleHead(false));
		To<UIService>(s=>s.HandleTail(false));
		To<UIService>(s=>s.SwitchTo("Game"));
		To<UIService>(s=>s.ChangeToStart());
		To<UIService>(s=>s.ChangeForceLevel(gc.shootForce));

		To<UIService>(s=>s.TrainStart ());
		string aname = "MainPlayer";
		string bname = "RemotePlayer";

		To<PlayerService>(aname, s=>s.ChangePartsWithRole(gc.GetCurrentUserRole()));
		To<PlayerService>(aname,s=>s.Show());
		To<PlayerService>(bname,s=>s.Show());

		To<PlayerService>(aname,s=>s.DeactiveFire());
		To<PlayerService>(bname,s=>s.DeactiveFire());


		To<PlayerService>(bname,s=>s.HandleBall(false));
		To<PlayerService>(aname,s=>s.Play());
		To<PlayerService>(bname,s=>s.Play());

		// train
		To<FrameService>(actor=>actor.SetUserID(aname, gc.UserID));
		To<FrameService>(actor=>actor.SetUserID(bname, 0));
		To<FrameService>(actor=>actor.SetP(aname, gc.PostUp_Solo1));
		To<FrameService>(actor=>actor.SetP(bname, gc.PostUp_Solo2));
		To<FrameService>(actor=>actor.InitAgent(aname,GameMode.Combat,PlayerChar.Attacker_postup,gc.gameType));	
		To<FrameService>(actor=>actor.InitAgent(bname, GameMode.Combat, PlayerChar.Defender_postup, gc.gameType));

		// These literal names equal aname and bname above.
		To<PlayerService>("MainPlayer", s=>s.PostUp_Idle());
		To<PlayerService>("RemotePlayer", s=>s.Guard_Idle());
		// Go
		To<LocalService>(actor=>actor.StartGame(gc.UserID, 0));

		To<FrameService>(actor=>actor.InitAI(bname,AIType.Battler,1));
		To<GameContextService>(s=>s.SetCareerBlockAbility());

		To<FrameService>(s=>s.StartMainLoop());
		yield return null;

	}

	/// <summary>
	/// Two-shooter local game against a level 6 shooter AI. It uses whatever gc.shootForce already
	/// holds and leaves fake_shoot as it is. Agents and the AI are set up first, the UI last.
	/// </summary>
	IEnumerator testShoot1(){

		gc.gameType = GameType.Local_Shoot_2;
		To<FrameService>(actor=>actor.SetUserID("MainPlayer", gc.UserID));
		To<FrameService>(actor=>actor.SetUserID("RemotePlayer", 0));
		To<FrameService>(actor=>actor.SetP("MainPlayer", gc.P1_Shoot));
		To<FrameService>(actor=>actor.SetP("RemotePlayer", gc.P2_Shoot));
		To<FrameService>(actor=>actor.InitAgent("MainPlayer",GameMode.Shoot,PlayerChar.Shooter,gc.gameType));	
		To<FrameService>(actor=>actor.InitAgent("RemotePlayer", GameMode.Shoot, PlayerChar.Shooter, gc.gameType));
		// Level 6 shooter AI on RemotePlayer, attached right after its agent.
		To<FrameService>(actor=>actor.InitAI("RemotePlayer",AIType.Shooter,6));


		To<PlayerService>("MainPlayer",s=>s.Show());
		To<PlayerService>("RemotePlayer",s=>s.Show());

		To<PlayerService>("MainPlayer", s=>s.ChangePartsWithRole(gc.GetCurrentUserRole()));
		To<PlayerService>("MainPlayer",s=>s.DeactiveFire());
		To<PlayerService>("RemotePlayer",s=>s.DeactiveFire());

		To<PlayerService>("MainPlayer",s=>s.Play());
		To<PlayerService>("RemotePlayer",s=>s.Play());

		To<LocalService>(actor=>actor.StartGame(gc.UserID, 0));

		To<UIService>(s=>s.HandleHead(false));
		To<UIService>(s=>s.HandleTail(false));
		To<UIService>(s=>s.SwitchTo("Game"));

		To<UIService>(s=>s.ChangeToStart());
		To<UIService>(s=>s.ChangeForceLevel(gc.shootForce));
		To<UIService>(s=>s.TrainStart ());

		To<FrameService>(s=>s.StartMainLoop());


		yield return null;
	}

	/// <summary>
	/// Single-player free shooting. gc.shootForce is used as it stands.
	/// </summary>
	public IEnumerator Practice(){
		// Single player in Shoot_1 at gc.P1, with swipes routed to LocalService.
		fake_shoot = true;
		gc.gameType = GameType.Shoot_1;
		To<FrameService>(actor=>actor.SetUserID("MainPlayer", gc.UserID));
		To<FrameService>(actor=>actor.SetP("MainPlayer", gc.P1));
		To<FrameService>(actor=>actor.InitAgent("MainPlayer",GameMode.Shoot,PlayerChar.Shooter,gc.gameType));

		// Unlike the battle setups, the main loop starts before the player is shown and before
		// LocalService starts.
		To<FrameService>(s=>s.StartMainLoop());
		To<PlayerService>("MainPlayer",s=>s.Show());
		To<PlayerService>("MainPlayer",s=>s.Attack_Idle());
		To<PlayerService>("MainPlayer", s=>s.ChangePartsWithRole(gc.GetCurrentUserRole()));

		To<PlayerService>("MainPlayer",s=>s.DeactiveFire());
		To<PlayerService>("MainPlayer",s=>s.Play());
		To<LocalService>(actor=>actor.StartGame(gc.UserID, 0));

		To<UIService>(s=>s.HandleHead(false));
		To<UIService>(s=>s.HandleTail(false));
		To<UIService>(s=>s.SwitchTo("Game"));

		To<UIService>(s=>s.ChangeToStart());
		To<UIService>(s=>s.ChangeForceLevel(gc.shootForce));
		To<UIService>(s=>s.TrainStart ());

		yield return null;
	}


	/// <summary>
	/// Starts an online match. It returns at once if a game loop is running; otherwise it shows the
	/// match lobby with MainPlayer on its match point, hides the remote ability panel, and forks
	/// gameLoop to send the match request.
	/// </summary>
	public IEnumerator Match(bool isBattle,int gameLevel){
		if (gameLooping) {
			yield break;
		}

		To<UIService>(s=>s.SwitchTo("MatchGame"));
		To<UIService>(s=>s.HandleTail(false));



		To<PlayerService>("MainPlayer",s=>s.Show());
		To<PlayerService>("MainPlayer",s=>s.StandMatchPoint());
		To<PlayerService>("MainPlayer",s=>s.Show_Idle());
		To<PlayerService>("MainPlayer",s=>s.SelectParent2());


		To<UIService>(s=>s.SetRemoteAbility(false));
		To<UIService>(s=>s.SetCurrentAbility(true));
	

		// Online play, so commands must reach GameNetService, not LocalService.
		fake_shoot = false;
		if (isBattle) {
			gc.gameType = GameType.Remote_Battle;
		} else {
			gc.gameType = GameType.Remote_Shoot_2;
		}


		// Forked rather than awaited, so Match finishes while gameLoop keeps running.
		fork (gameLoop (isBattle,gameLevel));

	}

	/// <summary>
	/// Loads one career level and blocks touch input until setup ends. Level.firstpoint 2 selects
	/// force Level_1, and any other value selects Level_2. Level.mode picks the layout: 1 is a
	/// single shooter, 2 is a shooter against a robot, 3 is a battle and 4 is a post-up battle; any
	/// other mode runs only the shared UI tail. The game itself starts later in StartCareer.
	/// </summary>
	public IEnumerator Career(LevelInfoPart Level){
		fake_shoot = true;
		Tail.Current.Can_Touch = false;
		if(Level.firstpoint  == 2)
		{
			gc.shootForce = ShootForce.Level_1;
		}
		else
		{
			gc.shootForce = ShootForce.Level_2;
		}

		// The main loop starts before the scene change and before the players are placed.
		To<FrameService>(s=>s.StartMainLoop());

		To<UIService>(s=>s.SwitchTo("Game"));
		To<UIService>(s=>s.Show("CareerBeginWindow"));

		To<UIService>(s=>s.AnimMask());
		To<SceneManagerService>(s=>s.ChangeScene(Level.scene));


		if(Level.mode == 1)
		{
			gc.gameType = GameType.Shoot_1;
			// Single shooter. SingleGameService supplies the point list, and the camera switches
			// to the main view.
			To<SingleGameService>(s=>s.SetPointList());
			To<FrameService>(actor=>actor.SetUserID("MainPlayer", gc.UserID));
			To<FrameService>(actor=>actor.SetP("MainPlayer", gc.P1));
			To<FrameService>(actor=>actor.InitAgent("MainPlayer",GameMode.Shoot,PlayerChar.Shooter,gc.gameType));

			To<PlayerService>("MainPlayer",s=>s.CareerReady());
			To<MainCameraService>(s=>s.ChangeToMainCamera());

			To<PlayerService>("MainPlayer",s=>s.Show());
			To<PlayerService>("MainPlayer", s=>s.ChangePartsWithRole(gc.GetCurrentUserRole()));
			To<PlayerService>("MainPlayer",s=>s.DeactiveFire());

			To<UIService>(s=>s.CareerSetPersonInfo(true));

		}
		//玩家1V1
		else if(Level.mode == 2)
		{
			gc.gameType = GameType.Local_Shoot_2;
			To<FrameService>(actor=>actor.SetUserID("MainPlayer", gc.UserID));
			To<FrameService>(actor=>actor.SetUserID("RemotePlayer", 0));
			To<FrameService>(actor=>actor.SetP("MainPlayer", gc.P1_Shoot));
			To<FrameService>(actor=>actor.SetP("RemotePlayer", gc.P2_Shoot));
			To<FrameService>(actor=>actor.InitAgent("MainPlayer",GameMode.Shoot,PlayerChar.Shooter,gc.gameType));	
			To<FrameService>(actor=>actor.InitAgent("RemotePlayer", GameMode.Shoot, PlayerChar.Shooter, gc.gameType));

			To<PlayerService>("MainPlayer",s=>s.CareerReady());
			To<PlayerService>("RemotePlayer",s=>s.CareerReady());
			

			To<PlayerService>("MainPlayer",s=>s.Show());
			To<PlayerService>("RemotePlayer",s=>s.Show());

			To<PlayerService>("MainPlayer", s=>s.ChangePartsWithRole(gc.GetCurrentUserRole()));
			// The robot's clothing is set after MainPlayer's parts.
			To<SingleGameService>(s=>s.ChangeRobotCloth());
			To<PlayerService>("MainPlayer",s=>s.DeactiveFire());
			To<PlayerService>("RemotePlayer",s=>s.DeactiveFire());

			To<UIService>(s=>s.CareerSetPersonInfo(false));
		}
		else if(Level.mode == 3)
		{
			gc.gameType = GameType.Local_Battle;
			To<FrameService>(actor=>actor.SetUserID("MainPlayer", gc.UserID));
			To<FrameService>(actor=>actor.SetUserID("RemotePlayer", 0));
			// Point "1" makes MainPlayer the attacker at P3_Solo1; any other value swaps sides, so
			// MainPlayer defends from P4_Solo2.
			if(Level.point == "1")
			{
				To<FrameService>(actor=>actor.SetP("MainPlayer", gc.P3_Solo1));
				To<FrameService>(actor=>actor.SetP("RemotePlayer", gc.P4_Solo2));
				To<FrameService>(actor=>actor.InitAgent("MainPlayer",GameMode.Combat,PlayerChar.Attacker,gc.gameType));	
				To<FrameService>(actor=>actor.InitAgent("RemotePlayer", GameMode.Combat, PlayerChar.Defender, gc.gameType));
			}
			else
			{
				To<FrameService>(actor=>actor.SetP("MainPlayer", gc.P4_Solo2));
				To<FrameService>(actor=>actor.SetP("RemotePlayer", gc.P3_Solo1));
				To<FrameService>(actor=>actor.InitAgent("MainPlayer",GameMode.Combat,PlayerChar.Defender,gc.gameType));	
				To<FrameService>(actor=>actor.InitAgent("RemotePlayer", GameMode.Combat, PlayerChar.Attacker, gc.gameType));
			}

			To<PlayerService>("MainPlayer",s=>s.CareerReady());
			To<PlayerService>("RemotePlayer",s=>s.CareerReady());
		

			To<PlayerService>("MainPlayer",s=>s.Show());
			To<PlayerService>("RemotePlayer",s=>s.Show());
			To<PlayerService>("MainPlayer",s=>s.Show_Idle());
			To<PlayerService>("RemotePlayer",s=>s.Show_Idle());

			// Only RemotePlayer is told not to hold the ball, whichever side attacks.
			To<PlayerService>("RemotePlayer",s=>s.HandleBall(false));

			To<PlayerService>("MainPlayer", s=>s.ChangePartsWithRole(gc.GetCurrentUserRole()));
			To<SingleGameService>(s=>s.ChangeRobotCloth());
			To<PlayerService>("MainPlayer",s=>s.DeactiveFire());
			To<PlayerService>("RemotePlayer",s=>s.DeactiveFire());


			To<GameContextService>(s=>s.SetCareerBlockAbility());

			To<UIService>(s=>s.CareerSetPersonInfo(false));

		}
		//后退三步上篮
		else if(Level.mode == 4)
		{
			gc.gameType = GameType.Local_Battle;

			To<FrameService>(actor=>actor.SetUserID("MainPlayer", gc.UserID));
			To<FrameService>(actor=>actor.SetUserID("RemotePlayer", 0));
			// Same side choice as mode 3, with the postup characters but the same solo positions.
			if(Level.point == "1")
			{
				To<FrameService>(actor=>actor.SetP("MainPlayer", gc.P3_Solo1));
				To<FrameService>(actor=>actor.SetP("RemotePlayer", gc.P4_Solo2));
				To<FrameService>(actor=>actor.InitAgent("MainPlayer",GameMode.Combat,PlayerChar.Attacker_postup,gc.gameType));	
				To<FrameService>(actor=>actor.InitAgent("RemotePlayer", GameMode.Combat, PlayerChar.Defender_postup, gc.gameType));
			}
			else
			{
				To<FrameService>(actor=>actor.SetP("MainPlayer", gc.P4_Solo2));
				To<FrameService>(actor=>actor.SetP("RemotePlayer", gc.P3_Solo1));
				To<FrameService>(actor=>actor.InitAgent("MainPlayer",GameMode.Combat,PlayerChar.Defender_postup,gc.gameType));	
				To<FrameService>(actor=>actor.InitAgent("RemotePlayer", GameMode.Combat, PlayerChar.Attacker_postup, gc.gameType));
			}

			To<PlayerService>("MainPlayer",s=>s.CareerReady());
			To<PlayerService>("RemotePlayer",s=>s.CareerReady());
			

			To<PlayerService>("MainPlayer",s=>s.Show());
			To<PlayerService>("RemotePlayer",s=>s.Show());
			To<PlayerService>("MainPlayer",s=>s.Show_Idle());
			To<PlayerService>("RemotePlayer",s=>s.Show_Idle());

			To<PlayerService>("RemotePlayer",s=>s.HandleBall(false));

			To<PlayerService>("MainPlayer", s=>s.ChangePartsWithRole(gc.GetCurrentUserRole()));
			To<SingleGameService>(s=>s.ChangeRobotCloth());
			To<PlayerService>("MainPlayer",s=>s.DeactiveFire());
			To<PlayerService>("RemotePlayer",s=>s.DeactiveFire());


			To<GameContextService>(s=>s.SetCareerBlockAbility());


			To<UIService>(s=>s.CareerSetPersonInfo(false));
		}

		To<UIService>(s=>s.HandleHead(false));
		To<UIService>(s=>s.HandleTail(false));
		// This shared tail runs for every mode, including unlisted ones.
		To<SingleGameService>(s=>s.SetInitData());
		To<UIService>(s=>s.SetCareerBeginData(Level));
		To<UIService>(s=>s.InitGameUI(gc.gameType));

		// Touch stays disabled for 0.1 seconds after all setup messages are sent, then is
		// re-enabled.
		yield return new WaitForSeconds(0.1f);
		Tail.Current.Can_Touch = true;
		yield return null;
	}

	/// <summary>
	/// Starts a career level prepared by Career, branching on the gameType that Career set. Robot
	/// is the AI level for RemotePlayer in the two-player types, and Shoot_1 ignores it. Any other
	/// gameType only runs the shared UI calls and StartGame.
	/// </summary>
	public IEnumerator StartCareer(int Robot){
		switch(gc.gameType)
		{
		case GameType.Shoot_1:
			To<PlayerService>("MainPlayer", s=>s.CareerPlay());
			To<PlayerService>("MainPlayer", s=>s.DeactiveFire());
			break;
		case GameType.Local_Shoot_2:
			To<PlayerService>("MainPlayer", s=>s.CareerPlay());
			To<PlayerService>("RemotePlayer", s=>s.CareerPlay());
			To<PlayerService>("MainPlayer", s=>s.DeactiveFire());
			To<PlayerService>("RemotePlayer", s=>s.DeactiveFire());
			To<FrameService>(actor=>actor.InitAI("RemotePlayer",AIType.Shooter,Robot));
			break;
		case GameType.Local_Battle:
			To<PlayerService>("MainPlayer", s=>s.CareerPlay());
			To<PlayerService>("RemotePlayer", s=>s.CareerPlay());
			To<PlayerService>("MainPlayer", s=>s.DeactiveFire());
			To<PlayerService>("RemotePlayer", s=>s.DeactiveFire());
			To<FrameService>(actor=>actor.InitAI("RemotePlayer",AIType.Battler,Robot));
			break;
		}


		To<UIService>(s=>s.SwitchTo("Game"));
		To<SingleGameService>(s=>s.CareerStart());
		To<UIService>(s=>s.ChangeForceLevel(gc.shootForce));

		To<LocalService>(actor=>actor.StartGame(gc.UserID, 0));

		yield return null;
	}

	/// <summary>
	/// Ends a career game; two-player types stop both players, otherwise only MainPlayer. Both
	/// branches keep one order: stop play and the main loop, await the switch to the show camera
	/// and wait 1 second. Then they play the win or loss animations and wait 2 seconds before
	/// showing the result window and stopping the agents and LocalService.
	/// </summary>
	public IEnumerator EndCareer(bool win){
		if(gc.gameType == GameType.Local_Battle || gc.gameType == GameType.Local_Shoot_2)
		{
			To<PlayerService>("MainPlayer", s=>s.Stop());
			To<PlayerService>("RemotePlayer", s=>s.Stop());
			To<UIService>(s=>s.CareerEnd());
			To<UIService>(s=>s.HideDunkFireParticle());
			To<PlayerService>("MainPlayer", s=>s.SetRedToNull());
			To<PlayerService>("RemotePlayer", s=>s.SetRedToNull());
			To<PlayerService>("MainPlayer", s=>s.HeadTargetToNull());
			To<PlayerService>("RemotePlayer", s=>s.HeadTargetToNull());
			To<FrameService>(s=>s.StopMainLoop());

			// Awaited, so the players are moved to their animation points only after the camera
			// switch has returned.
			yield return ask<MainCameraService>(s=>s.ChangeToShowCamera());

			To<PlayerService>("MainPlayer",s=>s.DeactiveFire());
			To<PlayerService>("MainPlayer", s=>s.StandAnimPoint());
			To<PlayerService>("RemotePlayer",s=>s.DeactiveFire());
			To<PlayerService>("RemotePlayer", s=>s.StandAnimPoint());
			yield return new WaitForSeconds(1);
			To<UIService>(s=>s.SwitchTo("FreeXML"));
			To<PlayerService>("MainPlayer",s=>s.WinOrFail2(win));
			// The opponent gets the opposite result, so one side plays the win and the other the
			// loss.
			To<PlayerService>("RemotePlayer",s=>s.WinOrFail2(!win));
			yield return new WaitForSeconds(2);
			if(win)
			{
				// Only a win shows the rating.
				To<UIService>(s=>s.Show("CareerEndWindow"));
				To<SingleGameService>(s=>s.ShowRate(true));
			}
			else
			{
				To<UIService>(s=>s.Show("CareerFailed"));
			}
			To<PlayerService>("MainPlayer",s=>s.Show_Idle());
			To<PlayerService>("RemotePlayer",s=>s.Show_Idle());

			To<FrameService>(s=>s.StopAgent("MainPlayer"));
			To<FrameService>(s=>s.StopAgent("RemotePlayer"));
			To<LocalService>(s=>s.StopGame());

			yield return null;
		}
		else
		{
			To<PlayerService>("MainPlayer", s=>s.Stop());
			To<UIService>(s=>s.CareerEnd());
			To<PlayerService>("MainPlayer", s=>s.SetRedToNull());
			To<PlayerService>("MainPlayer", s=>s.HeadTargetToNull());
			To<FrameService>(s=>s.StopMainLoop());

			yield return ask<MainCameraService>(s=>s.ChangeToShowCamera());
			
			To<PlayerService>("MainPlayer",s=>s.DeactiveFire());
			To<PlayerService>("MainPlayer", s=>s.StandAnimPoint());
			yield return new WaitForSeconds(1);
			To<UIService>(s=>s.SwitchTo("FreeXML"));
			To<PlayerService>("MainPlayer",s=>s.WinOrFail2(win));
			yield return new WaitForSeconds(2);
			if(win)
			{
				To<UIService>(s=>s.Show("CareerEndWindow"));
				To<SingleGameService>(s=>s.ShowRate(true));
			}
			else
			{
				To<UIService>(s=>s.Show("CareerFailed"));
			}
			To<PlayerService>("MainPlayer",s=>s.Show_Idle());
			To<FrameService>(s=>s.StopAgent("MainPlayer"));
			To<LocalService>(s=>s.StopGame());

			yield return null;
		}
	}

	/// <summary>
	/// Restores time scale 1, then stops both players, their agents, the main loop and
	/// LocalService. gc.gameType is left as it is.
	/// </summary>
	public IEnumerator RetryCareer(){

		Time.timeScale = 1;
		// 停止
		To<PlayerService>("MainPlayer", s=>s.Stop());
		To<PlayerService>("RemotePlayer", s=>s.Stop());

		// 退出AGent
		To<FrameService>(s=>s.StopAgent("MainPlayer"));
		To<FrameService>(s=>s.StopAgent("RemotePlayer"));

		// 停止FrameService
		To<FrameService>(s=>s.StopMainLoop());

		// 停止Local
		To<LocalService>(s=>s.StopGame());

		yield return null;
	}

	/// <summary>
	/// Tutorial shooting on the "roof" scene. It uses Shoot_1 at gc.P1 with force Level_1 and
	/// MainPlayer holding the ball, and shows the teach panel instead of the normal game UI.
	/// </summary>
	public IEnumerator TeachShoot(){
		fake_shoot = true;
		gc.shootForce = ShootForce.Level_1;

		To<FrameService>(s=>s.StartMainLoop());

		To<SceneManagerService>(s=>s.ChangeScene("roof"));

		gc.gameType = GameType.Shoot_1;
		To<FrameService>(actor=>actor.SetUserID("MainPlayer", gc.UserID));
		To<FrameService>(actor=>actor.SetP("MainPlayer", gc.P1));
		To<FrameService>(actor=>actor.InitAgent("MainPlayer",GameMode.Shoot,PlayerChar.Shooter,gc.gameType));

		To<PlayerService>("MainPlayer",s=>s.Show());


		To<MainCameraService>(s=>s.InitLook());



		To<PlayerService>("MainPlayer",s=>s.HandleBall(true));
		To<PlayerService>("MainPlayer", s=>s.ChangePartsWithRole(gc.GetCurrentUserRole()));
		To<PlayerService>("MainPlayer",s=>s.DeactiveFire());
		To<PlayerService>("MainPlayer",s=>s.Attack_Idle());
		To<UIService>(s=>s.HandleHead(false));
		To<UIService>(s=>s.HandleTail(false));
		To<UIService>(s=>s.SwitchTo("Game"));
		To<UIService>(s=>s.SetTeachGamePanel());
		To<UIService>(s=>s.ChangeForceLevel(gc.shootForce));
		To<SingleGameService>(s=>s.TeachMainCloth());

		To<PlayerService>("MainPlayer",s=>s.Play());
		To<UIService>(s=>s.ChangeToStart());
		To<LocalService>(actor=>actor.StartGame(gc.UserID, 0));
		yield return null;
	}

	/// <summary>
	/// Ends a tutorial. Mode 1 stops MainPlayer only, and mode 2 stops both players and shows game
	/// over. Every mode then stops the main loop and LocalService and resets gameType to None.
	/// </summary>
	public IEnumerator StopTeach(int mode){

		if(mode == 1)
		{
		To<PlayerService>("MainPlayer", s=>s.Stop());
		To<PlayerService>("MainPlayer", s=>s.Show_Idle());
			To<FrameService>(s=>s.StopAgent("MainPlayer"));
		}
		else if(mode==2)
		{
			To<PlayerService>("MainPlayer", s=>s.Stop());
			To<PlayerService>("RemotePlayer", s=>s.Stop());
			To<PlayerService>("MainPlayer", s=>s.Show_Idle());
			To<PlayerService>("RemotePlayer", s=>s.Show_Idle());
			To<FrameService>(s=>s.StopAgent("MainPlayer"));
			To<FrameService>(s=>s.StopAgent("RemotePlayer"));
			To<UIService>(s=>s.ChangeToGameOver());
		}

		To<FrameService>(s=>s.StopMainLoop());
		To<LocalService>(s=>s.StopGame());
		gc.gameType = GameType.None;

		yield return null;
	}

	/// <summary>
	/// Tutorial battle on the "roof" scene, outdoors. In mode 1 MainPlayer attacks post-up with the
	/// ball; in mode 2 RemotePlayer attacks and MainPlayer guards. Other modes skip positions and
	/// agents. pro goes to TeachInitGameUI, and Change swaps clothing at the end.
	/// </summary>
	public IEnumerator TeachBattle(int mode,bool Change = false,float pro = 0){
		fake_shoot = true;
		gc.shootForce = ShootForce.Level_1;
		gc.gameType = GameType.Local_Battle;
		To<FrameService>(actor=>actor.SetUserID("MainPlayer", gc.UserID));
		To<FrameService>(actor=>actor.SetUserID("RemotePlayer", 0));
		To<SceneManagerService>(s=>s.ChangeScene("roof"));
		To<LightService>(s=>s.IMOutDoor());

		To<PlayerService>("MainPlayer",s=>s.Show());
		To<PlayerService>("RemotePlayer",s=>s.Show());
		To<GameContextService>(s=>s.SetCareerBlockAbility());
		if(mode == 1) {


			To<FrameService>(actor=>actor.SetP("MainPlayer", gc.P3_Solo1));
			To<FrameService>(actor=>actor.SetP("RemotePlayer", gc.P4_Solo2));
			To<FrameService>(actor=>actor.InitAgent("MainPlayer",GameMode.Combat,PlayerChar.Attacker_postup,gc.gameType));	
			To<FrameService>(actor=>actor.InitAgent("RemotePlayer", GameMode.Combat, PlayerChar.Defender_postup, gc.gameType));

			To<PlayerService>("MainPlayer",s=>s.Attack_Idle());
			To<PlayerService>("RemotePlayer",s=>s.Guard_Idle());
			To<PlayerService>("MainPlayer",s=>s.HandleBall(true));
			To<PlayerService>("RemotePlayer",s=>s.HandleBall(false));
		} else if (mode == 2) {
			
			To<FrameService>(actor=>actor.SetP("RemotePlayer", gc.P3_Solo1));
			To<FrameService>(actor=>actor.SetP("MainPlayer", gc.P4_Solo2));
			To<FrameService>(actor=>actor.InitAgent("RemotePlayer",GameMode.Combat,PlayerChar.Attacker_postup,gc.gameType));	
			To<FrameService>(actor=>actor.InitAgent("MainPlayer", GameMode.Combat, PlayerChar.Defender_postup, gc.gameType));

			To<PlayerService>("RemotePlayer",s=>s.Attack_Idle());
			To<PlayerService>("MainPlayer",s=>s.Guard_Idle());
			To<PlayerService>("RemotePlayer",s=>s.HandleBall(true));
			To<PlayerService>("MainPlayer",s=>s.HandleBall(false));
		}


		To<PlayerService>("MainPlayer",s=>s.DeactiveFire());
		To<PlayerService>("RemotePlayer",s=>s.DeactiveFire());

		To<PlayerService>("MainPlayer",s=>s.Play());
		To<PlayerService>("RemotePlayer",s=>s.Play());

		To<UIService>(s=>s.ChangeToStart());
		To<LocalService>(actor=>actor.StartGame(gc.UserID, 0));
		To<UIService>(s=>s.HandleHead(false));
		To<UIService>(s=>s.HandleTail(false));
		To<UIService>(s=>s.SwitchTo("Game"));
		To<UIService>(s=>s.SetTeachGamePanel());
		To<UIService>(s=>s.ChangeForceLevel(gc.shootForce));
		To<UIService>(s=>s.TeachInitGameUI(gc.gameType,pro));
		if(Change){
			To<SingleGameService>(s=>s.TeachChangeCloth());
		}
		yield return null;
	}

	/// <summary>
	/// Cancels matchmaking on GameNetService and returns to the one-on-one mode screen. gameLooping
	/// is not touched here; gameLoop clears it when it reads a CancelMatch message.
	/// </summary>
	public IEnumerator CancelMatch(){

		To<GameNetService>(s=>s.CancelMatch());

		To<UIService>(s=>s.HandleTail(true));
		To<UIService>(s=>s.SavePreMode());
		To<UIService>(s=>s.SwitchTo("OneOneMode"));

		yield return null;
	}

	/// <summary>
	/// Single routing point for outgoing commands, chosen by fake_shoot at the moment of the call.
	/// </summary>
	public IEnumerator SendCmd(Command c){
		if (fake_shoot) {
			To<LocalService>(s=>s.SendCmd(c));
		} else {
			To<GameNetService>(s=>s.SendCmd(c));
		}
		yield return null;
	}
	/// <summary>
	/// Offsets a raw vertical swipe by the force level: Level_1 subtracts 400, Level_2 subtracts
	/// 600, and other levels leave it unchanged. For example, y 900 at Level_1 gives 500.
	/// </summary>
	long GetRealForce(long y){
		switch (gc.shootForce) {
		case ShootForce.Level_1:
			y = y - 400;
			break;
		case ShootForce.Level_2:
			y = y - 600;
			break;
		}

		return y;
	}

	/// <summary>
	/// Classifies a swipe. With |y| under 50 it is horizontal: x at or below -30 is Left, x at or
	/// above 30 is Right, and anything between is None. Otherwise the sign of y decides, with
	/// non-positive as Down and positive as Up. For example, (10, 40) is None, (-40, 20) is Left,
	/// (5, -60) is Down and (0, 80) is Up.
	/// </summary>
	public SlideDir checkDir(long x,long y){
		if(Mathf.Abs(y) < 50)
		{
			if(x <= -30)
			{
				return SlideDir.Left;
			}
			else if(x >= 30)
			{
				return SlideDir.Right;
			}
		}
		else
		{
			if(y <= 0)
			{
				return SlideDir.Down;
			}
			else if(y > 0)
			{
				return SlideDir.Up;
			}
		}	
		return SlideDir.None;
	}

	/// <summary>
	/// Range commands carry val in Arg1 and skip the slide queue, going straight through SendCmd.
	/// </summary>
	public IEnumerator SendRange(long val){
		Command cmd = new Command ().AddArg1 (val).AddArg2 (0).AddType (CMDType.Range).AddPlayerID (gc.UserID);
		To<GameContextService>(s=>s.SendCmd(cmd));
		yield return null;
	}
	/// <summary>
	/// Marker commands with zero arguments, tagged with the user ID and sent directly.
	/// </summary>
	public IEnumerator SendDoubleTap(){
		Command cmd = new Command ().AddArg1 (0).AddArg2 (0).AddType (CMDType.DoubleTap).AddPlayerID (gc.UserID);
		To<GameContextService>(s=>s.SendCmd(cmd));
		yield return null;
	}
	public IEnumerator SendBeginRange(){
		Command cmd = new Command ().AddArg1 (0).AddArg2 (0).AddType (CMDType.BeginRange).AddPlayerID (gc.UserID);
		To<GameContextService>(s=>s.SendCmd(cmd));
		yield return null;
	}
	/// <summary>
	/// Turns a swipe into a pending command pair. dir comes from the raw x and y, and only Up sends
	/// the force-adjusted, ability-scaled values; Left, Right and Down send the raw x and y. None
	/// leaves any earlier pending pair in place. The pair is stored rather than sent, and
	/// sendSlideLoop sends it.
	/// </summary>
	public IEnumerator SendSlide(long x,long y){

		SlideDir dir = checkDir(x,y);
		// For example, y 900 at Level_1 gives real_y 500, which HandleY then scales.
		long real_y = GetRealForce(y);
		SendY = real_y;
		long real_xx = HandleX(x);
		long real_yy = HandleY(real_y);
		switch (dir) {
		case SlideDir.None:
			break;
		case SlideDir.Left:
			local_cmd = new Command ().AddArg1 (x).AddArg2 (y).AddType (CMDType.Left).AddPlayerID (gc.UserID).Local();
			cmd = new Command ().AddArg1 (x).AddArg2 (y).AddType (CMDType.Left).AddPlayerID (gc.UserID);
			break;
		case SlideDir.Right:
			local_cmd = new Command ().AddArg1 (x).AddArg2 (y).AddType (CMDType.Right).AddPlayerID (gc.UserID).Local();
			cmd = new Command ().AddArg1 (x).AddArg2 (y).AddType (CMDType.Right).AddPlayerID (gc.UserID);
			break;
		case SlideDir.Up:
			local_cmd = new Command ().AddArg1 (real_xx).AddArg2 (real_yy).AddType (CMDType.Up).AddPlayerID (gc.UserID).Local();
			cmd = new Command ().AddArg1 (real_xx).AddArg2 (real_yy).AddType (CMDType.Up).AddPlayerID (gc.UserID);
			break;
		case SlideDir.Down:
			local_cmd = new Command ().AddArg1 (x).AddArg2 (y).AddType (CMDType.Down).AddPlayerID (gc.UserID).Local();
			cmd = new Command ().AddArg1 (x).AddArg2 (y).AddType (CMDType.Down).AddPlayerID (gc.UserID);
			break;
		}

		// During the tutorial only the direction the current step expects is kept. A wrong
		// direction nulls both commands so nothing is sent, and the right one is reported to
		// NewPlayerTeach.
		if(NewPlayerTeach.Instance.IsInTeach())
		{
			int step = NewPlayerTeach.Instance.GetStep();
			// Steps 4, 6, 9, 11 and 16 expect an upward shot.
			if(step == 4 || step == 6 ||step == 9 ||step == 11 ||step == 16)
			{
				if(step == 6)
				{
					// Step 6 marks the network command as a teach command before the direction
					// check runs.
					if(cmd != null)
						cmd.AddIsTeach (true);
				}
				if(dir != SlideDir.Up)
				{
					local_cmd = null;
					cmd = null;
				}
				else
				{
					NewPlayerTeach.Instance.CorrectOperation();
				}
			}
			else if(step == 8)
			{
				// Step 8 expects a horizontal swipe.
				if(dir != SlideDir.Left && dir != SlideDir.Right)
				{
					local_cmd = null;
					cmd = null;
				}
				else if(dir == SlideDir.Left || dir == SlideDir.Right)
				{
					NewPlayerTeach.Instance.CorrectOperation();
				}
			}
			else if(step == 13 || step == 15)
			{
				// Steps 13 and 15 expect a downward swipe.
				if(dir != SlideDir.Down )
				{
					local_cmd = null;
					cmd = null;
				}
				else
				{
					NewPlayerTeach.Instance.CorrectOperation();
				}
			}
			else
			{
				// Any other tutorial step drops all swipes.
				local_cmd = null;
				cmd = null;
			}
		}

		yield return null;
	}

	/// <summary>
	/// Opens or closes the gate that sendSlideLoop checks.
	/// </summary>
	public IEnumerator SendCanSendCmd(bool b){
		canSendCmd = b;
		yield return null;
	}

	/// <summary>
	/// Runs for the life of the service after Start forks it. Each frame it checks for a full
	/// pending pair, and when the gate is open it sends the local copy to FrameService for
	/// MainPlayer and the other through SendCmd. It then clears both and pauses 0.4 seconds. Swipes
	/// during the pause overwrite the pending pair, so only the latest is sent afterwards.
	/// </summary>
	IEnumerator sendSlideLoop(){
		while (true) {
			if (local_cmd != null && cmd != null && canSendCmd){
				Action<Command> sendlocal = (Command _c) => {To<FrameService>(s=>s.SendLocalCmd("MainPlayer", _c));};
				Action<Command> sendremote = (Command _c) => To<GameContextService>(s=>s.SendCmd(_c));
				sendlocal(local_cmd);
				sendremote(cmd);
				// cmd is kept in lc so its type can still be read after the fields are cleared.
				var lc = cmd;
				local_cmd = null;
				cmd = null;

				// Both branches wait the same 0.4 seconds.
				if(lc.CType == CMDType.Left || lc.CType == CMDType.Right)
				{
					yield return new WaitForSeconds(0.4f);
				}
				else
				{
					yield return new WaitForSeconds(0.4f);
				}
			}
			else{
				yield return null;
			}
		}
	}

	/// <summary>
	/// Scales the horizontal shot value by the shoot ability of the UID 0 entry: x plus x times (80
	/// - shoot) / 80 times 1.1, truncated to long. Shoot 80 leaves x unchanged, lower values
	/// enlarge it and higher ones shrink it. For example, shoot 60 and x 100 give 100 + 27 = 127.
	/// PerfectShoot returns 0, and First() throws if no entry has UID 0.
	/// </summary>
	public long HandleX(long x){
		if(TestData.Instance.PerfectShoot)
		{
			return 0;
		}
		else
		{
			long a = x + (long)(x * ((80 - ActiveStore.ASModel<SelfAbilityInfo>.Repository.Where(e => e.UID == 0).First().shoot) / 80.0f) *1.1f);
			return a;
		}
	}
	/// <summary>
	/// Same as HandleX with a factor of 1.4. For example, shoot 60 and y 500 give 500 + 175 = 675.
	/// </summary>
	public long HandleY(long y){
		if(TestData.Instance.PerfectShoot)
		{
			return 0;
		}
		else
		{
			long a = y + (long)(y * ((80 - ActiveStore.ASModel<SelfAbilityInfo>.Repository.Where(e => e.UID == 0).First().shoot) / 80.0f) *1.4f);
			return a;
		}
	}

	/// <summary>
	/// These wrappers and the ones below pass their arguments to GameNetService unchanged and
	/// finish at once; callbacks are handed on as given.
	/// </summary>
	public IEnumerator SetNormal(){
		To<GameNetService>(s=>s.SetNormal());
		yield return null;
	}

	public IEnumerator GetRankList (Action<List<UserInfo>> cb){
		To<GameNetService>(s=>s.GetRankList(cb));
		yield return null;
	}

	/// <summary>
	/// Local_Shoot_2, Shoot_1 and Local_Battle pause SingleGameService and open the Pause panel.
	/// Train and the remote types only switch the UI to paused and offer Quit. None and unlisted
	/// types do nothing.
	/// </summary>
	public IEnumerator PauseGame(){
		switch (gc.gameType) {
		case GameType.Local_Shoot_2:
			To<UIService>(s=>s.ChangeToPause());
			To<SingleGameService>(s=>s.Pause());
			To<UIService>(s=>s.Show("Pause"));
			break;
		case GameType.Train:
			To<UIService>(s=>s.ChangeToPause());
			To<UIService>(s=>s.Show("Quit"));
			break;
		case GameType.Shoot_1:
			To<UIService>(s=>s.ChangeToPause());
			To<SingleGameService>(s=>s.Pause());
			To<UIService>(s=>s.Show("Pause"));
			break;
		case GameType.Local_Battle:
			To<UIService>(s=>s.ChangeToPause());
			To<SingleGameService>(s=>s.Pause());
			To<UIService>(s=>s.Show("Pause"));
			break;
		case GameType.Remote_Battle:
			To<UIService>(s=>s.ChangeToPause());
			To<UIService>(s=>s.Show("Quit"));
			break;
		case GameType.Remote_Shoot_2:
			To<UIService>(s=>s.ChangeToPause());
			To<UIService>(s=>s.Show("Quit"));
			break;
		}
		yield return null;
	}

	/// <summary>
	/// Tears down the current game by type and sets gameType to None inside each case; None or an
	/// unlisted type does nothing. Remote types tell GameNetService to quit first and do not stop
	/// LocalService. Local types stop LocalService and force SingleGameService's game over, and all
	/// of them except Train reset time scale to 1.
	/// </summary>
	public IEnumerator StopGame(){
		@_.Log ("StopGame:",gc.gameType);
		switch (gc.gameType) {
		case GameType.Shoot_1:
			To<PlayerService> ("MainPlayer", s => s.Stop ());
			To<PlayerService> ("MainPlayer", s => s.StandShowPoint ());
			To<PlayerService> ("MainPlayer", s => s.Show_Idle ());
			To<PlayerService> ("MainPlayer", s => s.Hide ());
			// gameType is cleared before the rest of the teardown messages are sent.
			gc.gameType = GameType.None;
			To<FrameService> (s => s.StopMainLoop ());

			To<PeopleCameraService>(s=>s.OpenPeopleCamera());
			To<LightService>(s=>s.ImInDoor());
			To<UIService>(s=>s.HandleHead(true));
			To<UIService>(s=>s.HandleTail(true));
			Time.timeScale = 1;
			To<UIService>(s=>s.ChangeToGameOver());
			To<SingleGameService>(s=>s.ForceGameOver());
			To<FrameService>(s=>s.StopAgent("MainPlayer"));

			To<LocalService> (s => s.StopGame ());
			break;
		case GameType.Train:
			To<PlayerService>("MainPlayer", s=>s.Stop());
			To<PlayerService>("MainPlayer", s=>s.StandShowPoint());
			To<PlayerService>("MainPlayer", s=>s.Show_Idle());
			To<PlayerService>("MainPlayer", s=>s.Hide());
			gc.gameType = GameType.None;
			To<FrameService> (s=>s.StopMainLoop());

			To<PeopleCameraService>(s=>s.OpenPeopleCamera());
			To<LightService>(s=>s.ImInDoor());

			To<UIService> (s => s.SwitchTo ("MainPage"));
			To<UIService> (s => s.HandleHead (true));
			To<UIService> (s => s.HandleTail (true));
			To<UIService> (s => s.ChangeToGameOver ());
			To<SingleGameService> (s => s.ForceGameOver ());
			To<FrameService> (s => s.StopAgent ("MainPlayer"));

			To<LocalService>(s=>s.StopGame());
			break;
		case GameType.Remote_Shoot_2:
			// Remote types notify the server before stopping the local loop.
			To<GameNetService>(s=>s.ForceQuitGame());
			To<FrameService>(s=>s.StopMainLoop());
			To<PlayerService>("MainPlayer", s=>s.Stop());
			To<PlayerService>("RemotePlayer", s=>s.Stop());
			To<PlayerService>("RemotePlayer", s=>s.Hide());
			To<PlayerService>("RemotePlayer", s=>s.HideHoop());
			To<PlayerService>("MainPlayer", s=>s.Show_Idle());
			To<PlayerService>("MainPlayer", s=>s.Hide());
			To<PlayerService>("MainPlayer", s=>s.HideHoop());
			gc.gameType = GameType.None;
			To<UIService>(s=>s.SwitchTo("MainPage"));
			To<UIService>(s=>s.HandleHead(true));
			To<UIService>(s=>s.HandleTail(true));
			To<UIService>(s=>s.ChangeToGameOver());
			To<PeopleCameraService>(s=>s.OpenPeopleCamera());
			To<LightService>(s=>s.ImInDoor());
			To<FrameService>(s=>s.StopAgent("MainPlayer"));
			To<FrameService>(s=>s.StopAgent("RemotePlayer"));
			break;
		case GameType.Remote_Battle:
			To<GameNetService>(s=>s.ForceQuitGame());
			To<FrameService>(s=>s.StopMainLoop());
			To<PlayerService>("MainPlayer", s=>s.Stop());
			To<PlayerService>("RemotePlayer", s=>s.Stop());
			To<PlayerService>("RemotePlayer", s=>s.Hide());
			To<PeopleCameraService>(s=>s.OpenPeopleCamera());
			To<LightService>(s=>s.ImInDoor());
			To<PlayerService>("MainPlayer", s=>s.Show_Idle());
			To<PlayerService>("MainPlayer", s=>s.Hide());
			gc.gameType = GameType.None;
			To<UIService>(s=>s.SwitchTo("MainPage"));
			To<UIService>(s=>s.HandleHead(true));
			To<UIService>(s=>s.HandleTail(true));
			To<UIService>(s=>s.ChangeToGameOver());
			To<FrameService>(s=>s.StopAgent("MainPlayer"));
			To<FrameService>(s=>s.StopAgent("RemotePlayer"));
			break;
		case GameType.Local_Shoot_2:
			To<FrameService>(s=>s.StopMainLoop());
			To<PlayerService>("MainPlayer", s=>s.Stop());
			To<PlayerService>("RemotePlayer", s=>s.Stop());
			To<PlayerService>("RemotePlayer", s=>s.Hide());
			To<PlayerService>("RemotePlayer", s=>s.HideHoop());
			To<PlayerService>("MainPlayer", s=>s.StandShowPoint());
			To<PlayerService>("MainPlayer", s=>s.Show_Idle());
			To<PlayerService>("MainPlayer", s=>s.Hide());
			To<PlayerService>("MainPlayer", s=>s.HideHoop());
			gc.gameType = GameType.None;
			To<UIService>(s=>s.HandleHead(true));
			To<UIService>(s=>s.HandleTail(true));
			Time.timeScale = 1;
			To<UIService>(s=>s.ChangeToGameOver());
			To<PeopleCameraService>(s=>s.OpenPeopleCamera());
			To<LightService>(s=>s.ImInDoor());
			To<LocalService>(s=>s.StopGame());
			To<SingleGameService>(s=>s.ForceGameOver());
			To<FrameService>(s=>s.StopAgent("MainPlayer"));
			To<FrameService>(s=>s.StopAgent("RemotePlayer"));
			break;
		case GameType.Local_Battle:
			To<FrameService>(s=>s.StopMainLoop());
			To<PlayerService>("MainPlayer", s=>s.Stop());
			To<PlayerService>("RemotePlayer", s=>s.Stop());
			To<PlayerService>("RemotePlayer", s=>s.Hide());
			To<PlayerService>("MainPlayer", s=>s.StandShowPoint());
			To<PlayerService>("MainPlayer", s=>s.Show_Idle());
			To<PlayerService>("MainPlayer", s=>s.Hide());
			gc.gameType = GameType.None;
			To<UIService>(s=>s.HandleHead(true));
			To<UIService>(s=>s.HandleTail(true));
			Time.timeScale = 1;
			To<UIService>(s=>s.ChangeToGameOver());
			To<PeopleCameraService>(s=>s.OpenPeopleCamera());
			To<LightService>(s=>s.ImInDoor());
			To<LocalService>(s=>s.StopGame());
			To<SingleGameService>(s=>s.ForceGameOver());
			To<FrameService>(s=>s.StopAgent("MainPlayer"));
			To<FrameService>(s=>s.StopAgent("RemotePlayer"));
			break;
		}

		yield return null;
	}

	/// <summary>
	/// Mirror of PauseGame: the types that paused SingleGameService resume it, and every listed
	/// type switches back to the Game view.
	/// </summary>
	public IEnumerator ResumeGame(){

		switch (gc.gameType) {
		case GameType.Local_Shoot_2:
			To<UIService>(s=>s.SwitchTo("Game"));
			To<SingleGameService>(s=>s.Resume());
			To<UIService>(s=>s.ChangeToResume());
			break;
		case GameType.Local_Battle:
			To<UIService>(s=>s.SwitchTo("Game"));
			To<SingleGameService>(s=>s.Resume());
			To<UIService>(s=>s.ChangeToResume());
			break;
		case GameType.Train:
			To<UIService>(s=>s.SwitchTo("Game"));
			To<UIService>(s=>s.ChangeToResume());
			break;
		case GameType.Shoot_1:
			To<UIService>(s=>s.SwitchTo("Game"));
			To<SingleGameService>(s=>s.Resume());
			To<UIService>(s=>s.ChangeToResume());
			break;
		case GameType.Remote_Shoot_2:
			To<UIService>(s=>s.SwitchTo("Game"));
			To<UIService>(s=>s.ChangeToResume());
			break;
		case GameType.Remote_Battle:
			To<UIService>(s=>s.SwitchTo("Game"));
			To<UIService>(s=>s.ChangeToResume());
			break;
		}
		yield return null;
	}

	public IEnumerator SendShootResult(ShootResult result){
		To<GameNetService>(s=>s.SendShootResult(result));
		yield return null;
	}
	public IEnumerator SendBattleResult(BattleResult result){
		To<GameNetService>(s=>s.SendBattleResult(result));
		yield return null;
	}

	public IEnumerator Purchase(string currency,int num,Action<bool> cb){
		To<GameNetService>(s=>s.Purchase(currency,num,cb));
		yield return null;
	}

	public IEnumerator AddCurrency(string currency,int num,string skuid,Action<bool> cb){
		To<GameNetService>(s=>s.AddCurrency(currency,num,skuid,cb));
		yield return null;
	}

	public IEnumerator AddOffer(string currency1,int num1,string currency2,int num2,string skuid,Action<bool> cb){
		To<GameNetService>(s=>s.AddOffer(currency1,num1,currency2,num2,skuid,cb));
		yield return null;
	}

	public IEnumerator GetTime(Action<int> cb){
		To<GameNetService>(s=>s.GetTime(cb));
		yield return null;
	}

	public IEnumerator GetCareerDeadline(Action<CareerDeadlineInfo> cb){
		To<GameNetService>(s=>s.GetCareerDeadline(cb));
		yield return null;
	}

	public IEnumerator GetDailyDeadline(Action<int> cb){
		To<GameNetService>(s=>s.GetDailyDeadline(cb));
		yield return null;
	}

	public IEnumerator SendBattleEnd(){
		To<GameNetService>(s=>s.SendBattleEnd());
		yield return null;
	}

	public IEnumerator SendName(string username){
		To<GameNetService>(s=>s.SendName(username));
		yield return null;
	}

	public IEnumerator SendNation(string nation){
		To<GameNetService>(s=>s.SendNation(nation));
		yield return null;
	}

	public IEnumerator SendEmotion(string emotion){
		To<GameNetService>(s=>s.SendEmotion(emotion));
		yield return null;
	}
	public IEnumerator SendPersonData(PersonData data){
		To<GameNetService>(s=>s.SendPersonData(data));
		yield return null;
	}

	/// <summary>
	/// Hands gc.UserID back through ret rather than a return value; the two methods below work the
	/// same way.
	/// </summary>
	public IEnumerator GetUserID(){
		ret(gc.UserID);
		yield return null;
	}

	public IEnumerator GetUserRole(){
		ret(gc.GetCurrentUserRole());
		yield return null;
	}
	public IEnumerator GetUserInfo(){
		ret (gc.CurrentUserInfo);
		yield return null;
	}
	/// <summary>
	/// Plain getters, called directly rather than by message.
	/// </summary>
	public UserInfo GetOpponentInfo(){
		return  gc.CurrentOpponent;
	}

	public int GetOppoCupDiff(){
		return gc.OppoCupDiff;
	}
	public int GetSelfCupDiff(){
		return gc.SelfCupDiff;
	}

	/// <summary>
	/// Changes the force that GetRealForce applies to later swipes; setups that assign
	/// gc.shootForce overwrite it.
	/// </summary>
	public IEnumerator SetShootLevel(ShootForce sf){
		gc.shootForce = sf;
		yield return null;
	}
	public IEnumerator InitRole(){
		gc.InitRoleData();
		yield return null;
	}

	/// <summary>
	/// Sends the last SendY to the UI as the percentage label.
	/// </summary>
	public IEnumerator SendPerCentLabel(){
		To<UIService>(s=>s.SetAddPerCent(SendY));
		yield return null;
	}

	/// <summary>
	/// Chooses whose block value applies this round: 1 is the main player and 2 the opponent; other
	/// values keep the previous value.
	/// </summary>
	public IEnumerator SetThisRoundBlock(int player){
		if(player == 1)
		{
			gc.ThisRoundBlock = gc.MainBlockAbility;
		}
		else if(player == 2)
		{
			gc.ThisRoundBlock = gc.OpponentBlockAbility;
		}
		yield return null;
	}

	/// <summary>
	/// Career and training block values. The opponent is fixed at 15, and the main player gets 14 +
	/// (block - 20) / 20 from the UID 0 ability entry. For example, block 60 gives 16. gameLoop's
	/// battle init derives the opponent's value the same way from its profile.
	/// </summary>
	public IEnumerator SetCareerBlockAbility()
	{	
		gc.OpponentBlockAbility = 15;
		gc.MainBlockAbility = 14 + ((ActiveStore.ASModel<SelfAbilityInfo>.Repository.Where(e => e.UID == 0).First().block - 20) / 20);
		yield return null;
	}

	/// <summary>
	/// If the game server connection is down during a remote game, this clears gameLooping, marks
	/// the main page as broken and stops the game. Local games are left running.
	/// </summary>
	public IEnumerator onFront(){
		if (!Skynet.ServiceRef<GameNetService> ().GameServerConnected) {
			if (gc.gameType == GameType.Remote_Battle || gc.gameType == GameType.Remote_Shoot_2) {
				gameLooping = false;
				MainPage.Current.NetBroken = true;
				To<GameContextService> (s => s.StopGame ());
			}
		}
		yield return null;
	}

	public IEnumerator SendCurrentShootInfo(CurrentShootInfo info){
		this.To<GameNetService>(s=>s.SendCurrentShootInfo(info));
		yield return null;
	}
	public IEnumerator SendCurrentBattleInfo(CurrentBattleInfo info){
		this.To<GameNetService>(s=>s.SendCurrentBattleInfo(info));
		yield return null;
	}

	/// <summary>
	/// Opens the backend session with the user ID and token parsed as long, which throws if they
	/// are not numeric. It then forks listenConnectLoop on the same channel.
	/// </summary>
	IEnumerator ConnectBackend () {
		SkynetChannel chan = new SkynetChannel ();
		To<GameNetService> (s => s.ConnectBackend (long.Parse (gc.CurrentUserInfo.userid), long.Parse (gc.CurrentUserInfo.token), chan));
		fork (listenConnectLoop (chan));
		yield return null;
	}


	/// <summary>
	/// Runs for the life of the service. Each pass waits on the channel's enumerator, takes one
	/// message and dispatches on its type. Most account-changing messages replace
	/// gc.CurrentUserInfo, save it and post UserInfoUpdate to UIService. Unknown types are ignored.
	/// </summary>
	IEnumerator listenConnectLoop (SkynetChannel chan) {
		while (true) {
			yield return fork (chan.GetEnumerator ());
			ChannelMessage msg = chan.Get ();
			switch (msg.Type) {
			// On login success the server user record is converted, then daily login bookkeeping
			// runs and the game UI opens.
			case "OnLoginSucceed":
				{
					user u = msg.Args [0] as user;
					gc.CurrentUserInfo = UserInfo.From (u);
				}
				gc.SaveCurrentUserInfo ();
				send ("UIService", "UserInfoUpdate", gc.CurrentUserInfo);
				To<DailyDataService>(s=>s._Login());
				To<UIService>(s=>s.UpdateUserNameNation(gc.CurrentUserInfo));
				To<UIService>(s=>s.SlotTime());

				To<UIService>(s=>s.StartGame());
				break;
			case "OnLoginFailed":
				int error_code = (int)msg.Args [0];
				break;
			case "OnPurchaseSucceed":
				{
					user u = msg.Args [0] as user;
					gc.CurrentUserInfo = UserInfo.From (u);
				}
				gc.SaveCurrentUserInfo ();
				send ("UIService", "UserInfoUpdate", gc.CurrentUserInfo);
				break;
			// After the profile update, the store purchase named by skuid is consumed on Android.
			// An empty skuid skips this, and any exception is logged so the loop keeps running.
			case "OnAddCurrencySucceed":
				{
					user u = msg.Args [0] as user;
					string skuid = msg.Args [1] as string;
					gc.CurrentUserInfo = UserInfo.From (u);
					To<UIService>(s=>s.UpdateUser(gc.CurrentUserInfo));
					gc.SaveCurrentUserInfo();
					try {
						if(!string.IsNullOrEmpty(skuid)) {
							AndroidJavaManager.ComsumedPurchase(skuid);
						}
					} catch (Exception e) {
						@_.Log(e);
					}
				}
				break;
			case "OnAddOfferSucceed":
				{
					user u = msg.Args [0] as user;
					string skuid = msg.Args [1] as string;
					gc.CurrentUserInfo = UserInfo.From (u);
					To<UIService>(s=>s.UpdateUser(gc.CurrentUserInfo));
					gc.SaveCurrentUserInfo();
					try {
						if(!string.IsNullOrEmpty(skuid)) {
							AndroidJavaManager.ComsumedPurchase(skuid);
						}
					} catch (Exception e) {
						@_.Log(e);
					}
				}
				break;
			case "OnLoginServerConnectBroken":
				
				break;
			case "OnPingDelay":
				{
					// Args[0] is the ping delay as a float, shown on the signal indicator.
					var delay = (float)msg.Args[0];
					To<UIService>(s=>s.SetWireless(delay));
				}
				break;
			case "OnSendShootResult":
				{
					// Args[0] is the updated profile, Args[1] the own cup change and Args[2] the
					// opponent's cup change; both changes are long and narrowed to int in gc.
					UserInfo user = (UserInfo) msg.Args [0];
					{
						long self_cup_diff = (long)msg.Args [1];
						{
							long oppo_cup_diff = (long)msg.Args [2];
							{
								int cup1 = user.cup;
							}
							{
								int cup2 = gc.CurrentUserInfo.cup;
							}
							gc.OppoCupDiff = (int)oppo_cup_diff ;
						}
						gc.SelfCupDiff = (int)self_cup_diff;
					}
					
					gc.CurrentUserInfo = user;
				}
				gc.SaveCurrentUserInfo ();
				send ("UIService", "UserInfoUpdate", gc.CurrentUserInfo);
				break;
			case "OnSendBattleResult":
				{	
					UserInfo user = (UserInfo) msg.Args [0];
					{
						long self_cup_diff = (long)msg.Args [1];
						{
							long oppo_cup_diff = (long)msg.Args [2];
							{
								int cup1 = user.cup;
							}
							{
								int cup2 = gc.CurrentUserInfo.cup;
							}
							gc.OppoCupDiff = (int)oppo_cup_diff ;
						}
						gc.SelfCupDiff = (int)self_cup_diff;
					}
					gc.CurrentUserInfo = user;

					gc.CurrentUserInfo = user;
				}
				gc.SaveCurrentUserInfo ();
				send ("UIService", "UserInfoUpdate", gc.CurrentUserInfo);
				break;
			case "OnSendName":
				{
					UserInfo user = (UserInfo) msg.Args [0];
					gc.CurrentUserInfo = user;
				}gc.SaveCurrentUserInfo ();
				send ("UIService", "UserInfoUpdate", gc.CurrentUserInfo);
				// Name and nation confirmations also release the UI that is waiting on that field.
				To<UIService>(s=>s.WaitServerceConfirm("Name"));
				break;
			case "OnSendNation":
				{
					UserInfo user = (UserInfo) msg.Args [0];
					gc.CurrentUserInfo = user;
				}gc.SaveCurrentUserInfo ();
				send ("UIService", "UserInfoUpdate", gc.CurrentUserInfo);
				To<UIService>(s=>s.WaitServerceConfirm("Nation"));

				break;
			case "OnGameForceQuit":
				{
					UserInfo user = (UserInfo) msg.Args [0];
					gc.CurrentUserInfo = user;
				}
				gc.SaveCurrentUserInfo ();
				send ("UIService", "UserInfoUpdate", gc.CurrentUserInfo);
				break;
			case "OnSendPersonData":
				{
					UserInfo user = (UserInfo) msg.Args[0];
					gc.CurrentUserInfo = user;
				}
				gc.SaveCurrentUserInfo();
				send ("UIService", "UserInfoUpdate", gc.CurrentUserInfo);
				break;
			case "OnSendEmotion":
					string type = msg.Args [1] as string;
					break;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Drives one online match. It awaits GameNetService.Match with 2 for battle or 1 for shoot,
	/// sets gameLooping, then handles channel messages. It stops when OnGameEnd, CancelMatch,
	/// ForceQuitGame or OnLoginServerConnectBroken clears the flag. friend and seed from OnMatched
	/// are kept across iterations for OnGameInit.
	/// </summary>
	IEnumerator gameLoop(bool isBattle,int gameLevel){
		@_.Log ("Start gameLoop");
		var chan = new SkynetChannel ();
		// The channel is handed to GameNetService here, and every later match event is read from
		// it.
		yield return ask<GameNetService>(s => s.Match(isBattle?2:1, gameLevel, gc.GetCurrentUserRole (), chan));
		     
		gameLooping = true;
		// When true, the opponent is an AI profile created by SingleGameService rather than a
		// matched user.
		bool friend = false;
		// Layout choice from OnMatched: 1 uses the solo attacker and defender, 2 the post-up
		// setup.
		int seed = 1;
		while (gameLooping) {
			// Each pass waits on the channel enumerator, then takes one message.
			yield return fork (chan.GetEnumerator ());
			ChannelMessage msg = chan.Get ();
			switch (msg.Type) {
			case "OnMatched":
				// Args[0] is the state, Args[1] the opponent user, Args[2] the opponent role,
				// Args[3] the friend flag and Args[4] the seed.
				var state = (GameNetState)(int)msg.Args [0];
				user u = msg.Args [1] as user;
				role o = msg.Args [2] as role;
				friend = (bool)msg.Args [3];
				seed = (int)msg.Args [4];
				if (state == GameNetState.MatchSucceeded) {
					To<UIService>(s=>s.UseMoney());
					if(!friend)
					{
						// OpID is the opponent's numeric ID, passed to FrameService for
						// RemotePlayer below; the AI branch uses 0.
						gc.OpID = u.userid;
						gc.CurrentOpponent = UserInfo.From (u);
						gc.CurrentOpponent.userid = u.userid.ToString();
						gc.CurrentOpponentRole = Role.From (o);
						To<PlayerService>("RemotePlayer", s => s.StandAnimPoint());
						To<PlayerService>("RemotePlayer", s => s.Show());
						To<PlayerService>("RemotePlayer", s => s.SelectParent1());
						To<PlayerService>("RemotePlayer", s => s.ChangePartsWithRole(gc.CurrentOpponentRole));
					}
					else {
						gc.OpID = 0;
						To<PlayerService>("RemotePlayer", s => s.StandAnimPoint());
						To<PlayerService>("RemotePlayer", s => s.Show());
						To<PlayerService>("RemotePlayer", s => s.SelectParent1());
						To<FrameService>(actor=>actor.SetUserID("RemotePlayer", 0));
						To<SingleGameService>(s=>s.SetNetAICloth());
						// CreateAI's profile becomes CurrentOpponent for the match UI and the
						// block ability at init.
						gc.CurrentOpponent = Skynet.ServiceRef<SingleGameService>().CreateAI();
					}
					// Online matches always use force Level_1.
					gc.shootForce = ShootForce.Level_1;
					To<FrameService>(actor=>actor.SetUserID("MainPlayer", gc.UserID));
					To<FrameService>(actor=>actor.SetUserID("RemotePlayer", gc.OpID));
					To<PlayerService>("MainPlayer", s=>s.Show());
					To<PlayerService>("MainPlayer", s=>s.StandMatchPoint());
					To<PlayerService>("RemotePlayer", s=>s.RemoteTurnaround());
					To<PlayerService>("MainPlayer", s=>s.Show_Idle());
					To<PlayerService>("RemotePlayer", s=>s.Show_TurnRound());
					To<PlayerService>("MainPlayer", s=>s.DeactiveFire());
					To<PlayerService>("RemotePlayer",s=>s.DeactiveFire());
				
					To<UIService>(s=>s.ChangeForceLevel(gc.shootForce));
					To<UIService>(s=>s.MatchSuccess(gc.CurrentUserInfo,gc.CurrentOpponent));
				}
				break;
			case "OnGameIntoScene":
				To<UIService>(s=>s.SwitchTo("Game"));
				To<UIService>(s=>s.AnimMask());
				To<UIService>(s=>s.HandleHead(false));
				To<UIService>(s=>s.HandleTail(false));
				To<SceneManagerService>(s=>s.ChangeScene());
				To<UIService>(s=>s.CountDownChange(3));
				break;
			case "OnGameInit":
				// Args[1] is the shared random seed and Args[2] the seat. In battle, seat 1 gives
				// MainPlayer the attacker side, and any other seat gives it to RemotePlayer. In
				// shoot, seat 0 puts MainPlayer at P1_Shoot, otherwise at P2_Shoot.
				int baseSeed = (int)msg.Args [1];
				int seat  = (int)msg.Args [2];
				if (isBattle) {
					string localName = null, remoteName=null;
					if (seat == 1) {
						localName = "MainPlayer";
						remoteName = "RemotePlayer";
					} else {
						localName = "RemotePlayer";
						remoteName = "MainPlayer";
					}
					To<PlayerService>(remoteName, s=>s.HandleBall(false));
					To<PlayerService>(localName, s=>s.Play());
					To<PlayerService>(remoteName, s=>s.Play());

					// game
					if (seed == 1) {
						// Seed 1 uses solo positions with the plain attacker and defender; seed 2
						// uses post-up positions and characters.
						To<FrameService>(actor=>actor.SetP(localName, gc.P3_Solo1));
						To<FrameService>(actor=>actor.SetP(remoteName, gc.P4_Solo2));
						To<FrameService>(actor=>actor.InitAgent(localName,GameMode.Combat,PlayerChar.Attacker,gc.gameType));	
						To<FrameService>(actor=>actor.InitAgent(remoteName, GameMode.Combat, PlayerChar.Defender, gc.gameType));
					}
					else if (seed == 2) {
						To<FrameService>(actor=>actor.SetP(localName, gc.PostUp_Solo1));
						To<FrameService>(actor=>actor.SetP(remoteName, gc.PostUp_Solo2));
						To<FrameService>(actor=>actor.InitAgent(localName, GameMode.Combat, PlayerChar.Attacker_postup, gc.gameType));
						To<FrameService>(actor=>actor.InitAgent(remoteName, GameMode.Combat, PlayerChar.Defender_postup, gc.gameType));
					}
					// FrameService and this service's random source get the same base seed.
					To<FrameService>(actor=>actor.SetSeed(baseSeed));
					random.srand (baseSeed);

					To<UIService>(s=>s.ChangeToCountdown());

					// Block ability for each side is 14 + (block - 20) / 20, from the opponent's
					// profile and the local UID 0 ability.
					gc.OpponentBlockAbility = 14 + ((gc.CurrentOpponent.block - 20) / 20);
					gc.MainBlockAbility = 14 + ((ActiveStore.ASModel<SelfAbilityInfo>.Repository.Where(e => e.UID == 0).First().block - 20) / 20);
				}
				else{ // shoot			
					To<PlayerService>("MainPlayer", s=>s.Attack_Idle());
					To<PlayerService>("RemotePlayer", s=>s.Attack_Idle ());
					To<PlayerService>("MainPlayer", s=>s.Play());
					To<PlayerService>("RemotePlayer", s=>s.Play ());
					if (seat == 0) {
						To<FrameService>(actor=>actor.SetP("MainPlayer", gc.P1_Shoot));
						To<FrameService>(actor=>actor.SetP("RemotePlayer", gc.P2_Shoot));
					}
					else {
						To<FrameService>(actor=>actor.SetP("MainPlayer", gc.P2_Shoot));
						To<FrameService>(actor=>actor.SetP("RemotePlayer", gc.P1_Shoot));
					}
					To<FrameService>(actor=>actor.InitAgent("MainPlayer",GameMode.Shoot,PlayerChar.Shooter,gc.gameType));	
					To<FrameService>(actor=>actor.InitAgent("RemotePlayer", GameMode.Shoot, PlayerChar.Shooter, gc.gameType));
					To<FrameService>(actor=>actor.SetSeed(baseSeed));

					To<UIService>(s=>s.ChangeToCountdown());
				}
				break;
			case "OnGameType":
				break;
			case "OnCountdown":
				// The match timer is 45 seconds for shoot levels 1 and 2, 60 for other shoot
				// levels, and 15 for battle.
				int countdown = (int)msg.Args [1];
				gc.Countdown = countdown;
				To<UIService>(s=>s.CountDownChange(countdown));
				To<UIService>(s=>s.ChangeToRoundStart());

				if(gc.gameType == GameType.Remote_Shoot_2)
				{
					if(gameLevel == 1 || gameLevel == 2)
					{
						To<UIService>(s=>s.GameCountDownChange(45));
					}
					else
					{
						To<UIService>(s=>s.GameCountDownChange(60));
					}
				}
				else
				{
					To<UIService>(s=>s.GameCountDownChange(15));
				}
				To<UIService>(s=>s.InitGameUI(gc.gameType));
				break;
			case "OnGameStart":
				To<UIService>(s=>s.ChangeToStart());
				To<UIService>(s=>s.BeginNetGame());
				// The frame main loop only starts here, once the server reports that the game has
				// begun.
				To<FrameService>(s=>s.StartMainLoop());
				To<PlayerService>("MainPlayer",s=>s.DeactiveFire());
				To<PlayerService>("RemotePlayer",s=>s.DeactiveFire());
				break;
			case "OnGameCountdown":
				int second = (int)msg.Args [1];
				gc.Game_Countdown = second;
				// Only shoot mode shows the server's remaining seconds.
				if(gc.gameType == GameType.Remote_Shoot_2)
				{
					To<UIService>(s=>s.GameCountDownChange(second));
				}
				break;
			//比赛结束
			case "OnGameEnd":
				// Input stops first. The loop then waits until MainLoopManager has no further
				// frame to run, plus 3 more seconds, before results are read from the OG agent.
				To<UIService>(s=>s.DisallowTouch());
				while (MainLoopManager.Instance.CanUpdateNextFrame()) {
					yield return null;
				}
				yield return new WaitForSeconds(3);
				if(gc.gameType == GameType.Remote_Battle)
				{
					BattleResult battleResult = new BattleResult();
					MainLoopManager.Instance.GetAgent<OGContext> ("OG").GetBattleResult(battleResult);
					// The opponent's cup count is added to the result before it is sent.
					battleResult.oppo_cup = gc.CurrentOpponent.cup;
					if(battleResult.result == 1)
					{
						// The reward on a win (result 1) is half of OneOneMode's current mode
						// value; for example, 200 gives 100.
						battleResult.battle_coin = OneOneMode.Current.GetCurrentMode() / 2;
						To<DailyDataService>(s=>s._Win1Battle());
					}
					To<GameNetService>(s=>s.SendBattleResult(battleResult));
				}
				else if(gc.gameType == GameType.Remote_Shoot_2)
				{
					ShootResult shootResult = new ShootResult();
					MainLoopManager.Instance.GetAgent<OGContext> ("OG").GetShootResult(shootResult);
					shootResult.oppo_cup = gc.CurrentOpponent.cup;
					if(shootResult.result == 1)
					{
						shootResult.shoot_coin = OneOneMode.Current.GetCurrentMode() / 2;
						To<DailyDataService>(s=>s._Win1Shoot());
					}
					To<GameNetService>(s=>s.SendShootResult(shootResult));
				}
				// gameType is cleared before teardown. The ending is shown for 4 seconds before
				// the players return to their match points.
				gc.gameType = GameType.None;
				To<FrameService>(s=>s.StopAgent("MainPlayer"));
				To<FrameService>(s=>s.StopAgent("RemotePlayer"));
				To<PlayerService>("MainPlayer", s=>s.Stop());
				To<PlayerService>("RemotePlayer", s=>s.Stop());
				To<PlayerService>("MainPlayer", s=>s.DeactiveFire());
				To<PlayerService>("RemotePlayer", s=>s.DeactiveFire());
				To<UIService>(s=>s.SetGoalValue());
				To<UIService>(s=>s.HideDunkFireParticle());
				To<PlayerService>("MainPlayer", s=>s.StandAnimPoint());
				To<PlayerService>("RemotePlayer", s=>s.StandAnimPoint());
				To<MainCameraService>(s=>s.ChangeToShowCamera());
				To<PlayerService>("MainPlayer", s=>s.WinOrFail());
				To<PlayerService>("RemotePlayer", s=>s.WinOrFail());
				To<UIService>(s=>s.SwitchTo("End"));
				yield return new WaitForSeconds(4);
				To<MainCameraService>(s=>s.ChangeToMainCamera());
				To<PlayerService>("MainPlayer", s=>s.StandMatchPoint());
				To<PlayerService>("RemotePlayer", s=>s.StandMatchPoint());
				To<PlayerService>("MainPlayer", s=>s.Show());
				To<PlayerService>("RemotePlayer", s=>s.Show());
				To<PlayerService>("MainPlayer", s=>s.Show_Idle());
				To<PlayerService>("RemotePlayer", s=>s.Show_Idle());
				To<PlayerService>("MainPlayer", s=>s.SelectParent1());
				To<PlayerService>("RemotePlayer", s=>s.SelectParent1());
				To<FrameService>(s=>s.StopMainLoop());
				To<LocalService>(s=>s.StopGame());
				To<PeopleCameraService>(s=>s.OpenPeopleCamera());
				To<LightService>(s=>s.ImInDoor());
				To<UIService>(s=>s.ChangeToEnd());
				To<UIService>(s=>s.SwitchTo("GameResult"));
				To<UIService>(s=>s.HandleHead(true));
				// Resets for the next Match: fake_shoot goes off, the flag is cleared and the
				// channel is closed, which ends the while loop.
				fake_shoot = false;
				gameLooping = false;
				chan.Close ();
				@_.Log ("gameLoop OnGameEnd");
				break;
			case "CancelMatch":
				// Cancellation ends the loop and sends MainPlayer back to the show point.
				gameLooping = false;
				To<PlayerService> ("MainPlayer", s => s.StandShowPoint ());
				chan.Close();
				@_.Log ("gameLoop CancelMatch");
				break;
			case "ForceQuitGame":
				gameLooping = false;
				chan.Close ();
				To<UIService> (s => s.HandleHead (true));
				To<UIService> (s=>s.HandleTail(true));
				To<UIService> (s => s.ChangeToEnd ());
				@_.Log ("gameLoop ForceQuitGame");
				break;
			case "OnFrame":
				// Args[1] is the frame index and Args[2] the frame, passed on to FrameService.
				int i = (int)msg.Args [1];
				Frame ff = (Frame)msg.Args [2];
				@_.Log ("@@@OnFrame");
				Action<int,Frame> frame = (int ii, Frame f) => To<FrameService> (s => s.SetFrame (ii, f));
				frame (i, ff);
				// In battle, each frame checks the score limit: 12 for levels 1 and 2, 14 for
				// levels 3 and 4, and 16 otherwise. SendBattleEnd is sent on every frame where
				// either score is at or above the limit.
				if(gc.gameType == GameType.Remote_Battle)
				{
					if(gameLevel == 1 || gameLevel == 2)
					{
					if (MainLoopManager.Instance.GetAgent<OGContext> ("OG").MainPlayer.Score >= 12 || MainLoopManager.Instance.GetAgent<OGContext> ("OG").RemotePlayer.Score >= 12) {
						To<GameNetService>(s=>s.SendBattleEnd());
					}
					}
					else if(gameLevel == 3 || gameLevel == 4)
					{
						if (MainLoopManager.Instance.GetAgent<OGContext> ("OG").MainPlayer.Score >= 14 || MainLoopManager.Instance.GetAgent<OGContext> ("OG").RemotePlayer.Score >= 14) {
							To<GameNetService>(s=>s.SendBattleEnd());
						}
					}
					else
					{
						if (MainLoopManager.Instance.GetAgent<OGContext> ("OG").MainPlayer.Score >= 16 || MainLoopManager.Instance.GetAgent<OGContext> ("OG").RemotePlayer.Score >= 16) {
							To<GameNetService>(s=>s.SendBattleEnd());
						}
					}
					
				}
				break;
			case "OnLoginServerConnectBroken":
				gameLooping = false;
				chan.Close ();
				MainPage.Current.NetBroken = true;
				// StopGame is awaited, then gameType is set to None even for types StopGame does
				// not handle.
				yield return ask<GameContextService> (s => s.StopGame ());
				gc.gameType = GameType.None;
				break;
			case "OnOpponentExitInGame":
				@_.Log ("OnOpponentExitInGame");
				// AILevel is awaited before SingleGame's level is read, and the AI then drives
				// RemotePlayer for the rest of the match.
				yield return ask<SingleGameService> (s => s.AILevel ());
				if(isBattle){
					int level = SingleGame.Instance.GetAILevel();
					To<FrameService>(actor=>actor.InitAI("RemotePlayer",AIType.Battler,level));
				}else{
					int level = SingleGame.Instance.GetAILevel();
					To<FrameService>(actor=>actor.InitAI("RemotePlayer",AIType.Shooter,level));
				}
				break;
			case "OnGetEmotion":
				var emotion = msg.Args [0] as string;
				this.To<UIService>(s=>s.GetEmotion(emotion));
				break;
			}
		}
	}

	/// <summary>
	/// Registers this component as a Skynet service so messages addressed to GameContextService
	/// reach it.
	/// </summary>
	void Awake(){
		Skynet.ServiceOf (this);
	}

	/// <summary>
	/// gc must be set before the backend connection, whose handlers use it; sendSlideLoop then runs
	/// for the life of the service.
	/// </summary>
	void Start(){
		fake_shoot = false;
		gc = GetComponent<GameContext> ();
		To<GameContextService>(s=>s.ConnectBackend());
		fork (sendSlideLoop ());
	}

	/// <summary>
	/// Direct getters used without messaging.
	/// </summary>
	public GameType GetGameType(){
		return gc.gameType;
	}

	public int GetThisRoundBlock(){
		return gc.ThisRoundBlock;
	}
	/// <summary>
	/// Returns the shared RandomWELL instance seeded at online battle init.
	/// </summary>
	public RandomWELL GetRandom(){
		return random;
	}
}
