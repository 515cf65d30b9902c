/*
 * Plays the net animation and net sound, each behind its own flag that WaitToPlay clears after
 * waittime, so repeat calls within one second are ignored.
 */
using UnityEngine;
using System.Collections;

public class NetAnimService : SkynetService 
{
	private bool playing = false;
	private bool SoundPlaying = false;
	public float delay = 0.1f;
	private float waittime = 1f;
	public float Time = 0.5f;
	public float Speed = 0.4f;

	void Awake() 
	{
		Skynet.ServiceOf(this, null);
	}

	public IEnumerator Play()
	{
		play();
		playSound ();
		yield return null;
	}

	public IEnumerator WaitToPlay(bool bbb)
	{
		yield return new WaitForSeconds(waittime);
		if (bbb)
			playing = false;
		else
			SoundPlaying = false;
	}

	public void play()
	{
		if (playing) {
			return ;
		}
		playing = true;
		StartCoroutine(WaitToPlay(true));
		animation["NetAnim"].speed = Speed;
		// Inside this class Time is the field, not UnityEngine.Time: a value of 0.5 starts the
		// clip halfway.
		animation["NetAnim"].normalizedTime = 1f - Time;
		animation.Play("NetAnim");

	}

	public void playSound()
	{
		if (SoundPlaying) {
			return ;
		}
		SoundPlaying = true;

		StartCoroutine(WaitToPlay(false));
		MusicManager.Instance.PlaySound("net");



	}
}
