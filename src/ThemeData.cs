using System.Linq;

/// <summary>
/// The levels of each theme, 25 a theme, read off the level tables. A level whose tower row
/// offers only the random tower is special: it can be unlocked early for gems.
/// </summary>
public class ThemeData {
	public static readonly ThemeData[] models = new ThemeData[]{new ThemeData(0), new ThemeData(1)};

	public LevelModel[] levels = new LevelModel[25];

	ThemeData(int theme) {
		for (int i = 0; i < levels.Length; i++) {
			int level = theme * 25 + i;
			int[] towers = TowerData.TOWERS[level];
			int[] task = TaskData.TASK[level];
			bool special = towers[0] == 1;
			bool collect = task[0] == (int)TaskType.Collect;
			// The first entry of a tower row is the random-only flag; the towers follow it.
			levels[i] = new LevelModel(level, special ? LevelModelType.SpecialLevel : LevelModelType.NormalLevel,
				towers.Skip(1).ToArray(), (TaskType)task[0], special ? 100 : 0, collect ? 1 : 0,
				BgData.GAME_INIT[level][2], collect ? task[1] : 0);
		}
	}
}
