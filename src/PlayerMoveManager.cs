/*
 * Plays movement clips on empty helper objects and copies each helper's animated x offset onto a
 * real transform. Load creates one helper per "_move" clip from RoleAnims for both MainPlayer and
 * RemotePlayer, and two helpers for attack and guard clips so these can overlap. Play starts
 * waitForAnimation, which moves the transform each frame, then snaps it to a target and calls
 * back. Stop and StopCurrentAnim end moves early.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq;
using System.Collections.Generic;
public class PlayerMoveManager : MonoBehaviour {


	public static PlayerMoveManager Instance;

	void Awake(){
		Instance = this;
	}
	 /// <summary>
	 /// Name of the clip most recently started, shared by both roles. Stop relies on it, and it is
	 /// cleared whenever any move finishes.
	 /// </summary>
	 string current_name;
	public void Load(){
		List<AnimationClip> clips = Resources.LoadAll("RoleAnims",typeof(AnimationClip)).Cast<AnimationClip>().
			Where(e=>e.name.Contains("_move")).ToList();

		// Every descendant except this object is destroyed first, so repeated Load calls rebuild
		// the helpers instead of adding more.
		transform.gameObject.transform.GetComponentsInChildren<Transform>().ToList().ForEach(e=>{
			if(e != gameObject.transform)
				GameObject.DestroyImmediate(e.gameObject);});

		// Helper names are role_clip, with _1 and _2 suffixes for attack and guard clips.
		// waitForAnimation and Stop look helpers up by these exact names.
		foreach(var i in clips){
			if(i.name.Contains("attack") || i.name.Contains("guard")){
				GameObject go1 = new GameObject();
				go1.name = "MainPlayer_" + i.name + "_1";
				go1.transform.parent = gameObject.transform;
				go1.transform.localPosition = Vector3.zero;
				go1.transform.localEulerAngles = Vector3.zero;
				go1.transform.localScale = Vector3.one;
				go1.AddComponent<Animation>();
				go1.animation.AddClip(i,i.name);

				GameObject go2 = new GameObject();
				go2.name = "MainPlayer_" + i.name + "_2";
				go2.transform.parent = gameObject.transform;
				go2.transform.localPosition = Vector3.zero;
				go2.transform.localEulerAngles = Vector3.zero;
				go2.transform.localScale = Vector3.one;
				go2.AddComponent<Animation>();
				go2.animation.AddClip(i,i.name);
			}else{
				GameObject go = new GameObject();
				go.name = "MainPlayer_" + i.name;
				go.transform.parent = gameObject.transform;
				go.transform.localPosition = Vector3.zero;
				go.transform.localEulerAngles = Vector3.zero;
				go.transform.localScale = Vector3.one;
				go.AddComponent<Animation>();
				go.animation.AddClip(i,i.name);
			}
		}

		foreach(var i in clips){
			if(i.name.Contains("attack") || i.name.Contains("guard")){
				GameObject go1 = new GameObject();
				go1.name = "RemotePlayer_" + i.name + "_1";
				go1.transform.parent = gameObject.transform;
				go1.transform.localPosition = Vector3.zero;
				go1.transform.localEulerAngles = Vector3.zero;
				go1.transform.localScale = Vector3.one;
				go1.AddComponent<Animation>();
				go1.animation.AddClip(i,i.name);

				GameObject go2 = new GameObject();
				go2.name = "RemotePlayer_" + i.name + "_2";
				go2.transform.parent = gameObject.transform;
				go2.transform.localPosition = Vector3.zero;
				go2.transform.localEulerAngles = Vector3.zero;
				go2.transform.localScale = Vector3.one;
				go2.AddComponent<Animation>();
				go2.animation.AddClip(i,i.name);
			}else{
				GameObject go1 = new GameObject();
				go1.name = "RemotePlayer_" + i.name;
				go1.transform.parent = gameObject.transform;
				go1.transform.localPosition = Vector3.zero;
				go1.transform.localEulerAngles = Vector3.zero;
				go1.transform.localScale = Vector3.one;
				go1.AddComponent<Animation>();
				go1.animation.AddClip(i,i.name);
			}
		}
	}

	int stopCount;
	/// <summary>
	/// Ends every move started before this call on its next frame, also when the next move starts
	/// in the same frame.
	/// </summary>
	public void StopCurrentAnim(){
		stopCount++;
	}
	//role mainplayer or remoteplayer
	//name clipname
	public void Play(string role,string clipName,Vector3 target,Transform tr,Action cb = null,Func<float> speed = null,bool positive = false,float timeUp = 0){
		StartCoroutine(waitForAnimation(role,clipName,target,tr,cb,speed,positive,timeUp));
	}

	/// <summary>
	/// Stops only the clip named in current_name for this role, or both helpers for attack and
	/// guard clips. The running coroutine then sees the clip stopped and finishes as usual,
	/// snapping tr to the target and calling cb.
	/// </summary>
	public void Stop(string role){
		if(!string.IsNullOrEmpty(current_name)){
			if(current_name.Contains("attack") || current_name.Contains("guard")){
				string go_name = role + "_" + current_name;
				GameObject go1 = gameObject.FindChild(go_name + "_1");
				go1.transform.localPosition = Vector3.zero;
				go1.transform.localEulerAngles = Vector3.zero;
				go1.transform.localScale = Vector3.one;
				go1.animation.Stop();
				
				go1 = gameObject.FindChild(go_name + "_2");
				go1.transform.localPosition = Vector3.zero;
				go1.transform.localEulerAngles = Vector3.zero;
				go1.transform.localScale = Vector3.one;
				go1.animation.Stop();
			}else{
				string go_name = role + "_" + current_name;
				GameObject go = gameObject.FindChild(go_name);
				go.transform.localPosition = Vector3.zero;
				go.transform.localEulerAngles = Vector3.zero;
				go.transform.localScale = Vector3.one;
				go.animation.Stop();
			}
		}
	}

	IEnumerator waitForAnimation(string role,string name,Vector3 target,Transform tr,Action cb = null,Func<float> speed = null,bool positive = false,float timeUp = 0){
		if(speed == null){
			speed = ()=>{return 1.0f;};
		}
		string go_name = role + "_" + name;
		//判断可行的化站
		if(name.Contains("attack") || name.Contains("guard")){
			// The first helper is used when it is idle, otherwise the second. A third overlapping
			// move reuses the second.
			GameObject go1 = gameObject.FindChild(go_name + "_1");
			if(go1.animation.isPlaying == false){
				go_name += "_1";
			}else{
				go_name += "_2";
			}
		}
		current_name = name;
		GameObject go = gameObject.FindChild(go_name);

		// A timeUp of 0.5 starts the clip halfway through.
		go.animation[name].normalizedTime = timeUp;
		go.animation[name].speed = speed.Invoke();
		go.animation.Play(name);
		
		// Any StopCurrentAnim call after this snapshot makes the counters differ, which ends the
		// loop.
		int stopAtStart = stopCount;
		Vector3 begin = Vector3.zero;
		if(tr){
			begin = tr.localPosition;
		}
		while(true){
			if(go.animation.IsPlaying(name) == false || stopCount != stopAtStart){
				break;
			}
			// With begin at (2,0,0), tr.right at (1,0,0) and x at 0.5, tr moves to (1.5,0,0), or
			// to (2.5,0,0) when positive is true.
			Vector3 r = go.transform.localPosition;
			r.y = 0;
			r.z = 0;
			if(tr){
				if(positive){
					tr.localPosition = begin + tr.right * r.x;
				}else{
					tr.localPosition = begin + tr.right * -r.x;
				}
			}
			yield return null;
		}

		if(tr){
			// The final placement sets the world position, whereas the loop sets local positions.
			tr.position = target;
		}
		go.transform.localPosition = Vector3.zero;
		go.transform.localEulerAngles = Vector3.zero;
		go.transform.localScale = Vector3.one;
		if(cb != null){
			cb.Invoke();
		}
		
		current_name = null;
	}


}
