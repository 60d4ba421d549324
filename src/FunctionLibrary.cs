using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Coroutines shared by the menu flow.
/// </summary>
public static class FunctionLibrary
{
	//move the overlay's alpha to alpha over time
	public static IEnumerator FadeScreen(SpriteRenderer overlay, float time, float alpha)
	{
		Color color = overlay.color;
		float start = color.a;

		for(float t = 0f; t < time; t += Time.deltaTime)
		{
			color.a = Mathf.Lerp(start, alpha, t / time);
			overlay.color = color;
			yield return null;
		}

		color.a = alpha;
		overlay.color = color;
	}

	//call action after time
	public static IEnumerator CallWithDelay(Action action, float time)
	{
		yield return new WaitForSeconds(time);
		action();
	}
}
