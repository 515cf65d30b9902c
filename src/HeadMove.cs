/*
 * Turns the head object every frame to look at Target and then applies a fixed local rotation
 * offset; with no head or no target assigned, the frame is skipped and the rotation is left as it
 * was.
 */
using UnityEngine;
public class HeadMove : MonoBehaviour {
    public GameObject Target;
	public GameObject MyHead;
	public GameObject RemoteHead;
	public GameObject Basketry;
	public GameObject DefaultPoint;

	// Update is called once per frame
	void Update () {
	    if(MyHead==null) {
			return;
		}
		if(Target==null) {
			return;
		}
		MyHead.transform.LookAt(Target.transform);
		// Multiplying on the right applies the offset in the head's own axes after LookAt has
		// aimed it.
		MyHead.transform.rotation=MyHead.transform.rotation*Quaternion.Euler(0,-90,-90);
	}

	public void MyHeadToTarget(){
	}

	public void RemoteHeadToTarget(){
	}

	public void BasketryToTarget(){
	}

	public void DefaultToTarget(){
	}

	public void NullToTarget(){
		Target=null;
	}
		
}
