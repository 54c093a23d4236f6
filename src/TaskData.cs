using UnityEngine;

/// <summary>
/// Level tasks, one row per level: {kind, arg, chance}. Kind 0 clears every block, 1 catches the
/// falling bonus (arg: bonus prefab index, chance: of a second bonus), 2 beats the boss (arg: most
/// monsters of the wave still to spawn when the boss is gone).
/// </summary>
public class TaskData {
	public static readonly int[][] TASK=new int[][]{
		new int[]{0,0,0},
		new int[]{0,0,0},
		new int[]{0,0,0},
		new int[]{1,1,21},
		new int[]{0,0,0},
		new int[]{0,0,0},
		new int[]{0,0,0},
		new int[]{1,1,23},
		new int[]{0,0,0},
		new int[]{2,0,0},
		new int[]{0,0,0},
		new int[]{0,0,0},
		new int[]{1,0,26},
		new int[]{0,0,0},
		new int[]{0,0,0},
		new int[]{1,1,27},
		new int[]{0,0,0},
		new int[]{0,0,0},
		new int[]{2,0,0},
		new int[]{0,0,0},
		new int[]{0,0,0},
		new int[]{1,1,30},
		new int[]{0,0,0},
		new int[]{0,0,0},
		new int[]{0,0,0},
		new int[]{0,0,0},
		new int[]{0,0,0},
		new int[]{1,1,33},
		new int[]{0,0,0},
		new int[]{0,0,0},
		new int[]{0,0,0},
		new int[]{1,1,35},
		new int[]{0,0,0},
		new int[]{0,0,0},
		new int[]{2,0,0},
		new int[]{0,0,0},
		new int[]{0,0,0},
		new int[]{1,1,38},
		new int[]{0,0,0},
		new int[]{0,0,0},
		new int[]{1,0,40},
		new int[]{0,0,0},
		new int[]{0,0,0},
		new int[]{2,0,0},
		new int[]{0,0,0},
		new int[]{0,0,0},
		new int[]{1,0,43},
		new int[]{0,0,0},
		new int[]{0,0,0},
		new int[]{0,0,0}
	};
}
