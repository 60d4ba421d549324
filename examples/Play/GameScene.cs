// The game scene, built in code with the objects, components and inspector values the scripts
// expect (the host's part: no scene file is written).
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Builds the scene through Host's Make, Add and Button helpers, and reports it in Print. The game,
/// hero and pausedPanel fields are set during Build and read by the button lambdas and by Print, so
/// Print works only after Build has run, as Host.Start does before Engine.Load.
/// </summary>
public class GameScene : Host
{
	/// <summary>
	/// The tags that Print lists as "ahead"; they match the tags that Pickup gives the rocks, the
	/// coins and the bonus prefabs.
	/// </summary>
	private static readonly string[] Pickups = { "Coin", "Obstacle", "Boost", "Shield", "Bomb", "Heart" };
	/// <summary>
	/// Assigned only at the end of Build, but the button lambdas read it when clicked, not when
	/// created, so buttons made earlier still reach it.
	/// </summary>
	private Game game;
	private Hero hero;
	/// <summary>
	/// Kept so Print can add "Paused" to the window list while this panel is active in the
	/// hierarchy.
	/// </summary>
	private GameObject pausedPanel;

	protected override void Build()
	{
		GameObject camera = Make("Main Camera");
		camera.tag = "MainCamera";
		Add<Camera>(camera);
		Add<UICamera>(camera);
		// InputManager sits on the camera object beside UICamera.
		Add<InputManager>(camera);

		Add<Settings>(Make("Settings"), s => s.kHeight = 300f);
		Add<CostManager>(Make("CostManager"));
		Add<Options>(Make("Options"));
		// 4410 samples at 44100 Hz on one channel gives a silent clip of 0.1 s for button clicks.
		Add<AudioManager>(Make("AudioManager"), a => a.kButtonClip = AudioClip.Create("Button", 4410, 1, 44100, false));
		// The shop starts with 500 coins; the local is kept so that ShopItem can wire each buy
		// button to this Shop.
		Shop shop = Add<Shop>(Make("Shop"), s => s.kCoins = 500);
		BonusManager bonuses = Add<BonusManager>(Make("BonusManager"));
		GameObject billing = Make("BillingManager");
		// BillingManager and Billing share one object; the local is kept as the target of the
		// in-app buttons.
		BillingManager billingManager = Add<BillingManager>(billing);
		Add<Billing>(billing);
		Add<AdmobManager>(Make("AdmobManager"));
		Add<AdColonyManager>(Make("AdColonyManager"));
		Add<Share>(Make("Share"));
		Add<Score>(Make("Score"));

		GameObject level = Make("Level");
		// Sky and Hills differ in height, texture width, scroll speed and sorting order; the lower
		// order (-2 for Sky) draws behind within the Background layer.
		Background(level.transform, "Sky", 0f, 2048, 80f, -2);
		Background(level.transform, "Hills", -200f, 1024, 100f, -1);
		// Zones change every 5000 units of distance.
		ZoneManager zones = Add<ZoneManager>(Make("ZoneManager", level.transform), z => z.changeZoneEveryDistance = 5000);
		// One inactive child of the ZoneManager per name, kept in the same order as the names.
		zones.zones = new[] { "Forest", "Cemetery", "Cave", "Castle" }.Select(n => Make(n, zones.transform, 0f, 0f, false)).ToArray();
		foreach (GameObject zone in zones.zones)
			Add<SpriteRenderer>(zone);

		BuildHero(level.transform);
		// fromResources is off and the prefab lists are assigned in code below.
		ObjectGenerator obstacles = Add<ObjectGenerator>(Make("ObjectGenerator", level.transform), g => g.fromResources = false);
		// Only the general list holds groups: LowRock has its rock at -2 with coins at 2.5, and
		// HighRock mirrors it, so the coins always sit on the side opposite the rock.
		obstacles.obstaclesGeneralPrefabsList = new System.Collections.Generic.List<GameObject> { Group("LowRock", -2f, 2.5f), Group("HighRock", 2f, -2.5f) };
		obstacles.obstaclesForestPrefabsList = new System.Collections.Generic.List<GameObject>();
		obstacles.obstaclesCemeteryPrefabsList = new System.Collections.Generic.List<GameObject>();
		obstacles.obstaclesCavePrefabsList = new System.Collections.Generic.List<GameObject>();
		obstacles.obstaclesCastlePrefabsList = new System.Collections.Generic.List<GameObject>();
		// Each bonus prefab carries the tag of its name, which also drives Print's "ahead" list.
		Add<BonusGenerator>(Make("BonusGenerator", level.transform), g =>
		{
			g.kBoostPrefab = Bonus("Boost");
			g.kShieldPrefab = Bonus("Shield");
			g.kBombPrefab = Bonus("Bomb");
			g.kHeartPrefab = Bonus("Heart");
		});

		// Game is made last, so that the windows' displayers start before Game.Start hides them.
		Transform ui = Make("UI Root").transform;
		// All windows start active; Game, made last, is what hides them.
		GameObject home = Make("Home", ui);
		GameObject play = Make("Play", ui);
		GameObject finish = Make("Finish", ui);
		GameObject options = Make("OptionsWindow", ui);
		GameObject leave = Make("LeaveGame", ui);
		GameObject missions = Make("MissionsWindow", ui);
		GameObject shopWindow = Make("ShopWindow", ui);
		GameObject inApp = Make("InAppWindow", ui);
		GameObject loading = Make("Loading", ui);

		GameObject brand = Make("Brand", home.transform);
		// The tween starts disabled.
		Add<TweenAlpha>(brand, t => t.enabled = false);
		Add<Branding>(brand);
		GameObject tapToPlay = Label("TapToPlay", home.transform, "Tap to play").gameObject;
		// The tap-to-play label starts hidden and is handed to PlayManager.
		tapToPlay.SetActive(false);
		Add<PlayManager>(home).playGame = tapToPlay;
		// Buttons take layout slots in creation order, ten to a row: Options takes slot 0 at
		// (-430, 300), Missions slot 1 at (-335, 300). Adding or moving any Button, Toggle or
		// ShopItem call shifts every later position, and Host.Click presses at those positions.
		Button("Options", home.transform, () => game.ShowOptions());
		Button("Missions", home.transform, () => game.ShowMissions());
		Button("Shop", home.transform, () => game.ShowShop());
		Button("InApp", home.transform, () => game.ShowShopInApp());
		Button("Exit", home.transform, () => game.ShowLeaveGame());
		// Shows the high score; the Finish window's labels reuse the same two info types.
		ScoreLabel("Best", home.transform, Score.InfoType.HIGHSCORE);
		Counter("Coins", home.transform, Shop.CollectionType.COIN, CollectionDisplayer.ShowAndHideType.AlwaysAvailable);

		// Played starts active and Paused inactive; the Pause component on its own root object
		// switches between them.
		GameObject played = Make("Played", play.transform);
		pausedPanel = Make("Paused", play.transform, 0f, 0f, false);
		Add<Pause>(Make("Pause"), p =>
		{
			p.playedPanel = played;
			p.pausedPanel = pausedPanel;
		});
		Button("PauseButton", played.transform, () => game.DoPause());
		Button("Unpause", pausedPanel.transform, () => game.DoUnPause());
		Button("PauseHome", pausedPanel.transform, () => game.ShowHome());
		ScoreLabel("Score", played.transform, Score.InfoType.SCORE);
		Counter("RunCoins", played.transform, Shop.CollectionType.CURR_COINS, CollectionDisplayer.ShowAndHideType.AlwaysAvailable);
		// Each bonus button calls a BonusManager method named by a string through EventDelegate,
		// so a renamed method breaks the click without any compile error.
		BonusButton("BombButton", played.transform, bonuses, "ActivateBomb", Shop.CollectionType.BOMB, CollectionDisplayer.ShowAndHideType.AvailableAndDisable);
		BonusButton("BoostButton", played.transform, bonuses, "ActivateBoost", Shop.CollectionType.BOOST, CollectionDisplayer.ShowAndHideType.AvailableAndDisable);
		BonusButton("ShieldButton", played.transform, bonuses, "ActivateShield", Shop.CollectionType.SHIELD, CollectionDisplayer.ShowAndHideType.AvailableAndDisable);
		// Respawn uses the HeroFail mode, unlike the other bonus buttons, which use
		// AvailableAndDisable.
		BonusButton("RespawnButton", played.transform, bonuses, "Respawn", Shop.CollectionType.HEART, CollectionDisplayer.ShowAndHideType.HeroFail);
		// Placed at (400, -200) inside the played panel.
		Add<TorpedoIndicator>(Make("Torpedo", played.transform, 400f, -200f));

		ScoreLabel("FinalScore", finish.transform, Score.InfoType.SCORE);
		ScoreLabel("FinalBest", finish.transform, Score.InfoType.HIGHSCORE);
		Button("FinishHome", finish.transform, () => game.HideFinish());

		// Toggles take layout slots as buttons do but carry an OptionControl instead of a
		// UIButton.
		Toggle("Music", options.transform, OptionControl.InfoType.MUSIC);
		Toggle("Sound", options.transform, OptionControl.InfoType.SOUND);
		Toggle("Push", options.transform, OptionControl.InfoType.PUSH);
		Button("OptionsBack", options.transform, () => game.HideOptions());

		Button("Quit", leave.transform, () => game.DoQuit());
		Button("Stay", leave.transform, () => game.HideLeaveGame());
		Label("MissionList", missions.transform, "Fly 5000 - Collect 50 coins");
		Button("MissionsBack", missions.transform, () => game.HideMissions());

		// Each shop item takes one layout slot, for its Buy button; its labels and stock counter
		// take none.
		ShopItem("Heart", shopWindow.transform, shop, "BuyHeart", Shop.CollectionType.HEART);
		ShopItem("Bomb", shopWindow.transform, shop, "BuyBomb", Shop.CollectionType.BOMB);
		ShopItem("Shield", shopWindow.transform, shop, "BuyShieldDuration", Shop.CollectionType.SHIELD);
		ShopItem("Boost", shopWindow.transform, shop, "BuyBoostDuration", Shop.CollectionType.BOOST);
		Counter("ShopCoins", shopWindow.transform, Shop.CollectionType.COIN, CollectionDisplayer.ShowAndHideType.AlwaysAvailable);
		Button("ShopBack", shopWindow.transform, () => game.HideShop());

		Button("Pack1", inApp.transform, billingManager, "PurchasePack1");
		Button("Pack2", inApp.transform, billingManager, "PurchasePack2");
		Button("Pack3", inApp.transform, billingManager, "PurchasePack3");
		// The RemoveAds button also gets an InAppDisplayer set to once and to the REMOVE_ADS
		// billing type.
		Add<InAppDisplayer>(Button("RemoveAds", inApp.transform, billingManager, "PurchaseRemoveAds"), d =>
		{
			d.once = true;
			d.billingType = BillingManager.BillingType.REMOVE_ADS;
		});
		Button("RestoreAds", inApp.transform, billingManager, "ConsumeRemoveAds");
		Counter("InAppCoins", inApp.transform, Shop.CollectionType.COIN, CollectionDisplayer.ShowAndHideType.AlwaysAvailable);
		Button("InAppBack", inApp.transform, () => game.HideShopInApp());

		// The window fields are set right after the component is added and before Host.Start calls
		// Engine.Load.
		game = Add<Game>(Make("Game"));
		game.homeMenu = home;
		game.playMenu = play;
		game.finishMenu = finish;
		game.optionsMenu = options;
		game.realyExitWindow = leave;
		game.missionsMenu = missions;
		game.shopMenu = shopWindow;
		game.shopInAppMenu = inApp;
		game.loading = loading;
	}

