using UnityEngine;

/// <summary>
/// The finish menu: the run's coins and distance, the missions, the audio button, and the
/// RetryFinish and QuitFinish buttons.
/// </summary>
public class FinishMenu : MonoBehaviour 
{
	public MainMenu mainMenu;
	public UILabel coinsLabel;
	public UILabel distanceLabel;
	public UILabel audioLabel;
	public UILabel[] missionLabels;

	public void Setup(string[] missionTexts, string[] missionStatus, int coins, int distance, float time)
	{
		coinsLabel.text = coins.ToString();
		distanceLabel.text = distance.ToString();
		MainMenu.ShowMissions(missionLabels, missionTexts, missionStatus);
		ShowAudioState();
	}

	//hide after the transition
	public void Hide(float time)
	{
		StartCoroutine(FunctionLibrary.CallWithDelay(() => gameObject.SetActive(false), time));
	}

	//switch the audio as the main menu's button does
	public void UpdateAudioButton()
	{
		mainMenu.AudioToggle();
		ShowAudioState();
	}

	private void ShowAudioState()
	{
		audioLabel.text = mainMenu.audioLabel.text;
	}
}
