/*
 * Drives the menu scene's flow, from the main menu panels to a level, its pause and finish menus,
 * the shop and the powerups. Each test starts with its own saved text, using keys such as
 * coinAmmount, bestDistance, extraSpeed and revive. It clicks named buttons, waiting where a panel
 * transition must finish, and asserts on labels, on shown objects and on SaveManager's counts. The
 * ground tile's x shows whether the level is moving.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>What the menu flow does, driven through the example's menu scene.</summary>
public class MenuSceneTests : World
{
	/// <summary>
	/// The world x of the first ground tile; it falls while the level scrolls and stays put when
	/// idle or paused.
	/// </summary>
	private float groundX { get { return Find("Tile0").transform.position.x; } }

	private void Press(string button, float wait = 0f)
	{
		Click(button);
		// Waits after the click, because buttons do nothing while a transition is running.
		host.Wait(wait);
	}

	private void PlayLevel(string saved = "")
	{
		Start("menu", saved);
		// The 1.1 s lets the transition into the level finish.
		Press("PlayTriggerer", 1.1f);
	}

	private void Crash()
	{
		host.Run("crash");
	}

	[Fact]
	public void MainMenuButtonsSwitchPanelsAndWaitForTheirTransition()
	{
		Start("menu", "coinAmmount\t40\nbestDistance\t7\n");
		Assert.Equal("40", Label("Coins"));
		Assert.Equal("7", Label("BestDistance"));
		Press("MainArrow", 0.5f);
		Assert.True(Shown("ArrowPanel"));
		Press("Missions", 0.5f);
		Assert.True(Shown("MissionsPanel"));
		Assert.Equal("Buy a shield: Not completed", Label("Mission2"));
		Press("Shop");
		Assert.True(Shown("ShopPanel"));
		Assert.False(Shown("Top"));
		Press("Back");
		// Back, clicked while the shop transition is still running, is ignored; after 1 s it
		// works.
		Assert.True(Shown("ShopPanel"), "buttons wait for the transition");
		host.Wait(1f);
		Press("Back");
		Assert.True(Shown("Top"));
		Assert.False(Shown("ShopPanel"));
	}

	[Fact]
	public void PlayTriggererStartsTheLevelWithTheSavedPowerups()
	{
		Start("menu", "extraSpeed\t1\n");
		float x = groundX;
		host.Wait(0.5f);
		// The ground stays idle on the menu until Play is pressed.
		Assert.Equal(x, groundX);
		Press("PlayTriggerer");
		Assert.True(Shown("MainGUI"));
		// Only powerups in stock show a button: one extraSpeed, and no shield or sonic wave.
		Assert.True(Shown("ExtraSpeed"));
		Assert.False(Shown("Shield"));
		Assert.False(Shown("SonicBlast"));
		host.Wait(1.1f);
		Assert.False(Shown("MainMenu"));
		Assert.True(groundX < x - 90f, "the layers move");
		// After 1.1 s the ground has moved over 90 units and the distance reads 11.
		Assert.Equal("11", Label("Distance"));
		host.Wait(3f);
		Assert.Contains(Find("PowerupLayer").transform.Cast<Transform>(), t => t.gameObject.activeSelf);
		GameObject strip = new GameObject("Strip");
		// A strip whose Part0 and Part1 are 400 units wide, with a Label child between them that
		// has no renderer.
		Transform[] parts = { new GameObject("Part0").transform, new GameObject("Label").transform, new GameObject("Part1").transform };
		foreach (Transform part in parts)
			part.parent = strip.transform;
		parts[0].gameObject.AddComponent<SpriteRenderer>().size = new Vector2(400f, 80f);
		parts[2].gameObject.AddComponent<SpriteRenderer>().size = new Vector2(400f, 80f);
		strip.AddComponent<MovingTogetherLayer>().container = strip.transform;
		host.Frames(1);
		// After one frame Part1 sits at x 400, right after Part0's width; the Label takes no room.
		Assert.Equal(400f, parts[2].position.x);
	}

	[Fact]
	public void PauseStopsTheLevelAndResumeRetryAndQuitLeaveIt()
	{
		PlayLevel();
		Press("PauseShowButton", 1f);
		Assert.True(Shown("PauseMenu"));
		// The overlay dims to alpha 0.7 while paused and returns to 0 after Quit.
		Assert.Equal(0.7f, Find("Overlay").GetComponent<SpriteRenderer>().color.a, 3);
		float x = groundX;
		host.Wait(1f);
		Assert.Equal(x, groundX);
		Press("Resume", 1.1f);
		Assert.True(Shown("MainGUI"));
		Assert.False(Shown("PauseMenu"));
		Assert.True(groundX < x);
		host.Run("coin 3");
		Press("PauseShowButton", 1f);
		Press("Retry", 1.1f);
		// Retry resets the 3 run coins and the distance.
		Assert.Equal("0", Label("RunCoins"));
		Assert.InRange(int.Parse(Label("Distance")), 0, 2);
		Press("PauseShowButton", 1f);
		Press("Quit", 1.1f);
		Assert.True(Shown("Top"));
		x = groundX;
		host.Wait(0.5f);
		Assert.Equal(x, groundX);
		Assert.Equal(0f, Find("Overlay").GetComponent<SpriteRenderer>().color.a);
	}

	[Fact]
	public void ShopSpendsCoinsSavesAndCompletesMissions()
	{
		Start("menu", "coinAmmount\t130\n");
		Press("Shop", 1.1f);
		Press("BuySpeed");
		Press("BuyShield");
		// Speed and shield together cost 125 of the 130 coins, leaving 5.
		Assert.Equal(5, SaveManager.coinAmmount);
		Assert.Equal("5", Label("Coins"));
		Assert.Equal("1", Label("ShieldStock"));
		Assert.Equal("Buy a shield", Label("MissionComplete"));
		Assert.Equal("Buy a shield: Completed", Label("Mission2"));
		Press("BuyRevive");
		// Revive costs more than the 5 coins left, so nothing is bought.
		Assert.Equal(5, SaveManager.coinAmmount);
		Assert.Equal(0, SaveManager.revive);
		host.Wait(3.1f);
		// The mission banner hides within 3.1 s.
		Assert.False(Shown("MissionComplete"));
		Start("menu");
		Assert.Equal("5", Label("Coins"));
		Assert.Equal(1, SaveManager.extraSpeed);
		Assert.Equal(1, SaveManager.shield);
		Assert.Equal("Buy an extra speed: Completed", Label("Mission1"));
	}

	[Fact]
	public void PowerupUsesThePickedUpOneFirstThenTheStockAndDisablesItsButton()
	{
		PlayLevel("extraSpeed\t2\nshield\t1\n");
		host.Run("pickup ExtraSpeed");
		float x = groundX;
		host.Wait(0.5f);
		float normal = x - groundX;
		Press("ExtraSpeed");
		// The picked-up speed powerup is used before the stock, which stays at 2.
		Assert.Equal(2, SaveManager.extraSpeed);
		Assert.False(Find("ExtraSpeed").GetComponent<UIButton>().enabled);
		x = groundX;
		host.Wait(0.5f);
		// Extra speed at least 1.8 times the ground's movement over the same 0.5 s.
		Assert.True(x - groundX > normal * 1.8f, "extra speed doubles the level's speed");
		host.Wait(5f);
		Press("ExtraSpeed");
		// Pressing again after the first use takes nothing from the stock.
		Assert.Equal(2, SaveManager.extraSpeed);
		host.Run("pickup Shield");
		Assert.True(Find("Shield").GetComponent<UIButton>().enabled);
		Press("PauseShowButton", 1f);
		Press("Retry", 1.1f);
		Press("ExtraSpeed");
		// After Retry nothing is picked up, so the press uses the stock, 2 to 1.
		Assert.Equal(1, SaveManager.extraSpeed);
		host.Wait(5.1f);
		Press("Shield");
		Assert.Equal(0, SaveManager.shield);
	}

	[Fact]
	public void PauseIsRefusedWhileAPowerupRuns()
	{
		PlayLevel("sonicWave\t1\n");
		Press("SonicBlast");
		Press("PauseShowButton");
		// Pause is refused while the sonic blast runs; it works again 5 s later.
		Assert.False(Shown("PauseMenu"));
		host.Wait(5f);
		Press("PauseShowButton");
		Assert.True(Shown("PauseMenu"));
	}

	[Fact]
	public void CrashOffersReviveForItsCountdownThenFinishes()
	{
		PlayLevel("revive\t1\ncoinAmmount\t10\n");
		host.Run("coin 4");
		host.Wait(1f);
		Crash();
		Assert.True(Shown("Revive"));
		Assert.Equal("Revive x1", Label("ReviveText"));
		// The revive offer lasts about 3 s: the finish menu is still closed at 2.9 s and open at
		// 3.1 s.
		host.Wait(2.9f);
		Assert.False(Shown("FinishMenu"));
		host.Wait(0.2f);
		Assert.False(Shown("Revive"));
		Assert.True(Shown("FinishMenu"));
		Assert.Equal("4", Label("FinishCoins"));
		Assert.Equal("21", Label("FinishDistance"));
		// The finish adds the 4 run coins to the saved 10 and saves the distance of 21 as the
		// best.
		Assert.Equal(14, SaveManager.coinAmmount);
		Assert.Equal(21, SaveManager.bestDistance);
		Press("QuitFinish", 1.1f);
		Assert.Equal("14", Label("Coins"));
		Assert.Equal("21", Label("BestDistance"));
	}

	[Fact]
	public void ReviveCancelsTheFinishAndTheRunGoesOn()
	{
		PlayLevel();
		host.Run("pickup Revive");
		Assert.True(Shown("RevivePickedUp"));
		Crash();
		// A picked-up revive is offered without a stock count, and using it leaves the saved
		// revive at 0.
		Assert.Equal("Revive", Label("ReviveText"));
		Press("Revive");
		Assert.False(Shown("Revive"));
		host.Wait(4f);
		Assert.False(Shown("FinishMenu"));
		// 4 s after the revive, the distance reads 48 to 55 and no finish has come.
		Assert.InRange(int.Parse(Label("Distance")), 48, 55);
		Assert.Equal(0, SaveManager.revive);
		Crash();
		// A second crash with no revive left goes straight to the finish menu.
		Assert.True(Shown("FinishMenu"));
		Press("RetryFinish", 1.1f);
		Assert.True(Shown("MainGUI"));
		Assert.InRange(int.Parse(Label("Distance")), 0, 2);
	}

	[Fact]
	public void HudCountsAndAudioButtonsSwitchSoundAndMusic()
	{
		PlayLevel();
		host.Run("coin 2");
		Assert.Equal("2", Label("RunCoins"));
		Crash();
		// The finish menu's audio button turns off sound and music together, and the main menu's
		// label shows the new state.
		Press("AudioEnablerF");
		Assert.False(Options.soundEnabled);
		Assert.False(Options.musicEnabled);
		Assert.Equal("Audio off", Label("FinishAudio"));
		Press("QuitFinish", 1.1f);
		Press("MainArrow", 0.5f);
		Assert.Equal("Audio off", Label("Audio"));
		Press("AudioEnabler");
		Assert.True(Options.soundEnabled && Options.musicEnabled);
		Assert.Equal("Audio on", Label("Audio"));
	}

	[Fact]
	public void UnloadingTheSceneLeavesNoDestroyedScriptInTheStaticEvents()
	{
		PlayLevel();
		Unload();
		Assert.Empty(DeadHandlers());
	}
}