	/// <summary>
	/// Builds the hero and stores it in the hero field, which Print reads for height, tilt, speed
	/// and effects.
	/// </summary>
	private void BuildHero(Transform level)
	{
		// The hero starts 300 units left of the level's origin.
		GameObject o = Make("Hero", level, -300f, 0f);
		Add<Collider2D>(o, c => c.size = new Vector2(60f, 60f));
		Add<Rigidbody2D>(o);
		Add<SkeletonAnimation>(o);
		// The alpha tween lasts 0.3 s and starts disabled.
		Add<TweenAlpha>(o, t =>
		{
			t.duration = 0.3f;
			t.enabled = false;
		});
		// Candy clip: 4410 samples at 44100 Hz, 0.1 s.
		hero = Add<Hero>(o, h => h.candyAudioClip = AudioClip.Create("Candy", 4410, 1, 44100, false));
		// Shield and boost indicators are inactive children of the hero; their progress bars start
		// on OnEnable, so each countdown begins when its object is shown.
		GameObject shield = Make("ActiveShield", o.transform, 0f, 0f, false);
		// The bar's foreground is a UISprite added to the same object.
		Add<ClippedProgressBar>(shield, b => b.startingEvent = CircleProgressBar.MyEventType.OnEnable).foreground = Add<UISprite>(shield);
		GameObject boost = Make("ActiveBoost", o.transform, 0f, 0f, false);
		Add<CircleProgressBar>(boost, b => b.startingEvent = CircleProgressBar.MyEventType.OnEnable).foreground = Add<UISprite>(boost);
		hero.activeShield = shield;
		hero.activeBoost = boost;
		// A root object flagged as a prefab; Print counts its copies by the name
		// "ActiveBomb(Clone)".
		GameObject bomb = Make("ActiveBomb");
		bomb.isPrefab = true;
		Add<SpriteRenderer>(bomb);
		hero.activeBombPrefab = bomb;
	}

