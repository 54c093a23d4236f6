/*
 * Spends one unit of prop 2 on release and spawns a snowflake effect. FixedUpdate then switches
 * Runtime's prop freeze on 0.5 s later and off after a further PubData.PROP_FREEZE_TIME. startTime
 * doubles as the active flag, and canPlay blocks reuse until the freeze ends. With no stock left,
 * it opens the controller's panel for target instead.
 */
using UnityEngine;

public class ButtonPROP2 : MonoBehaviour {

	public MainPanelController controller;
	public Transform target;
	// Use this for initialization
	float startTime;
	
	GameObject snowflake;
	
	float freezeTime = 0.5f;

	bool canPlay = true;
	void Start () {
		startTime = 0;
		canPlay = true;
	}
	
	public void pressDown(){
	}


	public void pressUp(){
		if(GameFunction.canPress()){
			if (Current.PROP_2 > 0) {
				if(!canPlay){
					return;
				}
				canPlay = false;
				Current.PROP_2--;
				AppModel appModel = AppModel.Get();
				appModel.propCounts[2]-=1;
				appModel.Save();
				GameInit.updateProps();
				playAnimation();
				TDProxy.OnUse(PropShop.models[2].name, 1);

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

	void FixedUpdate(){
		if (startTime > 0) {
			if(Time.time - startTime >= freezeTime){
				// This is called again on every step of the window; on the last step the call
				// below runs after it, so the freeze ends off.
				Runtime.getInstance().setPropFreeze(true);
			} 
			if(Time.time - startTime >= PubData.PROP_FREEZE_TIME+freezeTime){
				Runtime.getInstance().setPropFreeze(false);
				startTime = 0;
				canPlay = true;
				Destroy(snowflake);
			}
		}
	}

	void playAnimation(){
		
		GameObject prefab = Resources.Load(PubData.TORRIREN_PREFAB+"xue/xuehua", typeof(GameObject)) as GameObject;
		snowflake = Instantiate(prefab, new Vector3(0, 0, 0), transform.rotation) as GameObject;
	}
}
