/*
 * Static helpers for Unity debugging: logging gated by one shared flag, fallbacks for null or
 * empty strings, and on-screen markers. showLine works out launch velocities so that a
 * gravity-only path from start reaches end after t seconds. It samples that path every 0.02 s into
 * a LineRenderer. It reuses the line and end-marker objects kept in static fields, creating them
 * only when missing; ShowArea reuses one red sphere the same way.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System;

/// <summary>
/// 常用扩展方法
/// </summary>

public static class _
{
	/// <summary>
	/// Checked by all three logging methods; setting it false silences them.
	/// </summary>
	public static bool Logging = true;

	public static void Log(object msg)
	{
		if (Logging)
		{
			Debug.Log(msg);
		}
	}

	public static void Log(params object[] msgs)
	{
		if (Logging)
		{
			Debug.Log(String.Concat(msgs));
		}
	}

	public static void Log2(params object[] msgs)
	{
		if (!Logging)
			return;
		// Unlike Log, entries are joined with ", " and null entries print as "null".
		Debug.Log(string.Join(", ", msgs.Select(e => e != null ? e.ToString() : "null").ToArray()));
	}

	public static void ShowCube(Vector3 v, string name)
	{
		GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
		cube.transform.localScale = Vector3.one * 0.01f;
		cube.name = name;
		cube.GetComponent<MeshRenderer>().material.color = Color.blue;
		// Removing the collider leaves the marker out of physics and raycasts.
		GameObject.DestroyImmediate(cube.GetComponent<BoxCollider>());
		cube.transform.position = v;
	}
	/// <summary>
	/// 当字符串为空或者''时返回 string.Empty 否则返回自身
	/// </summary>
	/// <param name="str"></param>
	/// <returns></returns>
	public static string checkNull(this string str)
	{
		if (string.IsNullOrEmpty(str))
		{
			return string.Empty;
		}
		else
			return str;
	}
	/// <summary>
	/// 当字符串为空或者''时返回 "0" 否则返回自身
	/// </summary>
	/// <param name="str"></param>
	/// <returns></returns>
	public static string checkNull0(this string str)
	{
		if (string.IsNullOrEmpty(str))
		{
			return "0";
		}
		else
			return str;
	}

	//根据模拟抛体运动
	public static void showLine(Vector3 start, Vector3 end, float t)
	{
		float G = -9.81f; //重力加速度
		float vz = (end.z - start.z) / t; //z轴上位移/时间 = 匀速运动
		float vx = (end.x - start.x) / t; //x轴上位移/时间 = 匀速运动
		// Solves end.y = start.y + vy*t + G*t*t/2 for vy; for example, t = 1 with equal heights
		// gives vy = 4.905.
		float vy = (end.y - start.y - t * t * G / 2) / t; //解算y轴上的运动速度
		//初始化
		if (!Line)
		{
			Line = new GameObject();
			Line.name = "line";
			Line.AddComponent<LineRenderer>();
			Line.transform.position = Vector3.zero;
			Line.GetComponent<LineRenderer>().SetWidth(0.02f, 0.01f);
		}
		if (!LineEnd)
		{
			LineEnd = GameObject.CreatePrimitive(PrimitiveType.Cube);
			LineEnd.transform.localScale = Vector3.one * 0.01f;
			LineEnd.GetComponent<MeshRenderer>().material.color = Color.blue;
			GameObject.DestroyImmediate(LineEnd.GetComponent<BoxCollider>());
		}
		LineEnd.transform.position = end;
		float f = 0;
		List<Vector3> vs = new List<Vector3>();
		// Sampling runs up to 0.5 s past t, so the arc continues beyond end; with t = 1 this gives
		// about 76 points.
		while (f <= t + 0.5f)
		{
			float y = vy * f + 0.5f * G * f * f + start.y;
			float x = vx * f + start.x;
			float z = vz * f + start.z;
			f += 0.02f;
			Vector3 v = new Vector3()
			{
				x = x,
				y = y,
				z = z
			};
			vs.Add(v);
		}
		// The vertex count is set first so that SetPosition indices up to vs.Count-1 exist.
		Line.GetComponent<LineRenderer>().SetVertexCount(vs.Count);
		for (int i = 0; i < vs.Count; i++)
		{
			Line.GetComponent<LineRenderer>().SetPosition(i, vs[i]);
		}
	}

	static GameObject Line;
	static GameObject LineEnd;

	//BulletArea
	static GameObject area;
	static void ShowArea(float r, Vector3 p)
	{
		if (!area)
		{
			area = GameObject.CreatePrimitive(PrimitiveType.Sphere);
			area.transform.localScale = Vector3.one * 0.1f;
			// Replaces the scale set just above, giving a diameter of 2r on x and y; this happens
			// only at creation, so later calls just move the sphere.
			area.transform.localScale = new Vector3() { x = r * 2, z = 0.1f, y = r * 2 };
			area.GetComponent<MeshRenderer>().material.color = Color.red;
			GameObject.DestroyImmediate(area.GetComponent<Collider>());
		}
		area.transform.position = p;
	}
}
