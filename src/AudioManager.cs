/*
 * Keeps one persistent AudioManager that plays looping background music on its own AudioSource and
 * sends one-shot sounds through NGUITools.PlaySound. Awake registers the singleton, copies the
 * inspector clips into statics, and follows Options music changes and pause. Start prepares the
 * music source, builds the sound-file path and loads the Soundtrack resource as home music.
 * PlaySound(string) loads a clip by name, from a file URL on iPhone and from Resources elsewhere.
 * Every playing path is gated on Options.soundEnabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour {
	
	private static AudioManager _instance;
	/// <summary>
	/// Holds the source of the last button sound, so PlayButtonSound can skip while it is still
	/// playing.
	/// </summary>
	public static AudioSource buttonSource;

	public AudioClip kHomeClip;
	public AudioClip kGameClip;
	public AudioClip kButtonClip;

	public static AudioClip homeClip;
	public static AudioClip gameClip;
	public static AudioClip buttonClip;
	
	private AudioSource asource;
	
	public string appDataPath = "/witch_Data";
	public static string name_ext = ".wav";
	
	public static string appPath  = string.Empty;
	public static string name_dir = "Audio";
	private string name_Soundtrack = "Soundtrack";
	
	
 	/// <summary>
 	/// When no manager exists yet, one is created on a new GameObject. Its Awake then claims
 	/// _instance, so callers always get a usable object.
 	/// </summary>
 	public static AudioManager instance {
 		get {
			if (_instance == null) {
				_instance = new GameObject("AudioManager").AddComponent<AudioManager>();
			}
			return _instance;   
 		}
 	}
	
	private void Start() {
		asource = GetComponent<AudioSource>();
		// Volume and looping are set only on a source created here. An AudioSource that already
		// exists keeps its own settings.
		if (asource == null) {

			asource			= gameObject.AddComponent<AudioSource>();	
		    asource.volume	= Options.musicVolume;
			asource.loop	= true;
		}
		
	
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
    	  	appPath = "file://" + Application.dataPath.Remove(Application.dataPath.IndexOf(appDataPath)) + "/" + name_dir;
		} else {
			appPath = "file://" + Application.dataPath + "/Resources/" + name_dir;
			// Elsewhere, clips are loaded from Resources by name, so no extension is added.
			name_ext = string.Empty;
		}
		
		
 		StartCoroutine(LoadSoundtrackFromFile(name_Soundtrack));
	}
	
	private void Awake() {
		
		// A second copy arriving with a new scene destroys itself, so only the first manager
		// survives across loads.
		if (_instance != null) {
			Destroy(gameObject);
			return;
		}
		
		_instance = this;
		homeClip = kHomeClip;
		gameClip = kGameClip;
		buttonClip = kButtonClip;
		
		DontDestroyOnLoad(this);
		
		Options.OnMusicChange		+= SetMusic;
		Pause.OnPause				+= SetPause;
		
	}
	
	IEnumerator LoadSoundtrackFromFile (string path) {
		// The clip is loaded from Resources at "Audio/Soundtrack" and applied before the single
		// yield.
		homeClip = Resources.Load<AudioClip>(name_dir + "/" + path);
		ChangeToHomeMusic();
		yield return null;
	}
	
	public void ChangeToHomeMusic() {
		if (!homeClip) {
			// A missing home clip falls back to the game clip. A missing game clip, by contrast,
			// leaves the current clip in place.
			homeClip = gameClip;
		}
		
		if (asource && asource.clip != homeClip) {
			asource.clip = homeClip;	
		}
		SetMusic(Options.musicEnabled);
	}
	
	public void ChangeToGameMusic() {
		if (!gameClip) {
			return;
		}
		
		if (asource && asource.clip != gameClip) {
			asource.clip = gameClip;
		}
		
		SetMusic(Options.musicEnabled);
	}
	
	public void SetPause(bool _value) {
		SetMusicVolume(_value ? Options.musicVolumeOnPause : Options.musicVolume);
	}
	
	public void SetMusicVolume(float volume) {
		if (asource) {
			asource.volume = volume;
		}
	}
	
	public void SetMusic(bool _value) {
		
		if (asource) {
			
			// Does nothing when the play state already matches the requested one.
			if (asource.isPlaying == _value) {
				return;
			}
		
			if (_value) {
				// Picks the volume from the current pause state before resuming playback.
				SetMusicVolume(Pause.isPaused ? Options.musicVolumeOnPause : Options.musicVolume);
				asource.Play();
			} else {
				asource.Pause();	
			}
		}
	}
	
	public static void PlaySound(string clipName) {
		if (instance && Options.soundEnabled) {
			
			instance.StartCoroutine(PlayFile(clipName));
		}
	}
	
	static public IEnumerator PlayFile(string name) {
				
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			string path = string.Format("{0}/{1}{2}", appPath, name, name_ext);
			WWW www = new WWW(path);
			
			if (www != null) {
				AudioClip audioClip = www.audioClip;
	        
				// Yields the WWW request until the streamed clip reports it is ready, then plays
				// it at full volume and pitch.
				while (!audioClip.isReadyToPlay) {
					yield return www;
				}
				
				PlaySound(audioClip);
			}
		} else {
			PlaySound(Resources.Load<AudioClip>(name_dir + "/" + name));
		}
	}
	
	public static AudioSource PlaySound(AudioClip _clip, float _volume, float _pitch) {
		if (Options.soundEnabled) {
			// Returns null when sound is off, which also leaves buttonSource null.
			return NGUITools.PlaySound(_clip, _volume, _pitch);
		}
		return null;
	}
	
	public static AudioSource PlaySound(AudioClip _clip, float _volume) {
		return PlaySound (_clip, _volume, 1f);
	}
	
	public static AudioSource PlaySound(AudioClip _clip) {
		return PlaySound (_clip, 1f, 1f);
	}
	
	public static void PlayButtonSound() {
		// Prevents button clicks from stacking: a new click sound starts only after the previous
		// one has finished.
		if (buttonSource && buttonSource.isPlaying) {
			return;
		}
		
		buttonSource = PlaySound(buttonClip, Options.soundVolume);
	}
}
