/*
 * Plays two countdown sounds by component index when sound is on; finish clears Current.countDown
 * and destroys this object.
 */
using UnityEngine;

public class CountDown : MonoBehaviour
{
	AudioSource[] sounds;
	void Start ()
	{
		sounds = GetComponents<AudioSource> ();
	}
	
	public void finish ()
	{
		Current.countDown = false;
		Destroy (gameObject);
	}

	public void playsound(){
		if(Current.sound){
			sounds[0].Play();
		}
	}

	public void playGo(){
		if(Current.sound){
			sounds[1].Play();
		}
	}
	
}