	/// <summary>
	/// Makes one scrolling backdrop strip: a texture width wide and 512 high, drawn at one pixel
	/// per unit, moving at percentSpeed and sorted by order in the Background layer.
	/// </summary>
	private static void Background(Transform parent, string name, float y, int width, float percentSpeed, int order)
	{
		GameObject o = Make(name, parent, 0f, y);
		// The mesh renderer and the tk2d sprite each get their own texture of the same size.
		Add<MeshRenderer>(o).material.mainTexture = new Texture2D(width, 512);
		Add<tk2dSpriteFromTexture>(o, t =>
		{
			t.texture = new Texture2D(width, 512);
			t.spriteCollectionSize.pixelsPerMeter = 1f;
		});
		Add<ScrollingObject>(o, s => s.percentSpeed = percentSpeed);
		Add<SetShader>(o);
		Add<SetRenderingLayer>(o, s =>
		{
			s.sortingLayer = "Background";
			s.sortingOrder = order;
		});
	}

	/// <summary>An obstacle group prefab at the generator's scale of 42: a rock and a row of coins.</summary>
	private static GameObject Group(string name, float rockY, float coinY)
	{
		// Inactive, without a parent, and flagged as a prefab.
		GameObject group = Make(name, null, 0f, 0f, false);
		group.isPrefab = true;
		Add<ObstacleCard>(group);
		// Looping is off and the scroll uses the local position.
		Add<ScrollingObject>(group, s =>
		{
			s.loop = false;
			s.useLocalPosition = true;
		});
		// The rock's collider is 1 by 1.
		Pickup(Make("Rock", group.transform, 0f, rockY, false), "Obstacle", 1f);
		// Three coins at x 0, 1.5 and 3, each with a collider 0.5 by 0.5.
		for (int i = 0; i < 3; i++)
			Pickup(Make("Coin", group.transform, i * 1.5f, coinY, false), "Coin", 0.5f);
		return group;
	}

