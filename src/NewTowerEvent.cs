/*
 * Lets a child fire its parent's "close" animation trigger through close.
 */
using UnityEngine;

public class NewTowerEvent : MonoBehaviour {
	Animator anim;
	bool openit;
	void Start () {
		anim = transform.parent.GetComponent<Animator>();
	}
	
	void Update () {		
	}
	
	public void close(){
		anim.SetTrigger("close");
	}
}
