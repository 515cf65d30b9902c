/*
 * Drives the main camera through a set of inspector-assigned path groups. Most coroutines first
 * call ResetAll, then reset and play one group, some only after a delay counted frame by frame.
 * Left and Right slide and yaw the camera along curve over t seconds, then move
 * MainPlayerAttackerPath to the camera's new spot. The post-up coroutines raise PostupMain or
 * PostUpRemote, and the matching reset coroutines lower them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainCameraService : SkynetService
{
	//左右攻击时相机的镜头动画
	public AnimationCurve curve;
	public float offset;	//镜头偏移量
	public float d;		//镜头旋转量
	public float t;		//动画时间

	public  CameraPathGroup MainPlayer2Path;
	public  CameraPathGroup MainPlayer3Path;

	public  CameraPathGroup RemotePlayerPath;

	public CameraPathGroup BasketryPath;

	public  CameraPathGroup GameEndPath;

	public CameraPathGroup MainPlayerAttackerPath;
	public CameraPathGroup MainPlayerDefenderPath;

	public CameraPathGroup MainPlayerPostupAttackerPath;

	public CameraPathGroup RemotePlayerPostupPath;

	/// <summary>
	/// Set true when MainPlayerPostupAttackerPath starts; CameraResetToMainPlayerPostupAttackerPath
	/// sets it back to false.
	/// </summary>
	public bool PostupMain = false;
	/// <summary>
	/// Raised when RemotePlayerPostupPath starts and lowered by
	/// CameraResetToMainPlayerPostupDefenderPath.
	/// </summary>
	public bool PostUpRemote = false;

	public GameObject Main_DunkPoint;
	public GameObject Remote_DunkPoint;

	void Awake() 
	{
		Skynet.ServiceOf(this, null);
	}

	/// <summary>
	/// Calls Reset on all nine groups in turn, so every group field must be assigned or the first
	/// null one throws before the rest are reset.
	/// </summary>
	public void ResetAll()
	{
		MainPlayer2Path.Reset();
		MainPlayer3Path.Reset();
		RemotePlayerPath.Reset();
		BasketryPath.Reset();
		GameEndPath.Reset();
		MainPlayerAttackerPath.Reset();
		MainPlayerDefenderPath.Reset();
		MainPlayerPostupAttackerPath.Reset();
		RemotePlayerPostupPath.Reset();
	}

	/// <summary>
	/// Unlike most coroutines here this skips ResetAll, so the other groups keep their current
	/// state.
	/// </summary>
	public IEnumerator PlayMainPlayer2Path()
	{
		MainPlayer2Path.Reset();
		MainPlayer2Path.Play();
		yield return null;
	}

	public IEnumerator PlayMainPlayer3Path()
	{
		MainPlayer3Path.Reset ();
		MainPlayer3Path.Play ();
		yield return null;
	}

	/// <summary>
	/// Waits until the summed Time.deltaTime exceeds time, one frame per pass; at 60 fps a time of
	/// 0.5 takes about 31 frames. With Time.timeScale at 0 the sum never grows.
	/// </summary>
	public IEnumerator PlayRemotePlayerShootFollow(float time)
	{
		float sum = 0;
		while(true) 
		{
			sum += Time.deltaTime;
			if(sum > time)
				break;
			yield return 0;
		}
		ResetAll ();
		RemotePlayerPath.Reset ();
		RemotePlayerPath.Play ();
		yield return null;
	}

	public IEnumerator PlayMainPlayerAttackerPath(float time)
	{
		float sum = 0;
		while(true) 
		{
			sum += Time.deltaTime;
			if(sum > time)
				break;
			yield return 0;
		}
		// The group is moved to the camera's current world position, such as where Left or Right
		// left it, before ResetAll and Play run.
		MainPlayerAttackerPath.transform.position = transform.position;
		ResetAll ();
		MainPlayerAttackerPath.Reset ();
		MainPlayerAttackerPath.Play ();
		yield return null;
	}

	public IEnumerator PlayMainPlayerDefenderPath()
	{
		ResetAll ();
		MainPlayerDefenderPath.Reset ();
		MainPlayerDefenderPath.Play ();
		yield return null;
	}	

	public IEnumerator PlayRemotePlayerPostupShootFollow(float time)
	{
		float sum = 0;
		while(true) 
		{
			sum += Time.deltaTime;
			if(sum > time)
				break;
			yield return 0;
		}
		ResetAll ();
		RemotePlayerPostupPath.Reset ();
		RemotePlayerPostupPath.Play ();
		PostUpRemote = true;
		yield return null;
	}

	public IEnumerator PlayMainPlayerPostupAttackerPath(float time)
	{
		float sum = 0;
		while(true) 
		{
			sum += Time.deltaTime;
			if(sum > time)
				break;
			yield return 0;
		}

		MainPlayerPostupAttackerPath.transform.position = transform.position;
		ResetAll ();
		MainPlayerPostupAttackerPath.Reset ();
		MainPlayerPostupAttackerPath.Play ();
		PostupMain = true;

		yield return null;
	}

	public IEnumerator CameraResetToMainPlayer2Path()
	{
		ResetAll ();
		MainPlayer2Path.Reset ();
		yield return null;
	}

	public IEnumerator CameraResetToRemotePlayerPath()
	{
		ResetAll ();
		RemotePlayerPath.Reset ();
		yield return null;
	}

	public IEnumerator CameraResetToMainPlayer3Path()
	{
		ResetAll ();
		MainPlayer3Path.Reset ();
		yield return null;
	}

	public IEnumerator CameraResetToMainPlayerDefenderPath()
	{
		ResetAll ();
		MainPlayerDefenderPath.Reset ();
		yield return null;
	}

	public IEnumerator CameraResetToMainPlayerAttackerPath()
	{
		ResetAll ();
		// Restores the stored local position, undoing the world-position copy made by Left, Right
		// or PlayMainPlayerAttackerPath.
		MainPlayerAttackerPath.transform.localPosition = MainPlayerAttackerPath.InitLocalPos;
		MainPlayerAttackerPath.Reset ();
		yield return null;
	}

	public IEnumerator CameraResetToMainPlayerPostupAttackerPath()
	{
		ResetAll ();
		MainPlayerPostupAttackerPath.transform.localPosition = MainPlayerPostupAttackerPath.InitLocalPos;
		MainPlayerPostupAttackerPath.Reset ();
		PostupMain = false;
		yield return null;
	}

	public IEnumerator CameraResetToMainPlayerPostupDefenderPath()
	{
		ResetAll ();
		MainPlayerDefenderPath.Reset();
		PostUpRemote = false;
		yield return null;
	}

	/// <summary>
	/// IsMain picks Main_DunkPoint or Remote_DunkPoint; zeroing local position and rotation gives
	/// the camera exactly that point's world pose.
	/// </summary>
	public IEnumerator CameraResetToDunkPath(bool IsMain)
	{
		ResetAll ();
		if (IsMain)	
		{
			transform.parent = Main_DunkPoint.gameObject.transform;
		}
		else
		{
			transform.parent = Remote_DunkPoint.gameObject.transform;
		}
		transform.localPosition = Vector3.zero;
		transform.localEulerAngles = Vector3.zero;
		yield return null;
	}

	/// <summary>
	/// Plays BasketryPath and GameEndPath together; ChangeToMainCamera resets only these two.
	/// </summary>
	public IEnumerator ChangeToShowCamera()
	{
		ResetAll ();
		BasketryPath.Play ();			//展示镜头
		GameEndPath.Play ();
		yield return null;
	}

	public IEnumerator ChangeToMainCamera()
	{
		BasketryPath.Reset ();
		GameEndPath.Reset ();
		yield return null;
	}
	/// <summary>
	/// tt climbs by Time.deltaTime/t each frame and curve maps it to the blend ttt, which both
	/// Lerps clamp to 0..1. With t 0.5 at 60 fps it ends after about 31 frames. If t is 0 or less
	/// the loop is skipped and the end pose is set at once.
	/// </summary>
	public IEnumerator Left()
	{	
		_.Log("MainCameraService Attack_Left");
		float tt = 0;		
		Vector3 init = transform.position;
		Quaternion q = transform.rotation;
		while(tt <= 1 && t > 0)
		{
			float ttt = curve.Evaluate(tt);
			// transform.right is read each frame from the already-rotated camera, so the slide
			// direction follows the growing yaw.
			transform.position = Vector3.Lerp(init,init-transform.right * offset,ttt);
			transform.rotation = Quaternion.Lerp(q,Quaternion.Euler(q.eulerAngles + new Vector3(0,d,0)),ttt);
			tt += Time.deltaTime/t;
			yield return 0;
		}
		// Snaps to the exact end pose, since the last pass can stop with ttt short of 1.
		transform.position = Vector3.Lerp(init,init-transform.right * offset,1);
		transform.rotation = Quaternion.Lerp(q,Quaternion.Euler(q.eulerAngles + new Vector3(0,d,0)),1);
		MainPlayerAttackerPath.transform.position = transform.position;
		yield return 0;
	}	
	
	/// <summary>
	/// Mirror of Left: slides offset units right and subtracts d degrees of yaw, with the same
	/// timing and end snap.
	/// </summary>
	public IEnumerator Right()
	{
		_.Log("MainCameraService Attack_Right");
		float tt = 0;
		
		Vector3 init = transform.position;
		Quaternion q = transform.rotation;
		while(tt <= 1 && t > 0)
		{			
			float ttt = curve.Evaluate(tt);
			transform.position = Vector3.Lerp(init,init + transform.right * offset,ttt);
			transform.rotation = Quaternion.Lerp(q,Quaternion.Euler(q.eulerAngles + new Vector3(0,-d,0)),ttt);
			tt += Time.deltaTime/t;
			yield return 0;
		}
		transform.position = Vector3.Lerp(init,init + transform.right * offset,1);
		transform.rotation = Quaternion.Lerp(q,Quaternion.Euler(q.eulerAngles + new Vector3(0,-d,0)),1);
		MainPlayerAttackerPath.transform.position = transform.position;
		yield return 0;
	}	

	public IEnumerator _ResetAll()
	{
		ResetAll ();
		yield return null;
	}


	public IEnumerator InitLook()
	{
		// Fixed pose relative to the parent: 3.2 up, 7.46 along local z, pitched 8 degrees about
		// x.
		transform.localPosition = new Vector3(0,3.2f,7.46f);
		transform.localEulerAngles = new Vector3(8,0, 0);
		yield return null;
	}
}
