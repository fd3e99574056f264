/*
 * Plays game audio by clip name. Awake loads every clip under Resources/Sounds into a name-keyed
 * dictionary and adds a looping source for music, and each play method looks clips up there.
 * Volumes persist in PlayerPrefs, and isLoaded turns every play call into a no-op until Awake has
 * finished.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : Singleton<AudioManager> {
	#region VARIABLES
	[SerializeField]
	private AudioSource [] sound;
	private AudioSource music;
	private Dictionary<string,AudioClip> sounds;
    bool isLoaded = false;
	public float MusicVolume{ 
		get{return PlayerPrefs.GetFloat ("MusicVolume", 1);}
		set{music.volume=value;
			PlayerPrefs.SetFloat ("MusicVolume", value);
		}}

	public float SoundVolume {
		get{ return PlayerPrefs.GetFloat ("SoundVolume", 1);}
		set{ PlayerPrefs.SetFloat ("SoundVolume", value);}
	}

	#endregion

	#region FUNCTIONS

	void Awake(){
        AudioClip[] c = Resources.LoadAll<AudioClip>("Sounds");
		sounds =new Dictionary<string, AudioClip>();
		for (int i = 0; i < c.Length; i++) {
			// Clip names must be unique, since Dictionary.Add throws on a repeated key.
			sounds.Add(c[i].name,c[i]);
		}

		music =gameObject.AddComponent<AudioSource>();
		music.loop = true;

		mainCamera = Camera.main.transform;
		// Pushes the saved music volume, default 1, onto the new source through the setter.
		MusicVolume = MusicVolume;
        isLoaded = true;
	}
	Transform mainCamera;
	public void PlaySound(string name){
        if (!isLoaded)
            return;
		if (sounds.ContainsKey (name)) {
			  AudioSource.PlayClipAtPoint (sounds [name],mainCamera.position, SoundVolume);		
		}
		else {
			Debug.Log (string.Format ("Sound {0} is missing!", name));		
		}
	}
	int i=0;
    /// <summary>
    /// Cycles round-robin through the serialized sources so overlapping pitched sounds do not cut
    /// each other off. An empty name replays the source's current clip; a name not in the
    /// dictionary makes the lookup throw.
    /// </summary>
    public void PlaySound(float pitch, string name="Accept")
    {
        if (!isLoaded)
            return;
        
		if (name!=string.Empty)
			sound [i].clip = sounds [name];
		sound [i].pitch = pitch;
		sound [i].volume = SoundVolume;
		sound[i].Play ();
		if (++i >= sound.Length)
			i = 0;

	}

	public void PlayBackgroundMusic(string name){
        if (!isLoaded)
            return;
        
		if (sounds.ContainsKey (name)) {
			music.clip = sounds [name];
			music.Play ();
		}
		else {
			Debug.Log (string.Format ("Sound {0} is missing!", name));		
		}

	}

	#endregion
}
