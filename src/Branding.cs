/*
 * Plays this object's alpha tween forward when the game state becomes Game, and rewinds and
 * disables it on Home, driven by the static state-change event.
 */
using UnityEngine;

public class Branding : MonoBehaviour
{
	private TweenAlpha tween;

	private void Awake()
	{
		tween = gameObject.GetComponent<TweenAlpha>();
		Game.OnChangeGameState += GameStateChanged;
	}

	private void OnDestroy()
	{
		// Unsubscribe so the static event stops calling this handler after the component is
		// destroyed.
		Game.OnChangeGameState -= GameStateChanged;
	}

	private void GameStateChanged(Game.GameState _state)
	{
		switch (_state)
		{
		case Game.GameState.Home:
			if (tween)
			{
				tween.ResetToBeginning();
				tween.enabled = false;
			}
			break;
		case Game.GameState.Game:
			if (tween)
			{
				tween.enabled = true;
				tween.PlayForward();
			}
			break;
		}
	}
}
