using UnityEngine;

/// <summary>
/// Missions completed by buying a shop item. Their texts and status go to the GUI at start and
/// after each completion; a completed mission is saved.
/// </summary>
public class MissionManager : MonoBehaviour 
{
	[System.Serializable]
	public class Mission
	{
		public string text;
		public string shopItem;
	}

	public GUIManager guiManager;
	public Mission[] missions;

	//send the missions to the GUI
	private void Start()
	{
		SendStatus();
	}

	//a shop item was bought
	public void ShopEvent(string item)
	{
		for(int i = 0; i < missions.Length; i++)
		{
			if(missions[i].shopItem == item && !IsCompleted(i))
			{
				PlayerPrefs.SetInt("Mission" + i, 1);
				PlayerPrefs.Save();

				SendStatus();
				guiManager.ShowMissionComplete(missions[i].text);
			}
		}
	}

	private bool IsCompleted(int index)
	{
		return PlayerPrefs.GetInt("Mission" + index) == 1;
	}

	private void SendStatus()
	{
		string[] texts = new string[missions.Length];
		string[] status = new string[missions.Length];

		for(int i = 0; i < missions.Length; i++)
		{
			texts[i] = missions[i].text;
			status[i] = IsCompleted(i) ? "Completed" : "Not completed";
		}

		guiManager.UpdateMissionStatus(texts, status);
	}
}
