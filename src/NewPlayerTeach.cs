using UnityEngine;
using System;
using System.Collections;
using System.Linq;

/// <summary>
/// The new player's tutorial: a step kept in GameData.TeachStep, not run while
/// TestData.CloseNewTeach is set. Each step waits for one action, whose hook moves it on; a tap on
/// this object (its overlay) answers the steps that wait for a tap.
///  1 MainPage's Start (MainPage starts the shooting session)   2, 3 tap (the perfect hint shows)
///  4 swipe up and score                                        5 tap: a duel as attacker
///  6 swipe up: the opponent blocks the shot                    7 tap: the duel again
///  8 swipe left or right                                       9 swipe up and score
/// 10 tap: a duel as defender, the opponent shoots             11 swipe up: block it
/// 12 tap: the duel again as defender                          13 swipe down: steal
/// 14 tap                                                      15 swipe down: fake
/// 16 swipe up and score                                       17 tap: a duel with full dunk energy
/// 18 double tap: dunk, until Game stops at the marker's spot  19 tap: the dunk goes on
/// 20 the dunk scores: pack_teach opens (a coat, pants)        21 tap the bag
/// 22 the cards are out                                        23 every card turned; then ToCloth
/// 24 wear an item (the wardrobe opens on coats)               25 open the upgrade
/// 26 pick a material (the upgrade opens on pants)             27 upgrade (free)
/// 28 confirm the upgrade window; the tutorial ends at 29.
/// A shot at 4, 6, 9 or 16 with no result within 4 s, the opponent's goal at 11 and a missed dunk
/// start the step's session again. After a restart the saved step goes on: MainPage's Start opens
/// its session (the dunk from 18; the bag's steps, whose pack is already drawn, go on at 24).
/// </summary>
public class NewPlayerTeach : MonoBehaviour {
	const int End = 29;

	private static NewPlayerTeach instance;
	public static NewPlayerTeach Instance{
		get{
			return instance;
		}
	}

	int shots;
	bool resume;

	void Awake(){
		instance = this;
	}

	void Start(){
		if(Step == 19 || Step == 20)
			Step = 18;
		else if(Step > 20 && Step < 24)
			Step = 24;
		resume = Step > 5 && Step <= 20;
	}

	static GameData Data{
		get{
			return ActiveStore.ASModel<GameData>.Repository.Where(e => e.UID == 0).FirstOrDefault();
		}
	}

	int Step{
		get{
			return Data.TeachStep;
		}
		set{
			GameData data = Data;
			data.TeachStep = value;
			data.Save();
		}
	}

	public bool IsInTeach(){
		return !TestData.Instance.CloseNewTeach && Step < End;
	}

	public int GetStep(){
		return TestData.Instance.CloseNewTeach ? End : Step;
	}

	/// <summary>
	/// Moves on from step s when it is the current one, and starts what the next step needs.
	/// </summary>
	bool Pass(int s){
		if(!IsInTeach() || Step != s)
			return false;
		Step = s + 1;
		switch(Step){
		case 6: case 8: case 11: case 13: case 18:
			StartCoroutine(Session());
			break;
		case 20:
			Time.timeScale = 1;
			Game.Current.StopDunkMoving();
			break;
		case 21:
			Teach(g => g.StopTeach(2));
			ViewSwitcher.GetSwitcher("Change").SwitchTo("Boosters", true, true);
			LotteryContext.Instance.SetInView("01", true);
			Tail.Current.Activate(false);
			Head.Current.Activate(false);
			Tail.Current.hide();
			Head.Current.hide();
			LotteryLogic.Instance.PackLottery("pack_teach");
			break;
		case End:
			UpgrateWindow.Current.Confirm();
			break;
		}
		return true;
	}

	void Teach(Func<GameContextService, IEnumerator> f){
		Skynet.From<UIService>().To<GameContextService>(f);
	}

	/// <summary>
	/// The opponent (user id 0 in the teaching sessions) swipes up: a block or a perfect shot.
	/// </summary>
	void RemoteUp(){
		Skynet.From<UIService>().To<LocalService>(s => s.SendCmd(new Command().AddArg1(0).AddArg2(0).AddType(CMDType.Up).AddPlayerID(0)));
	}

	/// <summary>
	/// Starts the current step's session again: shooting before 6, else a duel, as defender at 11
	/// to 13 (the opponent shoots at 11), with full dunk energy from 18. The wait lets the old
	/// local frame loop end before the new one starts.
	/// </summary>
	IEnumerator Session(){
		int s = Step;
		int stop = Skynet.ServiceRef<GameContextService>().GetGameType() == GameType.Shoot_1 ? 1 : 2;
		Teach(g => g.StopTeach(stop));
		yield return new WaitForSeconds(0.3f);
		if(s < 6)
			Teach(g => g.TeachShoot());
		else
			Teach(g => g.TeachBattle(s >= 11 && s <= 13 ? 2 : 1, s == 6, s >= 18 ? 1 : 0));
		if(s == 11){
			yield return new WaitForSeconds(1);
			if(Step == 11)
				RemoteUp();
		}
	}

	/// <summary>
	/// MainPage's Start at 1 (after a restart, the saved step's session), Game's dunk stop at 18
	/// and taps.
	/// </summary>
	public void NextStep(){
		int s = Step;
		if(resume){
			resume = false;
			StartCoroutine(Session());
		}
		else if(s <= 3 || s == 5 || s == 7 || s == 10 || s == 12 || s == 14 || s == 17 || s == 18 || s == 19)
			Pass(s);
	}

	void OnClick(){
		if(Step != 1 && Step != 18)
			NextStep();
	}

	public void MainShoot(){
		int s = Step, shot = ++shots;
		if(s == 6)
			Skynet.Timeout(0.5f, RemoteUp);
		if(s == 4 || s == 6 || s == 9 || s == 16)
			Skynet.Timeout(4, () => { if(Step == s && shots == shot) StartCoroutine(Session()); });
	}

	public void JudgeIsNext(){
		int s = Step;
		if(s == 4 || s == 9 || s == 16 || s == 20)
			Pass(s);
	}

	public void RemoteInBall(){
		if(IsInTeach() && Step == 11)
			StartCoroutine(Session());
	}

	public void DunkMiss(){
		if(Step >= 18 && Step <= 20){
			Time.timeScale = 1;
			Step = 18;
			StartCoroutine(Session());
		}
	}

	public void Blocked(){ if(!Pass(6)) Pass(11); }
	public void Stealed(){ Pass(13); }
	public void Fake(){ Pass(15); }
	public void MainLeft(){ Pass(8); }
	public void MainRight(){ Pass(8); }
	public void ClickBag(){ Pass(21); }
	public void OpenBags(){ Pass(22); }
	public void HaveOpenAllCard(){ Pass(23); }
	public void SelectItem(){ if(!Pass(24)) Pass(26); }
	public void UpGrateGate(){ Pass(25); }
	public void UpGrate(){ Pass(27); }
	public void UpGrateOK(){ Pass(28); }

	// The right swipe, a turned card, ToCloth and the wardrobe's slide need no step of their own:
	// the result that follows each moves the tutorial on, and it shows no hint of its own.
	public void CorrectOperation(){}
	public void SpinCard(){}
	public void Tocloth(){}
	public void SetStep21Hand(){}
}
