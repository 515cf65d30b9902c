/*
 * Moves a transform sideways along curves set in the inspector. Play maps an animation name to one
 * of eight curves. Each play method sets tr.localPosition to init plus move times the curve value
 * at progress, along tr.right or its opposite. The caller passes progress on every call, and
 * nothing here advances it.
 */
using UnityEngine;

public class PlayerMoveManager2 : MonoBehaviour {


	//攻击
	public AnimationCurve AttackLeft;
	public AnimationCurve AttackRight;
	//防守
	public AnimationCurve GuardLeft;
	public AnimationCurve GuardRight;
	//出局
	public AnimationCurve PostUpLeft;
	public AnimationCurve PostUpRight;
	//归位
	public AnimationCurve PostUpReturnLeft;
	public AnimationCurve PostUpReturnRight;

	public static PlayerMoveManager2 Instance;

	public float move = 0.7f;
	
	void Awake(){
		Instance = this;
	}


	public void Play(Vector3 init,string anim,float progress,Transform tr){
		// Names not listed leave tr untouched. The turnR_return name uses PostUpReturnLeft, and
		// the turnL_return name uses PostUpReturnRight.
		switch(anim){
		case "attack_left_move":
			playAttackLeft(init,progress,tr);
			break;
		case "attack_right_move":
			playAttackRight(init,progress,tr);
			break;
		case "guard_left_move":
			playGuardLeft(init,progress,tr);
			break;
		case "guard_right_move":
			playGuardRight(init,progress,tr);
			break;
		case "postup_turnL_move":
			playPostUpLeft(init,progress,tr);
			break;
		case "postup_turnR_move":
			playPostUpRight(init,progress,tr);
			break;
		case "postup_turnR_return_move":
			playPostUpReturnLeft(init,progress,tr);
			break;
		case "postup_turnL_return_move":
			playPostUpReturnRight(init,progress,tr);
			break;
		}
	}
	public void playAttackLeft(Vector3 init,float progress,Transform tr){
		// With move at 0.7 and a curve value of 1, tr ends 0.7 units along -tr.right from init.
		// Left methods use -tr.right, except PostUpReturnLeft, which uses +tr.right.
		tr.localPosition = init + move * AttackLeft.Evaluate(progress) * -tr.right; 
	}

	public void playAttackRight(Vector3 init,float progress,Transform tr){
		tr.localPosition = init + move * AttackRight.Evaluate(progress) * tr.right;
	}

	public void playGuardLeft(Vector3 init,float progress,Transform tr){
		tr.localPosition = init + move * GuardLeft.Evaluate(progress) * -tr.right;
	}

	public void playGuardRight(Vector3 init,float progress,Transform tr){
		tr.localPosition = init + move * GuardRight.Evaluate(progress) * tr.right;
	}

	public void playPostUpLeft(Vector3 init,float progress,Transform tr){
		tr.localPosition = init + move * PostUpLeft.Evaluate(progress) * -tr.right;
	}

	public void playPostUpRight(Vector3 init,float progress,Transform tr){
		tr.localPosition = init + move * PostUpRight.Evaluate(progress) * tr.right;
	}
	
	public void playPostUpReturnLeft(Vector3 init,float progress,Transform tr){
		tr.localPosition = init + move * PostUpReturnLeft.Evaluate(progress) * tr.right;
	}
	
	public void playPostUpReturnRight(Vector3 init,float progress,Transform tr){
		tr.localPosition = init + move * PostUpReturnRight.Evaluate(progress) * -tr.right;
	}
}
