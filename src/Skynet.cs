using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The service registry and message queue. Services register by name and handle; every message goes
/// into one FIFO in call order and is delivered on a later frame, each as its own coroutine on its
/// target. A target is looked up at delivery; an unknown one is dropped, and whoever waits on it gets
/// empty values.
/// </summary>
public static class Skynet {

	/// <summary>
	/// The reply to a call, ask or sendcb. Yield it to wait until the handler answers or ends.
	/// </summary>
	public class Reply : CustomYieldInstruction {
		SkynetService caller;
		Action<object[]> cb;
		bool done;
		internal bool deferred;

		internal Reply(SkynetService caller, Action<object[]> cb){
			this.caller = caller;
			this.cb = cb;
		}

		public override bool keepWaiting { get { return !done; } }

		/// <summary>
		/// Only the first answer counts; it fills the caller's result or goes to the callback.
		/// </summary>
		internal void Done(object[] values){
			if(done) return;
			done = true;
			if(caller != null) caller.result = values;
			if(cb != null) cb(values);
		}
	}

	/// <summary>
	/// Drains the queue each frame and runs timeouts and forks.
	/// </summary>
	class Runner : SkynetService {
		void Update(){
			// Messages posted while draining wait for the next frame, so two services can't ping-pong forever.
			for(int n = queue.Count; n > 0; n--)
				queue.Dequeue()();
		}
	}

	static Runner runner;
	static Dictionary<object, SkynetService> book = new Dictionary<object, SkynetService>();
	static Queue<Action> queue = new Queue<Action>();
	static int lastHandle;
	static readonly object[] none = new object[0];

	/// <summary>
	/// The runner, made on first use and again after every object was destroyed.
	/// </summary>
	static Runner Run(){
		if(runner == null){
			// A new runner means every earlier object is gone, so the old names and messages go too.
			book.Clear();
			queue.Clear();
			var go = new GameObject("Skynet");
			UnityEngine.Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<Runner>();
		}
		return runner;
	}

	/// <summary>
	/// Registers s under name, or its class name when name is null, and returns its handle.
	/// </summary>
	public static int ServiceOf(SkynetService s, string name = null){
		Run();
		s.self_name = name ?? s.GetType().Name;
		s.handle = ++lastHandle;
		book[s.self_name] = s;
		book[s.handle] = s;
		return s.handle;
	}

	static SkynetService Find(object to){
		SkynetService s;
		book.TryGetValue(to, out s);
		return s == null ? null : s;
	}

	public static SkynetService ServiceRef(string name){
		return Find(name);
	}

	public static T ServiceRef<T>(string name = null) where T : SkynetService {
		return Find(name ?? typeof(T).Name) as T;
	}

	/// <summary>
	/// The nominal sender of a message; the runner stands in when T isn't there.
	/// </summary>
	public static SkynetService From<T>() where T : SkynetService {
		return (SkynetService)ServiceRef<T>() ?? Run();
	}

	public static void Timeout(float sec, Action f){
		Run().StartCoroutine(Delay(sec, f));
	}

	/// <summary>
	/// Like Timeout, but the returned action cancels it.
	/// </summary>
	public static Action CancelableTimeout(float sec, Action f){
		bool canceled = false;
		Timeout(sec, () => { if(!canceled) f(); });
		return () => canceled = true;
	}

	public static Coroutine Fork(IEnumerator co){
		return Run().StartCoroutine(co);
	}

	static IEnumerator Delay(float sec, Action f){
		yield return new WaitForSeconds(sec);
		f();
	}

	/// <summary>
	/// Queues f for the service at to (a name or a handle); reply, if any, is returned.
	/// </summary>
	internal static Reply Post<T>(object to, Func<T, IEnumerator> f, Reply reply) where T : SkynetService {
		Run();
		queue.Enqueue(() => {
			var s = Find(to) as T;
			if(s == null){
				Debug.LogWarning("Skynet: no service " + to);
				if(reply != null) reply.Done(none);
				return;
			}
			s.StartCoroutine(Serve(s, f, reply));
		});
		return reply;
	}

	/// <summary>
	/// Runs a handler step by step with its request current, so ret and response answer it. A handler
	/// that ends without either answers empty; one that throws is logged and ends.
	/// </summary>
	static IEnumerator Serve<T>(T s, Func<T, IEnumerator> f, Reply reply) where T : SkynetService {
		IEnumerator e = null;
		bool more = true;
		while(more){
			var outer = s.serving;
			s.serving = reply;
			try{
				if(e == null) e = f(s);
				more = e != null && e.MoveNext();
			}catch(Exception x){
				Debug.LogError(x);
				more = false;
			}
			s.serving = outer;
			if(more) yield return e.Current;
		}
		if(reply != null && !reply.deferred) reply.Done(none);
	}

	/// <summary>
	/// Calls an instance method by name, public or not, with as many parameters as args.
	/// </summary>
	internal static IEnumerator Invoke(SkynetService s, string method, object[] args){
		foreach(var m in s.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			if(m.Name == method && m.GetParameters().Length == args.Length)
				return m.Invoke(s, args) as IEnumerator;
		Debug.LogWarning("Skynet: no method " + method + " on " + s.self_name);
		return null;
	}
}
