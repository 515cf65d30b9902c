/*
 * Holds a Playing flag that Open sets and Close clears; Close also drops the stored address array.
 */
using UnityEngine;
using System.Collections;

public class CheckResetService : SkynetService {
	int[] addrs;
	public bool Playing;
	
	void Awake()
	{
		Skynet.ServiceOf(this);
	}
	
	public IEnumerator Open()
	{
		Playing = true;
		yield return null;
	}
	public IEnumerator Close()
	{
		Playing = false;
		addrs = null;
		yield return null;
	}

	/// <summary>
	/// Copies a ball into a root-level object tagged FakeBall, swapping BallManager for
	/// FakeBallManager and copying position, rotation and velocity so the copy keeps moving as the
	/// original did.
	/// </summary>
	void cloneBall(Collider c)
	{
		//克隆出新球
		GameObject newball = Instantiate(c.gameObject) as GameObject;
		//销毁刚体标签关系
		Destroy(newball.GetComponent<BallManager>());
		//添加残留球关系
		newball.AddComponent<FakeBallManager>();
		//放在0层
		newball.transform.parent = null;
		//tag
		newball.tag = "FakeBall";
		//位置角度速度
		newball.transform.position = c.transform.position;
		newball.transform.eulerAngles = c.transform.eulerAngles;
		newball.transform.GetComponent<Rigidbody>().velocity = c.GetComponent<Rigidbody>().velocity;
	}
}
