/*
 * On Awake, instantiates one copy of the assigned UI prefab.
 */
using UnityEngine;

public class CreateUI : MonoBehaviour {

	public GameObject UI;

	void Awake ()
	{
		GameObject go = Instantiate (UI) as GameObject;  
	}
}
