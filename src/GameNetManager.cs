using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum GameNetEvent
{
    User_Match,
    User_NormalMatch,
    User_MatchCancel,
    User_GameForceQuit,
    User_SendCMD,
    User_Normal,
    User_SendShootResult,
    User_SendBattleResult,
    User_SendName,
    User_SendNation,
    User_GetRankList,
    User_SendPersonData,
    User_Purchase,
    User_AddCurrency,
    User_AddOffer,
    User_GetTime,
    User_GetCareerDeadline,
    User_GetDailyDeadline,
    User_SendShootCurrentInfo,
    User_SendBattleCurrentInfo,
    User_SendBattleEnd,
    User_Emotion,
}

public class GameNetManager : MonoBehaviour
{
	/// <summary>
	/// Client version sent in every login request by _login.
	/// </summary>
	public int version = 1;
	/// <summary>
	/// Address and port that _connectLoginServer passes to core.Connect on each connect attempt.
	/// </summary>
	public string login_ip = "203.0.113.10";
	public int login_port = 5678;
	
	/// <summary>
	/// Queue of user requests, each an event kind plus an optional payload. EnqueueEvent is its
	/// only producer and handleEvent its only consumer, which removes at most one entry per frame.
	/// Nothing clears it, so entries queued before DisconnectBackend are still handled after the
	/// next ConnectBackend.
	/// </summary>
	Queue<Tuple<GameNetEvent, System.Object>> _events = new Queue<Tuple<GameNetEvent, System.Object> > ();
	
	/// <summary>
	/// Both error fields are written only when a login response reports failure, and they keep the
	/// last failure's values until the next failed login.
	/// </summary>
	public int error_code;
	public string error_msg;
	/// <summary>
	/// History of every state passed to changeState, in order. It is appended to and never cleared
	/// in this class; gameNetState always equals its last entry.
	/// </summary>
	public List<GameNetState> States = new List<GameNetState> ();
	public GameNetState gameNetState;
	
	/// <summary>
	/// Guard so that only one HeartBeat loop runs at a time. HeartBeat sets it on entry and clears
	/// it on exit, and ResetState also clears it.
	/// </summary>
	public bool heartbeating = false;
	
	/// <summary>
	/// Set true only after a successful login in _connectBackend and set false by
	/// CheckLoginServerConnected when core reports it is disconnected. Every request coroutine
	/// stops waiting for its reply once this is false, and HeartBeat stops looping.
	/// </summary>
	public bool GameServerConnected = false;
	/// <summary>
	/// Makes sure OnLoginServerConnectBroken is reported once per broken session, even though
	/// HeartBeat and CheckLoginServerConnected can both detect the break. It is reset to false
	/// after the next successful login.
	/// </summary>
	public bool ConnectBorken = false;
	/// <summary>
	/// Round-trip time of the last heartbeat, in seconds. It is set to -1 when no reply arrives
	/// within the 2-second wait.
	/// </summary>
	public float PingDelay;

    /// <summary>
    /// The payload is stored as object and cast back in handleEvent to the type that each event
    /// kind expects. A payload of the wrong type becomes null through the as casts there.
    /// </summary>
    private void EnqueueEvent(GameNetEvent e, System.Object obj = null)
    {
        _events.Enqueue(new Tuple<GameNetEvent,System.Object>(e, obj));
    }

    // A user login
    public int seed;
	/// <summary>
	/// seed and pos are written by the game_init handler and zeroed by ResetState and
	/// ResetOneGameState, so they hold values only for the current game.
	/// </summary>
	public int pos;

    // A Match
    public string str_userid;

    /// <summary>
    /// Numeric view of str_userid. Null or empty text reads as 0, so a fresh client logs in with id
    /// 0. Non-numeric text makes Int64.Parse throw. The setter stores decimal text, so setting 42
    /// stores "42". The setter is applied from the login response.
    /// </summary>
    public long userid
    {
        get
        {
            if(String.IsNullOrEmpty(str_userid))
            {
                return 0;
            }
            else
            {
                return Int64.Parse(str_userid);
            }
        }
        set
        {
            str_userid = value.ToString();
        }
    }

    public string str_token;

    /// <summary>
    /// Same string-backed pattern as userid: empty text reads as 0. The value is overwritten from
    /// the login response's token on each successful login.
    /// </summary>
    public long token
    {
        get
        {
            if (String.IsNullOrEmpty(str_token))
            {
                return 0;
            }
            else
            {
                return Int64.Parse(str_token);
            }
        }
        set
        {
            str_token = value.ToString();
        }
    }

    public string str_opid;

    /// <summary>
    /// Opponent user id from the last match response. It is 0 when the match was against AI and
    /// after ResetState.
    /// </summary>
    public long opid
    {
        get
        {
            if (String.IsNullOrEmpty(str_opid))
            {
                return 0;
            }
            else
            {
                return Int64.Parse(str_opid);
            }
        }
        set
        {
            str_opid = value.ToString();
        }
    }

    /// <summary>
    /// Match type copied from a successful match response and passed to OnMatched.
    /// </summary>
    public long type;

	/// <summary>
	/// Last value from the countdown push. The game_countdown field below holds the separate
	/// game_countdown push. ResetState zeroes only this one.
	/// </summary>
	public int countdown;
    public int game_countdown;
    /// <summary>
    /// Commands and frame id of the most recent frame push. They are overwritten on every frame and
    /// are not cleared between games.
    /// </summary>
    public List<SprotoType.command> current_cmds;
	public long current_frameid;

    /// <summary>
    /// Opponent role and user are null for AI matches. current_user is replaced on each successful
    /// login.
    /// </summary>
    public SprotoType.role current_op_role;
    public SprotoType.user current_user;
	public SprotoType.user current_opponent;
	
	/// <summary>
	/// Looked up in Start from the same GameObject. Most callbacks check it for null, in which case
	/// they just update local state.
	/// </summary>
	private GameNetService netService;

    /// <summary>
    /// Must be assigned before Awake runs, because Awake calls core.Init and registers handlers on
    /// core.receiver immediately.
    /// </summary>
    public SkynetCore core;

