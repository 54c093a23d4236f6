/*
 * Toggles the in-game menu from the Escape key or a button release, firing the panel's open
 * trigger only while menupopup is false.
 */
using UnityEngine;

public class ButtonMenu:MonoBehaviour
{
	[HideInInspector]
	public static bool menupopup=false;
	// Use this for initialization
	Animator animator;
	void Start () {
		animator = GameObject.Find("menu/menu/Panel").GetComponent<Animator>();
		menupopup = false;
	}
	
	public void pressDown(){
	}
	
	void Update(){
		if(Input.GetKeyDown(KeyCode.Escape)){
			showMenu();
		}
	}
	
	void showMenu(){
		if(GameFunction.canPress()){
			// A value of 1 lets ButtonPause pause on its next Update, and is set on every press.
			ButtonPause.paused = 1;
			if(!menupopup){
				animator.SetTrigger("open");
				Current.popup=true;
			}
			
			menupopup = !menupopup;
			
			if(Current.sound){
				audio.Play();
			}
		}
	}
	
	public void pressUp(){
		showMenu();
	}
	
	public void moveOut(){
	}
}
