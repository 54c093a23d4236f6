/*
 * Puts this object's particles on the "popup3" sorting layer at start.
 */
using UnityEngine;

public class ParticleSortLayer : MonoBehaviour {

	// Use this for initialization
	void Start () {
        ParticleSystem particle = GetComponent<ParticleSystem>();
        particle.renderer.sortingLayerName = "popup3";
	}
}
