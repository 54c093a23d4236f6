/*
 * Seeds PlayerPrefs with level 1 and theme 0 when absent, then shows the saved level and ticks the
 * matching theme toggle. On the menu click, a positive typed level and the chosen theme go into
 * Current, the loading scene is requested and both choices are saved back.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuInput : MonoBehaviour {
	public InputField input;
	public Toggle theme_0;
	public Toggle theme_1;
	
	// Use this for initialization
	void Start () {
		bool hasLevel=PlayerPrefs.HasKey("level");
		bool hasTheme=PlayerPrefs.HasKey("theme");
		if (!hasLevel){
			PlayerPrefs.SetInt("level", 1);
		}
		if (!hasTheme){
			
			PlayerPrefs.SetInt("theme", 0);
		}
		int nowLevel=PlayerPrefs.GetInt("level");
		int nowThm=PlayerPrefs.GetInt("theme");
		input.text=nowLevel.ToString();
		if(nowThm==0){
			theme_0.isOn=true;
		}else{
			theme_1.isOn=true;
		}
	}
	
	public void onMenuClick(){
		// Empty or non-numeric text gives 0, and values of 0 or less are silently ignored.
		int level;
		int.TryParse(input.text, out level);
		if(level>0){
			// Typed levels count from 1 and Current.level from 0, so typing 3 stores 2.
			Current.level=level-1;
			if(theme_0.isOn){
				Current.theme=0;
			}else{
				Current.theme=1;
			}
			Application.LoadLevel("game_load");
			PlayerPrefs.SetInt("level",level);
			PlayerPrefs.SetInt("theme",theme_0.isOn? 0:1);
		}
	}
	
 	public void onToggleClickOne(){
		
	}
	
	public void onToggleClickTwo(){
		
	}
}
