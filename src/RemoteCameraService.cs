/*
 * Registers with Skynet on Awake; the Play context-menu item loops the object linearly along the
 * path's nodes over duration seconds, facing target's position.
 */
using UnityEngine;

public class RemoteCameraService : SkynetService {

	public iTweenPath path = null;
	public float duration = 0.0f;	

	public GameObject target;

	void Awake(){
		Skynet.ServiceOf (this);
	}
	
	[ContextMenu ("Play")]
	void Play(){
		iTween.MoveTo (gameObject, 
		               iTween.Hash (
			"path",path.nodes.ToArray(),
			"time",duration,
			"looptype",iTween.LoopType.loop,
			"easetype",iTween.EaseType.linear,
			"looktime",0.1f,
			"looktarget",target.transform.position
			));
		
	}
}
