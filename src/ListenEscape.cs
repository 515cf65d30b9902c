/*
 * Handles the Escape key once per frame. Unless something blocks it, it reads the current view of
 * the "Change" view switcher and runs the back action for that view. Awake sets the static
 * Instance, and Forbid lets other code switch the handling off.
 */
using UnityEngine;

public class ListenEscape : MonoBehaviour {


	private static ListenEscape instance;
	public static ListenEscape Instance{
		get{
			return instance;
		}
	}
	void Awake(){
		instance = this;
	}

	public bool Forbid;

	void Update(){

		if(Input.GetKeyDown(KeyCode.Escape)){
			// Escape is ignored while Forbid is set, Can_Touch is false, the new-player teaching
			// runs or the UI is waiting. Any one of these checks ends the handling for that frame.
			if(Forbid)
				return;
			if(Tail.Current.Can_Touch == false)
				return;
			if(NewPlayerTeach.Instance.IsInTeach())
				return;
			if(SelfUIManager.Instance.IsWaiting){
				return;
			}
			string ViewId = ViewSwitcher.GetSwitcher("Change").CurrentViewId;
			switch(ViewId){
			case "MainPage":
				ViewSwitcher.GetSwitcher("Change").Show("GameExit");
				break;
			case "MatchGame":
				// While matching, Escape cancels the match. Once the match has succeeded it does
				// nothing, and in any other state it goes home.
				if(Skynet.ServiceRef<GameNetService>().gameNet.gameNetState == GameNetState.Matching){
					MatchGame.Current.CancelMatch();
				}else{
					if(Skynet.ServiceRef<GameNetService>().gameNet.gameNetState == GameNetState.MatchSucceeded)
						return;
					Tail.Current.HomeClick();
				}
				break;
			case "InfoChangeWindow":
			case "SelectNationWindow":
				ViewSwitcher.GetSwitcher("Change").SwitchTo("MainPage");
				break;
			case "Game":
				Skynet.From<FrameService>().To<GameContextService>(s=>s.PauseGame());
				break;
			case "QuitComfirm":
				QuitComfirm.Current.No();
				break;
			case "Boosters":
				Boosters.Current.LeavePage();
				Tail.Current.show();
				Tail.Current.HomeClick();
				break;
			case "GameExit":
				ViewSwitcher.GetSwitcher("Change").SwitchToPrev();
				break;
			case "SignIn":
				ViewSwitcher.GetSwitcher("Change").SwitchTo("MainPage");
				break;
			case "Career":
				Tail.Current.HomeClick();
				break;
			case "Rank":
			case "Profile":
			case "HighPanel":
				ViewSwitcher.GetSwitcher("Change").SwitchTo("MainPage");
				break;
			case "Settings":
				ViewSwitcher.GetSwitcher("Change").SwitchToPrev();
				break;
			case "OneOneMode":
				Tail.Current.HomeClick();
				break;
			case "GameResult":
				GameResult.Current.Back();
				break;
			// Here Escape only resets Time.timeScale to 1, and views not listed do nothing.
			case "CareerBeginWindow":
				Time.timeScale = 1;
				break;
			default:
				break;
			}
		}
	}
}
