/*
 * Stats per monster type, indexed by Monster.type. In MONSTERS, column 0 is the speed Monster.move
 * reads as cells per second or, for a boss, as a divisor, and column 2 is the money paid on a
 * kill; rows 12 and 13 have speed 8 and pay 400.
 */
using UnityEngine;

public class MonsterType {
	public static readonly int[][] MONSTERS=new int[][]{
		new int[]{3, 8, 10},
		new int[]{2, 10, 7},
		new int[]{2, 10, 7},
		new int[]{1, 13, 8},
		new int[]{1, 13, 8},
		new int[]{2, 10, 7},
		new int[]{1, 13, 8},
		new int[]{3, 8, 10},
		new int[]{1, 13, 8},
		new int[]{3, 8, 10},
		new int[]{2, 10, 7},
		new int[]{2, 12, 7},
		new int[]{8, 10000, 400},
		new int[]{8, 10000, 400}
	};
	
	//max monster number 14
	public static readonly int[][][] BLOCKS_VALUE=new int[][][]{
		new int[][]{new int[]{4, 200}, new int[]{4, 200}, new int[]{4, 200}, new int[]{2, 100}, new int[]{1, 50}, new int[]{1, 50}, new int[]{1, 50}, new int[]{1, 50}, new int[]{1, 50}, new int[]{4, 300}, new int[]{4, 300}, new int[]{4, 300}, new int[]{4, 300}},
		new int[][]{new int[]{4, 200}, new int[]{4, 200}, new int[]{2, 100}, new int[]{2, 100}, new int[]{1, 50}, new int[]{1, 50}, new int[]{1, 50}, new int[]{4, 300}, new int[]{4, 300}, new int[]{4, 300}, new int[]{4, 300}}
	};
}