	// Process server RPC call and Response
	void Awake()
	{
        // Init comes before any AddHandler call, so the receiver exists when the push handlers
        // below are registered.
        core.Init();
        // Server push of one lock-step frame. The commands and id are stored before the service is
        // told, so OnFrame and readers of current_cmds agree. Returning null means no reply body
        // is sent back.
        core.receiver.AddHandler<Protocol.frame>((Sproto.SprotoTypeBase rpcReq) => {
			var req = rpcReq as SprotoType.frame.request;
			
			current_cmds = req.cmds;
			current_frameid = req.frameid;

			if (netService != null)
			{
				netService.OnFrame(gameNetState, 
				                   (int)current_frameid, 
				                   Locksync.Frame.From(current_frameid, current_cmds));
			}
			
			return null;
		});
		
		// Pre-game countdown push. The value is stored in countdown and forwarded with the current
		// state.
		core.receiver.AddHandler<Protocol.countdown>((Sproto.SprotoTypeBase rpcReq) =>
		{
			var req = rpcReq as SprotoType.countdown.request;
			
			countdown = (int)req.countdown;
			
			if (netService != null)
			{
				netService.OnCountdown(gameNetState, countdown);
			}
			
			return null;
		});
		
		// Game setup push. The state switches to Countdown before OnGameInit runs, so the service
		// already sees Countdown, and force-quit requests are accepted from this point.
		core.receiver.AddHandler<Protocol.game_init>((Sproto.SprotoTypeBase rpcReq)=>{
			var req = rpcReq as SprotoType.game_init.request;
			
			seed = (int)req.seed;
			pos = (int)req.pos;

			changeState (GameNetState.Countdown);
			
			if (netService != null)
			{
				netService.OnGameInit(gameNetState, seed, pos);
			}
			
			return null;
		});

        // Emotion sent by the other player. The local string named type hides the long field type
        // inside this handler only.
        core.receiver.AddHandler<Protocol.emotion>((Sproto.SprotoTypeBase rpcReq) => {

            var req = rpcReq as SprotoType.emotion.request;
			string type = (string)req.type;
            if (netService != null)
            {
                netService.OnGetEmotion(type);
            }

            return null;
        });

        // Forwards the pushed game type as an int without storing it or changing state.
        core.receiver.AddHandler<Protocol.game_type>((Sproto.SprotoTypeBase rpcReq) => {
			
			var req = rpcReq as SprotoType.game_type.request;
			
			if (netService != null)
            {
                netService.OnGameType((int)req.type);
			}
			
			return null;
		});

		// Scene-entry push, which carries no fields and only notifies the service.
		core.receiver.AddHandler<Protocol.game_into_scene>((Sproto.SprotoTypeBase rpcReq) => {
			if (netService != null)
			{
				netService.OnGameIntoScene(gameNetState);
			}
			
			return null;
		});
		
		// In-game countdown push, kept separately from the pre-game countdown.
		core.receiver.AddHandler<Protocol.game_countdown>((Sproto.SprotoTypeBase rpcReq) => {
			
			var req = rpcReq as SprotoType.game_countdown.request;
			
			game_countdown = (int)req.countdown;
			
			if (netService != null)
			{
				netService.OnGameCountdown(gameNetState, game_countdown);
			}
			
			return null;
		});
		
		// Moving to GamePlaying is what lets _sendCmd send commands, since it drops any command
		// outside this state.
		core.receiver.AddHandler<Protocol.game_start>((Sproto.SprotoTypeBase rpcReq)=>{

			changeState (GameNetState.GamePlaying);
			if (netService != null)
			{
				netService.OnGameStart(gameNetState);
			}
			
			return null;
		});

		// The service is notified before ResetOneGameState, so OnGameEnd can still read seed and
		// pos; they are zeroed afterwards. The state stays GameEnd until something else changes
		// it.
		core.receiver.AddHandler<Protocol.game_end>((Sproto.SprotoTypeBase rpcReq)=>{

			changeState (GameNetState.GameEnd);
			if (netService != null)
			{
				netService.OnGameEnd(gameNetState);
			}
			ResetOneGameState();
			
			return null;
		});
		
        // Opponent-left push, forwarded with no state change.
        core.receiver.AddHandler<Protocol.opponent_exit>((Sproto.SprotoTypeBase rpcReq)=>{

			var req = rpcReq as SprotoType.opponent_exit.request;

			if (netService != null)
			{
				netService.OnOpponentExitInGame();
			}
			
			return null;
        });
		
	}

    /// <summary>
    /// The only writer of gameNetState, keeping it and the States history in step.
    /// </summary>
    void changeState(GameNetState newState)
    {
        gameNetState = newState;
        States.Add(newState);
    }

    /// <summary>
    /// netService stays null if the GameObject has no GameNetService, and the guarded callbacks
    /// then skip forwarding.
    /// </summary>
    void Start()
	{
		netService = GetComponent<GameNetService> ();
	}
	
	/// <summary>
	/// Clears per-connection values but keeps userid and token, so the next login sends the same
	/// id. Clearing heartbeating lets a new HeartBeat start after a broken session.
	/// </summary>
	public void ResetState(){
        heartbeating = false;
        
        opid = 0;

        countdown = 0;
		
        seed = 0;
		pos = 0;
	}
	
	/// <summary>
	/// Per-game values only, used after game end and after a force quit.
	/// </summary>
	public void ResetOneGameState(){
		seed = 0;
		pos = 0;
	}

	
	/// <summary>
	/// Returns early while a connect loop is active. StartCoroutine runs _connectBackend up to its
	/// first yield at once, so connect_backend is already true before this returns, and a second
	/// call in the same frame is ignored.
	/// </summary>
	public void ConnectBackend()
	{
        _.Log("@@@@@@@@@@ConnectBackend4:", connect_backend);
        if (connect_backend)
        {
            return;
        }

        StartCoroutine(_connectBackend());
		StartCoroutine (handleEvent ());
	}
	
	/// <summary>
	/// StopAllCoroutines ends the connect loop, the event loop, HeartBeat and every request that is
	/// waiting, so callers of those requests get no callback. Clearing connect_backend lets a later
	/// ConnectBackend start over, and the service is told the connection broke.
	/// </summary>
	public void DisconnectBackend()
	{
		StopAllCoroutines ();

        connect_backend = false;
        core.Disconnect();
		ResetState ();
		
		changeState (GameNetState.Disconnect);
		
		if(netService != null)
		{
			netService.OnLoginServerConnectBroken(gameNetState);
		}
	}
    /// <summary>
    /// True while the connect loop should keep retrying. It is cleared by DisconnectBackend and by
    /// a failed login, which ends _connectBackend.
    /// </summary>
    public bool connect_backend = false;

	/// <summary>
	/// Starts randomTestBody, which drives connect, match, cancel, quit and disconnect calls in a
	/// loop.
	/// </summary>
	public void BeginRandomTest()
	{
		Skynet.Fork (randomTestBody ());
	}

