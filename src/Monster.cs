/*
 * Walks one enemy along the step list BgData.PATH[Current.level][enter], each step a direction
 * code and a length in cells, and handles its damage, slowing, death and arrival. Update
 * alternates between checkDirec, which loads the next step into moveStep, and move, which uses it
 * up frame by frame. setHP and setEnter must run before Start, which builds the HP bar from maxhp
 * and reads the path, and nothing moves until setInit sets start. Hits arrive through hitHP or
 * killPropReduceHP, and a kill pays the type's bounty through updateBonus before destroyMonster
 * removes the object.
 */
using UnityEngine;


public class Monster : MonoBehaviour {
	int direction = -1;
	int curDir=1;
	/// <summary>
	/// Screen units still to go on the current step; at zero or below, Update calls checkDirec for
	/// the next step instead of move.
	/// </summary>
	float moveStep = 0;
	/// <summary>
	/// Index of the next path step to load; it starts at 1, so entry 0 of the path is never read
	/// here.
	/// </summary>
	int curstep = 1;
	float frametime = 0;
	float lefttime = 0;
	int type;
	int id;
	int index;
	
	HPBar hpBar;
	Transform hptransform;
	
	bool start = false;
	
	GameObject nianye;
	GameObject nianye2;
	
	int maxhp = 0;
	/// <summary>
	/// Time.time at which the current slow ends; once it passes, move resets slowspeed to 1 and
	/// hides the slow overlays.
	/// </summary>
	float slowspeedtime = 0f;
	/// <summary>
	/// Speed multiplier from the last slowing hit, 1 when not slowed, e.g. 0.6 after a 40% slow.
	/// </summary>
	float slowspeed = 1;
	
	Animator anim;
	
	Transform explosion;
	
	int enter;
	
	/// <summary>
	/// Time.time of the last hit; Update hides the HP bar two seconds later.
	/// </summary>
	float startShowHP;
	
	bool boss=false;
	
	// Destroy waits for the frame's end: set by the first killing hit, so a second hit in that
	// frame neither pays nor removes the monster again.
	bool dead=false;
	
	public void setBoss(bool b){
		boss=b;
	}
	
	public void setEnter(int v){
		enter = v;
	}
	
	public void setHP (int h)
	{
		maxhp = h;
	}
	
	public void setType (int t)
	{
		type = t;
		moveStep = 0;
	}
	
	public void setInit (int j, int i)
	{
		start = true;
	}
	
	public void setid (int i)
	{
		id = i;
	}
	
	public int getid ()
	{
		return id;
	}
	
