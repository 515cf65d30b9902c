/*
 * Sends requests through SkynetCore and keeps response handlers keyed by session number. Init must
 * run first.
 */
using System.Collections.Generic;
using UnityEngine;
using Sproto;

/// <summary>
/// 发送服务器的rpc请求
/// </summary>
public class SkynetSender : MonoBehaviour {

	public long session;
	public Dictionary<long, RpcRspHandler> rpcRspHandlerDict;
	SkynetCore core;

	public void Init(SkynetCore core){
		this.core = core;
		rpcRspHandlerDict = new Dictionary<long, RpcRspHandler>();
	}

	public void Send<T>(SprotoTypeBase rpcReq = null, RpcRspHandler rpcRspHandler = null){
		if(rpcRspHandler != null){
			// Only requests with a handler use a session number. Numbering starts at 1 from the
			// zero counter.
			session ++;
			AddHandler(session, rpcRspHandler);
			core.Send<T>(rpcReq, session);
		}
		else
			core.Send<T>(rpcReq, null);
	}

	void AddHandler(long session, RpcRspHandler rpcRspHandler){
		rpcRspHandlerDict.Add(session, rpcRspHandler);
	}

	void RemoveHandler(long session){
		if(rpcRspHandlerDict.ContainsKey(session))
			rpcRspHandlerDict.Remove(session);
	}

	/// <summary>
	/// Each handler is returned once and then removed. Unknown sessions give null.
	/// </summary>
	public RpcRspHandler GetHandler(long session){
		RpcRspHandler handler;
		rpcRspHandlerDict.TryGetValue(session, out handler);
		RemoveHandler(session);
		return handler;
	}
}
