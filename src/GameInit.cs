/*
 * Builds and runs the per-round scene for one tower-defense level, with all round state kept in
 * the static class Current. Awake first runs convert, which sizes Current.cells and derives the
 * entrances and the target from the level's path data, and then runs reset for the round's
 * counters, props, money and collect bonuses. Start then runs initgame, which spawns the path
 * tiles, towers, blocks, target and gates from that data, and binds the static HUD sprite arrays
 * that updateMoney, updateProps, updateWavs and setPause later write to. Those static methods need
 * initgame to have run first. Update shows the finish screen once and, in Collect tasks, drops up
 * to two bonus objects onto random path cells.
 */
using UnityEngine;

public class GameInit : MonoBehaviour {
	/// <summary>
	/// When true, reset gives each of the three props 99 uses, and initgame leaves the "fortest"
	/// object active.
	/// </summary>
	private static bool test = false;

	private GameObject bg;

	private static int level;

	private static GameObject wavesobj;
	
	/// <summary>
	/// Money digits, most significant first, in slots 0 to 4; only the slots the current amount
	/// needs are rendered.
	/// </summary>
	private static SpriteRenderer[] moneysprite = new SpriteRenderer[5];
	/// <summary>
	/// Slots 0 and 1 show the current wave, slots 2 and 3 the wave total, and slot 4 is the pausing
	/// sprite that setPause swaps in for the wave counter.
	/// </summary>
	private static SpriteRenderer[] wavesprite = new SpriteRenderer[5];
	/// <summary>
	/// Four entries per prop j: icon at j*4, tens digit at j*4+1, ones digit at j*4+2, count
	/// background at j*4+3.
	/// </summary>
	private static SpriteRenderer[] propsprite = new SpriteRenderer[12];
	
	private Animator finish;
	public static GameObject finishgo;
	/// <summary>
	/// Makes Update call gameFinish only once per round; reset clears it.
	/// </summary>
	private static bool finishstatus;

	/// <summary>
	/// How many bonuses createFall has made this round; it also picks the fallObjects slot.
	/// </summary>
	private static int fallCount;

	/// <summary>
	/// 1 or 2 bonuses for a Collect task, fixed in reset.
	/// </summary>
	private static int fallTotal;
	
	/// <summary>
	/// Wave numbers at which each bonus drops; Update sets them to -1 once the bonus is made.
	/// </summary>
	private static int fallwaves1;
	private static int fallwaves2;

	/// <summary>
	/// Seconds after MonsterSpawner.startTime before a bonus may drop; both bonuses share this
	/// value.
	/// </summary>
	private static int falltime;

	// Both bonuses may fall in the same wave, so each keeps its own slot.
	private static GameObject[] fallObjects = new GameObject[2];

	private GameObject cover;
	
	void Awake ()
	{
		Application.targetFrameRate = 60;
		
		WorldFunction.InitScreenDip();
		
		convert();
		// Passes true, so UserInput.reset is skipped for the first round.
		reset(true);
	}
	
	void Start () {
		initgame();
	}
	
	/// <summary>
	/// Path entries are read as follows: the first is the start cell as {y, x}, and each later one
	/// is {direction, length}, where 0 adds to x, 1 adds to y, 2 subtracts from x and 3 subtracts
	/// from y. For example, {2,0}, {0,5}, {1,3} moves from (2,0) to (2,5) and then to (5,5).
	/// </summary>
	void convert()
	{
		int i = 0;
		
		// The grid's first index is the path's y coordinate and the second is x, sized
		// PubData.CCOL by PubData.CROW.
		Current.cells = new int[PubData.CCOL][];
		for(int j=0;j<Current.cells.Length;j++)
		{
			Current.cells[j] = new int[PubData.CROW];
		}
		level = Current.level;
		// One path per entrance; the first entry of each path gives its entrance cell.
		Current.enterCount = BgData.PATH[level].Length;
		
		Current.TargetHP = BgData.GAME_INIT[level][4];
		
		
		for(int j=0;j<Current.enterCount;j++)
		{
			Current.ENTER[j,0] = BgData.PATH[Current.level][j][0][0];
			Current.ENTER[j,1] = BgData.PATH[Current.level][j][0][1];
		}
		
		// Only path 0 is walked to find the target, so the target cell is where the first path
		// ends.
		foreach(int[] s in BgData.PATH[Current.level][0])
		{
			if(i==0){
				Current.TARGET[0,0] = s[0];
				Current.TARGET[0,1] = s[1];
			}
			else{
				switch(s[0]){
					case 0:
						Current.TARGET[0,1] += s[1];
						break;
					case 1:
						Current.TARGET[0,0] += s[1];
						break;
					case 2:
						Current.TARGET[0,1] -= s[1];
						break;
					case 3:
						Current.TARGET[0,0] -= s[1];
						break;
					default:
						break;
				}
			}
			i++;
		}
		// The cell one step further in y from the target is marked unused when it lies inside the
		// grid; only the first index is bounds-checked here.
		Current.TARGET[1,0] = Current.TARGET[0,0] + 1;
		Current.TARGET[1,1] = Current.TARGET[0,1];
		if(Current.TARGET[1,0] < PubData.CCOL){
			Current.cells[Current.TARGET[1,0]][Current.TARGET[1,1]] = PubData.CELL_UNUSED;
		}
	}
	