    /// <summary>
    /// Endless loop: connect, wait until logged in, then either disconnect at once or issue random
    /// requests every 15 seconds until the connection drops.
    /// </summary>
    IEnumerator randomTestBody()
	{
        while(true)
        {
            ConnectBackend();

            while(!GameServerConnected)
            {
                yield return null;
            }

            // About half the time it disconnects immediately after login and retries after one
            // second.
            if (UnityEngine.Random.value < 0.5)
            {
                DisconnectBackend();
                yield return new WaitForSeconds(1);
                continue;
            }
            else
            {
                while (GameServerConnected)
                {
                    // One draw picks the action: below 0.3 match (30%), 0.3 to 0.5 cancel (20%),
                    // 0.5 to 0.8 force quit (30%), and otherwise disconnect (20%). For example, rn
                    // 0.42 queues a cancel, which handleEvent drops unless the state is Matching.
                    float rn = UnityEngine.Random.value;
                    if (rn < 0.3)
                    {
                        // Uses the stored Role whose UID is 0. FirstOrDefault may return null, and
                        // _match then fails when it reads the role's fields.
                        Match(1, 1, ActiveStore.ASModel<Role>.Repository.Where(e => e.UID == 0).FirstOrDefault());
                    }
                    else if (rn < 0.5)
                    {
                        CancelMatch();
                    }
                    else if (rn < 0.8)
                    {
                        ForceQuitGame();
                    }
                    else
					{
						DisconnectBackend ();
						yield return new WaitForSeconds (1);
						break;
                    }

                    // 15 seconds between random actions. The inner loop ends when
                    // GameServerConnected turns false.
                    yield return new WaitForSeconds(15);
                }
            }

            yield return null;
        }
	}
	
    /// <summary>
    /// The outer loop runs once per session. The inner loop retries connect-then-login until login
    /// succeeds or connect_backend is cleared. After login it waits for the connection to drop,
    /// pauses 3 seconds and reconnects.
    /// </summary>
    IEnumerator _connectBackend()
	{
        if (connect_backend)
            yield break;

        _.Log("@@@@@@connect_backend:", connect_backend);
        connect_backend = true;
		
        while(connect_backend)
		{
        
            while (connect_backend)
            {
                _.Log("@@@@@@Begin connectLoginServer:", connect_backend);
                // Yielding the returned Coroutine waits until _connectLoginServer finishes, so the
                // state check below sees the result set by the connect callbacks.
                yield return connectLoginServer();
                _.Log("@@@@@@End connectLoginServer:", connect_backend);
                // A failed connect leaves LoginServerConnectFailed, so login is skipped; the
                // 5-second pause has already happened inside _connectLoginServer.
                if (gameNetState == GameNetState.LoginServerConnectSucceeded)
                {
                    _.Log("@@@@@@Begin login:", connect_backend);
                    yield return login();
                    _.Log("@@@@@@End login:", connect_backend);
                    // LoginFailed or Disconnect here means a retry, unless the failure handler in
                    // _login cleared connect_backend, which ends both loops.
                    if (gameNetState == GameNetState.LoginSucceeded)
                    {
                        // Normal is the state in which queued match requests are accepted.
                        changeState(GameNetState.Normal);
                        GameServerConnected = true;
                        ConnectBorken = false;

                        if(SkynetCoreTest.Instance)
                        {
                            SkynetCoreTest.Instance.ConnectStatus(this);
                        }

                        // A purchase check runs after every successful login, including each
                        // reconnect.
                        UnityConnectJava.Instance.CheckPurchase();

                        break;
                    }
                }
                else
                {
                    if(SkynetCoreTest.Instance)
                    {
                        SkynetCoreTest.Instance.ConnectStatus(this);
                    }
                }

                // The socket is closed before each retry, so every attempt starts from a fresh
                // core.Connect.
                DisconnectLoginServer();
            }

            // Reached with the flag cleared after a login failure or DisconnectBackend, so no
            // session is started.
            if(connect_backend==false)
            {
                break;
            }

			// Start HeartBeat and check login server connected
			// Check message, if no message received from time to time, recon to server again   
			StartCoroutine (HeartBeat ());
			// HeartBeat runs alongside without being waited on. CheckLoginServerConnected is
			// waited on and returns only once GameServerConnected is false, which is when the
			// outer loop pauses 3 seconds and reconnects.
			yield return StartCoroutine (CheckLoginServerConnected ());
				
			yield return new WaitForSeconds(3);	
	    }
		
	}

