/*
 * Turns music and sound off in Settings and expects the checks hidden, the start menu track muted
 * and both flags saved. A second game on the same server and PlayerPrefs file must start with
 * music silent and the checks still hidden.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Head's Setting opens Settings, whose switches silence music and sound, saved in GameData
/// and kept after a restart.
/// </summary>
public class SettingsTests
{
	static AudioSource Music()
	{
		return MusicManager.Instance.GetComponentsInChildren<AudioSource>().Single(a => a.name == "startmenu");
	}

	[Fact]
	public void MusicAndSoundOffAreShownSavedAndKept()
	{
		string prefs;
		using (TestGame g = new TestGame())
		{
			prefs = g.Prefs;
			Assert.True(Music().isPlaying);
			g.Do("click Setting");
			g.Do("click MusicClick");
			g.Do("click SoundClick");
			Assert.Contains("Settings\n  MusicCheck hidden\n  SoundCheck hidden\n", g.Screen);
			Assert.True(Music().mute);
			GameData saved = ActiveStore.ASModel<GameData>.Repository.Single(e => e.UID == 0);
			// Both stored flags are expected true once both switches have been clicked off.
			Assert.True(saved.Music && saved.Sound);
			using (TestGame again = new TestGame(g.Server, prefs))
			{
				Assert.False(Music().isPlaying);
				again.Do("click Setting");
				Assert.Contains("Settings\n  MusicCheck hidden\n  SoundCheck hidden\n", again.Screen);
			}
		}
	}
}
