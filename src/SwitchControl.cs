/*
 * Two-state switch whose sprite is defines[1] when on and defines[0] when off. SetValue only
 * updates state and sprite; Switch flips it and raises onValueChange.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SwitchControl : MonoBehaviour {

	public Image image;
	public Sprite[] defines;
	public UnityEvent onValueChange;
	bool v;
	// Use this for initialization
	void Start () {

	}
	
	public void SetValue(bool value){
		v=value;
		this.image.sprite=defines [value ? 1 : 0];
	}
	
	public bool GetValue(){
		return v;
	}
	
	public void Switch(){
		SetValue (!v);
		onValueChange.Invoke ();
	}	
	
}
