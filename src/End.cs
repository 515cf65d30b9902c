/*
 * Shows the end-of-match score. SetGoalValue copies the main and remote players' scores from the
 * "OG" context agent and picks the win, draw or lose text. The shining image lights only on a win,
 * and LateUpdate spins it while the view is enabled.
 */
using UnityEngine;

public class End : View {
	public static End Current;
	public UReact._int Player1Goal;
	public UReact._int Player2Goal;
	public Image Shining;
	public UReact._string GameResult;
	private bool EndShine=false;
	public End(){}
	public override void Initialize(){
		base.Initialize ();
		Current = this;
		// Both goals start equal until SetGoalValue is called.
		Player1Goal.Value = 12;
		Player2Goal.Value = 12;
		Shining.Deactivate ();
	}
	public override void OnViewEnabled(){
		base.OnViewEnabled ();
		EndShine = true;
	}
	public override void OnViewDisabled(){
		base.OnViewDisabled ();
		EndShine = false;
	}
	public override void LateUpdate(){
		base.LateUpdate ();
		if (EndShine) {
			Vector3 tmp=Shining.transform.localEulerAngles;
		 	// Rotates the image about z by 10 degrees per second of frame time.
		 	tmp.z=tmp.z+Time.deltaTime*10;
			Shining.transform.localEulerAngles=tmp;
		}
	}
	public void SetGoalValue(){
		Player1Goal.Value = MainLoopManager.Instance.GetAgent<OGContext> ("OG").MainPlayer.Score;
		Player2Goal.Value = MainLoopManager.Instance.GetAgent<OGContext> ("OG").RemotePlayer.Score;
		// Player 1 holds the main player's score and Player 2 the remote player's score.
		if((int)Player1Goal>(int)Player2Goal){
			GameResult.Value="YOU WIN!";
			Shining.Activate ();
				}else if((int)Player1Goal==(int)Player2Goal){
			GameResult.Value="DRAW GAME";
			Shining.Deactivate();
		}else{
			GameResult.Value="YOU LOSE";
			Shining.Deactivate();
		}
	}
}
