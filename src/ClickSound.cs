/*
 * Plays its audio on a click, only while the saved effect setting is on.
 */
using UnityEngine;

public class ClickSound : MonoBehaviour {

	public void Click() {
		if (AppModel.Get().effect) {
			audio.Play();
		}
	}
}
