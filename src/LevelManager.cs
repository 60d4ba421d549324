using UnityEngine;

/// <summary>
/// Starts, restarts and stops the level through LevelGenerator, and keeps the run's distance and
/// coins: the distance grows with the speed while the level generates.
/// </summary>
public class LevelManager : MonoBehaviour 
{
	public GUIManager guiManager;
	public LevelGenerator levelGenerator;
	public float metersPerSecond = 10f;

	private float distance;
	private int coins;
	private float speedMultiplier = 1f;
	private bool running;
	private bool paused;

	//delegate subscription
	private void Awake()
	{
		LevelGenerator.OnSpeedMultiplier += OnSpeedMultiplier;
		LevelGenerator.OnStartGenerate += OnStartGenerate;
		GUIManager.OnPause += OnPause;
	}

	//delegate unsubscription
	private void OnDestroy()
	{
		LevelGenerator.OnSpeedMultiplier -= OnSpeedMultiplier;
		LevelGenerator.OnStartGenerate -= OnStartGenerate;
		GUIManager.OnPause -= OnPause;
	}

	//count the distance
	private void Update()
	{
		if(running && !paused)
		{
			distance += metersPerSecond * speedMultiplier * Time.deltaTime;
			guiManager.UpdateDistance((int)distance);
		}
	}

	//start a new run
	public void StartLevel()
	{
		distance = 0f;
		coins = 0;
		guiManager.UpdateCoins(coins);
		guiManager.UpdateDistance(0);

		levelGenerator.StartGenerate();
	}

	//start the run again
	public void Restart()
	{
		levelGenerator.StopGenerate();
		StartLevel();
	}

	//leave the level
	public void QuitToMain()
	{
		levelGenerator.StopGenerate();
	}

	//the run is over: keep its coins and a better distance
	public void LevelEnded()
	{
		levelGenerator.StopGenerate();

		SaveManager.coinAmmount += coins;
		if((int)distance > SaveManager.bestDistance)
			SaveManager.bestDistance = (int)distance;
		SaveManager.SaveData();
	}

	public int CollectedCoins()
	{
		return coins;
	}

	//go on after a crash
	public void ReviveUsed()
	{
		levelGenerator.StartGenerate();
	}

	//a coin was picked up
	public void CollectCoin()
	{
		coins++;
		guiManager.UpdateCoins(coins);
	}

	public void OnSpeedMultiplier(float n)
	{
		speedMultiplier = n;
	}

	public void OnStartGenerate(bool value)
	{
		running = value;
		paused = false;
	}

	public void OnPause(bool value)
	{
		paused = value;
	}
}
