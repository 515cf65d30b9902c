/*
 * Rebuilds the parent CameraPathGroup's path and moves its Walker to the group's current t.
 */
using UnityEngine;

public class CameraPathPoint : MonoBehaviour {


	public void Handle ()
	{
	
		transform.parent.GetComponent<CameraPathGroup> ().Handle ();
		transform.parent.GetComponent<CameraPathGroup> ().EditorMoveWalker (transform.parent.GetComponent<CameraPathGroup> ().t);
	}
}