	/// <summary>
	/// A bonus prefab is active, unlike the groups, and its collider is 40 by 40.
	/// </summary>
	private static GameObject Bonus(string tag)
	{
		GameObject o = Make(tag);
		o.isPrefab = true;
		Pickup(o, tag, 40f);
		Add<ScrollingObject>(o, s =>
		{
			s.loop = false;
			s.useLocalPosition = true;
		});
		return o;
	}

	/// <summary>
	/// Sets the tag, a square collider of the given size and a sprite renderer.
	/// </summary>
	private static void Pickup(GameObject o, string tag, float size)
	{
		o.tag = tag;
		Add<Collider2D>(o, c => c.size = new Vector2(size, size));
		Add<SpriteRenderer>(o);
	}

	private static void ScoreLabel(string name, Transform parent, Score.InfoType type)
	{
		GameObject o = Make(name, parent);
		Add<UILabel>(o);
		// UILabel was added just before, so GetComponent finds it inside the setter.
		Add<ScoreDisplayer>(o, d =>
		{
			d.infoType = type;
			d.label = o.GetComponent<UILabel>();
		});
	}

	/// <summary>
	/// Returns the displayer so that ShopItem can attach a buy button to it; the scale tween starts
	/// disabled.
	/// </summary>
	private static CollectionDisplayer Counter(string name, Transform parent, Shop.CollectionType type, CollectionDisplayer.ShowAndHideType mode)
	{
		GameObject o = Make(name, parent);
		Add<UILabel>(o);
		Add<TweenScale>(o, t => t.enabled = false);
		return Add<CollectionDisplayer>(o, d =>
		{
			d.collectionType = type;
			d.showAndHideType = mode;
		});
	}

