using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The player's saved progress, kept as JSON in persistentDataPath.
/// </summary>
public class AppModel {
	public bool sound = true;
	public bool effect = true;
	public int gems = 100;
	/// <summary>
	/// Hearts. None left means the level cards show the heart shop instead of starting a level.
	/// </summary>
	public int hp = 5;
	public List<int> propCounts = new List<int>{3, 3, 3};
	public bool reward360;
	public bool useRedeem;
	/// <summary>
	/// One entry per level, indexed like Current.level. Only level 0 starts unlocked.
	/// </summary>
	public List<UserLevelData> levels = new List<UserLevelData>();

	private static AppModel instance;
	private static string loadedPath;
	private static readonly string SavedFileName = "/model.data";
	private static readonly JsonSerializerOptions options = new JsonSerializerOptions{IncludeFields = true};

	/// <summary>
	/// Loads once per persistentDataPath, so a host that points it elsewhere gets that folder's
	/// model, or the defaults when none is saved there.
	/// </summary>
	public static AppModel Get() {
		if (loadedPath != Application.persistentDataPath) {
			loadedPath = Application.persistentDataPath;
			string savedPath = loadedPath + SavedFileName;
			if (File.Exists(savedPath)) {
				instance = JsonSerializer.Deserialize<AppModel>(File.ReadAllText(savedPath), options);
			} else {
				instance = new AppModel();
				for (int i = 0; i < TowerData.TOWERS.Length; i++) {
					instance.levels.Add(new UserLevelData());
				}
				instance.levels[0].locked = false;
			}
		}
		return instance;
	}

	public void Save() {
		File.WriteAllText(loadedPath + SavedFileName, JsonSerializer.Serialize(this, options));
	}
}