	// Handle all the events that user trigger
	IEnumerator handleEvent()
	{
		// Takes one event per frame. Events whose state check fails are discarded rather than
		// retried, and each accepted event starts its own coroutine, so several requests can be
		// waiting for replies at once.
		while (true)
		{
			if (_events.Count > 0)
			{
				Tuple<GameNetEvent, System.Object> p = _events.Dequeue();
				var e = p.Item1;
				
				switch(e)
				{
                    case GameNetEvent.User_Match:
                        {
                            // Match requests outside Normal are dropped, for example while already
                            // Matching or during a game.
                            if (gameNetState != GameNetState.Normal)
                            {
                                break;
                            }

                            MatchParms mp = (MatchParms)(p.Item2);
                            int game_type = mp.game_type;
                            int game_level = mp.game_level;
                            Role ro = mp.ro;
                            // The coroutine is started without being waited on, so the loop goes
                            // on to the next event in the next frame.
                            StartCoroutine(_match(game_type, game_level, ro));
                        }
                        break;
                    case GameNetEvent.User_MatchCancel:
                        {
                            // Cancel is accepted only while a match request is outstanding.
                            // _cancelMatch moves the state away from Matching, so a second cancel
                            // is dropped.
                            if (gameNetState != GameNetState.Matching)
                            {
                                break;
                            }
                            StartCoroutine(_cancelMatch());
                        }
                        break;
                    case GameNetEvent.User_GameForceQuit:
                        {
                            // Quitting is accepted in Countdown, after game_init, as well as in
                            // GamePlaying.
                            if (gameNetState != GameNetState.GamePlaying & gameNetState != GameNetState.Countdown)
                            {
                                break;
                            }
                            StartCoroutine(_forceQuitGame());
                        }
                        break;
                    case GameNetEvent.User_SendCMD:
                        {
                            // No state check here, because _sendCmd itself returns without sending
                            // unless the state is GamePlaying.
                            var cmd = p.Item2 as SprotoType.command;
                            StartCoroutine(_sendCmd(cmd));
                        }
                        break;
                    case GameNetEvent.User_Normal:
                        {
                            // Local-only transition back to Normal with no server request, for
                            // example so that matching is allowed again after a game ends.
                            changeState(GameNetState.Normal);
                        }
                        break;
                    case GameNetEvent.User_SendShootResult:
                        {
                            var result = p.Item2 as ShootResult;
                            StartCoroutine(_sendShootResult(result));
						}
						break;
					case GameNetEvent.User_SendBattleResult:
						{
							var result = p.Item2 as BattleResult;
							StartCoroutine(_sendBattleResult(result));
                        }
                        break;
                    case GameNetEvent.User_SendName:
                        {
                            string name = p.Item2 as string;
                            StartCoroutine(_sendName(name));
                        }
                        break;

                    case GameNetEvent.User_SendPersonData:
                        {
                            PersonData pd = p.Item2 as PersonData;
                            StartCoroutine(_sendPersonData(pd));
						}
						break;

                    case GameNetEvent.User_SendNation:
                        {
                            string nation = p.Item2 as string;
                            StartCoroutine(_sendNation(nation));
                        }
                        break;

                    case GameNetEvent.User_GetRankList:
						{
							var cb = p.Item2 as Action<List<UserInfo>>;
							StartCoroutine(_getRankList(cb));
						}
						break;
					
					case GameNetEvent.User_Purchase:
						{
							var c = p.Item2 as CurrencyWarp;
							// CurrencyWarp bundles the arguments of Purchase and AddCurrency;
							// skuid is left unset for Purchase.
							StartCoroutine(_purchase(c.currency, c.num, c.cb));
						}
						break;
					
					case GameNetEvent.User_AddCurrency:
						{
							var c = p.Item2 as CurrencyWarp;
							StartCoroutine(_addCurrency(c.currency, c.num, c.skuid, c.cb));
						}
						break;
					
					case GameNetEvent.User_AddOffer:
						{
							var c = p.Item2 as OfferWarp;
							StartCoroutine(_addOffer(c.currency1, c.num1, c.currency2, c.num2, c.skuid, c.cb));
						}
						break;
					
					case GameNetEvent.User_GetTime:
						{
							var c = p.Item2 as Action<int>;
							StartCoroutine(_getTime(c));
						}
						break;
						
					case GameNetEvent.User_GetCareerDeadline:
						{
							var c = p.Item2 as Action<CareerDeadlineInfo>;
							StartCoroutine(_getCareerDeadline(c));
						}
						break;
						
					case GameNetEvent.User_GetDailyDeadline:
						{
							var c = p.Item2 as Action<int>;
							StartCoroutine(_getDailyDeadline(c));
						}
						break;
					
					case GameNetEvent.User_SendBattleEnd:
						{
							StartCoroutine(_sendBattleEnd());
						}
						break;
						
					case GameNetEvent.User_SendShootCurrentInfo:
						{
							var c = p.Item2 as CurrentShootInfo;
							StartCoroutine(_sendCurrentShootInfo(c));
						}
						break;
					case GameNetEvent.User_SendBattleCurrentInfo:
						{
							var c = p.Item2 as CurrentBattleInfo;
							StartCoroutine(_sendCurrentBattleInfo(c));
						}
						break;
						
					case GameNetEvent.User_Emotion:
						{
							var c = p.Item2 as string;
							StartCoroutine(_sendEmotion(c));
						}
						break;
				}
			}
			yield return null;
		}

	}

	/// <summary>
	/// The public request methods only queue work. The network request starts on a later frame,
	/// when handleEvent dequeues the event, and then only if the connect loop has started
	/// handleEvent.
	/// </summary>
	public void SendCurrentShootInfo(CurrentShootInfo info)
	{
		EnqueueEvent(GameNetEvent.User_SendShootCurrentInfo, info);
	}
	public void SendCurrentBattleInfo(CurrentBattleInfo info)
	{
		EnqueueEvent(GameNetEvent.User_SendBattleCurrentInfo, info);
	}
	
	public void SendShootResult(ShootResult result)
	{
		EnqueueEvent(GameNetEvent.User_SendShootResult, result);
	}
	public void SendBattleResult(BattleResult result)
    {
        EnqueueEvent(GameNetEvent.User_SendBattleResult, result);
    }
    public void SendName(string username)
    {
        EnqueueEvent(GameNetEvent.User_SendName, username);
    }

    public void SendNation(string nation)
    {
        EnqueueEvent(GameNetEvent.User_SendNation, nation);
    }

    public void SendEmotion(string emotion)
    {
        EnqueueEvent(GameNetEvent.User_Emotion, emotion);
    }

    public void SendPersonData(PersonData data)
	{
		EnqueueEvent(GameNetEvent.User_SendPersonData, data);
	}
	/// <summary>
	/// The callback receives the converted rank list once the server replies. It is not called if
	/// the connection drops first.
	/// </summary>
	public void GetRankList(Action<List<UserInfo>> cb)
	{
		EnqueueEvent(GameNetEvent.User_GetRankList, cb);
	}
	
	public void Purchase(string currency, int num, Action<bool> cb)
	{
		EnqueueEvent(GameNetEvent.User_Purchase, new CurrencyWarp{currency = currency, num = num, cb = cb});
	}
	
	public void AddCurrency(string currency, int num, string skuid, Action<bool> cb)
	{
		EnqueueEvent(GameNetEvent.User_AddCurrency, new CurrencyWarp{currency = currency, num = num, skuid = skuid, cb = cb});
	}
	
	public void AddOffer(string currency1, int num1, string currency2, int num2, string skuid, Action<bool> cb)
	{
		EnqueueEvent(GameNetEvent.User_AddOffer, new OfferWarp{currency1 = currency1, num1 = num1, currency2 = currency2, num2 = num2, skuid = skuid, cb = cb});
	}
	
	public void GetTime(Action<int> cb)
	{
		EnqueueEvent(GameNetEvent.User_GetTime, cb);
	}
	
	public void GetCareerDeadline(Action<CareerDeadlineInfo> cb)
	{
		EnqueueEvent(GameNetEvent.User_GetCareerDeadline, cb);
	}
	
	public void GetDailyDeadline(Action<int> cb)
	{
		EnqueueEvent(GameNetEvent.User_GetDailyDeadline, cb);
	}
	
	public void SendBattleEnd()
	{
		EnqueueEvent(GameNetEvent.User_SendBattleEnd, null);
	}
	
	/// <summary>
	/// Pattern shared by the request coroutines: send, let the reply callback set ret, then yield
	/// each frame until ret is set or GameServerConnected turns false. If the connection drops
	/// first the coroutine ends and cb is never called.
	/// </summary>
	IEnumerator _purchase(string currency, int num, Action<bool> cb)
	{
		var request = new SprotoType.purchase.request();
		request.currency = currency;
		request.num = num;
		
		bool ret = false;
		core.sender.Send<Protocol.purchase>(request, (Sproto.SprotoTypeBase rpcRsp) => {
			var rsp = rpcRsp as SprotoType.purchase.response;
			
			if(rsp.ok)
			{
				if(netService != null)
				{
					netService.OnPurchaseSucceed(rsp.userinfo);
				}
			}
			
			// cb runs for both outcomes with rsp.ok, while the service is notified only on
			// success.
			cb(rsp.ok);
			ret = true;
		});
		
		while (true)
        {
            yield return null;

			if (!GameServerConnected) {
                break;
            }
			
			if (ret)
				break;
        }
	}
	
