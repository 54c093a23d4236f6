/*
 * Handles the in-game menu's buttons, with buttonIndex choosing what a click does. A click calls
 * AppCurrent.Lose, or adds 10 gems, saves and calls AppCurrent.CompleteLevel. resumegame closes
 * the panel and hands ButtonPause a request of 2, while restartgame and exit go straight to Lose.
 */
using UnityEngine;

public class MenuButtons : MonoBehaviour {
	public int buttonIndex;
	Animator menuanim;
	
	void Start () {
		menuanim = GameObject.Find("menu/menu/Panel").GetComponent<Animator>();
		ButtonEventListener.GetLister(gameObject).OnClick = buttonClick;
	}
	
	void buttonClick(GameObject go) {
		switch(buttonIndex)
		{
		case 1:
			AppCurrent.Lose(true, 0);
			break;
		
		case 2:
			// GAME_STATUS 1 leaves without reward; otherwise 10 gems are saved first and the level
			// completes, perfect when the base has at least its starting HP (heal can lift it past).
			if(Current.GAME_STATUS == 1){
				AppCurrent.Lose(false, 0);
			}else{
				AppModel appModel = AppModel.Get();
				appModel.gems+=10;
				appModel.Save();
				AppCurrent.CompleteLevel(Current.TargetHP >= BgData.GAME_INIT[Current.level][4], Current.taskFinish, Current.fallDownCount,false);
			}
			break;
		case 4:
			// Same reward and completion as case 2, but without the GAME_STATUS check and with
			// true as the last argument.
			AppModel appModel2 = AppModel.Get();
			appModel2.gems+=10;
			appModel2.Save();
			AppCurrent.CompleteLevel(Current.TargetHP >= BgData.GAME_INIT[Current.level][4], Current.taskFinish, Current.fallDownCount,true);
			break;

		case 5:
			// Passes Current.WAVES where case 1 passes 0.
			AppCurrent.Lose(true, Current.WAVES);
			break;
			
		}
		
		if(Current.sound){
			audio.Play();
		}
	}

	public void resumegame(){
		ButtonMenu.menupopup = ! ButtonMenu.menupopup;
		Current.popup=false;
		ButtonPause.paused = 2;
		menuanim.SetTrigger("close");
	}

	public void restartgame(){
		AppCurrent.Lose(true, 0);
	}

	public void exit(){

		AppCurrent.Lose(false, 0);
	}



	public void pressDown(){
	}
	

	public void pressUp(){
	}

	public void moveOut(){
	}

}
