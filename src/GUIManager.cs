/*
 * Routes every named button press to the menus, the shop, and the power-up and level managers, and
 * moves the GUI between main menu, play, pause, crash and finish screens. Menu moves start the
 * InTransit coroutine, which blocks further presses for the animation time. Fades and delayed
 * calls such as Resume, Retry or QuitToMain use that same duration, so they fire once the panel
 * has hidden. Power-ups picked up during a run are spent before stock saved in the static
 * SaveManager counters, and every purchase or use of stock is saved at once.
 */
using UnityEngine;
using System.Collections;

public class GUIManager : MonoBehaviour 
{
	public LevelManager levelManager;
	public MissionManager missionManager;
	public PowerupManager powerupManager;

	public SpriteRenderer overlay;

	public MainMenu mainMenu;
	public MainGUI mainGUI;
	public PauseMenu pauseMenu;
	public FinishMenu finishMenu;
	public MissionNotification missionNotifications;

	public float shortTransitTime;
	public float longTransitTime;
	public float reviveCountdown;
	public string[] shopPrices;

	/// <summary>
	/// Raised with true when the pause menu opens and false on resume; MovingTogetherLayer
	/// subscribes to stop and restart scrolling.
	/// </summary>
	public delegate void PauseHandler(bool value);
	public static event PauseHandler OnPause;

	/// <summary>
	/// True while a menu animation runs; ButtonPressed ignores every press until InTransit clears
	/// it.
	/// </summary>
	private bool inTransit;
	private bool levelStarted;

	/// <summary>
	/// Latest mission texts and status from UpdateMissionStatus, reused by the main, pause and
	/// finish menus.
	/// </summary>
	private string[] missionTexts;
	private string[] missionStatus;

	/// <summary>
	/// Power-ups picked up in the current run, by index: 0 extra speed, 1 shield, 2 sonic blast, 3
	/// revive. It is sized from shopPrices, so four prices are needed.
	/// </summary>
	private bool[] powerupCollected;

	//initialization
	private void Start()
	{
		inTransit = false;
		levelStarted = false;
		powerupCollected = new bool[shopPrices.Length];
	}

	//respond to the button press
	public void ButtonPressed(string name)
	{
		//return if in transit
		if(inTransit)
			return;

		//decide what to do
		switch(name)
		{
			case "MainArrow":
				mainMenu.ArrowButtonActivated(shortTransitTime);

				// Locks input for as long as the menu animation takes.
				StartCoroutine("InTransit", shortTransitTime);
				break;
			case "Shop":
				mainMenu.ShopActivated(longTransitTime);

				StartCoroutine("InTransit", longTransitTime);
				break;
			case "Back":
				mainMenu.ShopDeactivated(longTransitTime);

				StartCoroutine("InTransit", longTransitTime);
				break;
			case "Missions":
				mainMenu.MissionsActivated(shortTransitTime);

				StartCoroutine("InTransit", shortTransitTime);
				break;
			case "PlayTriggerer":
				PlayTrigger();
				break;
			case "PauseShowButton":
				ShowPause();
				break;
			case "Resume":
				// Hide the pause menu and fade the overlay to 0, then call Resume only after the
				// full transit time, with input locked throughout.
				pauseMenu.Hide(longTransitTime);
				
				StartCoroutine("InTransit", longTransitTime);
				StartCoroutine(FunctionLibrary.FadeScreen(overlay, longTransitTime, 0f));
				StartCoroutine(FunctionLibrary.CallWithDelay(Resume, longTransitTime));
				break;
			case "Retry":
				pauseMenu.Hide(longTransitTime);
				
				StartCoroutine("InTransit", longTransitTime);
				StartCoroutine(FunctionLibrary.FadeScreen(overlay, longTransitTime, 0f));
				StartCoroutine(FunctionLibrary.CallWithDelay(Retry, longTransitTime));
				break;
			// Same flow as Retry, but it starts from the finish menu.
			case "RetryFinish":
				finishMenu.Hide(longTransitTime);
				
				StartCoroutine("InTransit", longTransitTime);
				StartCoroutine(FunctionLibrary.FadeScreen(overlay, longTransitTime, 0f));
				StartCoroutine(FunctionLibrary.CallWithDelay(Retry, longTransitTime));
				break;
			case "Quit":
				pauseMenu.Hide(longTransitTime);
				
				StartCoroutine("InTransit", longTransitTime);
				StartCoroutine(FunctionLibrary.FadeScreen(overlay, longTransitTime, 0f));
				StartCoroutine(FunctionLibrary.CallWithDelay(QuitToMain, longTransitTime));
				break;
			case "QuitFinish":
				finishMenu.Hide(longTransitTime);
				
				StartCoroutine("InTransit", longTransitTime);
				StartCoroutine(FunctionLibrary.FadeScreen(overlay, longTransitTime, 0f));
				StartCoroutine(FunctionLibrary.CallWithDelay(QuitToMain, longTransitTime));
				break;
			case "BuySpeed":
				BuySpeed();
				break;
			case "BuyShield":
				BuyShield();
				break;
			case "BuySonicBlast":
				BuySonicBlast();
				break;
			case "BuyRevive":
				BuyRevive();
				break;
			case "ExtraSpeed":
				UseExtraSpeed();
				break;
			case "Shield":
				UseShield();
				break;
			case "SonicBlast":
				UseSonicBlast();
				break;
			case "Revive":
				UseRevive();
				break;
			case "AudioEnabler":
				mainMenu.AudioToggle();
				break;
			case "AudioEnablerF":
				finishMenu.UpdateAudioButton();
				break;
			case "FacebookPost":
				break;
			case "TwitterPost":
				break;
			case "GooglePost":
				break;
		}
	}

