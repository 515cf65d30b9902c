/*
 * Holds scene UI helpers behind a static Instance set in Awake: it spawns the no-network popup
 * under the BuildCards parent and toggles the shared Waiting indicator, tracking that in
 * IsWaiting.
 */
using UnityEngine;

public class SelfUIManager : MonoBehaviour
{
	#region NoNet
	public GameObject NoNet;
	public bool IsWaiting = false;
	public void ShowNoNet ()
	{
		GameObject tem = Instantiate (NoNet) as GameObject;
		// Anchor and stretch both use the first camera under the object tagged ViewPresenter; if
		// no such tagged object exists this throws.
		tem.GetComponent<UIAnchor> ().uiCamera = GameObject.FindWithTag ("ViewPresenter").GetComponentInChildren<Camera> ();
		tem.GetComponent<UIStretch> ().uiCamera = GameObject.FindWithTag ("ViewPresenter").GetComponentInChildren<Camera> ();
		tem.transform.parent = this.GetComponent<BuildCards> ().Parent.transform;
		GameObject IsNoNet = tem.FindChild ("NoNet");
		AnimationContext.Instance.StartAnim10 (tem, IsNoNet);
	}

	public GameObject DunkFire;

	public GameObject ClickParticle;
	#endregion
	#region Instance
	static SelfUIManager instance;

	public static SelfUIManager Instance {
		get {
			return instance;
		}
	}
	void Awake ()
	{
		instance = this;
		DunkFire.SetActive (false);
	}

	public void WaitToDo ()
	{
		IsWaiting = true;
		Waiting.Current.Show ();
	}

	public void HideWait ()
	{
		// When Waiting.Current is missing or disabled, nothing is hidden and IsWaiting stays true.
		if (Waiting.Current && Waiting.Current.enabled) {
			Waiting.Current.Hide ();
			IsWaiting = false;
		}
	}

	#endregion
}
