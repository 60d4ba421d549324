using UnityEngine;

/// <summary>
/// Runs one power-up at a time for powerupTime seconds. None can start while another runs or
/// while no level runs.
/// </summary>
public class PowerupManager : MonoBehaviour 
{
	public LevelGenerator levelGenerator;
	public float powerupTime = 5f;
	public float extraSpeedMultiplier = 2f;

	private bool levelRunning;
	private bool running;

	//delegate subscription
	private void Awake()
	{
		LevelGenerator.OnStartGenerate += OnStartGenerate;
	}

	//delegate unsubscription
	private void OnDestroy()
	{
		LevelGenerator.OnStartGenerate -= OnStartGenerate;
	}

	//end any running power-up
	public void Reset()
	{
		CancelInvoke("EndPowerup");
		EndPowerup();
	}

	public bool CanUsePowerup()
	{
		return levelRunning && !running;
	}

	//faster level for a while
	public void ExtraSpeed()
	{
		StartPowerup();
		levelGenerator.SetExtraMultiplier(extraSpeedMultiplier);
	}

	public void Shield()
	{
		StartPowerup();
	}

	public void SonicBlast()
	{
		StartPowerup();
	}

	//the revived run starts protected
	public void Revive()
	{
		StartPowerup();
	}

	private void StartPowerup()
	{
		running = true;
		Invoke("EndPowerup", powerupTime);
	}

	private void EndPowerup()
	{
		running = false;
		levelGenerator.SetExtraMultiplier(1f);
	}

	public void OnStartGenerate(bool value)
	{
		levelRunning = value;
	}
}
