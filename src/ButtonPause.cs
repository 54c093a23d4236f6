/*
 * Pauses and resumes the game through Current.GAME_PAUSE and GameInit.setPause, swapping the pause
 * button's sprite between "play" and "pause". Other scripts request changes through the static
 * paused field, which Update consumes once. A value of 1 pauses without sound and does nothing if
 * already paused, while 2 toggles the state. A button release toggles it with a click sound.
 */
using UnityEngine;

public class ButtonPause : MonoBehaviour {
	[HideInInspector]
	public static int paused;
	// Use this for initialization
	void Start () {
		pause = GameObject.Find ("top/pausebutton").GetComponent<SpriteRenderer> ();
		paused = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if(paused==1){
			paused = 0;
			doPause(false);
		}else if(paused == 2){
			paused = 0;
			unPause();
		}
			
	}
	
	public void pressDown(){
	}
	

	public void pressUp(){
		if(GameFunction.canPress()){
			doPause(true);
		}

	}
	
	private static SpriteRenderer pause = null;

	
	public void moveOut(){
	}
	
	public static void reset() {
	}
	
	void unPause() {
		// Unlike doPause, this always toggles, so a request of 2 while the game is running would
		// pause it.
		Current.GAME_PAUSE = !Current.GAME_PAUSE;
		if (Current.GAME_PAUSE) {
			Sprite sprite = Resources.Load<Sprite>(PubData.PUBLIC_SPRITE+"play");//加载图片资源  
			pause.sprite = sprite;
		} else {
			Sprite sprite = Resources.Load<Sprite>(PubData.PUBLIC_SPRITE+"pause");//加载图片资源  
			pause.sprite = sprite;
		}
		GameInit.setPause(Current.GAME_PAUSE);
	}
	
	void doPause(bool sound) {
		if(!sound && Current.GAME_PAUSE){
			return;
		}
		Current.GAME_PAUSE = !Current.GAME_PAUSE;
		if (Current.GAME_PAUSE) {
			Sprite sprite = Resources.Load<Sprite>(PubData.PUBLIC_SPRITE+"play");//加载图片资源  
			pause.sprite = sprite;
		} else {
			Sprite sprite = Resources.Load<Sprite>(PubData.PUBLIC_SPRITE+"pause");//加载图片资源  
			pause.sprite = sprite;
		}
		GameInit.setPause(Current.GAME_PAUSE);
		
		if(Current.sound && sound){
			audio.Play();
		}
		
	}
}
