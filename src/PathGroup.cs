/*
 * Moves every listed camera path's Walker to this shared t.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathGroup : MonoBehaviour {

	public float t;
	public List<CameraPathGroup> paths;

	public void Handle ()
	{
		paths.ForEach (e => {
			e.EditorMoveWalker (t);
		});
	}

}
