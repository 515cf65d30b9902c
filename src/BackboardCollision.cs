/*
 * Notifies the board service of backboard collisions; trigger entries do nothing.
 */
using UnityEngine;

public class BackboardCollision : InfoComponent {

	public override void OnDCollisionEnter (DBody body)
	{		
		Skynet.From<FrameService> ().To<BoardService> (s => s.Board ());
	}
	
	public override void OnDTriggerEnter (DBody body)
	{

	}
}
