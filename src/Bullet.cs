/*
 * Moves a projectile toward the "explosion" child of its target and hits monsters, bosses and
 * blocks it touches through hitHP or HitHp. The creator supplies target, type, level and gun
 * through the setters. Every branch reads TowerType.TOWERS[type][level] and passes column 2 as the
 * hit value.
 */
using UnityEngine;

public class Bullet:MonoBehaviour{
	
	Transform target;
	Vector2 speed = new Vector2(0,0);
	Animator animator;
	float targetx;
	float targety;
	int moveSpeed = 15;
	
	int type;
	int level;
	int screenout = 100;
	
	int screenoutspeed_2 = 1;
	bool getdirection;
	Vector3 startPosition;
	
	Gun gun;

	/// <summary>
	/// Type 2 gets the slower speed only if setType ran before Start, as it does when called right
	/// after instantiation.
	/// </summary>
	void Start () {
		animator = GetComponent<Animator>();
		if(type==2){
			moveSpeed = 3;
		}
		getdirection=false;
		startPosition = transform.position;
	}
	
	public void setTarget(Transform t){
		target=t;
	}
	
	public void setType(int t){
		type=t;
	}
	
	public void setLevel(int l){
		level=l;
	}
	
	public void setGun(Gun g){
		gun = g;
	}

	void FixedUpdate(){
		if(!Current.GAME_PAUSE){
			if(TowerType.TOWERS[type][level][7]==1){
				// The direction is sampled once and not normalized, so speed scales with the start
				// distance: 4 units, a 0.02 s step and moveSpeed 15 give 4*0.02*15 = 1.2 units per
				// step.
				if(!getdirection){
					getdirection = true;
					if(target!=null){
						Transform tempTarget = target.Find("explosion");
						targetx = tempTarget.position.x;
						targety = tempTarget.position.y;
						
						speed = new Vector2((targetx-transform.position.x),(targety-transform.position.y));
						
					}else{
						destroy();
					}
				}

				// Type 7 is neither moved nor culled off screen here.
				if(type!=7){
					rigidbody2D.MovePosition(rigidbody2D.position + speed * Time.deltaTime*moveSpeed);
					//超出屏幕距离100时，销毁
					Vector3 pos =WorldFunction.WorldToScreenPoint(transform.position);
					if( pos.x<-1*screenout || pos.x>PubData.SWIDTH+screenout || pos.y<-1*screenout || pos.y>PubData.SHEIGHT+screenout){
						destroy();
					}
				}

				
			}
			else if(TowerType.TOWERS[type][level][10]==1){
			}else if(target!=null){//无反射导弹
				Transform svtarget = target.Find("explosion");
				targetx = svtarget.position.x;
				targety = svtarget.position.y;
				// Re-aimed every step without normalizing, so each step covers deltaTime*moveSpeed
				// of the remaining gap, 0.3 of it at 0.02 s and speed 15.
				speed = new Vector2((targetx-transform.position.x),(targety-transform.position.y));
				rigidbody2D.MovePosition(rigidbody2D.position + speed * Time.deltaTime*moveSpeed);
				
				
			}else if(TowerType.TOWERS[type][level][10] == 0){//无反射导弹,目标不存在
				destroy();
			}
		}
	}
	
	
	void OnTriggerEnter2D(Collider2D other){
		// With column 10 set, each tagged object touched is hit and the projectile stays.
		if(TowerType.TOWERS[type][level][10]==1){
			if(other.gameObject.tag == "monster"||other.gameObject.tag == "boss"){
				Monster mons = other.gameObject.GetComponent<Monster>();
				mons.hitHP(TowerType.TOWERS[type][level][2],type,level);
			}
			if(other.gameObject.tag == "block"){
				Block b = other.gameObject.GetComponent<Block>();
				b.HitHp(TowerType.TOWERS[type][level][2],type,level);
			}
			
		}else if(other.gameObject.tag == "monster"||other.gameObject.tag == "boss"){
			if(TowerType.TOWERS[type][level][7] == 1){
				Monster mons = other.gameObject.GetComponent<Monster>();
				mons.hitHP(TowerType.TOWERS[type][level][2],type,level);
			}else if(other.gameObject.transform == target ){
				Monster mons = other.gameObject.GetComponent<Monster>();
				mons.hitHP(TowerType.TOWERS[type][level][2],type,level);
				if(TowerType.TOWERS[type][level][7]==0 && TowerType.TOWERS[type][level][10]==0){
					destroy();
				}
				
			}
		}else if(other.gameObject.tag == "block"){
			if(TowerType.TOWERS[type][level][7] == 1){
				Block b = other.gameObject.GetComponent<Block>();
				b.HitHp(TowerType.TOWERS[type][level][2],type,level);
			}else if(other.gameObject.transform == target ){
				Block b = other.gameObject.GetComponent<Block>();
				b.HitHp(TowerType.TOWERS[type][level][2],type,level);
				if(TowerType.TOWERS[type][level][7]==0 && TowerType.TOWERS[type][level][10]==0){
					destroy();
				}
			}
		}
	}
	
	/// <summary>
	/// Types 5 and 6 remove their parent object too; type 7 calls gun.setRotation first, so it
	/// needs setGun.
	/// </summary>
	public void destroy(){
		if(type==7){
			gun.setRotation(true);
		}
		if(type==5 || type ==6)
			Destroy(transform.parent.gameObject);
		else
			Destroy(gameObject);	
	}

}