	//show crash screen
	public void ShowCrashScreen(int distance)
	{
		// A revive picked up this run is checked first. ShowRevive gets false for a pickup and
		// true for saved stock, and both cases start the countdown.
		if(powerupCollected[3])
		{
			mainGUI.ShowRevive(false);
			// Started with the string overload so UseRevive can stop it by name.
			StartCoroutine("ReviveCountdown", distance);
		}
		else if(SaveManager.revive > 0)
		{
			mainGUI.ShowRevive(true);
			StartCoroutine("ReviveCountdown", distance);
		}
		else
		{
			// No revive is available, so the run ends at once.
			ShowFinishScreen(distance);
		}
	}

	//show finish screen
	public void ShowFinishScreen(int distance)
	{
		levelManager.LevelEnded();
		
		//switch panels
		mainGUI.gameObject.SetActive(false);
		finishMenu.gameObject.SetActive(true);
		// The same helper with 0f clears the overlay when menus close.
		StartCoroutine(FunctionLibrary.FadeScreen(overlay, longTransitTime, 0.7f));
		
		finishMenu.Setup(missionTexts, missionStatus, levelManager.CollectedCoins(), distance, longTransitTime);
	}

	//show powerup status
	public void ShowPowerup(string name)
	{
		// Speed, shield and sonic blast pickups get a button. A revive only updates its indicator
		// and is spent later from the crash screen.
		switch(name)
		{
			case "ExtraSpeed":
				powerupCollected[0] = true;
				mainGUI.AddPowerupButton(name);
				break;
			case "Shield":
				powerupCollected[1] = true;
				mainGUI.AddPowerupButton(name);
				break;
			case "SonicBlast":
				powerupCollected[2] = true;
				mainGUI.AddPowerupButton(name);
				break;
			case "Revive":
				powerupCollected[3] = true;
				mainGUI.RevivePickedUp();
				break;
		}
	}

	//update coins GUI
	public void UpdateCoins(int number)
	{
		mainGUI.UpdateCoins(number);
	}

	//update distance GUI
	public void UpdateDistance(int number)
	{
		mainGUI.UpdateDistance(number);
	}
	
	//resume the game
	public void Resume()
	{
		//switch GUI components
		mainGUI.gameObject.SetActive(true);
		pauseMenu.gameObject.SetActive(false);

		// Lets subscribed layers move again.
		OnPause(false);
	}

	//retry playing
	public void Retry()
	{
		//switch GUI components
		mainGUI.gameObject.SetActive(true);
		mainGUI.Reset();
		// Buttons start enabled only for power-ups with saved stock; pickups add theirs later
		// through ShowPowerup.
		mainGUI.Setup(new bool[]{SaveManager.extraSpeed > 0, SaveManager.shield > 0, SaveManager.sonicWave > 0});
		pauseMenu.gameObject.SetActive(false);
		// Power-ups picked up in the last run are gone.
		powerupCollected = new bool[shopPrices.Length];

		//restart the level
		powerupManager.Reset();
		levelManager.Restart();
	}

	//quit to main menu
	public void QuitToMain()
	{
		// Clearing this lets PlayTriggerer start a new level again.
		levelStarted = false;

		// Refreshes the main menu with saved coins, best distance, missions and stock.
		UpdateGUIData();

		//switch GUI
		mainMenu.ShowTop();

		//quit the level
		levelManager.QuitToMain();
	}

	//update mission textes
	public void UpdateMissionStatus(string[] texts, string[] status)
	{
		// The arrays are stored as given and shown on the next menu refresh.
		missionTexts = texts;
		missionStatus = status;

		UpdateGUIData();
	}

	//show popup that goal has been completed
	public void ShowMissionComplete(string missionText)
	{
		missionNotifications.ShowNotification(missionText);
	}

	//in transit (block all buttons)
	private IEnumerator InTransit(float time)
	{
		inTransit = true;
		yield return new WaitForSeconds(time);
		inTransit = false;
	}

	//count to revive and then go to finish
	private IEnumerator ReviveCountdown(int distance)
	{
		// If Revive is not pressed within reviveCountdown seconds, the run ends.
		yield return new WaitForSeconds(reviveCountdown);
		mainGUI.HideRevive();
		ShowFinishScreen(distance);
	}

	//update data for GUI
	private void UpdateGUIData()
	{
		// Stock counts go out as strings in shop order, matching the shopPrices indices.
		string[] powerups = new string[]{SaveManager.extraSpeed.ToString(), SaveManager.shield.ToString(), SaveManager.sonicWave.ToString(), SaveManager.revive.ToString()};
		mainMenu.Setup(SaveManager.coinAmmount, SaveManager.bestDistance, missionTexts, missionStatus, powerups, shopPrices);
	}

