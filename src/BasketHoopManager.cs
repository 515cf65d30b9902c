/*
 * Drives a three-ball rack used only in the Shoot_2 game types. Load pairs child ball objects with
 * position markers, and Init shows or hides the rack for a player and skins the balls. At each
 * round end the rack moves beside the player and one more ball is hidden; on the third shot the
 * player's fire effect turns on, otherwise it turns off.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class BasketHoopManager : MonoBehaviour {
	public RolePartsManager sources;

	private string RemoteBallMat = "ball_00";
	
	public List<GameObject> Balls = new List<GameObject>();
	
	public List<Transform> Poss = new List<Transform>();

	public int ShootBalls ;
	
	void Start () {
		HideAll ();
	}

	public void Init(GameObject Player , GameType gt)
	{
		if(gt == GameType.Local_Shoot_2 || gt == GameType.Remote_Shoot_2)
		{
			ShowAll();
			//change ball material
			if(Player.GetComponent<PlayerService>().IsMain)
				ChangeSelfBall();
			else
				ChangeRobotBall();

		}else HideAll();
		ShootBalls  = 0;

		SetInit ();

		ChangeHoopPosition (Player);
	}

	/// <summary>
	/// Balls are direct children whose names contain "Ball", and positions are any descendants
	/// whose names contain "pos". Both lists sort as strings by the text after the first
	/// underscore, so each name needs one, and at least three of each must exist for the loop
	/// below.
	/// </summary>
	public void Load () {
	
		//balls
		Balls = base.GetComponentsInChildren<Transform> (true)
			.Where(e => e.transform.parent == transform).Select<Transform,GameObject>(e => e.gameObject)
			.Where<GameObject> (e => e.name.Contains ("Ball"))
				.OrderBy (e => e.name.Split ('_') [1]).ToList ();
				


		// amount transform
		bool IsHoop = base.GetComponentInChildren<Transform> ().gameObject.name.Equals("hoop");


		//ball pos
		Poss = base.GetComponentsInChildren<Transform> (true).Where<Transform> (e => e.name.Contains ("pos"))
				   .OrderBy (e => e.name.Split ('_') [1]).ToList();

		for(int i = 0 ;i < 3 ;i ++)
		{
			Balls[i].transform.position = Poss[i].position;
			Balls[i].transform.eulerAngles = Poss[i].eulerAngles;
		}
	}

	public void ChangeHoopPosition(GameObject Player){
		if(Player == null)
			return;
		transform.eulerAngles = Player.transform.eulerAngles;

		
		// Rotation is copied first, so right and forward are the player's axes: the rack sits 0.5
		// units to the player's left and 0.2 ahead, then turns -72 degrees about y.
		transform.position = Player.transform.position + transform.right * (-0.5f) + transform.forward * 0.2f;
		
		transform.localEulerAngles = transform.localEulerAngles + new Vector3 (0, -72, 0);

	}


	public void ChangeBallPosition()
	{
		// The count cycles 1, 2, 3, 0, and balls at an index at or above it stay visible: a count
		// of 1 hides ball 0, 3 hides all of them, and 0 shows all three again.
		ShootBalls++;
		if(ShootBalls > 3)
			ShootBalls = 0;
		
		for(int i = 2 ; i >= 0 ; i--)
		{
			if(i >= ShootBalls){
				Balls[i].SetActive(true);
				int _i = i - ShootBalls;
			}else 
				Balls[i].SetActive(false);
		}

	}
	
	public void SetInit()
	{
		for(int i = 0 ;i < 3 ;i ++)
		{
			Balls[i].transform.position = Poss[i].position;
			Balls[i].transform.eulerAngles = Poss[i].eulerAngles;
		}
	}
	
	public void _HoopRoundEnd(GameObject Player)
	{
		
		ChangeHoopPosition (Player);
		
		ChangeBallPosition ();

		if(IsSpecialBall())
			Player.GetComponent<PlayerManager>().ActiveFire();
		else
			Player.GetComponent<PlayerManager>().DeactiveFire();
	}
	
	public int BallAmount()
	{
		return ShootBalls;
	}

	public bool IsSpecialBall()
	{
		GameType gt = Skynet.ServiceRef<GameContextService> ().GetGameType ();
		if(gt == GameType.Local_Shoot_2 || gt == GameType.Remote_Shoot_2)
		{
			// Only the third shot in a Shoot_2 game is special.
			if(ShootBalls == 3)
				return true;
			return false;
		}
			return false;
	}

	public void ChangeSelfBall()
	{
		// Looks up the ball name of the role with UID 0 and applies the first source material with
		// that name to every ball; with no match, the materials stay as they were.
		string ballMat = 
			ActiveStore.ASModel<Role>.Repository.Where<Role> (e => e.UID == 0).FirstOrDefault ().ball;

		for (int i = 0; i < sources.Balls.Count; i++) {
						if (sources.Balls [i].name == ballMat) {
								for (int j = 0; j < Balls.Count; j++) {
										Balls [j].transform.GetComponentInChildren<MeshRenderer> ().material = sources.Balls [i];
								}
								break;
						}
				}
	}

	public void SetRobotBall(string name)
	{
		RemoteBallMat = name;
	}

	public void ChangeRobotBall()
	{
				for (int i = 0; i < sources.Balls.Count; i++) {
						if (sources.Balls [i].name == RemoteBallMat) {
								for (int j = 0; j < Balls.Count; j++) {
										Balls [j].transform.GetComponentInChildren<MeshRenderer> ().material = sources.Balls [i];
								}
								break;
						}
				}
		// The name from SetRobotBall is used for one call only, then falls back to "ball_00".
		RemoteBallMat = "ball_00";
	}

	public void ShowAll()
	{
		gameObject.SetActive (true);
		for(int i =0 ;i <Balls.Count ; i++)
		Balls [i].SetActive (true);

	}
	
	public void HideAll()
	{
		gameObject.SetActive (false);
		for(int i =0 ;i <Balls.Count ; i++)
			Balls [i].SetActive (false);
	}
}
