// The start: does Unity's part. It builds the menu (scene 0) and the level (scene 1) from the game's
// classes as the inspector would wire them, then runs its first frame and one for each command line
// it reads.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Copied into each AchievementsUI that Achievements builds, so it has to be set before Start
	/// builds the first scene.
	/// </summary>
	public static bool debug;

	/// <summary>
	/// Reads one command per input line until the input ends. Only ArgumentException is caught and
	/// printed: Find throws it for an unknown or inactive name, and Enum.Parse throws it for an
	/// unknown key. Any other exception, such as a FormatException from a bad number, ends the run.
	/// </summary>
	public static void Main(string[] args)
	{
		debug = args.Contains("debug");
		Start();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			try
			{
				Command(line);
			}
			catch (ArgumentException e)
			{
				Console.WriteLine(e.Message);
			}
		}
	}

	public static void Start()
	{
		// Reset destroys every object and clears PlayerPrefs, so GameInfo.Awake reads its defaults
		// again and every call of Start begins a fresh game.
		Host.Reset();
		// A scene's index is its place in this array, so SceneManager.LoadScene(1) from the game
		// ends up running Level.
		Host.scenes = new Action[] { Menu, Level };
		// Set before the first load because Camera.aspect divides these, 800 / 480 giving about
		// 1.67.
		Screen.width = 800;
		Screen.height = 480;
		// Load builds the menu with Awake held back and then wakes it; the frame after runs every
		// Start, so the game is settled before the first command.
		Host.Load(0);
		Host.Frame();
	}

	public static void Command(string line)
	{
		// An empty line gives one empty word that matches no case. A command missing its number
		// throws IndexOutOfRangeException, which Main does not catch.
		string[] word = line.Split(' ');
		switch (word[0])
		{
			// Setting touch marks the next frame as its start, so that frame reports
			// TouchPhase.Began and later frames report Moved until release.
			case "touch": Host.touch = float.Parse(word[1]); break;
			case "release": Host.touch = null; break;
			// The key name is matched ignoring case, so "key escape" works; Host clears it after
			// the frame that sees it.
			case "key": Host.key = Enum.Parse<KeyCode>(word[1], true); break;
			// The listeners run at once, before this command's frame, and Find only sees objects
			// active in the hierarchy.
			case "click": Find(word[1]).GetComponent<Button>().onClick.Invoke(); break;
			// Only the OnGUI calls of the next frame see this click, because Host clears it at the
			// end of that frame.
			case "gui": Host.click = new Vector2(float.Parse(word[1]), float.Parse(word[2])); break;
			// Delivers the message to every behaviour on the Hook object as if it had touched the
			// named object's collider; a named object without a Collider2D passes null.
			case "hit": Find("Hook").GetComponent<Hook>().SendMessage("OnTriggerEnter2D", Find(word[1]).GetComponent<Collider2D>()); break;
			case "speed": GameObject.FindGameObjectWithTag("Player").GetComponent<Rigidbody2D>().velocity = new Vector2(float.Parse(word[1]), 0); break;
			case "timer":
				Timer timer = new GameObject("Timer").AddComponent<Timer>();
				int ticks = 0;
				// The closure keeps its own counter, so each timer command numbers its ticks from
				// 1, apart from earlier timers.
				timer.timerHendler = t => Debug.Log("timer tick " + ++ticks);
				timer.newTimer(int.Parse(word[1]), int.Parse(word[2]));
				timer.start();
				break;
			case "wait":
				// Runs n - 1 frames here and the last at the end of Command, so "wait 5" advances
				// 5 frames and "wait 0" or "wait 1" just one.
				for (int i = 1; i < int.Parse(word[1]); i++)
				{
					Host.Frame();
				}
				break;
		}
		// Every command, even an unknown word or "show", advances exactly one frame.
		Host.Frame();
		// Printed after the frame, so the tree shows the state that frame left.
		if (word[0] == "show")
		{
			foreach (GameObject g in Host.objects.Where(g => g.transform.parent == null && g.activeSelf).ToList())
			{
				Show(g.transform, "");
			}
		}
	}

	/// <summary>
	/// GameObject.Find gives null when no active object has the name; turning that into
	/// ArgumentException lets Main print it and go on.
	/// </summary>
	static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object named " + name);

	/// <summary>
	/// Prints one line per object, then recurses into active children two spaces deeper; the
	/// position is the world position, and the format 0.## prints 1.5 and -2.0 as (1.5, -2).
	/// </summary>
	static void Show(Transform t, string indent)
	{
		GameObject g = t.gameObject;
		string line = indent + g.name + " (" + t.position.x.ToString("0.##") + ", " + t.position.y.ToString("0.##") + ")";
		Text text = g.GetComponent<Text>();
		Image image = g.GetComponent<Image>();
		SpriteRenderer sprite = g.GetComponent<SpriteRenderer>();
		if (text != null) line += " \"" + text.text.Replace("\n", " ") + "\"";
		if (image != null) line += " " + Rgba(image.color) + " fill " + image.fillAmount.ToString("0.##");
		if (sprite != null) line += " " + Rgba(sprite.color);
		Console.WriteLine(line);
		for (int i = 0; i < t.childCount; i++)
		{
			if (t.GetChild(i).gameObject.activeSelf) Show(t.GetChild(i), indent + "  ");
		}
	}

	static string Rgba(Color c) => "rgba(" + c.r + ", " + c.g + ", " + c.b + ", " + c.a + ")";

	/// <summary>
	/// SetParent keeps the new object's world position, the origin, so localPosition must be set
	/// after it: under a parent at (0, 3), the object first gets local (0, -3), then x 0 and y -1
	/// overwrite that, putting it at world (0, 2).
	/// </summary>
	static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
	{
		GameObject g = new GameObject(name);
		g.transform.SetParent(parent);
		g.transform.localPosition = new Vector3(x, y, 0);
		// Make runs only inside scene builds, where Wake does nothing, so deactivating here wakes
		// nothing; Load later wakes only what is active.
		g.SetActive(active);
		return g;
	}

	static T Add<T>(string name, Transform parent = null) where T : Component, new() => Make(name, parent).AddComponent<T>();

	static Button MakeButton(string name, Transform parent, UnityAction action)
	{
		Button button = Add<Button>(name, parent);
		button.onClick.AddListener(action);
		return button;
	}

	static AudioClip Clip(string name) => new AudioClip { name = name };

	static void Menu()
	{
		GameInfo info = Add<GameInfo>("GameInfo");
		info.gameObject.AddComponent<AudioSource>();
		info.buySound = Clip("buy");
		Shop shop = Add<Shop>("Shop");
		// Both panels start hidden; menu.panels lists them in MainMenu.State order, so
		// ChangeState(Levels) shows levelsPanel and hides shopPanel.
		shop.levelsPanel = Make("LevelsPanel", shop.transform, active: false);
		shop.shopPanel = Make("ShopPanel", shop.transform, active: false);
		shop.monsterCreationPanel = Make("MonsterCreationPanel", shop.transform);
		MainMenu menu = Add<MainMenu>("MainMenu");
		menu.panels = new[] { shop.levelsPanel, shop.shopPanel };
		Minishop minishop = Add<Minishop>("Minishop");
		minishop.panel = Make("MiniShopPanel", minishop.transform, active: false);
		ShopImageConverter converter = Add<ShopImageConverter>("ShopImageConverter");
		converter.shopPanel = shop.shopPanel;
		converter.minishop = minishop;
		converter.minimumEnergyForStart = 3;
		// This button sits inside the hidden levelsPanel, so "click PlayButton" reports no active
		// object until LevelsButton has shown the panel.
		MakeButton("PlayButton", shop.levelsPanel.transform, () => converter.PlayButton(1));
		MakeButton("ShopButton", null, shop.ShopButton);
		MakeButton("LevelsButton", null, () => menu.ChangeState(MainMenu.State.Levels));
		// The lambda reads AchievementsUI.Instance at click time rather than while the scene is
		// built.
		MakeButton("ProfileButton", null, () => AchievementsUI.Instance.ShowProfileWindow());
		// The sell buttons lie under the hidden shopPanel, so they can be clicked only once
		// something shows it.
		Sell(shop.shopPanel.transform, 0, 10, 1);
		Sell(shop.shopPanel.transform, 3, 100, 2);
		Achievements();
	}

	static void Sell(Transform panel, int id, int prise, int amount)
	{
		Button button = Add<Button>("SellDNA" + id, panel);
		SellDNA sell = button.gameObject.AddComponent<SellDNA>();
		button.onClick.AddListener(sell.Sell);
		sell.DNAID = id;
		sell.prise = prise;
		sell.amountToSell = amount;
		sell.priseText = Add<Text>("Prise", sell.transform);
	}

	static void Level()
	{
		Add<GameInfo>("GameInfo").gameObject.AddComponent<AudioSource>();
		GameManager manager = Add<GameManager>("GameManager");
		manager.gameObject.AddComponent<AudioSource>();
		manager.catchSound = Clip("catch");
		manager.electricitySound = Clip("electricity");
		// Camera.main looks up the MainCamera tag; BackCamera is untagged, so it is never
		// returned.
		Add<Camera>("Main Camera").gameObject.tag = "MainCamera";
		Add<Camera>("BackCamera");
		Add<MApplication>("MApplication");

		// The templates sit under an inactive root, so they are never woken, started or found by
		// name. FishSpawner.Start clones them, and each clone is a root of its own and so active.
		GameObject prefabs = Make("Prefabs", active: false);
		FishSpawner spawner = Add<FishSpawner>("FishSpawner");
		// Fish and RareFish are tagged Fish and get mass 2, Garbage gets mass 1; FishSpawner
		// counts all three as left to catch.
		spawner.prefabs = new[] { Catch("Fish", prefabs, -3, -1, "Fish", 0), Catch("RareFish", prefabs, 3, -3, "Fish", 3), Catch("Garbage", prefabs, 5, -2, "Garbage", 0) };
		// Untagged, so "hit Obstacle" makes Hook treat it as a failed throw.
		Make("Obstacle", null, -5, -2).AddComponent<Collider2D>();

		PlayerController player = Add<PlayerController>("Boat");
		player.gameObject.tag = "Player";
		player.gameObject.AddComponent<Rigidbody2D>();
		player.transform.localPosition = new Vector3(0, 3, 0);
		player.playerBorderPosition = new Vector2(-7, 7);
		player.hookBorderPosition = new Vector2(0, -4);
		player.boatSpeed = 5;
		player.ropeSpeed = 3;
		player.disableTime = 1;
		player.rope = Make("Rope", player.transform, 0, -1);
		player.rope1 = Make("RopeSegment1", player.transform, 0, -2);
		player.rope2 = Make("RopeSegment2", player.transform, 0, -4);
		player.rope1BorderPosition = 1;
		player.rope2BorderPosition = -1;
		// World positions follow the parents: boat at (0, 3), rope at (0, 2), hook at (0, 1.5).
		player.hook = Make("Hook", player.rope.transform, 0, -0.5f);
		player.hook.AddComponent<Hook>();
		player.hook.AddComponent<SpriteRenderer>();
		player.lightning = Make("Lightning", player.transform);
		player.lightning.AddComponent<Animator>();

		ScrollingScript background = Add<ScrollingScript>("Background");
		background.isLooping = true;
		background.direction = new Vector2(-1, 0);
		// Three 10-wide parts at x 0, 10 and 20 lie end to end, 30 units in all.
		for (int i = 0; i < 3; i++)
		{
			GameObject part = Make("BackgroundPart" + i, background.transform, i * 10);
			part.AddComponent<SpriteRenderer>().size = new Vector2(10, 10);
			part.AddComponent<MSprite>();
		}
		Achievements();
	}

	static GameObject Catch(string name, GameObject holder, float x, float y, string tag, int DNAId)
	{
		GameObject g = Make(name, holder.transform, x, y);
		g.tag = tag;
		g.AddComponent<Collider2D>();
		Fish fish = g.AddComponent<Fish>();
		fish.mass = tag == "Fish" ? 2 : 1;
		fish.expValue = 10;
		fish.DNAId = DNAId;
		return g;
	}

	static void Achievements()
	{
		AchievementsUI ui = Add<AchievementsUI>("AchievementsUI");
		ui.debug = debug;
		GameObject prefabs = Make("Prefabs", ui.transform, active: false);
		// Only this prefab gets the progress image and reward button; the Notification panel is
		// built without them.
		AchievementPanel prefab = Panel("AchievementPanel", prefabs.transform, true);
		ui.profileWindowHorizontal = Window("ProfileWindowHorizontal", ui.transform, prefab);
		ui.profileWindowVertical = Window("ProfileWindowVertical", ui.transform, prefab);
		ui.notification = Panel("Notification", ui.transform, false);
	}

	static AchievementPanel Panel(string name, Transform parent, bool reward)
	{
		AchievementPanel panel = Add<AchievementPanel>(name, parent);
		panel.gameObject.AddComponent<Image>();
		panel.nameField = Add<Text>("Name", panel.transform);
		panel.descriptionField = Add<Text>("Description", panel.transform);
		panel.lockedColor = new Color(0.5f, 0.5f, 0.5f, 1);
		panel.unlockedColor = Color.white;
		if (reward)
		{
			panel.progressImage = Add<Image>("Progress", panel.transform);
			panel.rewardButton = Add<Button>("RewardButton", panel.transform);
			Add<Text>("Text", panel.rewardButton.transform);
		}
		return panel;
	}

	static ProfileWindow Window(string name, Transform parent, AchievementPanel prefab)
	{
		ProfileWindow window = Add<ProfileWindow>(name, parent);
		window.playerLvlField = Add<Text>("Level", window.transform);
		window.playerXPField = Add<Text>("XP", window.transform);
		window.playerGoldField = Add<Text>("Gold", window.transform);
		window.achievementsContainer = Make("Container", window.transform);
		window.achievementPrefab = prefab;
		MakeButton("CloseButton", window.transform, () => AchievementsUI.Instance.CloseProfileWindow());
		// Hidden last, so its CloseButton can't be found by "click" until the window is activated.
		window.gameObject.SetActive(false);
		return window;
	}
}
