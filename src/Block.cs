/*
 * Implements a destructible obstacle on the level grid. Start wires up the HP bar, the unit's
 * priority callback and the click handler. It needs setHP (and setIndex) called earlier, because
 * InitHp reads MAXHP and the death logic reads the level's block row. HitHp lowers HP and shows
 * the bar, which Update hides two seconds after the last hit. On the first hit that reaches zero,
 * the block pays a bonus and either empties its grid cells or turns them into random towers. It
 * then decrements the shared block count and destroys itself.
 */
using System;
using UnityEngine;

public class Block : MonoBehaviour 
{
	private Unit unit;
	private HPBar hpBar;
	private Transform tHp;
	private Transform explosion;
	/// <summary>
	/// Set through setHP; used as both current and maximum HP when Start runs.
	/// </summary>
	private int MAXHP;
	/// <summary>
	/// Row index into BgData.BLOCKS for the current level; that row gives y, x, object type, the
	/// "only" flag and candidate tower types.
	/// </summary>
	private int blockindex;
	private Transform towerbg;
	/// <summary>
	/// Time.time of the latest hit; Update compares against it to hide the bar after 2 seconds.
	/// </summary>
	private float startShowHP;
	/// <summary>
	/// Stops death handling from running twice if more hits land before Destroy takes effect at
	/// frame end.
	/// </summary>
	private bool dead;

	private void Start()
	{	
		this.explosion = this.transform.Find("explosion");	
		towerbg = GameObject.Find ("towers").transform;

		this.hpBar = GetComponent<HPBar>();		
		this.hpBar.InitHp(MAXHP, MAXHP);

		this.unit = GetComponent<Unit>();
		this.unit.priorityAction = this.Priority;
		
		// Clicking the block runs SelectBlock, which toggles its attack priority.
		ButtonEventListener.GetLister(gameObject).OnClick = this.SelectBlock;
		dead = false;
	}
	
	public void setHP(int h)
	{
		MAXHP = h;
	}

	public void setIndex(int i)
	{
		blockindex = i;
	}

	private void Priority(bool isPriority)
	{
	}
	
	private void Update()
	{
		if(Time.time - this.startShowHP > 2f)
		{
			this.startShowHP = 0;
			this.hpBar.HideHpBar();
		}
	}

	/// <summary>
	/// Shows the bonus as up to three digit sprites; digits is indexed by digit value, so bonus must
	/// be 0 to 999.
	/// </summary>
	private void updateBonus(int bonus){
		Current.money += bonus;
		GameInit.updateMoney();
		UnityEngine.Object bsource = Resources.Load (PubData.OTHERS_PREFAB+"bonus", typeof(GameObject));
		GameObject prefab = UnityEngine.Object.Instantiate(bsource, explosion.position, explosion.rotation) as GameObject;
		Sprite[] digits = Resources.LoadAll<Sprite>(PubData.PUBLIC_SPRITE+"fontnumber");
		SpriteRenderer hundred = prefab.transform.Find ("diaoqian/0").GetComponent<SpriteRenderer>();
		SpriteRenderer ten = prefab.transform.Find ("diaoqian/1").GetComponent<SpriteRenderer>();
		SpriteRenderer one = prefab.transform.Find ("diaoqian/2").GetComponent<SpriteRenderer>();
		// Worked cases: 7 shows only the middle sprite as 7; 45 puts 4 in the first sprite and 5
		// in the middle with the last hidden; 250 shows 2, 5, 0.
		if(bonus<10){
			hundred.transform.gameObject.SetActive(false);
			one.transform.gameObject.SetActive(false);
			ten.sprite = digits[bonus];			
		}else if(bonus>99){
			hundred.sprite = digits[(bonus/100)];	
			ten.sprite = digits[(bonus%100)/10];
			one.sprite = digits[(bonus%10)];
		}else{
			one.transform.gameObject.SetActive(false);
			hundred.sprite = digits[(bonus/10)];			
			ten.sprite = digits[(bonus%10)];
		}
	}

