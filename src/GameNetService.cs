/*
 * Bridges a GameNetManager and two SkynetChannels. The coroutines pass requests from the game on
 * to GameNetManager, and the On methods pass events back out as named messages: login, account,
 * purchase, rank and ping events go to connectServerChan, stored by ConnectBackend, and match and
 * in-game events go to gameChan, stored by Match. Until the call that stores a channel has run,
 * events for that channel are dropped by the null checks. Requests that take a callback return
 * their result through that callback.
 */
using UnityEngine;
using System.Collections;
using SprotoType;
using Sproto.V2;
using System.Collections.Generic;

public class GameNetService : SkynetService
{
	/// <summary>
	/// Taken from the same GameObject in Awake; every request and the GameServerConnected property
	/// go through it.
	/// </summary>
	public GameNetManager gameNet;

	/// <summary>
	/// Receives the login side's messages; set by ConnectBackend and replaced by each later call.
	/// </summary>
	SkynetChannel connectServerChan;
	/// <summary>
	/// Receives match and game messages; set by Match and replaced by each later call, so only the
	/// latest caller of Match hears game events.
	/// </summary>
	SkynetChannel gameChan;

	void Awake()
	{
		Skynet.ServiceOf(this);
		gameNet = GetComponent<GameNetManager>();
	}

	public bool GameServerConnected {
		get {
			// Read from GameNetManager on every access, not cached here.
			return gameNet.GameServerConnected;
		} 
	}

	public IEnumerator ConnectBackend(long userid, long taken, SkynetChannel chan)
	{
		// The channel and credentials are stored before ConnectBackend runs, so the manager
		// already has the user id and token and any event it raises during the call finds a
		// channel.
		connectServerChan = chan;
		gameNet.userid = userid;
		gameNet.token = taken;
		gameNet.ConnectBackend();

		yield return null;
	}
		
	public IEnumerator Match (int game_type, int game_level, Role role, SkynetChannel chan) 
	{	
		// gameChan is set before Match is requested so match events go to this caller's channel.
		gameChan = chan;
		gameNet.Match(game_type, game_level, role);

		yield return null;
	}

	public IEnumerator CancelMatch()
	{
		gameNet.CancelMatch();

		// After cancelling, the game channel is told as well; OnMatchCancel itself relays nothing.
		if (gameChan != null) {
			gameChan.Send ("CancelMatch");
		} 

		yield return null;
	}

	public IEnumerator ForceQuitGame()
	{
		gameNet.ForceQuitGame();

		if (gameChan != null) {
			gameChan.Send ("ForceQuitGame");
		} 

		yield return null;
	}

	public IEnumerator SendCmd (Command c)
	{
		// The Command is flattened into its player id, its type as an int and its two arguments.
		gameNet.SendCmd(c.PlayerID, (int)c.CType, c.Arg1, c.Arg2);

		yield return null;
	}

	public IEnumerator SetNormal ()
	{
		gameNet.SetNormal();

		yield return null;
	}

	public IEnumerator SendShootResult(ShootResult result)
	{
		gameNet.SendShootResult(result);
		yield return null;
	}

	public IEnumerator SendBattleResult(BattleResult result)
	{
		gameNet.SendBattleResult(result);
		yield return null;
	}

	public IEnumerator GetRankList(System.Action<List<UserInfo>> cb)
	{
		// The list arrives through cb; OnGetRankList separately sends a list to connectServerChan.
		gameNet.GetRankList(cb);
		yield return null;
	}

	public IEnumerator Purchase(string currency, int num, System.Action<bool> cb)
	{
		gameNet.Purchase(currency, num, cb);
		yield return null;
	}

	public IEnumerator AddCurrency(string currency, int num, string skuid, System.Action<bool> cb)
	{
		gameNet.AddCurrency(currency, num, skuid, cb);
		yield return null;
	}

	public IEnumerator AddOffer(string currency1, int num1, string currency2, int num2, string skuid, System.Action<bool> cb)
	{
		gameNet.AddOffer(currency1, num1, currency2, num2, skuid, cb);
		yield return null;
	}

	public IEnumerator GetTime(System.Action<int> cb)
	{
		gameNet.GetTime(cb);
		yield return null;
	}

	public IEnumerator GetCareerDeadline(System.Action<CareerDeadlineInfo> cb)
	{
		gameNet.GetCareerDeadline(cb);
		yield return null;
	}

	public IEnumerator GetDailyDeadline(System.Action<int> cb)
	{
		gameNet.GetDailyDeadline(cb);
		yield return null;
	}
		
	public IEnumerator SendBattleEnd ()
	{
		gameNet.SendBattleEnd();

		yield return null;
	}

	public IEnumerator SendName (string username)
	{
		gameNet.SendName(username);
		yield return null;
	}

	public IEnumerator SendNation (string nation)
	{
		gameNet.SendNation(nation);
		yield return null;
	}

	public IEnumerator SendEmotion (string emotion)
	{
		gameNet.SendEmotion(emotion);
		yield return null;
	}

	public IEnumerator SendPersonData (PersonData data) 
	{
		gameNet.SendPersonData (data);
		yield return null;
	}

	public IEnumerator SendCurrentShootInfo(CurrentShootInfo info)
	{
		gameNet.SendCurrentShootInfo(info);
		yield return null;
	}

	public IEnumerator SendCurrentBattleInfo(CurrentBattleInfo info)
	{
		gameNet.SendCurrentBattleInfo(info);
		yield return null;
	}

	public void OnFrame (GameNetState state, int index, Locksync.Frame f)
	{
		if (gameChan != null) {
			// The network state, frame index and frame are sent unchanged.
			gameChan.Send ("OnFrame", state, index, f);
		} 
	}

