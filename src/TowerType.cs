/*
 * Tower stats as TOWERS[type][level]: eight tower types, three upgrade levels each, eleven ints
 * per level. Monster.hitHP reads column 5 as the slow percent and column 6 as its length in
 * seconds. Types 1, 2 and 5 slow: type 1 by 40, 50 and 60 percent for 3, 4 and 5 seconds, type 2
 * by 25 to 40 percent for 2 seconds, and type 5 by 30 to 45 percent for 4 seconds.
 */
using UnityEngine;

public class TowerType {
	public static readonly int[][][] TOWERS=new int[][][]{
		new int[][]{new int[]{130, 91, 85, 800, 148, 0, 0, 0, 1, 0, 0},
			new int[]{150, 196, 100, 750, 170, 0, 0, 0, 1, 0, 0},
			new int[]{220, 350, 120, 700, 200, 0, 0, 0, 1, 0, 0} },
		
		new int[][]{new int[]{120, 84, 30, 700, 105,40, 3,0, 1,0,0},
			new int[]{140, 182, 35, 650, 105,50, 4,0, 1,0,0},
			new int[]{210, 329, 40, 550, 115, 60,5,0,1,0,0}	 	
		 },
		
		new int[][]{new int[]{180, 126, 80, 1500, 140,25,2,1, 0,0,0},
			new int[]{220, 280, 100, 1400, 150,35,2,1, 0,0,0},
			new int[]{290, 483, 120, 1300, 170,40,2,1,0,0,0}
		},
		
		new int[][]{new int[]{160, 112, 15, 100, 140,0,0, 0,0,1,0},
			new int[]{180, 238, 25, 100, 150,0,0,0,0,1,0},
			 new int[]{250, 413, 30, 100, 165,0,0,0,0,1,0}
		},
		
		 new int[][]{new int[]{160, 128, 20, 3500, 146,0,0,0,0,0,0},
			new int[]{260, 208, 30, 3000, 157,0,0,0,0,0,0},
			new int[]{320, 256, 40, 3000, 175,0,0,0,0,0,0}
		},
		
		new int[][]{new int[]{170, 119, 10, 1600, 158, 30, 4,0, 0,0,1},
			new int[]{190, 252, 20, 1300, 165, 35, 4,0,0,0,1},
			new int[]{260, 434, 30, 1000, 173, 45, 4,0,0,0,1}
		},
		
		 new int[][]{new int[]{180, 126, 100, 3000, 140,0,0,0,0,0,1, },
			new int[]{250, 231,170, 2600, 150,0,0,0,0,0,1},
			new int[]{320, 525,200, 2400, 160, 0,0,0,0,0,1}
		},
		
		new int[][]{new int[]{ 210, 147,110, 2700, 170,0,0, 1,1,0,0},
			new int[]{230, 308,145, 2600, 200,0,0,1,1,0,0},
			new int[]{ 290, 511,190, 2500, 230, 0,0,1,1,0,0}
		}
	};
	
	public static readonly int TOWER_RANDOM_PRICE=200;
}
