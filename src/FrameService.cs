/*
 * Relays commands to PlayerAgent components in MainLoopManager's agent list and feeds frames to
 * Locksync.FrameManager. Each agent method scans the whole list and acts on every agent whose Name
 * matches, so an unknown name does nothing and duplicate names are all affected. Commands queued
 * through AddCmdToCurrentFrame wait in ai_cmds until SetFrame, which moves one of them into each
 * frame it stores. Every coroutine does its work before its single yield, so the effect is in
 * place after the first step.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class FrameService : SkynetService
{
	/// <summary>
	/// Pending commands in arrival order; filled by AddCmdToCurrentFrame and drained one per
	/// SetFrame call.
	/// </summary>
	private Queue<Command> ai_cmds = new Queue<Command>();
	
	void Awake()
	{
		Skynet.ServiceOf(this);
	}

	public IEnumerator SetP (string name, GameObject p)
	{
		for(int i = 0;i < MainLoopManager.Instance.Agents.Count;i ++)
		{
			if(MainLoopManager.Instance.Agents[i].Name == name)
			{
				MainLoopManager.Instance.Agents[i].gameObject.GetComponent<PlayerAgent>().P = p;
			}
		}
		yield return null;
	}
	
	public IEnumerator SetUserID (string name, long id)
	{
		for(int i = 0;i < MainLoopManager.Instance.Agents.Count;i ++)
		{
			if(MainLoopManager.Instance.Agents[i].Name == name)
			{
				MainLoopManager.Instance.Agents[i].gameObject.GetComponent<PlayerAgent>().ID = id;
			}
		}
		yield return null;
	}

	public IEnumerator InitAgent (string name, GameMode mode, PlayerChar r, GameType gt)
	{
		for(int i = 0;i < MainLoopManager.Instance.Agents.Count;i ++)
		{
			if(MainLoopManager.Instance.Agents[i].Name == name)
			{
				MainLoopManager.Instance.Agents[i].gameObject.GetComponent<PlayerAgent>().InitGame(mode, r, gt);
			}
		}
		yield return null;
	}
	
	public IEnumerator InitAI (string name, AIType ai, int level)
	{
		for(int i = 0;i < MainLoopManager.Instance.Agents.Count;i ++)
		{
			if(MainLoopManager.Instance.Agents[i].Name == name)
			{
				MainLoopManager.Instance.Agents[i].gameObject.GetComponent<PlayerAgent>().SetAI(ai, level);
			}
		}
		yield return null;
	}
	
	public IEnumerator StopAgent (string name)
	{
		for(int i = 0;i < MainLoopManager.Instance.Agents.Count;i ++)
		{
			if(MainLoopManager.Instance.Agents[i].Name == name)
			{
				MainLoopManager.Instance.Agents[i].gameObject.GetComponent<PlayerAgent>().StopAgent();
			}
		}
		yield return null;
	}
	
	public IEnumerator SendLocalCmd(string agentName, Command cmd)
	{
		// Commands whose IsLocal is false are dropped here and reach no agent.
		if(cmd.IsLocal)
		{
			for(int i = 0;i < MainLoopManager.Instance.Agents.Count;i ++)
			{
				if(MainLoopManager.Instance.Agents[i].Name == agentName)
				{
					MainLoopManager.Instance.Agents[i].gameObject.GetComponent<PlayerAgent>().LocalExec(cmd);
				}
			}
		}
		yield return null;
	}

	public IEnumerator SetFrame (int index, Locksync.Frame frame)
	{
		// At most one queued command goes into each frame, so three queued commands land in the
		// next three frames, in the order they were queued.
		if (ai_cmds.Count > 0) {
			
			frame.AddCommand(ai_cmds.Dequeue());
		}

		Locksync.FrameManager.AddFrame (index, frame);
		yield return null;
	}

	public IEnumerator AddCmdToCurrentFrame(Command cmd)
	{
		Debug.Log ("AddCmdToCurrentFrame");
		// The command is not put into a frame yet; it joins a later frame passed to SetFrame once
		// it reaches the head of the queue.
		ai_cmds.Enqueue (cmd);
		yield return null;
	}

	public IEnumerator StartMainLoop ()
	{	
		MainLoopManager.Instance.StartMainLoop ();
		yield return null;
	}

	/// <summary>
	/// This calls StartMainLoop: the loop starts over and waits for a frame 0, which comes only when
	/// the next game's frames begin, so no more frames of the current game run.
	/// </summary>
	public IEnumerator StopMainLoop ()
	{	
		MainLoopManager.Instance.StartMainLoop ();
		yield return null;
	}

	public IEnumerator SetSeed (int seed)
	{	
		// Overwrites any seed set earlier.
		MainLoopManager.Instance.serverRandomSeed = seed;
		yield return null;
	}
}
