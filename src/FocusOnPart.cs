/*
 * Moves the Camera object to one of this object's named child transforms, either instantly or by
 * interpolating its local position and Euler angles over about half a second. Focus chooses the
 * child from a key, and CameraMove animates the camera there as a coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


public class FocusOnPart : MonoBehaviour {


	public GameObject Camera;
	private static FocusOnPart instance;
	public static FocusOnPart Instance{
		get{
			return instance;
		}
	}
	void Awake(){
		instance = this;
	}

	/// <summary>
	/// Key -1 animates back to PeopleCameraInit and -2 snaps there at once. Any other key is used
	/// as an owned-thing Key_id, and that item's subclazz names the child to move to.
	/// </summary>
	public void Focus(int key){
		if(key == -1)
		{
			//初始化的位置和滚动的位置
			Transform tr = this.gameObject.transform.FindChild("PeopleCameraInit");
			StartCoroutine(CameraMove(tr));
		}else if(key == -2){
			Transform tr = this.gameObject.transform.FindChild("PeopleCameraInit");
			Camera.transform.localEulerAngles = tr.localEulerAngles;
			Camera.transform.localPosition = tr.localPosition;
		}
		else{
			OwnThingsInfo ownThings = ActiveStore.ASModel<OwnThingsInfo>.Repository.Where(e=>e.Key_id == key).FirstOrDefault();
			var item = StaticStore<ItemInfo>.Load().Infos.Where(e=>e.id == ownThings.id).FirstOrDefault();
			string name = item.subclazz;
			Transform tr = this.gameObject.transform.FindChild(name);
			StartCoroutine(CameraMove(tr));
		}
	}

	public IEnumerator CameraMove(Transform tr){
		float t = 0f;
		Vector3 BeginPos = Camera.transform.localPosition;
		Vector3 EndPos = tr.localPosition;
		Vector3 BeginRao = Camera.transform.localEulerAngles;
		Vector3 EndRao = tr.localEulerAngles;
		// t grows by twice the frame time, so the move takes about 0.5 s. The last step can stop
		// short of 1, so the lines after the loop snap the camera to the exact end pose.
		while(t <= 1f){
			Camera.transform.localPosition = BeginPos + (EndPos - BeginPos) * t;
			Camera.transform.localEulerAngles = BeginRao + (EndRao - BeginRao)*t;
			t += Time.deltaTime*2;
			yield return null;
		}
		Camera.transform.localEulerAngles = tr.localEulerAngles;
		Camera.transform.localPosition = tr.localPosition;
	}
}
