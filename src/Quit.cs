/*
 * Pause-menu view with music and sound toggles that mirror MusicManager's mute flags, plus quit
 * and resume choices. OnViewEnabled sets SetTag so that calling the click handlers only refreshes
 * the check images and does not toggle mute.
 */
using UnityEngine;

public class Quit : View {

	public Image MusicCheck;
	public Image SoundCheck;

	bool SetTag;

	public override void SetDefaultValues ()
	{
		base.SetDefaultValues ();
	} 

	public override void OnViewEnabled ()
	{
		base.OnViewEnabled ();
		SetTag = true;
		MusicClick ();
		SoundClick ();
		SetTag = false;
	}

	/// <summary>
	/// Toggles music mute unless refreshing, then shows the check while music is on and starts
	/// "game1" if it is not already playing.
	/// </summary>
	public void MusicClick()
	{
		if (!SetTag) {
			MusicManager.Instance.MusicSlience();
		}
		if (MusicManager.Instance.mu_slience) {
			MusicCheck.Deactivate(false);
		}else{
			MusicCheck.Activate(false);
			if (!MusicManager.Instance.CheckIsPlaying("game1")) {
				MusicManager.Instance.PlayMusic("game1");
			}
		}
	}

	public void SoundClick()
	{
		if (!SetTag) {
			MusicManager.Instance.SoundSlience();
		}
		if (MusicManager.Instance.so_slience) {
			SoundCheck.Deactivate(false);
		}else{
			SoundCheck.Activate(false);
		}
	}

	/// <summary>
	/// Returns to the Game view and opens QuitComfirm on top of it.
	/// </summary>
	public void Yes()
	{
		MusicManager.Instance.ClickButton();
		ViewSwitcher.GetSwitcher ("Change").SwitchTo ("Game", true, true);
		ViewSwitcher.GetSwitcher ("Change").Show("QuitComfirm",true,true);
	}

	public void No()
	{
		MusicManager.Instance.ClickButton();
		Skynet.From<UIService>().To<GameContextService>(s=>s.ResumeGame());		
	}
}
