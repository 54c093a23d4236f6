/*
 * Exposes the Animator's select bool as a property; the Animator is fetched in Awake, so the
 * property needs Awake to have run.
 */
using UnityEngine;

public class Radio : MonoBehaviour {
	Animator animator;
	void Awake(){
		animator=GetComponent<Animator>();
	}
	
	public bool selected{
		get{
			return animator.GetBool("select");
		}
		set{
			animator.SetBool("select",value);
		}
	}
}
