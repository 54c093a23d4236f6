/*
 * Plays the first AudioSource when GAME_STATUS is 1 and the second otherwise, only if sound is on.
 */
using UnityEngine;

public class FinishSoundPlay : MonoBehaviour {
	private AudioSource[] gamefinishsound;

	// Use this for initialization
	void Start () {
		gamefinishsound = GetComponents<AudioSource>();
	}
	
	public void play() {
		if(Current.sound){
			if(Current.GAME_STATUS == 1){
				gamefinishsound[0].Play();
			}else {
				gamefinishsound[1].Play();			
			}
		}
	}
}