	IEnumerator _addCurrency(string currency, int num, string skuid, Action<bool> cb)
	{
		var request = new SprotoType.add_currency.request();
		request.currency = currency;
		request.num = num;
        request.skuid = skuid;
		
		bool ret = false;
		core.sender.Send<Protocol.add_currency>(request, (Sproto.SprotoTypeBase rpcRsp) => {
			var rsp = rpcRsp as SprotoType.add_currency.response;
			
			if(rsp.ok)
			{
                // On success the service gets the updated user info together with the skuid echoed
                // back in the response.
                netService.OnAddCurrencySucceed(rsp.userinfo, rsp.skuid);
			}
			
			cb(rsp.ok);
			ret = true;
		});
		
		while (true)
        {
            yield return null;
			
			if (!GameServerConnected) {
                break;
            }
			
			if (ret)
				break;
        }
	}
	
	IEnumerator _addOffer(string currency1, int num1, string currency2, int num2, string skuid, Action<bool> cb)
	{
		var request = new SprotoType.add_offer.request();
		request.currency1 = currency1;
		request.num1 = num1;
		request.currency2 = currency2;
		request.num2 = num2;
        request.skuid = skuid;
		
		bool ret = false;
		core.sender.Send<Protocol.add_offer>(request, (Sproto.SprotoTypeBase rpcRsp) => {
			var rsp = rpcRsp as SprotoType.add_offer.response;
			
			if(rsp.ok)
			{
                // On success the service gets the updated user info together with the skuid echoed
                // back in the response.
                netService.OnAddOfferSucceed(rsp.userinfo, rsp.skuid);
			}
			
			cb(rsp.ok);
			ret = true;
		});
		
		while (true)
        {
            yield return null;
			
			if (!GameServerConnected) {
                break;
            }
			
			if (ret)
				break;
        }
	}
	
	IEnumerator _getTime(Action<int> cb)
	{
		var request = new SprotoType.get_time.request();
		
		bool ret = false;
		core.sender.Send<Protocol.get_time>(request, (Sproto.SprotoTypeBase rpcRsp) => {
			var rsp = rpcRsp as SprotoType.get_time.response;

            // The server time is narrowed from long to int before the callback.
            cb((int)rsp.time);
			ret = true;
		});
		
		while (true)
        {
            yield return null;
			
			if (!GameServerConnected) {
                break;
            }
			
			if (ret)
				break;
        }
	}
	
	IEnumerator _getCareerDeadline(Action<CareerDeadlineInfo> cb)
	{
		var request = new SprotoType.get_career_deadline.request();
		
		bool ret = false;
		core.sender.Send<Protocol.get_career_deadline>(request, (Sproto.SprotoTypeBase rpcRsp) => {
			var rsp = rpcRsp as SprotoType.get_career_deadline.response;

            // Converts the four long fields to int and passes them as one CareerDeadlineInfo.
            cb(new CareerDeadlineInfo{
				career1_deadline = (int)rsp.career1_deadline,
				career1_task_id = (int)rsp.career1_task_id,
				career2_deadline = (int)rsp.career2_deadline,
				career2_task_id = (int)rsp.career2_task_id
			});
			ret = true;
		});
		
		while (true)
        {
            yield return null;
			
			if (!GameServerConnected) {
                break;
            }
			
			if (ret)
				break;
        }
	}
	
	IEnumerator _getDailyDeadline(Action<int> cb)
	{
		var request = new SprotoType.get_daily_deadline.request();
		
		bool ret = false;
		core.sender.Send<Protocol.get_daily_deadline>(request, (Sproto.SprotoTypeBase rpcRsp) => {
			var rsp = rpcRsp as SprotoType.get_daily_deadline.response;

            cb((int)rsp.daily);
			ret = true;
		});
		
		while (true)
        {
            yield return null;
			
			if (!GameServerConnected) {
                break;
            }
			
			if (ret)
				break;
        }
	}
	
	IEnumerator _sendBattleEnd()
	{
		var request = new SprotoType.send_battle_end.request();
		
		bool ret = false;
		// Only completion matters here; the response body is not read.
		core.sender.Send<Protocol.send_battle_end>(request, (Sproto.SprotoTypeBase rpcRsp) => {
			var rsp = rpcRsp as SprotoType.send_battle_end.response;
			
			ret = true;
		});
		
		while (true)
        {
            yield return null;
			
			if (!GameServerConnected) {
                break;
            }
			
			if (ret)
				break;
        }
	}
	
	IEnumerator _sendShootResult(ShootResult result)
	{
		var request = new SprotoType.send_shoot_result.request();
		request.shoot_count = result.shoot_count;
		request.shoot_goal = result.shoot_goal;
		request.shoot_score = result.shoot_score;
		request.result = result.result;
		request.oppo_cup = result.oppo_cup;
        request.shoot_coin = result.shoot_coin;
		
		bool ret = false;
		// On reply, the service gets the updated user info and the cup changes for both players.
		core.sender.Send<Protocol.send_shoot_result>(request, (Sproto.SprotoTypeBase rpcRsp) => {
			var rsp = rpcRsp as SprotoType.send_shoot_result.response;

            if (netService != null)
            {
                netService.OnSendShootResult(UserInfo.From(rsp.userinfo), rsp.self_cup_diff, rsp.oppo_cup_diff);
			}
			
			ret = true;
		});
		
		while (true)
        {
            yield return null;

            if (!GameServerConnected) {
                break;
            }

			if (ret)
				break;
        }
	}
	
	IEnumerator _sendCurrentShootInfo(CurrentShootInfo info)
	{
		var request = new SprotoType.send_shoot_current_info.request();
		request.shoot_count = info.shoot_count;
		request.shoot_goal = info.shoot_goal;
		request.shoot_score = info.shoot_score;
		
		bool ret = false;
		// The reply is only used to end the wait; nothing is forwarded.
		core.sender.Send<Protocol.send_shoot_current_info>(request, (Sproto.SprotoTypeBase rpcRsp) => {
			ret = true;
		});
		
		while (true)
        {
            yield return null;

            if (!GameServerConnected) {
                break;
            }

			if (ret)
				break;
        }
	}
	
	IEnumerator _sendCurrentBattleInfo(CurrentBattleInfo info)
	{
		var request = new SprotoType.send_battle_current_info.request();
		request.battle_block = info.battle_block;
		request.battle_steal = info.battle_steal;
		request.battle_count = info.battle_count;
        request.battle_goal = info.battle_goal;
        request.battle_score = info.battle_score;
		request.battle_dunkcount = info.battle_dunkcount;
		request.battle_dunkgoal = info.battle_dunkgoal;
		
		bool ret = false;
		// The reply is only used to end the wait; nothing is forwarded.
		core.sender.Send<Protocol.send_battle_current_info>(request, (Sproto.SprotoTypeBase rpcRsp) => {
			ret = true;
		});
		
		while (true)
        {
            yield return null;

            if (!GameServerConnected) {
                break;
            }

			if (ret)
				break;
        }
	}
	
