/*
 * Spends one unit of prop 1 on release, spawning a "strawBerry" effect on sorting layer "popup3".
 * FixedUpdate steps run through its states. It is 1 after use and becomes 2 at 1.33 s, when killHP
 * turns on Runtime's prop HP reduction. It moves to 3 on the next step and returns to 0 at 2 s. At
 * that point the effect is removed and canPlay allows another use.
 */
using UnityEngine;

public class ButtonPROP1 : MonoBehaviour {
	// Use this for initialization
	int run;
	float killTime = 1.33f;
	float finishTime = 2f;
	float startTime;

	GameObject strawBerry;
	public MainPanelController controller;
	public Transform target;

	bool canPlay = true;
	void Start () {
		run = 0;
		canPlay = true;
	}
	
	public void pressDown(){
	}




	public void pressUp(){
		if(GameFunction.canPress()){
			if (Current.PROP_1 > 0) {
				if(!canPlay){
					return;
				}
				canPlay = false;

				Current.PROP_1--;
				AppModel appModel = AppModel.Get();
				appModel.propCounts[1]-=1;
				appModel.Save();
				GameInit.updateProps();
				playAnimation();

				TDProxy.OnUse(PropShop.models[1].name, 1);

				startTime = Time.time;
				run = 1;
				if(Current.sound){
					audio.Play();
				}
			}else{
				controller.ShowPanel(target);
				Current.popup = true;
				ButtonPause.paused = 1;
			}
		}
	}

	public void moveOut(){
	}

	void FixedUpdate() {
		if(run>0){
			// Once killTime has passed, this branch runs on two consecutive steps, so killHP fires
			// exactly once, on the move to 2.
			if(run>=1 && run<=2 && Time.time - startTime >= killTime){
				run++;
				if(run==2){
					killHP();
				}else if(run==3){
				}
			} else if(run==3 && Time.time - startTime >= finishTime){
				run = 0;
				canPlay = true;
				Destroy(strawBerry);
			}
		}
	}

	void playAnimation(){
		
		GameObject prefab = Resources.Load(PubData.OTHERS_PREFAB+"strawBerry", typeof(GameObject)) as GameObject;
		strawBerry = Instantiate(prefab, new Vector3(0, 0, 0), transform.rotation)as GameObject;
		strawBerry.renderer.sortingLayerName = "popup3";
	}
	
	public void animationFinish(){

	}

	public void killHP(){
		Runtime.getInstance().setPropReduceHP(true);
	}
}
