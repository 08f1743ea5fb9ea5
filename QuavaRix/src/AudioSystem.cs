/*
 * Central sound player, reached through a singleton that is either found in the scene or spawned
 * from a prefab. PlaySound resolves a clip name through the index table built in Start, or loads
 * it from Resources if the name is missing. It scales the volume by the on/off sound option and
 * plays the clip on the scene's AudioListener. Separate sources for music, ambience, bike idle,
 * siren and nitro are switched by setMusicState, using the saved option and OptionsSystem
 * sound-change events. Bike pitch is set as a target and eased toward it every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using QuavaRix.StatsSystem;

public class AudioSystem : MonoBehaviour {

	static AudioSystem instance;
	public Dictionary<string, int> AudioClipsID = new Dictionary<string, int>();
	public AudioClip[] AudioClips;
	static AudioListener mListener;
	public int idleFirstTime;
	//music
	public AudioSource musicAudioSource;
	public bool PlayMusic;
	//ambient
	public AudioSource ambientAudioSource;
	public bool PlayAmbient;
	//bikeIdle
	public AudioSource bikeAudioSource;
	public bool PlayBikeIdle;
	AudioSource audioCenter;
	//siren
	public AudioSource sirenAudioSource;
	public AudioSource sirenBackAudioSource;
	public TweenVolume sirenTWeen ;
	//nitro
	public AudioSource nitroAudioSource;
	//lerp var
	private float pitch = 1;
	public static float SoundStatus;

	/// <summary>
	/// PlaySound passes these member names through ToString, so each one must match a key
	/// registered in Start.
	/// </summary>
	public enum SoundClip
	{
		whoosh2,
		woosh5,
		rings,
		winSound,
		CollectibleCollect,
		positive
	}
	
	public static AudioSystem Instance
	{
		get
		{
			// An AudioSystem already in the scene is used as it is. Only a freshly instantiated
			// prefab takes its bike source from the object named Ghost and enables its sources
			// from the Play flags.
			if (instance == null) 
			{
				instance = FindObjectOfType(typeof(AudioSystem)) as AudioSystem;
			}
			if (instance == null) 
			{
				GameObject audioCenter = Instantiate(Resources.Load("soundfx/AudioCenter", typeof(GameObject))) as GameObject;
				instance = audioCenter.GetComponent<AudioSystem>();
				instance.bikeAudioSource = GameObject.Find("Ghost").GetComponent<AudioSource>();
				instance.bikeAudioSource.enabled = instance.PlayBikeIdle;
				instance.ambientAudioSource.enabled = instance.PlayAmbient;
				instance.musicAudioSource.enabled = instance.PlayMusic;
			}
			return instance;
		}
	}

	void OnEnable()
	{
		OptionsSystem.OnSoundChange +=setMusicState;
	}
	
	void OnDisable()
	{
		OptionsSystem.OnSoundChange -= setMusicState;
	}

	static float mGlobalVolume = 1;
	
	public static float FXVolume
	{
		get
		{
			// Reads the saved option on every access and reduces it to 0 or 1, so effects play at
			// full volume or not at all. It also refreshes SoundStatus, which Mute relies on. The
			// setter ignores assigned values.
			SoundStatus = PlayerStatistics.getValue("Option_Sound");

			if(SoundStatus > 0) mGlobalVolume = 1f;
			else mGlobalVolume = 0f;

			return mGlobalVolume;
		}
		set
		{
		}
	}

	void setMusicState(float state)
	{
		// Music needs exactly 1, while the other sources only need a nonzero value: a state of 0.5
		// turns ambient, bike, siren and nitro on but leaves music off.
		if(state ==1){
			musicAudioSource.enabled = true;
		}else{
			musicAudioSource.enabled =false;
		}

		if(state == 0)
		{
			ambientAudioSource.enabled =false;
			bikeAudioSource.enabled =false;
			sirenAudioSource.enabled=false;
			sirenBackAudioSource.enabled=false;
			nitroAudioSource.enabled=false;
		}else{
			ambientAudioSource.enabled =true;
			bikeAudioSource.enabled =true;
			sirenAudioSource.enabled=true;
			sirenBackAudioSource.enabled=true;
			nitroAudioSource.enabled=true;
		}


	}

	public static AudioSource PlaySound(string clip, bool loop = false, int side = 0)
	{
		return PlaySound(clip, 1, 1, loop, side);
	}

	public static AudioSource PlaySound(string clip, float volume, bool loop = false, int side = 0)
	{
		return PlaySound(clip, volume, 1, loop, side);
	}
	public static AudioSource PlaySound(SoundClip clip){
		return PlaySound(clip.ToString(), 1, 1, false, 0);
	}

	public static AudioSource PlaySound(string playclip, float volume, float pitch, bool loop = false, int side = 0)
	{
		AudioClip ac = null;
		int clipId;
		// A name missing from the table logs an error and is then tried as a Resources path. The
		// call returns null only if that load also fails.
		if (Instance.AudioClipsID.TryGetValue(playclip, out clipId))
			ac = Instance.AudioClips[clipId];
		if(ac == null)
		{
			Debug.LogError(playclip + "is not in the Audio Dictionary");
			ac = Resources.Load("SoundFx/" + playclip, typeof(AudioClip)) as AudioClip;
		}

		if(ac == null)
		{
			Debug.LogWarning(playclip + " does not exist in resources");
			return null;
		}

		// With sound off, FXVolume is 0, so the threshold check below skips playback and the call
		// returns null.
		volume *= FXVolume;

		if (ac != null && volume > 0.01f)
		{

			// Reuses the cached listener while it is active. Otherwise it searches the scene, and
			// as a last resort adds a listener to the main camera or to any camera.
			if (mListener == null || !NGUITools.GetActive(mListener))
			{
				mListener = FindObjectOfType(typeof(AudioListener)) as AudioListener;
				
				if (mListener == null)
				{
					Camera cam = Camera.main;
					if (cam == null) cam = FindObjectOfType(typeof(Camera)) as Camera;
					
					if (cam != null)
						mListener = cam.gameObject.AddComponent<AudioListener>();
				}
			}
			
			if (mListener != null && mListener.enabled && NGUITools.GetActive(mListener.gameObject) )
			{
				// Every sound shares the listener's single AudioSource, so the pan and pitch set
				// here carry over to later one-shots. A looping call replaces the clip of any
				// earlier loop.
				AudioSource source = mListener.audio;
				
				if (source == null)
					source = mListener.gameObject.AddComponent<AudioSource>();
				
				source.pan = side;
				source.pitch = pitch;

				if (!loop)
				{
					source.PlayOneShot(ac, volume);
				}
				else 
				{
					source.loop = true;
					source.clip = ac;
					source.Play();
				}
				return source;
			}
		}
		return null;
		
	}

	/// <summary>
	/// Turning the siren on plays it, starts the back layer half a second later at full volume and
	/// runs the tween forward over 1 second. Turning it off reverses the tween over 3 seconds and
	/// silences the back layer at once.
	/// </summary>
	public static void crankUpSiren(bool yes){

		if(Instance.sirenAudioSource == null) return;
		if(yes){
			Instance.sirenAudioSource.Play();
			Instance.sirenBackAudioSource.volume = 1;
			Instance.sirenBackAudioSource.PlayDelayed(0.5f);
			Instance.sirenTWeen.duration = 1;
			Instance.sirenTWeen.PlayForward();
		}else{
			Instance.sirenTWeen.duration = 3;
			Instance.sirenTWeen.PlayReverse();
			Instance.sirenBackAudioSource.volume = 0;
		
		}
	}
	
	public static void RevBike(float pitch)
	{
		RevBike (pitch, false);
	}
	
	public static void RevBike(float pitch, bool reset)
	{
		Instance.pitch = pitch;
		if (reset)
			Instance.StartCoroutine(Instance.RevBack());
	}
	
	IEnumerator RevBack()
	{
		// Raises the pitch by 0.02 per step until it reaches 1 plus 1% of the speed gained since
		// the start. For example, 50 units above start speed gives a target of 1.5, which takes 25
		// steps from 1.0.
		while (pitch < (WorldMovement.Speed - WorldMovement.StartSpeed)*0.01+1)
		{
			yield return new WaitForSeconds(0.001f);
			pitch += 0.02f;
		}
	}

	public static void playNitro(){
		// Uses the cached field rather than Instance, so Instance must already have been resolved.
		instance.nitroAudioSource.Play();
	}

	public static void stopNitro(){
		instance.nitroAudioSource.Stop();
	}
	
	
	void Start()
	{

		// Each index must match that clip's position in the AudioClips array assigned in the
		// inspector.
		AudioClipsID.Add("climb", 0);
		AudioClipsID.Add("closeLeft", 1);
		AudioClipsID.Add("closeRight", 2);
		AudioClipsID.Add("coinGroupSuccess2", 3);
		AudioClipsID.Add("CollectibleCollect", 4);
		AudioClipsID.Add("Crash", 5);
		AudioClipsID.Add("Crash1", 6);
		AudioClipsID.Add("driveby0", 7);
		AudioClipsID.Add("driveby1", 8);
		AudioClipsID.Add("flapWings", 9);
		AudioClipsID.Add("gasFill", 10);
		AudioClipsID.Add("gulp", 11);
		AudioClipsID.Add("Jump", 12);
		AudioClipsID.Add("land", 13);
		AudioClipsID.Add("lootcoin1", 14);
		AudioClipsID.Add("lootcoin2", 15);
		AudioClipsID.Add("rings", 16);
		AudioClipsID.Add("rocket2", 17);
		AudioClipsID.Add("scooterPassBy", 18);
		AudioClipsID.Add("signSpin", 19);
		AudioClipsID.Add("Spring Bass2", 20);
		AudioClipsID.Add("starCollect", 21);
		AudioClipsID.Add("StartBoing", 22);
		AudioClipsID.Add("tally", 23);
		AudioClipsID.Add("Voice_boyHooray1", 24);
		AudioClipsID.Add("Voice_boyHooray2", 25);
		AudioClipsID.Add("Voice_boyHooray3", 26);
		AudioClipsID.Add("Voice_boyHooray4", 27);
		AudioClipsID.Add("Voice_boyHooray5", 28);
		AudioClipsID.Add("Voice_boyOh", 29);
		AudioClipsID.Add("whoosh2", 30);
		AudioClipsID.Add("winSound", 31);
		AudioClipsID.Add("woosh5", 32);
		AudioClipsID.Add("Voice_boyCrash", 33);
		AudioClipsID.Add("warpWhoosh2", 34);
		AudioClipsID.Add("armorLand", 35);
		AudioClipsID.Add("armorLost", 36);
		AudioClipsID.Add("Ding", 37);
		AudioClipsID.Add("blip", 38);
		AudioClipsID.Add("award", 39);
		AudioClipsID.Add("coinGroupSuccess", 40);
		AudioClipsID.Add("cash", 41);
		AudioClipsID.Add("Button_Sound_03", 42);
		AudioClipsID.Add("Success", 43);
		AudioClipsID.Add("buzzer", 44);
		AudioClipsID.Add("positive", 45);
		AudioClipsID.Add("endrun", 46);
		AudioClipsID.Add("buttonclick", 47);
		AudioClipsID.Add("nitro", 48);
		AudioClipsID.Add("woodbreak", 49);
		AudioClipsID.Add("glass-break", 50);

		setMusicState(PlayerStatistics.getValue("Option_Sound"));
	}
	
	public static void BikeVolume(float volume)
	{
		Instance.bikeAudioSource.volume = volume * FXVolume;
	}

	void Update()
	{
		if (pitch != bikeAudioSource.pitch)
		{
			// Each frame closes a fraction 8×deltaTime of the remaining gap, about 0.13 at 60 fps,
			// so the pitch approaches the target smoothly instead of jumping.
			bikeAudioSource.pitch = Mathf.Lerp(bikeAudioSource.pitch, pitch, 8*Time.deltaTime);
		}
	}

	public static void Mute(bool state){
		if(state){
			Instance.setMusicState(0);
		}else{
			// Restores the last value of SoundStatus. It starts at 0 and changes only when
			// FXVolume is read.
			Instance.setMusicState(SoundStatus);
		}
	} 


	
	
}
