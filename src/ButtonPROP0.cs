/*
 * Spends one unit of prop 0 on release. It decrements the in-game count and the saved
 * propCounts[0], refreshes the prop display, spawns the "taoxin" effect and reports the use
 * through TDProxy. FixedUpdate then adds one target HP after 1 s and removes the effect at 3.5 s,
 * and canPlay blocks a second use until then. With no stock left, it opens the controller's panel
 * for target and requests a pause.
 */
using UnityEngine;

public class ButtonPROP0 : MonoBehaviour {
	// Use this for initialization

	public int PROP_ID;
	float startTime;
	float addTime = 1f;
	float finishTime = 3.5f;
	int status;
	GameObject heart;

	public MainPanelController controller;
	public Transform target;

	bool canPlay = true;
	void Start () {
		canPlay = true;
	}
	
	public void pressDown(){
	}

	public void pressUp(){
		if(GameFunction.canPress()){
			if (Current.PROP_0 > 0) {
				if(!canPlay){
					return;
				}
				canPlay = false;
				Current.PROP_0--;
				status = 1;
				AppModel appModel = AppModel.Get();
				appModel.propCounts[0]-=1;
				appModel.Save();
				GameInit.updateProps();
				playAnimation();

				TDProxy.OnUse(PropShop.models[0].name, 1);

				startTime = Time.time;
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

	
	void playAnimation(){
		
		GameObject prefab = Resources.Load(PubData.OTHERS_PREFAB+"taoxin", typeof(GameObject)) as GameObject;
		heart = Instantiate(prefab, new Vector3(0, 0, 0), transform.rotation)as GameObject;
	}

	void FixedUpdate() {
		if(startTime>0){
			// Moving status from 1 to 2 makes the HP bonus apply once per use.
			if(Time.time - startTime >= addTime && status == 1){
				Current.TargetHP++;
				TargetHP.UpdateHP();
				status = 2;
			}
			// A startTime of 0 means idle, so this reset also stops the timer.
			if(Time.time - startTime >= finishTime){
				startTime = 0;
				status = 0;
				canPlay = true;
				Destroy(heart);

			}
		}
	}
}