	//trigger the play level (again!)
	private void PlayTrigger()
	{
		// Guards against starting the level twice.
		if(!levelStarted)
		{
			levelStarted = true;
			// HideMenu returns its animation time, which becomes the input lock length.
			StartCoroutine("InTransit", mainMenu.HideMenu(longTransitTime));

			mainGUI.gameObject.SetActive(true);
			mainGUI.Reset();
			mainGUI.Setup(new bool[]{SaveManager.extraSpeed > 0, SaveManager.shield > 0, SaveManager.sonicWave > 0});
			powerupCollected = new bool[shopPrices.Length];

			levelManager.StartLevel();
		}
	}

	//show pause screen
	private void ShowPause()
	{
		// Pausing uses the same gate as power-up use.
		if(powerupManager.CanUsePowerup())
		{
			//switch GUI components
			mainGUI.gameObject.SetActive(false);
			pauseMenu.gameObject.SetActive(true);
			StartCoroutine(FunctionLibrary.FadeScreen(overlay, longTransitTime, 0.7f));
			pauseMenu.Setup(missionTexts, missionStatus, longTransitTime);
			StartCoroutine("InTransit", longTransitTime);

			OnPause(true);
		}
	}

	//buy extra speed powerup
	private void BuySpeed()
	{
		// Example: with 100 coins and price 80, 100 - 80 = 20 ≥ 0, so the buy leaves 20 coins;
		// with price 120 nothing changes. int.Parse throws if the entry is not an integer.
		int cost = int.Parse(shopPrices[0]);
		if(SaveManager.coinAmmount - cost >= 0)
		{
			SaveManager.coinAmmount -= cost;
			SaveManager.extraSpeed++;
			SaveManager.SaveData();

			// Reported only after the purchase is saved, so missions see the new stock.
			missionManager.ShopEvent("ExtraSpeed");
			UpdateGUIData();
		}
	}

	//buy shield
	private void BuyShield()
	{
		int cost = int.Parse(shopPrices[1]);
		if(SaveManager.coinAmmount - cost >= 0)
		{
			SaveManager.coinAmmount -= cost;
			SaveManager.shield++;
			SaveManager.SaveData();
			
			missionManager.ShopEvent("Shield");
			UpdateGUIData();
		}
	}

	//buy sonic blast
	private void BuySonicBlast()
	{
		int cost = int.Parse(shopPrices[2]);
		if(SaveManager.coinAmmount - cost >= 0)
		{			
			SaveManager.coinAmmount -= cost;
			SaveManager.sonicWave++;
			SaveManager.SaveData();
			
			missionManager.ShopEvent("SonicBlast");
			UpdateGUIData();
		}
	}

	//buy revive
	private void BuyRevive()
	{
		int cost = int.Parse(shopPrices[3]);
		if(SaveManager.coinAmmount - cost >= 0)
		{
			
			SaveManager.coinAmmount -= cost;
			SaveManager.revive++;
			SaveManager.SaveData();
			
			missionManager.ShopEvent("Revive");
			UpdateGUIData();
		}
	}

	//use extra speed powerup
	private void UseExtraSpeed()
	{
		//if can use the power up
		if(!powerupManager.CanUsePowerup())
			return;
		
		//if there is powerup
		if(powerupCollected[0])
			powerupCollected[0] = false;
		else
		{
			SaveManager.extraSpeed--;
			SaveManager.SaveData();
		}
		
		mainGUI.DisablePowerupButton("ExtraSpeed");
		// The button is disabled before the effect starts.
		powerupManager.ExtraSpeed();
	}

	//use shield
	private void UseShield()
	{
		//if can use the power up
		if(!powerupManager.CanUsePowerup())
			return;

		//if there is powerup
		if(powerupCollected[1])
			powerupCollected[1] = false;
		else
		{
			SaveManager.shield--;
			SaveManager.SaveData();
		}
		
		mainGUI.DisablePowerupButton("Shield");
		powerupManager.Shield();
	}

	//use sonic blast
	private void UseSonicBlast()
	{
		//if can use the power up
		if(!powerupManager.CanUsePowerup())
			return;
		
		//if there is powerup
		if(powerupCollected[2])
			powerupCollected[2] = false;
		else
		{
			SaveManager.sonicWave--;
			SaveManager.SaveData();
		}
		
		mainGUI.DisablePowerupButton("SonicBlast");
		powerupManager.SonicBlast();
	}

	//use revive
	private void UseRevive()
	{
		// Stops the pending finish screen. This path has no CanUsePowerup check.
		StopCoroutine("ReviveCountdown");

		//if there is powerup
		if(powerupCollected[3])
			powerupCollected[3] = false;
		else
		{
			SaveManager.revive--;
			SaveManager.SaveData();
		}

		mainGUI.HideRevive();
		// The level is told first, then the power-up manager applies the revive.
		levelManager.ReviveUsed();
		powerupManager.Revive();
	}
}
