// The menu flow's scene, built in code with the objects, components and inspector values that
// GUIManager and its classes expect (the host's part: no scene file is written). The player, the
// obstacles and the pickups are not in the scripts: typed commands stand in for them.
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Builds the menu flow's scene through Host's helpers and prints panels, labels and saved values;
/// the typed commands in Command act as the player and the pickups.
/// </summary>
public class MenuScene : Host
{
	/// <summary>
	/// Read by every GuiButton lambda at click time.
	/// </summary>
	private GUIManager gui;
	private LevelManager level;
	private LevelGenerator generator;
	private MainGUI hud;
	/// <summary>
	/// Print reads the first ground tile's x and counts the active pickups under these transforms.
	/// </summary>
	private Transform ground, pickups;
	/// <summary>
	/// Filled at the end of Build; Print lists the active ones in this order.
	/// </summary>
	private GameObject[] panels;

	protected override void Build()
	{
		GameObject camera = Make("Main Camera");
		camera.tag = "MainCamera";
		Add<Camera>(camera);
		Add<UICamera>(camera);
		Add<Options>(Make("Options"));

		// One generator is shared by the level, the powerups and the crash command.
		generator = Add<LevelGenerator>(Make("LevelGenerator"));
		level = Add<LevelManager>(Make("LevelManager"), l => l.levelGenerator = generator);
		PowerupManager powerups = Add<PowerupManager>(Make("PowerupManager"), p => p.levelGenerator = generator);
		// Each mission names the shop item that completes it.
		MissionManager missions = Add<MissionManager>(Make("MissionManager"), m => m.missions = new[]
		{
			new MissionManager.Mission { text = "Buy an extra speed", shopItem = "ExtraSpeed" },
			new MissionManager.Mission { text = "Buy a shield", shopItem = "Shield" },
			new MissionManager.Mission { text = "Buy a revive", shopItem = "Revive" }
		});
		// Transitions take 0.5 s and 1 s and revives count down from 3; the four prices follow the
		// four shop items.
		gui = Add<GUIManager>(Make("GUIManager"), g =>
		{
			g.levelManager = level;
			g.missionManager = missions;
			g.powerupManager = powerups;
			g.shortTransitTime = 0.5f;
			g.longTransitTime = 1f;
			g.reviveCountdown = 3f;
			g.shopPrices = new[] { "50", "75", "100", "150" };
		});
		// Set here because the GUIManager is created after the level and the missions.
		level.guiManager = gui;
		missions.guiManager = gui;
		// A transparent black overlay; Print shows its alpha.
		gui.overlay = Add<SpriteRenderer>(Make("Overlay"), s => s.color = new Color(0f, 0f, 0f, 0f));

		GameObject menu = Make("MainMenu");
		GameObject top = Make("Top", menu.transform);
		// Top starts shown; the arrow, shop and missions panels start hidden.
		GameObject arrow = Make("ArrowPanel", menu.transform, 0f, 0f, false);
		GameObject shop = Make("ShopPanel", menu.transform, 0f, 0f, false);
		GameObject missionList = Make("MissionsPanel", menu.transform, 0f, 0f, false);
		foreach (string name in new[] { "PlayTriggerer", "MainArrow", "Shop", "Missions" })
			GuiButton(name, top.transform);
		GuiButton("AudioEnabler", arrow.transform);
		// The item order fixes the order of the buy buttons, the stock labels and the price
		// labels.
		string[] items = { "Speed", "Shield", "SonicBlast", "Revive" };
		foreach (string item in items)
			GuiButton("Buy" + item, shop.transform);
		GuiButton("Back", shop.transform);
		gui.mainMenu = Add<MainMenu>(menu, m =>
		{
			m.topPanel = top;
			m.arrowPanel = arrow;
			m.shopPanel = shop;
			m.missionsPanel = missionList;
			m.coinsLabel = Label("Coins", top.transform);
			m.bestDistanceLabel = Label("BestDistance", top.transform);
			m.audioLabel = Label("Audio", arrow.transform);
			m.powerupLabels = items.Select(i => Label(i + "Stock", shop.transform)).ToArray();
			m.priceLabels = items.Select(i => Label(i + "Price", shop.transform)).ToArray();
			m.missionLabels = Missions("Mission", missionList.transform);
		});

		// The in-run HUD starts hidden; the crash command works only while it is active.
		GameObject hudObject = Make("MainGUI", null, 0f, 0f, false);
		// Created before MainGUI so that its reviveButton and reviveLabel can point to it.
		GameObject revive = GuiButton("Revive", hudObject.transform);
		hud = Add<MainGUI>(hudObject, h =>
		{
			// The HUD's powerup names differ from the shop's item names.
			h.powerupButtons = new[] { "ExtraSpeed", "Shield", "SonicBlast" }.Select(n => GuiButton(n, hudObject.transform)).ToArray();
			h.reviveButton = revive;
			h.reviveLabel = Label("ReviveText", revive.transform);
			h.revivePickup = Make("RevivePickedUp", hudObject.transform);
			h.coinsLabel = Label("RunCoins", hudObject.transform);
			h.distanceLabel = Label("Distance", hudObject.transform);
		});
		GuiButton("PauseShowButton", hudObject.transform);
		gui.mainGUI = hud;

		GameObject pause = Make("PauseMenu", null, 0f, 0f, false);
		foreach (string name in new[] { "Resume", "Retry", "Quit" })
			GuiButton(name, pause.transform);
		gui.pauseMenu = Add<PauseMenu>(pause, p => p.missionLabels = Missions("PauseMission", pause.transform));

		GameObject finish = Make("FinishMenu", null, 0f, 0f, false);
		foreach (string name in new[] { "RetryFinish", "QuitFinish", "AudioEnablerF" })
			GuiButton(name, finish.transform);
		gui.finishMenu = Add<FinishMenu>(finish, f =>
		{
			f.mainMenu = gui.mainMenu;
			f.coinsLabel = Label("FinishCoins", finish.transform);
			f.distanceLabel = Label("FinishDistance", finish.transform);
			f.audioLabel = Label("FinishAudio", finish.transform);
			f.missionLabels = Missions("FinishMission", finish.transform);
		});

		// The completion label starts hidden.
		GameObject notification = Make("MissionNotification");
		UILabel complete = Label("MissionComplete", notification.transform);
		complete.gameObject.SetActive(false);
		gui.missionNotifications = Add<MissionNotification>(notification, n => n.label = complete);

		GameObject groundObject = Make("Ground");
		// Three 400 by 80 tiles sit at y -280 and move together at 100 from the left edge at -480.
		ground = Make("Tiles", groundObject.transform, 0f, -280f).transform;
		for (int i = 0; i < 3; i++)
			Add<SpriteRenderer>(Make("Tile" + i, ground), s => s.size = new Vector2(400f, 80f));
		Add<MovingTogetherLayer>(groundObject, m =>
		{
			m.container = ground;
			m.startingSpeed = 100f;
			m.leftX = -480f;
		});

		GameObject layer = Make("PowerupLayer");
		pickups = layer.transform;
		// Three pickups, 40 by 40, each with a Trail child; PowerupLayer spawns them at 560,
		// removes them past -560 and waits 2 to 4 s between spawns.
		for (int i = 0; i < 3; i++)
		{
			GameObject element = Make("Pickup" + i, pickups);
			Add<SpriteRenderer>(element, s => s.size = new Vector2(40f, 40f));
			Add<Collider2D>(element, c => c.size = new Vector2(40f, 40f));
			Make("Trail", element.transform);
		}
		Add<PowerupLayer>(layer, p =>
		{
			p.startingSpeed = 100f;
			p.startAt = 560f;
			p.leftX = -560f;
			p.minDepth = 150f;
			p.maxDepth = -150f;
			p.minSpawnTime = 2f;
			p.maxSpawnTime = 4f;
		});

		panels = new[] { menu, top, arrow, shop, missionList, hudObject, pause, finish };
	}

