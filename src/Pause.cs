/*
 * Pause-screen view that keeps the music and sound check marks in step with MusicManager's mute
 * flags. It sends the resume, retry and quit-to-career buttons to the game services through
 * Skynet. Initialize stores the live instance in Current.
 */
using UnityEngine;

public class Pause : View {

	public static Pause Current;

	public Image MusicCheck;
	public Image SoundCheck;
	public Image ResumeBtm;
	public Image Retrybg;
	public Image QuitBtm;

	public string CurrentLevel;

	public override void SetDefaultValues ()
	{
		base.SetDefaultValues ();
	}

	public override void Initialize ()
	{
		base.Initialize ();
		Current = this;
	}

	/// <summary>
	/// While true, MusicClick and SoundClick only redraw the check marks from the current mute
	/// state instead of toggling it; OnViewEnabled sets it just around its two calls.
	/// </summary>
	bool SetTag;

	public override void OnViewEnabled ()
	{
		base.OnViewEnabled ();
		SetTag = true;
		MusicClick ();
		SoundClick ();
		SetTag =false;
	}

	public void MusicClick()
	{
		if (!SetTag) {
			MusicManager.Instance.MusicSlience();
		}
		// When unmuted, the check is shown and "game1" is started only if it is not already
		// playing, so switching music on never restarts the track.
		if (MusicManager.Instance.mu_slience) {
			MusicCheck.Deactivate (false);
		} else {
			MusicCheck.Activate(false);
			if(!MusicManager.Instance.CheckIsPlaying("game1"))
			{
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
			SoundCheck.Deactivate (false);	
		} else {
			SoundCheck.Activate (false);
		}
	}


	public void Yes()
	{
		MusicManager.Instance.ClickButton ();
		Skynet.From<UIService> ().To<GameContextService> (s => s.StopGame());
		ViewSwitcher.GetSwitcher ("Change").SwitchTo ("Career", true, true);
	}

	public void Resume()
	{
		MusicManager.Instance.ClickButton ();
		Skynet.From<UIService> ().To<GameContextService> (s => s.ResumeGame());
	}

	public void Retry()
	{
		MusicManager.Instance.ClickButton ();
		Skynet.From<UIService> ().To<SingleGameService> (s => s.Retry());
	}

	[ContextMenu("Hide")]
	public void Test()
	{
		MusicCheck.Deactivate (false);
	}

	[ContextMenu("Show")]
	public void Show()
	{
		MusicCheck.Activate (false);
	}

}
