/*
 * Handles a ball entering the goal trigger: OnTrigger keeps only objects tagged Ball_1 or Ball_2,
 * gets the shooter's PlayerService address from the ball's BallManager, hands it to SendGoal and
 * then plays the net animation.
 */
using UnityEngine;
using System.Collections;

public class CheckGoalService : SkynetService
{
	void Awake()
	{
		Skynet.ServiceOf(this);
	}

	public void SendGoal(int addr)
	{
		// The round data goes to the scorer before Goal, followed by the AddGoal and particle
		// messages, in that order.
		Skynet.From<CheckGoalService>().To<PlayerService>(addr, s=>s.SingleRoundData());
		Skynet.From<CheckGoalService>().To<PlayerService>(addr, s=>s.Goal());
		send(addr, "AddGoal");
		send(addr, "OpenBaskeryPartical");
		// Only during the new-player tutorial does the scorer also get TeachJudgeNext.
		if(NewPlayerTeach.Instance.IsInTeach())
		{
			Skynet.From<CheckGoalService>().To<PlayerService>(addr, 
				s => s.TeachJudgeNext());
		}
	}

	public IEnumerator OnTrigger(GameObject Ball)
	{
		if (Ball)
		{
			if (Ball.CompareTag("Ball_1") || Ball.CompareTag("Ball_2"))
			{
				SendGoal(Ball.GetComponent<BallManager>().Player.GetComponent<PlayerService>().self());
				Skynet.From<CheckGoalService>().To<NetAnimService>(s=>s.Play());
				Ball = null;
			}
		}
		yield return null;
	}
}
