using UnityEngine;

/// <summary>
/// The pause menu: the missions, and the Resume, Retry and Quit buttons.
/// </summary>
public class PauseMenu : MonoBehaviour 
{
	public UILabel[] missionLabels;

	public void Setup(string[] missionTexts, string[] missionStatus, float time)
	{
		MainMenu.ShowMissions(missionLabels, missionTexts, missionStatus);
	}

	//hide after the transition
	public void Hide(float time)
	{
		StartCoroutine(FunctionLibrary.CallWithDelay(() => gameObject.SetActive(false), time));
	}
}
