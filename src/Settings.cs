/*
 * Settings view with music, sound and notification toggles. OnViewEnabled sets SetTag so the music
 * and sound handlers only sync their check images to MusicManager's mute flags, and InitNoti reads
 * the saved notification flag from the GameData record with UID 0. Clicking a toggle flips its
 * state, and turning one on plays a short animation on its check. The notification choice is saved
 * to GameData and mirrored in Noti, which GetNoti returns.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class Settings : View {
	public static Settings Current;
	
	public Image MusicCheck;
	public Image SoundCheck;
	public Image NotificationCheck;
	public Image Settingbg;
	
	bool SetTag;
	
	bool Noti = true;
	
	public override void OnViewEnabled ()
	{
		base.OnViewEnabled ();
		SetTag = true;
		MusicClick ();
		SoundClick ();
		InitNoti();
		SetTag = false;
	}

	public override void Initialize ()
	{
		base.Initialize ();
		Current = this;
	}
	
	/// <summary>
	/// Toggles music mute unless refreshing; while music is on it shows the check and starts
	/// "startmenu" if that track is not already playing.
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
			AnimationContext.Instance.StartAnim1(MusicCheck.gameObject);
			if (!MusicManager.Instance.CheckIsPlaying("startmenu")) {
				MusicManager.Instance.PlayMusic("startmenu");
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
			AnimationContext.Instance.StartAnim1(SoundCheck.gameObject);
		}
	}
	
	/// <summary>
	/// Returns without change when no GameData record for UID 0 exists; otherwise flips
	/// Notification, updates the check and Noti, and saves.
	/// </summary>
	public void NotificationClick()
	{
		var gdp = ActiveStore.ASModel<GameData>.Repository.Where(e=>e.UID == 0).FirstOrDefault();
		if (gdp == null) {
			return;
		}
		if (gdp.Notification) {
			NotificationCheck.Deactivate(false);
			gdp.Notification = false;
			Noti = false;
		}else{
			NotificationCheck.Activate(false);
			AnimationContext.Instance.StartAnim1(NotificationCheck.gameObject);
			gdp.Notification = true;
			Noti = true;
		}
		gdp.Save ();
	}
	
	/// <summary>
	/// Reads the UID 0 GameData record, which must exist here.
	/// </summary>
	public void InitNoti()
	{
		var data = ActiveStore.ASModel<GameData>.Repository.Where(e=>e.UID == 0).FirstOrDefault();
		if (data.Notification) {
			Noti = true;
			NotificationCheck.Activate(false);
		}else{
			Noti = false;
			NotificationCheck.Deactivate(false);
		}
	}
	
	public void Back()
	{
		MusicManager.Instance.ClickButton();
		ViewSwitcher.GetSwitcher ("Change").SwitchToPrev();
	}
	/// <summary>
	/// Starts fully transparent; GOAnim runs the entry animation on the background after 0.1 s.
	/// </summary>
	public void StartShow()
	{
		Alpha = 0;
		StartCoroutine(GOAnim());
	}
	
	public IEnumerator GOAnim()
	{
		yield return new WaitForSeconds(0.1f);
		AnimationContext.Instance.StartAnim2(gameObject,Settingbg.gameObject);
	}
	
	
	/// <summary>
	/// Asks GameContextService to start practice mode.
	/// </summary>
	public void Practice()
	{
		MusicManager.Instance.ClickButton();
		Skynet.From<UIService>().To<GameContextService>(s=>s.Practice());
	}
	public bool GetNoti()
	{
		return Noti;
	}
}
