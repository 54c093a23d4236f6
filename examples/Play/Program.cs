// examples/Play: the host's part for the in-game scene, on the Unity stand-in.
// `Play LEVEL` starts that level as MenuInput does, then reads commands from standard input:
//   tap X Y               a touch at screen pixels
//   click PATH [X Y]      a click on that object (at that point)
//   send PATH METHOD [ARG] a UI button hook or an animation event
//   wait SECONDS          let the game run
// After each command it prints one line of game state, and each scene it is asked to load.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Play
{
	static int printedScenes, printedLog;

	public static void Main(string[] args)
	{
		Host.SceneLoader = BuildScene;
		StartLevel(args.Length > 0 ? int.Parse(args[0]) : 1);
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
		}
	}

	public static void Command(string[] w)
	{
		switch (w[0])
		{
			case "tap":
				Host.Tap(new Vector3(F(w[1]), F(w[2]), 0));
				Host.Frame();	// what the tap opened starts before the next command
				break;
			case "click":
				GameObject go = Find(w[1]);
				Host.Click(go, w.Length > 3 ? new Vector3(F(w[2]), F(w[3]), 0) : (Vector3?)null);
				Host.Frame();
				break;
			case "send":
				Host.Send(Find(w[1]), w[2], w.Length > 3 ? (object)w[3] : null);
				Host.Frame();
				break;
			case "wait":
				Host.Run(F(w[1]));
				break;
			default:
				throw new ArgumentException("unknown command " + w[0]);
		}
	}

	static float F(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// An object by scene path, as GameObject.Find would see it, or else any live object of that name.
	/// </summary>
	public static GameObject Find(string path)
	{
		GameObject go = Host.Objects.FirstOrDefault(o => PathOf(o) == path && o.activeInHierarchy)
			?? Host.Objects.FirstOrDefault(o => PathOf(o) == path || o.name == path);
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
		if (name == "game_load")
		{
			new GameObject("GameLoad").AddComponent<GameLoad>();
		}
		else if (name == "ingame")
		{
			InGame();
		}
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

		MainPanelController panels = new GameObject("panels").AddComponent<MainPanelController>();
		GameObject shop = GameObject.Find("shop/panel").transform.parent.gameObject;
		shop.AddComponent<ShopCallback>();
		shop.SetActive(false);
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
		string[] results = { "restart", "continue", "", "next", "retry" };
		for (int i = 0; i < results.Length; i++)
		{
			if (results[i] == "") continue;
			MenuButtons b = GameObject.Find("finish/body/" + results[i]).AddComponent<MenuButtons>();
			b.buttonIndex = i + 1;
			b.gameObject.AddComponent<BoxCollider2D>();
		}
	}

	/// <summary>
	/// One line of game state.
	/// </summary>
	public static string State()
	{
		int level = Current.level;
		int waves = level < BgData.GAME_INIT.Length ? BgData.GAME_INIT[level][2] : 0;
		int monsters = Host.Objects.Count(o => o.tag == "monster" || o.tag == "boss");
		int towers = Host.Objects.Count(o => o.GetComponents<TowerButton>().Length > 0);
		string status = Current.GAME_STATUS == 1 ? "lost" : Current.GAME_STATUS == 2 ? "won"
			: Current.countDown ? "countdown" : Current.popup ? "popup" : Current.GAME_PAUSE ? "paused" : "playing";
		return string.Format(CultureInfo.InvariantCulture,
			"t={0:0.00} level={1} wave={2}/{3} money={4} hp={5} props={6}/{7}/{8} monsters={9} towers={10} status={11}",
			Time.time, level + 1, Current.WAVES, waves, Current.money, Current.TargetHP,
			Current.PROP_0, Current.PROP_1, Current.PROP_2, monsters, towers, status);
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
