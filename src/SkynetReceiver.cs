/*
 * Maps protocol tags to handlers for requests sent by the server. The generic overloads turn a
 * message type into its tag through Protocol.Instance. Init must run first.
 */
using System.Collections.Generic;
using UnityEngine;
using Sproto;

/// <summary>
/// 接受服务器的rpc请求
/// </summary>
public class SkynetReceiver : MonoBehaviour {

	Dictionary<int, RpcReqHandler> rpcReqHandlerDict;

	ProtocolFunctionDictionary protocol = Protocol.Instance.Protocol;

	public void Init(){
		rpcReqHandlerDict = new Dictionary<int, RpcReqHandler>();
	}

	public void AddHandler(int tag, RpcReqHandler rpcReqHandler){
		// Dictionary.Add throws if the tag already has a handler.
		rpcReqHandlerDict.Add(tag, rpcReqHandler);
	}

	public int AddHandler<T>(RpcReqHandler rpcReqHandler){
		int tag = protocol[typeof(T)];
		AddHandler(tag, rpcReqHandler);
		return tag;
	}

	public void RemoveHandler(int tag){
		if(rpcReqHandlerDict.ContainsKey(tag))
			rpcReqHandlerDict.Remove(tag);
	}

	public void RemoveHandler<T>(){
		RemoveHandler(protocol[typeof(T)]);
	}

	public RpcReqHandler GetHandler(int tag){
		RpcReqHandler handler;
		rpcReqHandlerDict.TryGetValue(tag, out handler);
		// Returns null when no handler is registered.
		return handler;
	}

	public RpcReqHandler GetHandler<T>(){
		return GetHandler(protocol[typeof(T)]);
	}
}
