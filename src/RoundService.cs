/*
 * Tracks whether each of the two players has finished the current round and, once both have, tells
 * both PlayerService instances to end the round and resets the flags for the next one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RoundService : SkynetService {

	public bool player1EndRound;
	
	public bool player2EndRound;

	// Use this for initialization
	void Awake () {
		Skynet.ServiceOf (this);
	}
	
	public IEnumerator InitRound(){
		// InitRound Method
		player1EndRound = false;
		player2EndRound = false;
		yield return null;
	}
	
	public IEnumerator PlayerEndCurrentRound(string playerName){
		// PlayerEndCurrentRound Method
		if(playerName == "MainPlayer")
		{
			player1EndRound = true;
		}
		else if(playerName == "RemotePlayer")
		{
			player2EndRound = true;
		}
		
		// A name other than MainPlayer or RemotePlayer sets no flag, so only those two names can
		// complete a round.
		if(player1EndRound && player2EndRound)
		{
			Skynet.From<FrameService>().To<PlayerService>("MainPlayer",s => s.RoundEnd());
			Skynet.From<FrameService>().To<PlayerService>("RemotePlayer",s => s.RoundEnd());
			player1EndRound = false;
			player2EndRound = false;
		}
		yield return null;
	}
}
