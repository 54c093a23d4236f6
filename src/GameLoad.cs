/*
 * Loads the "ingame" scene as soon as this object starts.
 */
using UnityEngine;

public class GameLoad : MonoBehaviour {

	void Start () {
		Application.LoadLevel("ingame");
	}
	
}
