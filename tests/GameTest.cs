using System;
using System.IO;
using System.Linq;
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
