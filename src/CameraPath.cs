/*
 * An empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class CameraPath : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
