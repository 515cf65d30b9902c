using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Base of every service. A service registers itself with Skynet.ServiceOf in Awake and talks to the
/// others only through queued messages: To and send don't wait, call and ask are yielded to wait for
/// the answer, and a handler answers with ret or, later, with the action response returns.
/// </summary>
public class SkynetService : MonoBehaviour {

	internal int handle;
	internal Skynet.Reply serving;

	/// <summary>
	/// The name this service is registered under.
	/// </summary>
	public string self_name { get; internal set; }

	/// <summary>
	/// The values answered to the last call or ask of this service, set before it resumes.
	/// </summary>
	protected internal object[] result;

	public int self(){
		return handle;
	}

	public void To<T>(Func<T, IEnumerator> f) where T : SkynetService {
		Skynet.Post(typeof(T).Name, f, null);
	}

	public void To<T>(string name, Func<T, IEnumerator> f) where T : SkynetService {
		Skynet.Post(name, f, null);
	}

	public void To<T>(int addr, Func<T, IEnumerator> f) where T : SkynetService {
		Skynet.Post(addr, f, null);
	}

	protected Skynet.Reply ask<T>(Func<T, IEnumerator> f) where T : SkynetService {
		return Skynet.Post(typeof(T).Name, f, new Skynet.Reply(this, null));
	}

	protected Skynet.Reply call(string name, string method, params object[] args){
		return Skynet.Post<SkynetService>(name, s => Skynet.Invoke(s, method, args), new Skynet.Reply(this, null));
	}

	protected Skynet.Reply call(string method, params object[] args){
		return Skynet.Post<SkynetService>(handle, s => Skynet.Invoke(s, method, args), new Skynet.Reply(this, null));
	}

	public void send(string name, string method, params object[] args){
		Skynet.Post<SkynetService>(name, s => Skynet.Invoke(s, method, args), null);
	}

	public void send(int addr, string method, params object[] args){
		Skynet.Post<SkynetService>(addr, s => Skynet.Invoke(s, method, args), null);
	}

	/// <summary>
	/// Like send, but the answer goes to cb on a later frame.
	/// </summary>
	public void sendcb(string name, string method, Action<object[]> cb){
		Skynet.Post<SkynetService>(name, s => Skynet.Invoke(s, method, new object[0]), new Skynet.Reply(null, cb));
	}

	/// <summary>
	/// Answers the request being handled; nothing happens for a message nobody waits on.
	/// </summary>
	protected void ret(params object[] values){
		if(serving != null) serving.Done(values);
	}

	/// <summary>
	/// Keeps the request being handled open after the handler ends; the returned action answers it.
	/// </summary>
	protected Action response(params object[] values){
		var reply = serving;
		if(reply != null) reply.deferred = true;
		return () => { if(reply != null) reply.Done(values); };
	}

	protected Coroutine fork(IEnumerator co){
		return StartCoroutine(co);
	}
}