	public void OnGameStart (GameNetState state)
	{
		if (gameChan != null) {
			gameChan.Send ("OnGameStart", state);
		} 
	}

	public void OnGameEnd (GameNetState state)
	{
		
		if (gameChan != null) {
			gameChan.Send ("OnGameEnd", state);
		} 
	}

	public void OnCountdown (GameNetState state, int countdown)
	{
		if (gameChan != null) {
			gameChan.Send ("OnCountdown", state, countdown);
		} 
	}

	public void OnGameCountdown (GameNetState state, int gamecountdown)
	{
		if (gameChan != null) {
			gameChan.Send ("OnGameCountdown", state, gamecountdown);
		} 
	}

	public void OnGameInit (GameNetState state, int seed, int pos)
	{
		if (gameChan != null) {
			gameChan.Send ("OnGameInit", state, seed, pos);
		} 
	}

	public void OnGameType (int game_type)
	{
		if (gameChan != null) {
			gameChan.Send ("OnGameType", game_type);
		} 
	}

	public void OnGameIntoScene (GameNetState state)
	{
		if (gameChan != null) {
			gameChan.Send ("OnGameIntoScene", state);
		} 
	}

	public void OnGetEmotion (string type)
	{
		if (gameChan != null) {
			gameChan.Send ("OnGetEmotion", type);
		} 
	}

	public void OnLoginServerConnectBroken (GameNetState state)
	{
		Debug.Log ("&&&&&&&&&&&&&&&&&&&connect broken");
		// A broken login connection is reported on both channels, so the login side and the game
		// side each learn of it; an unset channel is skipped.
		if (connectServerChan != null) {
			connectServerChan.Send ("OnLoginServerConnectBroken", state);
		} 

		if (gameChan != null) {
			gameChan.Send ("OnLoginServerConnectBroken", state);
		} 
	}

	public void OnPingDelay (float delay)
	{
		if (connectServerChan != null) {
			connectServerChan.Send ("OnPingDelay", delay);
		} 
	}

	public void OnOpponentExitInGame ()
	{
		if (gameChan != null) {
			gameChan.Send ("OnOpponentExitInGame");
		} 
	}

	public void OnSendShootResult(UserInfo user, long self_cup_diff, long oppo_cup_diff)
	{
		if (connectServerChan != null) {
			// The updated user and both cup differences are sent unchanged.
			connectServerChan.Send("OnSendShootResult", user, self_cup_diff, oppo_cup_diff);
		}
	}

	public void OnSendBattleResult(UserInfo user, long self_cup_diff, long oppo_cup_diff)
	{
		if (connectServerChan != null) {
			connectServerChan.Send("OnSendBattleResult", user, self_cup_diff, oppo_cup_diff);
		}
	}

	public void OnSendName (UserInfo user)
	{
		if (connectServerChan != null) {
			connectServerChan.Send ("OnSendName", user);
		} 
	}

	public void OnSendNation (UserInfo user)
	{
		if (connectServerChan != null) {
			connectServerChan.Send ("OnSendNation", user);
		} 
	}

	public void OnSendEmotion (bool ok, string type)
	{
		if (connectServerChan != null) {
			connectServerChan.Send ("OnSendEmotion", ok, type);
		} 
	}

	public void OnSendPersonData (UserInfo user)
	{
		if (connectServerChan != null) {
			connectServerChan.Send ("OnSendPersonData", user);
		} 
	}

	public void OnMatched (GameNetState state, long userid, SprotoType.user u, long opid, SprotoType.user op, SprotoType.role op_r, bool ai, long type)
	{
		if (gameChan != null) {
			// Only the opponent's user and role, the AI flag and the match type reach the game
			// channel; both user ids and the own user are dropped, and type is cast from long to
			// int, keeping only its low 32 bits in the default unchecked context.
			gameChan.Send ("OnMatched", state, op, op_r, ai, (int)type);
		} 
	}

	public void OnGetRankList(List<UserInfo> users)
	{
		if (connectServerChan != null) {
			connectServerChan.Send("OnGetRankList", users);
		} 
	}

	public void OnMatchCancel (GameNetState state)
	{

	}

	public void OnGameForceQuit (GameNetState state, UserInfo user)
	{
		connectServerChan.Send ("OnGameForceQuit", user);
	}

	public void OnSendRole (GameNetState state)
	{

	}



	public void OnSendCMD (GameNetState state)
	{
	}

	public void OnConnectLogin (GameNetState state)
	{
	}

	public void OnConnectAuth (GameNetState state)
	{

	}

	public void OnLoginSucceed (user u)
	{
		if (connectServerChan != null) {
			// Login success and failure both go to connectServerChan, the channel ConnectBackend
			// stored.
			connectServerChan.Send ("OnLoginSucceed", u);
		} 
	}

	public void OnLoginFailed (int error_code)
	{
		if (connectServerChan != null) {
			connectServerChan.Send ("OnLoginFailed", error_code);
		} 
	}

	public void OnPurchaseSucceed (user u)
	{
		if (connectServerChan != null) {
			// Account changes from purchases, currency and offers are reported to
			// connectServerChan, with the sku id where one is given.
			connectServerChan.Send ("OnPurchaseSucceed", u);
		}
	}

	public void OnAddCurrencySucceed (user u, string skuid)
	{
		if (connectServerChan != null) {
			connectServerChan.Send ("OnAddCurrencySucceed", u, skuid);
		}
	}

	public void OnAddOfferSucceed (user u, string skuid)
	{
		if (connectServerChan != null) {
			connectServerChan.Send ("OnAddOfferSucceed", u, skuid);
		}
	}

	public void OnHeartbeat (GameNetState state)
	{
	}
}
