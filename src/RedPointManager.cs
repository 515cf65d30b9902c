/*
 * Exposes on/off red-point flags that live on the single GameData record whose UID is 0, reached
 * through a static Instance that Awake assigns. Each Gate_ property looks that record up again
 * from ActiveStore on every get and set, so nothing is cached here and every read reflects the
 * current repository. SetRedPoint maps an item category string to the matching gear flag.
 */
using UnityEngine;
using System.Linq;

public class RedPointManager : MonoBehaviour
{

	/// <summary>
	/// Set only by Awake, so it is null before any Awake runs, and if several of these components
	/// exist the last one to wake wins.
	/// </summary>
	static RedPointManager instance;

	public static RedPointManager Instance {
		get {
			return instance;
		}
	}

	// Use this for initialization
	void Awake ()
	{
		instance = this;
	}

	#region 红点
	/// <summary>
	/// The record lookup ends in FirstOrDefault, so if no GameData with UID 0 exists it yields
	/// null, and reading or writing a flag throws NullReferenceException.
	/// </summary>
	public bool Gate_NewDaily {
		get {
			return ActiveStore.ASModel<GameData>
					.Repository
					.Where (e => e.UID == 0).FirstOrDefault ()
					.NewDaily;
		}
		// Unlike the gear and sign-in setters below, this one changes the record without calling
		// Save, as do the Mission, Cloth, Career and MoreGame setters.
		set {
			ActiveStore.ASModel<GameData>
					.Repository
					.Where (e => e.UID == 0)
					.FirstOrDefault ().NewDaily = value;
		}
	}
	public bool Gate_NewMission {
		get {
			return ActiveStore.ASModel<GameData>
					.Repository
					.Where (e => e.UID == 0).FirstOrDefault ()
					.NewMission;
		}
		set {
			ActiveStore.ASModel<GameData>
					.Repository
					.Where (e => e.UID == 0)
					.FirstOrDefault ().NewMission = value;
		}
	}
	public bool Gate_NewCloth {
		get {
			return ActiveStore.ASModel<GameData>
					.Repository
					.Where (e => e.UID == 0).FirstOrDefault ()
					.NewCloth;
		}
		set {
			ActiveStore.ASModel<GameData>
					.Repository
					.Where (e => e.UID == 0)
					.FirstOrDefault ().NewCloth = value;
		}
	}
	public bool Gate_NewCareer {
		get {
			return ActiveStore.ASModel<GameData>
					.Repository
					.Where (e => e.UID == 0).FirstOrDefault ()
					.NewCareer;
		}
		set {
			ActiveStore.ASModel<GameData>
					.Repository
					.Where (e => e.UID == 0)
					.FirstOrDefault ().NewCareer = value;
		}
	}
	public bool Gate_NewMoreGame {
		get {
			return ActiveStore.ASModel<GameData>
					.Repository
					.Where (e => e.UID == 0).FirstOrDefault ()
					.NewMoreGame;
		}
		set {
			ActiveStore.ASModel<GameData>
					.Repository
					.Where (e => e.UID == 0)
					.FirstOrDefault ().NewMoreGame = value;
		}
	}
	public bool Gate_NewHair {
		get {
			return ActiveStore.ASModel<GameData>
					.Repository
					.Where (e => e.UID == 0).FirstOrDefault ()
					.Newhair;
		}
		set {
			// Keeps the looked-up record in a local so the same object gets the new value and is
			// then saved; every setter from here down follows this pattern.
			GameData temData = ActiveStore.ASModel<GameData>
					.Repository
					.Where (e => e.UID == 0)
					.FirstOrDefault () ;
			temData.Newhair = value;
			temData.Save ();
		}
	}
	public bool Gate_NewCoat {
		get {
			return ActiveStore.ASModel<GameData>
					.Repository
					.Where (e => e.UID == 0).FirstOrDefault ()
					.Newcoat;
		}
		set {
			GameData temData = ActiveStore.ASModel<GameData>
					.Repository
					.Where (e => e.UID == 0)
					.FirstOrDefault () ;
			temData.Newcoat = value;
			temData.Save ();
		}
	}
	public bool Gate_NewPant {
		get {
			return ActiveStore.ASModel<GameData>
					.Repository
					.Where (e => e.UID == 0).FirstOrDefault ()
					.Newpant;
		}
		set {
			GameData temData = ActiveStore.ASModel<GameData>
					.Repository
					.Where (e => e.UID == 0)
					.FirstOrDefault () ;
			temData.Newpant = value;
			temData.Save ();
		}
	}
	public bool Gate_NewShoe {
		get {
			return ActiveStore.ASModel<GameData>
					.Repository
					.Where (e => e.UID == 0).FirstOrDefault ()
					.Newshoe;
		}
		set {
			GameData temData = ActiveStore.ASModel<GameData>
					.Repository
					.Where (e => e.UID == 0)
					.FirstOrDefault () ;
			temData.Newshoe = value;
			temData.Save ();
		}
	}
	public bool Gate_NewHeadgear {
		get {
			return ActiveStore.ASModel<GameData>
					.Repository
					.Where (e => e.UID == 0).FirstOrDefault ()
					.Newheadgear;
		}
		set {
			GameData temData = ActiveStore.ASModel<GameData>
					.Repository
					.Where (e => e.UID == 0)
					.FirstOrDefault () ;
			temData.Newheadgear = value;
			temData.Save ();
		}
	}
	public bool Gate_NewProtect {
		get {
			return ActiveStore.ASModel<GameData>
					.Repository
					.Where (e => e.UID == 0).FirstOrDefault ()
					.Newprotect;
		}
		set {
			GameData temData = ActiveStore.ASModel<GameData>
					.Repository
					.Where (e => e.UID == 0)
					.FirstOrDefault () ;
			temData.Newprotect = value;
			temData.Save ();
		}
	}
	public bool Gate_NewBall {
		get {
			return ActiveStore.ASModel<GameData>
					.Repository
					.Where (e => e.UID == 0).FirstOrDefault ()
					.Newball;
		}
		set {
			GameData temData = ActiveStore.ASModel<GameData>
					.Repository
					.Where (e => e.UID == 0)
					.FirstOrDefault () ;
			temData.Newball = value;
			temData.Save ();
		}
	}
	public bool Gate_NewSignIn {
		get {
			return ActiveStore.ASModel<GameData>
					.Repository
					.Where (e => e.UID == 0).FirstOrDefault ()
					.NewSignIn;
		}
		set {
			GameData temData = ActiveStore.ASModel<GameData>
					.Repository
					.Where (e => e.UID == 0)
					.FirstOrDefault () ;
			temData.NewSignIn = value;
			temData.Save ();
		}
	}
	/// <summary>
	/// Matching is exact and case-sensitive: "hair" sets Gate_NewHair, but "Hair", "daily" or null
	/// match no case and change nothing. Every matched case goes through a saving setter, so
	/// SetRedPoint("coat", true) writes Newcoat and calls Save.
	/// </summary>
	public void SetRedPoint (string clazz, bool biling)
	{
		switch (clazz) {
		case "hair":
			Gate_NewHair = biling;
			break;
		case "coat":
			Gate_NewCoat = biling;
			break;
		case "pant":
			Gate_NewPant = biling;
			break;
		case "shoe":
			Gate_NewShoe = biling;
			break;
		case "headgear":
			Gate_NewHeadgear = biling;
			break;
		case "protect":
			Gate_NewProtect = biling;
			break;
		case "ball":
			Gate_NewBall = biling;
			break;
		}
	}

	#endregion

	/// <summary>
	/// ContextMenu adds Test to the component's Inspector menu in the Unity editor, so the daily
	/// flag can be raised by hand without running game code.
	/// </summary>
	[ContextMenu ("Test")]
	public void Test ()
	{
		Gate_NewDaily = true;
	}
}
