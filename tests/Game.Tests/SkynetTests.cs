/*
 * Exercises the Skynet service bus with Probe services that log to a shared list. Messages wait
 * for the next frame and run in call order. ask waits for a handler that spends game time, and
 * sendcb passes the handler's ret value to a callback. A call to an unregistered name returns an
 * empty result instead of hanging. The demo services' console output is checked too.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SkynetTests
{
	/// <summary>
	/// Static and shared by every test, so each test that reads it clears it after Host.Reset.
	/// </summary>
	static List<string> log = new List<string>();

	class Probe : SkynetService
	{
		/// <summary>
		/// Logs the receiving service's name first, so "b1" means service b ran Note("1").
		/// </summary>
		public IEnumerator Note(string s) { log.Add(self_name + s); yield break; }
		IEnumerator Slow() { yield return new WaitForSeconds(1f); log.Add("slow end"); }
		IEnumerator Answer() { ret(42); yield break; }
		public IEnumerator AskSlow() { yield return ask<Probe>(s => s.Slow()); log.Add("asked"); }
		/// <summary>
		/// An unknown target returns zero values, giving "back 0".
		/// </summary>
		public IEnumerator CallNobody() { yield return call("nobody", "Note", "x"); log.Add("back " + result.Length); }
	}

	static Probe Make(string name)
	{
		var p = new GameObject("probe").AddComponent<Probe>();
		// The sendcb test reaches a service made with a null name under "Probe".
		Skynet.ServiceOf(p, name);
		return p;
	}

	/// <summary>
	/// Each step is 0.1 s of game time, so Steps(10) covers one second.
	/// </summary>
	static void Steps(int n) { for (int i = 0; i < n; i++) Host.Step(0.1f); }

	static string[] Lines(StringWriter w) =>
		w.ToString().Split('\n').Select(l => l.Trim()).Where(l => l != "").ToArray();

	[Fact]
	public void DemoServicesRunAsCommented()
	{
		Host.Reset();
		_.Logging = true; // a release scene built by an earlier test turns the debug log off
		var stdout = Console.Out;
		var w = new StringWriter();
		Console.SetOut(w);
		try
		{
			// fuck1 calls fuck2 from its Awake, before fuck2 has registered.
			var go = new GameObject("demo");
			go.AddComponent<TestService1>();
			go.AddComponent<TestService2>();
			go.AddComponent<TestService3>();
			Steps(40);
			// Expected order: service one starts, service two runs twice with its lines between,
			// then service one ends.
			Assert.Equal(new[] { "fuck start", "fuck2 start", "fuck2 end", "23", "fuck2 start", "fuck2 end", "34", "fuck end" }, Lines(w));
			Skynet.ServiceRef("fuck1").send("fuck3", "fuck");
			Steps(1);
			// "ff" stays the last line for three more steps, and "ss" appears only on the fifth.
			Assert.Equal("ff", Lines(w).Last());
			Steps(3);
			Assert.Equal("ff", Lines(w).Last());
			Steps(1);
			Assert.Equal("ss", Lines(w).Last());
		}
		finally { Console.SetOut(stdout); }
	}

	[Fact]
	public void MessagesRunLaterInCallOrderAcrossServices()
	{
		Host.Reset();
		log.Clear();
		var a = Make("a");
		Make("b");
		a.To<Probe>("b", s => s.Note("1"));
		Skynet.From<Probe>().To<Probe>("a", s => s.Note("2"));
		a.send("b", "Note", "3");
		// Nothing runs at call time; all three run on the next step.
		Assert.Empty(log);
		Steps(1);
		Assert.Equal(new[] { "b1", "a2", "b3" }, log);
	}

	[Fact]
	public void AskWaitsForAHandlerThatNeverReturns()
	{
		Host.Reset();
		log.Clear();
		Make(null).To<Probe>(s => s.AskSlow());
		Steps(5);
		Assert.Empty(log);
		Steps(10);
		// After 0.5 s Slow is still waiting; by 1.5 s it has ended and the asker resumed.
		Assert.Equal(new[] { "slow end", "asked" }, log);
	}

	[Fact]
	public void SendcbReachesItsCallbackLater()
	{
		Host.Reset();
		object got = null;
		Make(null).sendcb("Probe", "Answer", objs => got = objs[0]);
		Assert.Null(got);
		Steps(1);
		Assert.Equal(42, got);
	}

	[Fact]
	public void UnknownTargetDoesNotHangItsCaller()
	{
		Host.Reset();
		log.Clear();
		Make("a").To<Probe>("a", s => s.CallNobody());
		Steps(3);
		Assert.Equal(new[] { "back 0" }, log);
	}
}
