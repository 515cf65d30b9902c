// Part of the stand-in for the Unity engine: coroutines and what they yield.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public abstract class CustomYieldInstruction
	{
		public abstract bool keepWaiting { get; }
	}

	/// <summary>A running routine: nested IEnumerators are a stack; it waits on what its top last yielded.
	/// One waiting on another goes on as soon as that ends, in the same frame, as in Unity.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		int resumeFrame;
		float resumeTime;
		Coroutine awaited;
		readonly List<Coroutine> waiters = new List<Coroutine>();
		CustomYieldInstruction custom;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		internal bool Ready
		{
			get
			{
				return Time.frameCount >= resumeFrame && Time.time >= resumeTime
					&& (awaited == null || awaited.done) && (custom == null || !custom.keepWaiting);
			}
		}

		/// <summary>Runs until the next yield that waits.</summary>
		internal void Advance()
		{
			while (!done)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); more = false; stack.Clear(); }
				if (!more)
				{
					if (stack.Count > 0) stack.Pop();
					if (stack.Count == 0) { done = true; owner.coroutines.Remove(this); Resume(); }
					continue;
				}
				object y = top.Current;
				awaited = y as Coroutine;
				if (awaited != null && !awaited.done) awaited.waiters.Add(this);
				custom = y as CustomYieldInstruction;
				resumeTime = y is WaitForSeconds w ? Time.time + w.seconds : 0;
				resumeFrame = Time.frameCount + 1;
				if (awaited != null || custom != null) resumeFrame = 0;
				if (y is IEnumerator inner && custom == null) { stack.Push(inner); continue; }
				return;
			}
		}

		void Resume()
		{
			foreach (Coroutine w in waiters.ToArray())
				if (!w.done && w.Ready && w.owner.gameObject.activeInHierarchy) w.Advance();
			waiters.Clear();
		}
	}
}
