/*
 * Plays music and sound effects through AudioSource components on this object and its children,
 * sorted by name into a music list and a sound list. Awake registers the instance and builds the
 * lists with SetList. Start restores both mute flags from the saved GameData with UID 0 and starts
 * the startmenu music. LoadMusic rebuilds the children from clips under Resources/Music, and the
 * lists see the new children only after SetList runs again.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
public class MusicManager : MonoBehaviour {
	
	private List<AudioSource> Sounds = new List<AudioSource>();
	private List<AudioSource> Musics = new List<AudioSource>();

	public List<AudioClip> All_Sounds = new List<AudioClip>();
	public List<GameObject> All_SoundsGo = new List<GameObject>();

	private static MusicManager instance;
	public static MusicManager Instance{
		get{
			return instance;
		}
	}

	public bool mu_slience;
	public bool so_slience;
	void Awake(){
		instance = this;
		mu_slience = false;
		so_slience = false;
		SetList();

	}

	void Start(){
		GameData gd = ActiveStore.ASModel<GameData>.Repository.Where(e=>e.UID == 0).FirstOrDefault();
		if(gd != null){
			this.mu_slience = gd.Music;
			this.so_slience = gd.Sound;
		}
		PlayMusic("startmenu");
	}

	public void StopAll(){
		AudioSource[] ass = this.gameObject.GetComponentsInChildren<AudioSource>();
		for(int i = 0;i < ass.Count();i++){
			ass[i].Stop();
		}
	}

	public void LoadMusic(){
		All_Sounds.Clear();
		Object[] oArray = Resources.LoadAll("Music",typeof(AudioClip));
		All_Sounds = oArray.Cast<AudioClip>().ToList();

		foreach(GameObject go in All_SoundsGo){
			DestroyImmediate(go);
		}
		All_SoundsGo.Clear();
		for(int i = 0;i < All_Sounds.Count();i++){
			GameObject go = new GameObject();
			// The child name is the part between the first and second underscore of the clip name,
			// so bgm_startmenu becomes startmenu. A clip name with no underscore throws here.
			go.name = All_Sounds[i].name.Split('_')[1];
			AudioSource AS = go.AddComponent<AudioSource>();
			AS.clip = All_Sounds[i];
			AS.playOnAwake = false;
			if(go.name.Contains("game1") || go.name.Contains("startmenu")){
				AS.loop = true;
			}
			go.transform.parent = this.gameObject.transform;
			All_SoundsGo.Add(go);
		}
	}

	public void PlaySound(string sound){
		if(so_slience)
			return;
		// Only the first source with a matching name is played, and an unknown name plays nothing.
		for(int i = 0;i < Sounds.Count();i++){
			if(Sounds[i].name == sound){
				Sounds[i].Play();
				break;
			}
		}
	}

	public void PlayMusic(string music){
		if(mu_slience)
			return;
		for(int i = 0;i < Musics.Count();i++){
			if(Musics[i].name == music){
				Musics[i].Play();
				break;
			}
		}
	}

	public void StopSound(string sound){
		if(so_slience)
			return;
		for(int i = 0;i < Sounds.Count();i++){
			if(Sounds[i].name == sound){
				Sounds[i].Stop();
				break;
			}
		}
	}

	public void MusicSlience(){
		// The flag and the saved Music field are each inverted on their own, then every music
		// source is muted or unmuted to match the flag.
		mu_slience = !mu_slience;
		var data = ActiveStore.ASModel<GameData>.Repository.Where(e=>e.UID == 0).FirstOrDefault();
		if(data != null){
			data.Music = !data.Music;
			data.Save();
		}
		for(int i = 0;i < Musics.Count();i++){
			Musics[i].mute = mu_slience;
		}
	}

	public void SoundSlience(){
		// Unlike MusicSlience, no source is muted here, so sounds stay quiet only through the
		// so_slience check in PlaySound.
		so_slience = !so_slience;
		var data = ActiveStore.ASModel<GameData>.Repository.Where(e=>e.UID == 0).FirstOrDefault();
		if(data != null){
			data.Sound = !data.Sound;
			data.Save();
		}
	}

	public void SetList(){
		Musics.Clear();
		Sounds.Clear();
		AudioSource[] ass = this.gameObject.GetComponentsInChildren<AudioSource>();
		for(int i = 0;i < ass.Count();i++){
			// Only sources named startmenu or game1 count as music, and every other AudioSource
			// found here counts as a sound.
			if(ass[i].name == "startmenu" || ass[i].name == "game1"){
				Musics.Add(ass[i]);
			}
			else{
				Sounds.Add(ass[i]);
			}
		}
	}

	public void ClickButton(){
		if(so_slience)
			return;
		PlaySound("button");
	}

	public bool CheckIsPlaying(string name){
		AudioSource[] ass = this.gameObject.GetComponentsInChildren<AudioSource>();
		for(int i = 0;i < ass.Count();i++){
			// Answers for the first source with that name only.
			if(ass[i].name == name){
				if(ass[i].isPlaying){
					return true;
				}else{
					return false;
				}
			}
		}
		return false;
	}
}
