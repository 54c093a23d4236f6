/*
 * Shows the new-tower popup. open caches the panel widgets and looks up an index in
 * PubData.NEW_TOWER_ICON for the tower type. It fills the title, text and icon from that index,
 * then plays the "open" trigger. finish resets MonsterSpawner, clears Current.popup and destroys
 * the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewTowerController : MonoBehaviour {

	Animator anim;
	Image tower;
	RawImage damage;
	RawImage speed;
	Text towername;
	Text towerillu;
	int type;
	bool draw;
	bool openit;
	/// <summary>
	/// Two ratings per icon index, the first for the damagebg bars and the second for speedbg, each
	/// shown as twice its value in bars out of 10.
	/// </summary>
	float[][] ability = new float[8][] {
		new float[2]{4,4.5f},//blast
		new float[2]{2,5},	//Bullet
		new float[2]{4,3},//Laser
		new float[2]{5,4.5f},//Missile
		new float[2]{0,0}, //heal
		new float[2]{2,3},	//sniper
		new float[2]{5,2.5f},//icegun
		new float[2]{5,2.5f}	//shield
	};

	void Start () {
	}
	
	void OnGUI () {	
	}

	void Update () {
		
	}
	
	public void open(int t){
		type = t;
		openit = true;
		if(openit){
			anim = GetComponent<Animator>();
			tower = transform.Find("Canvas/Panel/Image/icon").GetComponent<Image>();
			damage = transform.Find("Canvas/Panel/damagebg").GetComponent<RawImage>();
			speed = transform.Find("Canvas/Panel/speedbg").GetComponent<RawImage>();
			towername = transform.Find("Canvas/Panel/title").GetComponent<Text>();
			towerillu = transform.Find("Canvas/Panel/illustrate").GetComponent<Text>();
			
			int index = PubData.NEW_TOWER_ICON[type];
			towername.text = GameText.NEW_TOWER[index][0];
			towerillu.text = GameText.NEW_TOWER[index][1];

			Sprite sprite = Resources.Load<Sprite>(PubData.SPRITES+"newtower/nt_"+index);
			tower.sprite = sprite;
			
			for(int i=0;i<10;i++){
				// Bars at or past twice the rating are hidden, so a rating of 4.5 keeps bars 0 to
				// 8 and hides bar 9.
				if(i >= ability[index][0]*2){
					transform.Find("Canvas/Panel/damagebg/"+i).gameObject.SetActive(false);
				}
				if(i >= ability[index][1]*2){
					transform.Find("Canvas/Panel/speedbg/"+i).gameObject.SetActive(false);
				}
			}
			anim.SetTrigger("open");
		}
	}

	public void destroy(){
		Destroy(gameObject);
	}
	
	public void finish(){
		MonsterSpawner.reset();
		Current.popup = false;
		destroy();
	}
	
}
