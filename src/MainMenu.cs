using UnityEngine;

/// <summary>
/// The main menu: a top panel with the play, arrow, shop and missions buttons, the panel the arrow
/// opens, the shop and the missions. Panels are switched at once; the times are the transitions'
/// lengths, during which GUIManager blocks the buttons.
/// </summary>
public class MainMenu : MonoBehaviour 
{
	public GameObject topPanel;
	public GameObject arrowPanel;
	public GameObject shopPanel;
	public GameObject missionsPanel;

	public UILabel coinsLabel;
	public UILabel bestDistanceLabel;
	public UILabel audioLabel;
	public UILabel[] missionLabels;
	public UILabel[] powerupLabels;
	public UILabel[] priceLabels;

	//initialization
	private void Start()
	{
		ShowAudioState();
	}

	public void ArrowButtonActivated(float time)
	{
		arrowPanel.SetActive(!arrowPanel.activeSelf);
	}

	public void ShopActivated(float time)
	{
		topPanel.SetActive(false);
		shopPanel.SetActive(true);
	}

	public void ShopDeactivated(float time)
	{
		shopPanel.SetActive(false);
		topPanel.SetActive(true);
	}

	public void MissionsActivated(float time)
	{
		missionsPanel.SetActive(!missionsPanel.activeSelf);
	}

	//switch sound and music together
	public void AudioToggle()
	{
		bool enabled = !Options.soundEnabled;
		Options.soundEnabled = enabled;
		Options.musicEnabled = enabled;

		ShowAudioState();
	}

	//show the menu from its top
	public void ShowTop()
	{
		gameObject.SetActive(true);
		topPanel.SetActive(true);
		arrowPanel.SetActive(false);
		shopPanel.SetActive(false);
		missionsPanel.SetActive(false);
	}

	public void Setup(int coins, int bestDistance, string[] missionTexts, string[] missionStatus, string[] powerups, string[] shopPrices)
	{
		coinsLabel.text = coins.ToString();
		bestDistanceLabel.text = bestDistance.ToString();
		ShowMissions(missionLabels, missionTexts, missionStatus);

		for(int i = 0; i < powerupLabels.Length; i++)
		{
			powerupLabels[i].text = powerups[i];
			priceLabels[i].text = shopPrices[i];
		}
	}

	//hide the menu after time, and tell how long that takes
	public float HideMenu(float time)
	{
		StartCoroutine(FunctionLibrary.CallWithDelay(() => gameObject.SetActive(false), time));
		return time;
	}

	public void ShowAudioState()
	{
		audioLabel.text = Options.soundEnabled ? "Audio on" : "Audio off";
	}

	//mission text and status, one label each
	public static void ShowMissions(UILabel[] labels, string[] texts, string[] status)
	{
		for(int i = 0; i < labels.Length && i < texts.Length; i++)
			labels[i].text = texts[i] + ": " + status[i];
	}
}
