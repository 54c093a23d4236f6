/*
 * Toggles Time.timeScale between 1 and 2 on release. It shows sprite 0 of the "gamespeed" sheet
 * while doubled and sprite 1 otherwise.
 */
using UnityEngine.UI;
using UnityEngine;

public class ButtonSpeed : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	public void pressDown(){
	}
	

	public void pressUp(){
		
		if(GameFunction.canPress()){
			Sprite[] speedButtons = Resources.LoadAll<Sprite>(PubData.PUBLIC_SPRITE+"gamespeed");
			if(Current.GAME_SPEED_UP){
				transform.GetComponent<SpriteRenderer>().sprite = speedButtons[1];
				Time.timeScale = 1;
			}else{
				transform.GetComponent<SpriteRenderer>().sprite = speedButtons[0];
				Time.timeScale = 2;
			}
			// The flag flips after the branch, so it records the speed just set.
			Current.GAME_SPEED_UP = !Current.GAME_SPEED_UP;
			
			if(Current.sound){
				audio.Play();
			}
			
		}
	}
	
	public void moveOut(){
	}
}