	public static void reset(bool init){
		level = Current.level;
		// Levels repeat in blocks of 25 for display: level 0 shows 1, level 24 shows 25 and level
		// 25 shows 1 again.
		Current.levelShow = (level % 25) + 1;
		
		Current.MONSTER_ID = -1;
		Current.GAME_PAUSE = false;
		Current.GAME_SPEED_UP = false;
		Current.BLOCK_COUNT = 0;
		Current.GAME_STATUS = 0;
		
		Current.taskFinish = false;
		
		Current.countDown = true;
		
		Current.huadiaoxue = false;
		
		Current.popup = false;
		Current.gameFinish = false;
		
		MonsterSpawner.start = false;
		
		AppModel model = AppModel.Get();
		// The model's sound flag drives background music, and its effect flag drives sound
		// effects.
		Current.music = model.sound;
		Current.sound = model.effect;
		
		if(test){
			Current.PROP_0 = 99;
			Current.PROP_1 = 99;
			Current.PROP_2 = 99;
		}
		else{
			Current.PROP_0 = AppModel.Get().propCounts[0];
			Current.PROP_1 = AppModel.Get().propCounts[1];
			Current.PROP_2 = AppModel.Get().propCounts[2];
		}
		Time.timeScale = 1f;
		// A freeze still running when the previous round was left would hold every wave.
		Runtime.getInstance().setPropFreeze(false);
		
		fallCount = 0;
		Current.fallDownCount = 0;
		
		if(TaskData.TASK[Current.level][0] == (int)TaskType.Collect){
			// Integer Random.Range excludes its upper bound, so the wave runs from 1 to one less
			// than GAME_INIT[level][2], the number initgame shows as the wave total.
			fallwaves1 = Random.Range(1,BgData.GAME_INIT[Current.level][2]);
			fallTotal = 1;
			Current.fallDownCount = fallTotal;
			int ra = TaskData.TASK[Current.level][2];
			// Values 0 to 99 are drawn, so a chance of ra gives ra outcomes in 100; ra of 0
			// gives no second bonus.
			if(Random.Range(0,100) < ra)
			{
				fallTotal = 2;
				Current.fallDownCount = fallTotal;
				fallwaves2 = Random.Range(1,BgData.GAME_INIT[Current.level][2]);
				// Only a clash on wave 1 is redrawn, from wave 2 upward; a clash on any other wave
				// stays, and both bonuses then drop in that wave.
				if(fallwaves1 == fallwaves2 && fallwaves1 == 1){
					fallwaves2 = Random.Range(2,BgData.GAME_INIT[Current.level][2]);
				}
			}
			// 3 to 9 seconds, because the upper bound is excluded.
			falltime = Random.Range(3,10);
		}
		
		// Money starts again from the level's starting value on every reset.
		Current.money = BgData.GAME_INIT[level][1];
		
		// Level 0 only sets greenhorn. A level listed in PubData.NEW_TOWER opens the new-tower
		// panel with its list index instead of calling MonsterSpawner.reset here. Every other
		// level calls MonsterSpawner.reset directly.
		if(Current.level == 0){
			Current.greenhorn = true;
		}
		else {
			int index = -1;
			for(int i=0;i<PubData.NEW_TOWER.Length;i++)
			{
				if(PubData.NEW_TOWER[i] == Current.level)
				{
					index = i;
					break;
				}
			}
			if(index != -1)//出现新防御塔
			{
				GameObject prefab = Resources.Load(PubData.TORRIREN_PREFAB+"newtower/newTower",typeof(GameObject)) as GameObject;
				GameObject gameObject = GameObject.Instantiate(prefab,WorldFunction.ScreenPointToWorld(new Vector3(0,0,0)),new Quaternion(0,0,0,0)) as GameObject;
				NewTowerController NTC = gameObject.GetComponent<NewTowerController>();
				NTC.open(index);
			}		
			else //没有出现新防御塔
			{
				MonsterSpawner.reset();
			}
		}	
		finishstatus = false;
		
		// Calls with false reset the user input as well; Awake's call with true does not.
		if(init){
			
		}
		else{
			UserInput.reset();
		}
		
		// A background music prefab for the current theme is created on every reset while music is
		// on.
		if(Current.music){
			GameObject prefab_music = Resources.Load(PubData.SOUNDS_PREFAB+"bg"+Current.theme,typeof(GameObject)) as GameObject;
			GameObject.Instantiate(prefab_music,new Vector3(0,0,0),new Quaternion(0,0,0,0));
		}
	}
	
