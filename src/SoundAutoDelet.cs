/*
 * Destroys its game object six seconds after starting, through a coroutine.
 */
using UnityEngine;
using System.Collections;

public class SoundAutoDelet : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StartCoroutine ("autodelet");
	}
	IEnumerator autodelet(){
		yield return new WaitForSeconds(6f);
		Destroy(this.gameObject);
	}
}