	/// <summary>
	/// False until Start has built the HP bar; hitHP parks an earlier hit in tmpHp, tmpT and tmpL
	/// and Start replays it.
	/// </summary>
	bool createFinish = false;
	/// <summary>
	/// Prop damage of PubData.PROP_REDUCE_HP with no slow or hit effect; the dead flag keeps a
	/// monster already killed this frame from paying twice.
	/// </summary>
	public void killPropReduceHP(){
		hpBar.ShowHpBar();
		startShowHP = Time.time;
		hpBar.DelHp (PubData.PROP_REDUCE_HP);
		if(hpBar.HP <= 0 && !dead){
			dead = true;
			updateBonus (MonsterType.MONSTERS[type][2]);
			destroyMonster ();
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		direction = -1;
		moveStep = 0;
		curstep = 1;
		slowspeed = 1;
		frametime = 0;
		hpBar = GetComponent<HPBar> ();
		hpBar.InitHp (maxhp, maxhp);
		nianye = transform.Find ("nianye").gameObject;
		nianye2 = transform.Find ("nianye2").gameObject;
		explosion = transform.Find ("explosion");
		hptransform = transform.Find ("hp");
		bingdong = transform.Find ("bingdong").gameObject;
		anim = transform.Find ("body").GetComponent<Animator> ();
		
		// Shifts the monster by its collider offset in screen units so the collider, not the
		// pivot, lands on the spawn point. For center (0.1, 0.2) and size.y 0.6, x drops 10 and y
		// changes by 30 - 20 = +10.
		BoxCollider2D collider = GetComponent<BoxCollider2D> ();
		Vector3 screenPos = WorldFunction.WorldToScreenPoint (transform.position);
		screenPos.x -= collider.center.x * 100;
		screenPos.y += collider.size.y * 50;
		screenPos.y -= collider.center.y * 100;
		
		transform.position = WorldFunction.ScreenPointToWorld (screenPos);
		
		nianye.SetActive(false);
		nianye2.SetActive(false);
		bingdong.SetActive(false);
		
		// Initial facing: a first step with direction 2 (x decreasing) flips the body and HP bar;
		// a vertical first step (1 or 3) flips only if the step after it has direction 2.
		int[] t = BgData.PATH[Current.level][enter][1];
		if (t[0] == 2) {
			transform.Rotate (0, 180, 0);
			hptransform.Rotate (0, 180, 0);
		} else if (t[0] == 1 || t[0] == 3) {
			if (BgData.PATH[Current.level][enter].Length > 2 && BgData.PATH[Current.level][enter][2][0] == 2){
				transform.Rotate (0, 180, 0);
				hptransform.Rotate (0, 180, 0);
			}
		}
		
		ButtonEventListener.GetLister (this.gameObject).OnClick = SelectMonster;

		createFinish = true;
		// Replays a hit that came before Start; only the latest one survives, since each early
		// call overwrites the stored values.
		if(tmpHp>0){
			hitHP(tmpHp, tmpT, tmpL);
		}
	}
	
	/// <summary>
	/// Toggles this monster's Unit priority flag and cancels any pending candidate selection.
	/// </summary>
	void SelectMonster (GameObject obj)
	{
		Unit unit = GetComponent<Unit> ();
		unit.IsPriority = !unit.IsPriority;
		if (Runtime.getInstance ().getCandidate ()) {
			Runtime.getInstance ().cancelCandidate ();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// After two seconds startShowHP becomes 0, so this stays true and the bar is hidden again
		// each frame until the next hit.
		if (Time.time - startShowHP > 2) {
			startShowHP = 0;
			hpBar.HideHpBar ();
		}
		
		if (start) {
			// A freeze prop stops the animation, shows the ice overlay and skips movement; the
			// first unfrozen, unpaused frame restores speed 1 and hides the overlay.
			if (Runtime.getInstance().getPropFreeze()) {
				anim.speed = 0;
				bingdong.SetActive(true);
 			} else {
				if(!Current.GAME_PAUSE){
				if (anim.speed == 0) {
					anim.speed = 1;
					bingdong.SetActive (false);
				}
				
				if (moveStep <= 0) {
					checkDirec ();
				} else {
					move ();
				}
				}
			}
		}
	}
	
	void FixedUpdate ()
	{
	}
	
	void checkDirec ()
	{
		// Moves direction and the step's cell count times 70 (CWIDTH and CHEIGHT are both 70) into
		// moveStep, so a step {0, 3} means 210 units with x increasing.
		int[] t = BgData.PATH[Current.level][enter][curstep];
		direction = t[0];
		if (direction == 0 || direction == 2) {
			moveStep = PubData.CHEIGHT * BgData.PATH[Current.level][enter][curstep][1];
		} else {
			moveStep = PubData.CWIDTH * BgData.PATH[Current.level][enter][curstep][1];
			// On a vertical step between two others, flips the sprite when the step before and the
			// step after differ, e.g. right, up, then left.
			if(curstep > 1 && (curstep+1) < BgData.PATH[Current.level][enter].Length 
				&& BgData.PATH[Current.level][enter][curstep+1][0] 
							!= BgData.PATH[Current.level][enter][curstep-1][0]){
				transform.Rotate(0, 180, 0);
				hptransform.Rotate(0, 180, 0);
			}
		}
		lefttime = 10 / MonsterType.MONSTERS [type] [0];
		
		frametime = Time.time;
		curstep++;
	}
	
	void move ()
	{
		Vector3 screenPos = WorldFunction.WorldToScreenPoint (transform.position);
		float moveDis = 0;
	
		// Slow expiry is checked on each moving frame rather than by a timer.
		if (slowspeedtime - Time.time <= 0) {
			slowspeed = 1;
			nianye.SetActive(false);
			nianye2.SetActive(false);
		}
		
		if (direction == 0) {
			// Boss speeds divide instead of multiply: a normal type with speed 3 covers 70 * 3 =
			// 210 units a second, a boss with speed 8 only 70 / 8 = 8.75.
			if(boss){
				moveDis = PubData.CWIDTH * Time.deltaTime * slowspeed / MonsterType.MONSTERS [type] [0];
			}else{
				moveDis = PubData.CWIDTH * Time.deltaTime * MonsterType.MONSTERS [type] [0] * slowspeed;
			}
			// Clamps the last frame of a step so the monster stops at the step end and moveStep
			// reaches exactly 0.
			if(moveStep - moveDis < 0){
				moveDis = moveStep;
			}
			screenPos.x += moveDis;
		} else if (direction == 1) {
			if(boss){
				moveDis = PubData.CHEIGHT * Time.deltaTime * slowspeed / MonsterType.MONSTERS [type] [0];
			}else{
				moveDis = PubData.CHEIGHT * Time.deltaTime * MonsterType.MONSTERS [type] [0] * slowspeed; 
			}
			if(moveStep - moveDis < 0){
				moveDis = moveStep;
			}
			screenPos.y += moveDis;
			
		} else if (direction == 2) {
			if(boss){
				moveDis = PubData.CWIDTH * Time.deltaTime * slowspeed / MonsterType.MONSTERS [type] [0];
			}else{
				moveDis = PubData.CWIDTH * Time.deltaTime * MonsterType.MONSTERS [type] [0] * slowspeed;
			}
			if(moveStep - moveDis < 0){
				moveDis = moveStep;
			}
			screenPos.x -= moveDis;
		} else if (direction == 3) {
			if(boss){
				moveDis = PubData.CHEIGHT * Time.deltaTime * slowspeed / MonsterType.MONSTERS[type][0];
			}else{
				moveDis = PubData.CHEIGHT * Time.deltaTime * MonsterType.MONSTERS [type] [0] * slowspeed;
			}
			if(moveStep - moveDis < 0){
				moveDis = moveStep;
			}
			screenPos.y -= moveDis;
		}
		
		lefttime += Time.time - frametime;
		frametime = Time.time;
		
		moveStep -= moveDis;
		Vector3 worldPos = WorldFunction.ScreenPointToWorld (screenPos);
		// Keeps the monster's own z rather than whatever z the conversion returns.
		worldPos.z = transform.position.z;
		
		transform.position = worldPos;
	}
	
	/// <summary>
	/// Adds the bounty to Current.money, spawns the bonus prefab at the explosion point and shows
	/// the amount with fontnumber sprites indexed by digit: 7 shows only the middle digit, 10 shows
	/// 1 and 0 with the third hidden, 400 shows 4, 0, 0.
	/// </summary>
	void updateBonus(int change){
		
		Current.money += change;
		GameInit.updateMoney ();
		
		GameObject obj = Resources.Load (PubData.OTHERS_PREFAB + "bonus", typeof(GameObject)) as GameObject;
		Vector3 pos = explosion.position;
		GameObject bonus = Instantiate (obj, pos, new Quaternion (0, 0, 0, 0)) as GameObject;
		
		Sprite[] spr = Resources.LoadAll<Sprite>(PubData.PUBLIC_SPRITE + "fontnumber");
		
		SpriteRenderer one = bonus.transform.Find("diaoqian/0").GetComponent<SpriteRenderer>();
		SpriteRenderer two = bonus.transform.Find("diaoqian/1").GetComponent<SpriteRenderer>();
		SpriteRenderer three = bonus.transform.Find("diaoqian/2").GetComponent<SpriteRenderer>();
		if(change<10){
			one.transform.gameObject.SetActive(false);
			three.transform.gameObject.SetActive(false);
			two.sprite=spr[change];
		}else if(change>99){
			one.sprite=spr[change/100];
			two.sprite=spr[change%100/10];
			three.sprite=spr[change%10];
		}else{
			three.transform.gameObject.SetActive(false);
			one.sprite=spr[change/10];
			two.sprite=spr[change%10];
		}
	}
	
	int tmpHp=0,tmpT=0,tmpL=0;
	/// <summary>
	/// t and l index TowerType.TOWERS by tower type and level; a nonzero column 5 slows by that
	/// percent for column 6 seconds, so type 1 at level 0 gives slowspeed (100 - 40) / 100 = 0.6
	/// for 3 seconds. Type 5 shows the nianye2 overlay, others nianye.
	/// </summary>
	public void hitHP (int hp, int t, int l)
	{
		if(!createFinish){
			tmpHp=hp;
			tmpL=l;
			tmpT=t;
			return;
		}
		
		hpBar.ShowHpBar ();
		hpBar.DelHp (hp);
		startShowHP = Time.time;
		if (TowerType.TOWERS[t][l][5] > 0) {
			if(t==5){
				nianye2.SetActive (true);
			}else{
				nianye.SetActive (true);
			}
			slowspeed = (100 - TowerType.TOWERS[t][l][5]) / 100f;
			slowspeedtime = Time.time + TowerType.TOWERS[t][l][6];
		}
		if (hpBar.HP <= 0) {
			if (dead) {
				return;
			}
			dead = true;
			updateBonus (MonsterType.MONSTERS [type] [2]);
			destroyMonster ();
		} else {
			// A surviving monster gets the hit effect "attached_" plus the tower type, parented to
			// it.
			GameObject obj = Resources.Load (PubData.HONGJIE_PREFAB + "attacked/" + "attached_" + t, typeof(GameObject)) as GameObject;
			GameObject exp = Instantiate (obj, explosion.position, explosion.rotation) as GameObject;
			GameFunction.addToParent(transform, exp.transform);
		}
	}
	
	public int getHP(){
		return hpBar.getHP();
	}
	
	/// <summary>
	/// Unregisters from MonsterSpawner before destroying, and spawns the death effect whose
	/// MonsterSoundPlay plays this type's death sound.
	/// </summary>
	void destroyMonster ()
	{
		MonsterSpawner.killMonster (this.gameObject);
		
		GameObject dieEff = Resources.Load (PubData.MONSTER_PREFAB + "death_small", typeof(GameObject)) as GameObject;
		GameObject die = Instantiate (dieEff, explosion.position, transform.rotation) as GameObject;
		
		MonsterSoundPlay sound = die.GetComponent<MonsterSoundPlay>();
		sound.play(type);
		
		Destroy (gameObject);
	}
	GameObject bingdong=null;
	
	/// <summary>
	/// Reaching the target costs BOSS_KILLED_HP for a boss or 1 otherwise, floored at 0, and
	/// removes the monster with no bounty; only a non-boss sets Current.huadiaoxue.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other) {
		
		if(other.gameObject.tag == "target"){
			if(boss){
				Current.TargetHP -= PubData.BOSS_KILLED_HP;
				if(Current.TargetHP < 0){
					Current.TargetHP = 0;
				}
			}else{
				Current.TargetHP--;
				Current.huadiaoxue = true;
			}
			if(Current.TargetHP < 0){
				Current.TargetHP = 0;
			}
			TargetHP.UpdateHP ();
			destroyMonster ();
		}
	}
}
