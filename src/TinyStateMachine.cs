using System;
using System.Collections.Generic;

/// <summary>
/// A small state machine built with chained Tr(from, trigger, to).On(handler) calls. Fire sets the
/// new state before the handler runs, so a handler may fire the next trigger at once. A trigger with
/// no transition from the current state does nothing. A second registration of the same state and
/// trigger is ignored, so the first transition and its handler stay.
/// </summary>
public class TinyStateMachine<TState, TTrigger>
{
	class Transition
	{
		public TState To;
		public Action On;
	}

	readonly Dictionary<(TState, TTrigger), Transition> transitions = new Dictionary<(TState, TTrigger), Transition>();
	readonly TState initial;
	Transition last;
	Action<TState, TTrigger, TState> any;

	public TState State { get; private set; }

	public TinyStateMachine(TState initial)
	{
		this.initial = initial;
		State = initial;
	}

	public TinyStateMachine<TState, TTrigger> Tr(TState from, TTrigger trigger, TState to)
	{
		last = new Transition { To = to };
		if (!transitions.ContainsKey((from, trigger)))
			transitions[(from, trigger)] = last;
		return this;
	}

	/// <summary>
	/// The handler of the transition added last.
	/// </summary>
	public TinyStateMachine<TState, TTrigger> On(Action handler)
	{
		last.On = handler;
		return this;
	}

	/// <summary>
	/// Runs on every transition with (from, trigger, to), before its handler.
	/// </summary>
	public void OnAny(Action<TState, TTrigger, TState> handler)
	{
		any = handler;
	}

	public void Fire(TTrigger trigger)
	{
		Transition t;
		if (!transitions.TryGetValue((State, trigger), out t))
			return;
		TState from = State;
		State = t.To;
		if (any != null)
			any(from, trigger, t.To);
		if (t.On != null)
			t.On();
	}

	public void Reset()
	{
		State = initial;
	}
}
