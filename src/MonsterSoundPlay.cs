/*
 * Plays the attached AudioSource on start when PLAY_TYPE is 0, while play(type) spawns the sound
 * prefab "monsters/m" plus the type as a child; both do nothing when Current.sound is off.
 */
using UnityEngine;

public class MonsterSoundPlay : MonoBehaviour {
	AudioSource Sound;
	string name;
	public int PLAY_TYPE=0;
	// Use this for initialization
	void Start () {
		if (PLAY_TYPE == 0) {
			monsterAppear();
		}
	}
	
	public void play(int type){
		if(Current.sound){
			GameObject obj = Resources.Load(PubData.SOUNDS_PREFAB + "monsters/m" + type, typeof(GameObject)) as GameObject;
			GameObject mos = Instantiate(obj, transform.position, transform.rotation) as GameObject;
			GameFunction.addToParent(transform,mos.transform);
		}
	}
	
	void monsterAppear (){
		 if (Current.sound){
			audio.Play ();
		}
		}
	
}
