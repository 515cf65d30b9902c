using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The lockstep loop. It runs the frames held in Locksync.FrameManager in index order from 0, one
/// each Update, as they arrive (20 a second from LocalService or the server): every agent's
/// _Update, then each command of the frame goes to Exec of the agents whose ID equals its
/// PlayerID, then every agent's _LateUpdate.
/// </summary>
public class MainLoopManager : MonoBehaviour
{
	public static MainLoopManager Instance;

	/// <summary>
	/// Set in the scene: the PlayerAgents "MainPlayer" and "RemotePlayer", the OGContext "OG" and the
	/// BoardAgent "Board".
	/// </summary>
	public List<Agent> Agents = new List<Agent>();

	public int serverRandomSeed { get; set; }

	int next;

	void Awake()
	{
		Instance = this;
	}

	public T GetAgent<T>(string name) where T : Agent
	{
		return Agents.Find(a => a.Name == name) as T;
	}

	/// <summary>
	/// Starts over at frame 0: frames still held from an earlier game are dropped, so the loop waits
	/// for the new game's frame 0.
	/// </summary>
	public void StartMainLoop()
	{
		Locksync.FrameManager.Frames.Clear();
		next = 0;
		foreach (Agent a in Agents)
		{
			a._Start();
		}
	}

	/// <summary>
	/// True while the next frame has arrived and not yet run.
	/// </summary>
	public bool CanUpdateNextFrame()
	{
		return Locksync.FrameManager.Frames.ContainsKey(next);
	}

	void Update()
	{
		if (!CanUpdateNextFrame())
			return;
		Locksync.Frame f = Locksync.FrameManager.Frames[next];
		Locksync.FrameManager.Frames.Remove(next++);
		foreach (Agent a in Agents)
		{
			a._Update();
		}
		foreach (Command cmd in f.Commands)
		{
			foreach (Agent a in Agents)
			{
				if (a.ID == cmd.PlayerID)
					a.Exec(cmd);
			}
		}
		foreach (Agent a in Agents)
		{
			a._LateUpdate();
		}
	}
}
