/*
 * Drives the game scene as a player would, through World's host. Each test starts the scene with
 * its own saved prefs text, feeds input commands such as "tap", "press" or "key space" or clicks
 * named buttons, and advances simulated time with host.Wait or host.Frames. It then asserts on the
 * static state of Game, Score, Shop, Options and ZoneManager, and on which named objects are
 * shown. Play begins a run, and Touch makes the hero collide with a tagged object. A second Start
 * in the same test reloads whatever the game saved, because World writes the given text only when
 * the prefs file is still missing.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>What the game scene does, driven through the example's scene as a player would.</summary>
public class GameSceneTests : World
{
	/// <summary>
	/// Read through Hero.instance on every use, so it always refers to the hero of the latest
	/// Start.
	/// </summary>
	private Hero hero { get { return Hero.instance; } }
	/// <summary>
	/// The hero's local y, which the depth tests compare against minDepth and maxDepth.
	/// </summary>
	private float height { get { return hero.GetLocalPosition().y; } }

	/// <summary>
	/// The saved text holds tab-separated key and value lines, such as "hearts\t0\n", and World
	/// writes it only if this test's prefs file does not exist yet.
	/// </summary>
	private void Play(string saved = "")
	{
		Start("game", saved);
		// A tap on the home screen starts the run, as TapOnHomeStartsARunButAButtonDoesNot checks.
		host.Run("tap");
	}

	/// <summary>Something tagged touches the hero: a pickup or an obstacle.</summary>
	private GameObject Touch(string tag)
	{
		// A 10 by 10 collider is placed on the hero and one frame is run, so the contact is
		// handled before the caller asserts; the object is returned so the caller can destroy it.
		GameObject o = new GameObject(tag) { tag = tag };
		o.AddComponent<Collider2D>().size = new Vector2(10f, 10f);
		o.transform.position = hero.transform.position;
		host.Frames(1);
		return o;
	}

	[Fact]
	public void StartShowsHomeOnly()
	{
		Start("game");
		Assert.Equal(Game.GameState.Home, Game.instance.GetState());
		Assert.True(Shown("Home"));
		// Only the Home entry of the windows dictionary may be active at start.
		Assert.Equal(new[] { "Home" }, Game.instance.windows.Values.Where(w => w.activeSelf).Select(w => w.name));
	}

	[Fact]
	public void TapOnHomeStartsARunButAButtonDoesNot()
	{
		Start("game");
		Click("Missions");
		Click("MissionsBack");
		// Closing Missions leaves the state at Missions, so the later tap must start the run from
		// there.
		Assert.Equal(Game.GameState.Missions, Game.instance.GetState());
		// Set to 99 so the assertion below can show that starting the run resets the score.
		Score.score = 99;
		host.Run("tap");
		Assert.Equal(Game.GameState.Game, Game.instance.GetState());
		Assert.True(Shown("Play"));
		Assert.False(Shown("Home"));
		Assert.True(Score.score < 99, "the run starts from a reset score");
	}

	[Fact]
	public void HoldingRaisesTheHeroAndReleaseSinksItInsideItsDepths()
	{
		Play();
		// The hero is given 1.5 s first because it ignores input before a starting distance (see
		// HeroIgnoresInputBeforeStartingDistanceAndOnButtons).
		host.Wait(1.5f);
		float start = height;
		host.Run("press");
		host.Wait(0.3f);
		Assert.True(height > start);
		Assert.True(hero.transform.eulerAngles.z > 0f, "tilts up while rising");
		host.Wait(1.5f);
		// While held, the height settles between 110 and minDepth, so minDepth acts as the upper
		// bound; after release, maxDepth is the lower bound checked at the end.
		Assert.InRange(height, 110f, hero.minDepth);
		Assert.True(hero.GetSpeed() > hero.kStartAvatarSpeed);
		host.Run("release");
		host.Wait(0.2f);
		Assert.True(hero.transform.eulerAngles.z < 0f, "tilts down while sinking");
		host.Wait(2f);
		Assert.InRange(height, hero.maxDepth, -100f);
	}

	[Fact]
	public void DistanceBecomesScoreAndHighscore()
	{
		Play();
		host.Wait(1f);
		// One second of running gives 450 to 560 points, about 500 per second, and on a fresh save
		// the highscore follows the score.
		Assert.InRange(Score.score, 450, 560);
		Assert.Equal(Score.score.ToString(), Label("Score"));
		Assert.Equal(Score.score, Score.highscore);
		Assert.Equal(Score.highscore.ToString(), Label("Best"));
	}

	[Fact]
	public void PickupsCountAndActivate()
	{
		Play();
		Touch("Coin");
		Assert.Equal(1, Shop.currCoins);
		// A fresh save starts with 500 coins, so a single coin gives 1 for the run and 501 in
		// total.
		Assert.Equal(501, Shop.coins);
		Assert.Equal("1", Label("RunCoins"));
		Touch("Bomb");
		Touch("Heart");
		// A fresh save holds 3 bombs and 3 hearts, so one pickup of each makes 4.
		Assert.Equal(4, Shop.bombs);
		Assert.Equal(4, Shop.hearts);
		Assert.Equal("4", Label("BombButton"));
		Touch("Shield");
		Assert.True(hero.activeShield.activeSelf);
		Assert.True(hero.invulnerabilityAnim.enabled);
		int score = Score.score;
		Touch("Boost");
		Assert.True(hero.activeBoost.activeSelf);
		host.Wait(1f);
		// One second of boost adds 2300 to 2700 points, about five times the unboosted 500.
		Assert.InRange(Score.score - score, 2300, 2700);
	}

	[Fact]
	public void ObstacleFailsAndWithoutHeartsFinishOpensTwoSecondsLater()
	{
		// With no stored hearts no respawn is offered, and the Finish window opens between 1.9 and
		// 2.1 s after the fail.
		Play("hearts\t0\n");
		host.Wait(0.5f);
		Touch("Obstacle");
		Assert.Equal(Game.GameState.PreFinish, Game.instance.GetState());
		Assert.False(Shown("RespawnButton"));
		host.Wait(1.9f);
		Assert.False(Shown("Finish"));
		host.Wait(0.2f);
		Assert.True(Shown("Finish"));
		Assert.Equal(Game.GameState.Finish, Game.instance.GetState());
		Click("FinishHome");
		Assert.Equal(Game.GameState.Home, Game.instance.GetState());
		Assert.True(Shown("Home"));
		Assert.False(Shown("Play"));
	}

	[Fact]
	public void ObstacleWithStoredHeartsOffersRespawn()
	{
		Play();
		Touch("Obstacle");
		Assert.Equal(Game.GameState.PreFinish, Game.instance.GetState());
		Assert.True(Shown("RespawnButton"));
		// With hearts, the respawn offer keeps Finish closed for 3 s, and at 3.1 s the death
		// animation plays.
		host.Wait(3f);
		Assert.False(Shown("Finish"));
		host.Wait(0.1f);
		Assert.Equal("death", hero.animation.AnimationName);
	}

	[Fact]
	public void RespawnSpendsAHeartKeepsTheDistanceAndProtectsForThreeSeconds()
	{
		Play();
		host.Wait(1f);
		// The obstacle is destroyed so it cannot hit the respawned hero again.
		Object.Destroy(Touch("Obstacle"));
		int score = Score.score;
		Click("RespawnButton");
		// Respawning spends one of the fresh save's 3 hearts.
		Assert.Equal(2, Shop.hearts);
		Assert.Equal(Game.GameState.Game, Game.instance.GetState());
		Assert.False(Shown("RespawnButton"));
		Assert.True(hero.invulnerabilityAnim.enabled);
		host.Wait(1f);
		Assert.True(Score.score > score + 400, "the run goes on from the same distance");
		// Protection is on just after the respawn and off 3.1 s later.
		host.Wait(2.1f);
		Assert.False(hero.invulnerabilityAnim.enabled);
	}

	[Fact]
	public void SpaceDropsABombButNotWhileBoosting()
	{
		Play();
		host.Run("key space");
		// One of the 3 starting bombs is dropped, leaving 2 and exactly one ActiveBomb clone.
		Assert.Equal(2, Shop.bombs);
		Assert.Single(Engine.Objects(), o => o.name == "ActiveBomb(Clone)");
		Click("BoostButton");
		host.Run("key space");
		// While boosting, space drops nothing more, so the clone count stays at one.
		Assert.Single(Engine.Objects(), o => o.name == "ActiveBomb(Clone)");
	}

	[Fact]
	public void BoostAndShieldButtons()
	{
		Play();
		Click("ShieldButton");
		Assert.True(hero.activeShield.activeSelf);
		Touch("Obstacle");
		// The shield absorbs the obstacle, so the run goes on.
		Assert.Equal(Game.GameState.Game, Game.instance.GetState());
		Click("BoostButton");
		Assert.True(hero.activeBoost.activeSelf);
		host.Wait(3.1f);
		// Stops the progress bar from hiding itself, so the check below shows that ending the
		// second boost alone hides the indicator.
		hero.activeBoost.GetComponent<CircleProgressBar>().hideOnFinish = false;
		Click("BoostButton");
		host.Wait(3.1f);
		Assert.False(hero.activeBoost.activeSelf, "the boost's indicator goes with the boost");
	}

	[Fact]
	public void PauseStopsTimeSwapsPanelsAndLowersMusic()
	{
		Play();
		AudioSource music = Find("AudioManager").GetComponent<AudioSource>();
		Click("PauseButton");
		Assert.Equal(Game.GameState.Pause, Game.instance.GetState());
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Shown("Paused"));
		Assert.False(Shown("Played"));
		// Pausing sets the music to musicVolumeOnPause, and unpausing restores musicVolume.
		Assert.Equal(Options.musicVolumeOnPause, music.volume);
		int score = Score.score;
		host.Wait(1f);
		// With timeScale at 0, a second of waiting adds no score.
		Assert.Equal(score, Score.score);
		Click("Unpause");
		Assert.Equal(Game.GameState.Game, Game.instance.GetState());
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Shown("Played"));
		Assert.Equal(Options.musicVolume, music.volume);
	}

	[Fact]
	public void WindowsOpenAndCloseAndQuitEndsTheGame()
	{
		Start("game");
		// Each triple names the opening button, the window it shows and the button that closes it.
		foreach (string[] w in new[] { new[] { "Options", "OptionsWindow", "OptionsBack" }, new[] { "Missions", "MissionsWindow", "MissionsBack" }, new[] { "Shop", "ShopWindow", "ShopBack" }, new[] { "InApp", "InAppWindow", "InAppBack" }, new[] { "Exit", "LeaveGame", "Stay" } })
		{
			Click(w[0]);
			Assert.True(Shown(w[1]), w[1]);
			Click(w[2]);
			Assert.False(Shown(w[1]), w[1]);
		}
		Click("Options");
		Click("Exit");
		// Exit clicked while Options is open must not open the leave prompt.
		Assert.False(Shown("LeaveGame"), "the leave prompt opens from home only");
		Click("OptionsBack");
		Click("Exit");
		Click("Quit");
		Assert.True(host.quit);
	}

	[Fact]
	public void OptionTogglesAreSavedAndReloaded()
	{
		Start("game");
		AudioSource music = Find("AudioManager").GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		Click("Options");
		Click("Music");
		Click("Sound");
		Click("Push");
		Assert.False(music.isPlaying);
		Assert.False(Shown("MusicOn"));
		Assert.True(Shown("MusicOff"));
		// Restarting reloads the toggles from the prefs file the game wrote, so all three stay off
		// and the music stays silent.
		Start("game");
		Assert.False(Options.musicEnabled);
		Assert.False(Options.soundEnabled);
		Assert.False(Options.pushNotificationsEnabled);
		Assert.False(Find("AudioManager").GetComponent<AudioSource>().isPlaying);
		Click("Options");
		Click("Music");
		Assert.True(Find("AudioManager").GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void ShopSellsAtCostManagerPricesWithinLimitsAndSaves()
	{
		// 450 coins and 6 boosts; BuyBoost changes nothing, so 6 is where boost buying stops.
		Start("game", "coins\t450\nboosts\t6\n");
		Click("Shop");
		Assert.Equal("x1", Label("HeartPack"));
		Assert.Equal("200", Label("HeartPrice"));
		Click("BuyBoost");
		Assert.Equal(450, Shop.coins);
		Assert.Equal(6, Shop.boosts);
		Click("BuyHeart");
		Click("BuyHeart");
		// Two hearts at 200 each take 450 down to 50 and the hearts from 3 to 5; a third buy
		// changes nothing.
		Assert.Equal(50, Shop.coins);
		Assert.Equal(5, Shop.hearts);
		Assert.Equal("5", Label("HeartStock"));
		Click("BuyHeart");
		Assert.Equal(50, Shop.coins);
		Assert.Equal(5, Shop.hearts);
		// Coins, hearts and boosts survive a restart through the prefs file.
		Start("game");
		Assert.Equal(50, Shop.coins);
		Assert.Equal(5, Shop.hearts);
		Assert.Equal(6, Shop.boosts);
	}

	[Fact]
	public void ExactlyEnoughCoinsBuysThoughAListenerFails()
	{
		Start("game", "coins\t200\n");
		Click("Shop");
		Click("BuyBomb");
		// A bomb costs 100, so 200 coins buy one and leave exactly enough for the next.
		Assert.Equal(100, Shop.coins);
		// The second purchase must still complete, taking coins to 0 and bombs from 3 to 5, even
		// though this listener throws.
		Shop.OnChange += (type, value) => throw new System.InvalidOperationException("a broken label");
		Click("BuyBomb");
		Assert.Equal(0, Shop.coins);
		Assert.Equal(5, Shop.bombs);
	}

	[Fact]
	public void InAppPurchasesGrantNothingUnpaidAndWorkWhenATestPays()
	{
		Start("game");
		host.Wait(0.1f);
		Click("InApp");
		Click("Pack1");
		host.Wait(0.1f);
		// Pack1 is unpaid, so the coins stay at the starting 500.
		Assert.Equal(500, Shop.coins);
		AndroidInAppPurchaseManager.instance.payForPurchases = true;
		Click("Pack2");
		host.Wait(0.1f);
		// Once payments succeed, Pack2 adds 3000 coins.
		Assert.Equal(3500, Shop.coins);
		Click("RemoveAds");
		host.Wait(0.1f);
		Assert.False(Options.adsEnabled);
		Assert.False(Shown("RemoveAds"));
		Click("RestoreAds");
		host.Wait(0.1f);
		Assert.True(Options.adsEnabled);
		Assert.True(Shown("RemoveAds"));
	}

	[Fact]
	public void AdsShowWhenOnOnly()
	{
		Play("hearts\t0\n");
		// With ads on, one video plays when the run starts, and one interstitial shows when the
		// Finish window opens.
		Assert.Equal(1, AdColony.videosShown);
		Touch("Obstacle");
		host.Wait(2.1f);
		Assert.Equal(1, AndroidAdMobController.instance.interstitialsShown);
		Click("FinishHome");
		Options.adsEnabled = false;
		host.Run("tap");
		Touch("Obstacle");
		host.Wait(2.1f);
		Assert.True(Shown("Finish"));
		// With ads off, the second finish adds no interstitial.
		Assert.Equal(1, AndroidAdMobController.instance.interstitialsShown);
	}

	[Fact]
	public void SoundsPlayOnlyWhenSoundIsOn()
	{
		Start("game");
		Assert.Equal("Soundtrack", Find("AudioManager").GetComponent<AudioSource>().clip.name);
		host.Wait(0.2f);
		host.Run("tap");
		// Cleared so that only the sounds from here on are recorded.
		AudioSource.played.Clear();
		Touch("Coin");
		Touch("Boost");
		host.Wait(0.2f);
		Click("PauseButton");
		Click("Unpause");
		// Protection is turned off so the obstacle counts as a hit.
		hero.SetInvulnerability(false);
		Touch("Obstacle");
		// The pause and unpause clicks together record a single Button entry.
		Assert.Equal(new[] { "Coin", "Boost", "Button", "Dead" }, AudioSource.played);
		host.Wait(2f);
		Click("RespawnButton");
		Click("PauseButton");
		Click("PauseHome");
		Click("Options");
		Click("Sound");
		host.Wait(0.2f);
		AudioSource.played.Clear();
		Click("Shop");
		Click("ShopBack");
		host.Run("tap");
		Touch("Coin");
		hero.SetInvulnerability(false);
		Touch("Obstacle");
		// After Sound is switched off, no clip plays for clicks, pickups or a crash.
		Assert.Empty(AudioSource.played);
	}

	[Fact]
	public void ZonesChangeWithDistanceSlowingScrollingAndPausingObstacles()
	{
		Play();
		hero.SetInvulnerabilityForSeconds(60f);
		Transform obstacles = Find("ObjectGenerator").transform;
		Material sky = Find("Sky").GetComponent<Renderer>().material;
		float before = sky.mainTextureOffset.x;
		host.Wait(1f);
		float normal = sky.mainTextureOffset.x - before;
		// Frames run until a zone change starts its speed modifier, for at most 600 frames.
		for (int i = 0; i < 600 && ZoneManager.GetModifierSpeed() == 0f; i++)
			host.Frames(1);
		host.Wait(1f);
		Click("PauseButton");
		Click("PauseHome");
		// Going home resets the zones: Forest back at x 0 and Cemetery hidden.
		Assert.Equal(0f, Find("Forest").transform.localPosition.x);
		Assert.False(Shown("Cemetery"));
		host.Run("tap");
		hero.SetInvulnerabilityForSeconds(60f);
		for (int i = 0; i < 600 && ZoneManager.GetModifierSpeed() == 0f; i++)
			host.Frames(1);
		// A fresh run reaches the Cemetery change between 5000 and 5100 points.
		Assert.InRange(Score.score, 5000, 5100);
		Assert.Equal(ZoneManager.ZoneType.CEMETERY, ZoneManager.currZoneType);
		Assert.True(Shown("Cemetery") && Shown("Forest"));
		Transform[] groups = obstacles.Cast<Transform>().ToArray();
		before = sky.mainTextureOffset.x;
		host.Wait(1f);
		// During the change, the sky scrolls at under half its speed from the first second of the
		// run.
		Assert.True(sky.mainTextureOffset.x - before < normal * 0.5f, "the background slows during the change");
		host.Wait(0.9f);
		// No new obstacle group appears in the first 1.9 s of the change.
		Assert.Empty(obstacles.Cast<Transform>().Except(groups));
		host.Wait(2.5f);
		// 4.4 s in, the change is over: Forest is hidden and new groups come again.
		Assert.Equal(0f, ZoneManager.GetModifierSpeed());
		Assert.False(Shown("Forest"));
		Assert.True(Shown("Cemetery"));
		Assert.NotEmpty(obstacles.Cast<Transform>().Except(groups));
	}

	[Fact]
	public void ObstacleGroupsComeEveryGroupWidthAndClearOnReset()
	{
		Play();
		hero.SetInvulnerabilityForSeconds(60f);
		Transform obstacles = Find("ObjectGenerator").transform;
		host.Wait(1.9f);
		// No group exists at 1.9 s; the first one appears by 2.1 s.
		Assert.Equal(0, obstacles.childCount);
		host.Wait(0.2f);
		Transform group = obstacles.GetChild(0);
		Assert.Equal(42f, group.localScale.x);
		Assert.False(group.GetChild(0).gameObject.activeSelf);
		float x = group.localPosition.x;
		host.Wait(0.5f);
		Assert.True(group.localPosition.x < x);
		host.Wait(0.6f);
		Assert.True(group.GetChild(0).gameObject.activeSelf, "children switch on as they near");
		host.Wait(1f);
		// A second group exists by 4.2 s, about 2 s after the first.
		Assert.Equal(2, obstacles.childCount);
		Click("PauseButton");
		Click("PauseHome");
		host.Frames(1);
		Assert.Equal(0, obstacles.childCount);
		// Going home removes the groups and leaves no destroyed script in a static event.
		Assert.Empty(DeadHandlers());
	}

	[Fact]
	public void OneBonusEveryRepeatRateDuringARunClearedOnReset()
	{
		Play();
		hero.SetInvulnerabilityForSeconds(60f);
		Transform bonuses = Find("BonusGenerator").transform;
		// The first bonus appears between 9.8 and 10.1 s.
		host.Wait(9.8f);
		Assert.Equal(0, bonuses.childCount);
		host.Wait(0.3f);
		Assert.Equal(1, bonuses.childCount);
		Assert.Contains(bonuses.GetChild(0).tag, new[] { "Boost", "Shield", "Bomb", "Heart" });
		// The bonus y stays 50 units inside each edge; with a height of 300 that is within plus or
		// minus 100.
		Assert.InRange(bonuses.GetChild(0).localPosition.y, -Settings.height / 2f + 50f, Settings.height / 2f - 50f);
		Click("PauseButton");
		Click("PauseHome");
		host.Frames(1);
		Assert.Equal(0, bonuses.childCount);
	}

	[Fact]
	public void BackgroundsScrollWithTheHeroAndKeepTheirShaderAndLayer()
	{
		Play();
		Renderer hills = Find("Hills").GetComponent<Renderer>();
		Assert.Equal("Sprites/Default", hills.material.shader.name);
		Assert.Equal("Background", hills.sortingLayerName);
		Assert.Equal(-1, hills.sortingOrder);
		Assert.Equal(300f, Settings.height);
		host.Wait(1f);
		// One second of scrolling moves the hills texture by 0.45 to 0.52.
		Assert.InRange(hills.material.mainTextureOffset.x, 0.45f, 0.52f);
	}

	[Fact]
	public void BarsBrandPlayObjectAndTorpedo()
	{
		Start("game");
		Assert.True(Shown("TapToPlay"));
		TweenAlpha brand = Find("Brand").GetComponent<TweenAlpha>();
		Assert.False(brand.enabled);
		host.Run("tap");
		Assert.True(brand.enabled);
		Transform torpedo = Find("Torpedo").transform;
		float y = torpedo.position.y;
		host.Wait(0.1f);
		Assert.NotEqual(y, torpedo.position.y);
		// Within 0.1 s the torpedo has moved to a y between -200 and -199.
		Assert.InRange(torpedo.position.y, -200f, -199f);
		Click("BoostButton");
		UISprite fill = hero.activeBoost.GetComponent<UISprite>();
		host.Wait(1.5f);
		// Halfway through, the boost bar is about half full, so a boost lasts about 3 s; it is
		// gone by 3.1 s.
		Assert.InRange(fill.fillAmount, 0.4f, 0.6f);
		host.Wait(1.6f);
		Assert.False(hero.activeBoost.activeSelf);
	}

	[Fact]
	public void GameHidesOnlyTheTopWindowAndRefusesPauseAfterAFail()
	{
		Start("game");
		Click("Options");
		Click("Shop");
		// Shop is open above Options, so OptionsBack leaves Options shown; it closes only once
		// Shop is closed.
		Click("OptionsBack");
		Assert.True(Shown("OptionsWindow"));
		Click("ShopBack");
		Click("OptionsBack");
		Assert.False(Shown("OptionsWindow"));
		host.Run("tap");
		Touch("Obstacle");
		Click("PauseButton");
		Assert.Equal(Game.GameState.PreFinish, Game.instance.GetState());
		// Pause is refused after a fail: the state stays PreFinish and time runs on.
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void HeroIgnoresInputBeforeStartingDistanceAndOnButtons()
	{
		Play();
		// The hold at the screen centre comes right after the start, so the height stays at 0.
		Hold(Vector3.zero, 0.5f);
		Assert.Equal(0f, height);
		host.Run("release");
		host.Wait(1.2f);
		Hold(Find("BombButton").transform.position, 0.5f);
		// After 1.2 s more, a hold over the bomb button does not lift the hero, which sinks below
		// -20.
		Assert.True(height < -20f, "a press on a button does not lift the hero");
	}

	[Fact]
	public void HeroFollowsInputManagerWhenAskedTo()
	{
		Play();
		host.Wait(1.5f);
		hero.useInputMngr = true;
		hero.enabled = false;
		hero.enabled = true;
		float start = height;
		Hold(Vector3.zero, 0.5f);
		Assert.True(height > start + 20f);
	}

	[Fact]
	public void RandomBonusFollowsTheChancesAsWeights()
	{
		Start("game");
		// Of 900 draws, about 300, 200, 300 and 100 land on boost, shield, bomb and heart,
		// matching weights of 3:2:3:1.
		ILookup<Shop.CollectionType, int> drawn = Enumerable.Range(0, 900).ToLookup(i => BonusGenerator.GetRandomCollectionType());
		Assert.Empty(drawn[Shop.CollectionType.NULL]);
		Assert.InRange(drawn[Shop.CollectionType.BOOST].Count(), 250, 350);
		Assert.InRange(drawn[Shop.CollectionType.SHIELD].Count(), 160, 240);
		Assert.InRange(drawn[Shop.CollectionType.BOMB].Count(), 250, 350);
		Assert.InRange(drawn[Shop.CollectionType.HEART].Count(), 70, 130);
		BonusGenerator.boostChance = 0f;
		BonusGenerator.shieldChance = 0f;
		BonusGenerator.bombChance = 0f;
		// With the other chances at 0, every draw is a heart.
		Assert.All(Enumerable.Range(0, 50), i => Assert.Equal(Shop.CollectionType.HEART, BonusGenerator.GetRandomCollectionType()));
		BonusGenerator.heartChance = 0f;
		// With all chances at 0, the draw is NULL, and a NULL collection is created as null.
		Assert.Equal(Shop.CollectionType.NULL, BonusGenerator.GetRandomCollectionType());
		Assert.Null(BonusGenerator.CreateCollection(Shop.CollectionType.NULL));
	}

	[Fact]
	public void ScoreScaleMultipliesTheDistance()
	{
		Play();
		Score.instance.SetScoreScale(2f);
		int score = Score.score;
		host.Wait(1f);
		// A score scale of 2 gives 950 to 1050 points in a second, twice the usual 500.
		Assert.InRange(Score.score - score, 950, 1050);
	}

	[Fact]
	public void UnloadingTheSceneLeavesNoDestroyedScriptInTheStaticEvents()
	{
		Play();
		host.Wait(3f);
		// Unload destroys every root object but AudioManager, as a scene change does.
		Unload();
		Assert.Empty(DeadHandlers());
	}
}
