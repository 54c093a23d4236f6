/*
 * Spawns monsters wave by wave from MonsterData.ENTER for the current level, and on its first
 * active frame shows a countdown and path arrows. reset must run first: it clears the static
 * lists, sets start and counts the first wave's monsters. FixedUpdate then shifts startTime past
 * pauses, waits out the start or inter-wave delay, and spawns entries whose time has come.
 * waveCount holds monsters still to spawn in the current wave and monsters holds live non-boss
 * objects; when both are empty the next wave begins. Kills during a prop HP reduction go to a
 * backup list that Update clears afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class MonsterSpawner : MonoBehaviour
{
	
	private GameObject monsterground;
	public static float startTime;
	private float pauseTime = 0;
	private static int waveValue = 0;
	private static List<GameObject> monsters = new List<GameObject>();
	private static List<GameObject> monsters_bak = new List<GameObject>();
	private static int waveCount = 0;
	private static bool resetWaveTime = false;
	public static GameObject boss;
	private static bool bossCreate = false;
	
	/// <summary>
	/// Spawned count per entry, indexed by path j and an entry index i that keeps running across
	/// all paths.
	/// </summary>
	private int[,] counts = new int[2, 200];
	public static bool start = false;
	// Use this for initialization
	void Start ()
	{
		monsterground = GameObject.Find ("monsters");
	}

	public static void reset ()
	{
		clearMonsters ();
		clearBak ();
		startTime = Time.time;
		waveValue = -1;
		Current.WAVES = 0;
		waveCount = 0;
		resetWaveTime = true;
		bossCreate = false;
		boss = null;
		start = true;
		// Current.WAVES is 0 here, so this adds the wave-1 entries' monster counts to waveCount.
		setNextWaveCount ();
	}
	private bool hasstart;
	private static Animator dumiao;
	/// <summary>
	/// Uses the dumiao2 countdown if the level is listed in MENG_NIU_COUNTDOWN, else dumiao. It
	/// then places one arrow per path at its entrance, rotated by that path's first direction.
	/// </summary>
	private void tostart(){
		GameObject countdown;
		bool showmeng = false;
		foreach(int i in PubData.MENG_NIU_COUNTDOWN){
			if(Current.level == i){
				showmeng = true;
				break;
			}
		}
		if(showmeng){
			GameObject o = Resources.Load (PubData.OTHERS_PREFAB +"dumiao2", typeof(GameObject)) as GameObject;
			countdown = Instantiate(o,new Vector3(0f,0f,0f),new Quaternion(0f,0f,0f,0f)) as GameObject;
		} else {
			GameObject o = Resources.Load (PubData.OTHERS_PREFAB +"dumiao", typeof(GameObject)) as GameObject;
			countdown = Instantiate(o,new Vector3(0f,0f,0f),new Quaternion(0f,0f,0f,0f)) as GameObject;
		}

		dumiao = countdown.GetComponent<Animator>();
		dumiao.SetTrigger("start");
		for (int j=0; j<BgData.PATH[Current.level].Length; j++) {
			GameObject o = Resources.Load (PubData.CELL_PREFAB + "jiantou/jiantou", typeof(GameObject)) as GameObject;
			Quaternion quat = new Quaternion (0f, 0f, 0f, 0f);
			int direction = BgData.PATH [Current.level] [j] [1] [0];
			int xoffset = 0, yoffset = 0;
			if (direction == 1) {
				// 向下
				quat = Quaternion.Euler (0f, 0f, 90f);
			} else if (direction == 2) {
				// 向左
				quat = Quaternion.Euler (0f, 0f, 180f);
			} else if (direction == 3) {
				// 向上
				quat = Quaternion.Euler (0f, 0f, 270f);
			} else {
				
			}
			GameObject arrow = GameObject.Instantiate (o, WorldFunction.ScreenPointToWorld (new Vector3 (PubData.INITX + PubData.CWIDTH * Current.ENTER [j, 1] + PubData.CWIDTH / 2 + xoffset, PubData.INITY + PubData.CHEIGHT * Current.ENTER [j, 0] + PubData.CHEIGHT / 2 + yoffset, 1)), quat) as GameObject;
			// Left arrows are also flipped on y, so the 180° rotation doesn't leave them upside
			// down.
			if (direction == 2) {
				Vector3 s = arrow.transform.localScale;
				s.y *= -1;
				arrow.transform.localScale = s;
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		
		// killMonster may run while monsters is being iterated here, so removals are deferred to
		// monsters_bak and applied after the loop.
		if (Runtime.getInstance ().getPropReduceHP ()) {
			
			foreach (GameObject o in monsters) {
				
				Monster m = o.GetComponent<Monster> ();
				m.killPropReduceHP ();
			}
			if (bossCreate && boss != null) {
				Monster m = boss.GetComponent<Monster> ();
				m.killPropReduceHP ();
			}
			
			Runtime.getInstance ().setPropReduceHP (false);
			clearPropMonsters ();
		}
	}

	void FixedUpdate ()
	{
		if(!start){
			return;
		}
		
		if (!hasstart) {
			hasstart = true;
			tostart ();
		}
		if (Current.GAME_PAUSE) {
			// pauseTime marks when the pause or freeze began. On resume the paused span is added
			// to startTime, so a pause from 10 s to 14 s moves startTime 4 s later.
			if (pauseTime == 0) {
				pauseTime = Time.time;
			}
			return;
		}
		if (Runtime.getInstance ().getPropFreeze ()) {
			if (pauseTime == 0) {
				pauseTime = Time.time;
			}
			return;
		}
		
		if (pauseTime > 0) {
			startTime += Time.time - pauseTime;
			pauseTime = 0;
		}
		// The previous wave is spawned and cleared, so count the next wave, advance WAVES and arm
		// the inter-wave delay.
		if (waveFinish () && waveCount == 0) {
			
			setNextWaveCount ();
			
			updateWaveData ();
		}

		// Before wave 1, wait GAME_START_TIME and then set WAVES to 1; later waves wait
		// WAVE_SEP_TIME. Resetting startTime makes entry delays count from the wave's start.
		if (resetWaveTime) {
			if (Current.WAVES == 0) {
				if (Time.time - startTime < PubData.GAME_START_TIME) {
					return;
				} else {
					Current.WAVES++;
				}
			} else if (Time.time - startTime < PubData.WAVE_SEP_TIME) {
				return;
			}
			GameInit.updateWavs ();
			resetWaveTime = false;
			startTime = Time.time;
		}

		
		// Everything is spawned but monsters are still alive, so wait.
		if (waveCount == 0 && !waveFinish ()) {
			return;
		}
		int i = 0;
		int j = 0;
		foreach (float[][] ms in MonsterData.ENTER[Current.level]) {
			foreach (float[] m in ms) {
				// m[5] is the wave, m[2] the count, m[0] the first delay in seconds and m[1] the
				// gap in tenths. With m[0]=2 and m[1]=15, the second spawn comes at 3.5 s.
				if (m [5] == Current.WAVES && counts [j, i] < m [2] && ((Time.time - startTime) * 10 >= m [0] * 10 + counts [j, i] * m [1])) {
					createMonster (m, j, i, false);
				}
				// Wave 0 marks the boss. bossCreate is set once its delay has passed and it is
				// spawned, so it is spawned only once.
				if (m [5] == 0 && boss == null && !bossCreate) {
					if ((Time.time - startTime) * 10 >= m [0] * 10) {
						bossCreate = true;
						boss = createMonster (m, j, i, true);
					}
				}
				i++;
			}
			j++;
		}
	}

	private void updateWaveData ()
	{
		Current.WAVES++;
		resetWaveTime = true;
		startTime = Time.time;
	}
	// 设置下一波数量
	private static void setNextWaveCount ()
	{
		// Adds rather than assigns, so waveCount must be 0 first; both callers ensure this.
		foreach (float[][] ms in MonsterData.ENTER[Current.level]) {
			foreach (float[] m in ms) {
				if (Current.WAVES + 1 == m [5]) {
					waveCount += (int)m [2];
				}
			}
		}
	}

	private GameObject createMonster (float[] data, int countpath, int entry, bool isboss)
	{
		counts [countpath, entry]++;
		GameObject prefab = Resources.Load (PubData.MONSTER_PREFAB + "monster_" + data [3], typeof(GameObject)) as GameObject;
		GameObject monster = Instantiate (prefab, WorldFunction.ScreenPointToWorld (new Vector3 (PubData.INITX + PubData.CWIDTH / 2 + PubData.CWIDTH * Current.ENTER [countpath, 1],PubData.INITY+PubData.CHEIGHT/5+ PubData.CHEIGHT * Current.ENTER [countpath, 0] , 1)), transform.rotation) as GameObject;
		Monster mon = monster.GetComponent<Monster> ();
		mon.setEnter (countpath);
		mon.setid (Current.MONSTER_ID++);
		mon.setType ((int)data [3]);
		// HP is the type's base value from MONSTERS[type][1] times the entry's multiplier m[4].
		mon.setHP (MonsterType.MONSTERS [(int)data [3]] [1] * (int)data [4]);
		
		mon.setInit (Current.ENTER [0, 0], Current.ENTER [0, 1]);
		if (isboss) {
			mon.setBoss (true);
		} else {
			mon.setBoss (false);
			// Only non-boss monsters count against waveCount and join monsters; the boss is
			// checked separately in waveFinish.
			waveCount--;
		}
		Vector3 mp = monster.transform.position;
		// MONSTER_ID has already been incremented, so each monster gets its own depth, 0.1 apart.
		mp.z = Current.MONSTER_ID / 10f;
		monster.transform.position = mp;
		GameFunction.addToParent (monsterground.transform, monster.transform);
		if (!isboss) {
			monsters.Add (monster);
		}
		return monster;
	}

	public static void killMonster (GameObject go)
	{
		// monsters is being iterated in Update during this pass, so removal waits in monsters_bak.
		if (Runtime.getInstance ().getPropReduceHP ()) {
			// bak go

			monsters_bak.Add (go);

		} else {
			monsters.Remove (go);
		}
	}

	public static void clearMonsters ()
	{
		foreach (GameObject o in monsters) {
			Destroy (o);
		}
		monsters.Clear ();
	}

	private static void clearPropMonsters ()
	{
		foreach (GameObject o in monsters_bak) {
			monsters.Remove (o);
		}
		clearBak ();
	}

	public static void clearBak ()
	{
		foreach (GameObject o in monsters_bak) {
			
			Destroy (o);
		}
		monsters_bak.Clear ();
	}

	private bool waveFinish ()
	{
		// Runs every frame and sets GAME_STATUS as a side effect: 1 when TargetHP is 0, 2 on the
		// last wave once no live boss remains. A live boss returns false.
		if (monsters.Count == 0 && waveCount == 0) {
			if (Current.TargetHP == 0) {
				Current.GAME_STATUS = 1;
				return true;
			} else if (Current.WAVES == BgData.GAME_INIT [Current.level] [2]) {
				// 检查是否有boss
				
				if (bossCreate && boss != null) {
					
					return false;
				} else {
					
					Current.GAME_STATUS = 2;
	
				}
			}
			// 使用任务
			if ((TaskData.TASK [Current.level] [0] == (int)TaskType.Boss) && (boss == null) &&  waveCount <= TaskData.TASK [Current.level] [1]) {

				Current.taskFinish = true;
			}
			return true;

		}
		return false;

	}

	
}
