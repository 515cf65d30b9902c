/*
 * Places this object at a fixed offset from a person and switches a ball's ball_body child between
 * layer 13 and BallLayer.
 */
using UnityEngine;

public class ProjectorManager : MonoBehaviour {
	private float forward = 3.19f;
	private float up = 5.27f;
	private float right = 1.16f;
	public int BallLayer;
	
	void Update () {
	}

	public void AheadPeople(Transform people){
		// Both placement methods use this world-space offset: 3.19 back, 5.27 up and 1.16 left,
		// whatever the person's rotation.
		transform.position = people.transform.position + Vector3.forward * -forward + Vector3.up * up + Vector3.right * -right;
	}

	public void BehindPeople(Transform people){
		transform.position = people.transform.position + Vector3.forward * -forward + Vector3.up * up + Vector3.right * -right;
	}

	public void RemoveBallLayer(BallManager b){
		b.gameObject.FindChildFirstLevel("ball_body").layer = 13;
	}

	public void AddBallLayer(BallManager b){
		b.gameObject.FindChildFirstLevel("ball_body").layer = BallLayer;
	}
}
