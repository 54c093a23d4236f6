// examples/Play: the host's part for every scene the game loads, on the Unity stand-in.
// `Play` starts the game at its first scene, the splash; `Play LEVEL` starts that level as MenuInput does.
// Then it reads commands from standard input:
//   tap X Y               a touch at screen pixels
//   click PATH [X Y]      a click on that object (at that point)
//   send PATH METHOD [ARG] a UI button hook or an animation event
//   key NAME              a key of the device (escape: the back key)
//   wait SECONDS          let the game run
// After each command it prints one line of game state, and each scene it is asked to load; it ends when the game quits.
// PLAYER_DIR=DIR keeps the player's folder between runs (made when missing); without it each run has a new one.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Play
{
	static int printedScenes, printedLog;

	public static void Main(string[] args)
	{
		Host.SceneLoader = BuildScene;
		string dir = Environment.GetEnvironmentVariable("PLAYER_DIR");
		if (!string.IsNullOrEmpty(dir)) Application.persistentDataPath = Directory.CreateDirectory(dir).FullName;
		// A new player's config points the game at the server stand-in on this machine; a saved one stays.
		string config = Application.persistentDataPath + "/config.data";
		if (!File.Exists(config)) File.WriteAllText(config, "server=127.0.0.1\n");
		if (args.Length > 0)
		{
			StartLevel(int.Parse(args[0]));
		}
		else
		{
			Application.LoadLevel("splash");
			Host.Frame();
		}
		Print();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) continue;
			try
			{
				Command(w);
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.Message);
			}
			Print();
			if (Host.QuitCalled)
			{
				Console.WriteLine("quit");
				return;
			}
		}
	}

	public static void Command(string[] w)
	{
		switch (w[0])
		{
			case "tap":
				Host.Tap(new Vector3(F(w[1]), F(w[2]), 0));
				Frame();	// what the tap opened starts before the next command
				break;
			case "click":
				GameObject go = Find(w[1]);
				Host.Click(go, w.Length > 3 ? new Vector3(F(w[2]), F(w[3]), 0) : (Vector3?)null);
				Frame();
				break;
			case "send":
				Host.Send(Find(w[1]), w[2], w.Length > 3 ? (object)w[3] : null);
				Frame();
				break;
			case "key":
				Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
				Frame();
				break;
			case "wait":
				Host.Run(F(w[1]));
				break;
			default:
				throw new ArgumentException("unknown command " + w[0]);
		}
	}

	// The frame a command runs takes a frame's real time, as on a device: a server's answer that comes meanwhile is seen in it.
	static void Frame()
	{
		Thread.Sleep((int)(Host.FrameSeconds * 1000));
		Host.Frame();
	}

	static float F(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// An object by scene path or the end of one ("shop/body/close"), an active one first, as GameObject.Find would see it;
	/// PATH#N is the Nth of that path ("card(Clone)/button#2").
	/// </summary>
	public static GameObject Find(string path)
	{
		string[] p = path.Split('#');
		Func<GameObject, bool> match = o => ("/" + PathOf(o)).EndsWith("/" + p[0]);
		GameObject go = p.Length > 1 ? Host.Objects.Where(match).ElementAtOrDefault(int.Parse(p[1]) - 1)
			: Host.Objects.FirstOrDefault(o => match(o) && o.activeInHierarchy) ?? Host.Objects.FirstOrDefault(match);
		if (go == null) throw new ArgumentException("no object " + path);
		return go;
	}

	static string PathOf(GameObject go)
	{
		return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
	}

	/// <summary>
	/// Starts LEVEL (counted from 1) from the debug level chooser, as a player would.
	/// </summary>
	public static void StartLevel(int level)
	{
		GameObject menu = new GameObject("menu");
		MenuInput input = menu.AddComponent<MenuInput>();
		input.input = new GameObject("level").AddComponent<InputField>();
		input.theme_0 = new GameObject("theme_0").AddComponent<Toggle>();
		input.theme_1 = new GameObject("theme_1").AddComponent<Toggle>();
		Host.Frame();
		input.input.text = level.ToString();
		input.theme_0.isOn = (level - 1) / 25 == 0;
		input.theme_1.isOn = !input.theme_0.isOn;
		input.onMenuClick();
		Host.Run(0.1f);
	}

	/// <summary>
	/// Sets up a loaded scene's scripts on objects named as the scripts look them up.
	/// </summary>
	public static void BuildScene(string name)
	{
		switch (name)
		{
			case "splash":
				Wire(new GameObject("splash").AddComponent<SplashController>());
				new GameObject("config").AddComponent<ConfigUser>();
				break;
			case "UI":
				UI();
				break;
			case "loading":
				Wire(new GameObject("loading").AddComponent<UILoading>());
				break;
			case "game_load":
				new GameObject("GameLoad").AddComponent<GameLoad>();
				break;
			case "ingame":
				InGame();
				break;
		}
	}

	/// <summary>
	/// Inspector references a scene would set: a child named after each unset field (GameObjects start hidden).
	/// </summary>
	public static T Wire<T>(T script) where T : Component
	{
		foreach (FieldInfo f in script.GetType().GetFields())
		{
			if (f.GetValue(script) != null || f.FieldType != typeof(GameObject) && !typeof(Component).IsAssignableFrom(f.FieldType)) continue;
			GameObject child = script.transform.Find(f.Name).gameObject;
			if (f.FieldType == typeof(GameObject))
			{
				child.SetActive(false);
				f.SetValue(script, child);
			}
			else if (typeof(Transform).IsAssignableFrom(f.FieldType)) f.SetValue(script, child.transform);
			else
			{
				Component c = child.AddComponent(f.FieldType);
				f.SetValue(script, c);
				if (c is MonoBehaviour) Wire(c);
			}
		}
		return script;
	}

	// Prefabs outlive scenes: the UI's are made once.
	static GameObject[] screens;
	static GameObject shopCell, toast;
	static readonly HashSet<string> panels = new HashSet<string>();

	static GameObject Prefab(string name, params Type[] scripts)
	{
		GameObject g = Resources.Load<GameObject>("ui/" + name);
		foreach (Type t in scripts) Wire(g.AddComponent(t));
		return g;
	}

	/// <summary>
	/// A panel MainPanelController shows: hidden, its body child 0, with a close button in the body.
	/// </summary>
	static GameObject Panel(GameObject g, string body = "body")
	{
		PanelButton close = g.transform.Find(body + "/close").gameObject.AddComponent<PanelButton>();
		close.panel = g.transform;
		close.hide = true;
		g.SetActive(false);
		panels.Add(g.name);
		return g;
	}

	// The button that opens a panel.
	static void Opens(Transform parent, string name, Transform panel)
	{
		parent.Find(name).gameObject.AddComponent<PanelButton>().panel = panel;
	}

	// Shop cells and the toast are prefabs; the shop itself is in the main screen and in the in-game scene.
	static PropShop Shop(GameObject g, MainPanelController controller)
	{
		if (shopCell == null)
		{
			shopCell = Prefab("propCell", typeof(PropCell));
			shopCell.AddComponent<Button>();
			toast = Prefab("toast", typeof(Toast), typeof(Image));
		}
		PropShop shop = g.AddComponent<PropShop>();
		shop.cell = shopCell;
		shop.buySuccess = toast;
		shop.controller = controller;
		Panel(Wire(shop).notEnoughGemsPanel);
		return shop;
	}

	static GameObject MainScreen()
	{
		GameObject g = Prefab("main", typeof(MainPanelController), typeof(MainUI), typeof(LoadLevel));
		MainUI ui = g.GetComponent<MainUI>();
		Panel(ui.rewardPanel.gameObject);
		RedeemUser redeem = Panel(g.transform.Find("redeem").gameObject).AddComponent<RedeemUser>();
		foreach (Transform p in new[] { ui.settingsPanel1, ui.settingsPanel2 })
		{
			SettingsController settings = Panel(p.gameObject).AddComponent<SettingsController>();
			Wire(settings);
			settings.sound.defines = settings.effect.defines = new[] { new Sprite { name = "off" }, new Sprite { name = "on" } };
			Opens(p, "redeemButton", redeem.transform);
			redeem.redeemButton = settings.redeemButton;
		}
		redeem.finishPanel = Panel(g.transform.Find("redeemFinish").gameObject);
		redeem.failedPanel = Panel(g.transform.Find("redeemFailed").gameObject);
		redeem.controller = g.GetComponent<MainPanelController>();
		Wire(redeem);
		Opens(g.transform, "shopButton", Shop(Panel(g.transform.Find("shop").gameObject), redeem.controller).transform);
		g.AddComponent<Back>().backScene = "";
		return g;
	}

	static GameObject ThemeScreen()
	{
		GameObject g = Prefab("theme");
		ThemeController themes = g.AddComponent<ThemeController>();
		themes.themeCell = Prefab("themeCell", typeof(ThemeCell));
		themes.models = new[] { new ThemeModel { id = 0, type = CellType.Theme }, new ThemeModel { id = 1, type = CellType.Theme } };
		Wire(themes);
		PageView pages = g.AddComponent<PageView>();
		pages.contentRect = themes.pageContent;
		pages.contentRect.sizeDelta = new Vector2(1920, 640);
		Wire(pages).pageRect.sizeDelta = new Vector2(960, 640);
		g.AddComponent<Back>().backScene = "Main";
		return g;
	}

	static GameObject LevelScreen()
	{
		GameObject g = Prefab("level");
		LevelCard card = Prefab("card").AddComponent<LevelCard>();
		card.towerIcon = Prefab("towerIcon", typeof(TowerIcon));
		LevelViewController view = g.AddComponent<LevelViewController>();
		view.levelCard = Wire(card).gameObject;
		Wire(view);
		foreach (GameObject tip in new[] { view.hpShop, view.lockTipsPanel, view.unlockSuccess }) Panel(tip);
		g.AddComponent<Back>().backScene = "Theme";
		return g;
	}

	// The UI scene: the IAP service, analytics, click sound, canvas, panel animator, music and the screen loader.
	static void UI()
	{
		screens = screens ?? new[] { MainScreen(), ThemeScreen(), LevelScreen() };
		new GameObject("IAPService").AddComponent<IAPService>();
		new GameObject("TalkinDataStarter").AddComponent<TalkinDataStarter>();
		new GameObject("click").AddComponent<ClickSound>();
		new GameObject("Canvas").AddComponent<Canvas>();
		new GameObject("panels").AddComponent<MainPanelController>();
		Wire(new GameObject("music").AddComponent<MusicMgr>());
		UILoader loader = new GameObject("UILoader").AddComponent<UILoader>();
		loader.mainScene = screens[0];
		loader.themeScene = screens[1];
		loader.levelScene = screens[2];
		Wire(loader);
	}

	static GameObject Add(string path, float x, float y)
	{
		GameObject go = GameObject.Find(path);
		go.transform.position = WorldFunction.ScreenPointToWorld(new Vector3(x, y, 0));
		return go;
	}

	static void Button<T>(string path, float x, float y) where T : Component
	{
		GameObject go = Add(path, x, y);
		go.AddComponent<T>();
		go.AddComponent<MyButton>();
	}

	static void InGame()
	{
		WorldFunction.InitScreenDip();
		GameObject tap = new GameObject("tapbg");
		// The tap background lies behind everything; the cover lies in front while it shows (countdown, popups).
		tap.AddComponent<BoxCollider2D>().size = new Vector2(9.6f, 6.4f);
		tap.transform.position = new Vector3(0, 0, 1000);
		GameObject cover = GameObject.Find("cover");
		cover.AddComponent<BoxCollider2D>().size = new Vector2(9.6f, 6.4f);
		cover.transform.position = new Vector3(0, 0, -1);
		UnityEngine.Object.Instantiate(Resources.Load("xinshou", typeof(GameObject))).name = "xinshou";
		new GameObject("GameInit").AddComponent<GameInit>();
		new GameObject("MonsterSpawner").AddComponent<MonsterSpawner>();
		tap.AddComponent<UserInput>();

		new GameObject("Canvas").AddComponent<Canvas>();
		MainPanelController panels = new GameObject("panels").AddComponent<MainPanelController>();
		// The shop an empty prop opens: a purchase refreshes the counts, close lets the game go on.
		GameObject shop = Panel(GameObject.Find("shop"), "panel");
		ShopCallback callback = shop.AddComponent<ShopCallback>();
		Shop(shop, panels).onBuyProp.AddListener(callback.refresh);
		shop.transform.Find("panel/close").gameObject.AddComponent<Button>().onClick.AddListener(callback.close);
		Button<ButtonPause>("top/pausebutton", 900, 600);
		Button<ButtonSpeed>("top/speedbutton", 820, 600);
		Button<ButtonMenu>("top/menubutton", 60, 600);
		Button<ButtonPROP0>("prop_0", 380, 25);
		Button<ButtonPROP1>("prop_1", 480, 25);
		Button<ButtonPROP2>("prop_2", 580, 25);
		GameObject.Find("prop_0").GetComponent<ButtonPROP0>().controller = panels;
		GameObject.Find("prop_0").GetComponent<ButtonPROP0>().target = shop.transform;
		GameObject.Find("prop_1").GetComponent<ButtonPROP1>().controller = panels;
		GameObject.Find("prop_1").GetComponent<ButtonPROP1>().target = shop.transform;
		GameObject.Find("prop_2").GetComponent<ButtonPROP2>().controller = panels;
		GameObject.Find("prop_2").GetComponent<ButtonPROP2>().target = shop.transform;

		GameObject.Find("menu/menu/Panel").AddComponent<MenuButtons>();
		// Each finish button under the body shown for its result, with its MenuButtons index.
		string[] results = { "f_win/restart", "f_win/continue", "f_fail/continue", "f_win/next", "f_fail/retry" };
		int[] index = { 1, 2, 2, 4, 5 };
		for (int i = 0; i < results.Length; i++)
		{
			MenuButtons b = GameObject.Find("finish/body/" + results[i]).AddComponent<MenuButtons>();
			b.buttonIndex = index[i];
			b.gameObject.AddComponent<BoxCollider2D>();
		}
	}

	/// <summary>
	/// One line of game state.
	/// </summary>
	public static string State()
	{
		string scene = Application.loadedLevelName;
		AppModel model = AppModel.Get();
		string open = string.Join(",", Host.Objects.Where(o => panels.Contains(o.name) && o.activeInHierarchy).Select(o => o.name));
		string menus = string.Format("panel={0} gems={1} hearts={2} saved={3}", open == "" ? "-" : open, model.gems, model.hp, string.Join("/", model.propCounts));
		if (scene != "ingame")
		{
			string screen = Has<MainUI>() ? "Main" : Has<ThemeController>() ? "Theme" : Has<LevelViewController>() ? "Level" : "-";
			return string.Format(CultureInfo.InvariantCulture, "t={0:0.00} scene={1} screen={2} {3}", Time.time, scene, screen, menus);
		}
		int level = Current.level;
		int waves = level < BgData.GAME_INIT.Length ? BgData.GAME_INIT[level][2] : 0;
		int monsters = Host.Objects.Count(o => o.tag == "monster" || o.tag == "boss");
		int towers = Host.Objects.Count(o => o.GetComponents<TowerButton>().Length > 0);
		string status = Current.GAME_STATUS == 1 ? "lost" : Current.GAME_STATUS == 2 ? "won"
			: Current.countDown ? "countdown" : Current.popup ? "popup" : Current.GAME_PAUSE ? "paused" : "playing";
		return string.Format(CultureInfo.InvariantCulture,
			"t={0:0.00} scene=ingame level={1} wave={2}/{3} money={4} hp={5} props={6}/{7}/{8} monsters={9} towers={10} status={11} {12}",
			Time.time, level + 1, Current.WAVES, waves, Current.money, Current.TargetHP,
			Current.PROP_0, Current.PROP_1, Current.PROP_2, monsters, towers, status, menus);
	}

	static bool Has<T>() where T : Component
	{
		return Host.Objects.Any(o => o.activeInHierarchy && o.GetComponents<T>().Length > 0);
	}

	static void Print()
	{
		for (; printedScenes < Host.LoadedScenes.Count; printedScenes++)
		{
			Console.WriteLine("scene " + Host.LoadedScenes[printedScenes]);
		}
		for (; printedLog < Host.Log.Count; printedLog++)
		{
			string[] e = Host.Log[printedLog].Split('\n');
			if (e[0].StartsWith("Exception: ") && !Host.Log.Take(printedLog).Contains(Host.Log[printedLog]))
				Console.WriteLine("error: " + e[0].Substring(11) + (e.Length > 1 ? " " + e[1].Trim() : ""));
		}
		Console.WriteLine(State());
	}
}

/// <summary>
/// A button's inspector call to MainPanelController.ShowPanel or HidePanel, which the stand-in does not copy with a prefab.
/// </summary>
public class PanelButton : MonoBehaviour
{
	public Transform panel;
	public bool hide;

	void OnMouseUpAsButton()
	{
		MainPanelController controller = FindObjectOfType<MainPanelController>();
		if (hide) controller.HidePanel(panel);
		else controller.ShowPanel(panel);
	}
}
