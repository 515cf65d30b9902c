/*
 * Collects player state machine transitions as text in two public lists, one per player role, but
 * only while Debug is on.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// FSM状态机事件日志记录
/// </summary>
public class FSMLog : MonoBehaviour {

    public static FSMLog Instance = null;

	public List<string> MainPlayer;

	public List<string> RemotePlayer;

	public bool Debug;

	private void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// 输出日志
	/// </summary>
	public void Push(PlayerRole role,PlayerChar pc,PlayerActionState prev,PlayerActionEvent e,PlayerActionState state,int frameCount)
	{
		if (!Debug){
			return;
		}
		switch (role) {
		case PlayerRole.MainPlayer:
			// Each entry reads char:frame:previous state:event:new state. Roles other than these
			// two are ignored.
			MainPlayer.Add(pc+":"+frameCount+":"+prev+":"+e+":"+state);	
			break;
		case PlayerRole.RemotePlayer:
			RemotePlayer.Add(pc+":"+frameCount+":"+prev+":"+e+":"+state);	
			break;
		}
	}

	/// <summary>
	/// 清除日志
	/// </summary>
	public void Clear(PlayerRole role)
	{
		// Empties only the given role's list.
		switch (role) {
		case PlayerRole.MainPlayer:
			MainPlayer.Clear();
			break;
		case PlayerRole.RemotePlayer:
			RemotePlayer.Clear();
			break;
		}
	}
}
