/*
 * Connection, login, authentication, matchmaking and match states in declared order, with
 * Disconnect at 0 as the default; reordering changes every stored numeric value.
 */
using System;

[Serializable]
public enum GameNetState
{
	Disconnect,
	LoginServerConnecting,
	LoginServerConnectSucceeded,
	LoginServerConnectFailed,
	Logining,
	LoginSucceeded,
	LoginFailed,
	Authing,
	Authed,
	Normal,
	Matching,
	MatchSucceeded,
	MatchFailed,
	MatchCanceling,
	MatchCanceled,
	MatchCancelFailed,
	GameForceQuiting,
	GameForceQuited,
	GameForceQuitFailed,
	Countdown,
	GamePlaying,
	GameEnd
}
