/*
 * Generates frames locally for two players. StartGame records both ids and forks loop, which every
 * 0.05 seconds packages each player's latest command, or a NoAction command for a player who sent
 * none, numbers the frame, hands it to FrameService.SetFrame and starts a fresh frame, until
 * StopGame clears looping.
 */
using UnityEngine;
using System.Collections;
using Locksync;

public class LocalService : SkynetService
{
	public bool looping = false;
	int index;
	Frame currentFrame;

	long id1;
	long id2;

	Command cmd1;
	Command cmd2;

	void Awake()
	{
		Skynet.ServiceOf(this);
	}

	public IEnumerator StartGame (long id1, long id2)
	{
		// A second StartGame while loop runs is ignored, keeping the first ids and index.
		if (looping) {
			yield break;
		}

		currentFrame = new Frame ();

		this.id1 = id1;
		this.id2 = id2;

		index = 0;

		fork(loop()); 

		yield return null;
	}

	public IEnumerator StopGame ()
	{
		looping = false;
		yield return null;
	}

	public IEnumerator SendCmd (Command c)
	{
		// Only the last command per player per frame is kept; commands whose id matches neither
		// player are dropped.
		if (c.PlayerID == id1) {
			cmd1 = c;
		} else if (c.PlayerID == id2) {
			cmd2 = c;
		}

		yield return null;
	}

	IEnumerator loop ()
	{
		looping = true;
		while (looping) {
			int i = index;
			Frame f = package();

			currentFrame = new Frame ();

			cmd1 = null;
			cmd2 = null;

			index ++;

			// i is captured before index is incremented, so the first frame goes out with index 0
			// and ID 0, the next with 1.
			System.Action<int, Frame> fn = (int ii, Frame ff) => {
				this.To<FrameService> (s => s.SetFrame (ii, ff));
			};

			fn(i, f);

			// One frame per 0.05 seconds gives at most 20 frames a second.
			yield return new WaitForSeconds (0.05f);
		}
	}

	Frame package ()
	{
		// Every frame holds exactly two commands, player one's first.
		if (cmd1 != null) {
			currentFrame.AddCommand (cmd1);
		} else {
			currentFrame.AddCommand (new Command ().AddArg1 (0).AddArg2 (0).AddType (CMDType.NoAction).AddPlayerID(id1));
		}

		if (cmd2 != null) {
			currentFrame.AddCommand (cmd2);
		} else {
			currentFrame.AddCommand (new Command().AddArg1 (0).AddArg2 (0).AddType (CMDType.NoAction).AddPlayerID(id2));
		}

		currentFrame.ID = index;
		return currentFrame;
	}
}
