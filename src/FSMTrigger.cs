using System.Collections.Generic;

/// <summary>
/// Base of the players' state machines (Gladiatus, Trainer, Shooter). Each Exec is one logic tick:
/// events queued with SendEventDelay fire through FSM once their count of ticks has passed, before
/// the tick's command runs. Reset drops the queued events.
/// </summary>
public abstract class FSMTrigger
{
	class Delayed
	{
		public PlayerActionEvent e;
		public int ticks;
	}

	List<Delayed> delayed = new List<Delayed>();

	public void Exec(Command cmd)
	{
		List<Delayed> due = delayed.FindAll(d => --d.ticks <= 0);
		delayed.RemoveAll(d => d.ticks <= 0);
		foreach (Delayed d in due)
		{
			FSM(d.e);
		}
		onExec(cmd);
	}

	public void LocalExec(Command cmd)
	{
		OnLocalExec(cmd);
	}

	public void Reset()
	{
		delayed.Clear();
		onReset();
	}

	/// <summary>
	/// Fires e after the given number of ticks: with 1 it fires at the start of the next Exec.
	/// </summary>
	protected void SendEventDelay(PlayerActionEvent e, int ticks)
	{
		delayed.Add(new Delayed { e = e, ticks = ticks });
	}

	protected abstract void onExec(Command cmd);

	public abstract void OnLocalExec(Command cmd);

	protected abstract void onReset();

	public abstract PlayerChar GetPlayerChar();

	public abstract string who();

	public abstract void _Update();

	public abstract void FSM(PlayerActionEvent e);

	public abstract PlayerActionState GetActiveState();

	public abstract PlayerStandState GetStandState();
}
