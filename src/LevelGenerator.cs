using UnityEngine;

/// <summary>
/// Runs the level's generation: the layers move and spawn while it runs, at a speed multiplier
/// that grows over time up to maxMultiplier. A power-up can scale it for a while.
/// </summary>
public class LevelGenerator : MonoBehaviour 
{
	public float multiplierIncrease = 0.01f;
	public float maxMultiplier = 2f;

	public delegate void SpeedMultiplierHandler(float multiplier);
	public static event SpeedMultiplierHandler OnSpeedMultiplier;

	public delegate void StartGenerateHandler(bool value);
	public static event StartGenerateHandler OnStartGenerate;

	private float multiplier = 1f;
	private float extraMultiplier = 1f;
	private bool generating;
	private bool paused;

	//delegate subscription
	private void Awake()
	{
		GUIManager.OnPause += OnPause;
	}

	//delegate unsubscription
	private void OnDestroy()
	{
		GUIManager.OnPause -= OnPause;
	}

	//grow the speed while generating
	private void Update()
	{
		if(generating && !paused)
		{
			multiplier = Mathf.Min(maxMultiplier, multiplier + multiplierIncrease * Time.deltaTime);
			SendMultiplier();
		}
	}

	//start generating from the starting speed
	public void StartGenerate()
	{
		generating = true;
		paused = false;
		multiplier = 1f;
		SendMultiplier();

		if(OnStartGenerate != null)
			OnStartGenerate(true);
	}

	//stop generating
	public void StopGenerate()
	{
		generating = false;

		if(OnStartGenerate != null)
			OnStartGenerate(false);
	}

	//scale the speed, 1 for none
	public void SetExtraMultiplier(float value)
	{
		extraMultiplier = value;
		SendMultiplier();
	}

	public void OnPause(bool value)
	{
		paused = value;
	}

	private void SendMultiplier()
	{
		if(OnSpeedMultiplier != null)
			OnSpeedMultiplier(multiplier * extraMultiplier);
	}
}
