using UnityEngine;

public class ForbiddenSound : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Plays the attached clip once at start, only with sound on.
		if(Current.sound){
			audio.Play();
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
