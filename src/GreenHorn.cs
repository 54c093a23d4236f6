/*
 * Runs the tower-building tutorial as a step counter. Each next() performs the action for the
 * current step, fires the tutorial Animator's "next" trigger, locks further advancing and
 * increments step; autofinish unlocks it again. While unlocked, Update advances only when a
 * left-button release, converted to standard coordinates, lands inside btn[step-1]. Step 1 opens a
 * candidate picker at row 2, column 4, step 2 builds a type 0 tower there, and steps 3 and 4 press
 * that tower's button and its update button. finish opens the new-tower popup, clears
 * Current.greenhorn and destroys the tutorial.
 */
using UnityEngine;
using System;

public class GreenHorn : MonoBehaviour {
	Animator anim;
	bool cannext = true;
	int step;
	Transform clickbg;
	GameObject bg;
	Candidates candidates;
	TowerButton towerbutton;
	TowerUpdate towerupdate;
	Animator click;

	/// <summary>
	/// Tap areas in standard pixels, one per step after the first: the cell at column 4 in row 2 or
	/// row 3, and finally the whole screen.
	/// </summary>
	Rect[] btn = { 
			new Rect(PubData.INITX + PubData.CWIDTH * 4, PubData.INITY + PubData.CHEIGHT * 2, PubData.CWIDTH, PubData.CHEIGHT), 
			new Rect(PubData.INITX + PubData.CWIDTH * 4, PubData.INITY + PubData.CHEIGHT * 3, PubData.CWIDTH, PubData.CHEIGHT), 
			new Rect(PubData.INITX + PubData.CWIDTH * 4, PubData.INITY + PubData.CHEIGHT * 2, PubData.CWIDTH, PubData.CHEIGHT), 
			new Rect(PubData.INITX + PubData.CWIDTH * 4, PubData.INITY + PubData.CHEIGHT * 3, PubData.CWIDTH, PubData.CHEIGHT), 
			new Rect(0,0,  PubData.SWIDTH, PubData.SHEIGHT)
			};

	// Use this for initialization
	void Start () {
		anim = GameObject.Find ("xinshou").GetComponent<Animator> ();
		cannext = true;
		step = 0;
		if (Current.greenhorn) {
			// Step 0 only triggers the animation and moves step to 1, so btn indexing starts at 0.
			next();
		}
		clickbg=GameObject.Find ("towers").transform;
		bg=GameObject.Find ("towers");
	}

	// Update is called once per frame
	void Update () {
		if (Current.greenhorn){
			if(cannext){
				if(Input.GetMouseButtonUp(0)){
					Vector3 v=WorldFunction.ScreenPointToStandardV3(Input.mousePosition);
					v=WorldFunction.StandardV3WithOffset(v);
					if(btn[step-1].Contains(v)){
						next();
					}
				}
			}
		}
	}
	void setTower(){
		
		
		click.SetBool ("close", true);
		candidates.setForGreenhorn (false);
		int towertype = 0;
		// The picker from step 1 is destroyed here, so step 2 needs step 1 to have run first.
		Destroy (candidates.transform.gameObject);
		int x = 4;
		int y = 2;
		Current.money -= TowerType.TOWERS [towertype] [0] [0];
		GameInit.updateMoney ();
		// Writes the tower code into the same cell the picker was opened on (row 2, column 4)
		// before spawning the prefab there.
		Current.cells [y] [x] = (PubData.CELL_TOWER / 10 + towertype) * 10;
		GameObject tower = addPrefab ("tower_" + towertype,bg.transform,y,x);
		towerbutton = tower.GetComponent<TowerButton> ();
		towerbutton.setid(y,x);
		towerbutton.setType (towertype);
		towerbutton.setGreenhorn ();
		towerupdate =tower.transform.Find("update").GetComponent<TowerUpdate>();
		UserInput.towers.Add (tower);
	}

	GameObject addPrefab(string pre,Transform p,int y,int x){
		GameObject prefab=Resources.Load(PubData.TOWER_PREFAB+pre , typeof(GameObject)) as GameObject;
		// Centres the prefab in cell (y, x) by adding half a cell to the cell origin before
		// converting to world space.
		GameObject obj = Instantiate (prefab, WorldFunction.ScreenPointToWorld(new Vector3(PubData.INITX+PubData.CWIDTH/2+PubData.CWIDTH*x,PubData.INITY+PubData.CHEIGHT/2+PubData.CHEIGHT*y,0)), transform.rotation) as GameObject;
		GameFunction.addToParent (p, obj.transform);
		return obj;
	}
	void showCandidate(){
		candidates = addCandidateTower(clickbg,PubData.INITX+PubData.CWIDTH*4,PubData.INITY+PubData.CHEIGHT*2);
		candidates.setPosition(2,4);
		candidates.setForGreenhorn (true);
		click=addPrefab("click",clickbg.transform,2,4).GetComponent<Animator>();
		click.SetBool ("close", false);
	}
	Candidates addCandidateTower(Transform p,float x,float y){
		GameObject prefab=Resources.Load(PubData.TOWER_PREFAB+"candidates" , typeof(GameObject)) as GameObject;
		GameObject obj = Instantiate (prefab, WorldFunction.ScreenPointToWorld(new Vector3(x,y,0)), transform.rotation) as GameObject;
		GameFunction.addToParent (p, obj.transform);
		return obj.GetComponent<Candidates> ();
	}
	public void autofinish(){
		cannext = true;
	}
	public void next(){
		if (step == 6) {
			return;
		}
		if (step == 1) {
			showCandidate ();
		}else 
		if (step == 2) {
			setTower ();
		}else 
		if(step==3){
			towerbutton.pressUp();
		}else
		if(step==4){
			towerupdate.pressUp();
		}
		anim.SetTrigger ("next");
		
		cannext = false;
		step++;
	}
	public void finish(){
		cannext
			 = true;
		GameObject prefab=Resources.Load(PubData.TORRIREN_PREFAB+"newtower/newTower" , typeof(GameObject)) as GameObject;
		GameObject obj = Instantiate (prefab, WorldFunction.ScreenPointToWorld(new Vector3(0,0,0)), transform.rotation) as GameObject;
		NewTowerController newtowercontroller = obj.GetComponent<NewTowerController>();
		newtowercontroller.open(0);
		Current.greenhorn = false;
		towerbutton.closeGreenhorn ();
		Destroy (gameObject);
	}
}