	IEnumerator _sendBattleResult(BattleResult result)
	{
		var request = new SprotoType.send_battle_result.request();
		request.battle_block = result.battle_block;
		request.battle_steal = result.battle_steal;
		request.battle_count = result.battle_count;
		request.battle_goal = result.battle_goal;
		request.battle_score = result.battle_score;
		request.result = result.result;
		request.oppo_cup = result.oppo_cup;
		request.battle_coin = result.battle_coin;
		request.battle_oppo_score = result.battle_oppo_score;
		request.battle_dunkcount = result.battle_dunkcount;
		request.battle_dunkgoal = result.battle_dunkgoal;
		
		bool ret = false;
		// Same reply handling as the shoot result, carrying the battle fields.
		core.sender.Send<Protocol.send_battle_result>(request, (Sproto.SprotoTypeBase rpcRsp) => {
			var rsp = rpcRsp as SprotoType.send_battle_result.response;

            if (netService != null)
            {
                netService.OnSendBattleResult(UserInfo.From(rsp.userinfo), rsp.self_cup_diff, rsp.oppo_cup_diff);
            }

            ret = true;
		});
		
		while (true) 
		{
			yield return null;

			if(!GameServerConnected)
			{
				break;	
			}
			
			if(ret)
				break;
		}
	}

    IEnumerator _sendName(string name)
	{
		SprotoType.send_name.request request = new SprotoType.send_name.request ();
		request.name = name;

        bool ret = false;
        core.sender.Send<Protocol.send_name>(request, (Sproto.SprotoTypeBase rpcRsp) => {
			var rsp = rpcRsp as SprotoType.send_name.response;
			
			if (netService != null)
            {
                netService.OnSendName(UserInfo.From(rsp.userinfo));
			}
			
			ret = true;
		});
		
		while (true) 
		{
			yield return null;

			if(!GameServerConnected)
			{
				break;	
			}
			
			if(ret)
				break;
		}
    }

    IEnumerator _sendNation(string nation)
    {
        SprotoType.send_nation.request request = new SprotoType.send_nation.request();
        request.nation = nation;

        bool ret = false;
        core.sender.Send<Protocol.send_nation>(request, (Sproto.SprotoTypeBase rpcRsp) => {
            var rsp = rpcRsp as SprotoType.send_nation.response;

            if (netService != null)
            {
                netService.OnSendNation(UserInfo.From(rsp.userinfo));
            }

            ret = true;
        });

        while (true)
        {
            yield return null;

            if (!GameServerConnected)
            {
                break;
            }

            if (ret)
                break;
        }
    }

	IEnumerator _sendEmotion(string emotion)
	{
		SprotoType.send_emotion.request request = new SprotoType.send_emotion.request();
		request.type = emotion;
		
		bool ret = false;
		core.sender.Send<Protocol.send_emotion>(request, (Sproto.SprotoTypeBase rpcRsp) => {
			var rsp = rpcRsp as SprotoType.send_emotion.response;
			
			if (netService != null)
			{
				netService.OnSendEmotion(rsp.ok, rsp.type);
			}
			
			ret = true;
		});
		
		while (true) 
		{
			yield return null;
			
			if(!GameServerConnected)
			{
				break;	
			}
			
			if(ret)
				break;
		}
	}

    IEnumerator _sendPersonData(PersonData data)
    {
        SprotoType.send_person_data.request request = new SprotoType.send_person_data.request();
        request.shoot = data.shoot;
        request.steal = data.steal;
        request.block = data.block;

        bool ret = false;
        core.sender.Send<Protocol.send_person_data>(request, (Sproto.SprotoTypeBase rpcRsp) => {
            var rsp = rpcRsp as SprotoType.send_person_data.response;

            if (netService != null)
            {
                netService.OnSendPersonData(UserInfo.From(rsp.userinfo));
            }

            ret = true;
        });

        while (true)
        {
            yield return null;

            if (!GameServerConnected)
            {
                break;
            }

            if (ret)
                break;
        }
    }

	IEnumerator _getRankList(Action<List<UserInfo>> cb)
	{
		SprotoType.get_ranklist.request request = new SprotoType.get_ranklist.request ();

		bool ret = false;
		// ret is set before the callbacks run. The rank entries are converted one by one into a
		// new list for cb, and the response's own userinfo is then forwarded through
		// OnSendPersonData.
		core.sender.Send<Protocol.get_ranklist>(request, (Sproto.SprotoTypeBase rpcRsp) => {
			var rsp = rpcRsp as SprotoType.get_ranklist.response;

			ret = true;
            
            cb(rsp.users.Select(e => UserInfo.From(e)).ToList());

			if (netService != null)
            {
                netService.OnSendPersonData(UserInfo.From(rsp.userinfo));
			}
		});

		while (true) 
		{
			yield return null;

			if(!GameServerConnected)
			{
				break;	
			}

			if(ret)
				break;
		}
	}

	public void CancelMatch()
	{
		EnqueueEvent (GameNetEvent.User_MatchCancel);
	}

    /// <summary>
    /// The state becomes MatchCanceling before the send, so further cancel and match events are
    /// dropped until the reply. Either reply reports to OnMatchCancel with MatchCanceled or
    /// MatchCancelFailed and then returns to Normal.
    /// </summary>
    IEnumerator _cancelMatch()
    {
        _.Log("Cancel UIMatchSuccess");
        SprotoType.cancel_match.request request = new SprotoType.cancel_match.request();

        bool ret = false;
        changeState(GameNetState.MatchCanceling);
        core.sender.Send<Protocol.cancel_match>(request, (Sproto.SprotoTypeBase rpcRsp) => {
            _.Log("cancel match callback");
            var rsp = rpcRsp as SprotoType.cancel_match.response;
            if (rsp.ok)
            {
                changeState(GameNetState.MatchCanceled);
            }
            else
            {
                changeState(GameNetState.MatchCancelFailed);
            }

            // rsp.ok true gives MatchCanceled, Normal; false gives MatchCancelFailed, Normal. Both
            // pass the specific outcome state to the service before the reset.
            if (gameNetState == GameNetState.MatchCanceled)
            {
                if (netService != null)
                {
                    netService.OnMatchCancel(gameNetState);
                }

                changeState(GameNetState.Normal);
            }
            else if (gameNetState == GameNetState.MatchCancelFailed)
            {
                if (netService != null)
                {
                    netService.OnMatchCancel(gameNetState);
                }

                changeState(GameNetState.Normal);
            }

            ret = true;
        });

        while (true) 
		{
			yield return null;

            if (!GameServerConnected)
            {
                break;
            }

			if(ret)
				break;
		}
	}
	
