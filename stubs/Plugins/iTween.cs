// Stands in for the iTween plug-in and its iTweenPath component: PutOnPath places the object on the Catmull-Rom path; the rest does nothing.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum LoopType { none, loop, pingPong }
	public enum EaseType { linear }

	/// <summary>
	/// Pairs the arguments up as key, value, key, value...
	/// </summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
	}

	public static void Init(GameObject target)
	{
	}

	/// <summary>
	/// Moves target to the point at percent (0..1) along a Catmull-Rom spline through path, whose
	/// two ends are extended by mirroring their neighbours. A missing target or empty path does
	/// nothing; a single node is the whole path.
	/// </summary>
	public static void PutOnPath(GameObject target, Vector3[] path, float percent)
	{
		if (target == null || path == null || path.Length == 0)
			return;
		if (path.Length == 1)
		{
			target.transform.position = path[0];
			return;
		}
		Vector3[] pts = new Vector3[path.Length + 2];
		System.Array.Copy(path, 0, pts, 1, path.Length);
		int last = pts.Length - 1;
		pts[0] = pts[1] + (pts[1] - pts[2]);
		pts[last] = pts[last - 1] + (pts[last - 1] - pts[last - 2]);

		int sections = pts.Length - 3;
		int i = Mathf.Min(Mathf.FloorToInt(percent * sections), sections - 1);
		float u = percent * sections - i;
		Vector3 a = pts[i], b = pts[i + 1], c = pts[i + 2], d = pts[i + 3];
		target.transform.position = ((d - a + (b - c) * 3f) * (u * u * u)
			+ (a * 2f - b * 5f + c * 4f - d) * (u * u)
			+ (c - a) * u
			+ b * 2f) * 0.5f;
	}
}

/// <summary>
/// A named path of nodes.
/// </summary>
public class iTweenPath : MonoBehaviour
{
	public string pathName = "";
	public int nodeCount;
	public List<Vector3> nodes = new List<Vector3>();
}
