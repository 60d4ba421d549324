using UnityEngine;

/// <summary>
/// The in-level HUD: coins, distance, the power-up buttons and the revive button.
/// </summary>
public class MainGUI : MonoBehaviour 
{
	//ExtraSpeed, Shield and SonicBlast, in the order Setup gets them
	public GameObject[] powerupButtons;
	public GameObject reviveButton;
	public UILabel reviveLabel;
	public GameObject revivePickup;
	public UILabel coinsLabel;
	public UILabel distanceLabel;

	//hide the buttons and clear the counters
	public void Reset()
	{
		foreach(GameObject button in powerupButtons)
			button.SetActive(false);

		HideRevive();
		UpdateCoins(0);
		UpdateDistance(0);
	}

	//show the buttons of the power-ups in stock
	public void Setup(bool[] available)
	{
		for(int i = 0; i < powerupButtons.Length && i < available.Length; i++)
		{
			if(available[i])
				SetButton(powerupButtons[i], true);
		}
	}

	public void AddPowerupButton(string name)
	{
		SetButton(FindButton(name), true);
	}

	public void DisablePowerupButton(string name)
	{
		SetButton(FindButton(name), false);
	}

	//offer a revive, with the stock when it comes from there
	public void ShowRevive(bool fromStock)
	{
		reviveButton.SetActive(true);
		reviveLabel.text = fromStock ? "Revive x" + SaveManager.revive : "Revive";
	}

	public void HideRevive()
	{
		reviveButton.SetActive(false);
		revivePickup.SetActive(false);
	}

	public void RevivePickedUp()
	{
		revivePickup.SetActive(true);
	}

	public void UpdateCoins(int number)
	{
		coinsLabel.text = number.ToString();
	}

	public void UpdateDistance(int number)
	{
		distanceLabel.text = number.ToString();
	}

	private GameObject FindButton(string name)
	{
		return System.Array.Find(powerupButtons, button => button.name == name);
	}

	private void SetButton(GameObject button, bool enabled)
	{
		button.SetActive(true);
		UIButton uiButton = button.GetComponent<UIButton>();
		uiButton.enabled = enabled;
		uiButton.state = enabled ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled;
	}
}
