using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in and the game keep their state in statics: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: a fresh engine, an empty player folder, empty SDK records, and the host's scene loader.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected GameTest()
	{
		Host.Reset();
		Host.Seed(1);
		Application.persistentDataPath = Directory.CreateTempSubdirectory("game").FullName;
		Runtime.runtime = null;
		// The platform's config, pointed at the server stand-in on this machine.
		ForgetConfig();
		AppConfig.Get().InitWithString("server=127.0.0.1");
		TalkingDataGA.Calls.Clear();
		Umeng.Analytics.Calls.Clear();
		ChannelSdk.Calls.Clear();
		Host.SceneLoader = Play.BuildScene;
	}

	public virtual void Dispose()
	{
		Host.Reset();
	}

	/// <summary>
	/// Starts a level (counted from 1) from the debug chooser, as examples/Play does.
	/// </summary>
	protected static void StartLevel(int level)
	{
		Play.StartLevel(level);
	}

	/// <summary>
	/// AppConfig keeps the loaded config in a private static with no way to clear it; the next Get loads it anew.
	/// </summary>
	protected static void ForgetConfig()
	{
		typeof(AppConfig).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	/// <summary>
	/// Opens the UI scene on that screen, as the game's way back to the menus does.
	/// </summary>
	protected static void Open(SceneEnum screen)
	{
		UILoader.sceneName = screen;
		Application.LoadLevel("UI");
		Host.Run(0.3f);
	}

	/// <summary>
	/// The main screen's settings panel, as the player opens it (the 360 login reward already taken).
	/// </summary>
	protected static SettingsController OpenSettings()
	{
		AppModel.Get().reward360 = true;
		Open(SceneEnum.Main);
		Host.Send(Play.Find("main(Clone)"), "ShowSettings");
		Host.Run(0.3f);
		return All<SettingsController>().Single(s => s.gameObject.activeInHierarchy);
	}

	/// <summary>
	/// Live objects with a component of type T, without the stand-in adding one.
	/// </summary>
	protected static T[] All<T>() where T : Component
	{
		return Host.Objects.SelectMany(o => o.GetComponents<T>()).ToArray();
	}

	/// <summary>
	/// Exceptions the game's scripts threw (the stand-in logs them, as Unity does).
	/// </summary>
	protected static string[] Errors()
	{
		return Host.Log.Where(l => l.StartsWith("Exception: ")).ToArray();
	}
}