	void initgame(){
		if(!test){
			GameObject.Find("fortest").SetActive(false);
		}
		
		bg = GameObject.Find("background");
		
		// The theme's background is parented under the scene's "background" object, which then
		// holds all spawned level pieces.
		GameObject backgroundPrefab = Resources.Load(PubData.CELL_PREFAB+"theme_"+Current.theme+"/bg_0",typeof(GameObject)) as GameObject;
		GameObject bgObj = GameObject.Instantiate(backgroundPrefab,new Vector3(0,0,0),transform.rotation) as GameObject;
		GameFunction.addToParent(bg.transform, bgObj.transform);
		
		cover = GameObject.Find("cover");
		cover.SetActive(false);
		
		finishgo = GameObject.Find("finish");
		finishgo.SetActive(false);
		
		// The top and bottom bars move apart by VerticleOffset*0.01 world units each.
		GameObject top = GameObject.Find("top");
		Vector3 topPos = top.transform.position;
		topPos.y += PubData.VerticleOffset*0.01f;
		top.transform.position = topPos;
		
		GameObject bottom = GameObject.Find("bottom");
		Vector3 bottomPos = bottom.transform.position;
		bottomPos.y -= PubData.VerticleOffset*0.01f;
		bottom.transform.position = bottomPos;
		
		finish = finishgo.GetComponent<Animator>();
		
		int i=0;
		int stx=0,sty=0;
		// Each path is walked as in convert, but every cell it passes gets a tile, numbered in
		// order. Start {2,0} followed by {0,3} places tiles 0 to 3 at x = 0, 1, 2 and 3 on row 2.
		for(int j=0;j<Current.enterCount;j++)
		{
			i=0;
			stx=0;
			sty=0;
			foreach(int[] s in BgData.PATH[Current.level][j])
			{
				if(i==0){
					stx = s[0];
					sty = s[1];
					setPath(s[0],s[1],0);
					i++;
				}
				else{
					switch(s[0]){
						case 0:
							for(int k=1;k<=s[1];k++){
								setPath(stx,sty+k,i);
								i++;
							}
							sty += s[1];
							break;
						case 1:
							for(int k=1;k<=s[1];k++){
								setPath(stx+k,sty,i);
								i++;
							}
							stx += s[1];
							break;
						case 2:
							for(int k=1;k<=s[1];k++){
								setPath(stx,sty-k,i);
								i++;
							}
							sty -= s[1];
							break;
						case 3:
							for(int k=1;k<=s[1];k++){
								setPath(stx-k,sty,i);
								i++;
							}
							stx -= s[1];
							break;
						default:
							break;
					}
				}
			}
		}
		
		int blockindex = 0;
		//BLOCK
		foreach(int[] s in BgData.BLOCKS[level])
		{			
			//防御塔
			if(s[3] == 0){
				// Integer division followed by *10 keeps the ones digit at 0 for the anchor cell.
				// The extra cells of bigger blocks use ones digits 1 to 3 to tell them apart.
				Current.cells[s[0]][s[1]] = (PubData.CELL_TOWER/10+s[2])*10;
								
				// Towers are placed at the cell centre (half a cell added); blocks below are
				// placed at the cell corner.
				GameObject go = addPrefab(PubData.TOWER_PREFAB+"tower_"+s[2],bg.transform,PubData.INITY + PubData.CHEIGHT/2 + PubData.CHEIGHT * s[0],PubData.INITX + PubData.CWIDTH/2 + PubData.CWIDTH * s[1]);
				TowerButton tb = go.GetComponent<TowerButton>();
				tb.setid(s[0],s[1]);
				tb.setType(s[2]);
			}
			//障碍物
			else {
				Current.cells[s[0]][s[1]] = (PubData.CELL_BLOCK/10+s[2])*10;
				int block_index = MonsterType.BLOCKS_VALUE[Current.theme][s[2]][0];
				//2格障碍物
				if(block_index == 2){
					Current.cells[s[0]][s[1]+1] = (PubData.CELL_BLOCK/10+s[2])*10 + 1;
				}
				//4格障碍物
				else if(block_index == 4){
					Current.cells[s[0]+1][s[1]] = (PubData.CELL_BLOCK/10+s[2])*10 + 1;
					Current.cells[s[0]+1][s[1]+1] = (PubData.CELL_BLOCK/10+s[2])*10 + 2;
					Current.cells[s[0]][s[1]+1] = (PubData.CELL_BLOCK/10+s[2])*10 + 3;
				}
				
				
				GameObject go = addPrefab(PubData.CELL_PREFAB+"theme_"+Current.theme+"/block_"+s[2],bg.transform,PubData.INITY + PubData.CHEIGHT * s[0] ,PubData.INITX + PubData.CWIDTH * s[1]);
				Block block = go.GetComponent<Block>();
				block.setHP(s[3]);
				block.setIndex(blockindex);
				GameFunction.addToParent(bg.transform, go.transform);
				Current.BLOCK_COUNT++;
			}
			blockindex++;
		}
		
		//TARGET
		GameObject targetPrefab = Resources.Load(PubData.CELL_PREFAB+"target_"+BgData.GAME_INIT[level][3],typeof(GameObject)) as GameObject;
		// The target prefab variant comes from GAME_INIT[level][3]; screen x uses the second
		// coordinate and screen y the first.
		GameObject target = GameObject.Instantiate(targetPrefab,WorldFunction.ScreenPointToWorld(new Vector3(PubData.INITX+PubData.CWIDTH * Current.TARGET[0,1],PubData.INITY+PubData.CHEIGHT * Current.TARGET[0,0],0)),transform.rotation) as GameObject;
		GameFunction.addToParent(bg.transform, target.transform);
		
		//GENERATOR
		for(int j=0;j<BgData.PATH[Current.level].Length;j++)
		{
			GameObject entrancePrefab = Resources.Load(PubData.MONSTER_PREFAB+"comegate",typeof(GameObject)) as GameObject;
			GameObject generator = GameObject.Instantiate(entrancePrefab,WorldFunction.ScreenPointToWorld(new Vector3(PubData.INITX + PubData.CWIDTH*Current.ENTER[j,1],PubData.INITY + PubData.CHEIGHT*Current.ENTER[j,0],1)),transform.rotation) as GameObject;
			GameFunction.addToParent(bg.transform, generator.transform);
		}
		
		//金钱
		for(int j=0;j<5;j++)
		{
			// These lookups depend on the scene's object hierarchy names; a renamed object makes
			// Find return null here.
			moneysprite[j] = GameObject.Find("top/money_"+j).GetComponent<SpriteRenderer>();
		}
		
		//波数
		for(int j=0;j<4;j++)
		{
			wavesprite[j] = GameObject.Find("top/monster_wave/monster_"+j).GetComponent<SpriteRenderer>();
		}
		wavesprite[4] = GameObject.Find("top/pausing").GetComponent<SpriteRenderer>();
		wavesobj = GameObject.Find("top/monster_wave");
		
		Sprite[] font_top = Resources.LoadAll<Sprite>(PubData.PUBLIC_SPRITE+"font_top");
		// font_top is indexed by digit value. A total above 9 fills slots 2 and 3; otherwise only
		// slot 3 is set.
		if(BgData.GAME_INIT[level][2] > 9){
			wavesprite[2].sprite = font_top[BgData.GAME_INIT[level][2]/10];
		    wavesprite[3].sprite = font_top[BgData.GAME_INIT[level][2]%10];
		}
		else
			wavesprite[3].sprite = font_top[BgData.GAME_INIT[level][2]%10];
		
		//道具
		for(int j=0;j<3;j++)
		{
			Transform propobj = GameObject.Find("prop_"+j).transform;
			propsprite[j*4] = propobj.GetComponent<SpriteRenderer>();
			propsprite[j*4+1] = propobj.Find("count_0").GetComponent<SpriteRenderer>();
			propsprite[j*4+2] = propobj.Find("count_1").GetComponent<SpriteRenderer>();
			propsprite[j*4+3] = propobj.Find("propnumbg").GetComponent<SpriteRenderer>();
		}
		
		//菜单关卡数字
		Sprite[] menu_level = Resources.LoadAll<Sprite>(PubData.PUBLIC_SPRITE+"menu/menu_level");
		
		UnityEngine.UI.Image menu_level_ten = GameObject.Find("menu/menu/Panel/bg/level/ten").GetComponent<UnityEngine.UI.Image>();
		UnityEngine.UI.Image menu_level_one = GameObject.Find("menu/menu/Panel/bg/level/one").GetComponent<UnityEngine.UI.Image>();
		UnityEngine.UI.Image menu_level_single = GameObject.Find("menu/menu/Panel/bg/level/single").GetComponent<UnityEngine.UI.Image>();
		
		int showLevel = Current.levelShow;
		
		// Levels under 10 use the single image alone; 12 sets ten to digit 1 and one to digit 2.
		if(showLevel < 10){
			menu_level_ten.gameObject.SetActive(false);
			menu_level_one.gameObject.SetActive(false);
			menu_level_single.gameObject.SetActive(true);
			
			menu_level_single.sprite = menu_level[showLevel%10];
		}
		else{
			menu_level_ten.gameObject.SetActive(true);
			menu_level_one.gameObject.SetActive(true);
			menu_level_single.gameObject.SetActive(false);
			
			menu_level_ten.sprite = menu_level[showLevel/10];
			menu_level_one.sprite = menu_level[showLevel%10];
		}
		
		// Fills the HUD with the state that reset produced.
		setData();
	}
	
