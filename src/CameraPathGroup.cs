/*
 * Moves a Walker along an iTween path built from this object's descendants, forward or backward,
 * by one step per FixedUpdate. Handle turns the child transforms into nodes. Play and BackWardPlay
 * place the Walker at one end and start stepping the shared t, and each step maps t through
 * TimeLine to a path position. Optional turning toward a target, or a spin between the first and
 * last points' rotations, runs alongside, and the stored callback fires once at the end.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class CameraPathGroup : MonoBehaviour {

	public string PathName;									//名字
	public AnimationCurve TimeLine;							//Walker移動的Curve
	public AnimationCurve TimeRotation;						//Walker旋轉的Curve
	public GameObject Walker;								//搬運工
	public iTweenPath itp;									//Path的XYZ
	public float time;										//移動時間
	public float rat = 1f;									//移動速度
	public float lookTime;									//極對旋轉時間
	public GameObject target;								//目標
	public List<GameObject> points;							//Path名單
	public bool orienttoPath;								//是否可以在Path中bending
	public iTween.LoopType loopType;						//Path的種類
	bool playing;											//正播放
	bool inited;										//告訴iTween已經開始了
	public Vector3[] Paths;									//exclude自己的點
	public float t;											//Position在Path的時間位置
	bool backwardplay;										//是否向後播放
	Vector3 disRot = new Vector3();							//從起始点到结束点的旋轉差
	System.Action SetMove;									//播放結束的callback
	public bool HaveRotationSpin = false;					//是否旋轉
	public bool IsFollowTarget = false;						//是否看著Target
	Quaternion StartRotation;								//起始点的Rotation
	Quaternion EndRotation;									//结束点的Rotation
	public Vector3 InitEuler = new Vector3();				//初始值
	public Vector3 InitLocalPos = new Vector3();			//初始值

	void Start ()
	{
		InitLocalPos = transform.localPosition;
		Reset ();
	}

	void FixedUpdate ()
	{
		if (playing) {
			// Each step adds 0.016/time, so a time of 2 takes 125 steps from 0 to 1; at the end, t
			// is pinned to 1, playback stops and the callback runs once.
			t = t + 0.016f / time;

			if (t > 1f) {
				t = 1f;
				playing = false;
				if (SetMove != null)
					SetMove ();
			}else if (t < 0f)
				t = 0f;

			// The curve output is clamped to 0..1, so PutOnPath stays between the path ends.
			float tmp = TimeLine.Evaluate (t);

			if (tmp > 1f)
				tmp = 1f;
			else if (tmp < 0f)
				tmp = 0f;
		
			iTween.PutOnPath (Walker, Paths, tmp);	
			
			// Turning toward the target reads TimeRotation at raw t, while the spin reads it at
			// the curve-shaped tmp; only forward play turns toward the target.
			if(IsFollowTarget)
			lookAt (TimeRotation.Evaluate (t));
			if(HaveRotationSpin)
			CameraSpin (StartRotation, EndRotation, TimeRotation.Evaluate (tmp));
		}

		if (backwardplay) {
			t = t - 0.016f / time;
			
			if (t < 0f) {
				t = 0f;
				backwardplay = false;
				if (SetMove != null)
					SetMove ();
				}else if (t > 1f)
				t = 1f;
			
			float tmp = TimeLine.Evaluate (t);
			if (tmp < 0f)
				tmp = 0f;
			else if (tmp > 1f)
				tmp = 1f;
			
			iTween.PutOnPath (Walker, Paths, tmp);	
			
			if(HaveRotationSpin)
			CameraSpin (StartRotation, EndRotation, TimeRotation.Evaluate (tmp));
		}
	}

	public void Play ()
	{
		Play (null);
	}
	
	public void Play (System.Action ac)
	{
		// A second Play while either direction is running is ignored and keeps the first callback.
		if (playing || backwardplay)
			return;
		
		// Points and nodes are rebuilt from the current children before the Walker jumps to the
		// first node.
		Handle ();
		
		if (Walker)
		Walker.transform.position = itp.nodes [0];
		
		if (Walker)
		Walker.transform.eulerAngles = points [0].transform.eulerAngles;
		
		// Play does not reset t, so after Pause it resumes where it stopped, and after finishing
		// it ends again on the next step unless Reset ran first.
		SetMove = ac;
		
		if (HaveRotationSpin) {
			StartRotation = points [0].transform.rotation;
			EndRotation = points [points.Count - 1].transform.rotation;
			disRot = points[points.Count - 1].transform.eulerAngles - points[0].transform.eulerAngles;
		}		
		
		playing = true;
		
		if(!inited)
		iTween.Init (Walker);
		inited = true;
	}

	public void BackWardPlay()
	{
		BackWardPlay (null);
	}
	
	public void BackWardPlay (System.Action ac)
	{
		if (backwardplay || playing) 
			return;
		
		// There is no Handle call here, so the points and nodes from the last Handle, Reset or
		// Play are used.
		if (Walker)
		Walker.transform.position = itp.nodes [itp.nodeCount - 1];
		
		if (Walker)
		Walker.transform.eulerAngles = points [points.Count - 1].transform.eulerAngles;
		
		SetMove = ac;
		
		if (HaveRotationSpin) {
			StartRotation = points [0].transform.rotation;
			EndRotation = points [points.Count - 1].transform.rotation;
			disRot = points[points.Count - 1].transform.eulerAngles - points[0].transform.eulerAngles;
		}
		
		backwardplay = true;
		
		if(!inited)
		iTween.Init (Walker);
		inited = true;
	}

	public void Pause ()
	{
		// Only forward playback stops; a running backward play continues.
		playing = false;
	}

	public void Reset ()
	{
		t = 0;
		playing = false;

		Handle ();

		if (Walker)
			Walker.transform.eulerAngles = gameObject.transform.eulerAngles + InitEuler;
		
		iTween.PutOnPath (Walker, Paths, 0f);
	}

	public void Handle ()
	{
		// GetComponentsInChildren includes this object, so it is filtered out; grandchildren count
		// too, in hierarchy order.
		points = gameObject.transform.GetComponentsInChildren<Transform> ()
			.Where<Transform> (e => e.gameObject != gameObject)
			.Select<Transform, GameObject> (e => e.gameObject).ToList ();
		
		itp.nodeCount = points.Count ();
		
		itp.nodes = 
			points.Select<GameObject, Vector3> (e => e.transform.position).ToList ();
		
		itp.pathName = PathName;
		
		Paths = itp.nodes.ToArray ();
		
	}

	public void ResetPath ()
	{

		Handle ();

		if (Walker)
			Walker.transform.eulerAngles = gameObject.transform.eulerAngles;
	}

	public void EditorMoveWalker (float t)
	{
		iTween.PutOnPath (Walker, itp.nodes.ToArray (), t);
		
		if(IsFollowTarget)
		lookAt (TimeRotation.Evaluate (t));
	}

	void lookAt (float t)
	{
		if (!Walker || !target)
			return;
		
		// The full look rotation is computed, then blended from the current one: t of 0 keeps it,
		// and 1 faces the target.
		Quaternion sp = Walker.transform.rotation;
		Walker.transform.LookAt (target.transform);
		
		Quaternion ep = Walker.transform.rotation;
		Walker.transform.rotation = Quaternion.Lerp (sp, ep, t);
		
	}
	
	public void CameraSpin(Quaternion BeginRot, Quaternion EndRot, float t)
	{
		
		// Each angle difference is wrapped into -180..180 so the spin takes the short way, e.g.
		// 350 minus 10 gives 340, stored as -20; the wrapped value stays in disRot.
		if (disRot.x > 180) {
			disRot.x -= 360;
		} else if (disRot.x < -180) {
			disRot.x += 360;
		}
		if (disRot.y > 180) {
			disRot.y -= 360;
		} else if (disRot.y < -180) {
			disRot.y += 360;
		}
		if (disRot.z > 180) {
			disRot.z -= 360;
		} else if (disRot.z < -180) {
			disRot.z += 360;
		}

		Walker.transform.rotation = Quaternion.Euler(disRot * t) * BeginRot  ;


	}
	
}
