using UnityEngine;

public class ShowPariticles : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Puts the particle renderer on the popup3 sorting layer so it sorts with that layer
		// instead of the default.
		particleSystem.renderer.sortingLayerName = "popup3";
	}
}
