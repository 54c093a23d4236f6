/*
 * Logs the four saved AppModel values, then overwrites them with effect and sound off, 200 gems
 * and 3 hp, and saves.
 */
using UnityEngine;

public class TestAppModel : MonoBehaviour {

	// Use this for initialization
	void Start () {
		AppModel model = AppModel.Get ();
		Debug.Log ("effect:" + model.effect);
		Debug.Log ("sound:" + model.sound);
		Debug.Log ("gems:" + model.gems);
		Debug.Log ("hp:" + model.hp);
		
		model.effect = false;
		model.sound = false;
		model.gems = 200;
		model.hp = 3;
		model.Save ();
	}

}
