using System;
using UnityEngine;

/// <summary>
/// The level the menus point at, and the way into and out of a level.
/// </summary>
public class AppCurrent {
	public static bool isDemo = false;
	public static int theme = 0;
	public static int themeLevel = 0;

	/// <summary>
	/// The index into the level tables, as Current.level holds it while the level runs.
	/// </summary>
	public static int absoluteLevel {
		get { return theme * 25 + themeLevel; }
	}

	/// <summary>
	/// A UI screen name (Main, Theme, Level) reopens the UI scene on that screen; any other name
	/// is a scene.
	/// </summary>
	public static void LoadLevel(string scene) {
		if (Enum.IsDefined(typeof(SceneEnum), scene)) {
			UILoader.sceneName = scene.ToScene();
			scene = "UI";
		}
		Application.LoadLevel(scene);
	}

	/// <summary>
	/// Starts a level by its index in the level tables.
	/// </summary>
	public static void Play(int level) {
		theme = level / 25;
		themeLevel = level % 25;
		Current.theme = theme;
		Current.level = level;
		TDProxy.OnMissionBegin(MissionId());
		// The loading scene shows the progress of the level's own load.
		UILoading.SceneName = "game_load";
		Application.LoadLevel("loading");
	}

	/// <summary>
	/// Works on Current.level, so a level started from the debug chooser is recorded too.
	/// </summary>
	public static void Lose(bool retry, int waves) {
		TDProxy.OnMissionFailed(MissionId(), "wave " + waves);
		if (retry) {
			Play(Current.level);
		} else {
			BackToLevels();
		}
	}

	public static void CompleteLevel(bool perfect, bool taskFinished, int collected, bool next) {
		int level = Current.level;
		AppModel model = AppModel.Get();
		UserLevelData data = model.levels[level];
		// Replays keep the best result.
		data.finished = true;
		data.perfected |= perfect;
		data.taskFinished |= taskFinished;
		data.collectedCount = Math.Max(data.collectedCount, collected);
		if (level + 1 < model.levels.Count) {
			model.levels[level + 1].locked = false;
		}
		model.Save();
		TDProxy.OnMissionComplete(MissionId());
		if (next && level + 1 < model.levels.Count) {
			Play(level + 1);
		} else {
			BackToLevels();
		}
	}

	static string MissionId() {
		return "level_" + Current.level;
	}

	static void BackToLevels() {
		theme = Current.level / 25;
		themeLevel = Current.level % 25;
		UILoader.sceneName = SceneEnum.Level;
		Application.LoadLevel("UI");
	}
}