	public static void setPause(bool p){
		if(p){
			wavesobj.SetActive(false);
			wavesprite[4].gameObject.SetActive(true);
		}
		else {
			wavesobj.SetActive(true);
			wavesprite[4].gameObject.SetActive(false);
		}
	}
	
	void setData(){
		updateMoney();
		updateProps();
		
		// The pausing sprite starts hidden.
		wavesprite[4].gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Takes y before x but builds the screen point as (x, y); the spawned object is parented under
	/// p.
	/// </summary>
	private GameObject addPrefab(string pre, Transform p,int y, int x)
	{
		GameObject prefab = Resources.Load(pre,typeof(GameObject)) as GameObject;
		GameObject go = GameObject.Instantiate(prefab,WorldFunction.ScreenPointToWorld(new Vector3(x,y,0)),transform.rotation) as GameObject;
		GameFunction.addToParent(p, go.transform);
		return go;
	}
	
	/// <summary>
	/// Tiles cycle through five variants by index, so tile 7 uses path_2.
	/// </summary>
	private void setPath(int y,int x,int count)
	{
		Current.cells[y][x] = PubData.CELL_PATH;
		
		int n = count%5;
		
		GameObject pathPrefab = Resources.Load(PubData.PATH_PREFAB+"theme_"+Current.theme+"/path_"+n,typeof(GameObject)) as GameObject;
		Vector3 vec3 = new Vector3(PubData.INITX+PubData.CWIDTH*x,PubData.INITY+PubData.CHEIGHT*y,0);
		
		vec3 = WorldFunction.ScreenPointToWorld(vec3);
		
		GameObject path = GameObject.Instantiate(pathPrefab,vec3,transform.rotation) as GameObject;
		GameFunction.addToParent(bg.transform, path.transform);
	}
	
	void Update () {
		// Once GAME_STATUS is nonzero, the return ends every frame here. The finish screen is
		// raised on the first such frame only, and the bonus-moving loop below no longer runs.
		if(Current.GAME_STATUS != 0){
			if(!finishstatus){
				finishstatus = true;
				gameFinish();
				Current.popup = true;
			}
			return;
		}
		
		if(!Current.GAME_PAUSE){
			//超时空下降
			if(TaskData.TASK[Current.level][0] == (int)TaskType.Collect && fallCount<fallTotal){
				// Each bonus drops once, in the wave drawn for it (both may share one); its wave is
				// then set to -1 so it is not made again.
				if(Current.WAVES == fallwaves1 && Time.time - MonsterSpawner.startTime > falltime){
					fallwaves1 = -1;
					createFall();
				}
				// The second check runs in the same frame as the first, so two bonuses sharing a
				// wave are created together.
				if(fallTotal == 2 && Current.WAVES == fallwaves2 && Time.time - MonsterSpawner.startTime > falltime){
					fallwaves2 = -1;
					createFall();
				}
			}
		}
		
		// The falling bonuses move every frame, even while paused or after the round ends.
		foreach(GameObject fallObject in fallObjects){
			if(fallObject != null){
				fallobjectMove(fallObject);
			}
		}
	}
	
	void FixedUpdate(){
		//不可操作区域
		if(Current.popup || Current.countDown){
			// Checked on every physics step, so the cover follows popup and countDown without any
			// explicit call.
			cover.SetActive(true);
		}
		else {
			cover.SetActive(false);
		}
	}
	
	void fallobjectMove(GameObject fallObject){
		FallDownClick FDC = fallObject.GetComponent<FallDownClick>();
		// Moves a fixed 25 per frame, so the fall speed follows the frame rate that Awake caps at
		// 60.
		FDC.move(-25);
	}
	
	/// <summary>
	/// Collects every path cell except the target and the entrances, picks one at random, and
	/// spawns the bonus SHEIGHT above that cell's centre. fallCount is raised first, so the first
	/// bonus goes to slot 0 and the second to slot 1.
	/// </summary>
	void createFall(){
		fallCount++;
		int x=0;
		bool isenter = false;
		// Room for every cell of the grid, so every path cell fits.
		int[,] cell = new int[PubData.CCOL*PubData.CROW,2];
		for(int i=0;i<PubData.CCOL;i++)
		{
			for(int j=0;j<PubData.CROW;j++)
			{
				if(Current.cells[i][j] == PubData.CELL_PATH){//path
					if(Current.TARGET[0,0]==i && Current.TARGET[0,1]==j){//not target
						continue;
					}
					for(int k=0; k<Current.enterCount;k++)
					{
						if(Current.ENTER[k,0]==i && Current.ENTER[k,1]==j)//not enter
						{
							isenter = true;
						}
					}
					if(!isenter)
					{
						cell[x,0] = i;
						cell[x,1] = j;
						x++;
					}
					// Cleared for each cell, so an entrance match does not carry over to later
					// cells.
					isenter = false;
				}
			}
		}
		 
   		// Random.Range with ints excludes the upper bound, so this picks one of the x collected
   		// cells.
   		int rand = Random.Range(0, x);
		
		int row = cell[rand,0];
		int col = cell[rand,1];
		
		// The prefab is named by TASK[level][1]; setTop receives the same SHEIGHT offset used for
		// the starting height.
		GameObject fallObject = fallObjects[fallCount-1] = addPrefab(PubData.TORRIREN_PREFAB+"diaoluo/"+TaskData.TASK[Current.level][1],bg.transform,PubData.INITY + PubData.CHEIGHT*(row)+PubData.CHEIGHT/2+PubData.SHEIGHT,PubData.INITX + PubData.CWIDTH*(col)+PubData.CWIDTH/2);
		FallDownClick FDC = fallObject.GetComponent<FallDownClick>();
		FDC.setTop(PubData.SHEIGHT);
	}
	
	void gameFinish(){
		Current.gameFinish = true;
		Current.GAME_PAUSE = true;
		// Sets the time scale back to 1 so the finish animation plays at normal speed whatever the
		// scale was.
		Time.timeScale = 1;
		
		finishgo.SetActive(true);
		
		Transform body = GameObject.Find("finish").transform.Find("body");
		body.gameObject.SetActive(true);
		
		// Status 1 shows one of three fail texts (0 to 2). Status 2 hides the fail panel and
		// whichever win variant does not match taskFinish. Any other status only shows the body
		// and plays the animation.
		switch(Current.GAME_STATUS){
			case 1://失败
				GameObject win = GameObject.Find("finish/body/f_win");
				win.SetActive(false);
				
				SpriteRenderer tasktext = GameObject.Find("finish/body/f_fail/f_fail_text").GetComponent<SpriteRenderer>();
				int rand = Random.Range(0,3);
				Sprite sprite = Resources.Load<Sprite>(PubData.PUBLIC_SPRITE+"finish/f_fail_"+rand);
				tasktext.sprite = sprite;
				break;
			case 2://通关
				GameObject failed = GameObject.Find("finish/body/f_fail");
				failed.SetActive(false);
				
				if(Current.taskFinish){//成功
					GameObject untasked = GameObject.Find("finish/body/f_win/f_win_untask");
					untasked.SetActive(false);
				}
				else{//任务失败
					GameObject tasked = GameObject.Find("finish/body/f_win/f_win_tasked");
					tasked.SetActive(false);
				}
				
				// Any loss of target HP during the round replaces the trophy with the copper one.
				if(Current.TargetHP < BgData.GAME_INIT[level][4]){//铜牌
					SpriteRenderer jiangbei = GameObject.Find("finish/body/f_win/jiangbei2/jiangbei2").GetComponent<SpriteRenderer>();
					Sprite copper = Resources.Load<Sprite>(PubData.PUBLIC_SPRITE+"finish/f_win_copper");
					jiangbei.sprite = copper;
				}
				Sprite[] num = Resources.LoadAll<Sprite>(PubData.PUBLIC_SPRITE+"finish/f_win_num");
				if(Current.levelShow < 10){
					SpriteRenderer num_one = GameObject.Find("finish/body/f_win/f_win_level_bg/f_win_num_0").GetComponent<SpriteRenderer>();
					GameObject num_two = GameObject.Find("finish/body/f_win/f_win_level_bg/f_win_num_1");
					
					num_one.sprite = num[Current.levelShow];
					num_two.SetActive(false);
				}
				else{
					SpriteRenderer num_one = GameObject.Find("finish/body/f_win/f_win_level_bg/f_win_num_0").GetComponent<SpriteRenderer>();
					SpriteRenderer num_two = GameObject.Find("finish/body/f_win/f_win_level_bg/f_win_num_1").GetComponent<SpriteRenderer>();
					
					num_one.sprite = num[Current.levelShow/10];
					num_two.sprite = num[Current.levelShow%10];
				}
				break;
		}
		
		finish.SetTrigger("in");
	}
	
	
	/// <summary>
	/// A prop with count 0 gets its "_0" icon and its count display hidden. Any other count gets
	/// the "_1" icon and two digits from fontnumber, so 7 shows as 0 and 7. Counts of 100 or more
	/// would index past digit 9.
	/// </summary>
	public static void updateProps()
	{
		Sprite[] font_top = Resources.LoadAll<Sprite>(PubData.PUBLIC_SPRITE+"fontnumber");
		Sprite sprite;
		if(Current.PROP_0 == 0){
			sprite = Resources.Load<Sprite>(PubData.PUBLIC_SPRITE+"prop_0_0");
			propsprite[0].sprite = sprite;
			propsprite[1].gameObject.SetActive(false);
			propsprite[2].gameObject.SetActive(false);
			propsprite[3].gameObject.SetActive(false);
		}
		else{
			sprite = Resources.Load<Sprite>(PubData.PUBLIC_SPRITE+"prop_0_1");
			propsprite[0].sprite = sprite;
			propsprite[1].gameObject.SetActive(true);
			propsprite[2].gameObject.SetActive(true);
			propsprite[3].gameObject.SetActive(true);
			propsprite[1].sprite = font_top[Current.PROP_0/10];
			propsprite[2].sprite = font_top[Current.PROP_0%10];
		}
		
		if(Current.PROP_1 == 0){
			sprite = Resources.Load<Sprite>(PubData.PUBLIC_SPRITE+"prop_1_0");
			propsprite[4].sprite = sprite;
			propsprite[5].gameObject.SetActive(false);
			propsprite[6].gameObject.SetActive(false);
			propsprite[7].gameObject.SetActive(false);
		}
		else{
			sprite = Resources.Load<Sprite>(PubData.PUBLIC_SPRITE+"prop_1_1");
			propsprite[4].sprite = sprite;
			propsprite[5].gameObject.SetActive(true);
			propsprite[6].gameObject.SetActive(true);
			propsprite[7].gameObject.SetActive(true);
			propsprite[5].sprite = font_top[Current.PROP_1/10];
			propsprite[6].sprite = font_top[Current.PROP_1%10];
		}
		
		if(Current.PROP_2 == 0){
			sprite = Resources.Load<Sprite>(PubData.PUBLIC_SPRITE+"prop_2_0");
			propsprite[8].sprite = sprite;
			propsprite[9].gameObject.SetActive(false);
			propsprite[10].gameObject.SetActive(false);
			propsprite[11].gameObject.SetActive(false);
		}
		else{
			sprite = Resources.Load<Sprite>(PubData.PUBLIC_SPRITE+"prop_2_1");
			propsprite[8].sprite = sprite;
			propsprite[9].gameObject.SetActive(true);
			propsprite[10].gameObject.SetActive(true);
			propsprite[11].gameObject.SetActive(true);
			propsprite[9].sprite = font_top[Current.PROP_2/10];
			propsprite[10].sprite = font_top[Current.PROP_2%10];
		}
		
				
	}
	
	/// <summary>
	/// The digit count is chosen by magnitude, and the unused slots are hidden. For example, 345
	/// sets slots 0 to 2 to 3, 4 and 5 and hides slots 3 and 4.
	/// </summary>
	public static void updateMoney()
	{
		Sprite[] font_top = Resources.LoadAll<Sprite>(PubData.PUBLIC_SPRITE+"font_top");
		if(Current.money < 10){
			moneysprite[0].sprite = font_top[Current.money];
			moneysprite[1].renderer.enabled = false;
			moneysprite[2].renderer.enabled = false;
			moneysprite[3].renderer.enabled = false;
			moneysprite[4].renderer.enabled = false;
		}
		else if(Current.money < 100){
			moneysprite[0].sprite = font_top[Current.money/10];
			moneysprite[1].sprite = font_top[Current.money%10];
			moneysprite[1].renderer.enabled = true;
			moneysprite[2].renderer.enabled = false;
			moneysprite[3].renderer.enabled = false;
			moneysprite[4].renderer.enabled = false;
		}
		else if(Current.money < 1000){
			moneysprite[0].sprite = font_top[Current.money/100];
			moneysprite[1].sprite = font_top[Current.money/10%10];
			moneysprite[2].sprite = font_top[Current.money%10];
			moneysprite[1].renderer.enabled = true;
			moneysprite[2].renderer.enabled = true;
			moneysprite[3].renderer.enabled = false;
			moneysprite[4].renderer.enabled = false;
		}
		else if(Current.money < 10000){
			moneysprite[0].sprite = font_top[Current.money/1000];
			moneysprite[1].sprite = font_top[Current.money/100%10];
			moneysprite[2].sprite = font_top[Current.money/10%10];
			moneysprite[3].sprite = font_top[Current.money%10];
			moneysprite[1].renderer.enabled = true;
			moneysprite[2].renderer.enabled = true;
			moneysprite[3].renderer.enabled = true;
			moneysprite[4].renderer.enabled = false;
		}
		else{
			moneysprite[0].sprite = font_top[Current.money/10000];
			moneysprite[1].sprite = font_top[Current.money/1000%10];
			moneysprite[2].sprite = font_top[Current.money/100%10];
			moneysprite[3].sprite = font_top[Current.money/10%10];
			moneysprite[4].sprite = font_top[Current.money%10];
			moneysprite[1].renderer.enabled = true;
			moneysprite[2].renderer.enabled = true;
			moneysprite[3].renderer.enabled = true;
			moneysprite[4].renderer.enabled = true;
		}
		
				
	}
	
	public static void updateWavs()
	{
		Sprite[] font_top = Resources.LoadAll<Sprite>(PubData.PUBLIC_SPRITE+"font_top");
		// A single-digit wave writes only slot 1, so slot 0 keeps whatever sprite it already had.
		if(Current.WAVES > 9){
			wavesprite[0].sprite = font_top[Current.WAVES/10];
		    wavesprite[1].sprite = font_top[Current.WAVES%10];
		}
		else
			wavesprite[1].sprite = font_top[Current.WAVES%10];
	}
	
	void OnDrawGizmos () {
	}
}