	public void HitHp(int value, int type, int level)
	{
		this.hpBar.ShowHpBar();
		this.hpBar.DelHp(value);
		this.startShowHP = Time.time;
		//被打哭啦，建筑物么的消亡
		if(this.hpBar.HP <=0){		
			if(dead){
				return;
			}
			dead = true;
			// Row layout: [0] is y, [1] is x, [2] is object type, [4] is the "only" flag, and [5]
			// onward lists tower types.
			int object_type = BgData.BLOCKS [Current.level] [blockindex] [2];
			int y = BgData.BLOCKS [Current.level] [blockindex] [0];
			int x = BgData.BLOCKS [Current.level] [blockindex] [1];
			// BLOCKS_VALUE[theme][type] holds the footprint size at [0] and the money bonus at
			// [1].
			updateBonus(MonsterType.BLOCKS_VALUE[Current.theme][object_type][1]);

			int only = BgData.BLOCKS [Current.level] [blockindex] [4];

			// A zero flag frees the cells; otherwise each covered cell becomes a tower drawn from
			// the row's type list.
			if(only==0){
				Current.cells[y][x] = PubData.CELL_EMPTY;				
				// Size 2 covers (y,x) and (y,x+1); size 4 covers the 2x2 square down and right;
				// any other size frees only (y,x).
				if (MonsterType.BLOCKS_VALUE [Current.theme] [object_type] [0] == 2) {
					Current.cells[y][x+1] = PubData.CELL_EMPTY;
				} else if (MonsterType.BLOCKS_VALUE [Current.theme] [object_type] [0] == 4) {					
					Current.cells[y+1][x+1] = PubData.CELL_EMPTY;
					Current.cells[y][x+1] = PubData.CELL_EMPTY;
					Current.cells[y+1][x] = PubData.CELL_EMPTY;
				}				
			}else{
				// A row of length 7 yields two candidates, taken from indices 5 and 6.
				int type_len = BgData.BLOCKS [Current.level] [blockindex].Length - 5;
				int[] new_types = new int[type_len];
				for(int i=5; i< 5+type_len; i++){
					new_types[i-5] = BgData.BLOCKS [Current.level] [blockindex][i];
				}
				// Random.Range with ints excludes the upper bound, so the index is 0 to
				// type_len-1; each cell draws independently, so a 2x2 block can leave mixed
				// towers.
				Current.cells[y][x] = new_types[UnityEngine.Random.Range(0, type_len)];
				setBlockRandomTower(y, x, Current.cells[y][x]);
				if (MonsterType.BLOCKS_VALUE [Current.theme] [object_type] [0] == 2) {
					Current.cells[y][x+1] = new_types[UnityEngine.Random.Range(0, type_len)];
					setBlockRandomTower(y, x+1, Current.cells[y][x+1]);
				} else if (MonsterType.BLOCKS_VALUE [Current.theme] [object_type] [0] == 4) {					
					Current.cells[y+1][x+1] = new_types[UnityEngine.Random.Range(0, type_len)];
					setBlockRandomTower(y+1, x+1, Current.cells[y+1][x+1]);
					Current.cells[y][x+1] = new_types[UnityEngine.Random.Range(0, type_len)];
					setBlockRandomTower(y, x+1, Current.cells[y][x+1]);
					Current.cells[y+1][x] = new_types[UnityEngine.Random.Range(0, type_len)];
					setBlockRandomTower(y+1, x, Current.cells[y+1][x]);
				}
	
			}
			destroyBlock();
			return;
		}
		// Reached only while HP stays above zero; spawns the hit effect for this attack type under
		// the block.
		UnityEngine.Object source = Resources.Load(PubData.HONGJIE_PREFAB+"attacked/attached_"+type, typeof(GameObject));
		UnityEngine.GameObject newObject = UnityEngine.Object.Instantiate(source, explosion.position, explosion.rotation) as GameObject;

		GameFunction.addToParent(transform, newObject.transform);
		
		
	}

	/// <summary>
	/// Overwrites the caller's cell value with a tower code. For t=3 it becomes
	/// (CELL_TOWER/10+3)*10. The tower is also told its cell and type.
	/// </summary>
	private void setBlockRandomTower(int y, int x, int t){
		addPrefab("createsell", towerbg, y, x);	
		Current.cells[y][x] = (PubData.CELL_TOWER/10+t)*10;		
		GameObject tower = addPrefab("tower_"+t, towerbg, y, x);
		TowerButton tb = tower.GetComponent<TowerButton>();
		tb.setid (y, x);
		tb.setType (t);
	}

	private GameObject addPrefab(string pre, Transform p, int y, int x){
		UnityEngine.Object source = Resources.Load (PubData.TOWER_PREFAB+pre, typeof(GameObject));	
		// Places the prefab at the centre of cell (x,y) in screen space, then converts it to world
		// space.
		var newObject = UnityEngine.Object.Instantiate (source, WorldFunction.ScreenPointToWorld (new Vector3 (PubData.INITX + PubData.CWIDTH / 2 + PubData.CWIDTH * x,
		                                                                                                   PubData.INITY + PubData.CHEIGHT / 2 + PubData.CHEIGHT * y, 0)), transform.rotation) as GameObject;
		GameFunction.addToParent (p, newObject.transform);
		return newObject;
	}
	public int getHP(){
		return hpBar.getHP ();
	}

	private void checkBlockCount(){
		// The clearing effect plays only on a level whose task is CleanMap and only when the last
		// block is gone.
		if (Current.BLOCK_COUNT == 0 && TaskData.TASK[Current.level][0] == (int)TaskType.CleanMap) {
			Current.taskFinish = true; 
			UnityEngine.Object tsource = Resources.Load (PubData.HONGJIE_PREFAB + "zhangaiqingchu/zhangaiqingchu", typeof(GameObject));	
			var newObject = UnityEngine.Object.Instantiate (tsource, new Vector3 (0, 0, 0), new Quaternion (0, 0, 0, 0)) as GameObject;	
			if(Current.sound){
				AudioSource new_audio = newObject.GetComponent<AudioSource>();
				new_audio.Play(); 
			}
		}
	}

	private void destroyBlock()
	{		
		// Decrementing first lets checkBlockCount see zero when this was the last block.
		Current.BLOCK_COUNT--;
		checkBlockCount();
		UnityEngine.Object source = Resources.Load(PubData.MONSTER_PREFAB+"death_small", typeof(GameObject));
		UnityEngine.Object.Instantiate(source, explosion.position, transform.rotation);
		UnityEngine.Object.Destroy(gameObject);		
	}
	
	public bool isPriority()
	{
		return this.unit.IsPriority;
	}

	/// <summary>
	/// Toggles priority and drops any candidate currently held by Runtime.
	/// </summary>
	private void SelectBlock(GameObject obj)
	{
		unit.IsPriority = !unit.IsPriority;
		if(Runtime.getInstance().getCandidate())
			Runtime.getInstance().cancelCandidate();
		
	}
}