	public void SetNormal()
	{
		EnqueueEvent (GameNetEvent.User_Normal);
	}
	
	public void ForceQuitGame()
	{
		EnqueueEvent (GameNetEvent.User_GameForceQuit);
	}
	
	/// <summary>
	/// Mirrors _cancelMatch. GameForceQuiting blocks repeated quit events, both replies report
	/// their outcome state and then return to Normal, and seed and pos are cleared after either
	/// outcome.
	/// </summary>
	IEnumerator _forceQuitGame()
	{
		_.Log ("-----------Force Quit Game"); 
		SprotoType.force_quit_game.request request = new SprotoType.force_quit_game.request ();
		
		bool ret = false;
		changeState(GameNetState.GameForceQuiting);
		core.sender.Send<Protocol.force_quit_game>(request, (Sproto.SprotoTypeBase rpcRsp) => {
			_.Log("---------------Force Quit Game callback");
			var rsp = rpcRsp as SprotoType.force_quit_game.response;
			
			if (rsp.ok)
            {
				changeState(GameNetState.GameForceQuited);
			}
			else
            {
				changeState(GameNetState.GameForceQuitFailed);
			}
			
			if (gameNetState == GameNetState.GameForceQuited)
			{
				if (netService != null)
				{
					netService.OnGameForceQuit(gameNetState, UserInfo.From(rsp.userinfo));
				}
				
				changeState(GameNetState.Normal);
			}
			else if (gameNetState == GameNetState.GameForceQuitFailed)
			{
				if (netService != null)
				{
					netService.OnGameForceQuit(gameNetState, UserInfo.From(rsp.userinfo));
				}
				
				changeState(GameNetState.Normal);
			}
			
            ResetOneGameState();
			ret = true;
		});
		
		while (true) 
		{
			yield return null;

            if (!GameServerConnected)
            {
                break;
            }

			if(ret)
				break;
		}
	}

	/// <summary>
	/// Wraps the coroutine in a Coroutine handle so that _connectBackend can yield on it and wait
	/// for it to finish.
	/// </summary>
	Coroutine connectLoginServer()
	{
		return StartCoroutine (_connectLoginServer ());
	}

	/// <summary>
	/// Marks the state Disconnect before closing, so a state check after a failed login sees
	/// Disconnect, not a stale login state.
	/// </summary>
	public void DisconnectLoginServer()
	{
		changeState(GameNetState.Disconnect);
		core.Disconnect();
	}

	Coroutine login()
	{
		return StartCoroutine (_login ());
	}

	/// <summary>
	/// MatchParms carries the type, level and role to handleEvent, which starts _match only from
	/// Normal.
	/// </summary>
	public void Match(int game_type, int game_level, Role role)
	{
        EnqueueEvent(GameNetEvent.User_Match, new MatchParms { game_type = game_type, game_level = game_level, ro = role });
    }

    public void SendCmd(long userid, long type, long arg1, long arg2)
	{
        EnqueueEvent (GameNetEvent.User_SendCMD, new SprotoType.command(){userid = userid, type = type, arg1 = arg1, arg2 = arg2});
	}

    /// <summary>
    /// Commands are queued even outside a game, but this check drops them when the state is not
    /// GamePlaying at the time they are handled.
    /// </summary>
    IEnumerator _sendCmd(SprotoType.command cmd)
	{
        if (gameNetState != GameNetState.GamePlaying)
            yield break;
		
		SprotoType.send_cmd.request request = new SprotoType.send_cmd.request ();
		request.cmd = cmd;
		
		bool ret = false;
		core.sender.Send<Protocol.send_cmd>(request, (Sproto.SprotoTypeBase rpcRsp) => {
			var rsp = rpcRsp as SprotoType.send_cmd.response;
			
			if (netService != null)
			{
				netService.OnSendCMD(gameNetState);
			}
			
			ret = true;
		});
		
		while (true) 
		{
			yield return null;

            if (!GameServerConnected)
            {
                break;
            }

			if(ret)
				break;
		}
	}

	/// <summary>
	/// Sends the stored userid, which is 0 if none was set, and the client version. The wait loop
	/// checks core.IsConnected instead of GameServerConnected, because that flag is still false
	/// during login.
	/// </summary>
	IEnumerator _login()
	{
		_.Log ("Start login!:", userid);
		SprotoType.login.request request = new SprotoType.login.request ();
		request.id = userid;
		request.version = version;

		bool ret = false;
		changeState(GameNetState.Logining);
		core.sender.Send<Protocol.login>(request, (Sproto.SprotoTypeBase rpcRsp) => {
			var rsp = rpcRsp as SprotoType.login.response;
			
			if (rsp.ok)
			{
                changeState(GameNetState.LoginSucceeded);
                current_user = rsp.userinfo;
                // A successful login replaces userid and token with the server's values, so later
                // logins send the id the server assigned.
                userid = current_user.userid;
                token = current_user.token;

                if (netService != null)
				{
					netService.OnLoginSucceed(current_user);
				}

                _.Log("login Success!");
			}
			else
			{
                error_code = (int)rsp.error_code;
                error_msg = rsp.error_msg;

                switch(rsp.error_code)
                {
                    case 1:
                        break;

                    case 2:
                        break;
                }

                changeState(GameNetState.LoginFailed);

                if (netService != null)
				{
					netService.OnLoginFailed(error_code);
                }

                // Clearing connect_backend makes _connectBackend stop retrying after a rejected
                // login, unlike a connection failure, which is retried.
                connect_backend = false;

                _.Log("@@@@@@@@@@login Fail");
            }

			ret = true;
		});
		
		while (true) 
		{
			yield return null;

            // If the socket drops before a reply, the state becomes Disconnect and the service is
            // told. _connectBackend then sees no LoginSucceeded and tries again.
            if (!core.IsConnected())
            {
                core.Disconnect();
                ResetState();

                changeState(GameNetState.Disconnect);

                if (netService != null)
				{
					netService.OnLoginServerConnectBroken(gameNetState);
				}
				
				break;
			}

			if(ret)
				break;
		}
	}


