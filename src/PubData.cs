/*
 * Holds shared constants: grid and screen sizes, Resources folder paths joined from prefixes when
 * the class initializes, prop and timing values, and the cell codes that getType sorts into
 * categories. Monster reads CWIDTH and CHEIGHT as the size of one path cell, PROP_REDUCE_HP as
 * prop damage and BOSS_KILLED_HP as the target HP a boss costs.
 */
using UnityEngine;

public class PubData {
	/// <summary>
	/// Size of one grid cell in screen units; Monster multiplies path lengths and speeds by these.
	/// </summary>
	public static int CWIDTH=70;
	public static int CHEIGHT=70;
	public static int CROW=13;
	public static int CCOL=7;
	
	public static int SWIDTH=960;
	public static int SHEIGHT=640;
	
	public static int INITX=25;
	public static int INITY=61;
	
	public static float VerticleOffset=0f;
	
	//--------------RESOURCES DIRECTORIES
	public static string SPRITES="sprites/";
	
	//sprites
	public static string PUBLIC_SPRITE=SPRITES+"public/";
	public static string TOWER_SPRITE=SPRITES+"tower/";
	public static string TARGET_SPRITE=SPRITES+"target/";
	public static string MONSTER_SPRITE=SPRITES+"monster/";
	
	//prefabs 
	private static string PREFAB="prefabs/";
	/// <summary>
	/// Paths are relative to a Resources folder for Resources.Load, so OTHERS_PREFAB is
	/// "prefabs/others/".
	/// </summary>
	public static string OTHERS_PREFAB=PREFAB+"others/";
	public static string CELL_PREFAB=PREFAB+"cells/";
	public static string TOWER_PREFAB=PREFAB+"towers/";
	public static string PATH_PREFAB=PREFAB+"path/";
	public static string MONSTER_PREFAB=PREFAB+"monsters/";
	/// <summary>
	/// These two sit at the Resources root, not under "prefabs/"; Monster loads hit effects from
	/// HONGJIE_PREFAB plus "attacked/".
	/// </summary>
	public static string HONGJIE_PREFAB="hongjie/";
	public static string TORRIREN_PREFAB="torriren/";
	public static string SOUNDS_PREFAB=PREFAB+"sounds/";
	
	public static string SOUND="sounds/";
	
	//////////	player data
	public static int[] NEW_TOWER={0,1,3,6,11,22,30};
	public static int[] NEW_TOWER_ICON={0,1,3,6,2,5,7};
	
	public static int[] MENG_NIU_COUNTDOWN={9, 18, 34, 43};
	
	public static int PROP_FREEZE_TIME=5;
	public static int PROP_REDUCE_HP=5000;
	
	public static int FINISH_SEP_TIME=1;
	public static int TARGET_HIGH=10;
	public static int TARGET_MID=7;
	public static int TARGET_LOW=4;
	/////////	Boss kill hp
	public static int BOSS_KILLED_HP=10;
	/////////	Start time, wave separation time
	public static float GAME_START_TIME=8;
	public static int WAVE_SEP_TIME=2;
	
	
	
	public static int CELL_TYPE_EMPTY=0;
	public static int CELL_TYPE_FIXED=1;
	public static int CELL_TYPE_BLOCK=2;
	public static int CELL_TYPE_TOWER=3;
	public static int CELL_TYPE_ROAD=4;
	public static int CELL_TYPE_TARGET=5;
	
	/// <summary>
	/// Raw cell codes: the three fixed values are negative, blocks take 100 to 799 and towers 800
	/// and up, the split getType relies on.
	/// </summary>
	public static int CELL_EMPTY=0;
	public static int CELL_UNUSED=-1;
	public static int CELL_PATH=-2;
	public static int CELL_TARGET=-99;
	public static int CELL_TOWER=800;
	public static int CELL_BLOCK=100;
	
	/// <summary>
	/// Maps a raw cell code to a CELL_TYPE: 0 gives EMPTY; -1, -2 and -99 give FIXED; 800 and up
	/// gives TOWER; 100 to 799 gives BLOCK. Anything else, such as 50 or -5, gives -1, and ROAD and
	/// TARGET are never returned.
	/// </summary>
	public static int getType(int cell){
		if(cell == PubData.CELL_EMPTY){
			return PubData.CELL_TYPE_EMPTY;
		}
		if(cell == PubData.CELL_UNUSED || cell == PubData.CELL_PATH || cell==PubData.CELL_TARGET){
			return PubData.CELL_TYPE_FIXED;
		}
		if(cell >= PubData.CELL_TOWER){
			return PubData.CELL_TYPE_TOWER;
		}
		if(cell >= PubData.CELL_BLOCK && cell < PubData.CELL_TOWER){
			return PubData.CELL_TYPE_BLOCK;
		}
		return -1;
	}
}
