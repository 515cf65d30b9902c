/*
 * Drives one player in a basketball-style game by forwarding actions to the PlayerService
 * registered under the player's role name, choosing shoot points, and computing fixed-point shot
 * start points, drop points and flight times. InitGame sets the game type, point index and T,
 * sends Init to the player service and InitRound to the round service, seeds the random generator,
 * then builds the state machine that matches the player's character. Exec lets the AI take a step,
 * when one is set and OpenAI is on, before passing the command to that state machine. StopAgent
 * drops both the state machine and the AI. Judge and handleShootData turn a command's two force
 * values into a simulated or recorded shot.
 */
using System;
using System.Linq;
using FMath;
using UnityEngine;

	public class PlayerAgent : Agent
	{
		/// <summary>
		/// The current shoot point, cast from PIndex; GetPoint looks up the child of P named after
		/// it.
		/// </summary>
		public ShootPoint SP;
        public GameObject P;
        /// <summary>
        /// Position in SingleGame.Instance.Points, used only when that list is non-empty; it wraps
        /// back to 0 past the last entry.
        /// </summary>
        public int CareerPIndex;
        private static readonly int limited = 400;
        public BallManager Ball;
        public GameMode playerAgentMode;
        public PlayerRole playRole;
        public PlayerChar playChar;
        public GameType playerAgentGameType;
        public PlayerAgent OtherPlayerAgent;
        /// <summary>
        /// Records the result of the most recent handleShootData call, which GetThree returns.
        /// </summary>
        private bool IsThree;


        /// <summary>
        /// Set by SetAI and cleared by StopAgent; Exec steps the AI only while this is true and AI
        /// is non-null.
        /// </summary>
        public bool OpenAI;
        private BaseAI AI;
        /// <summary>
        /// Null until InitGame picks a state machine, and null again after StopAgent; _Update, Exec
        /// and LocalExec check for null, but GetStartPoint(), GetActiveState and GetStandState do
        /// not.
        /// </summary>
        private FSMTrigger fsm;
        public PlayerAgent Opponent;

        #region ActionPart

        /// <summary>
        /// Most actions in this region send a lambda from FrameService to the PlayerService
        /// instance keyed by playRole's name; Action_Attack_Timout addresses UIService instead, and
        /// Action_SetDunkGoal calls the service reference directly.
        /// </summary>
        public void Action_Shoot(ShootData sd)
        {
            Skynet.From<FrameService>().To<PlayerService>(playRole.ToString(), (PlayerService s) => s.Shoot(sd));
        }

        public void Action_Left()
        {
            Skynet.From<FrameService>()
                .To<PlayerService>(playRole.ToString(), (PlayerService s) => s.Left());
        }

        public void Action_Right()
        {
            Skynet.From<FrameService>()
                .To<PlayerService>(playRole.ToString(), (PlayerService s) => s.Right());
        }

        public void Action_Guard_Left()
        {
            Skynet.From<FrameService>()
                .To<PlayerService>(playRole.ToString(), (PlayerService s) => s.Guard_Left());
        }

        public void Action_Guard_Right()
        {
            Skynet.From<FrameService>()
                .To<PlayerService>(playRole.ToString(), (PlayerService s) => s.Guard_Right());
        }

        public void Action_Fake()
        {
            Skynet.From<FrameService>().To<PlayerService>(playRole.ToString(), (PlayerService s) => s.Fake());
        }

        public void Action_Guard_Block(int i)
        {
            Skynet.From<FrameService>()
                .To<PlayerService>(playRole.ToString(), (PlayerService s) => s.Guard_Block(i));
        }

        public void Action_Guard_Steal()
        {
            Skynet.From<FrameService>()
                .To<PlayerService>(playRole.ToString(), (PlayerService s) => s.Guard_Steal());
        }

        public void Action_Attack_Blocked()
        {
            Skynet.From<FrameService>()
                .To<PlayerService>(playRole.ToString(), (PlayerService s) => s.Attack_Blocked());
        }

        public void Action_Attack_Timout()
        {
            Skynet.From<FrameService>().To<UIService>((UIService s) => s.ShowTimeout());
        }

        public void Action_Attacker_BallShot(PlayerChar pc)
        {
            Skynet.From<FrameService>().To<PlayerService>(playRole.ToString(),
                (PlayerService s) => s.Attacker_BallShot(pc));
        }

        public void Action_Attack_Dunk(bool b)
        {
            Skynet.From<FrameService>().To<PlayerService>(playRole.ToString(), (PlayerService s) => s.Attack_Dunk());
        }

        public void Action_Attack_Dunk2(bool b)
        {
            Skynet.From<FrameService>().To<PlayerService>(playRole.ToString(), (PlayerService s) => s.Attack_Dunk2());
        }

        public void Action_Attack_Dunk4(bool b)
        {
            Skynet.From<FrameService>().To<PlayerService>(playRole.ToString(), (PlayerService s) => s.Attack_Dunk4());
        }

        public void Action_Attack_Dunk3(bool b)
        {
            Skynet.From<FrameService>().To<PlayerService>(playRole.ToString(), (PlayerService s) => s.Attack_Dunk3());
        }

        public void Action_Guard_Hited()
        {
            Skynet.From<FrameService>().To<PlayerService>(playRole.ToString(), (PlayerService s) => s.Guard_Hited());
        }

        public void Action_Attack_Stealed()
        {
            Skynet.From<FrameService>().To<PlayerService>(playRole.ToString(), (PlayerService s) => s.Attack_Stealed());
        }

        public void Action_SetRoundEndData(RoundEndData red)
        {
            Skynet.From<FrameService>().To<PlayerService>(playRole.ToString(), (PlayerService s) => s.SetRoundEndData(red));
        }

        public void Action_RoundEnd()
        {
            Skynet.From<FrameService>().To<PlayerService>(playRole.ToString(), (PlayerService s) => s.RoundEnd());
        }

        public void Action_SetGoalData(GoalData gd)
        {
            Skynet.From<FrameService>().To<PlayerService>(playRole.ToString(), (PlayerService s) => s.SetGoalData(gd));
        }

        public void Action_SetPlayerChar(PlayerChar pc)
        {
            Skynet.From<FrameService>().To<PlayerService>(playRole.ToString(), (PlayerService s) => s.SetPlayerChar(pc));
        }

        public void Action_ClearActionQueue()
        {
            Skynet.From<FrameService>().To<PlayerService>(playRole.ToString(), (PlayerService s) => s.ClearActionQueue());
        }

        public void Action_SetMiss(ShootState st)
        {
            Skynet.From<FrameService>().To<PlayerService>(playRole.ToString(), (PlayerService s) => s.SetMiss(st));
        }

        public void Action_SetSpeedNormal()
        {
            Skynet.From<FrameService>().To<PlayerService>(playRole.ToString(), (PlayerService s) => s.SetSpeedNormal());
        }

        public void Action_SetSpeedSlow()
        {
            Skynet.From<FrameService>().To<PlayerService>(playRole.ToString(), (PlayerService s) => s.SetSpeedSlow());
        }

        public void Action_Select_Dunk(int i)
        {
            Skynet.From<FrameService>().To<PlayerService>(playRole.ToString(), (PlayerService s) => s.Select_Dunk(i));
        }

        public void Action_SetDunkGoal(bool b)
        {
            Skynet.ServiceRef<PlayerService>(playRole.ToString())._SetDunkGoal(b);
        }
        #endregion

        /// <summary>
        /// Base flight time in thousandths; InitGame sets it to 1000 or 1100, and GetShootT adds
        /// the force term to it.
        /// </summary>
        public int T = 1150;

        /// <summary>
        /// Shoot-point index, cast to ShootPoint for SP; values above 4 (above 1 in the two-player
        /// shoot modes) count as three-point spots.
        /// </summary>
        public int PIndex = 1;

        /// <summary>
        /// Seeded in InitGame from the server's random seed.
        /// </summary>
        public RandomWELL random = new RandomWELL();
        
        /// <summary>
        /// Returns T/1000 plus forceY/1000 divided by 10, capped at 1.2. For example, with T=1100
        /// and forceY=500 the result is 1.1+0.05=1.15, while forceY=2000 gives 1.3, which is
        /// clamped to 1.2.
        /// </summary>
        public Fix32 GetShootT(long forceX, long forceY)
        {	
            Fix32 ret =Fix32.Create(T,1000)+Fix32.Create(forceY,1000)/(Fix32)10 ;
            if(ret > Fix32.Create(1200,1000))
            {
                ret = Fix32.Create(1200,1000);
            }
            return ret;
        }
        /// <summary>
        /// Starts at the basket centre and moves it along the current shoot point's axes: forward
        /// by offsetF.z times forceY/1000, up by offsetF.y times the square root of the absolute
        /// value of forceY/1000, and right by offsetF.x times forceX/1000. For example, forceY=250
        /// gives a forward factor of 0.25 and an upward factor of 0.5.
        /// </summary>
        public Vector3F GetDropPoint(long forceX, long forceY, bool IsThree)
        {
        	

            Vector3F offsetF;
            offsetF = new Vector3F();
            
            // Three-point and two-point shots use separate offset scales from PlayerStaticData.
            if (IsThree)
            {
                offsetF = PlayerStaticData.Instance.OffsetF3.ToVector3F();
            }
            else
            {
                offsetF = PlayerStaticData.Instance.OffsetF2.ToVector3F();
            }
            
            Vector3F center = BasketryManager.Instance.Center.GetComponent<PointInfo>().Pos.ToVector3F();
            
        	PointInfo point = GetPoint().GetComponent<PointInfo>();
        	
        	Fix32 offsetY = Fix32.Create(forceY,1000);
        	Fix32 offsetX = Fix32.Create(forceX,1000);
        	
        	Fix32 fp = Fix32.One - (offsetY + Fix32.Create(4,10)) ;
        	
        	Fix32 relativeY = Fix32.Zero;
        	// The square root is taken of the magnitude, so a negative forceY still gives a real,
        	// non-negative upward term.
        	if(offsetY<Fix32.Zero){
				relativeY = Fix32.Sqrt(-offsetY);
        	}
        	else
        		relativeY = Fix32.Sqrt(offsetY);
        	
        	center += point.Forward.ToVector3F()*offsetF.z*offsetY + point.Up.ToVector3F()*offsetF.y*relativeY + point.Right.ToVector3F()*offsetF.x*offsetX;
        	
        	Vector3F ret = new Vector3F(center.x,center.y,center.z);
        	
            return ret;
        }
		
		/// <summary>
		/// Uses the current shoot point and the state machine's stand state, so it must not run
		/// before InitGame has created fsm.
		/// </summary>
		Vector3F GetStartPoint()
		{
			return GetStartPoint(GetPoint(), fsm.GetStandState());
		}
		
        /// <summary>
        /// Builds a base position from the point's Pos plus its right, up and forward axes scaled
        /// by BallHookInitPosF for post-up characters, or by BallInitPosF otherwise. It then shifts
        /// that position by stand state: post-up Left moves 0.9 left and 0.6 forward, post-up Right
        /// moves 0.3 right and 0.6 forward, and other characters move 0.7 left or right. Any other
        /// stand state gets no shift.
        /// </summary>
        public Vector3F GetStartPoint(GameObject go, PlayerStandState state)
        {
            Vector3F offset;
            offset = new Vector3F();

            if (playChar==PlayerChar.Attacker_postup|| playChar==PlayerChar.Defender_postup)
            {
                offset = go.GetComponent<PointInfo>().Pos.ToVector3F()
                         + go.GetComponent<PointInfo>().Right.ToVector3F() * PlayerStaticData.Instance.BallHookInitPosF.x.ToFix32()
                         + go.GetComponent<PointInfo>().Up.ToVector3F() * PlayerStaticData.Instance.BallHookInitPosF.y.ToFix32()
                         + go.GetComponent<PointInfo>().Forward.ToVector3F() * PlayerStaticData.Instance.BallHookInitPosF.z
                             .ToFix32();
            }
            else
            {
                offset = go.GetComponent<PointInfo>().Pos.ToVector3F()
                         + go.GetComponent<PointInfo>().Right.ToVector3F() * PlayerStaticData.Instance.BallInitPosF.x.ToFix32()
                         + go.GetComponent<PointInfo>().Up.ToVector3F() * PlayerStaticData.Instance.BallInitPosF.y.ToFix32()
                         + go.GetComponent<PointInfo>().Forward.ToVector3F() * PlayerStaticData.Instance.BallInitPosF.z.ToFix32();
            }

            if (playChar==PlayerChar.Attacker_postup || playChar == PlayerChar.Defender_postup)
            {
                if (state == PlayerStandState.Left)
                {
                    offset -= go.GetComponent<PointInfo>().Right.ToVector3F()* Fix32.Create(900,1000);

                    offset += go.GetComponent<PointInfo>().Forward.ToVector3F() * Fix32.Create(600,1000);
                }
                else if (state == PlayerStandState.Right)
                {
                    offset += go.GetComponent<PointInfo>().Right.ToVector3F()*Fix32.Create(300,1000);

                    offset += go.GetComponent<PointInfo>().Forward.ToVector3F()*Fix32.Create(600,1000);
                }
            }
            else
            {
                if (state == PlayerStandState.Left)
                {
                    offset -= go.GetComponent<PointInfo>().Right.ToVector3F()*Fix32.Create(700,1000);
                }
                else if (state == PlayerStandState.Right)
                {
                    offset += go.GetComponent<PointInfo>().Right.ToVector3F()* Fix32.Create(700,1000);
                }
            }

            Vector3F ret = new Vector3F(offset.x ,offset.y, offset.z);

            return ret;
        }
		
		/// <summary>
		/// Advances the shoot point after a shot. Train and Shoot_1 advance only on a goal; the
		/// two-player shoot modes advance only once the hoop's ball count reaches 3, whatever
		/// IsGoal is. Other game types keep PIndex and only reassign SP.
		/// </summary>
		public void ShootChangeP(bool IsGoal)
		{
			switch(playerAgentGameType)
			{
				case GameType.Train:
				case GameType.Shoot_1:
					if (IsGoal)
	                {
	                    if (SingleGame.Instance.Points.Count ==0)
	                    {
	                        // Without a career point list the index cycles 0 to 9; for example, 9
	                        // becomes 10 and wraps to 0.
	                        PIndex++;
	                        if (PIndex > 9)
	                            PIndex = 0;
	                    }
	                    else
	                    {
	                        CareerPIndex++;
	                        if (CareerPIndex >= SingleGame.Instance.Points.Count)
	                            CareerPIndex = 0;
	                        // Points holds strings, so each entry is parsed here; int.Parse throws
	                        // on a non-numeric entry.
	                        PIndex = int.Parse(SingleGame.Instance.Points[CareerPIndex]);
                    	}
	                }
	             
					break;
				case GameType.Remote_Shoot_2:
				case GameType.Local_Shoot_2:
					int count = GetComponent<PlayerManager>().Hoop.BallAmount();
					
					// This early return also skips the SP update at the end of the method.
					if(count<3)return;
					
					if (SingleGame.Instance.Points.Count ==0)
                    {
                        // In the two-player shoot modes the index cycles only 0 to 3.
                        PIndex++;
                        if (PIndex > 3)
                            PIndex = 0;
                    }
                    else
                    {
                        CareerPIndex++;
                        if (CareerPIndex >= SingleGame.Instance.Points.Count)
                            CareerPIndex = 0;
                        PIndex = int.Parse(SingleGame.Instance.Points[CareerPIndex]);
                	}
					break;
			}

            SP = (ShootPoint) PIndex;

        }

        /// <summary>
        /// Toggles PIndex between 0 and 1 and updates SP to match.
        /// </summary>
        public void SoloChangeP()
        {
            PIndex++;
            if(PIndex>1)
                PIndex = 0;

            SP = (ShootPoint) PIndex;
        }

        /// <summary>
        /// Searches only the direct children of P, by the ShootPoint enum name.
        /// </summary>
        public GameObject GetPoint()
        {
            return P.FindChildFirstLevel(SP.ToString());
        }

        public PlayerActionState GetActiveState()
        {
            return fsm.GetActiveState();
        }

        public PlayerStandState GetStandState()
        {
            return fsm.GetStandState();
        }

        public override void _Start()
        {
           
        }

        public override void _LateUpdate()
        {
            
        }

        /// <summary>
        /// Forwards the frame update to the state machine once InitGame has created it.
        /// </summary>
        public override void _Update()
        {
            if (fsm != null)
            {
                fsm._Update();
            }
        }

        /// <summary>
        /// The AI takes its step before the command reaches the state machine.
        /// </summary>
        public override void Exec(Command cmd)
        {
            _.Log("@@@@@@@Exec:AI", playRole, AI);
            
            if (AI != null && OpenAI)
            {
                _.Log("@@@@@@AI.Next();", playRole);
                AI.Next();
            }


            if (fsm != null)
            {
                fsm.Exec(cmd);
            }
            
        }

        /// <summary>
        /// Unlike Exec, this path never steps the AI.
        /// </summary>
        public override void LocalExec(Command cmd)
        {
            if (fsm != null)
                fsm.LocalExec(cmd);
        }
		/// <summary>
		/// Simulates a shot from the current start point to the drop point for force (x, y) and
		/// returns the outcome without changing any field. Here any PIndex above 4 counts as
		/// three-point, whatever the game type.
		/// </summary>
		public ShootState Judge(long x,long y)
		{        	
			bool IsThree = false;
        	if(PIndex>4)IsThree = true;
        	Vector3F startp = GetStartPoint();
        	
        	Fix32 force = GetShootT(x,y);
        	Vector3F endp = GetDropPoint(x,y,IsThree);
        	
			ShootState state = Ball.Simulate(startp,endp,force);
			_.Log(playRole+":@@@@@@@@@@@@@:"+state);
			
			return state;
		}

        public override void DoDestroy()
        {
            
        }


        /// <summary>
        /// Any AIType other than Battler or Shooter leaves the previous AI in place while still
        /// turning OpenAI on.
        /// </summary>
        public void SetAI(AIType t, int level)
        {
            OpenAI = true;
            _.Log("@@@@@@@SetAI:", t,playRole);
            switch (t)
            {
                case AIType.Battler:
                    AI = new GladiatusAI(playRole, level, ID);
                    break;
                case AIType.Shooter:
                    AI = new ShooterAI(playRole, level, ID);
                    break;
            }
        }
        
		public void InitGame(GameMode mode, PlayerChar r,GameType gt)
        {
			playerAgentMode = mode;
			playerAgentGameType = gt;
            
            // Only Shoot_1 and Local_Shoot_2 start from the first career point; every other type,
            // Remote_Shoot_2 included, starts at index 0.
            if(gt == GameType.Shoot_1 || gt == GameType.Local_Shoot_2)
            {
                if(SingleGame.Instance.Points.Count !=0)
                {
                    CareerPIndex = 0;
                    PIndex = int.Parse(SingleGame.Instance.Points[0]);
                }
                else
                {
                    PIndex = 0;
                }
            }
            else
            {
                PIndex = 0;
            }
            
            // Two-player shoot modes use 1100 beyond index 1, battle modes always use 1100, and
            // all other modes use 1100 beyond index 4; 1000 applies otherwise.
            if(gt == GameType.Local_Shoot_2 || gt == GameType.Remote_Shoot_2)
            {
            		if(PIndex>1)
            			T = 1100;
            		else
            			T = 1000;
        	}
			else if(gt == GameType.Local_Battle || gt == GameType.Remote_Battle)
			{
				T = 1100;
			}
			else
			{
				if(PIndex>4)
					T = 1100;
				else
					T = 1000;
			}
				
			
			
            // The lambda calls GetPoint(), which reads SP, while SP is assigned only further down.
            Skynet.From<FrameService>().To<PlayerService>(playRole.ToString(), s => s.Init(GetPoint(), r,gt));
            
            Skynet.From<FrameService>().To<RoundService>(s => s.InitRound());

			SP = (ShootPoint) PIndex;
            random.srand(MainLoopManager.Instance.serverRandomSeed);

            playChar = r;
			
			// Any PlayerChar outside these cases leaves fsm unchanged.
			switch(r)
            {
				case PlayerChar.Attacker:
				case PlayerChar.Attacker_postup:
				case PlayerChar.Defender:
				case PlayerChar.Defender_postup:
                    fsm = new Gladiatus(this, r);
                    break;
                case PlayerChar.Shooter:
                    fsm = new Shooter(this, r);
                    break;
				case PlayerChar.Trainer:
                    fsm = new Trainer( this, r);
                    break;
            }
        }

        /// <summary>
        /// Resets and drops the state machine, disables the AI and sets ID to 0, after which
        /// _Update and Exec do nothing until InitGame runs again.
        /// </summary>
        public void StopAgent()
        {
            if (fsm != null)
            {
                fsm.Reset();
                fsm = null;
            }

            AI = null;
            OpenAI = false;
            ID = 0;
        }

        /// <summary>
        /// Fills sd in place from the command's Arg1 and Arg2 as force x and y, and records the
        /// three-point flag on this agent for GetThree. IsThree is decided before the drop point is
        /// computed because GetDropPoint picks its offset scale from it.
        /// </summary>
        public void handleShootData(ShootData sd, Command cmd)
        {
        	sd.T = GetShootT(cmd.Arg1,cmd.Arg2);
        	
        	sd.ShootStartPoint = GetStartPoint();
            
            if(playerAgentGameType == GameType.Local_Shoot_2 || playerAgentGameType == GameType.Remote_Shoot_2)
            {
            		sd.IsThree =  PIndex>1 ? true : false;
            }
            else
            {
            		sd.IsThree =  PIndex>4 ? true : false;
            }
            
            this.IsThree = sd.IsThree;
			
			sd.IsSpecialBall = GetComponent<PlayerManager>().Hoop.IsSpecialBall();
        	sd.ShootDropPoint =  GetDropPoint(cmd.Arg1,cmd.Arg2,sd.IsThree);
			
			sd.playerChar = playChar;
        }

		/// <summary>
		/// Records the shoot point currently selected by SP, so any point change must happen before
		/// this call.
		/// </summary>
		public void handleRoundEndData(RoundEndData red,PlayerChar r)
        {
			red.next_point = GetPoint();
			red.role = r;
        }

        public bool GetThree()
        {
            return this.IsThree;
        }
	}
	
	/// <summary>
	/// Shot parameters that handleShootData fills and Action_Shoot passes on to the player service.
	/// </summary>
	public class ShootData
    {
        public bool IsThree;
        public bool IsSpecialBall;
        public Fix32 T;
        public PlayerChar playerChar;
        public Vector3F ShootStartPoint;
        public Vector3F ShootDropPoint;
    }
	
	public class GoalData
	{
		public ShootState SS;
		public int ScoreDiff;
		public int Score;
	}
	
	/// <summary>
	/// Carries the next shoot point and the player's role to SetRoundEndData.
	/// </summary>
	public class RoundEndData
	{
		public GameObject next_point;
		public PlayerChar role;
	}