	private GameObject GuiButton(string name, Transform parent)
	{
		// Each button sends its own name to GUIManager.ButtonPressed, so the name is what selects
		// the action.
		return Button(name, parent, () => gui.ButtonPressed(name));
	}

	private static UILabel[] Missions(string name, Transform parent)
	{
		// Three labels named name1 to name3.
		return Enumerable.Range(1, 3).Select(i => Label(name + i, parent)).ToArray();
	}

	/// <summary>Stand-ins for the player and the pickups, which the scripts do not hold.</summary>
	protected override bool Command(string verb, string arg)
	{
		switch (verb)
		{
			case "coin":
				// "coin" alone collects one coin, and "coin 3" collects three; zero or a negative
				// count collects none, and text that is not a number throws FormatException, which
				// Program reports.
				for (int i = arg == "" ? 1 : int.Parse(arg); i > 0; i--)
					level.CollectCoin();
				return true;
			case "pickup":
				// Passes the argument unchanged as the powerup's name.
				gui.ShowPowerup(arg);
				return true;
			case "crash":
				// The crashed player stops the level and reports the run's distance; there is no
				// player outside a level.
				if (hud.gameObject.activeInHierarchy)
				{
					generator.StopGenerate();
					// The distance is parsed from the HUD's distance label.
					gui.ShowCrashScreen(int.Parse(hud.distanceLabel.text));
				}
				return true;
		}
		return false;
	}

	protected override void Print(StringBuilder screen)
	{
		// Lists the active panels and the overlay's alpha, with one decimal.
		screen.AppendLine("panels: " + string.Join(", ", panels.Where(p => p.activeInHierarchy).Select(p => p.name)) + " | overlay " + F(gui.overlay.color.a));
		screen.AppendLine("buttons: " + Buttons());
		screen.AppendLine("labels: " + Labels());
		// The ground position is the first tile's x; the saved values are read from SaveManager's
		// statics.
		screen.AppendLine("level: ground at " + F(ground.GetChild(0).position.x) + ", pickups on screen " + pickups.Cast<Transform>().Count(t => t.gameObject.activeSelf)
			+ " | saved: coins " + SaveManager.coinAmmount + ", best " + SaveManager.bestDistance + ", speed " + SaveManager.extraSpeed
			+ ", shield " + SaveManager.shield + ", sonic " + SaveManager.sonicWave + ", revive " + SaveManager.revive);
	}
}