	/// <summary>
	/// The label and displayer share the button's object, so the displayer's mode governs the
	/// button itself.
	/// </summary>
	private void BonusButton(string name, Transform parent, BonusManager target, string method, Shop.CollectionType type, CollectionDisplayer.ShowAndHideType mode)
	{
		GameObject o = Button(name, parent, target, method);
		Add<UILabel>(o);
		Add<CollectionDisplayer>(o, d =>
		{
			d.collectionType = type;
			d.showAndHideType = mode;
		});
	}

	private void Toggle(string name, Transform parent, OptionControl.InfoType type)
	{
		// Takes a layout slot; the On and Off sprites are children of the clickable object.
		GameObject o = Clickable(name, parent);
		Add<OptionControl>(o, c =>
		{
			c.infoType = type;
			c.spriteOn = Add<UISprite>(Make(name + "On", o.transform));
			c.spriteOff = Add<UISprite>(Make(name + "Off", o.transform));
		});
	}

	private void ShopItem(string name, Transform parent, Shop shop, string method, Shop.CollectionType type)
	{
		GameObject item = Make(name + "Item", parent);
		// The pack and price labels are children of the item; counts show with the "x" prefix.
		Add<CollectionItemDisplayer>(item, d =>
		{
			d.collectionType = type;
			d.labelCount = Label(name + "Pack", item.transform);
			d.labelCost = Label(name + "Price", item.transform);
			d.prefix = "x";
		});
		CollectionDisplayer stock = Counter(name + "Stock", item.transform, type, CollectionDisplayer.ShowAndHideType.AlwaysAvailable);
		// Links the stock counter to the UIButton of its Buy button.
		stock.buyButton = Button("Buy" + name, item.transform, shop, method).GetComponent<UIButton>();
	}

	protected override void Print(StringBuilder screen)
	{
		// Lists the active Game windows by name.
		string windows = string.Join(", ", game.windows.Values.Where(w => w.activeSelf).Select(w => w.name));
		if (pausedPanel.activeInHierarchy)
			windows += ", Paused";
		// When no AudioManager instance exists, music is null and the line reads "paused" with no
		// volume.
		AudioSource music = AudioManager.instance ? AudioManager.instance.GetComponent<AudioSource>() : null;
		screen.AppendLine("state: " + game.GetState() + " | windows: " + windows + " | music: " + (music && music.isPlaying ? "playing" : "paused") + (music ? " at " + F(music.volume) : ""));
		screen.AppendLine("buttons: " + Buttons());
		screen.AppendLine("labels: " + Labels());
		// Hero, zone and pickup lines appear only while the play menu is active.
		if (game.playMenu.activeSelf)
		{
			string effects = (hero.activeShield.activeSelf ? " shield" : "") + (hero.activeBoost.activeSelf ? " boost" : "")
				+ (hero.invulnerabilityAnim.enabled ? " invulnerable" : "") + (Time.timeScale == 0f ? " (time stopped)" : "");
			screen.AppendLine("hero: height " + F(hero.GetLocalPosition().y) + ", tilt " + F(hero.transform.eulerAngles.z) + ", speed " + F(hero.GetSpeed()) + effects);
			// Takes active objects with a pickup tag whose x lies within half a screen width of
			// zero; with a width of 960, that means -480 < x < 480.
			string ahead = string.Join(", ", Engine.Objects().Where(o => o.activeInHierarchy && Pickups.Contains(o.tag) && Mathf.Abs(o.transform.position.x) < Screen.width / 2f)
				.Select(o => o.tag + " at " + F(o.transform.position.x) + "," + F(o.transform.position.y)));
			// "(changing)" is shown while the zone speed modifier is above zero.
			screen.AppendLine("zone: " + ZoneManager.currZoneType + (ZoneManager.GetModifierSpeed() > 0f ? " (changing)" : "") + " | ahead: " + (ahead == "" ? "nothing" : ahead));
			// Counts the bomb copies present; the line is left out when there are none.
			int bombs = Engine.Objects().Count(o => o.name == "ActiveBomb(Clone)");
			if (bombs > 0)
				screen.AppendLine("bombs dropped: " + bombs);
		}
		// Ad counters come from the AdMob controller's singleton and AdColony's static.
		screen.AppendLine("ads: " + SA_Singleton<AndroidAdMobController>.instance.interstitialsShown + " interstitials, " + AdColony.videosShown + " videos" + (Options.adsEnabled ? "" : " (ads removed)"));
	}
}
