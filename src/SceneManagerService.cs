/*
 * Registers with Skynet and forwards scene-change requests, with or without a scene name, to the
 * LightingMapManager on the same object, finishing after one frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceneManagerService : SkynetService {

	// Use this for initialization
	void Awake () {
		Skynet.ServiceOf (this);
	}
	
	public IEnumerator ChangeScene(string scene){
		// ChangeScene Method
		GetComponent<LightingMapManager> ().ChangeSecne (scene);
		yield return null;
	}
	
	public IEnumerator ChangeScene(){
		// ChangeScene Method
		GetComponent<LightingMapManager> ().ChangeScene ();
		yield return null;
	}
}
