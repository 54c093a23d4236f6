/*
 * Shared game state kept in static fields that the grid, tutorial, button and shop code read and
 * write directly: the cell codes, money, level and wave data, prop counts, and the input-gating
 * flags countDown, popup and gameFinish.
 */
using UnityEngine;

public class Current {
	/// <summary>
	/// Cell codes indexed [row][column]; this starts null, so it must be assigned before any grid
	/// lookup.
	/// </summary>
	public static int[][] cells=null;
	//0为森林，1为火山
	public static int theme=0;
	public static int money=0;
	public static bool GAME_PAUSE=false;
	public static int level=0;
	public static int levelShow = 0;
	public static bool GAME_SPEED_UP=false;
	public static int MONSTER_ID=0;
	public static int TargetHP=0;
	public static int enterCount=0;
	public static int[,] ENTER=new int[2,2];
	public static int[,] TARGET=new int[2,2];
	public static int WAVES=0;
    public static int PROP_0 = 9;
    public static int PROP_1 = 10;
    public static int PROP_2 = 99;
	public static float PROP_SLOW_DOWN=0f;
	public static int BLOCK_COUNT=0;
	//0:playing 1:lose 2:win 3:pause
	public static int GAME_STATUS=0;
	public static bool taskFinish=false;
	public static bool countDown=true;
	public static int fallDownCount =0;
	public static bool sound=true;
    public static bool music = true;
    public static bool huadiaoxue = false;
    /// <summary>
    /// When set, blocks background taps and GameFunction.canPress.
    /// </summary>
    public static bool popup = false;
    public static bool greenhorn= false;
	public static bool gameFinish=false;
	
	
}