	/// <summary>
	/// Copies each equipment slot of the given Role into the request's role, so ro must not be
	/// null. The state is set to Matching before the send, and the reply decides between
	/// MatchSucceeded and MatchFailed.
	/// </summary>
	IEnumerator _match(int game_type, int game_level, Role ro)
	{
        _.Log("Start MatchSuccess!");
		SprotoType.match.request request = new SprotoType.match.request ();
        request.game_type = game_type;
        request.game_level = game_level;

        SprotoType.role r = new SprotoType.role();
        r.body = ro.body;
        r.eye = ro.eye;
        r.head = ro.head;
        r.hair = ro.hair;

        r.coat = ro.coat;
        r.beard = ro.beard;
        r.pants = ro.pants;
        r.shoe = ro.shoe;

        r.bracerL = ro.bracerL;
        r.bracerR = ro.bracerR;
        r.headband = ro.headband;
        r.headgear = ro.headgear;

        r.headphone = ro.headphone;
        r.armbandL = ro.armbandL;
        r.armbandR = ro.armbandR;
        r.kneepadL = ro.kneepadL;

        r.kneepadR = ro.kneepadR;
        r.kneebraceL = ro.kneebraceL;
        r.kneebraceR = ro.kneebraceR;
        r.elbowpadR = ro.elbowpadR;

        r.elbowpadL = ro.elbowpadL;
        r.necklace = ro.necklace;
        r.glass = ro.glass;
        r.cap = ro.cap;

        r.ball = ro.ball;

        request.user_role = r;

        bool ret = false;
        changeState(GameNetState.Matching);
		core.sender.Send<Protocol.match>(request, (Sproto.SprotoTypeBase rpcRsp) => {
			var rsp = rpcRsp as SprotoType.match.response;

            _.Log("match callback:", rsp.ok);

            if (rsp.ok)
            {
                changeState(GameNetState.MatchSucceeded);
            }
            else
            {
                changeState(GameNetState.MatchFailed);
            }

            if (rsp.ok)
			{
                // For an AI match the opponent id, user and role are cleared, so OnMatched
                // receives opid 0 and null opponent data.
                if (rsp.ai)
                {
                    opid = 0;
                    current_opponent = null;
                    current_op_role = null;
                }
                else
                {
                    opid = rsp.opponent.userid;
                    current_opponent = rsp.opponent;
                    current_op_role = rsp.opponent_role;
                }

                
            }

            if(rsp.ok)
            {
                type = rsp.type;
            }

            // On success the state stays MatchSucceeded and the service is told. On failure it
            // goes back to Normal without a callback, so a new match can be queued.
            if ( gameNetState == GameNetState.MatchSucceeded)
            {
                if (netService != null)
                {
                    netService.OnMatched(gameNetState, userid, current_user, opid, current_opponent, current_op_role, rsp.ai, type);
                }
            }
            else if (gameNetState == GameNetState.MatchFailed)
            {
                changeState(GameNetState.Normal);
            }

            ret = true;
		});
		
		while (true) 
		{
			yield return null;

            if (!GameServerConnected)
            {
                break;
            }
			
			if(ret)
				break;
		}
	}
	
	/// <summary>
	/// One connect attempt. connected is 0 while pending, 1 on success and 2 on failure. Both
	/// non-zero values end the coroutine, so retrying is left to _connectBackend.
	/// </summary>
	IEnumerator _connectLoginServer()
    {
		_.Log ("Start to connect login server");

		int connected = 0;
		changeState(GameNetState.LoginServerConnecting);
		while(true)
		{
	        core.Connect(login_ip,
	                     login_port,
	                     ()=>{
	                         _.Log("Connect login Server Success!");
	                         changeState(GameNetState.LoginServerConnectSucceeded);

	                         if (netService != null)
	                         {
	                             netService.OnConnectLogin(gameNetState);
	                         }

	                         connected = 1;
	                     },
	                     ()=>{
	                            _.Log("Connect login Server Failed!");
	                         changeState(GameNetState.LoginServerConnectFailed);
	                         connected = 2;
	                     });

			while(true)
			{
				yield return null;

				if(connected==1)
					yield break;

				if(connected==2)
				{
					// A failed attempt waits 5 seconds before returning, which spaces out the
					// retries made by _connectBackend.
					yield return new WaitForSeconds(5);
					connected = 0;
					yield break;
				}
			}
		}
    }

    void Update()
    {
        // This is the only call to core.Dispatch in this class, made once per frame.
        core.Dispatch();
    }

    /// <summary>
    /// Sends a heartbeat every 2 seconds and times the reply with realtimeSinceStartup. For
    /// example, a send at 10.00 and a reply at 10.08 give a PingDelay of 0.08. If no reply has
    /// arrived by the end of the wait, it reports -1, closes the connection, resets state and ends.
    /// </summary>
    IEnumerator HeartBeat()
    {
        if (heartbeating)
        {
            yield break;
        }

        heartbeating = true;
        
		bool is_back = false;
		float start;
		
		while (GameServerConnected)
        {
            SprotoType.heartbeat.request request = new SprotoType.heartbeat.request();
			is_back = false;
			start = Time.realtimeSinceStartup;
            core.sender.Send<Protocol.heartbeat>(request, (Sproto.SprotoTypeBase rpcRsp) => {
				var rsp = rpcRsp as SprotoType.heartbeat.response;
                
                if (netService != null)
                {
                    netService.OnHeartbeat(gameNetState);
                }
				
				is_back = true;
				float end = Time.realtimeSinceStartup;
				PingDelay = end - start;
				if (netService != null)
                {
                    netService.OnPingDelay(PingDelay);
                }
			});

            yield return new WaitForSeconds(2);
			
			// A missing reply within one 2-second interval is treated as a broken connection, as
			// is GameServerConnected turning false during the wait.
			if(!is_back || !GameServerConnected)
			{

	            PingDelay = -1;
		        if (netService != null)
		        {
		        	netService.OnPingDelay(PingDelay);
		        }

                core.Disconnect();

                ResetState();
                // Only the first detector of a break reports it, whether HeartBeat or
                // CheckLoginServerConnected, since both check and then set ConnectBorken.
                if (netService != null && !ConnectBorken)
                {
                    netService.OnLoginServerConnectBroken(gameNetState);
                }
                ConnectBorken = true;
                break;
            }
        }

        // Cleared on exit so that the next session's HeartBeat can run; ResetState also clears it.
        heartbeating = false;
    }

    IEnumerator CheckLoginServerConnected()
    {
		// Polls core.IsConnected every frame and copies it into GameServerConnected. This is the
		// only place in this class that sets it false, which ends the heartbeat loop, the request
		// waits and this loop.
		while(GameServerConnected)
		{
            GameServerConnected = core.IsConnected();

            if (!GameServerConnected)
            {
                core.Disconnect();
                ResetState();
                if(netService != null && !ConnectBorken)
                {
                    netService.OnLoginServerConnectBroken(gameNetState);
                }
                ConnectBorken = true;
            }

            yield return null;
		}

		// Marks the session as Disconnect, after which _connectBackend waits 3 seconds and
		// reconnects.
		changeState(GameNetState.Disconnect);
	}

	
}
