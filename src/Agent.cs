using UnityEngine;

/// <summary>
/// A member of the lockstep loop. MainLoopManager finds it by Name, runs _Start when the loop
/// starts, and each frame _Update, then Exec with every command whose PlayerID equals ID, then
/// _LateUpdate.
/// </summary>
public abstract class Agent : MonoBehaviour
{
	/// <summary>
	/// Set in the scene: "MainPlayer", "RemotePlayer", "OG" or "Board".
	/// </summary>
	public string Name;
	public long ID;

	public virtual void _Start()
	{
	}

	public virtual void _Update()
	{
	}

	public virtual void _LateUpdate()
	{
	}

	public virtual void Exec(Command cmd)
	{
	}

	public virtual void LocalExec(Command cmd)
	{
	}

	public virtual void DoDestroy()
	{
	}

	void OnDestroy()
	{
		DoDestroy();
	}
}
