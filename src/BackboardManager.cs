/*
 * Singleton set in Awake that toggles the gold and plus markers by code and flashes the line
 * object with a cooldown.
 */
using UnityEngine;
using System.Collections;

public class BackboardManager : MonoBehaviour {

	private static BackboardManager instance;

	public GameObject Line;
	
	public GameObject Plus;
	
	public GameObject Gold;
	
	private bool Gate_Have_Light = false;

	public static BackboardManager Instance {
		get {
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Code 1 is gold and 2 is plus; any other value does nothing.
	/// </summary>
	public void ShowRes(int res){
		if(res == 1){
			Gold.Show ();
		}else if(res == 2){
			Plus.Show ();
		}
	}
	
	public void HideRes(int res){
		
		if(res == 1){
			Gold.Hide ();
		}else if(res == 2){
			Plus.Hide ();
		}
	}

	public void LightBoard()
	{
		// Requests are dropped while the flag is set: the line shows for 20 frames, then a
		// two-second wait follows before the flag clears.
		if (Gate_Have_Light)
						return;

		StartCoroutine (Board ());
	}
	
	public IEnumerator Board()
	{
		Gate_Have_Light = true;
		Line.SetActive (true);

		int i = 0;
		while (i < 20) {
			yield return null;
			i++;
		}
		
		Line.SetActive (false);
		
		yield return new WaitForSeconds (2.0f);
		
		Gate_Have_Light = false;
	}

	public void Init ()
	{
		Gold.Hide ();
		Plus.Hide ();
	}
}
