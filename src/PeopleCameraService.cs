/*
 * Coroutines that turn this object's Camera component off or on.
 */
using UnityEngine;
using System.Collections;

public class PeopleCameraService : SkynetService
{
	void Awake() 
	{
		Skynet.ServiceOf(this, null);
	}
	public IEnumerator ClosePeopleCamera()
	{
		camera.enabled = false;
		yield return null;
	}
	
	public IEnumerator OpenPeopleCamera()
	{
		camera.enabled = true;
		yield return null;
	}
}
