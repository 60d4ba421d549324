/*
 * Keeps the pause state in the static isPaused, freezes or restores Time.timeScale, swaps the
 * played and paused panels and raises OnPause. The first instance stays and later duplicates
 * destroy themselves. Start and every Game reset unpause.
 */
using UnityEngine;

public class Pause : MonoBehaviour {

	public delegate void PauseHandler(bool value);
	
	public static event PauseHandler OnPause = delegate {};

	public GameObject pausedPanel;
	public GameObject playedPanel;

	
	private static Pause _instance = null;

	public static bool isPaused = false;

	void Start() {
		Reset();
	}

	protected void Awake(){
		if (_instance != null) {
			Destroy(gameObject);
			return;
		}

		_instance = this;

		Game.OnReset += Reset;
	}

	void OnDestroy() {
		Game.OnReset -= Reset;
	}

	public static Pause instance {
		get {
			if ( _instance == null ) {
				_instance = new Pause();
			}
			
			return _instance;
		}
	}

	void Reset() {
		SetPause(false);
	}

	void SetPause(bool value) {
		isPaused = value;

		// A timeScale of 0 stops scaled time, so deltaTime-driven movement halts while paused.
		Time.timeScale = value ? 0f : 1f;

		if(playedPanel) {
			playedPanel.SetActive(!value);
		}

		if(pausedPanel) {
			pausedPanel.SetActive(value);
		}



		try {
			OnPause(value);
		} catch(System.Exception e) { }
	}

	/// <summary>
	/// Goes through the instance property, so it works from any script.
	/// </summary>
	public static void Set(bool value) {
		instance.SetPause(value);
	}
}
