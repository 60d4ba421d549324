using UnityEngine;
using System.Collections;

/// <summary>
/// Shows a completed mission's text for showTime seconds.
/// </summary>
public class MissionNotification : MonoBehaviour 
{
	public UILabel label;
	public float showTime = 3f;

	public void ShowNotification(string text)
	{
		label.text = text;
		label.gameObject.SetActive(true);

		StopCoroutine("HideNotification");
		StartCoroutine("HideNotification");
	}

	private IEnumerator HideNotification()
	{
		yield return new WaitForSeconds(showTime);
		label.gameObject.SetActive(false);
	}
}
